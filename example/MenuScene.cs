// Scene 1, the main loader: the managers that live across scenes, the main menu (MainMenu with its named
// buttons), the slate menus (SlateUiPanel / SlateUiButton: play and settings) and the loading screen. Only the
// objects and inspector values that the menu's jobs need; the buttons' clicks are wired as scene data.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

public static partial class Scenes
{
    /// <summary>
    /// Builds the loader scene in a set order. The camera comes first because MainMenuScreens needs
    /// its transform. The music controller comes before the menu controller, whose musicSource
    /// reuses the core AudioSource. The main menu screens come before SlateMenus, which takes the
    /// settings window they return and puts its settings panel inside it.
    /// </summary>
    public static void MainLoader()
    {
        GameObject camera = new GameObject("Main Camera");
        // This is the scene's only camera; the MainCamera tag is what Camera.main finds, and the
        // same transform is handed on to MainMenu as cameraTransform.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        // The managers that survive scene loads
        GameObject globals = new GameObject("UserGlobals");
        // The three global components share one GameObject, so they are created, kept and
        // destroyed together.
        globals.AddComponent<UserPersistentData>();
        globals.AddComponent<GameSettings>();
        globals.AddComponent<ChromaController>();   // the lighting SDK: initialised at the start, closed at quit
        // InputController gets an object of its own rather than joining UserGlobals.
        new GameObject("InputController").AddComponent<InputController>();

        GameObject music = new GameObject("MusicController");
        MusicController musicController = music.AddComponent<MusicController>();
        // Both AudioSources sit on the controller's own GameObject, so the core and ambient tracks
        // play from the same object and position.
        musicController.keepInstance = true;
        musicController.musicCore = music.AddComponent<AudioSource>();
        musicController.musicAmbient = music.AddComponent<AudioSource>();

        // One mixer object backs all three snapshots made here: Base and Loading on the loading
        // screen, and Menu on the menu controller.
        AudioMixer mixer = new AudioMixer { name = "Mixer" };
        GameObject loading = new GameObject("LoadingScreenManager");
        LoadingScreenManager loadingScreen = loading.AddComponent<LoadingScreenManager>();
        loadingScreen.mixerBase = new AudioMixerSnapshot { name = "Base", audioMixer = mixer };
        loadingScreen.mixerLoading = new AudioMixerSnapshot { name = "Loading", audioMixer = mixer };
        // The tooltips are plain strings, three entries in all.
        loadingScreen.tooltips = new[] { "dashing keeps you moving through a crowd", "checkpoints save your progress", "secret levels open once a level's three tapes are found" };
        // The overlay is a child of the manager's object, and the background, level name, tip and
        // spinner all hang under it. Switching the overlay off below hides all of them at once
        // while the manager's own object stays active.
        GameObject overlay = MenuObject("LoadingScreen", loading.transform);
        loadingScreen.loadingScene = overlay;
        loadingScreen.loadingScreenBackground = MenuObject("LoadingImage", overlay.transform).AddComponent<Image>();
        // The level name and tip texts start as empty strings.
        loadingScreen.niceName = MenuText("LoadingLevelName", overlay.transform, "");
        loadingScreen.tooltip = MenuText("LoadingTip", overlay.transform, "");
        loadingScreen.animSpinner = MenuObject("LoadingSpinner", overlay.transform).transform;
        overlay.SetActive(false);

        GameObject controllerObject = new GameObject("MainMenuController");
        MainMenuController menuController = controllerObject.AddComponent<MainMenuController>();
        menuController.snapshot = new AudioMixerSnapshot { name = "Menu", audioMixer = mixer };
        // This is the same AudioSource as musicController.musicCore, not a new one, so both
        // controllers drive one source.
        menuController.musicSource = musicController.musicCore;
        menuController.levelThumbnail = MenuObject("LevelThumbnail", controllerObject.transform).AddComponent<MeshRenderer>();
        menuController.cassetteRenderer = MenuObject("Cassette", controllerObject.transform).AddComponent<MeshRenderer>();
        // Each renderer gets its own Material instance, named for its role, so the thumbnail and
        // the cassette never share a material.
        menuController.levelThumbnail.sharedMaterial = new Material((Shader)null) { name = "Thumbnail" };
        menuController.cassetteRenderer.sharedMaterial = new Material((Shader)null) { name = "Cassette" };
        // The array gets one slot per entry of LevelData.e1_cassette_sceneid, and every slot stays
        // null.
        menuController.cassetteTextures = new Texture2D[LevelData.e1_cassette_sceneid.Length];
        // An empty array rather than null, so a loop over the volumes runs zero times instead of
        // failing.
        menuController.allPostProcessVolumes = new UnityEngine.Rendering.PostProcessing.PostProcessVolume[0];

        // MainMenuScreens returns the settings window, and SlateMenus uses it as the parent of the
        // settings panel.
        SlateMenus(MainMenuScreens(camera.transform));
    }

