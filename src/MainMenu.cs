/*
 * Runs the title screen as a state machine keyed on currentMenu. Update counts time outside the
 * PAX message and leaves the premenu on any key once a second has passed. While Main is current,
 * Update eases the camera toward x = -50. Each Button method sets currentMenu and switches the
 * panel GameObjects on or off. Starting or resuming a level goes through the MusicController and
 * LoadingScreenManager singletons. Start resets the time scale, deletes the checkpoint save,
 * restarts the menu music and frees the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using System.IO;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first MainMenu to wake; a later instance keeps running but is not
    /// reachable through this field.
    /// </summary>
    public static MainMenu main;

    /// <summary>
    /// Read by Update: Premenu waits for a key, Main moves the camera, and PaxMessage stops the
    /// timer.
    /// </summary>
    public MenuType currentMenu;

    public AudioClip audioMainMenu;
    public AudioClip audioMainMenuActivate;

    public GameObject menuPreMain;
    public Transform cameraTransform;

    /// <summary>
    /// Seconds counted while not in PaxMessage. Past 1 it shows the key prompt and lets a key leave
    /// the premenu.
    /// </summary>
    float mainMenuTime;

    public GameObject pressKeyPrompt;

    public GameObject paxPrompt;

    public GameObject skillPrompt;

    public GameObject mainMenu;
    public GameObject settingsMenu;
    public GameObject levelSelectMenu;
    public GameObject loadingLevelScreen;
    public GameObject episodeSelectMenu;
    public GameObject profileSelectMenu;
    public int currentEpisode;

    public Image uiImageThumbnail;
    public Text levelName;

    public string loadingLevelName;
    public string loadingLevelScreenName;

    public enum MenuType
    {
        Premenu,
        Main,
        ProfileSelect,
        EpisodeSelect,
        MissionSelect,
        ChipMenu,
        Settings,
        Extras,
        PaxMessage
    }

    /// <summary>
    /// Build index passed to LoadScene by ButtonStartLevel. The value 0 counts as no selection and
    /// plays the error clip instead.
    /// </summary>
    public int currentLevel = 5;

    public GameObject loadLevelPrompt;

    public AudioClip clipError;

    public AudioSource mainAudioSource;
    public AudioClip mainMusic;


    public UIC_Window exitPrompt;

    void Awake()
    {
        // Check if instance already exists
        if (main == null)
        {
            // Only the first assignment sticks, because later Awakes see main is already set.
            main = this;
        }
    }

    /// <summary>
    /// Returns to the premenu without resetting mainMenuTime, so once a second has passed, the next
    /// key leaves it again straight away.
    /// </summary>
    public void PAX_RestartDemo()
    {
        paxPrompt.SetActive(false);
        currentMenu = MenuType.Premenu;
        menuPreMain.SetActive(true);
    }

    public void ExitSkillPrompt()
    {
        skillPrompt.SetActive(false);
        currentMenu = MenuType.Main;
        ButtonGotoMain();
    }

    /// <summary>
    /// Records the chosen skill in the profile first, then starts currentLevel through the same
    /// path as the start button.
    /// </summary>
    public void StartGameFromSkillPrompt(int skill)
    {
        UserPersistentData.upd.SetSkill(skill);
        ButtonStartLevel();
    }


    void Update()
    {
        // The timer is frozen while the PAX message is shown.
        if (currentMenu != MenuType.PaxMessage)
            mainMenuTime += Time.deltaTime;
        if (mainMenuTime > 1 && pressKeyPrompt.activeSelf == false)
            pressKeyPrompt.SetActive(true);

        // Input.anyKeyDown is true only on the frame a key goes down. The one-second gate stops an
        // early press from skipping the premenu.
        if (currentMenu == MenuType.Premenu && (Input.anyKeyDown) && mainMenuTime > 1)
        {
            currentMenu = MenuType.Main;
            ButtonGotoMain();
            menuPreMain.SetActive(false);
        }

        if (currentMenu == MenuType.Main)
        {
            // Lerp with t = 10 * deltaTime covers a share of the remaining gap each frame. At 60
            // fps t is about 0.167, so from x = 0 the first frame lands near -8.3 and later frames
            // creep toward -50. Mathf.Lerp clamps t to 1, so below 10 fps the camera snaps to -50.
            // Y and z are forced to 0.
            cameraTransform.position = new Vector3(Mathf.Lerp(cameraTransform.position.x, -50, camMoveSpeed * Time.deltaTime), 0, 0);
        }
    }

    /// <summary>
    /// Changes only the state; no panel is shown or hidden.
    /// </summary>
    public void GotoMain()
    {
        currentMenu = MenuType.Main;
    }

    /// <summary>
    /// The settings panel is not touched here.
    /// </summary>
    public void ButtonGotoMain()
    {
        currentMenu = MenuType.Main;
        episodeSelectMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        profileSelectMenu.SetActive(false);
        mainMenu.SetActive(true);
        techChipMenu.SetActive(false);
    }

    public void ButtonGotoSettings()
    {
        currentMenu = MenuType.Settings;
        mainMenu.SetActive(false);
        // The settings panel shows itself through its own ActivateMenu instead of SetActive.
        settingsMenu.GetComponent<UIC_SettingsMenu>().ActivateMenu();
    }

    /// <summary>
    /// Takes the profile's last level name, turns it into a build index and loads it. The final
    /// LoadScene argument is false here, where the other loads in this class pass true.
    /// </summary>
    public void ButtonResumeGame()
    {
        MusicController.main.EndSectionNoAmbience();

        //find level number
        int levelIndex = LevelData.GetLevelNumber(UserPersistentData.upd.upd_core.upd_lastLevelName);

        //load level
        LoadingScreenManager.main.LoadScene(levelIndex, UserPersistentData.upd.upd_core.upd_lastLevelName, LevelData.GetLevelNiceNameFromIndex(levelIndex), false);
    }

    public void ButtonGotoEpisodeSelect(bool isReverse)
    {
        // The slide flag is set before the panel is activated, so the component already holds it
        // when it enables.
        episodeSelectMenu.GetComponent<UiAnimate_SlideFromRight>().isReversed = isReverse;
        currentMenu = MenuType.EpisodeSelect;
        mainMenu.SetActive(false);
        episodeSelectMenu.SetActive(true);
        levelSelectMenu.SetActive(false);
        profileSelectMenu.SetActive(false);
        techChipMenu.SetActive(false);
    }

    public void ButtonGotoProfileSelect()
    {
        currentMenu = MenuType.ProfileSelect;
        mainMenu.SetActive(false);
        episodeSelectMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        profileSelectMenu.SetActive(true);
        techChipMenu.SetActive(false);
    }

    /// <summary>
    /// The profile is switched first, so the collectable check below reads the newly chosen
    /// profile.
    /// </summary>
    public void SetProfile(int profile)
    {
        UserPersistentData.upd.SetProfile(profile);

        //check if first profile
        if (UserPersistentData.upd.Collectable_GetCollected(0, 0, 0) <= 0)
        {
            //load level one
            currentLevel = LevelData.GetLevelNumber("syn"); //TUTORIAL LEVEL
            MusicController.main.EndSectionNoAmbience();
            LoadingScreenManager.main.LoadScene(currentLevel, "syn", "Syn", true);
        }
        //not first profile, load episode select
        else
        {
            // Same panel layout as ButtonGotoEpisodeSelect, but the slide direction is left as it
            // was.
            currentMenu = MenuType.EpisodeSelect;
            mainMenu.SetActive(false);
            episodeSelectMenu.SetActive(true);
            levelSelectMenu.SetActive(false);
            profileSelectMenu.SetActive(false);
            techChipMenu.SetActive(false);
        }

    }

    /// <summary>
    /// Stores the episode and resets the level list to its first entry through MainMenuLevelSelect.
    /// </summary>
    public void ButtonGotoLevelSelect(int setEpisode)
    {
        currentEpisode = setEpisode;
        currentMenu = MenuType.MissionSelect;
        episodeSelectMenu.SetActive(false);
        levelSelectMenu.SetActive(true);
        profileSelectMenu.SetActive(false);
        techChipMenu.SetActive(false);
        levelSelectMenu.GetComponent<MainMenuLevelSelect>().SetCurrentLevel(0);
    }

    /// <summary>
    /// A currentLevel of 0 is refused with the error sound; any other value hides the list and
    /// starts loading.
    /// </summary>
    public void ButtonStartLevel()
    {
        if (currentLevel != 0)
        {
            levelSelectMenu.SetActive(false);

            Debug.Log("Starting level");

            Debug.Log("Starting level..... enum called");

            MusicController.main.EndSectionNoAmbience();
            LoadingScreenManager.main.LoadScene(currentLevel, loadingLevelScreenName, loadingLevelName, true);

        }
        else
        {
            mainAudioSource.PlayOneShot(clipError);
        }

    }

    /// <summary>
    /// Waits 3 seconds, then loads the given build index directly through SceneManager, with no
    /// loading screen.
    /// </summary>
    IEnumerator LoadLevel(int index)
    {
        Debug.Log("Starting level.... enum init");

        yield return new WaitForSeconds(3);

        Debug.Log("Starting level........ time has passed, start the level...");

        SceneManager.LoadScene(index);


    }

    public void ResumeGame()
    {
        ButtonResumeGame();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Rate used as the Lerp factor multiplier in Update.
    /// </summary>
    private float camMoveSpeed = 10;

    /// <summary>
    /// File.Delete does not throw when the file is absent, so this is harmless on a fresh install.
    /// </summary>
    void RemoveCheckpoints()
    {
        File.Delete(Application.persistentDataPath + "/gamesave_checkpoint.dat");
    }

    void Start()
    {
        // A time scale left at 0 by a paused level would make deltaTime 0 and freeze the menu
        // timer and the camera move.
        Time.timeScale = 1;

        RemoveCheckpoints();

        // Both tracks are put back to full volume before the target volumes are reset.
        MusicController.main.musicCore.volume = 1;
        MusicController.main.musicAmbient.volume = 1;

        MusicController.main.ResetTargetVolumes();

        MusicController.main.musicCore.clip = mainMusic;
        MusicController.main.musicCore.Play();

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// Hides the main panel and hands control to the exit prompt window.
    /// </summary>
    public void ButtonExit()
    {
        mainMenu.SetActive(false);
        exitPrompt.ActivateMenu();
    }

    public GameObject techChipMenu;

    /// <summary>
    /// Same panel switching as the other Goto methods, with the chip panel as the visible one.
    /// </summary>
    public void GotoTechChipMenu()
    {
        currentMenu = MenuType.ChipMenu;
        mainMenu.SetActive(false);
        episodeSelectMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        profileSelectMenu.SetActive(false);
        techChipMenu.SetActive(true);
    }

}
