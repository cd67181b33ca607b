using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The test level's set pieces, cinematics and calls (example/LevelSetPieces.cs), run from the
// player in the level.
public class SetPieceTests : GameTest
{
    public SetPieceTests()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
    }

    // Holds the fire button; the held weapon's equip clip has ended (its animation event readies the weapon).
    static void Fire(float seconds)
    {
        PlayerController.main.weaponManager.currentWeapon.GetComponent<WeaponEventReciever>().WeaponReady();
        Engine.SetMouseButton(0, true);
        Engine.RunSeconds(seconds);
        Engine.SetMouseButton(0, false);
        Engine.Step();
    }

    static GameObject Find(string name) { return GameObject.Find(name); }

    // Walking through the train's triggers advances its phase (geometry and sound follow) and loads the
    // tunnel section, then 13 s on the next one.
    [Fact]
    public void TrainTriggersAdvanceThePhaseAndLoadTheSections()
    {
        TrainController train = TrainController.main;
        Assert.True(Find("TunnelGeoMesh").activeSelf);
        WalkTo(Scenes.TrainLane + new Vector3(0, 1.1f, 2), 1.5f);
        Assert.Equal(TrainController.Phase.HighwayPre, train.currentPhase);
        Assert.Equal((int)TrainController.Phase.HighwayPre, train.GetActorState());
        Assert.False(Find("TunnelGeo").GetComponent<TrainGeoRebound>().isActive);
        Assert.True(Find("HighwayGeo").GetComponent<TrainGeoRebound>().isActive);
        Assert.True(train.audioHighway.volume > 0.5f && train.audioTrain.volume < 0.5f);
        Assert.NotNull(Find("TrainTunnelSection"));
        Assert.Null(Find("TrainLaterSection"));
        Engine.RunSeconds(13);
        Assert.NotNull(Find("TrainLaterSection"));
    }

    // Shooting the rooftops' antennas one by one drops the force field and brings the ladder with a call;
    // the last one opens the final door.
    [Fact]
    public void ShootingTheAntennasOpensTheEndAreaAndTheFinalDoor()
    {
        RooftopsAntennaController rooftops = RooftopsAntennaController.main;
        BigDoor door = Find("RooftopsFinalDoor").GetComponent<BigDoor>();
        PlayerController.main.SetPosition(Scenes.AntennaLane + new Vector3(0, 1.1f, 0), 0f, false);
        Engine.RunSeconds(1f);
        Fire(0.2f);
        Assert.Equal(10, rooftops.GetActorState());
        Fire(0.2f);
        Assert.Equal(20, rooftops.GetActorState());
        Assert.Null(Find("EndAreaForceField"));
        Assert.NotNull(Find("FinalLadder"));
        Engine.RunSeconds(2f);
        Assert.Equal("The force field is down.", Find("CallSubtitle").GetComponent<Text>().text);
        Fire(0.2f);
        Assert.Equal(30, rooftops.GetActorState());
        Assert.NotNull(Find("DoorCollider"));
        Engine.RunSeconds(6.5f);
        Assert.Null(Find("DoorCollider"));
        Assert.Equal(1, door.GetActorState());

        // Reloaded at the checkpoint after the last antenna, the end area stays open.
        PlayerController.main.SetPosition(new Vector3(30, 1.1f, 3), 0f, false);
        Walk(0.3f);
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(5);
        Assert.Null(Find("EndAreaForceField"));
        Assert.NotNull(Find("FinalLadder"));
    }

    // The lockdown raises the laser grid and ~30 s on brings out the spires; a shot spire cuts its tether,
    // plays its tentacle cinematic and marks the other spire.
    [Fact]
    public void TheLockdownBringsOutTheSpiresAndAShotSpireMarksTheNext()
    {
        WalkTo(Scenes.LockdownLane + new Vector3(0, 1.1f, 2), 0.8f);
        Assert.NotNull(Find("LaserGridCollider"));
        Assert.Null(Find("Spires"));
        Engine.RunSeconds(30f);
        Assert.Null(Find("LaserGridCollider"));
        Level_OpenSeason_Spires spires = Level_OpenSeason_Spires.main;
        Assert.NotNull(spires);
        PlayerController.main.SetPosition(Scenes.LockdownLane + new Vector3(0, 1.1f, 8), 0f, false);
        Engine.RunSeconds(0.5f);
        Fire(0.2f);
        Engine.RunSeconds(1.2f);
        Assert.Equal(10, spires.GetActorState());
        Assert.Null(Find("CinemaTetherDown_Tether"));
        Assert.NotNull(Find("MarkerClub_Shown"));
        Assert.True(UiController.main.inCinematic);
        Engine.RunSeconds(3.5f);
        Assert.False(UiController.main.inCinematic);
    }
}
