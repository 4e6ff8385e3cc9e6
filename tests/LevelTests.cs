/*
 * Tests the level's fader, wolves, props and win screen by playing input lines and then reading
 * positions, colours, states and the loaded build index from Level. Each test class starts from a
 * fresh load of scene 1, or scene 2 for WinScreenTests, made by the LevelTest constructor. Reloads
 * detects a respawn by checking whether Level.player was replaced.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneManagerTests : LevelTest
{
    [Fact]
    public void CheckpointWithinFiveUnitsSetsTheSpawnLocation()
    {
        Play("20 Vertical=1");
        Assert.Equal(Vector3.zero, Level.player.spawnLocation);
        // The first 20 forward leave the spawn at the origin; 40 more are expected to have moved
        // it to z 10.
        Play("40 Vertical=1");
        Assert.Equal(new Vector3(0, 0, 10), Level.player.spawnLocation);
    }

    [Fact]
    public void ScreenStartsBlackFadesClearAndFadeToBlackRespawns()
    {
        Assert.True(Level.fader.color.a > 0.99f);
        Play("150");
        Assert.Equal(0.25f, Level.fader.color.a, 2);
        Play("55");
        Assert.True(Level.fader.color.a <= 0 && !Level.sceneManager.FadeToTransparent);
        // The line carrying fade must not rebuild the level yet; 10 more are expected to.
        Assert.False(Reloads("195 fade"));
        Assert.True(Reloads("10"));
    }

    [Fact]
    public void ReloadSceneLoadsSceneToLoadAndFaderIsFullHd()
    {
        Level.sceneManager.setFaderDimensions();
        Assert.Equal(1920, Level.fader.rectTransform.sizeDelta.x);
        Assert.Equal(1080, Level.fader.rectTransform.sizeDelta.y);
        // SceneToLoad picks the index reloadScene asks for, but loadedIndex changes only after
        // another line is played, since SceneManager.LoadScene just records the index and
        // LoadPending performs the load.
        Level.sceneManager.SceneToLoad = 2;
        Level.sceneManager.reloadScene();
        Play("1");
        Assert.Equal(2, SceneManager.loadedIndex);
    }
}

public class WolfTests : LevelTest
{
    /// <summary>
    /// Level.wolves is read by position, so these tests take the first wolf as the patrol and the
    /// second as the guard.
    /// </summary>
    static WolfMovement Patrol => Level.wolves[0];
    static WolfMovement Guard => Level.wolves[1];

    [Fact]
    public void PatrolWalksNodeToNodeAndStartsAgainFromNodeZero()
    {
        // Positions are compared to one decimal place: (-10, 20) after 250, then close to (-9.95,
        // 15.05) after 200 more.
        Play("250");
        Assert.Equal(-10, Patrol.transform.position.x, 1);
        Assert.Equal(20, Patrol.transform.position.z, 1);
        Play("200");
        Assert.Equal(-9.95f, Patrol.transform.position.x, 1);
        Assert.Equal(15.05f, Patrol.transform.position.z, 1);
        // SendMessage calls OnDrawGizmos by name, and the test reads the colour it leaves in
        // Gizmos.color.
        Patrol.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(Color.red, Gizmos.color);
    }

    [Fact]
    public void GuardWalksBackToItsStartThenTurnsInPlaceFromNodeToNode()
    {
        // The guard's post is (15, 0, 0), so it starts 3 units off it; with startGuard set it is
        // expected back exactly on the post within 50, with isGuard set.
        Guard.transform.position = new Vector3(15, 0, -3);
        Guard.startGuard = true;
        Play("50");
        Assert.True(Guard.isGuard);
        Assert.Equal(new Vector3(15, 0, 0), Guard.transform.position);
        // Once posted it only turns: forward points mostly along +x after 140, then mostly along
        // +z after 90 more, and the position does not change.
        Play("140");
        Assert.True(Guard.transform.forward.x > 0.85f);
        Play("90");
        Assert.True(Guard.transform.forward.z > 0.85f);
        Assert.Equal(new Vector3(15, 0, 0), Guard.transform.position);
        Guard.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(Color.yellow, Gizmos.color);
    }

    [Fact]
    public void AttackPausesTheSheepThenOneChargeRespawnsIt()
    {
        // attackSheep is called twice before any line is played; the assertions then expect a
        // single pause and a single charge.
        Guard.attackSheep(Level.body.transform);
        Guard.attackSheep(Level.body.transform);
        // Forward input is held, yet the body stays at the origin because the attack sets
        // speedMultiplier to 0, while the guard still stands at x 15.
        Play("9 Vertical=1");
        Assert.True(Guard.ExclamationMark.enabled);
        Assert.Equal(0, Level.player.speedMultiplier);
        Assert.Equal(Vector3.zero, Level.body.transform.position);
        Assert.Equal(15, Guard.transform.position.x);
        // The charge brings the guard from x 15 to about 10.5 within 25, and the level is rebuilt
        // within 100 more.
        Play("25");
        Assert.Equal(10.5f, Guard.transform.position.x, 1);
        Assert.True(Reloads("100"));
    }

    [Fact]
    public void ContactCatchesTheSheepUnlessItHides()
    {
        // A hidden body placed on the patrol wolf must not cause a rebuild.
        Play("1 Hide");
        Level.body.transform.position = Patrol.transform.position;
        Assert.False(Reloads("1"));
        Level.body.transform.position = Vector3.zero;
        // Hide toggles, so this second Hide makes the sheep visible again, and the same contact
        // then rebuilds the level.
        Play("1 Hide");
        Level.body.transform.position = Patrol.transform.position;
        Assert.True(Reloads("2"));
    }
}

public class PropTests : LevelTest
{
    /// <summary>
    /// The test treats an enabled collider as closed thorns and a disabled one as open.
    /// </summary>
    static BoxCollider Thorns => Level.thorns.GetComponent<BoxCollider>();

    [Fact]
    public void PlateOpensTheThornsAfterTwoAndAHalfSecondsAndClosesThemOnLeaving()
    {
        // Hidden, the body stands on the plate for 150 and the thorns stay closed.
        Play("1 Hide");
        Level.body.transform.position = new Vector3(0, 0, -5);
        Play("150");
        Assert.True(Thorns.enabled);
        // Hide again turns hiding off; after one line off the plate, 120 on it still leave the
        // thorns closed and 10 more open them.
        Play("1 Hide");
        Level.body.transform.position = Vector3.zero;
        Play("1");
        Level.body.transform.position = new Vector3(0, 0, -5);
        Play("120");
        Assert.True(Thorns.enabled);
        Play("10");
        Assert.False(Thorns.enabled);
        // After the body leaves the plate the thorns are still open 3 later and closed 5 after
        // that.
        Level.body.transform.position = Vector3.zero;
        Play("3");
        Assert.False(Thorns.enabled);
        Play("5");
        Assert.True(Thorns.enabled);
    }

    [Fact]
    public void FallenBoxComesBackUnlessItsPlaceIsObstructedAndRResetsIt()
    {
        Level.box.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Level.box.transform.position = new Vector3(3, 0, 0);
        Play("1");
        // While the body stands at (8, 0, -5) the fallen box stays at y -6. Once the body leaves,
        // the box is expected at (8, 1, -5), and R puts it there again from (3, 0, 0).
        Level.body.transform.position = new Vector3(8, 0, -5);
        Play("1");
        Level.box.transform.position = new Vector3(8, -6, -5);
        Play("1");
        Assert.Equal(-6, Level.box.transform.position.y);
        Level.body.transform.position = Vector3.zero;
        Play("1");
        Assert.Equal(new Vector3(8, 1, -5), Level.box.transform.position);
        Level.box.transform.position = new Vector3(3, 0, 0);
        Play("1 R");
        Assert.Equal(new Vector3(8, 1, -5), Level.box.transform.position);
    }

    [Fact]
    public void HoverRisesOverThePlayerAndSinksOtherwiseTurningAtItsLimits()
    {
        // With the body at the origin the platform is low and heading up. With the body at (-8, 0,
        // -5) it is above 4 and heading down. It is near y 3 at both later checks.
        Play("60");
        Assert.True(Level.hover.transform.position.y < 1 && Level.hover.MoveUp);
        Level.body.transform.position = new Vector3(-8, 0, -5);
        Play("200");
        Assert.True(Level.hover.transform.position.y > 4 && Level.hover.MoveDown);
        Level.body.transform.position = Vector3.zero;
        Play("50");
        Assert.Equal(3, Level.hover.transform.position.y, 0);
        // The leaf is a thin collider just above the ground at the body's spot; with it there, the
        // height after 50 is still about 3.
        GameObject leaf = new GameObject("leaf");
        leaf.transform.position = new Vector3(-8, 0.7f, -5);
        leaf.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
        Level.body.transform.position = new Vector3(-8, 0, -5);
        Play("50");
        Assert.Equal(3, Level.hover.transform.position.y, 0);
    }
}

public class WinScreenTests : LevelTest
{
    /// <summary>
    /// Passes build index 2 so the base loads scene 2, from which Escape is expected to load index
    /// 0.
    /// </summary>
    public WinScreenTests() : base(2) { }

    [Fact]
    public void EscapeLoadsTheMainMenu()
    {
        Play("1 Escape");
        Assert.Equal(0, SceneManager.loadedIndex);
    }
}
