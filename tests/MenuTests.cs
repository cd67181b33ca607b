/*
 * Drives the menu scene and the level scenes through simulated key taps, button onClick calls and
 * engine time, then checks scene indices, saved progress, preferences and which windows are
 * active. Helpers open the menu past its splash, click buttons by object name or by slate button
 * text, follow a slate panel's chain of child panels down to the last one opened, and build the
 * older UIC and UiMenu windows by hand. Many facts go through UserPersistentData.upd and
 * GameSettings.main, so a profile, checkpoint or preference written early in a fact is what its
 * later steps read back. Scene 1 is the menu, and a new game ends in scene 5.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scene 1's menus: boot screen, main menu, loading screen, level select, slate play and settings menus, saves.
public class MenuTests : GameTest
{
    // The main loader with the menu past its "press any key".
    static void OpenMenu()
    {
        SceneManager.LoadScene(1);
        // One step lets the load take effect, then 1.2 seconds run before Space is tapped to leave
        // the press-any-key screen.
        Engine.Step();
        Engine.RunSeconds(1.2f);
        Tap(KeyCode.Space);
    }

    static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        // One step is enough here, while the slate overload below runs two frames.
        Engine.Step();
    }

    static void Click(SlateUiButton button)
    {
        button.GetComponent<Button>().onClick.Invoke();
        Engine.RunFrames(2); // a panel opened makes its buttons, which set themselves up a frame later
    }

    // The panel that a slate panel opened last.
    static SlateUiPanel Child(string rootName)
    {
        SlateUiPanel panel = GameObject.Find(rootName).GetComponent<SlateUiPanel>();
        while (panel.childPanel != null) panel = panel.childPanel;
        return panel;
    }

    static SlateUiButton SlateButton(SlateUiPanel panel, string text)
    {
        // Matches on the end of the label, so a button whose text carries a prefix is still found;
        // LINQ First throws if nothing matches.
        return panel.allButtons.First(b => b.buttonText.text.EndsWith(text));
    }

    [Fact]
    public void PregameLoadingShowsItsStartButtonOnlyWhileTheCheckpointSaveExists()
    {
        GameObject save = new GameObject("UserGlobals");
        UserPersistentData upd = save.AddComponent<UserPersistentData>();
        upd.upd_checkpoint.upd_checkpoint_checkpointId = 2;
        // Checkpoint id 2 is saved through a UserPersistentData made for this fact, before any
        // PregameLoading exists.
        upd.SaveAll_Checkpoint();
        PregameLoading pregame = NewPregameLoading();
        Engine.RunSeconds(1.1f);
        // After 1.1 seconds the start button is shown and the loading actor hidden.
        Assert.True(pregame.startButton.activeSelf);
        Assert.False(pregame.loadingActor.activeSelf);

        upd.ClearCheckpointSave();
        pregame = NewPregameLoading();
        Engine.RunSeconds(1.1f);
        // With the checkpoint save cleared, the same wait ends in scene 1 instead.
        Assert.Equal(1, ActiveScene());
    }

    static PregameLoading NewPregameLoading()
    {
        PregameLoading pregame = null;
        Engine.Build(() =>
        {
            pregame = new GameObject("PregameLoading").AddComponent<PregameLoading>();
            pregame.loadingActor = new GameObject("Loading");
            pregame.startButton = new GameObject("Start");
            // The start button begins inactive, so the first assertion shows it was switched on.
            pregame.startButton.SetActive(false);
            pregame.musicActor = new GameObject("Music");
            pregame.musicActor.AddComponent<AudioSource>();
        });
        return pregame;
    }

    [Fact]
    public void ANewGameAsksTheSkillShowsTheLoadingScreenAndLoadsSyn()
    {
        OpenMenu();
        Click("NewGameButton");
        Click("Skill3Button");
        // The skill is set as soon as its button is clicked, before any time has run.
        Assert.Equal(3, GameSkill.currentSkill);
        Assert.True(LoadingScreenManager.main.loadingScene.activeSelf);
        Assert.Equal("Syn", LoadingScreenManager.main.niceName.text);
        Assert.StartsWith("Tip ", LoadingScreenManager.main.tooltip.text);
        Engine.RunSeconds(2.5f);
        // 2.5 seconds in, the menu scene is still active; one second later scene 5 is, and the
        // loading screen is off again.
        Assert.Equal(1, ActiveScene());
        Engine.RunSeconds(1f);
        Assert.Equal(5, ActiveScene());
        Assert.False(LoadingScreenManager.main.loadingScene.activeSelf);
    }

    [Fact]
    public void AFreshProfileStartsSynAndResumeLoadsItAgain()
    {
        OpenMenu();
        Click("ProfilesButton");
        // Picking profile slot 1 starts the level, records profile index 1 and the last level name
        // syn.
        Click("Profile1Button");
        Engine.RunSeconds(3.5f);
        Assert.Equal(5, ActiveScene());
        Assert.Equal(1, UserPersistentData.upd.profileIndex);
        Assert.Equal("syn", UserPersistentData.upd.upd_core.upd_lastLevelName);

        OpenMenu();
        // Resume loads scene 5 again from that saved record.
        Click("ResumeButton");
        Engine.RunSeconds(3.5f);
        Assert.Equal(5, ActiveScene());
    }

    [Fact]
    public void LevelSelectLocksALevelUntilTheOneBeforeIsCollected()
    {
        OpenMenu();
        // A collectable of episode 0 level 0 is marked before the level select opens; with it the
        // second level's button is enabled, and the third stays locked with a blank label.
        UserPersistentData.upd.Collectable_SetCollected(0, 0, 0);
        Click("LevelSelectButton");
        Click("Episode1Button");
        MainMenuLevelSelect levels = Object.FindObjectOfType<MainMenuLevelSelect>();
        Assert.True(levels.levelSelectButtons[1].enabled);
        Assert.False(levels.levelSelectButtons[2].enabled);
        Assert.Equal(" ", levels.levelSelectButtons[2].GetComponentInChildren<Text>().text);

        Click("Level2Button");
        Click("StartLevelButton");
        Engine.RunSeconds(3.5f);
        // The second level starts e1_sceneid[1] and is recorded as docks.
        Assert.Equal(LevelData.e1_sceneid[1], ActiveScene());
        Assert.Equal("docks", UserPersistentData.upd.upd_core.upd_lastLevelName);
    }

    // The slate play menu: a profile that has played syn and found its three tapes may start its secret level,
    // which leaves the last level (what resume loads) as it was.
    [Fact]
    public void TheSlatePlayMenuStartsASecretLevelWithoutChangingResume()
    {
        OpenMenu();
        UserPersistentData upd = UserPersistentData.upd;
        // The data is written to profile 2 before the menu's "profile 3" button is clicked below.
        upd.SetProfile(2);
        upd.upd_core.upd_lastLevelName = "syn";
        // Three tapes and the collectable, all for episode 0 level 0.
        for (int i = 0; i < 3; i++) upd.Collectable_SetTapeCollected(i, 0, 0);
        upd.Collectable_SetCollected(0, 0, 0);

        Click(SlateButton(Child("PlayPanel"), "profile 3"));
        Click(SlateButton(Child("PlayPanel"), "level select"));
        SlateUiButton syn = SlateButton(Child("PlayPanel"), "Syn");
        // With those saved, Syn shows its secret toggle and the following entry reads NULL.
        Assert.True(syn.toggleSecretButton.gameObject.activeSelf);
        Assert.Equal("NULL", SlateButton(Child("PlayPanel"), "NULL").buttonText.text);
        syn.toggleSecretButton.GetComponent<Button>().onClick.Invoke();
        // The toggle is invoked directly, so one step passes before the next slate click.
        Engine.Step();
        Click(SlateButton(Child("PlayPanel"), "begin secret level"));
        Engine.RunSeconds(3.5f);
        Assert.Equal(LevelData.e1_cassette_sceneid[0], ActiveScene());
        // The secret level's scene is active, yet the last level name is still syn.
        Assert.Equal("syn", UserPersistentData.upd.upd_core.upd_lastLevelName);
    }

    [Fact]
    public void TheSlateSkillMenuSetsTheSkillAndStartsTheChosenLevel()
    {
        OpenMenu();
        Click(SlateButton(Child("PlayPanel"), "profile 1"));
        Click(SlateButton(Child("PlayPanel"), "new game"));
        // The button is found by GameSkill.skillName[4], so the label clicked and the skill
        // asserted come from the same table.
        Click(SlateButton(Child("PlayPanel"), GameSkill.skillName[4]));
        Assert.Equal(4, GameSkill.currentSkill);
        Engine.RunSeconds(3.5f);
        Assert.Equal(5, ActiveScene());
    }

    // Settings: a slider changed and not applied asks before leaving; applied, GameSettings reads it back.
    [Fact]
    public void SettingsAskBeforeLeavingUnappliedAndApplyReachesGameSettings()
    {
        OpenMenu();
        Click("SettingsButton");
        Click(SlateButton(Child("SettingsPanel"), "video"));
        SlateUiPanel video = Child("SettingsPanel");
        // The slider value is set directly and the first screen-shake toggle clicked; neither is
        // applied yet.
        SlateButton(video, "field of view").settingSlider.value = 105;
        SlateUiButton shake = SlateButton(video, "screen shake");
        shake.toggleButtons[0].GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Click("ReturnButton");
        SlateUiPanel settings = GameObject.Find("SettingsPanel").GetComponent<SlateUiPanel>();
        Assert.True(settings.confirmDialogue.activeSelf);
        Click("ConfirmNoButton");
        // Answering no leaves the field of view at 90, so the unapplied 105 never reached
        // GameSettings.
        Assert.Equal(90f, GameSettings.main.MainFov());

        Click(SlateButton(video, "apply"));
        Assert.Equal(105f, GameSettings.main.MainFov());
        Assert.False(GameSettings.main.GetScreenShake());
        // Apply puts 105 in GameSettings and in the PREF_VIDEO_FOV preference, and screen shake is
        // off.
        Assert.Equal(105, PlayerPrefs.GetInt(GameSettings.PREF_VIDEO_FOV));
        Click("ReturnButton");
        Assert.False(settings.confirmDialogue.activeSelf);
        // With nothing left unapplied, Return leaves at once: no prompt and no child panel.
        Assert.True(settings.childPanel == null);
    }

    [Fact]
    public void RebindingAControlChangesWhatGetBindingReturns()
    {
        OpenMenu();
        Click("SettingsButton");
        Click(SlateButton(Child("SettingsPanel"), "controls"));
        SlateUiButton jump = SlateButton(Child("SettingsPanel"), "jump");
        Assert.Equal("space", jump.settingText.text);
        // Clicking the binding opens it for the next key, and tapping K binds it and shows "k".
        Click(jump);
        Tap(KeyCode.K);
        Assert.Equal(KeyCode.K, GameSettings.main.GetBinding("jump"));
        Assert.Equal("k", jump.settingText.text);
        GameSettings.main.ReloadAllPrefs();
        // The binding survives ReloadAllPrefs, so it was written to the saved preferences and not
        // only held in memory.
        Assert.Equal(KeyCode.K, GameSettings.main.GetBinding("jump"));
    }

    // The core save outlives the object that wrote it; a fresh one reads it back.
    [Fact]
    public void ACoreSaveIsReadBackByAFreshUserPersistentData()
    {
        GameObject first = new GameObject("UserGlobals");
        UserPersistentData upd = first.AddComponent<UserPersistentData>();
        upd.SetProfile(1);
        upd.upd_core.upd_lastLevelName = "alley";
        upd.Collectable_SetChipCollected(2, 0, 2);
        upd.Collectables_SetPartime(125, 0, 2);
        // Unity destroys the object at the end of the frame, so one step is run before the fresh
        // one is made.
        Object.Destroy(first);
        Engine.Step();

        UserPersistentData fresh = new GameObject("UserGlobals").AddComponent<UserPersistentData>();
        // A fresh object has an empty last level name until a profile is set.
        Assert.Equal("", fresh.upd_core.upd_lastLevelName);
        fresh.SetProfile(1);
        Assert.Equal("alley", fresh.upd_core.upd_lastLevelName);
        // Chip 2 of episode 0 level 2 reads back as collected, and chip 1, never set, does not.
        Assert.True(fresh.Collectable_GetChipCollected(2, 0, 2));
        Assert.False(fresh.Collectable_GetChipCollected(1, 0, 2));
        Assert.Equal(125, fresh.Collectable_GetPartime(0, 2));
        // Par time 125 reads back for level 2; level 3 has none and gives -1.
        Assert.Equal(-1, fresh.Collectable_GetPartime(0, 3));
    }

    // LevelInstance counts game time (not while paused) and the kill percentage from its counters.
    [Fact]
    public void LevelInstanceCountsItsTimeAndKillPercentage()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[2]);
        Engine.RunFrames(2);
        LevelInstance level = LevelInstance.main;
        Assert.Equal(0, level.levelData_episode);
        // The third scene of episode 1 reports episode 0 and level 2.
        Assert.Equal(2, level.levelData_level);
        Engine.RunSeconds(2.5f);
        Time.timeScale = 0;
        Engine.RunSeconds(2f);
        // 2.5 seconds run, then 2 more at timeScale 0; the reading is 2, so paused time is not
        // counted and the fraction is dropped.
        Assert.Equal(2, level.GetLevelTimeInSeconds());
        Assert.Equal("00:02", level.GetLevelTime());
        // 125 seconds gives 2 minutes and 5 seconds, each written with two digits.
        Assert.Equal("02:05", LevelInstance.GetLevelTimeAsString(125));
        Assert.Equal(0, level.GetKillPercentage());
        level.totalEnemies = 3;
        level.killedEnemies = 2;
        // 2 kills out of 3 is 66.7 percent, given as 67; with no enemies the percentage is 0.
        Assert.Equal(67, level.GetKillPercentage());
    }

    // The profile is written as JSON in persistentDataPath and read back; a missing file loads nothing.
    [Fact]
    public void AProfileIsSavedAndLoadedBackAndAMissingOneLoadsNothing()
    {
        UserProfile profile = new GameObject("UserProfile").AddComponent<UserProfile>();
        profile.UserFinishedLevel(1, 2, 0, 0, 40);
        // The profile file for index 0 is written straight away by UserFinishedLevel.
        Assert.True(File.Exists(Application.persistentDataPath + "/gamesave_profile0.dat"));
        profile.pd = new UserProfile.ProfileData();
        Assert.True(profile.LoadProfileData());
        // pd is replaced with empty data before loading, so the 3 and the 40 kills at index 2 come
        // from the file.
        Assert.Equal(3, profile.pd.levelCurrent_ep1);
        Assert.Equal(40, profile.pd.levelKills_ep1[2]);
        profile.profileIndex = 1;
        Assert.False(profile.LoadProfileData());
        // Index 1 has no file: LoadProfileData returns false and leaves pd as it was.
        Assert.Equal(3, profile.pd.levelCurrent_ep1);
    }
    // The level started from the menu; reaching its checkpoint, then the slate pause menu (Escape).
    static void ReachCheckpointFromNewGame()
    {
        OpenMenu();
        Click("NewGameButton");
        Click("Skill1Button");
        Engine.RunSeconds(3.5f);
        // Putting the player at (30, 1.1, 5) reaches checkpoint 1 within half a second.
        PlayerController.main.SetPosition(new Vector3(30, 1.1f, 5), 0f, false);
        Engine.RunSeconds(0.5f);
        Assert.Equal(1, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
    }

    static void PauseAndClick(string text)
    {
        Tap(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(UiController.main.pauseMenu.activeSelf);
        // Escape must pause first, with timeScale 0 and the pause menu shown, before the named
        // button in PausePanel can be clicked.
        Click(SlateButton(GameObject.Find("PausePanel").GetComponent<SlateUiPanel>(), text));
    }

    [Fact]
    public void ThePauseMenuResumesRestartsFromTheCheckpointOrTheLevelAndLeaves()
    {
        ReachCheckpointFromNewGame();
        PauseAndClick("resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UiController.main.pauseMenu.activeSelf);

        PlayerController.main.SetPosition(new Vector3(-5, 1.1f, 0), 0f, false);
        PauseAndClick("restart from checkpoint");
        // The player was moved to x -5; restarting from the checkpoint puts it back near x 30 and
        // unpauses.
        Assert.Equal(30f, PlayerController.main.transform.position.x, 1);
        Assert.False(PlayerController.main.gamePaused);
        Assert.Equal(1f, Time.timeScale);

        PauseAndClick("restart level");
        Engine.RunSeconds(3.5f);
        Assert.Equal(5, ActiveScene());
        Assert.Equal(0, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        // Restart level reloads scene 5 with checkpoint 0 saved and the player back at x 0.
        Assert.Equal(0f, PlayerController.main.transform.position.x, 1);

        PauseAndClick("main menu");
        Engine.RunSeconds(3.5f);
        Assert.Equal(1, ActiveScene());
        // Main menu loads scene 1 and timeScale is back to 1.
        Assert.Equal(1f, Time.timeScale);
    }

    // The older pause menu's restart prompt and the death screen's main menu button clear the checkpoint
    // through CheckpointController.ClearCheckpoints: the level restarts at its start, resume starts it afresh.
    [Fact]
    public void TheOlderRestartPromptAndTheDeathScreensMainMenuClearTheCheckpoint()
    {
        ReachCheckpointFromNewGame();
        UIC_PauseMenu pause = UiController.main.pauseMenu.AddComponent<UIC_PauseMenu>();
        // The older pause menu is added to the existing pause menu object at run time, with a bare
        // window as its restart prompt.
        pause.restartPrompt = Window(UiController.main.pauseMenu.transform);
        Tap(KeyCode.Escape);
        // ConfirmReload is called directly while the game is paused by Escape.
        pause.ConfirmReload();
        Engine.RunFrames(2);
        Assert.Equal(0, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        Assert.Equal(0f, PlayerController.main.transform.position.x, 1);
        Assert.False(UiController.main.pauseMenu.activeSelf);

        // Checkpoint 1 is set again, so GotoMainMenu has a checkpoint to clear.
        CheckpointController.main.CheckpointReached(false, 1);
        // The two aaaaaa_ fields are given bare windows before GotoMainMenu runs.
        PlayerController.main.aaaaaa_restartPrompt = Window(UiController.main.transform);
        PlayerController.main.aaaaaa_restartLoading = Window(UiController.main.transform);
        PlayerController.main.GotoMainMenu();
        Engine.RunSeconds(2f);
        Assert.Equal(1, ActiveScene());
        // Loading the checkpoint save again shows that the 0 was saved, not only held in memory.
        UserPersistentData.upd.LoadAll_Checkpoint();
        Assert.Equal(0, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
    }

    static UIC_Window Window(Transform parent)
    {
        // A window with an empty base object and nothing to activate on deactivate, enough for the
        // windows these facts build by hand.
        UIC_Window window = new GameObject("Window").AddComponent<UIC_Window>();
        window.transform.SetParent(parent, false);
        window.baseWindow = new GameObject("WindowBase");
        window.activateOnDeactivate = new GameObject[0];
        return window;
    }
    // The older menus. A key leaves the splash; UiMenu switches windows and Escape goes back; the exit
    // message quits on Y and any other key puts back what it replaced; a game started at a skill keeps that skill
    // into the level it loads, where the skill screen (a UIC_Window) goes to settings and back and sets the
    // player's skill.
    [Fact]
    public void TheOlderMenusSwitchWindowsAskBeforeQuittingStartALevelAndSetTheSkill()
    {
        UiMenu first = null, options = null;
        UiExitMessage exit = null;
        Engine.Build(() =>
        {
            // The event system, input controller and menu controller are built together inside
            // Engine.Build, with the two menus starting inactive.
            new GameObject("EventSystem").AddComponent<EventSystem>();
            new GameObject("InputController").AddComponent<InputController>();
            GameObject go = new GameObject("UiMenuController");
            go.AddComponent<AudioSource>();
            UiMenuController menus = go.AddComponent<UiMenuController>();
            menus.loadingUi = Inactive("Loading");
            menus.pressAnyKeyOverlay = new GameObject("PressAnyKey");
            menus.pauseOverlays = new GameObject[0];
            first = OldMenu("FirstMenu", menus.firstMenu = Inactive("FirstMenu"));
            options = OldMenu("Options", menus.menuOptions = Inactive("Options"));
            first.isMainMenu = true;
            // Options is the first menu's navigation point 0 and goes back to it, which
            // Navigate(0) and Escape use below.
            first.navigationPoints = new[] { options.gameObject };
            options.navigateBackwards = first.gameObject;
            exit = Inactive("ExitMessage").AddComponent<UiExitMessage>();
            exit.baseText = exit.gameObject.AddComponent<Text>();
            exit.exitMessages = new[] { "leaving already?" };
            // The prefab named ExitButton is what a clone of appears after a reply other than Y.
            exit.spawnOnReverse = Engine.MakePrefab(new GameObject("ExitButton")).transform;
        });
        Tap(KeyCode.Space);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(UiMenuController.main.pressAnyKeyOverlay.activeSelf);
        // Navigating hides the first menu, shows Options and selects its selectOnEnable button.
        first.Navigate(0);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(options.selectOnEnable.gameObject, EventSystem.current.currentSelectedGameObject);
        Tap(KeyCode.Escape);
        Assert.True(first.gameObject.activeSelf);
        Assert.False(options.gameObject.activeSelf);

        // A copy is made before the original is shown, because answering N destroys the original
        // (asserted null below) and the Y case needs another one.
        UiExitMessage again = Object.Instantiate(exit);
        exit.gameObject.SetActive(true);
        Assert.StartsWith("leaving already?", exit.baseText.text);
        Tap(KeyCode.N);
        Assert.NotNull(GameObject.Find("ExitButton(Clone)"));
        Assert.True(exit == null);
        Assert.False(Engine.QuitRequested);
        again.gameObject.SetActive(true);
        Tap(KeyCode.Y);
        Assert.True(Engine.QuitRequested);

        first.ButtonStartGame(3);
        first.ButtonLoadLevel(5);
        Assert.True(UiMenuController.main.loadingUi.activeSelf);
        Engine.RunFrames(3);
        Assert.Equal(5, ActiveScene());
        // The skill from ButtonStartGame is carried into scene 5, three frames after the load
        // starts with the loading UI shown.
        Assert.Equal(3, PlayerController.main.currentSkill);

        UIC_SkillScreen skills = new GameObject("SkillScreen").AddComponent<UIC_SkillScreen>();
        skills.baseWindow = new GameObject("SkillWindow");
        skills.activateOnDeactivate = new GameObject[0];
        skills.postIntroTrigger = Inactive("PostIntro");
        skills.settings = new GameObject("SettingsScreen").AddComponent<UIC_SettingsMenu>();
        skills.settings.baseWindow = Inactive("SettingsWindow");
        skills.settings.activateOnDeactivate = new GameObject[0];
        skills.settings.useSkillScreen = skills;
        // The skill screen and its settings screen point at each other; GotoSettings and
        // ReturnToMain swap which base window is active.
        skills.GotoSettings();
        Assert.True(skills.settings.baseWindow.activeSelf);
        Assert.False(skills.baseWindow.activeSelf);
        skills.settings.ReturnToMain();
        Assert.True(skills.baseWindow.activeSelf);
        Assert.False(skills.settings.baseWindow.activeSelf);
        skills.SetSkill(2);
        Assert.Equal(2, PlayerController.main.currentSkill);
        Assert.True(skills.postIntroTrigger.activeSelf);
        // SetSkill sets the player's skill, shows postIntroTrigger and hides the skill window.
        Assert.False(skills.baseWindow.activeSelf);
    }

    static GameObject Inactive(string name)
    {
        GameObject go = new GameObject(name);
        // Starts inactive, so an assertion that it is active shows the code under test switched it
        // on.
        go.SetActive(false);
        return go;
    }

    static UiMenu OldMenu(string name, GameObject go)
    {
        UiMenu menu = go.AddComponent<UiMenu>();
        // Each menu's selectOnEnable is a child button named after it.
        menu.selectOnEnable = MenuButton(name + "Button", go.transform);
        return menu;
    }

    static Button MenuButton(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<Button>();
    }
    // C + ` opens the developer console in the level; a typed command and Enter changes the game and closes
    // it (noclip, the debugger, god mode, weapons and keys, the skill); an unknown command says so and the console
    // stays.
    [Fact]
    public void ConsoleCommandsChangeTheGameAndAnUnknownOneSaysSo()
    {
        SceneManager.LoadScene(5);
        Engine.RunFrames(3);
        PlayerController player = PlayerController.main;
        Command("noclip");
        // noclip moves the CharacterController's centre to y 1000000, closes the console and
        // unlocks the UI.
        Assert.Equal(1000000f, player.GetComponent<CharacterController>().center.y);
        Assert.False(UiController.main.console.activeSelf);
        Assert.False(player.uiLocked);
        Command("debug");
        Assert.StartsWith("Level time", UiController.main.uiDebugger.debugInfoLeft.text);
        Assert.False(UiController.main.console.activeSelf);
        Command("tornado");
        Assert.True(player.vitalsComponent.godMode);
        Command("givekeys");
        Assert.True(player.inventory.weaponUnlocked_Launcher && player.inventory.hasRedKey);
        Command("setskill 2");
        Assert.Equal(2, GameSkill.currentSkill);
        // setskill takes its number from the text after the word and writes "Skill now is 2" to
        // the log.
        Assert.EndsWith("Skill now is 2", UiConsole.main.consoleLog.text);

        UiConsole.main.consoleInput.text = "fly";
        Tap(KeyCode.Return);
        // An unknown word echoes the input and then "Invalid command...".
        Assert.EndsWith("fly\nInvalid command...", UiConsole.main.consoleLog.text);
        UiConsole.main.consoleInput.text = "slomo fast";
        Tap(KeyCode.Return);
        Assert.EndsWith("Unable to parse command...", UiConsole.main.consoleLog.text);
        // A known word with an argument it can't parse gives "Unable to parse command...", and in
        // both failing cases the console stays open.
        Assert.True(UiController.main.console.activeSelf);
    }

    // Opens the console if it is closed, types the command and presses Enter.
    static void Command(string text)
    {
        if (!UiController.main.console.activeSelf)
        {
            // C is held while the back quote is tapped, and the console opened that way locks the
            // UI.
            Engine.SetKey(KeyCode.C, true);
            Tap(KeyCode.BackQuote);
            Engine.SetKey(KeyCode.C, false);
        }
        Assert.True(PlayerController.main.uiLocked);
        UiConsole.main.consoleInput.text = text;
        Tap(KeyCode.Return);
    }
    // The older settings screens in the level: UIC_OptionsMenu shows the saved values, asks before leaving
    // changed ones, applies them for GameSettings (and the player's camera) and restores the defaults; MenuOptions
    // applies what is saved.
    [Fact]
    public void TheOlderOptionsScreensLoadApplyAndRestoreThroughGameSettings()
    {
        SceneManager.LoadScene(5);
        Engine.RunFrames(3);
        // Gamma 8 is saved before the menu is built, so the gamma dropdown reads the saved value
        // while the fov slider shows 90.
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_GAMMA, 8);
        UIC_OptionsMenu menu = null;
        Slider fov = null;
        Dropdown gamma = null;
        Engine.Build(() =>
        {
            menu = new GameObject("OptionsMenu").AddComponent<UIC_OptionsMenu>();
            menu.baseWindow = new GameObject("OptionsWindow");
            menu.activateOnDeactivate = new GameObject[0];
            menu.areYouSurePrompt = Window(menu.transform).gameObject;
            menu.restoreAreYouSurePrompt = Window(menu.transform).gameObject;
            menu.settingsMenu = new GameObject("SettingsMenu").AddComponent<UIC_SettingsMenu>();
            menu.settingsMenu.baseWindow = Inactive("SettingsWindow");
            fov = new GameObject("Fov").AddComponent<Slider>();
            fov.maxValue = 120;
            gamma = new GameObject("Gamma").AddComponent<Dropdown>();
            // Options 0 to 10, so a dropdown index is the same number as the gamma value it stands
            // for.
            for (int i = 0; i <= 10; i++) gamma.options.Add(new Dropdown.OptionData(i.ToString()));
            menu.options = new[] {
                new UIC_OptionsMenu.GameOption { prefix = "video_", option = "fov", defaultSetting = 90, useSlider = fov },
                new UIC_OptionsMenu.GameOption { prefix = "video_", option = "gamma", defaultSetting = 5, useDropdown = gamma } };
        });
        Assert.Equal(90f, fov.value);
        Assert.Equal(8, gamma.value);
        fov.value = 100;
        menu.Back();
        // Back with the fov changed opens the are-you-sure prompt and does not leave.
        Assert.True(menu.areYouSurePrompt.GetComponent<UIC_Window>().baseWindow.activeSelf);
        menu.ApplySettings();
        Assert.Equal(100, PlayerPrefs.GetInt(GameSettings.PREF_VIDEO_FOV));
        Assert.Equal(100f, GameSettings.main.MainFov());
        // Apply writes 100 to the preference, to GameSettings and to the player's camera.
        Assert.Equal(100f, PlayerController.main.mainCamera.fieldOfView);

        menu.RestoreDefaultSettings();
        Assert.Equal(90f, fov.value);
        Assert.Equal(5, gamma.value);
        // Restore returns both controls to their defaults and deletes the fov key.
        Assert.False(PlayerPrefs.HasKey(GameSettings.PREF_VIDEO_FOV));
        menu.Back();
        // With nothing changed, Back goes on to the settings window and hides its own.
        Assert.True(menu.settingsMenu.baseWindow.activeSelf);
        Assert.False(menu.baseWindow.activeSelf);

        new GameObject("MenuOptions").AddComponent<MenuOptions>().ApplySettings();
        Assert.Equal(90f, GameSettings.main.MainFov());
        // MenuOptions applies what is saved: with the fov key gone GameSettings reads 90, and
        // gamma reads 0.
        Assert.Equal(0f, GameSettings.main.GetGamma());
    }
}
