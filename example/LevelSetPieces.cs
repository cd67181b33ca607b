// The test level's set pieces, as inspector data, each in its own lane beside the player's
// start (the player stands at the origin looking along +z): the train's phases (x = 50), the rooftops' antennas
// (x = 97), the open season lockdown and spires (x = 60), the automap's tiles (x = -60); the HUD's voice comms and
// the level's cinematics.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static readonly Vector3 TrainLane = new Vector3(50, 0, 0);
    public static readonly Vector3 AntennaLane = new Vector3(97, 0, 0);
    public static readonly Vector3 LockdownLane = new Vector3(60, 0, 0);

    static partial void AddSetPieces(GameObject player)
    {
        VoiceComms(levelHud);
        Cinematics();
        TrainSetPiece();
        AntennaSetPiece();
        LockdownSetPiece();
        Automap(player.GetComponent<PlayerController>());
    }

    public static readonly Vector3 AutomapLane = new Vector3(-60, 0, 0);

    // Lane x = -60: the automap's camera and sound, and its tiles and geometry (which lie 5000 up, over the
    // level): a tile at the lane's z = 0, one far ahead at z = 80.
    static void Automap(PlayerController pc)
    {
        AutomapCamera camera = pc.automapCamera.GetComponent<AutomapCamera>();
        camera.audioSource = camera.gameObject.AddComponent<AudioSource>();
        camera.blipSound = new AudioClip { name = "automap_blip" };
        camera.animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        pc.soundAutomapActivation = new AudioClip { name = "automap_on" };
        foreach (float z in new[] { 0f, 80f })
        {
            MeshRenderer tile = Piece<MeshRenderer>("AutomapTile" + z, AutomapLane + new Vector3(0, 5000, z));
            tile.material = new Material(Shader.Find("Unlit/Color"));
            tile.gameObject.AddComponent<AutomapTile>();
        }
        // The level's map geometry over the lane, one vertex every 20 m along z from -40 to 80.
        MeshFilter geometry = Piece<MeshFilter>("AutomapGeometry", AutomapLane + new Vector3(0, 5000, 0));
        geometry.sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, -40), new Vector3(0, 0, -20), new Vector3(0, 0, 0),
            new Vector3(0, 0, 20), new Vector3(0, 0, 40), new Vector3(0, 0, 60), new Vector3(0, 0, 80) } };
        geometry.gameObject.AddComponent<AutomapGeometry>();
        Transform map = levelHud.automapObject.transform;
        levelHud.uiAutomapTapeBlip1 = Child("TapeBlip1", map);
        levelHud.uiAutomapTapeBlip2 = Child("TapeBlip2", map);
        levelHud.uiAutomapTapeBlip3 = Child("TapeBlip3", map);
        levelHud.uiAutomapChipBlip1 = Child("ChipBlip1", map);
        levelHud.uiAutomapChipBlip2 = Child("ChipBlip2", map);
        levelHud.uiAutomapChipBlip3 = Child("ChipBlip3", map);
    }

    static T Piece<T>(string name, Vector3 position) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        T existing = go.GetComponent<T>();
        return existing != null ? existing : go.AddComponent<T>();
    }

    static TriggerGeneric PieceTrigger(string name, Vector3 position, params TriggerAction[] actions)
    {
        TriggerGeneric trigger = Volume<TriggerGeneric>(name, position, new Vector3(4, 3, 1));
        trigger.triggerActions = actions;
        trigger.triggerTraps = new Trap[0];
        return trigger;
    }

    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // The HUD's call panel (UiController.uiVoiceComms).
    static void VoiceComms(UiController ui)
    {
        UiVoiceComms comms = Child<UiVoiceComms>("VoiceComms", ui.transform);
        comms.elementBg = Picture("CallBg", comms.transform);
        comms.elementTextBg = Picture("CallTextBg", comms.transform);
        comms.elementText = Label("CallName", comms.transform);
        comms.elementSubtitle = Label("CallSubtitle", comms.transform);
        comms.elementPortrait = Picture("CallPortrait", comms.transform);
        comms.portraitDisplay = Off(Child("CallPortraitDisplay", comms.transform));
        comms.elementBgCinematic = Picture("CineCallBg", comms.transform);
        comms.elementTextBgCinematic = Picture("CineCallTextBg", comms.transform);
        comms.elementTextCinematic = Label("CineCallName", comms.transform);
        comms.elementSubtitleCinematic = Label("CineCallSubtitle", comms.transform);
        comms.elementPortraitCinematic = Picture("CineCallPortrait", comms.transform);
        comms.portraitDisplayCinematic = Off(Child("CineCallPortraitDisplay", comms.transform));
        comms.voiceAudioSource = comms.gameObject.AddComponent<AudioSource>();
        comms.portraitTias = new Sprite { name = "portrait_tias" };
        ui.uiVoiceComms = comms;
    }

    static UiVoiceComms.Interaction[] Call(string subtitle)
    {
        return new[] { new UiVoiceComms.Interaction { voiceSubtitle = subtitle, voiceClip = new AudioClip { name = subtitle, length = 2 }, character = UiVoiceComms.Character.Tias } };
    }

    // The level's cinematics by name (the set pieces' and the boss's end): each a camera shot
    // (TriggerCinematicCamera) that CinematicsManager plays.
    static void Cinematics()
    {
        CinematicsManager manager = new GameObject("CinematicsManager").AddComponent<CinematicsManager>();
        manager.cinematics = new[] { Shot("tenticle1", LockdownLane + new Vector3(0, 8, 30)), Shot("tenticle2", LockdownLane + new Vector3(0, 8, 40)), Shot("end", new Vector3(0, 10, -60)) };
    }

    static CinematicsManager.Cinematic Shot(string name, Vector3 cameraAt)
    {
        TriggerCinematicCamera shot = Piece<TriggerCinematicCamera>("Cine_" + name, cameraAt);
        shot.cameraTrans = Child("CineCamera", shot.transform).transform;
        shot.cinematicDuration = 3f;
        shot.triggerDuringCutscene = new TriggerAction[0];
        shot.triggerAfterCutscene = new TriggerAction[0];
        shot.gameObject.SetActive(false);
        return new CinematicsManager.Cinematic { cineName = name, cineObject = shot.gameObject };
    }

    // Train (lane x = 50): a trigger advances the train's phase (tunnel geometry off, highway on, the
    // highway's sound up); the next trigger opens the tunnel section and, 13 seconds on, the sections after it.
    static void TrainSetPiece()
    {
        Vector3 at = TrainLane;
        TrainController train = Piece<TrainController>("TrainController", at);
        train.audioHighway = Child<AudioSource>("AudioHighway", train.transform);
        train.audioTrain = Child<AudioSource>("AudioTrain", train.transform);
        train.audioHighway.volume = 0;
        train.parentGameObjects = new[] { Off(Child("TrainWorld", train.transform)) };
        train.reboundGeoBeginningTunnel = new[] { Rebound("TunnelGeo", at + new Vector3(0, 0, 30)) };
        train.reboundGeoHighwayPre = new[] { Rebound("HighwayGeo", at + new Vector3(0, 0, 30)) };
        train.reboundGeoHighway = train.reboundGeoHighwayJumpDown = train.reboundGeoReconnection = train.reboundGeoDoubleTrain =
            train.reboundGeoSingleTrain = train.reboundGeoEndSection = new TrainGeoRebound[0];
        train.currentPhase = TrainController.Phase.BeginningTunnel;
        train.actorWorldIndex = 40;

        PieceTrigger("TrainAdvanceTrigger", at + new Vector3(0, 1, 5), Piece<TriggerAdvanceTrainPhase>("TrainAdvancePhase", at));

        TriggerTrainLoadSection load = Volume<TriggerTrainLoadSection>("TrainLoadSection", at + new Vector3(0, 1, 8), new Vector3(4, 3, 1));
        load.activateTunnel = Off(new GameObject("TrainTunnelSection"));
        load.activateAfterTime = new[] { Off(new GameObject("TrainLaterSection")) };
    }

    static TrainGeoRebound Rebound(string name, Vector3 position)
    {
        TrainGeoRebound rebound = Piece<TrainGeoRebound>(name, position);
        rebound.geoRenderers = new[] { Child(name + "Mesh", rebound.transform) };
        rebound.killWallsActivated = new GameObject[0];
        rebound.randomizeBuildingGeo1 = rebound.randomizeBuildingGeo2 = new GameObject[0];
        rebound.randomBuildingRotators = new Transform[0];
        return rebound;
    }

    // Rooftops (lane x = 97, past the stations: more than 36 m from every enemy, which a shot nearer would
    // wake): three antennas in the player's line of fire, one behind the other, 5 m apart (out of reach of the rocket
    // blast that each one's fall spawns); the first two down drop the end area's force field and bring the ladder
    // (with a call), the last opens the door.
    static void AntennaSetPiece()
    {
        Vector3 at = AntennaLane;
        RooftopsAntennaController rooftops = Piece<RooftopsAntennaController>("RooftopsAntennaController", at);
        rooftops.actorWorldIndex = 42;
        rooftops.antennaParty = Antenna("AntennaParty", RooftopsAntennaController.Antenna.Party, at + new Vector3(0, 1.8f, 8));
        rooftops.antennaIndustrial = Antenna("AntennaIndustrial", RooftopsAntennaController.Antenna.Industrial, at + new Vector3(0, 1.8f, 13));
        rooftops.antennaFinal = Antenna("AntennaFinal", RooftopsAntennaController.Antenna.Final, at + new Vector3(0, 1.8f, 18));
        rooftops.endAreaForceField = Box("EndAreaForceField", at + new Vector3(0, 1, 20), new Vector3(4, 3, 0.2f));
        rooftops.activateFinalLadder = Off(new GameObject("FinalLadder"));
        rooftops.voiceOneDestroyed = Call("One down.");
        rooftops.voiceTwoDestroyed = Call("The force field is down.");
        rooftops.voiceAllDestroyed = Call("All antennas down.");

        BigDoor door = Volume<BigDoor>("RooftopsFinalDoor", at + new Vector3(0, 1, 25), new Vector3(4, 3, 1));
        door.anim = door.gameObject.AddComponent<Animator>();
        door.audioSource = door.gameObject.AddComponent<AudioSource>();
        door.colliderBox = Child("DoorCollider", door.transform);
        door.baseRenderers = new Renderer[0];
        door.isLocked = true;
        rooftops.finalDoorToOpen = door;
    }

    static GameObject Antenna(string name, RooftopsAntennaController.Antenna slot, Vector3 position)
    {
        GameObject antenna = Box(name, position, new Vector3(1, 1, 1));
        antenna.tag = "Destructable";
        DestructableRooftopsAntenna d = antenna.AddComponent<DestructableRooftopsAntenna>();
        d.antennaIndex = slot;
        d.currentHealth = 1;
        d.deathSound = new AudioClip { name = "antenna_death" };
        return antenna;
    }

    // Open season (lane x = 60): the lockdown trigger flashes the lights, raises the laser grid, and ~30
    // seconds on drops it and brings out the spires; a shot spire plays its tentacle cinematic and marks the next.
    static void LockdownSetPiece()
    {
        Vector3 at = LockdownLane;
        TriggerLockdownSequence lockdown = Volume<TriggerLockdownSequence>("LockdownTrigger", at + new Vector3(0, 1, 5), new Vector3(4, 3, 1));
        lockdown.teleportSpawner = lockdown.teleportSpawnerSecondary = new MonsterTeleportSpawn[0];
        lockdown.trapDoors = new TrapDoor[0];
        InteractiveLaserGrid grid = Piece<InteractiveLaserGrid>("LockdownLaserGrid", at + new Vector3(-2, 1, 3));
        grid.line = grid.gameObject.AddComponent<LineRenderer>();
        grid.line.enabled = false;
        grid.endTransform = Piece<Transform>("LaserGridEnd", at + new Vector3(2, 1, 3));
        grid.cap = Off(new GameObject("LaserGridCollider")).AddComponent<CapsuleCollider>();
        lockdown.laserGrids = new TriggerAction[] { grid };
        lockdown.audioSource = lockdown.gameObject.AddComponent<AudioSource>();
        lockdown.audioSource.clip = new AudioClip { name = "lockdown_alarm" };
        lockdown.lightSource = Child<Light>("LockdownLight", lockdown.transform);
        lockdown.lockdownVoice = new AudioClip { name = "lockdown_voice" };
        lockdown.lockdownVoiceObjective = new AudioClip { name = "lockdown_objective" };

        // The spires, off until the lockdown brings them out.
        GameObject spires = Off(Piece<Transform>("Spires", at).gameObject);
        lockdown.spires = spires;
        SpiresE1M3 count = spires.AddComponent<SpiresE1M3>();
        count.completeAudioSource = spires.AddComponent<AudioSource>();
        count.completeAudioSource.clip = new AudioClip { name = "spires_complete" };
        count.endDoor = Box("SpiresEndDoor", at + new Vector3(0, 1, 30), new Vector3(4, 3, 1));

        Level_OpenSeason_Spires level = spires.AddComponent<Level_OpenSeason_Spires>();
        level.actorWorldIndex = 41;
        level.spireCine = Spire("SpireCinema", Level_OpenSeason_Spires.SpireLocation.Cinema, at + new Vector3(0, 1.8f, 12), spires.transform);
        level.spireClub = Spire("SpireClub", Level_OpenSeason_Spires.SpireLocation.Club, at + new Vector3(0, 1.8f, 14), spires.transform);
        level.tenticle1 = Child("Tentacle1", spires.transform);
        level.tenticle2 = Child("Tentacle2", spires.transform);
        level.lockdownDoor = Box("LockdownDoor", at + new Vector3(0, 1, 20), new Vector3(4, 3, 1));
        level.tetherDeathSound = Child<AudioSource>("TetherDeathSound", spires.transform);
        level.tetherDeathSound.clip = new AudioClip { name = "tether_death" };
        level.sequencedActivatorDestroyedCinemaTether = Sequence("CinemaTetherDown");
        level.sequencedActivatorDestroyedClubTether = Sequence("ClubTetherDown");
        level.sequencedActivatorDestroyedBothTethers = Sequence("BothTethersDown");
        level.objectiveMarkerCinema = Marker("MarkerCinema");
        level.objectiveMarkerClub = Marker("MarkerClub");
        level.objectiveMarkerBank = Marker("MarkerBank");
    }

    static DestructableSpire Spire(string name, Level_OpenSeason_Spires.SpireLocation location, Vector3 position, Transform parent)
    {
        GameObject go = Box(name, position, new Vector3(1, 1, 1));
        go.transform.SetParent(parent, true);
        go.tag = "Destructable";
        DestructableSpire spire = go.AddComponent<DestructableSpire>();
        spire.location = location;
        spire.currentHealth = 1;
        spire.anim = go.AddComponent<Animator>();
        spire.setActiveOnSmash = spire.setInactiveOnSmash = new GameObject[0];
        spire.spireDestroyedTrigger = Piece<TriggerSpireDestroyed>(name + "Destroyed", position);
        spire.spireDestroyedTrigger.spireBase = spire;
        return spire;
    }

    // A tether's sequence: event 0 as the level starts (its tether up), event 1 when it is cut (the tether down).
    static TriggerSequencedActivator Sequence(string name)
    {
        TriggerSequencedActivator seq = Piece<TriggerSequencedActivator>(name, LockdownLane);
        seq.primaryGameObjects = new[] { Child(name + "_Tether", seq.transform) };
        seq.events = new[] { SequenceEvent(true), SequenceEvent(false) };
        return seq;
    }

    static TriggerSequencedActivator.SequenceEvent SequenceEvent(bool tetherUp)
    {
        return new TriggerSequencedActivator.SequenceEvent { primaryObjectsAreActive = tetherUp, setAdditionalActive = new GameObject[0],
            setAdditionalInactive = new GameObject[0], activateOnCall = new TriggerAction[0] };
    }

    static TriggerSetActive Marker(string name)
    {
        TriggerSetActive marker = Piece<TriggerSetActive>(name, LockdownLane);
        marker.setActive = new[] { Off(Child(name + "_Shown", marker.transform)) };
        marker.setInactive = new GameObject[0];
        return marker;
    }
}

