// The level scenes: one small level, built from the game's own classes, for the level that a new game starts
// (build index 5); the other levels hold the player at their spawn (Battle Alley holds the wave arenas too). Other
// files add weapons, enemies and world objects to the small level through the partial methods called at the end
// of its build, and ShopScenes.cs its vendor and tech doc (LevelShops).
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes
{
    // The test level's managers, for the partial builders (pool prefabs go on levelPools.pools).
    public static PoolManager levelPools;
    public static AiMaster levelAi;
    public static UiController levelHud;

    static partial void AddWeapons(GameObject player);
    static partial void AddEnemies(GameObject player);
    static partial void AddWorld(GameObject player);
    static partial void AddSetPieces(GameObject player);
    static partial void AddStory(GameObject player);

    /// <summary>
    /// Builds the small level when the build index matches the first entry of LevelData.e1_sceneid,
    /// and any other index goes to OtherLevel. The order matters: resources and managers come
    /// before the player, and the player comes before the builders that take it. AddPlayerWorld
    /// needs levelPools to exist already, because AddVehicle appends a pool to it.
    /// </summary>
    public static void Level(int buildIndex)
    {
        // The check returns before anything is made, so a level other than the small one gets no
        // second LevelInstance or set of managers from this method.
        if (buildIndex != LevelData.e1_sceneid[0])
        {
            OtherLevel(buildIndex);
            return;
        }
        // The LevelInstance is created first, ahead of every manager and the player.
        new GameObject("LevelInstance").AddComponent<LevelInstance>();

        // This registration comes before Player, so the resources PlayerController asks for are
        // already there when its object is built.
        RegisterCoreResources();
        levelPools = new GameObject("PoolManager").AddComponent<PoolManager>();
        levelAi = new GameObject("AiMaster").AddComponent<AiMaster>();
        // The damage number is built as a scene object and then turned into the prefab that
        // AiMaster takes as damageNumberPrefab.
        GameObject damageNumber = new GameObject("FxDamageNumber");
        damageNumber.AddComponent<TextMesh>();
        // The scale rises from 0 to full size in 0.3 s and shrinks back to 0 at 1.2 s, so each
        // number pops up and then fades out.
        damageNumber.AddComponent<FxDamageNumber>().scaleCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(1.2f, 0));
        levelAi.damageNumberPrefab = Engine.MakePrefab(damageNumber).transform;

        // The ground is 1 m thick and centred at y -0.5, so its top face lies at y 0, which is
        // where every other height in this file is measured from.
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        // With a 2 m CharacterController, the centre at y 1.1 puts the player's feet 0.1 m above
        // the ground's top at y 0.
        GameObject player = Player(new Vector3(0, 1.1f, 0));
        AddPlayerWorld(player);

        // The partial builders run in this order, each taking the same player. A partial method
        // that no other part of the class implements does nothing, and its call is dropped.
        AddWeapons(player);
        AddEnemies(player);
        AddWorld(player);
        AddSetPieces(player);
        AddStory(player);
        LevelShops();
    }

    // The other levels that the game loads (the small level's next level, the PAX kiosk's choices): the player at
    // the level's spawn, which starts the kiosk's session timer; Battle Alley holds the wave arenas.
    static void OtherLevel(int buildIndex)
    {
        // PlayerLevel builds the player and the HUD, and sets levelHud. This method only needs the
        // PlayerController from it, which it hands to the wave arenas.
        PlayerController pc = PlayerLevel().GetComponent<PlayerController>();
        new GameObject("CheckpointController").AddComponent<CheckpointController>();
        WorldSpawn(0, new Vector3(0, 0.1f, 0));
        // Only the arena level gets the wave arenas, placed 20 m ahead of the origin along z.
        if (buildIndex == ArenaLevel) WaveArenas(pc, new Vector3(0, 0, 20));
    }

    // What the levels other than the small one start with: their LevelInstance, managers and ground, the player with
    // the weapons (without the weapons' target enemy: these levels hold only their own) and the HUD's call panel.
    static GameObject PlayerLevel()
    {
        // This repeats the small level's start-up, without the damage-number prefab and without
        // AddPlayerWorld, so these levels have no stations or car.
        new GameObject("LevelInstance").AddComponent<LevelInstance>();
        RegisterCoreResources();
        levelPools = new GameObject("PoolManager").AddComponent<PoolManager>();
        levelAi = new GameObject("AiMaster").AddComponent<AiMaster>();
        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
        GameObject player = Player(new Vector3(0, 1.1f, 0));
        // Disabling every AiController comes after AddWeapons, so any enemy it placed is switched
        // off. Any AiController already in the loaded scene is switched off as well.
        AddWeapons(player);
        foreach (AiController target in Object.FindObjectsOfType<AiController>())
            target.gameObject.SetActive(false);
        // levelHud is only set inside Hud, which Player calls, so this call has to stay after
        // Player or it would receive the previous level's HUD or null.
        VoiceComms(levelHud);
        return player;
    }

    // What PlayerController spawns from Resources when the level is started without the main loader.
    static void RegisterCoreResources()
    {
        // The check on UserPersistentData stands for the whole set. Once it is registered, later
        // calls from Level or PlayerLevel return at once and never register the four resources
        // twice.
        if (Resources.Load("UserPersistentData") != null) return;
        Engine.RegisterResource("UserPersistentData", Engine.MakePrefab(new GameObject("UserPersistentData").AddComponent<UserPersistentData>().gameObject));
        Engine.RegisterResource("Core/UserGlobals", Engine.MakePrefab(new GameObject("UserGlobals").AddComponent<GameSettings>().gameObject));
        GameObject music = new GameObject("MusicController");
        MusicController mc = music.AddComponent<MusicController>();
        // keepInstance is set on the template before it becomes a prefab, so every spawned
        // MusicController carries it.
        mc.keepInstance = true;
        // Both music sources are children of the controller's object, so they go into the same
        // prefab.
        mc.musicCore = Child<AudioSource>("MusicCore", music.transform);
        mc.musicAmbient = Child<AudioSource>("MusicAmbient", music.transform);
        Engine.RegisterResource("Core/MusicController", Engine.MakePrefab(music));
    }

    /// <summary>
    /// This is a plain solid box collider with no renderer. Volume, Usable and PickupBox start from
    /// it and turn it into a trigger.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    // A trigger volume with the component that answers it.
    static T Volume<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        // The collider is made a trigger before the component is added, so T finds its trigger
        // volume already in place.
        GameObject volume = Box(name, position, size);
        volume.GetComponent<BoxCollider>().isTrigger = true;
        return volume.AddComponent<T>();
    }

    /// <summary>
    /// The new object is parented with worldPositionStays false, so its local position stays at the
    /// origin of the parent.
    /// </summary>
    static T Child<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // When the new object already carries a T, that one is returned instead of adding a
        // second. Transform is such a case, and this is what lets Child(name, parent) go through
        // Child<Transform>.
        T existing = go.GetComponent<T>();
        return existing != null ? existing : go.AddComponent<T>();
    }

    static GameObject Child(string name, Transform parent)
    {
        return Child<Transform>(name, parent).gameObject;
    }

    static Text Label(string name, Transform parent)
    {
        return Child<Text>(name, parent);
    }

    static Image Picture(string name, Transform parent)
    {
        return Child<Image>(name, parent);
    }

    /// <summary>
    /// Builds the player from its components, wires the references between them, then builds the
    /// HUD and gives the player one weapon. The order is head, cameras, look, move, powerup and
    /// hero time, then the PlayerController links, Hud and the weapons.
    /// </summary>
    static GameObject Player(Vector3 position)
    {
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = position;
        Transform p = player.transform;

        // The CharacterController (2 m tall, 0.5 m radius) and the CapsuleCollider of the same
        // height share the player object. PlayerMove is later handed this controller as
        // move.control.
        CharacterController control = player.AddComponent<CharacterController>();
        control.height = 2f;
        control.radius = 0.5f;
        player.AddComponent<CapsuleCollider>().height = 2f;
        player.AddComponent<AudioSource>();
        PlayerController pc = player.AddComponent<PlayerController>();
        PlayerMove move = player.AddComponent<PlayerMove>();
        PlayerLook look = player.AddComponent<PlayerLook>();
        Vitals vitals = player.AddComponent<Vitals>();
        Inventory inventory = player.AddComponent<Inventory>();
        PlayerPowerup powerup = player.AddComponent<PlayerPowerup>();
        PlayerHeroTime heroTime = player.AddComponent<PlayerHeroTime>();
        player.AddComponent<InputController>();
        Augments(player.AddComponent<PlayerAugmentController>());

        // Look: the body turns on rotX, the head on rotY; the camera sits in the head.
        Transform head = Child("Head", p).transform;
        // The head sits 0.7 m above the body's centre. With the feet 1 m below the centre, that
        // puts the eyes 1.7 m above the feet.
        head.localPosition = new Vector3(0, 0.7f, 0);
        Transform cameraParent = Child("CameraParent", head).transform;
        GameObject cam = Child("Main Camera", cameraParent);
        cam.tag = "MainCamera";
        pc.mainCamera = cam.AddComponent<Camera>();
        pc.cameraTransform = cam.transform;
        pc.cameraParent = cameraParent;
        // The weapon camera, legs camera and grapple start are children of the main camera, so
        // they follow both body yaw and head pitch.
        pc.weaponCamera = Child<Camera>("WeaponCamera", cam.transform);
        pc.chainsawLegsCamera = Child<Camera>("LegsCamera", cam.transform);
        pc.grappleStartPoint = Child("GrappleStart", cam.transform).transform;
        // The automap camera is parented to the body and not the head, so it turns only with the
        // body's yaw.
        pc.automapCamera = Child("AutomapCamera", p);
        pc.automapCamera.AddComponent<AutomapCamera>();
        pc.automapCamera.AddComponent<Camera>();
        pc.automapCamera.tag = "MainCamera";   // the main camera while the map is open
        // It is inactive from the start, so only one MainCamera-tagged camera is active at a time.
        pc.automapCamera.SetActive(false);
        pc.rainCamera = cam.AddComponent<RainCamera>();
        pc.rainWorldPostProcess = cam.AddComponent<RainWorldPostProcess>();
        // The empty arrays give the player's code something to loop over without null checks, and
        // the same holds for the other empty arrays in this file.
        pc.rainFxPrefabs = new GameObject[0];
        pc.fxRainOnCamera = new ParticleSystem[0];
        pc.postProcessVolume1 = Child<PostProcessVolume>("PostProcess1", cam.transform);
        // Each volume gets a new profile of its own, and effects are added to it in place. The
        // first holds bloom, aberration, grading, depth of field and outline; the second holds
        // ambient occlusion and vignette.
        pc.postProcessVolume1.profile = new PostProcessProfile();
        pc.postProcessVolume1.profile.AddSettings<Bloom>();
        pc.postProcessVolume1.profile.AddSettings<ChromaticAberration>();
        pc.postProcessVolume1.profile.AddSettings<ColorGrading>();
        pc.postProcessVolume1.profile.AddSettings<DepthOfField>().enabled.value = false;   // on while a weapon locks the player
        pc.postProcessVolume1.profile.AddSettings<PostProcessOutline>();
        pc.postProcessVolume2 = Child<PostProcessVolume>("PostProcess2", cam.transform);
        pc.postProcessVolume2.profile = new PostProcessProfile();
        pc.postProcessVolume2.profile.AddSettings<AmbientOcclusion>();
        pc.postProcessVolume2.profile.AddSettings<Vignette>();
        // The kill-confirm source is the camera's first AudioSource, and look.cameraAudioSource
        // picks up that same one below through GetComponent.
        pc.audioSourceKillConfirm = cam.AddComponent<AudioSource>();
        // The main camera's image effects, in the order they pass the frame on, and the screenshot key's texture.
        // PP_Blit's material is a private serialized field, which the scene's data sets.
        typeof(PP_Blit).GetField("postprocessMaterial", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(cam.AddComponent<PP_Blit>(), new Material(Shader.Find("Hidden/PP_Blit")));
        cam.AddComponent<PixelBoy>();
        cam.AddComponent<VhsEffect>().material = new Material(Shader.Find("Hidden/Vhs"));
        cam.AddComponent<Brightness>().shaderDerp = Shader.Find("Hidden/Brightness");
        FxPP_Underwater water = cam.AddComponent<FxPP_Underwater>();
        water.baseMat = new Material(Shader.Find("Hidden/Base"));
        water.swimmingMaterial = new Material(Shader.Find("Hidden/Underwater"));
        // The screenshot texture is sized to the screen at the moment the player is built, with a
        // 24-bit depth buffer.
        cam.AddComponent<Screenshotter>().renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
        pc.photomodeHelper = Child("PhotomodeHelper", p);
        pc.photomodeHelper.SetActive(false);
        pc.cassetteDeathButtons = new GameObject[0];

        // rotateTransX is the body and rotateTransY the head, as the Look comment above describes.
        look.rotateTransX = p;
        look.rotateTransY = head;
        look.cameraAudioSource = cam.GetComponent<AudioSource>();
        look.cameraWaterAudioSource = Child<AudioSource>("WaterAudio", cam.transform);
        // look and pc share one base snapshot object. Only the paused and underwater snapshots are
        // separate.
        look.audioMixerSnapshotBase = new AudioMixerSnapshot();
        look.audioMixerSnapshotUnderwater = new AudioMixerSnapshot();
        pc.audioMixerSnapshotBase = look.audioMixerSnapshotBase;
        pc.audioMixerSnapshotPaused = new AudioMixerSnapshot();

        move.control = control;
        move.moveWindSource = Child<AudioSource>("WindAudio", p);
        move.audioSourceWallRun = Child<AudioSource>("WallRunAudio", p);
        move.soundJump = new AudioClip[] { new AudioClip() };
        move.soundFootsteps = new AudioClip[] { new AudioClip() };
        // The slide legs sit under the body, not the camera. Their saw mesh, geometry, animator
        // and the three saw audio sources all hang off this one object.
        WeaponFootSawEffects legs = Child<WeaponFootSawEffects>("SlideLegs", p);
        legs.footSawMesh = Child("FootSawMesh", legs.transform);
        legs.bodyGeo = Child("LegsGeo", legs.transform);
        legs.anim = legs.gameObject.AddComponent<Animator>();
        legs.fxSparks = new ParticleSystem[0];
        legs.fxBlood = new ParticleSystem[0];
        legs.sawStuckGoreSettings = new WeaponFootSawEffects.GoreStuckCategory[0];
        legs.footSawSoundSource = legs.gameObject.AddComponent<AudioSource>();
        legs.footSawSoundLoopSource = Child<AudioSource>("SawLoopAudio", legs.transform);
        legs.footSawSoundCutSource = Child<AudioSource>("SawCutAudio", legs.transform);
        // PlayerMove reaches the legs both as a transform and as the WeaponFootSawEffects
        // component.
        move.slideLegs = legs.transform;
        move.footSawEffects = legs;
        move.grappleRenderer = Child<LineRenderer>("GrappleLine", p);
        move.grappleRenderer.gameObject.AddComponent<AudioSource>();
        move.dashFx = Child<ParticleSystem>("DashFx", cam.transform);
        move.augmentDashDamage = Child("AugmentDashDamage", p);
        // The dash-damage and chainsaw-kick objects start inactive and are only switched on from
        // the movement code.
        move.augmentDashDamage.SetActive(false);
        move.chainsawKick = Child("ChainsawKick", p);
        move.chainsawKick.SetActive(false);

        powerup.audioSource = Child<AudioSource>("PowerupAudio", p);
        powerup.powerupPowerfist = false;   // as the editor's Reset leaves it: no powerup running
        powerup.powerupDuration = 0;
        heroTime.audioSourceHeroTime = Child<AudioSource>("HeroTimeAudio", p);
        heroTime.heroTimePost = Child("HeroTimePost", cam.transform);
        // The hero time post object is a child of the camera and starts inactive.
        heroTime.heroTimePost.SetActive(false);
        heroTime.heroTimeTracers = new GameObject[0];

        // These links let PlayerController reach every part added above.
        pc.playerMoveComponent = move;
        pc.playerLookComponent = look;
        pc.vitalsComponent = vitals;
        pc.playerPowerupComponent = powerup;
        pc.playerHeroTimeComponent = heroTime;
        pc.inventory = inventory;

        // Hud needs pc for its canvas, its windows and its pause fields, and it needs powerup for
        // the icons and overlays, so it has to run after both components exist.
        Hud(pc, powerup);

        // One weapon, as the game wires it: the magnums under the weapon camera.
        HudWeaponManager weapons = Child<HudWeaponManager>("Weapons", pc.weaponCamera.transform);
        pc.weaponManager = weapons;
        weapons.magnums = Magnums(weapons.transform);
        return player;
    }

    /// <summary>
    /// Builds the magnums under the weapon manager. They fire HeavyBullets with a 0.25 s cooldown,
    /// which is at most four shots a second. Every array is empty, including the upgrade renderers
    /// for all three levels.
    /// </summary>
    static GameObject Magnums(Transform parent)
    {
        HudWeaponBlaster magnums = Child<HudWeaponBlaster>("Magnums", parent);
        magnums.assignedWeaponType = Inventory.WeaponType.Magnums;
        magnums.useAmmo = Inventory.AmmoType.HeavyBullets;
        magnums.fireCooldown = 0.25f;
        magnums.anim = magnums.gameObject.AddComponent<Animator>();
        magnums.audioSource = magnums.gameObject.AddComponent<AudioSource>();
        magnums.fireSounds = new AudioClip[] { new AudioClip() };
        magnums.trackerLineRenderer = new LineRenderer[0];
        // The target count is a TextMesh on the gun itself, not on the HUD canvas.
        magnums.targetDisplayCount = Child<TextMesh>("TargetCount", magnums.transform);
        magnums.jiggleHand = Child("JiggleHand", magnums.transform).transform;
        magnums.chargeFx = Child("ChargeFx", magnums.transform).transform;
        magnums.gunSpinning = Child<AudioSource>("GunSpinning", magnums.transform);
        magnums.audioSourceCharge = Child<AudioSource>("ChargeAudio", magnums.transform);
        magnums.chargeShotBarrelBurn = new Light[0];
        magnums.uiTargetDisplays = new MagnumTarget[0];
        magnums.upgradeRenderers_level1 = new SkinnedMeshRenderer[0];
        magnums.upgradeRenderers_level2 = new SkinnedMeshRenderer[0];
        magnums.upgradeRenderers_level3 = new SkinnedMeshRenderer[0];
        magnums.upgradeRenderers_level1_meshRenderer = new MeshRenderer[0];
        magnums.upgradeRenderers_level2_meshRenderer = new MeshRenderer[0];
        magnums.upgradeRenderers_level3_meshRenderer = new MeshRenderer[0];
        return magnums.gameObject;
    }

    // The HUD: UiController and the parts of it that the player's code reads.
    static void Hud(PlayerController pc, PlayerPowerup powerup)
    {
        GameObject canvas = new GameObject("HUD");
        pc.baseCanvas = canvas.AddComponent<Canvas>();
        Transform c = canvas.transform;
        UiController ui = canvas.AddComponent<UiController>();
        // levelHud is assigned here, and this is the only place it is set. VoiceComms in
        // PlayerLevel reads it.
        levelHud = ui;
        ui.audioSource = canvas.AddComponent<AudioSource>();
        ui.audioSourceImportant = Child<AudioSource>("ImportantAudio", c);
        // baseObject and baseUi are the same object. Everything placed under b is hidden or shown
        // with it, while the menus, console, automap and overlays hang directly off the canvas c.
        ui.baseObject = Child("Base", c);
        ui.baseUi = ui.baseObject;
        Transform b = ui.baseObject.transform;
        ui.automapObject = Child("Automap", c);
        ui.automapObject.SetActive(false);
        ui.uiAutomapStats = Label("AutomapStats", ui.automapObject.transform);
        ui.uiDebugger = Child<UiDebugger>("Debugger", c);   // the console's "debug" shows it
        ui.uiDebugger.debugInfoLeft = Label("DebugInfoLeft", ui.uiDebugger.transform);
        ui.uiDebugger.debugInfoRight = Label("DebugInfoRight", ui.uiDebugger.transform);
        // The debugger is deactivated after its labels are made, so they exist inside it even
        // while it is hidden.
        ui.uiDebugger.gameObject.SetActive(false);
        ui.fader = Child<FadeUi>("Fader", c);
        ui.fader.gameObject.AddComponent<Image>();
        ui.console = Child("Console", c);
        // consoleLog is set through the component returned by AddComponent, and consoleInput
        // through a GetComponent lookup on the same object.
        ui.console.AddComponent<UiConsole>().consoleLog = Label("ConsoleLog", ui.console.transform);
        ui.console.GetComponent<UiConsole>().consoleInput = Child<InputField>("ConsoleInput", ui.console.transform);
        ui.console.SetActive(false);
        ui.uiDEBUG_levelNotValid = Label("LevelNotValid", c).gameObject;
        ui.pauseMenu = Child("PauseMenu", c);
        ui.pauseMenu.SetActive(false);
        ui.uiGameOver = Child("GameOver", c);
        ui.uiGameOver.SetActive(false);
        // Each death text array has one entry. The shark text is hidden, so the base text is the
        // one that shows by default.
        ui.baseDeathText = new GameObject[] { Label("DeathText", ui.uiGameOver.transform).gameObject };
        ui.sharkDeathText = new GameObject[] { Label("SharkDeathText", ui.uiGameOver.transform).gameObject };
        ui.sharkDeathText[0].SetActive(false);
        // The death screen's menu: reload the last checkpoint.
        ui.uiGameOverMenu = Child("GameOverMenu", ui.uiGameOver.transform);
        UIC_PauseMenu deathMenu = ui.uiGameOverMenu.AddComponent<UIC_PauseMenu>();
        // The button calls the LoadCheckpoint method of the UIC_PauseMenu on the death menu
        // object, so the death screen reuses the pause menu's component.
        Child<Button>("ReloadCheckpoint", ui.uiGameOverMenu.transform).onClick.AddListener(deathMenu.LoadCheckpoint);

        UiMugshot mug = Child<UiMugshot>("Mugshot", b);
        mug.mugshotDisplay = Picture("MugshotImage", mug.transform);
        // faceStates has one default FaceState, and godModeFace is a separate default one.
        mug.faceStates = new UiMugshot.FaceState[] { new UiMugshot.FaceState() };
        mug.godModeFace = new UiMugshot.FaceState();
        ui.uiMugshot = mug;

        UiVitals vitals = Child<UiVitals>("Vitals", b);
        vitals.healthCounter = Label("Health", vitals.transform);
        vitals.armorCounter = Label("Armor", vitals.transform);
        vitals.healthBar = Picture("HealthBar", vitals.transform);
        vitals.armorBar = Picture("ArmorBar", vitals.transform);
        vitals.flashDamageImage = Picture("FlashDamage", vitals.transform);
        vitals.flashGainHealthImage = Picture("FlashHealth", vitals.transform);
        vitals.flashPickupImage = Picture("FlashPickup", vitals.transform);
        vitals.flashDashImage = Picture("FlashDash", vitals.transform);
        vitals.lowHealthWarning = Child("LowHealthWarning", vitals.transform);
        vitals.lowHealthWarning.SetActive(false);
        vitals.uiKeyRed = Picture("KeyRed", vitals.transform).gameObject;
        vitals.uiKeyGreen = Picture("KeyGreen", vitals.transform).gameObject;
        vitals.uiKeyBlue = Picture("KeyBlue", vitals.transform).gameObject;
        vitals.uiTeratekKey = Picture("KeyTeratek", vitals.transform).gameObject;
        // The vitals background array holds a single image.
        vitals.vitalsBackgroundImages = new Image[] { Picture("VitalsBackground", vitals.transform) };
        ui.uiVitals = vitals;

        UiAmmoCounter ammo = Child<UiAmmoCounter>("AmmoCounter", b);
        ammo.counter = Label("AmmoIcon", ammo.transform);
        ammo.counterAmount = Label("AmmoAmount", ammo.transform);
        ui.uiAmmoCounter = ammo;

        UiPrompt prompt = Child<UiPrompt>("Prompt", b);
        prompt.upperDisplay = Label("UpperPrompt", prompt.transform);
        prompt.centerPrompt = Label("CenterPrompt", prompt.transform);
        prompt.uiInteractPrompt = Label("InteractPrompt", prompt.transform);
        prompt.uiInteractPromptHand = Picture("InteractHand", prompt.transform);
        prompt.promptLowAmmo = Child("PromptLowAmmo", prompt.transform);
        prompt.promptNoMod = Child("PromptNoMod", prompt.transform);
        prompt.promptNoAmmo = Child("PromptNoAmmo", prompt.transform);
        prompt.noSecondaryFirePrompt = Child("NoSecondaryFire", prompt.transform);
        ui.uiPrompt = prompt;

        UiCrosshair crosshair = Child<UiCrosshair>("Crosshair", b);
        crosshair.crosshairImage = Picture("CrosshairImage", crosshair.transform);
        crosshair.crosshairWallJumpUsed = Picture("WallJumpUsed", crosshair.transform);
        crosshair.crosshairHitIndicator = Picture("HitIndicator", crosshair.transform);
        crosshair.crosshairDeathIndicator = Picture("DeathIndicator", crosshair.transform);
        crosshair.dashIndicator1 = Picture("Dash1", crosshair.transform);
        crosshair.dashIndicator2 = Picture("Dash2", crosshair.transform);
        crosshair.dashIndicatorBg = Child("DashBg", crosshair.transform);
        // The two crosshair sprites are left null.
        crosshair.crosshairBlaster = new Sprite[2];
        ui.uiCrosshair = crosshair;
        // The counters and the crosshair take the HUD tint of the settings.
        foreach (Graphic tinted in new Graphic[] { vitals.healthCounter, vitals.armorCounter, ammo.counterAmount, crosshair.crosshairImage })
            tinted.gameObject.AddComponent<HudTintFromSettings>();

        ui.uiWeaponWheel = WeaponWheel(c);
        ui.uiPowerupTime = Label("PowerupTime", b);
        ui.uiZhenCounter = Label("ZhenCounter", b);
        ui.uiZhenIncrease = Label("ZhenIncrease", b);
        ui.uiCountdownClock = Label("CountdownClock", b);
        ui.uiCountdownClockAdd = Label("CountdownClockAdd", b);
        ui.uiCountdownClockTitle = Label("CountdownClockTitle", b);
        ui.uiVehiclePrompt = Label("VehiclePrompt", b);
        // The vehicle prompt is hidden from the start, while the purge prompt and the other labels
        // under b start visible.
        ui.uiVehiclePrompt.gameObject.SetActive(false);
        ui.uiPurgePrompt = Label("PurgePrompt", b);
        ui.skipCineAmount = Picture("SkipCinematic", b);

        // For each of the three abilities, the loader starts inactive and its stub stays active.
        // The load and flash pictures live inside the loader, so they only show once the loader is
        // switched on.
        ui.abilityMicroMissilesLoader = Child("MicroMissilesLoader", b);
        ui.abilityMicroMissilesLoader.SetActive(false);
        ui.abilityMicroMissilesStub = Child("MicroMissilesStub", b);
        ui.uiMicroMissileLoad = Picture("MicroMissileLoad", ui.abilityMicroMissilesLoader.transform);
        ui.uiMicroMissileLoadFlash = Picture("MicroMissileFlash", ui.abilityMicroMissilesLoader.transform);
        ui.abilityHeroTimeLoader = Child("HeroTimeLoader", b);
        ui.abilityHeroTimeLoader.SetActive(false);
        ui.abilityHeroTimeStub = Child("HeroTimeStub", b);
        ui.uiHeroTimeLoad = Picture("HeroTimeLoad", ui.abilityHeroTimeLoader.transform);
        ui.uiHeroTimeLoadFlash = Picture("HeroTimeFlash", ui.abilityHeroTimeLoader.transform);
        ui.uiHeroTimeCount = Label("HeroTimeCount", ui.abilityHeroTimeLoader.transform);
        ui.abilityGrappleHookLoader = Child("GrappleHookLoader", b);
        ui.abilityGrappleHookLoader.SetActive(false);
        ui.abilityGrappleHookStub = Child("GrappleHookStub", b);
        ui.uiGrappleHookLoad = Picture("GrappleHookLoad", ui.abilityGrappleHookLoader.transform);
        ui.uiGrappleHookLoadFlash = Picture("GrappleHookFlash", ui.abilityGrappleHookLoader.transform);

        // Each call fills two UiController fields, the target's fill through the return value and
        // its kill indicator through the out parameter.
        ui.uiMagnumTarget1 = MagnumTarget("MagnumTarget1", b, out ui.uiMagnumTargetKillIndicator1);
        ui.uiMagnumTarget2 = MagnumTarget("MagnumTarget2", b, out ui.uiMagnumTargetKillIndicator2);
        ui.uiMagnumTarget3 = MagnumTarget("MagnumTarget3", b, out ui.uiMagnumTargetKillIndicator3);
        ui.uiMagnumTarget4 = MagnumTarget("MagnumTarget4", b, out ui.uiMagnumTargetKillIndicator4);
        ui.uiMagnumTarget5 = MagnumTarget("MagnumTarget5", b, out ui.uiMagnumTargetKillIndicator5);

        ui.uiSpecialPickup = Child<UiSpecialPickup>("SpecialPickup", b);
        ui.uiSpecialPickup.baseImage = Picture("SpecialPickupBase", ui.uiSpecialPickup.transform);
        ui.uiSpecialPickup.iconImage = Picture("SpecialPickupIcon", ui.uiSpecialPickup.transform);
        ui.uiSpecialPickup.baseText = Label("SpecialPickupText", ui.uiSpecialPickup.transform);
        ui.uiSpecialPickup.gameObject.SetActive(false);

        // The powerup icons and overlays.
        Transform icons = Child("PowerupIcons", b).transform;
        powerup.iconBase = icons.gameObject;
        powerup.iconSpreadReduction = Child("IconSpreadReduction", icons);
        powerup.iconTripleDamage = Child("IconTripleDamage", icons);
        powerup.iconFury = Child("IconFury", icons);
        powerup.iconGodMode = Child("IconGodMode", icons);
        powerup.iconPowerFist = Child("IconPowerFist", icons);
        powerup.overlaySpreadReduction = Child("OverlaySpreadReduction", c);
        powerup.overlayTripleDamage = Child("OverlayTripleDamage", c);
        powerup.overlayFury = Child("OverlayFury", c);
        powerup.overlayGodMode = Child("OverlayGodMode", c);
        powerup.overlayPowerFist = Child("OverlayPowerFist", c);
        // All ten powerup icons and overlays start hidden, while their parent iconBase stays
        // active.
        foreach (GameObject g in new[] { powerup.iconSpreadReduction, powerup.iconTripleDamage, powerup.iconFury, powerup.iconGodMode,
            powerup.iconPowerFist, powerup.overlaySpreadReduction, powerup.overlayTripleDamage, powerup.overlayFury,
            powerup.overlayGodMode, powerup.overlayPowerFist })
            g.SetActive(false);

        pc.endLevelDisplay = Child("EndLevelDisplay", c);
        pc.endLevelDisplay.SetActive(false);
        // Both restart windows use their own object as baseWindow and start inactive.
        pc.aaaaaa_restartPrompt = Child<UIC_Window>("RestartPrompt", c);
        pc.aaaaaa_restartLoading = Child<UIC_Window>("RestartLoading", c);
        foreach (UIC_Window window in new[] { pc.aaaaaa_restartPrompt, pc.aaaaaa_restartLoading })
        {
            window.baseWindow = window.gameObject;
            window.activateOnDeactivate = new GameObject[0];
            window.gameObject.SetActive(false);
        }
        // The pause canvas lives under the pause menu object, which was deactivated above, so it
        // is hidden until the menu opens.
        pc.pauseCanvas = PauseCanvas(ui.pauseMenu.transform);   // the slate pause panel (MenuScene.cs)
    }

    /// <summary>
    /// Builds the weapon wheel on the canvas. There are ten weapon slots under the hidden wheel
    /// display, and each slot has its own ammo label as a child. The fade picture sits outside the
    /// display and stays active.
    /// </summary>
    static UiWeaponWheel WeaponWheel(Transform parent)
    {
        UiWeaponWheel wheel = Child<UiWeaponWheel>("WeaponWheel", parent);
        Transform w = wheel.transform;
        wheel.wheelDisplay = Child("WheelDisplay", w);
        wheel.wheelDisplay.SetActive(false);
        wheel.wheelSelector = Child("WheelSelector", wheel.wheelDisplay.transform).transform;
        wheel.textDisplay = Label("WheelText", wheel.wheelDisplay.transform);
        wheel.fadeUi = Picture("WheelFade", w);
        // The wheel gets two snapshot objects of its own, separate from the player's.
        wheel.audioSnapshotBase = new AudioMixerSnapshot();
        wheel.audioSnapshotWheel = new AudioMixerSnapshot();
        Transform d = wheel.wheelDisplay.transform;
        wheel.weaponMagnums = Child("WheelMagnums", d);
        wheel.weaponUzi = Child("WheelUzi", d);
        wheel.weaponWaster = Child("WheelWaster", d);
        wheel.weaponBoomer = Child("WheelBoomer", d);
        wheel.weaponReaper = Child("WheelReaper", d);
        wheel.weaponLauncher = Child("WheelLauncher", d);
        wheel.weaponNailer = Child("WheelNailer", d);
        wheel.weaponTelefragger = Child("WheelTelefragger", d);
        wheel.weaponDecimator = Child("WheelDecimator", d);
        wheel.weaponIon = Child("WheelIon", d);
        wheel.weaponAmmoCounterMagnums = Label("AmmoMagnums", wheel.weaponMagnums.transform);
        wheel.weaponAmmoCounterUzi = Label("AmmoUzi", wheel.weaponUzi.transform);
        wheel.weaponAmmoCounterWaster = Label("AmmoWaster", wheel.weaponWaster.transform);
        wheel.weaponAmmoCounterBoomer = Label("AmmoBoomer", wheel.weaponBoomer.transform);
        wheel.weaponAmmoCounterReaper = Label("AmmoReaper", wheel.weaponReaper.transform);
        wheel.weaponAmmoCounterLauncher = Label("AmmoLauncher", wheel.weaponLauncher.transform);
        wheel.weaponAmmoCounterNailer = Label("AmmoNailer", wheel.weaponNailer.transform);
        wheel.weaponAmmoCounterTelefragger = Label("AmmoTelefragger", wheel.weaponTelefragger.transform);
        wheel.weaponAmmoCounterDecimator = Label("AmmoDecimator", wheel.weaponDecimator.transform);
        wheel.weaponAmmoCounterIon = Label("AmmoIon", wheel.weaponIon.transform);
        return wheel;
    }

    // The augments the player's code asks for by name; index 0 of an arm or leg is its major augment
    // (left arm: micro-missiles, right arm: grapple hook, left leg: wall-run, cortex: hero time).
    static void Augments(PlayerAugmentController augments)
    {
        augments.augmentsCortex = new[] { Augment("herotime", 0, true) };
        augments.augmentsLeftArm = new[] { Augment("micromissiles", 0, true), Augment("micromissiles_fasterloadtime", 1, false),
            Augment("micromissiles_cluster", 2, false), Augment("micromissiles_targettedtrack", 3, false) };
        augments.augmentsRightArm = new[] { Augment("grapplehook", 0, true), Augment("zhenmagnet", 1, false) };
        augments.augmentsLeftLeg = new[] { Augment("wallrun", 0, true), Augment("walljump", 1, false), Augment("spider", 2, false),
            Augment("kickoff", 3, false) };
        augments.augmentsRightLeg = new[] { Augment("fastdash", 0, false), Augment("thumper", 1, false), Augment("steadyfooting", 2, false),
            Augment("furthergrace", 3, false), Augment("chegg_boost", 4, false) };
    }

    static PlayerAugmentController.Augment Augment(string name, int index, bool major)
    {
        // The display name is the same as the internal name. The index is the augment's slot in
        // the persistent data, counted per limb, so both arms and both legs start again at 0.
        return new PlayerAugmentController.Augment { augmentName = name, augmentDisplayName = name, persistantDataIndex = index, isMajorAugment = major };
    }

    /// <summary>
    /// Builds a holder, a ring under it with the fill picture, and the kill picture directly under
    /// the holder. It hides the holder, returns the fill, and hands back the kill picture through
    /// killIndicator.
    /// </summary>
    static Image MagnumTarget(string name, Transform parent, out Image killIndicator)
    {
        Transform holder = Child(name, parent).transform;
        Image target = Picture(name + "Fill", Child(name + "Ring", holder).transform);
        killIndicator = Picture(name + "Kill", holder);
        // Only the holder is hidden, so showing it shows the ring, the fill and the kill indicator
        // together.
        holder.gameObject.SetActive(false);
        return target;
    }

    // The level's objects for the player's jobs, in their own part of the level (x 50 to 95, z -75 to
    // -15 and x 70 to 95, z 0 to 60), each at its own station, in front (+z) of where the tests put the player, as
    // a teleport does.
    public static readonly Vector3 StationWallRun = new Vector3(50, 1, -40);
    /// <summary>
    /// All stations have y 1, which matches the player's centre height on the ground, so the tests
    /// can place the player at a station as it is.
    /// </summary>
    public static readonly Vector3 StationGrapple = new Vector3(60, 1, -40);
    public static readonly Vector3 StationSwim = new Vector3(70, 1, -40);
    public static readonly Vector3 StationLadder = new Vector3(80, 1, -40);
    public static readonly Vector3 StationJumpPad = new Vector3(90, 1, -40);
    public static readonly Vector3 StationPlatform = new Vector3(50, 1, -70);
    public static readonly Vector3 StationPickups = new Vector3(75, 1, 0);     // a row of pickups ahead, 3 m apart
    public static readonly Vector3 StationSpawner = new Vector3(85, 1, 0);     // an item spawner 3 m ahead
    public static readonly Vector3 StationSwitch = new Vector3(90, 1, 10);     // a switch 3 m ahead, its gate at 6 m
    public static readonly Vector3 StationPurchase = new Vector3(90, 1, 20);   // a $100 switch 3 m ahead, its gate at 6 m
    public static readonly Vector3 StationLift = new Vector3(90, 1, 35);       // a lift 3 m ahead (up 5 m)
    public static readonly Vector3 StationPowerups = new Vector3(80, 1, 30);   // god mode 3 m ahead, fury at 9 m, the others from 15 m
    public static readonly Vector3 StationUnlock = new Vector3(70, 1, 40);     // a micro-missile unlock 3 m ahead
    public static readonly Vector3 StationVehicle = new Vector3(90, 1, -62);   // the car 3 m ahead, facing -x (it drives along -x)
    public static readonly Vector3 StationRecall = new Vector3(70, 1, -72);    // the car's recall switch 3 m ahead
    public static readonly Vector3 StationHovercar = new Vector3(60, 1, -72);  // a hovering car 4 m ahead (top 1.25 m up) to stand on

    /// <summary>
    /// Builds the stations by offsetting each object from its station constant, then calls the
    /// pickup, interactable, powerup and vehicle builders. It finishes with the hovercar and the
    /// micro-missile unlock.
    /// </summary>
    static void AddPlayerWorld(GameObject player)
    {
        // Movement: a wall to run along (on the player's right), a grapple point ahead at eye height, a pool, a ladder,
        // a jump pad and a moving platform.
        Box("RunWall", StationWallRun + new Vector3(1.2f, 2, 10), new Vector3(1, 6, 20)).tag = "WallRunSurface";
        // The grapple point sits at (60, 1.8, -15), which is 25 m ahead at the height of the
        // player's eyes.
        Box("GrapplePoint", StationGrapple + new Vector3(0, 0.8f, 25), new Vector3(1, 1, 1)).tag = "GrapplePoint";

        // The pool's centre is at (70, 3, -32), and with its 8 m size it runs from y 0 to 6,
        // starting 4 m ahead of the station.
        Volume<InteractiveSwimVolume>("Pool", StationSwim + new Vector3(0, 2, 8), new Vector3(8, 6, 8));

        // The ladder's centre is at (80, 4, -38), so the 8 m volume runs from the ground up to y
        // 8.
        Climbable ladder = Volume<Climbable>("Ladder", StationLadder + new Vector3(0, 3, 2), new Vector3(1, 8, 1));
        ladder.transform.rotation = Quaternion.Euler(0, 180, 0);   // its forward faces the player coming up to it
        ladder.ladderClimbSounds = new AudioClip[] { new AudioClip() };

        GameObject pad = Box("JumpPad", StationJumpPad + new Vector3(0, -0.5f, 3), new Vector3(2, 1, 2));
        // The jump pad is a trigger, so the player walks into it. Its centre at y 0.5 with 1 m of
        // height puts it between y 0 and 1.
        pad.GetComponent<BoxCollider>().isTrigger = true;
        Jumppad jumppad = pad.AddComponent<Jumppad>();
        jumppad.jumpSource = pad.AddComponent<AudioSource>();

        // The platform sets off when the player steps on it: 20 m along z in 4 seconds, then back.
        GameObject platform = Box("Platform", StationPlatform + new Vector3(0, -0.75f, 0), new Vector3(4, 0.5f, 4));
        platform.AddComponent<AudioSource>();
        Mover mover = platform.AddComponent<Mover>();
        mover.phases = new[] {
            new Mover.MoverPhase { positionSet = platform.transform.position + new Vector3(0, 0, 20), phaseTime = 4 },
            new Mover.MoverPhase { positionSet = platform.transform.position, phaseTime = 4 } };
        GameObject step = Box("PlatformStep", platform.transform.position + new Vector3(0, 1, 0), new Vector3(3, 1.5f, 3));
        // The step trigger is parented with its world position kept, so it stays 1 m above the
        // platform's centre as the platform moves.
        step.transform.SetParent(platform.transform, true);
        step.GetComponent<BoxCollider>().isTrigger = true;
        TriggerGeneric stepTrigger = step.AddComponent<TriggerGeneric>();
        // Stepping into the trigger fires the Mover as its only action. The traps array is empty
        // rather than null.
        stepTrigger.triggerActions = new TriggerAction[] { mover };
        stepTrigger.triggerTraps = new Trap[0];
        platform.AddComponent<MoverAttachPlayer>().mover = mover;

        AddPickups();
        AddInteractables();
        AddPowerups();
        AddVehicle();

        // A hovercar that wanders 1 m about where it hovers and carries the player standing on it.
        GameObject hovercar = Box("Hovercar", StationHovercar + new Vector3(0, 1, 4), new Vector3(4, 0.5f, 4));
        MovingVehicle wander = hovercar.AddComponent<MovingVehicle>();
        wander.lerpCurve = AnimationCurve.Linear(0, 0, 1, 1);
        hovercar.AddComponent<HovercarParentPlayer>();

        // An ability unlock: walking through the trigger unlocks the micro-missiles.
        GameObject unlockVolume = Box("MicroMissileUnlock", StationUnlock + new Vector3(0, 0, 3), new Vector3(3, 3, 1));
        unlockVolume.GetComponent<BoxCollider>().isTrigger = true;
        // The unlock component sits on its own object, with no collider. The TriggerGeneric on the
        // volume is what fires it.
        TriggerUnlockInventory unlock = new GameObject("UnlockMicroMissiles").AddComponent<TriggerUnlockInventory>();
        unlock.inventoryToUnlock = TriggerUnlockInventory.Inventory.MicroMissiles;
        TriggerGeneric unlockTrigger = unlockVolume.AddComponent<TriggerGeneric>();
        unlockTrigger.triggerActions = new TriggerAction[] { unlock };
        unlockTrigger.triggerTraps = new Trap[0];
    }

    /// <summary>
    /// Places god mode at z 33 and fury at z 39, then five more powerups 3 m apart. Trace for the
    /// loop: i = 0 gives SpreadReduction at z 30 + 15 = 45, and i = 4 gives Automap at z 30 + 27 =
    /// 57.
    /// </summary>
    static void AddPowerups()
    {
        PickupPowerup god = PickupBox<PickupPowerup>("GodModePowerup", StationPowerups + new Vector3(0, 0, 3));
        god.powerup = PlayerPowerup.PowerupType.Godmode;
        god.messageOnPickup = "GOD MODE!";
        PickupPowerup fury = PickupBox<PickupPowerup>("FuryPowerup", StationPowerups + new Vector3(0, 0, 9));
        fury.powerup = PlayerPowerup.PowerupType.Fury;
        // The others, 3 m apart from 15 m on.
        PlayerPowerup.PowerupType[] others = { PlayerPowerup.PowerupType.SpreadReduction, PlayerPowerup.PowerupType.PowerFist,
            PlayerPowerup.PowerupType.TripleDamage, PlayerPowerup.PowerupType.MaxHealth, PlayerPowerup.PowerupType.Automap };
        // The messages are matched to others by index, so both arrays must keep the same order and
        // length. A shorter messages array would throw an IndexOutOfRangeException inside the
        // loop.
        string[] messages = { "SPREAD REDUCTION!", "POWER FIST!", "TRIPLE DAMAGE!", "FULL HEALTH!", "AUTOMAP!" };
        for (int i = 0; i < others.Length; i++)
        {
            // The object's name is the enum value's name followed by "Powerup", for example
            // "FuryPowerup" for PowerupType.Fury.
            PickupPowerup other = PickupBox<PickupPowerup>(others[i] + "Powerup", StationPowerups + new Vector3(0, 0, 15 + 3 * i));
            other.powerup = others[i];
            other.messageOnPickup = messages[i];
        }
    }

    // Interactables: a switch that opens a gate, a switch that opens one for zhen, a lift with its button.
    static void AddInteractables()
    {
        // The switch's 3 m trigger is centred at (90, 1, 13). The gate stands 3 m further on, at z
        // 16.
        InteractiveSwitch use = Usable<InteractiveSwitch>("Switch", StationSwitch + new Vector3(0, 0, 3));
        use.interactPrompt = "open the gate";
        use.anim = use.gameObject.AddComponent<Animation>();
        use.lightObject = Child<Light>("SwitchLight", use.transform);
        use.lightObject.gameObject.AddComponent<AudioSource>();
        // The action sits on its own object. It has nothing to activate and deactivates only the
        // gate, so using the switch removes the gate.
        TriggerSetActive open = new GameObject("SwitchOpens").AddComponent<TriggerSetActive>();
        open.setActive = new GameObject[0];
        open.setInactive = new[] { Box("SwitchGate", StationSwitch + new Vector3(0, 1, 6), new Vector3(4, 3, 0.2f)) };
        use.triggerOnUse = new TriggerAction[] { open };

        InteractivePurchaseSwitch buy = Usable<InteractivePurchaseSwitch>("PurchaseSwitch", StationPurchase + new Vector3(0, 0, 3));
        buy.price = 100;
        // The purchase switch reuses the AudioSource that Usable added to its object.
        buy.audioSource = buy.GetComponent<AudioSource>();
        buy.success = new AudioClip { name = "purchase_success" };
        buy.fail = new AudioClip { name = "purchase_fail" };
        // A purchase hides the second gate at (90, 2, 26). The price of 100 sits on the switch
        // itself.
        buy.setInactiveOnPurchase = new[] { Box("PaidGate", StationPurchase + new Vector3(0, 1, 6), new Vector3(4, 3, 0.2f)) };

        // The lift floor's centre is at (90, 0.1, 38), so the 0.2 m slab spans y 0 to 0.2.
        GameObject liftFloor = Box("Lift", StationLift + new Vector3(0, -0.9f, 3), new Vector3(3, 0.2f, 3));
        InteractiveLift lift = liftFloor.AddComponent<InteractiveLift>();
        // Only the y component is derived, as the floor's height plus 5, which gives 5.1. x and z
        // are left at 0.
        lift.targetPosition = new Vector3(0, liftFloor.transform.position.y + 5, 0);
        lift.traverseTime = 2;
        lift.holdTime = 2;
        GameObject button = Box("LiftButton", liftFloor.transform.position + new Vector3(0, 1, 0), new Vector3(2, 1.5f, 2));
        // The button trigger is kept in world position and parented to the floor, so it rides up
        // and down with the lift.
        button.transform.SetParent(liftFloor.transform, true);
        button.GetComponent<BoxCollider>().isTrigger = true;
        button.AddComponent<AudioSource>();
        button.AddComponent<TriggerLift>().lift = lift;
    }

    // Something the player uses (F) while standing in its trigger volume.
    static T Usable<T>(string name, Vector3 position) where T : Interactive
    {
        // The volume is a 3 m cube centred on the position, so the player can use the object from
        // up to about 1.5 m off its centre along any axis.
        GameObject go = Box(name, position, new Vector3(3, 3, 3));
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<AudioSource>();
        return go.AddComponent<T>();
    }

    // Pickups: one of each kind in a row, and an item spawner whose item fires its linked trigger actions.
    static void AddPickups()
    {
        // Every pickup is placed relative to (75, 1, 0): seven in a row from z 3 to 24, then the
        // further tapes and chips from z 42 to 51, as worked out in the loop below.
        Vector3 at = StationPickups;
        PickupStimpack stim = PickupBox<PickupStimpack>("StimpackPickup", at + new Vector3(0, 0, 3));
        stim.amount = 25;
        PickupArmor armor = PickupBox<PickupArmor>("ArmorPickup", at + new Vector3(0, 0, 6));
        armor.amount = 25;
        PickupAmmo ammo = PickupBox<PickupAmmo>("ShellsPickup", at + new Vector3(0, 0, 9));
        ammo.type = Inventory.AmmoType.Shells;
        ammo.addAmmo = 8;
        ammo.pickupMessagePre = "Picked up ";
        ammo.pickupMessagePost = " shells";
        PickupWeapon weapon = PickupBox<PickupWeapon>("UzisPickup", at + new Vector3(0, 0, 12));
        weapon.unlockWeapon = Inventory.WeaponType.Uzis;
        weapon.giveAmmo = 50;
        PickupKey key = PickupBox<PickupKey>("BlueKeyPickup", at + new Vector3(0, 0, 15));
        key.keyType = Inventory.KeyType.Blue;
        key.pickupType = Pickup.Type.KeyBlue;
        key.pickupMessage = "Picked up the blue key";
        // Special adds the HUD text, sprite and sound, so only the key, the tapes and the tech
        // chips show the special-pickup display.
        Special(key, "blue key");
        PickupZhen zhen = PickupBox<PickupZhen>("ZhenPickup", at + new Vector3(0, 0, 18));
        zhen.giveZhen = 25;
        PickupCassette tape = PickupBox<PickupCassette>("TapePickup", at + new Vector3(0, 0, 21));
        tape.doDestroyOnPickup = true;
        Special(tape, "tape");
        PickupTechChip chip = PickupBox<PickupTechChip>("TechChipPickup", at + new Vector3(0, 0, 24));
        // This chip takes index 1, and the loop below adds chips 0 and 2 next to it.
        chip.index = 1;
        chip.doDestroyOnPickup = true;
        Special(chip, "tech chip");
        // The level's other tapes (1 and 2; all three open its secret level) and chips (0 and 2; all three unlock its
        // tech chip), further on along the row.
        for (int i = 0; i < 2; i++)
        {
            PickupCassette otherTape = PickupBox<PickupCassette>("TapePickup" + (i + 1), at + new Vector3(0, 0, 42 + 6 * i));
            otherTape.index = i + 1;
            otherTape.doDestroyOnPickup = true;
            Special(otherTape, "tape");
            PickupTechChip otherChip = PickupBox<PickupTechChip>("TechChipPickup" + 2 * i, at + new Vector3(0, 0, 45 + 6 * i));
            otherChip.index = 2 * i;
            otherChip.doDestroyOnPickup = true;
            Special(otherChip, "tech chip");
        }

        // The spawner's item comes from Resources, rises into view (ItemAppear) and, when taken, fires the
        // spawner's actions: here it shows a hidden reward.
        if (Resources.Load("GamePlacement/Items/AmmoShells") == null)
        {
            PickupAmmo item = PickupBox<PickupAmmo>("AmmoShells", Vector3.zero);
            item.type = Inventory.AmmoType.Shells;
            item.addAmmo = 4;
            item.gameObject.tag = "Item";
            ItemAppear appear = item.gameObject.AddComponent<ItemAppear>();
            // The appear curve runs from -0.5 at time 0 to 0 at time 1.
            appear.curve = new AnimationCurve(new Keyframe(0, -0.5f), new Keyframe(1, 0));
            Engine.RegisterResource("GamePlacement/Items/AmmoShells", Engine.MakePrefab(item.gameObject));
        }
        ItemSpawner spawner = new GameObject("ItemSpawner").AddComponent<ItemSpawner>();
        // The spawner stands at (85, 1, 3), and ItemSpawner.Type.AmmoShells is the item type it is
        // given.
        spawner.transform.position = StationSpawner + new Vector3(0, 0, 3);
        spawner.spawnType = ItemSpawner.Type.AmmoShells;
        TriggerSetActive reward = new GameObject("SpawnerReward").AddComponent<TriggerSetActive>();
        reward.setActive = new[] { Box("SpawnerRewardDoor", StationSpawner + new Vector3(0, 1, 6), new Vector3(2, 2, 0.2f)) };
        // The reward door is hidden right after it is made, so the reward's setActive is what
        // brings it into the level.
        reward.setActive[0].SetActive(false);
        reward.setInactive = new GameObject[0];
        // The reward also flies a zhen pickup up out of the floor beside the door (PickupFly).
        PickupZhen flyZhen = PickupBox<PickupZhen>("FlyingZhen", StationSpawner + new Vector3(1.5f, -2.5f, 4.5f));
        flyZhen.giveZhen = 10;
        flyZhen.gameObject.AddComponent<PickupFly>().flyCurve = AnimationCurve.Linear(0, 0, 1, 1);
        flyZhen.gameObject.SetActive(false);
        // setActive is replaced with a new two-entry array that keeps the door as its first
        // element, so the reward shows the door and the zhen together.
        reward.setActive = new[] { reward.setActive[0], flyZhen.gameObject };
        spawner.setTriggerActions = new TriggerAction[] { reward };
    }

    static T PickupBox<T>(string name, Vector3 position) where T : Pickup
    {
        // Each pickup is a 1 m trigger cube with a default pickup sound and an empty action list.
        // Callers can still replace triggerOnPickup afterwards.
        T pickup = Volume<T>(name, position, new Vector3(1, 1, 1));
        pickup.pickupSound = new AudioClip();
        pickup.triggerOnPickup = new TriggerAction[0];
        return pickup;
    }

    static void Special(Pickup pickup, string text)
    {
        // This sets the three special-pickup fields together: the text from the caller, and a
        // default sprite and sound.
        pickup.specialPickupText = text;
        pickup.specialPickupSprite = new Sprite();
        pickup.specialPickupSound = new AudioClip();
    }

    // The car: a prefab that the recall switch brings back, placed once in the level. The model (its animator,
    // camera and guns) turns under the root; the doors are the use triggers; the car's chainguns fire the
    // player's drone shots.
    static void AddVehicle()
    {
        GameObject shot = new GameObject("ProjectileDroneShotPlayer");
        shot.AddComponent<SphereCollider>().radius = 0.1f;
        shot.AddComponent<Rigidbody>().useGravity = false;
        // Drone shots fly at 80 with gravity off, on a 0.1 m sphere collider.
        shot.AddComponent<Projectile>().speed = 80;
        // The existing pools are copied into a list, the drone-shot pool is appended, and the
        // array is rebuilt, so pools added earlier by the partial builders are kept.
        // levelPools.pools must not be null here, since the List constructor throws on null.
        levelPools.pools = new System.Collections.Generic.List<PoolManager.Pool>(levelPools.pools) {
            new PoolManager.Pool { type = PoolManager.PoolObject.ProjectileDroneShotPlayer, prefab = Engine.MakePrefab(shot).transform } }.ToArray();

        // One car prefab serves twice: an instance is placed at (90, 2, -59), and the recall
        // switch is given the same prefab to spawn.
        Transform car = Engine.MakePrefab(Car()).transform;
        // A yaw of 90° turns the car's -z front toward -x, which is the driving direction in the
        // station comment.
        Object.Instantiate(car, StationVehicle + new Vector3(0, 1, 3), Quaternion.Euler(0, 90, 0));

        InteractiveVehicleRecallSwitch recall = Usable<InteractiveVehicleRecallSwitch>("RecallSwitch", StationRecall + new Vector3(0, 0, 3));
        recall.interactPrompt = "recall the car";
        recall.anim = recall.gameObject.AddComponent<Animation>();
        recall.lightObject = Child<Light>("RecallLight", recall.transform);
        recall.lightObject.gameObject.AddComponent<AudioSource>();
        recall.triggerOnUse = new TriggerAction[0];
        // The recall switch keeps the prefab transform, not the placed instance.
        recall.vehiclePrefab = car;
        recall.vehicleSpawnLocation = Child("RecallSpawn", recall.transform).transform;
        // The spawn point is parented to the switch and then moved in world space to (70, 2, -62),
        // which is 10 m beyond the station.
        recall.vehicleSpawnLocation.position = StationRecall + new Vector3(0, 1, 10);
    }

    /// <summary>
    /// Builds the car's root with a kinematic, gravity-free body and a turn transform. Under that
    /// turn transform sit the model with its animator, camera, guns and audio. The collider body
    /// and the door trigger go directly under the root.
    /// </summary>
    static GameObject Car()
    {
        GameObject root = new GameObject("PlayerCar");
        root.tag = "PlayerCar";
        Rigidbody rb = root.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.isKinematic = true;
        rb.mass = 5;
        PlayerVehicle car = root.AddComponent<PlayerVehicle>();
        // carTransX holds carTransY, so the model and everything under it follow the turn.
        car.carTransX = Child("CarTurn", root.transform).transform;
        car.carTransY = Child("CarModel", car.carTransX).transform;
        Transform model = car.carTransY;
        car.anim = model.gameObject.AddComponent<Animator>();
        model.gameObject.AddComponent<CarAnimationEvents>().vehicle = car;
        // Its clips, whose events CarAnimationEvents hands on: getting in lets the player drive at its end, getting out
        // over the roof puts the player on top, and the recall's arrival opens the doors again.
        car.anim.runtimeAnimatorController = new RuntimeAnimatorController { name = "PlayerCar", states = new[] {
            new RuntimeAnimatorController.State { name = "Parked" },
            new RuntimeAnimatorController.State { name = "EnterDriverSide", trigger = "EnterDriverSide", length = 1, events = new[] { At(1, "ActivateAnimComplete") } },
            new RuntimeAnimatorController.State { name = "EnterPassengerSide", trigger = "EnterPassengerSide", length = 1, events = new[] { At(1, "ActivateAnimComplete") } },
            new RuntimeAnimatorController.State { name = "ExitRoof", trigger = "ExitRoof", length = 1, events = new[] { At(1, "ExitRoofFinalized") }, next = "Parked" },
            new RuntimeAnimatorController.State { name = "Recall", trigger = "Recall", length = 2, events = new[] { At(2, "EnableInteractive") }, next = "Parked" } } };
        car.cameraTransform = Child("CarCamera", model).transform;
        car.cameraTransform.localPosition = new Vector3(0, 2.5f, 6);
        // The body collider is made at the origin and then parented with worldPositionStays false,
        // so it sits at the root's centre.
        car.carCollider = Box("CarBody", Vector3.zero, new Vector3(3, 1.5f, 5)).transform;
        car.carCollider.SetParent(root.transform, false);

        // The two arrays are sized for the loop below. Each fire point is the transform of the
        // gun's own particle system.
        car.chaingunFirePoints = new Transform[2];
        car.chaingunFireFx = new ParticleSystem[2];
        for (int i = 0; i < 2; i++)
        {
            car.chaingunFireFx[i] = Child<ParticleSystem>("Chaingun" + i, model);
            car.chaingunFirePoints[i] = car.chaingunFireFx[i].transform;
            // Trace: i = 0 puts gun 0 at x -1.5 and i = 1 puts gun 1 at x 1.5. Both sit at z -3,
            // at the car's front.
            car.chaingunFirePoints[i].localPosition = new Vector3(i == 0 ? -1.5f : 1.5f, 0, -3);
            car.chaingunFirePoints[i].localRotation = Quaternion.Euler(0, 180, 0);   // the car's front is its -z
        }
        car.chaingunBarrelSpin = new[] { Child<Transform>("ChaingunBarrel0", model), Child<Transform>("ChaingunBarrel1", model) };
        car.chaingunBarrelSpinAudio = Child<AudioSource>("BarrelSpinAudio", model);
        car.audioSourceChainguns = Child<AudioSource>("ChaingunAudio", model);
        car.audioSourceChaingunBarrels = Child<AudioSource>("ChaingunBarrelAudio", model);
        car.clipsChaingunFire = new[] { new AudioClip() };
        car.audioSourceEngine = Child<AudioSource>("EngineAudio", model);
        car.damageAudioSource = Child<AudioSource>("DamageAudio", model);
        car.damageAudioSounds = new[] { new AudioClip() };
        // Recall sounds and damage sounds share one AudioSource.
        car.recallAudioSource = car.damageAudioSource;
        car.particlesBelow400 = Child<ParticleSystem>("ShieldSmoke", model);

        GameObject hud = Child("CarHud", car.cameraTransform);
        car.textMeshShield = Child<TextMesh>("CarShield", hud.transform);
        car.uiDisplay_Speed = Child<TextMesh>("CarSpeed", hud.transform);
        // The car HUD hangs under the car camera and starts hidden. uiObjects lists it as the
        // car's only UI object.
        hud.SetActive(false);
        car.uiObjects = new[] { hud };

        // The door trigger is 6 x 3 x 8 and encloses the 3 x 1.5 x 5 body. It is the car's only
        // entry trigger and is marked as the driver's door.
        VehicleEnterTrigger door = Volume<VehicleEnterTrigger>("CarDoor", Vector3.zero, new Vector3(6, 3, 8));
        door.transform.SetParent(root.transform, false);
        door.interactPrompt = "drive";
        door.vehicle = car;
        door.driverDoor = true;
        car.entryTriggers = new[] { door };
        return root;
    }
}
