// The test level's story and music, as inspector data, each in its own lane beside the
// player's start (the player stands at the origin looking along +z): the music triggers and jukebox chunks
// (x = 40), a cinematic shot, a call and a tutorial prompt (x = -40), the main camera's post-processing manager and
// the jukebox editor's panel.
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    /// <summary>
    /// Every story and music position is one of these lane origins plus a local offset, so changing
    /// a lane's value moves all of its volumes and props together.
    /// </summary>
    public static readonly Vector3 MusicLane = new Vector3(40, 0, 0);
    public static readonly Vector3 StoryLane = new Vector3(-40, 0, 0);

    /// <summary>
    /// Adds a PostProcessingManager to the object of the player controller's camera transform. It
    /// gives the manager the controller's first post-process volume and that volume's current
    /// profile. It then builds the music lane, the jukebox panel and the story lane, in that order.
    /// pc.cameraTransform and pc.postProcessVolume1 must already be set when this runs.
    /// </summary>
    static partial void AddStory(GameObject player)
    {
        PlayerController pc = player.GetComponent<PlayerController>();
        PostProcessingManager pp = pc.cameraTransform.gameObject.AddComponent<PostProcessingManager>();
        pp.mainCamera_PP = pc.postProcessVolume1;
        // The profile is read from the volume at this moment, so the manager's base is whatever
        // profile the volume holds when AddStory runs.
        pp.mainCamera_BaseProfile = pc.postProcessVolume1.profile;
        Music();
        JukeboxEditorPanel();
        Story();
    }

    /// <summary>
    /// Every story volume has the same 4 x 3 x 1 size: 4 units across the lane, 3 high and 1 deep
    /// along z, which the player crosses when walking along +z.
    /// </summary>
    static T StoryVolume<T>(string name, Vector3 position) where T : Component
    {
        return Volume<T>(name, position, new Vector3(4, 3, 1));
    }

    /// <summary>
    /// Builds a clip from only a name and a length. The music and chunk clips differ only in these
    /// two values.
    /// </summary>
    static AudioClip Clip(string name, float length)
    {
        return new AudioClip { name = name, length = length };
    }

    // Lane x = 40: a music section starts, then ends into its ambience; two jukebox chunks, the second
    // crossfading the first out.
    static void Music()
    {
        // The four volumes sit at z = 5, 10, 15 and 20 on the music lane, so a walk along +z
        // reaches the section start, the section end, chunk A and then chunk B in that order.
        MusicByte section = StoryVolume<MusicByte>("MusicSection", MusicLane + new Vector3(0, 1, 5));
        // The section's clips have lengths 2 (intro), 30 (loop), 3 (end) and 30 (ambience).
        section.section = new MusicController.MusicSection { intro = Clip("section_intro", 2), loop = Clip("section_loop", 30),
            end = Clip("section_end", 3), setAmbience = Clip("section_ambience", 30) };
        StoryVolume<MusicEndSection>("MusicSectionEnd", MusicLane + new Vector3(0, 1, 10));
        StoryVolume<PlayJukebox>("JukeboxA", MusicLane + new Vector3(0, 1, 15)).jukeboxChunk = Chunk("ChunkA");
        StoryVolume<PlayJukebox>("JukeboxB", MusicLane + new Vector3(0, 1, 20)).jukeboxChunk = Chunk("ChunkB");
    }

    /// <summary>
    /// The chunk name is also the prefix of its clip names, so Chunk("ChunkA") gets ChunkA_intro
    /// (length 1), ChunkA_loop (20) and ChunkA_outro (4). It returns the transform of the object
    /// made by Engine.MakePrefab, and that transform is what PlayJukebox.jukeboxChunk receives.
    /// </summary>
    static Transform Chunk(string name)
    {
        JukeboxChunk chunk = new GameObject(name).AddComponent<JukeboxChunk>();
        chunk.chunkName = name;
        chunk.clipIntro = Clip(name + "_intro", 1);
        chunk.clipLoop = Clip(name + "_loop", 20);
        chunk.clipOutro = Clip(name + "_outro", 4);
        chunk.fadeLoopTrackOnSpeed = 1;
        return Engine.MakePrefab(chunk.gameObject).transform;
    }

    // The jukebox editor's panel: three track paths, four timings and its buttons.
    static void JukeboxEditorPanel()
    {
        // The panel gets its Canvas before the JukeboxEditor. Every input field and button is then
        // created as a child of the panel's transform.
        GameObject panel = new GameObject("JukeboxEditor");
        panel.AddComponent<Canvas>();
        JukeboxEditor editor = panel.AddComponent<JukeboxEditor>();
        editor.inputTrackIntro = Child<InputField>("TrackIntro", panel.transform);
        editor.inputTrackLoop = Child<InputField>("TrackLoop", panel.transform);
        editor.inputTrackOutro = Child<InputField>("TrackOutro", panel.transform);
        // Each timing field starts with the text given here: OutroCutoff "0", LoopFadeOff "1.25",
        // OutroFadeOff "2" and FadeLoopTrack "0".
        editor.inputProperties_OutroCutoff = Field("OutroCutoff", panel.transform, "0");
        editor.inputProperties_LoopFadeOff = Field("LoopFadeOff", panel.transform, "1.25");
        editor.inputProperties_OutroFadeOff = Field("OutroFadeOff", panel.transform, "2");
        editor.inputProperties_FadeLoopTrack = Field("FadeLoopTrack", panel.transform, "0");
        // A single AudioSource on the panel is assigned to both sourceTest and testSource.
        editor.sourceTest = editor.testSource = panel.AddComponent<AudioSource>();
        // UnityEventTools comes from the UnityEditor namespace. AddPersistentListener stores the
        // call in the button's serialized onClick, so the Play button calls PlayJukebox and the
        // End button calls EndChunk.
        UnityEventTools.AddPersistentListener(Child<Button>("JukeboxPlay", panel.transform).onClick, editor.PlayJukebox);
        UnityEventTools.AddPersistentListener(Child<Button>("JukeboxEnd", panel.transform).onClick, editor.EndChunk);
    }

    /// <summary>
    /// Creates an InputField child through Child and sets its starting text before returning it.
    /// </summary>
    static InputField Field(string name, Transform parent, string text)
    {
        InputField field = Child<InputField>(name, parent);
        field.text = text;
        return field;
    }

    // Lane x = -40: walking in plays a camera shot that moves past a statue (depth of field on it); further
    // on a call comes in, and when it ends a tutorial prompt pauses the game until its button is clicked.
    static void Story()
    {
        // The shot's object stands 6 units up at z = 20, between its walk-in volume at z = 5 and
        // the statue at z = 30. Its camera is a child object.
        TriggerCinematicCamera shot = Piece<TriggerCinematicCamera>("StoryShot", StoryLane + new Vector3(0, 6, 20));
        shot.cameraTrans = Child("StoryCamera", shot.transform).transform;
        shot.endLoc = new Vector3(0, 0, 6);
        shot.cinematicDuration = 3;
        // The statue at z = 30 is both the shot's look-at target and its depth-of-field actor. Its
        // transform is also passed on to LevelCinematics for the intro's lift shot.
        shot.lookAtTarget = shot.dofActor = Box("Statue", StoryLane + new Vector3(0, 1, 30), new Vector3(1, 2, 1)).transform;
        // The depth-of-field volume is a child of the shot and gets its own new profile containing
        // only a DepthOfField setting.
        PostProcessVolume dof = Child<PostProcessVolume>("StoryDof", shot.transform);
        dof.profile = new PostProcessProfile();
        dof.profile.AddSettings<DepthOfField>();
        shot.dofPostProcess = dof.transform;
        shot.overridePostProcessProfile = new PostProcessProfile();
        // Both trigger lists are set to empty arrays rather than left null.
        shot.triggerDuringCutscene = new TriggerAction[0];
        shot.triggerAfterCutscene = new TriggerAction[0];
        // The walk-in volume at z = 5 has the shot as its only action and no traps.
        TriggerGeneric cine = StoryVolume<TriggerGeneric>("StoryCineTrigger", StoryLane + new Vector3(0, 1, 5));
        cine.triggerActions = new TriggerAction[] { shot };
        cine.triggerTraps = new Trap[0];

        // The tutorial is built before the call because the call's postTrigger must reference it.
        // The chain runs: volume at z = 12, then the call, then the tutorial.
        TriggerTutorial tutorial = new GameObject("StoryTutorial").AddComponent<TriggerTutorial>();
        tutorial.tutorialTitle = "DASH";
        tutorial.tutorialText = "Press [input:dash] to dash.";
        // The prompt comes from TutorialPrompt below, which returns a prefab transform.
        tutorial.tutorialPrefab = TutorialPrompt();
        TriggerPlayVoiceInteractions call = new GameObject("StoryCall").AddComponent<TriggerPlayVoiceInteractions>();
        call.interactions = Call("Keep moving, the gate is open.");
        call.preTrigger = new TriggerAction[0];
        call.postTrigger = new TriggerAction[] { tutorial };
        TriggerGeneric callTrigger = StoryVolume<TriggerGeneric>("StoryCallTrigger", StoryLane + new Vector3(0, 1, 12));
        callTrigger.triggerActions = new TriggerAction[] { call };
        callTrigger.triggerTraps = new Trap[0];
        // The statue's transform is handed on so the intro's lift shot in LevelCinematics looks at
        // the same object.
        LevelCinematics(shot.lookAtTarget);
    }

    // The level cinematic scripts, lane x = -40, z = 40..70, each switched on by a walk-in's TriggerSetActive as
    // the levels' scripting does: a locked-camera cinematic (z = 40); the first level's intro panel, whose texts
    // come up in turn before it starts its lift shot (z = 55); the episode's end camera and the outro (z = 70).
    static void LevelCinematics(Transform statue)
    {
        // The controller gets an Animation component for checkAnimation and a child transform for
        // its locked camera. Its disablePostCine prop stands at z = 42.
        CinematicController controller = Off(new GameObject("CineController")).AddComponent<CinematicController>();
        controller.checkAnimation = controller.gameObject.AddComponent<Animation>();
        controller.lockCameraTransform = Child("CineControllerCamera", controller.transform).transform;
        controller.disablePostCine = new[] { Box("CineControllerProp", StoryLane + new Vector3(2, 1, 42), Vector3.one) };
        // The walk-in at z = 40 lists the controller's object in its TriggerSetActive.
        CinematicSwitch("CineControllerTrigger", 40, controller.gameObject);

        Cinematic_E1M1_IntroUi intro = Off(new GameObject("IntroUi")).AddComponent<Cinematic_E1M1_IntroUi>();
        intro.removePanel = Child("IntroPanel", intro.transform);
        // All four text displays are children of the intro panel, not of the intro object itself.
        intro.textDisplay1 = Off(Child("IntroText1", intro.removePanel.transform));
        intro.textDisplay2 = Off(Child("IntroText2", intro.removePanel.transform));
        intro.textDisplay3 = Off(Child("IntroText3", intro.removePanel.transform));
        intro.textDisplay4 = Off(Child("IntroText4", intro.removePanel.transform));
        // The intro's disableOnPlay blocker stands at z = 47, just before the lift shot at z = 48.
        intro.disableOnPlay = new[] { Box("IntroBlocker", StoryLane + new Vector3(2, 1, 47), Vector3.one) };
        TriggerCinematicCamera lift = Piece<TriggerCinematicCamera>("IntroLiftShot", StoryLane + new Vector3(0, 6, 48));
        lift.cameraTrans = Child("IntroLiftCamera", lift.transform).transform;
        lift.lookAtTarget = statue;
        lift.triggerDuringCutscene = new TriggerAction[0];
        lift.triggerAfterCutscene = new TriggerAction[0];
        // The lift shot is not triggered by a volume. It is reached only as the firstShot of a
        // CinematicCamera on its own "IntroLift" object, which the intro holds in liftCinematic.
        intro.liftCinematic = new GameObject("IntroLift").AddComponent<CinematicCamera>();
        intro.liftCinematic.firstShot = lift;
        CinematicSwitch("IntroTrigger", 55, intro.gameObject);

        // The episode end and the outro are built as two separate objects but share one switch at
        // z = 70.
        CinematicCamera_E1_End end = Off(new GameObject("EpisodeEnd")).AddComponent<CinematicCamera_E1_End>();
        end.cameraPlacement = Child("EpisodeEndCamera", end.transform).transform;
        end.endCanvas = Off(Child("EpisodeEndCanvas", end.transform));
        Cinematic_E1M1_Outro outro = Off(new GameObject("Outro")).AddComponent<Cinematic_E1M1_Outro>();
        RainController rain = Child<RainController>("OutroRain", outro.transform);
        // The rain has one particle system and an empty thunder clip array.
        rain.rainSystems = new[] { Child<ParticleSystem>("OutroRainFx", rain.transform) };
        rain.thunderClips = new AudioClip[0];
        outro.fxGlassCrack = Off(Child("OutroGlassCrack", outro.transform));
        outro.endingCard = Off(Child("OutroEndingCard", outro.transform));
        outro.fadeOutCanvas = Off(Child("OutroFade", outro.transform));
        outro.fadeOutImage = Picture("OutroFadeImage", outro.fadeOutCanvas.transform);
        outro.fxHyperdrive = Off(Child("OutroHyperdrive", outro.transform));
        outro.towerActor = Child("OutroTower", outro.transform).transform;
        // The tower's final pose is set as a position of (0, -50, 0) and an Euler rotation of (0,
        // 0, 30).
        outro.towerFinalPosition = new Vector3(0, -50, 0);
        outro.towerFinalRotation = new Vector3(0, 0, 30);
        outro.explosionActors = new[] { Off(Child("OutroBlast1", outro.transform)), Off(Child("OutroBlast2", outro.transform)) };
        // The params list lets one volume switch on several objects; here it holds both the end
        // camera and the outro.
        CinematicSwitch("EpisodeEndTrigger", 70, end.gameObject, outro.gameObject);
        // These two calls add the lane's furthest pieces, z = 76 to 100.
        ChainsawCinematic();
        OpenSeasonIntro();
    }

    // The chainsaw cinematic (z = 85..100): pressing the chainsaw key in its volume parks the camera, fires the saw's
    // timed effects and switches on the thug's cut sequence and a tracer burst at a crate.
    static void ChainsawCinematic()
    {
        // The chained assignment stores the new CinematicEvent in the trigger's useCinematic and
        // in cine at once. The volume is 4 x 3 x 4, deeper along z than StoryVolume's size.
        CinematicEvent cine = Volume<ChainsawCinematicTrigger>("ChainsawTrigger", StoryLane + new Vector3(0, 1, 86), new Vector3(4, 3, 4)).useCinematic = new GameObject("ChainsawCinematic").AddComponent<CinematicEvent>();
        cine.anims = new[] { cine.gameObject.AddComponent<Animation>() };
        cine.cameraPlacement = Child("ChainsawCamera", cine.transform).transform;
        cine.cinematicDuration = 3;
        cine.destroyPost = true;

        // The effects object is the CinematicEvent's only triggerOnUse action, set below.
        CinematicChainsawFx fx = new GameObject("ChainsawFx").AddComponent<CinematicChainsawFx>();
        fx.gameObject.AddComponent<AudioSource>();
        fx.sawRenderer = Child<SkinnedMeshRenderer>("ChainsawSaw", fx.transform);
        // Each of the saw's three materials is a new material on the Standard shader, made by
        // SawMaterial.
        fx.sawRenderer.sharedMaterials = new[] { SawMaterial("SawBody"), SawMaterial("SawHandle"), SawMaterial("SawChain") };
        fx.startup = new[] { Child<ParticleSystem>("ChainsawStartupFx", fx.transform) };
        fx.sawGoreSound = Clip("saw_gore", 2);
        fx.sawPenisGore = new[] { Child<ParticleSystem>("ChainsawGoreFx", fx.transform) };
        fx.thugMeshRenderers = new[] { Child<SkinnedMeshRenderer>("ChainsawThugMesh", fx.transform) };
        fx.thugMeshRenderers[0].sharedMaterials = new[] { SawMaterial("ThugSkin") };
        fx.thugChangeTex = new Texture2D(1, 1) { name = "ThugCut" };
        fx.thugChangeTexIndex = new[] { 0 };
        cine.triggerOnUse = new TriggerAction[] { fx };

        // The thug and the tracer are put in fx.activateOnUse further down.
        CinematicThugJump thug = Off(new GameObject("ChainsawThug")).AddComponent<CinematicThugJump>();
        thug.thugBodyBase = Child("ThugBodyBase", thug.transform);
        thug.thugBodyChestCut = Off(Child("ThugBodyChestCut", thug.transform));
        thug.thugBodyCompleteCut = Off(Child("ThugBodyCompleteCut", thug.transform));
        thug.activateChestCut = new[] { Off(Child("ThugChestGore", thug.transform)) };
        thug.activateFullGore = new[] { Off(Child("ThugFullGore", thug.transform)) };
        // The tracer stands at lane x - 3 and z = 95. A yaw of -90 turns its forward from +z to
        // -x, so it faces the crate at lane x - 8 on the same z.
        GameObject tracer = Off(Piece<Transform>("ChainsawTracer", StoryLane + new Vector3(-3, 1, 95)).gameObject);
        tracer.transform.eulerAngles = new Vector3(0, -90, 0);
        tracer.AddComponent<CinematicTracerFire>();
        fx.activateOnUse = new[] { thug.gameObject, tracer };

        // The crate is tagged Destructable, has an AudioSource and a Destructable with 100000
        // health.
        GameObject crate = Box("ChainsawCrate", StoryLane + new Vector3(-8, 1, 95), new Vector3(1, 2, 2));
        crate.tag = "Destructable";
        crate.AddComponent<AudioSource>();
        Destructable d = crate.AddComponent<Destructable>();
        d.currentHealth = 100000;
        // setActiveOnSmash and setInactiveOnSmash share one empty array instance.
        d.setActiveOnSmash = d.setInactiveOnSmash = new GameObject[0];
    }

    // The Open Season intro (z = 76..80), switched on by a walk-in: its animator's clip brings in two thugs, trips
    // its explosions, gibs the first thug and shows its blood splatters in turn.
    static void OpenSeasonIntro()
    {
        // The intro's Animator has one 2-second state with five events. EventBloodSplatter fires
        // twice, at 0.7 and 0.9, one call for each of the two bloodSplatters entries.
        Cinematic_OpenSeason_Intro intro = Off(new GameObject("OpenSeasonIntro")).AddComponent<Cinematic_OpenSeason_Intro>();
        Animator anim = intro.gameObject.AddComponent<Animator>();
        anim.runtimeAnimatorController = new RuntimeAnimatorController { name = "OpenSeasonIntro", states = new[] {
            new RuntimeAnimatorController.State { name = "Intro", length = 2f, events = new[] {
                new AnimationEvent { time = 0.2f, functionName = "EventActivateThugs" },
                new AnimationEvent { time = 0.5f, functionName = "EventTripExplosions" },
                new AnimationEvent { time = 0.6f, functionName = "EventSplatterThugs" },
                new AnimationEvent { time = 0.7f, functionName = "EventBloodSplatter" },
                new AnimationEvent { time = 0.9f, functionName = "EventBloodSplatter" } } } } };
        Transform thug = EnemyPrefab("OpenSeasonThug", false, false);
        intro.activateThugs = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The x offset -3 + 6i gives -3 for i = 0 and 3 for i = 1. The copies therefore stand
            // at lane x - 3 and x + 3 at z = 80, named OpenSeasonThug1 and OpenSeasonThug2.
            intro.activateThugs[i] = Off(Object.Instantiate(thug, StoryLane + new Vector3(-3 + 6 * i, 0, 80), Quaternion.identity).gameObject);
            intro.activateThugs[i].name = "OpenSeasonThug" + (i + 1);
        }
        // Only the first thug's AiController goes into thugsToSplatter. If the prefab has no
        // AiController, GetComponent puts null in the array.
        intro.thugsToSplatter = new[] { intro.activateThugs[0].GetComponent<AiController>() };
        intro.particleExplosions = new[] { Child<ParticleSystem>("OpenSeasonBlast1", intro.transform), Child<ParticleSystem>("OpenSeasonBlast2", intro.transform) };
        intro.bloodSplatters = new[] { Off(Child("OpenSeasonSplat1", intro.transform)), Off(Child("OpenSeasonSplat2", intro.transform)) };
        // The walk-in at z = 76 comes before the chainsaw volume at z = 86.
        CinematicSwitch("OpenSeasonTrigger", 76, intro.gameObject);
    }

    /// <summary>
    /// Each call makes a new material on the Standard shader, so no two saw or thug materials are
    /// shared.
    /// </summary>
    static Material SawMaterial(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    /// <summary>
    /// Creates a TriggerSetActive named after the volume plus "Action", holding the given objects
    /// in setActive and an empty setInactive. It also places a StoryVolume at lane height 1 and the
    /// given z, whose only action is that TriggerSetActive.
    /// </summary>
    static void CinematicSwitch(string name, float z, params GameObject[] objects)
    {
        TriggerSetActive on = new GameObject(name + "Action").AddComponent<TriggerSetActive>();
        on.setActive = objects;
        on.setInactive = new GameObject[0];
        TriggerGeneric trigger = StoryVolume<TriggerGeneric>(name, StoryLane + new Vector3(0, 1, z));
        trigger.triggerActions = new TriggerAction[] { on };
        trigger.triggerTraps = new Trap[0];
    }

    /// <summary>
    /// Builds the tutorial canvas with a video image, a fill picture, a title label, a description
    /// label and a VideoPlayer. The description label also gets a StringSanitiser. Its Continue
    /// button is wired persistently to RemovePrompt, and the canvas is returned as a prefab
    /// transform for the tutorial's tutorialPrefab.
    /// </summary>
    static Transform TutorialPrompt()
    {
        GameObject canvas = new GameObject("TutorialPrompt");
        canvas.AddComponent<Canvas>();
        UiTutorialPrompt prompt = canvas.AddComponent<UiTutorialPrompt>();
        prompt.videoImage = Child<RawImage>("TutorialVideoImage", canvas.transform);
        prompt.fillImage = Picture("TutorialFill", canvas.transform);
        prompt.title = Label("TutorialTitle", canvas.transform);
        prompt.desc = Label("TutorialText", canvas.transform);
        prompt.desc.gameObject.AddComponent<StringSanitiser>();
        prompt.player = canvas.AddComponent<VideoPlayer>();
        UnityEventTools.AddPersistentListener(Child<Button>("TutorialContinue", canvas.transform).onClick, prompt.RemovePrompt);
        return Engine.MakePrefab(canvas).transform;
    }
}