    // MainMenu: press any key, then the main buttons, the skill prompt, profiles, episode and level select,
    // settings and the exit prompt.
    static GameObject MainMenuScreens(Transform cameraTransform)
    {
        // Every screen below is a direct child of this canvas. All of them except PressAnyKey are
        // deactivated once built, so the scene opens on the press-any-key screen, with its prompt
        // text hidden.
        GameObject canvas = new GameObject("MenuCanvas");
        canvas.AddComponent<Canvas>();
        GameObject menuObject = new GameObject("MainMenu");
        MainMenu menu = menuObject.AddComponent<MainMenu>();
        menu.cameraTransform = cameraTransform;
        menu.mainAudioSource = menuObject.AddComponent<AudioSource>();
        menu.clipError = new AudioClip { name = "error" };
        menu.mainMusic = new AudioClip { name = "menu music" };
        // currentLevel is the number that LevelData gives for "syn". Both loading names refer to
        // that same level, so they must change together with it.
        menu.currentLevel = LevelData.GetLevelNumber("syn");
        menu.loadingLevelName = "Syn";
        menu.loadingLevelScreenName = "syn";

        menu.menuPreMain = MenuObject("PressAnyKey", canvas.transform);
        // The prompt is a child of the press-any-key screen, so it can be hidden while the screen
        // itself stays active.
        menu.pressKeyPrompt = MenuText("PressAnyKeyPrompt", menu.menuPreMain.transform, "press any key").gameObject;
        menu.pressKeyPrompt.SetActive(false);

        menu.mainMenu = MenuObject("MainButtons", canvas.transform);
        MenuButton("ResumeButton", menu.mainMenu.transform, "resume", menu.ResumeGame);
        // The skill prompt is a sibling on the canvas, not a child of the main buttons, so hiding
        // the main buttons leaves it free to show. The new-game click reads menu.skillPrompt
        // through its captured menu at click time.
        menu.skillPrompt = MenuObject("SkillPrompt", canvas.transform);
        MenuButton("NewGameButton", menu.mainMenu.transform, "new game", () => menu.skillPrompt.SetActive(true));
        MenuButton("ProfilesButton", menu.mainMenu.transform, "profiles", menu.ButtonGotoProfileSelect);
        // ButtonGotoEpisodeSelect gets false here and true from the level-select back button,
        // which is the only difference between the two ways into the episode screen.
        MenuButton("LevelSelectButton", menu.mainMenu.transform, "level select", () => menu.ButtonGotoEpisodeSelect(false));
        MenuButton("TechChipsButton", menu.mainMenu.transform, "tech chips", menu.GotoTechChipMenu);
        MenuButton("SettingsButton", menu.mainMenu.transform, "settings", menu.ButtonGotoSettings);
        MenuButton("ExitButton", menu.mainMenu.transform, "exit", menu.ButtonExit);
        menu.mainMenu.SetActive(false);

        // Makes one button per entry of GameSkill.skillName, labelled with that name. Each button
        // stores its index i as the int argument of StartGameFromSkillPrompt, so the third button
        // calls it with 2.
        for (int i = 0; i < GameSkill.skillName.Length; i++)
            UnityEventTools.AddIntPersistentListener(MenuButton("Skill" + i + "Button", menu.skillPrompt.transform, GameSkill.skillName[i]).onClick, menu.StartGameFromSkillPrompt, i);
        MenuButton("SkillBackButton", menu.skillPrompt.transform, "back", menu.ExitSkillPrompt);
        menu.skillPrompt.SetActive(false);

        menu.profileSelectMenu = MenuObject("ProfileSelect", canvas.transform);
        // The labels count from 1 but the stored argument counts from 0, so "profile 1" calls
        // SetProfile(0) and "profile 3" calls SetProfile(2).
        for (int i = 0; i < 3; i++)
            UnityEventTools.AddIntPersistentListener(MenuButton("Profile" + i + "Button", menu.profileSelectMenu.transform, "profile " + (i + 1)).onClick, menu.SetProfile, i);
        MenuButton("ProfileBackButton", menu.profileSelectMenu.transform, "back", menu.ButtonGotoMain);
        menu.profileSelectMenu.SetActive(false);

        menu.episodeSelectMenu = MenuObject("EpisodeSelect", canvas.transform);
        menu.episodeSelectMenu.AddComponent<UiAnimate_SlideFromRight>();
        // There is a single episode button, which passes episode index 0 to ButtonGotoLevelSelect.
        UnityEventTools.AddIntPersistentListener(MenuButton("Episode1Button", menu.episodeSelectMenu.transform, "episode 1").onClick, menu.ButtonGotoLevelSelect, 0);
        MenuButton("EpisodeBackButton", menu.episodeSelectMenu.transform, "back", menu.ButtonGotoMain);
        menu.episodeSelectMenu.SetActive(false);

        menu.levelSelectMenu = MenuObject("LevelSelect", canvas.transform);
        MainMenuLevelSelect levelSelect = menu.levelSelectMenu.AddComponent<MainMenuLevelSelect>();
        // Makes one button per entry of LevelData.e1_names. The names count from 1
        // ("Level1Button") while the argument to SetCurrentLevel counts from 0.
        levelSelect.levelSelectButtons = new Button[LevelData.e1_names.Length];
        for (int i = 0; i < levelSelect.levelSelectButtons.Length; i++)
        {
            // The level buttons start with empty labels.
            levelSelect.levelSelectButtons[i] = MenuButton("Level" + (i + 1) + "Button", menu.levelSelectMenu.transform, "");
            UnityEventTools.AddIntPersistentListener(levelSelect.levelSelectButtons[i].onClick, levelSelect.SetCurrentLevel, i);
        }
        levelSelect.levelSelectPreviewImage = MenuObject("LevelPreview", menu.levelSelectMenu.transform).AddComponent<Image>();
        levelSelect.levelSelectLevelNameDisplay = MenuText("LevelName", menu.levelSelectMenu.transform, "");
        levelSelect.statChipCount = MenuText("LevelChips", menu.levelSelectMenu.transform, "");
        levelSelect.statTapeCount = MenuText("LevelTapes", menu.levelSelectMenu.transform, "");
        levelSelect.statKillCount = MenuText("LevelKills", menu.levelSelectMenu.transform, "");
        levelSelect.statTimeCount = MenuText("LevelTime", menu.levelSelectMenu.transform, "");
        MenuButton("StartLevelButton", menu.levelSelectMenu.transform, "start", levelSelect.ButtonClicked_StartLevel);
        MenuButton("LevelBackButton", menu.levelSelectMenu.transform, "back", () => menu.ButtonGotoEpisodeSelect(true));
        menu.levelSelectMenu.SetActive(false);

        // The tech-chip screen: a button for each of the episode's chips (one a level).
        menu.techChipMenu = MenuObject("TechChips", canvas.transform);
        // chips holds the ids 0 to n-1, one for each level. With five names, for example, it is
        // {0, 1, 2, 3, 4}.
        int[] chips = new int[LevelData.e1_names.Length];
        for (int i = 0; i < chips.Length; i++) chips[i] = i;
        // The chip menu is reparented under the screen with worldPositionStays false, so it keeps
        // its local position and scale.
        TechChipMenu(chips).transform.SetParent(menu.techChipMenu.transform, false);
        MenuButton("TechChipsBackButton", menu.techChipMenu.transform, "back", menu.ButtonGotoMain);
        menu.techChipMenu.SetActive(false);

        // Settings: the window holds the slate settings panel (SlateMenus)
        menu.settingsMenu = MenuObject("Settings", canvas.transform);
        UIC_SettingsMenu settings = menu.settingsMenu.AddComponent<UIC_SettingsMenu>();
        settings.baseWindow = MenuObject("SettingsWindow", menu.settingsMenu.transform);
        // Returning from settings goes back to the main buttons screen.
        settings.revertMenu = menu.mainMenu;
        // The array is empty, not null, so no extra objects are switched on when the settings
        // close.
        settings.activateOnDeactivate = new GameObject[0];
        // The back button is placed inside baseWindow, which is the window SlateMenus later fills
        // with the slate settings panel.
        MenuButton("SettingsBackButton", settings.baseWindow.transform, "back", settings.ReturnToMain);
        // The window starts hidden even though it is the object this method returns.
        settings.baseWindow.SetActive(false);

        GameObject exit = MenuObject("ExitPrompt", canvas.transform);
        menu.exitPrompt = exit.AddComponent<UIC_Window>();
        menu.exitPrompt.baseWindow = MenuObject("ExitWindow", exit.transform);
        // Closing the exit prompt switches the main buttons screen back on.
        menu.exitPrompt.activateOnDeactivate = new[] { menu.mainMenu };
        MenuText("ExitQuestion", menu.exitPrompt.baseWindow.transform, "leave the game?");
        MenuButton("ExitYesButton", menu.exitPrompt.baseWindow.transform, "yes", menu.QuitGame);
        MenuButton("ExitNoButton", menu.exitPrompt.baseWindow.transform, "no", menu.exitPrompt.DeactivateMenu);
        menu.exitPrompt.baseWindow.SetActive(false);
        // The settings window is returned, not the canvas, so that the slate settings panel is
        // built inside that window.
        return settings.baseWindow;
    }

