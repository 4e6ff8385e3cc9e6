using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds scene 1 through the start and plays its input lines.</summary>
public abstract class LevelTest
{
    protected LevelTest(int scene = 1)
    {
        Level.Register();
        SceneManager.LoadScene(scene);
        Program.Play("1");
    }
}

public class PlayerTests : LevelTest
{
    [Fact]
    public void AxesMoveTheBodyAtSpeedAndCrouchHalvesIt()
    {
        Program.Play("50 Vertical=1");
        Assert.Equal(5, Level.body.transform.position.z, 1);
        Assert.True(Level.player.sheep.GetComponent<Animator>().GetBool("walk"));

        SceneManager.LoadScene(1);
        Program.Play("1");
        Program.Play("50 Crouch Vertical=1");
        Assert.Equal(2.5f, Level.body.transform.position.z, 1);
        Assert.True(Level.player.sheep.GetComponent<Animator>().GetBool("crouch"));
    }
}
