/*
 * Provides the shared base for the level tests and tests the sheep player: movement, hiding,
 * stamina, camera and respawn. Parallel runs are off because every test shares SceneManager's
 * static state and Level's static objects. LevelTest registers the level, requests a scene and
 * plays one line so that the load has been carried out before a test body runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a scene through the start, plays its input lines and reads its objects.</summary>
public abstract class LevelTest
{
    protected LevelTest(int scene = 1)
    {
        // Registration comes before the load request because SceneManager builds what is
        // registered for an index only when the load runs; an index with nothing registered gives
        // an empty scene.
        Level.Register();
        SceneManager.LoadScene(scene);
        // LoadScene only records the index. Playing a line lets the load run, which clears every
        // object and coroutine left by the previous test.
        Program.Play("1");
    }

    protected static void Play(string line) => Program.Play(line);

    /// <summary>Plays the line and tells whether the level was built anew meanwhile.</summary>
    protected static bool Reloads(string line)
    {
        // A rebuilt scene holds a new player, so a changed Level.player means the level was
        // reloaded during the line.
        playerController before = Level.player;
        Play(line);
        return before != Level.player;
    }
}

public class PlayerTests : LevelTest
{
    [Fact]
    public void AxesMoveTheBodyAtSpeedAndCrouchHalvesIt()
    {
        Play("50 Vertical=1");
        Assert.Equal(5, Level.body.transform.position.z, 1);
        Assert.True(Level.player.sheep.GetComponent<Animator>().GetBool("walk"));

        // Reloading scene 1 puts the body back at the origin for the crouch run, which covers half
        // the 5 units.
        SceneManager.LoadScene(1);
        Play("1");
        Play("50 Crouch Vertical=1");
        Assert.Equal(2.5f, Level.body.transform.position.z, 1);
        Assert.True(Level.player.sheep.GetComponent<Animator>().GetBool("crouch"));
    }

    [Fact]
    public void DiagonalSpeedIsCappedAndTheBodyFacesTheWalk()
    {
        // Both axes at 1 still cover 5 units in all. The body faces the walk at 45 degrees, so
        // forward is about (-0.71, 0.71).
        Play("50 Horizontal=-1 Vertical=1");
        Assert.Equal(5, Level.body.transform.position.magnitude, 1);
        Assert.Equal(-0.71f, Level.body.transform.forward.x, 2);
        Assert.Equal(0.71f, Level.body.transform.forward.z, 2);
    }

    [Fact]
    public void HideTogglesAndCrouchBeatsSprint()
    {
        Play("1 Hide");
        Assert.Equal(playerController.state.hide, Level.player.playerState);
        Assert.Equal("Hidden", Level.body.tag);
        Assert.Equal(0, Level.player.speedMultiplier);
        Assert.True(Level.player.hidingSheep.activeSelf && !Level.player.standardSheep.activeSelf);
        // While hiding, Crouch with Sprint is ignored. Once Hide toggles back, the same pair gives
        // crouch, so crouch wins over sprint.
        Play("1 Crouch Sprint");
        Assert.Equal(playerController.state.hide, Level.player.playerState);
        Play("1 Hide");
        Assert.Equal("Player", Level.body.tag);
        Assert.True(Level.player.standardSheep.activeSelf && !Level.player.hidingSheep.activeSelf);
        Play("1 Crouch Sprint");
        Assert.Equal(playerController.state.crouch, Level.player.playerState);
        // Sprint alone covers 10 in 50, twice the normal 5.
        Play("50 Sprint Vertical=1");
        Assert.Equal(10, Level.body.transform.position.z, 0);
    }

    [Fact]
    public void SprintDrainsStaminaUntilFatigueForcesNormalUntilFull()
    {
        // Stamina starts full with a green bar and is 75 after 50 of sprint, with fill 0.75 and
        // yellow. Sprint still holds while the bar is red, and at 0 the state drops to normal.
        Assert.Equal(Color.green, Level.stamFill.color);
        Play("50 Sprint");
        Assert.Equal(75, Level.player.curStamina, 0);
        Assert.Equal(0.75f, Level.stamFill.fillAmount, 2);
        Assert.Equal(Color.yellow, Level.stamFill.color);
        Play("120 Sprint");
        Assert.Equal(playerController.state.sprint, Level.player.playerState);
        Assert.Equal(Color.red, Level.stamFill.color);
        Play("40 Sprint");
        Assert.Equal(0, Level.player.curStamina);
        Assert.Equal(playerController.state.normal, Level.player.playerState);
        // After 200 of rest sprint is still refused after 100 and the bar is still red; it is
        // allowed again after 110 more.
        Play("200");
        Play("100 Sprint");
        Assert.Equal(playerController.state.normal, Level.player.playerState);
        Assert.Equal(Color.red, Level.stamFill.color);
        Play("110 Sprint");
        Assert.Equal(playerController.state.sprint, Level.player.playerState);
    }

    [Fact]
    public void HidingDrainsStaminaAndEmptyGivesBackThePlayerTag()
    {
        // Hiding costs stamina too, 10 after 50; when stamina runs out, the state returns to
        // normal and the body is tagged Player again.
        Play("50 Hide");
        Assert.Equal(90, Level.player.curStamina, 0);
        Play("460");
        Assert.Equal(playerController.state.normal, Level.player.playerState);
        Assert.Equal("Player", Level.body.tag);
    }

    [Fact]
    public void CameraFollowsAtItsOffsetWithAcceleratingSmoothing()
    {
        // The camera starts looking almost straight down. Moving raises smoothSpeed above 0.2, and
        // after standing still the camera sits exactly at body plus topDownPosOffSet with
        // smoothSpeed back at 0.1.
        Assert.True(Level.playerCamera.transform.forward.y < -0.9f);
        Play("10 Horizontal=1");
        Assert.True(Level.player.smoothSpeed > 0.2f);
        Play("100");
        Assert.Equal(Level.body.transform.position + Level.player.topDownPosOffSet, Level.playerCamera.transform.position);
        Assert.Equal(0.1f, Level.player.smoothSpeed);
    }

    [Fact]
    public void PausedPlayerStandsStillAndRespawnReloadsTheScene()
    {
        // SetActive(false) keeps the body at the origin with speed 0 despite input; PlayerRespawn
        // is expected to reload scene 1 within one line.
        Level.player.SetActive(false);
        Play("10 Vertical=1");
        Assert.Equal(Vector3.zero, Level.body.transform.position);
        Assert.Equal(0, Level.player.speedMultiplier);
        Level.player.PlayerRespawn();
        Assert.True(Reloads("1"));
        Assert.Equal(1, SceneManager.loadedIndex);
    }
}