    // The slate menus: the play panel (profiles and the PAX demo, then new game / resume / levels, skills, secret
    // levels) and the settings panel inside the settings window.
    static void SlateMenus(GameObject settingsWindow)
    {
        // One button prefab is shared by every slate panel built in this method.
        Transform buttonPrefab = SlateButtonPrefab();

        // The secret panel is built first because the toggles inside the button prefab are pointed
        // at it just below.
        SlateUiPanel secretPanel = SlatePanel("SecretPanel", SlateUiPanel.MenuType.Default, buttonPrefab, null,
            SlateEntry("begin secret level", SlateUiButton.Type.RegularBeginSecretLevel));
        // includeInactive must be true because SlateToggle deactivates each toggle object; without
        // it the search would miss all five (four option toggles and the secret toggle). Setting
        // the field on the prefab means every button made from it carries the reference.
        foreach (SlateUiToggleButton toggle in buttonPrefab.GetComponentsInChildren<SlateUiToggleButton>(true))
            toggle.secretMenu = secretPanel.transform;

        // Panels are built bottom-up: the skill panel comes before the level entries and the new
        // game entry, because both use its transform as newMenuPrefab.
        SlateUiPanel.NewButton[] skills = new SlateUiPanel.NewButton[GameSkill.skillName.Length];
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i] = SlateEntry(GameSkill.skillName[i], SlateUiButton.Type.SetSkill);
            // setSkill is the entry's index in GameSkill.skillName, so it matches the order of the
            // names.
            skills[i].setSkill = i;
        }
        SlateUiPanel skillPanel = SlatePanel("SkillPanel", SlateUiPanel.MenuType.Default, buttonPrefab, null, skills);

        SlateUiPanel.NewButton[] levels = new SlateUiPanel.NewButton[LevelData.e1_names.Length];
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i] = SlateEntry(LevelData.e1_nicenames[i], SlateUiButton.Type.LevelSelect);
            // The button shows the level's nice name but carries its internal name from e1_names
            // at the same index.
            levels[i].attachedLevelName = LevelData.e1_names[i];
            levels[i].newMenuPrefab = skillPanel.transform;
        }
        // This panel uses MenuType.LevelSelect, unlike the Default skill panel.
        SlateUiPanel levelPanel = SlatePanel("LevelPanel", SlateUiPanel.MenuType.LevelSelect, buttonPrefab, null, levels);

        SlateUiPanel.NewButton newGame = SlateEntry("new game", SlateUiButton.Type.LevelSelect);
        // New game is a LevelSelect entry bound to the first level, and like each level entry it
        // leads into the skill panel.
        newGame.attachedLevelName = LevelData.e1_names[0];
        newGame.newMenuPrefab = skillPanel.transform;
        SlateUiPanel.NewButton levelSelect = SlateEntry("level select", SlateUiButton.Type.RegularEnterSubmenu);
        levelSelect.newMenuPrefab = levelPanel.transform;
        SlateUiPanel profilePanel = SlatePanel("ProfilePanel", SlateUiPanel.MenuType.PostProfile, buttonPrefab, null,
            newGame, SlateEntry("resume", SlateUiButton.Type.LevelSelectResume), levelSelect);
        // The profile panel also holds the skill panel as its difficulty menu, so both routes
        // reach the same skills.
        profilePanel.difficultySelectMenu = skillPanel.transform;

        SlateUiPanel.NewButton[] profiles = new SlateUiPanel.NewButton[3];
        for (int i = 0; i < profiles.Length; i++)
        {
            profiles[i] = SlateEntry("profile " + (i + 1), SlateUiButton.Type.SetProfile);
            profiles[i].setProfileIndex = i;
            // Each profile leads to the same profile panel and differs only in setProfileIndex,
            // which runs from 0 to 2.
            profiles[i].newMenuPrefab = profilePanel.transform;
        }
        // Beside the profiles, the PAX demo's kiosk (its level selector).
        SlateUiPanel.NewButton pax = SlateUtility("pax demo", SlateUiButton.SpecialUtility.PaxLevelSelect);
        // The play panel is given a parent in the scene, so SlatePanel does not turn it into a
        // prefab. Its canvasReference is the Canvas added to that parent.
        GameObject playCanvas = new GameObject("PlayCanvas");
        SlatePanel("PlayPanel", SlateUiPanel.MenuType.Default, buttonPrefab, playCanvas, profiles[0], profiles[1], profiles[2], pax).canvasReference = playCanvas.AddComponent<Canvas>();

        // SlateSetting takes the pref key and the slider's high value. For example, field of view
        // slides up to 120 and gamma up to 10. Toggles pass 0 and then their option labels.
        SlateUiPanel.NewButton[] video =
        {
            SlateSetting("field of view", SlateUiButton.Type.Slider, GameSettings.PREF_VIDEO_FOV, 120),
            SlateSetting("gamma", SlateUiButton.Type.Slider, GameSettings.PREF_VIDEO_GAMMA, 10),
            SlateSetting("screen shake", SlateUiButton.Type.ToggleSingle, GameSettings.PREF_GAMEPLAY_SCREEN_SHAKE, 0, "off", "on"),
            SlateSetting("post processing", SlateUiButton.Type.ToggleMulti, null, 0, "bloom", "ambient occlusion"),
            SlateEntry("apply", SlateUiButton.Type.RegularApplySettings)
        };
        // Index 3 is the post-processing entry. It was given a null pref, which SlateSetting turns
        // into "". It uses one pref key per option instead, in order: "bloom" with
        // PREF_VIDEO_PP_BLOOM and "ambient occlusion" with PREF_VIDEO_PP_AO. Reordering the array
        // means changing this index.
        video[3].toggleMultiPlayerPrefRefInt = new[] { GameSettings.PREF_VIDEO_PP_BLOOM, GameSettings.PREF_VIDEO_PP_AO };
        SlateUiPanel videoPanel = SlatePanel("VideoPanel", SlateUiPanel.MenuType.Default, buttonPrefab, null, video);
        SlateUiPanel controlsPanel = SlatePanel("ControlsPanel", SlateUiPanel.MenuType.Default, buttonPrefab, null,
            SlateSetting("mouse sensitivity", SlateUiButton.Type.Slider, GameSettings.PREF_INPUT_SENSITIVITY_X, 10),
            SlateSetting("jump", SlateUiButton.Type.RebindPcControl, "jump", 0),
            SlateSetting("dash", SlateUiButton.Type.RebindPcControl, "dash", 0),
            SlateEntry("apply", SlateUiButton.Type.RegularApplySettings));

        SlateUiPanel.NewButton videoEntry = SlateEntry("video", SlateUiButton.Type.RegularEnterSubmenu);
        videoEntry.newMenuPrefab = videoPanel.transform;
        SlateUiPanel.NewButton controlsEntry = SlateEntry("controls", SlateUiButton.Type.RegularEnterSubmenu);
        controlsEntry.newMenuPrefab = controlsPanel.transform;
        // The settings panel is made with the settings window as its parent, so it stays in the
        // scene, and the Canvas is added to that window.
        SlatePanel("SettingsPanel", SlateUiPanel.MenuType.Settings, buttonPrefab, settingsWindow, videoEntry, controlsEntry).canvasReference = settingsWindow.AddComponent<Canvas>();
    }

    // The level's pause canvas (the HUD's pause menu holds it): the slate pause panel with resume, restart from
    // the checkpoint, restart the level, photo mode and return to the main menu.
    public static Canvas PauseCanvas(Transform pauseMenu)
    {
        // The pause canvas is built under the given pause menu and makes its own button prefab,
        // separate from the main menu's.
        GameObject canvas = MenuObject("PauseCanvas", pauseMenu);
        Transform buttonPrefab = SlateButtonPrefab();
        SlateUiPanel.NewButton[] entries =
        {
            SlateUtility("resume", SlateUiButton.SpecialUtility.UnpauseGame),
            SlateUtility("restart from checkpoint", SlateUiButton.SpecialUtility.ResumeLastCheckpoint),
            SlateUtility("restart level", SlateUiButton.SpecialUtility.RestartLevel),
            SlateEntry("photo mode", SlateUiButton.Type.RegularEnterSubmenu),
            SlateUtility("main menu", SlateUiButton.SpecialUtility.ReturnToMainMenu)
        };
        // Index 3 is the photo mode entry, so this index must follow the order of the entries
        // array.
        entries[3].newMenuPrefab = PhotomodePanel(buttonPrefab);
        SlatePanel("PausePanel", SlateUiPanel.MenuType.DefaultPause, buttonPrefab, canvas, entries).canvasReference = canvas.AddComponent<Canvas>();
        // GetComponent finds the Canvas added on the line above.
        return canvas.GetComponent<Canvas>();
    }

    // The photo mode panel (a prefab the pause panel enters): sliders for each photomode_ setting that
    // PhotomodeController reads, and its pose, frame, logo, light and muzzle flash buttons. Entering it spawns the
    // photo mode actor.
    static Transform PhotomodePanel(Transform buttonPrefab)
    {
        // The entries are kept in a List because the pose buttons are appended after it.
        var entries = new System.Collections.Generic.List<SlateUiPanel.NewButton>
        {
            SlateSetting("field of view", SlateUiButton.Type.Slider, "photomode_fov", 150),
            SlateSetting("depth of field", SlateUiButton.Type.Slider, "photomode_dof_aperture", 30),
            SlateSetting("focal length", SlateUiButton.Type.Slider, "photomode_dof_focallength", 300),
            SlateSetting("focus distance", SlateUiButton.Type.Slider, "photomode_dof_focusdistance", 100),
            SlateSetting("brightness", SlateUiButton.Type.Slider, "photomode_grade_brightness", 100),
            SlateSetting("contrast", SlateUiButton.Type.Slider, "photomode_grade_contrast", 100),
            SlateSetting("hue shift", SlateUiButton.Type.Slider, "photomode_grade_hueshift", 300),
            SlateSetting("temperature", SlateUiButton.Type.Slider, "photomode_grade_tempreture", 200),
            SlateSetting("tint", SlateUiButton.Type.Slider, "photomode_grade_tint", 200),
            SlateSetting("character left-right", SlateUiButton.Type.Slider, "photomode_johnnyx", 100),
            SlateSetting("character height", SlateUiButton.Type.Slider, "photomode_johnnyy", 100),
            SlateSetting("character forward-back", SlateUiButton.Type.Slider, "photomode_johnnyz", 100),
            SlateSetting("character pitch", SlateUiButton.Type.Slider, "photomode_johnnypitch", 100),
            SlateSetting("character turn", SlateUiButton.Type.Slider, "photomode_johnnyrot", 360),
            SlateSetting("light intensity", SlateUiButton.Type.Slider, "photomode_lightrig_intensity", 10),
            SlateSetting("light angle", SlateUiButton.Type.Slider, "photomode_lightrig_yaw", 360),
            SlateUtility("next frame", SlateUiButton.SpecialUtility.PhotomodeFrameSkip),
            SlateUtility("logo", SlateUiButton.SpecialUtility.PhotomodeToggleBug),
            SlateUtility("lights", SlateUiButton.SpecialUtility.PhotomodeCycleLightrig),
            SlateUtility("muzzle flash", SlateUiButton.SpecialUtility.PhotomodeToggleMuzzleFlash)
        };
        // This relies on the seven pose values of SpecialUtility being consecutive: "pose 1" maps
        // to PhotomodeCyclePose1 and "pose 7" to PhotomodeCyclePose1 + 6.
        for (int i = 0; i < 7; i++)
            entries.Add(SlateUtility("pose " + (i + 1), SlateUiButton.SpecialUtility.PhotomodeCyclePose1 + i));
        // The photo mode panel has no parent, so it is made as a prefab.
        SlateUiPanel panel = SlatePanel("PhotomodePanel", SlateUiPanel.MenuType.Photomode, buttonPrefab, null, entries.ToArray());
        panel.photomodeActor = PhotomodeActor();
        return panel.transform;
    }

    // What photo mode spawns: the free camera (PhotomodeController) with its depth of field and grading volume, the
    // posed character (three pose sets of two poses, muzzle flashes), two light rigs and the logo.
    static Transform PhotomodeActor()
    {
        GameObject actor = new GameObject("PhotomodeActor");
        PhotomodeController photo = actor.AddComponent<PhotomodeController>();
        photo.vol = actor.AddComponent<UnityEngine.Rendering.PostProcessing.PostProcessVolume>();
        // Depth of field and colour grading are added to the volume's profile; they match the
        // photomode_dof_ and photomode_grade_ slider prefs.
        photo.vol.profile.AddSettings<UnityEngine.Rendering.PostProcessing.DepthOfField>();
        photo.vol.profile.AddSettings<UnityEngine.Rendering.PostProcessing.ColorGrading>();
        photo.logoBug = MenuObject("PhotomodeLogo", actor.transform).AddComponent<Image>();
        photo.johnnySpawned = MenuObject("PhotomodeCharacter", actor.transform).transform;
        // The seven slots fill johnnyPoses0 to johnnyPoses6. Sets 0 to 2 get two objects each and
        // the rest get empty arrays, not null. That makes six pose objects, Pose1_1 to Pose3_2,
        // and only Pose1_1 starts active.
        GameObject[][] poses = new GameObject[7][];
        for (int set = 0; set < poses.Length; set++)
        {
            poses[set] = new GameObject[set < 3 ? 2 : 0];
            for (int i = 0; i < poses[set].Length; i++)
            {
                poses[set][i] = MenuObject("Pose" + (set + 1) + "_" + (i + 1), photo.johnnySpawned);
                poses[set][i].SetActive(set == 0 && i == 0);
            }
        }
        photo.johnnyPoses0 = poses[0];
        photo.johnnyPoses1 = poses[1];
        photo.johnnyPoses2 = poses[2];
        photo.johnnyPoses3 = poses[3];
        photo.johnnyPoses4 = poses[4];
        photo.johnnyPoses5 = poses[5];
        photo.johnnyPoses6 = poses[6];
        // A single muzzle flash under the character starts hidden.
        photo.muzzleFlashes = new[] { MenuObject("MuzzleFlash", photo.johnnySpawned) };
        photo.muzzleFlashes[0].SetActive(false);
        photo.lightRigs = new GameObject[2];
        photo.lightRigsAllLights = new Light[2];
        // Two rigs are made, and only rig 0 starts active. lightRigs[i] is the GameObject of
        // lightRigsAllLights[i], so the two arrays stay index-aligned.
        for (int i = 0; i < 2; i++)
        {
            photo.lightRigsAllLights[i] = MenuObject("LightRig" + i, actor.transform).AddComponent<Light>();
            photo.lightRigs[i] = photo.lightRigsAllLights[i].gameObject;
            photo.lightRigs[i].SetActive(i == 0);
        }
        return Engine.MakePrefab(actor).transform;
    }

    // A slate panel with its own hint bar, level hint, confirmation box and return button. Made as a prefab
    // (EnterNewMenu instantiates it) unless it is given a parent in the scene.
    static SlateUiPanel SlatePanel(string name, SlateUiPanel.MenuType type, Transform buttonPrefab, GameObject parent, params SlateUiPanel.NewButton[] buttons)
    {
        GameObject root = new GameObject(name);
        // worldPositionStays false keeps the panel's local layout under its parent.
        if (parent != null) root.transform.SetParent(parent.transform, false);
        root.AddComponent<AudioSource>();
        SlateUiPanel panel = root.AddComponent<SlateUiPanel>();
        panel.menuType = type;
        panel.buttons = buttons;
        panel.buttonPrefab = buttonPrefab;
        panel.buttonParent = MenuObject("Buttons", root.transform).transform;
        // All four sound fields refer to the same array, so changing one element changes the sound
        // for every one of them.
        AudioClip[] sound = { new AudioClip { name = "ui" } };
        panel.soundHover = panel.soundSubHover = panel.soundClick = panel.soundScroll = sound;

        panel.hintPanel = MenuObject("HintPanel", root.transform);
        panel.hintText = MenuText("HintText", panel.hintPanel.transform, "");
        panel.levelHintPanel = MenuObject("LevelHintPanel", root.transform);
        panel.levelChipCount = MenuText("LevelHintChips", panel.levelHintPanel.transform, "");
        panel.levelTapeCount = MenuText("LevelHintTapes", panel.levelHintPanel.transform, "");
        panel.levelKillCount = MenuText("LevelHintKills", panel.levelHintPanel.transform, "");
        panel.levelExtraStats = MenuText("LevelHintStats", panel.levelHintPanel.transform, "");

        panel.confirmDialogue = MenuObject("ConfirmDialogue", root.transform);
        panel.confirmDialogueHeader = MenuText("ConfirmHeader", panel.confirmDialogue.transform, "");
        panel.confirmDialogueInsert = MenuText("ConfirmText", panel.confirmDialogue.transform, "");
        MenuButton("ConfirmYesButton", panel.confirmDialogue.transform, "yes", panel.ConfirmBoxProceed);
        MenuButton("ConfirmNoButton", panel.confirmDialogue.transform, "no", panel.ConfirmBoxDecline);
        panel.confirmDialogue.SetActive(false);

        // Makes one hint per skill, labelled with its name. All of them start hidden.
        panel.skillHints = new GameObject[GameSkill.skillName.Length];
        for (int i = 0; i < panel.skillHints.Length; i++)
        {
            panel.skillHints[i] = MenuText("SkillHint" + i, root.transform, GameSkill.skillName[i]).gameObject;
            panel.skillHints[i].SetActive(false);
        }

        // The return button is a clone of the shared prefab, so it has every child built in
        // SlateButtonPrefab. It is then set to RegularReturn, bound to this panel and hidden.
        Transform back = Object.Instantiate(buttonPrefab);
        back.name = "ReturnButton";
        back.SetParent(root.transform, false);
        panel.returnButton = back.GetComponent<SlateUiButton>();
        panel.returnButton.buttonType = SlateUiButton.Type.RegularReturn;
        panel.returnButton.parentPanel = panel;
        panel.returnButton.buttonText.text = "return";
        back.gameObject.SetActive(false);

        // Only panels without a parent become prefabs; the play, settings and pause panels stay in
        // the scene.
        if (parent == null) Engine.MakePrefab(root);
        return panel;
    }

    /// <summary>
    /// Every string field is set to "" and every string array to an empty array, so an entry made
    /// here carries no null. SlateUtility and SlateSetting both start from this.
    /// </summary>
    static SlateUiPanel.NewButton SlateEntry(string text, SlateUiButton.Type type)
    {
        return new SlateUiPanel.NewButton { displayText = text, buttonType = type, playerPrefRefInt = "", settingDescription = "", attachedLevelName = "", toggleSelections = new string[0], toggleMultiPlayerPrefRefInt = new string[0] };
    }

    static SlateUiPanel.NewButton SlateUtility(string text, SlateUiButton.SpecialUtility utility)
    {
        SlateUiPanel.NewButton entry = SlateEntry(text, SlateUiButton.Type.RegularSpecialUtility);
        entry.buttonSpecialUtility = utility;
        return entry;
    }

    /// <summary>
    /// The null-coalescing keeps the pref from being null. A call with no option labels gets an
    /// empty selections array, as the sliders do.
    /// </summary>
    static SlateUiPanel.NewButton SlateSetting(string text, SlateUiButton.Type type, string pref, int sliderHigh, params string[] selections)
    {
        SlateUiPanel.NewButton entry = SlateEntry(text, type);
        entry.playerPrefRefInt = pref ?? "";
        entry.settingSliderHigh = sliderHigh;
        entry.toggleSelections = selections;
        return entry;
    }

    // The button that slate panels make their buttons from: text, setting value, slider, option toggles and the
    // secret level toggle, each wired to the button's own click methods.
    static Transform SlateButtonPrefab()
    {
        GameObject root = new GameObject("SlateButton");
        Image image = root.AddComponent<Image>();
        SlateUiButton button = root.AddComponent<SlateUiButton>();
        // This field is set because SlateEntry does the same for the panels' own entries, and this
        // prefab is cloned for buttons such as the return button.
        button.playerPrefRefInt = "";   // as Unity keeps an unset string field: the buttons that panels make themselves read it
        UnityEventTools.AddPersistentListener(root.AddComponent<Button>().onClick, button.Click);
        button.buttonText = MenuText("ButtonText", root.transform, "");
        button.settingText = MenuText("SettingText", root.transform, "");
        button.rebindPrompt = MenuText("RebindPrompt", root.transform, "");
        button.settingSlider = MenuObject("SettingSlider", root.transform).AddComponent<Slider>();
        // wholeNumbers makes the slider step by 1, matching the integer high values the settings
        // pass.
        button.settingSlider.wholeNumbers = true;
        UnityEventTools.AddPersistentListener(button.settingSlider.onValueChanged, button.SliderValueChanged);
        button.settingSlider.gameObject.SetActive(false);
        SlateUiAnimButton anim = root.AddComponent<SlateUiAnimButton>();
        anim.baseButton = button;
        anim.imageBase = image;

        // The four option toggles pass their index, 0 to 3, to ToggleClicked. The secret toggle
        // gets only its own Click, added in SlateToggle.
        button.toggleButtons = new SlateUiToggleButton[4];
        for (int i = 0; i < button.toggleButtons.Length; i++)
        {
            button.toggleButtons[i] = SlateToggle("Toggle" + i, button);
            UnityEventTools.AddIntPersistentListener(button.toggleButtons[i].GetComponent<Button>().onClick, button.ToggleClicked, i);
        }
        button.toggleSecretButton = SlateToggle("SecretToggle", button);
        Engine.MakePrefab(root);
        return root.transform;
    }

    static SlateUiToggleButton SlateToggle(string name, SlateUiButton button)
    {
        // Each toggle is a child of the button it belongs to and points back to it through
        // buttonBase.
        GameObject go = MenuObject(name, button.transform);
        SlateUiToggleButton toggle = go.AddComponent<SlateUiToggleButton>();
        toggle.buttonBase = button;
        toggle.textDisplay = MenuText(name + "Text", go.transform, "");
        // The locked marker starts hidden, and so does the whole toggle.
        toggle.tempLockedLevel = MenuObject("Locked", go.transform);
        toggle.tempLockedLevel.SetActive(false);
        SlateUiAnimToggle anim = go.AddComponent<SlateUiAnimToggle>();
        anim.buttonBase = toggle;
        anim.textBase = toggle.textDisplay;
        anim.imageFill = go.AddComponent<Image>();
        anim.imageFillLower = MenuObject("FillLower", go.transform).AddComponent<Image>();
        UnityEventTools.AddPersistentListener(go.AddComponent<Button>().onClick, toggle.Click);
        go.SetActive(false);
        return toggle;
    }

    static GameObject MenuObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps the new object's local transform as created.
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text MenuText(string name, Transform parent, string text)
    {
        Text t = MenuObject(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A named button whose label is its first child, with its clicks.
    static Button MenuButton(string name, Transform parent, string label, params UnityAction[] clicks)
    {
        // clicks may be empty. The skill, profile, episode and level buttons are made that way and
        // get their int listener afterwards.
        GameObject go = MenuObject(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        MenuText(name + "Label", go.transform, label);
        // Each action becomes its own persistent listener, in the order given.
        foreach (UnityAction click in clicks)
            UnityEventTools.AddPersistentListener(button.onClick, click);
        return button;
    }
}
