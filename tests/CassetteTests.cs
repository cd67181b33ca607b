using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A cassette (secret) level, the first level's, run from its scene load.
public class CassetteTests : GameTest
{
    public CassetteTests()
    {
        SceneManager.LoadScene(LevelData.e1_cassette_sceneid[0]);
        Engine.RunFrames(3);
    }

    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    // The intro card shows the level; the clock runs; driving through the ring adds its time; the (final, empty)
    // wave ends the level with the exit cinematic and the tally.
    [Fact]
    public void TheCountdownRunsARingAddsTimeAndTheWavesEndTheLevelWithItsTally()
    {
        Engine.RunSeconds(2.5f);
        Assert.Equal("Tower Horde", Text("CassetteTitle"));
        Assert.Equal("countdown", Text("CountdownClockTitle"));
        Assert.Equal("38", Text("CountdownClock"));

        // The player drives the car through the ring (the car carries the player along).
        PlayerController.main.currentVehicle = Object.FindObjectOfType<PlayerVehicle>(true);
        PlayerController.main.SetPosition(new Vector3(0, 1.1f, 5), 0f, false);
        Engine.Step();
        Assert.Equal(46, CassetteCountdown.main.currentTime);
        Assert.Null(GameObject.Find("RingLights"));
        Assert.NotNull(GameObject.Find("CarRing2"));
        PlayerController.main.currentVehicle = null;

        Engine.RunSeconds(28f);
        Assert.False(CassetteController.main.levelIsActive);
        Engine.RunSeconds(6f);
        Assert.True(UiController.main.inCinematic);
        Assert.StartsWith("TIME: ", Text("TallyTime"));
        Assert.NotNull(GameObject.Find("TallyMainMenu"));
    }

    // Running out of time kills the player and stops the clock.
    [Fact]
    public void TimeOutKillsThePlayer()
    {
        CassetteCountdown.main.currentTime = 1;
        Engine.RunSeconds(2.5f);
        Assert.False(PlayerController.main.vitalsComponent.IsAlive());
        Assert.False(CassetteController.main.levelIsActive);
    }
}
