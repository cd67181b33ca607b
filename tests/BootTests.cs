/*
 * Each test starts from scene 0 and checks when the intro hands over to scene 1: on its own
 * between 2.5 and 3.5 seconds, or on a key tap only after the first second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : GameTest
{
    public BootTests()
    {
        SceneManager.LoadScene(0);
        // xUnit builds a new instance for each test, so each test starts from this fresh load.
        Engine.Step();
    }

    [Fact]
    public void TheEndOfTheIntroVideoLoadsTheMainLoader()
    {
        Engine.RunSeconds(2.5f);
        Assert.Equal(0, ActiveScene());
        Engine.RunSeconds(1f);
        Assert.Equal(1, ActiveScene());
    }

    [Fact]
    public void AKeyAfterTheFirstSecondSkipsTheVideoButNotBefore()
    {
        Engine.RunSeconds(0.5f);
        Tap(KeyCode.Space);
        Assert.Equal(0, ActiveScene());
        Engine.RunSeconds(0.6f);
        Tap(KeyCode.Space);
        Assert.Equal(1, ActiveScene());
    }
}