// A cassette (secret) level, as the game's cassette scenes have it: the player and HUD, the level's
// CassetteController with its countdown and waves, a car ring ahead of the player, the intro card, the exit
// cinematic and the end tally. The level select's secret toggle leads here once a level's three tapes are found.
public static partial class Scenes
{
    public static void CassetteLevel(int buildIndex)
    {
        PlayerController pc = PlayerLevel().GetComponent<PlayerController>();
        GameObject level = new GameObject("CassetteLevel");
        CassetteController cassette = level.AddComponent<CassetteController>();
        cassette.introCinematic = false;
        cassette.levelDataIndex = System.Array.IndexOf(LevelData.e1_cassette_sceneid, buildIndex);
        cassette.levelDescription = "Survive the waves.";
        CassetteCountdown countdown = level.AddComponent<CassetteCountdown>();
        countdown.currentTime = 40;
        WaveController waves = level.AddComponent<WaveController>();
        waves.waves = new[] { new WaveController.Wave { delayToPhase2 = 0, delayToPhase3 = 0, phase1 = new AiSpawner[0],
            phase2 = new AiSpawner[0], phase3 = new AiSpawner[0], setActiveOnStart = new GameObject[0] } };

        // The car (PlayerVehicle), parked, and the first of the car rings.
        new GameObject("Car").AddComponent<PlayerVehicle>().gameObject.SetActive(false);
        SecretLevelCarRing ring = Volume<SecretLevelCarRing>("CarRing", new Vector3(0, 1, 5), new Vector3(6, 4, 1));
        ring.timeToAdd = 8;
        ring.timeToAddText = Child<TextMesh>("RingText", ring.transform);
        ring.setInactiveOnHit = new[] { Child("RingLights", ring.transform) };
        ring.nextRing = Off(Box("CarRing2", new Vector3(0, 1, 30), new Vector3(6, 4, 1)));

        UiCassetteIntro intro = Child<UiCassetteIntro>("CassetteIntro", levelHud.transform);
        intro.cassette = Picture("CassetteImage", intro.transform);
        intro.cassette.enabled = false;
        intro.title = Label("CassetteTitle", intro.transform);
        intro.description = Label("CassetteDescription", intro.transform);
        intro.title.gameObject.SetActive(false);
        intro.description.gameObject.SetActive(false);

        LevelExitAndTally(pc);
    }

    // The end of a level that CassetteController ends: the exit cinematic, then the end tally.
    static void LevelExitAndTally(PlayerController pc)
    {
        CinematicsManager manager = new GameObject("CinematicsManager").AddComponent<CinematicsManager>();
        manager.cinematics = new[] { Shot("exit", new Vector3(0, 10, -10)) };
        manager.cinematics[0].cineObject.GetComponent<TriggerCinematicCamera>().endLevelPostCinematic = true;

        EndTally(pc);
    }
}
