/*
 * Runs the player's HUD from one scene-wide instance. Awake publishes this instance through the
 * static main field and hands the console's UiConsole to UiConsole.main, so other scripts call
 * into it instead of holding their own references. Every physics step it pulls live values from
 * PlayerController.main (health, zhen, grapple and hero-time charge) and pushes them into the
 * child widgets; while the automap is open it also reads LevelInstance and UserPersistentData.
 * Gameplay code calls the event methods, which toggle panels, play one-shot sounds and start short
 * coroutine flashes. The pause, console and cinematic methods change cursor lock, Time.timeScale
 * and baseUi visibility together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the instance that woke most recently, so the scene is expected to hold one
    /// controller. PauseGame and ResumeGame reach baseUi through it rather than through this.
    /// </summary>
    public static UiController main;
    public GameObject baseObject;
    public GameObject automapObject;
    public AudioSource audioSource;
    public AudioSource audioSourceImportant;
    public FadeUi fader;
    public UiMugshot uiMugshot;
    public UiAmmoCounter uiAmmoCounter;
    public UiVitals uiVitals;
    public UiPrompt uiPrompt;
    public UiCrosshair uiCrosshair;
    public Text uiPowerupTime;
    public GameObject uiTerminated;
    public UiDebugger uiDebugger;
    public UiWeaponWheel uiWeaponWheel;
    public UiEndLevelTally uiEndLevelTally;
    public Text uiPurgePrompt;
    public Text uiVehiclePrompt;
    public AudioClip soundVehiclePrompt;
    public Image uiMicroMissileLoad;
    public Image uiMicroMissileLoadFlash;
    public AudioClip soundMicroMissileReady;
    public GameObject abilityMicroMissilesLoader;
    public GameObject abilityMicroMissilesStub;
    public GameObject abilityHeroTimeLoader;
    public GameObject abilityHeroTimeStub;
    public Image uiHeroTimeLoad;
    public Image uiHeroTimeLoadFlash;
    public Text uiHeroTimeCount;
    public GameObject abilityGrappleHookLoader;
    public GameObject abilityGrappleHookStub;
    public Image uiGrappleHookLoad;
    public Image uiGrappleHookLoadFlash;
    public GameObject uiLoadingScreen;
    public GameObject paxTimer1;
    public GameObject paxTimer2;
    public GameObject paxTimer3;
    public GameObject paxTimer4;
    public UiVoiceComms uiVoiceComms;
    public Text uiCountdownClock;
    public Text uiCountdownClockAdd;
    public Text uiCountdownClockTitle;
    public Text uiZhenCounter;
    public Text uiZhenIncrease;
    public GameObject uiDEBUG_levelNotValid;
    public AudioClip soundHeroTimeReady;
    public AudioClip soundGrappleHookReady;
    public GameObject pauseMenu;
    public GameObject uiGameOver;
    public GameObject uiGameOverMenu;
    public UiCompass uiCompass;
    public UiVideoTutorial uiVideoTutorial;
    public bool inCinematic;
    public GameObject baseUi;
    public GameObject console;
    public Image skipCineAmount;
    public GameObject[] baseDeathText;
    public GameObject[] sharkDeathText;
    public Text uiAutomapStats;
    

    public GameObject uiAutomapChipBlip1;
    public GameObject uiAutomapChipBlip2;
    public GameObject uiAutomapChipBlip3;

    public GameObject uiAutomapTapeBlip1;
    public GameObject uiAutomapTapeBlip2;
    public GameObject uiAutomapTapeBlip3;

    public Image uiMagnumTarget1;
    public Image uiMagnumTarget2;
    public Image uiMagnumTarget3;
    public Image uiMagnumTarget4;
    public Image uiMagnumTarget5;

    public Image uiMagnumTargetKillIndicator1;
    public Image uiMagnumTargetKillIndicator2;
    public Image uiMagnumTargetKillIndicator3;
    public Image uiMagnumTargetKillIndicator4;
    public Image uiMagnumTargetKillIndicator5;

    public UiSpecialPickup uiSpecialPickup;

    public AudioClip doorUnlockedSound;

    /// <summary>
    /// Awake runs before any Start, so other scripts can use main and UiConsole.main in their own
    /// Start. Activating baseObject and the fader here makes them live at play time whatever active
    /// state they were saved with.
    /// </summary>
    private void Awake()
    {
        main = this;
        // console must be assigned and must carry a UiConsole, or UiConsole.main ends up null.
        UiConsole.main = console.GetComponent<UiConsole>();
        baseObject.SetActive(true);
        fader.gameObject.SetActive(true);
    }

    void Start()
    {
        int actorNumber = 0;

        Actor[] allObjects = FindObjectsOfType<Actor>(true);
        int index = 0;

        foreach (Actor go in allObjects)
        {
            Actor[] actorComps = go.GetComponents<Actor>();
            foreach (Actor comp in actorComps)
            {
                actorNumber++;

                if (comp.actorWorldIndex == -1)
                    index++;
            }
        }

        index -= 250;

        // Clears the level-validity notice so it starts blank on every load.
        uiDEBUG_levelNotValid.GetComponent<Text>().text = "";
    }

    /// <summary>
    /// Each call with true plays soundVehiclePrompt again, even if the prompt is already showing.
    /// Hiding it is silent.
    /// </summary>
    public void SetShowVehiclePrompt(bool setTo)
    {
        if(setTo==true)
        {
            uiVehiclePrompt.gameObject.SetActive(true);
            audioSource.PlayOneShot(soundVehiclePrompt);
        }
        else
        {
            uiVehiclePrompt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This only ever reveals the micro-missile meter. False is ignored, and true does nothing once
    /// the loader is active, so repeated calls are cheap.
    /// </summary>
    public void CheckMicroMissiles(bool setTo)
    {
        if(setTo == true)
        {
            if (abilityMicroMissilesLoader.activeSelf == false)
            {
                ActivateMicroMissileDisplay();
            }
        }
    }

    /// <summary>
    /// Each Activate…Display method swaps a placeholder stub for its loader meter. These methods
    /// only ever show the loader and never hide it.
    /// </summary>
    public void ActivateHeroTimeDisplay()
    {
        abilityHeroTimeLoader.SetActive(true);
        abilityHeroTimeStub.SetActive(false);
    }

    public void ActivateMicroMissileDisplay()
    {
        abilityMicroMissilesLoader.SetActive(true);
        abilityMicroMissilesStub.SetActive(false);
    }

    public void ActivateGrappleHookDisplay()
    {
        abilityGrappleHookLoader.SetActive(true);
        abilityGrappleHookStub.SetActive(false);
    }

    /// <summary>
    /// The ready sound plays only while the micromissiles augment is active, but the flash always
    /// runs. FlashGrappleHook always plays its sound, and FlashHeroTime plays none.
    /// </summary>
    public void FlashMicroMissle()
    {
        if (PlayerAugmentController.main.GetAugmentActive("micromissiles") == true)
        {
            audioSource.PlayOneShot(soundMicroMissileReady);
        }

        StartCoroutine(MicroMissileFlash());
    }

    public void FlashHeroTime()
    {
        StartCoroutine(HeroTimeFlash());
    }

    public void FlashGrappleHook()
    {
        audioSource.PlayOneShot(soundGrappleHookReady);
        StartCoroutine(GrappleHookFlash());
    }

    /// <summary>
    /// Grows the flash image from scale 0.5 to 2.5 while its alpha fades from 1 to 0, then hides
    /// it. t advances by deltaTime / 0.3, so the flash lasts about 0.3 s of scaled time; at 60 fps
    /// t gains about 0.056 per frame and reaches 1 after 18 frames. At timeScale 0 the loop stalls
    /// until play resumes, and overlapping calls each drive the same image.
    /// </summary>
    IEnumerator MicroMissileFlash()
    {
        uiMicroMissileLoadFlash.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        uiMicroMissileLoadFlash.color = new Color(255f, 255f, 255f, 255f);
        uiMicroMissileLoadFlash.enabled = true;

        float t = 0.0f;
        while (t < 1.0f)
        {
            float s = Mathf.Lerp(0.5f, 2.5f, t);

            uiMicroMissileLoadFlash.transform.localScale = new Vector3(s, s, s);
            uiMicroMissileLoadFlash.color = new Color(255f, 255f, 255f, Mathf.Lerp(1f, 0f, t));

            t += (Time.deltaTime / 0.3f);
            yield return null;
        }

        uiMicroMissileLoadFlash.enabled = false;
    }

    /// <summary>
    /// Applies the same 0.3 s grow-and-fade as MicroMissileFlash to the hero-time flash image.
    /// </summary>
    IEnumerator HeroTimeFlash()
    {
        uiHeroTimeLoadFlash.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        uiHeroTimeLoadFlash.color = new Color(255f, 255f, 255f, 255f);
        uiHeroTimeLoadFlash.enabled = true;

        float t = 0.0f;
        while (t < 1.0f)
        {
            float s = Mathf.Lerp(0.5f, 2.5f, t);

            uiHeroTimeLoadFlash.transform.localScale = new Vector3(s, s, s);
            uiHeroTimeLoadFlash.color = new Color(255f, 255f, 255f, Mathf.Lerp(1f, 0f, t));

            t += (Time.deltaTime / 0.3f);
            yield return null;
        }

        uiHeroTimeLoadFlash.enabled = false;
    }

    /// <summary>
    /// Applies the same 0.3 s grow-and-fade as MicroMissileFlash to the grapple-hook flash image.
    /// </summary>
    IEnumerator GrappleHookFlash()
    {
        uiGrappleHookLoadFlash.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        uiGrappleHookLoadFlash.color = new Color(255f, 255f, 255f, 255f);
        uiGrappleHookLoadFlash.enabled = true;

        float t = 0.0f;
        while (t < 1.0f)
        {
            float s = Mathf.Lerp(0.5f, 2.5f, t);

            uiGrappleHookLoadFlash.transform.localScale = new Vector3(s, s, s);
            uiGrappleHookLoadFlash.color = new Color(255f, 255f, 255f, Mathf.Lerp(1f, 0f, t));

            t += (Time.deltaTime / 0.3f);
            yield return null;
        }

        uiGrappleHookLoadFlash.enabled = false;
    }

    /// <summary>
    /// Frees and shows the cursor for the menu, hides the crosshair and baseUi, then freezes scaled
    /// time. At timeScale 0, FixedUpdate and the deltaTime-driven flashes stop advancing.
    /// gamePaused is not changed here; ResumeGame sets it back to false.
    /// </summary>
    public void PauseGame()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        pauseMenu.SetActive(true);
        uiCrosshair.Hide();
        main.baseUi.SetActive(false);
        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// baseUi comes back only when the player is not in a vehicle, so it stays hidden while the
    /// player is in one.
    /// </summary>
    public void ResumeGame()
    {
        if (PlayerController.main.currentVehicle == null)
        {
            main.baseUi.SetActive(true);
        }
        

        uiCrosshair.Reveal();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        // Time scale returns to timescaleOverride rather than 1, so any override in force before
        // the pause is kept.
        Time.timeScale = PlayerController.main.timescaleOverride;

        pauseMenu.SetActive(false);
        PlayerController.main.gamePaused = false;
    }

    /// <summary>
    /// Application.Quit has no effect inside the Unity editor, only in a built player.
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Polls player state every physics step instead of waiting for change events.
    /// PlayerController.main and its components must therefore exist from the first tick.
    /// </summary>
    private void FixedUpdate()
    {
        uiMugshot.UpdateFace(PlayerController.main.vitalsComponent.currentHealth);
        uiZhenCounter.text = PlayerController.main.inventory.currentZhen.ToString();
        // Fades the zhen-increase and countdown-add texts toward transparent. Each step keeps
        // alpha × (1 − 3·deltaTime); with a 0.02 s step alpha drops 6% per tick, so text set to
        // opaque by CountdownAddTime is about 0.045 alpha after one second.
        uiZhenIncrease.color = new Color(uiZhenIncrease.color.r, uiZhenIncrease.color.g, uiZhenIncrease.color.b, Mathf.Lerp(uiZhenIncrease.color.a, 0.0f, 3.0f * Time.deltaTime));
        uiCountdownClockAdd.color = new Color(uiCountdownClockAdd.color.r, uiCountdownClockAdd.color.g, uiCountdownClockAdd.color.b, Mathf.Lerp(uiCountdownClockAdd.color.a, 0.0f, 3.0f * Time.deltaTime));

        uiGrappleHookLoad.fillAmount = PlayerController.main.playerMoveComponent.GetGrappleCooldown();
        UpdateAbilityHeroTime();
        UpdateAutomap();
    }

    /// <summary>
    /// The count text is shown only while heroTimeCount is above zero, and its text is rewritten
    /// only while shown. The fill meter updates every tick regardless.
    /// </summary>
    void UpdateAbilityHeroTime()
    {
        uiHeroTimeCount.gameObject.SetActive(PlayerController.main.playerHeroTimeComponent.heroTimeCount > 0);
        if (uiHeroTimeCount.gameObject.activeSelf)
        {
            uiHeroTimeCount.text = PlayerController.main.playerHeroTimeComponent.heroTimeCount.ToString();
        }

        uiHeroTimeLoad.fillAmount = PlayerController.main.playerHeroTimeComponent.GetHeroTimeFreebeCharge();
    }

    /// <summary>
    /// Disabling the UiCrosshair component stops its FixedUpdate scale and sprite updates. The
    /// game-over panel is shown through ShowGameOverScreen.
    /// </summary>
    public void DeathScreen()
    {
        uiAmmoCounter.counter.enabled = false;
        uiCrosshair.enabled = false;
        StartCoroutine(ShowGameOverScreen());
    }

    /// <summary>
    /// Re-enables the ammo counter text and the crosshair, lets uiVitals undo its death state, and
    /// hides the game-over panel.
    /// </summary>
    public void DeathScreenRevert()
    {
        uiAmmoCounter.counter.enabled = true;
        uiCrosshair.enabled = true;

        uiVitals.RevertFromDeath();

        uiGameOver.SetActive(false);
    }

    /// <summary>
    /// Its work runs before the first yield, so the panel appears in the same frame DeathScreen is
    /// called.
    /// </summary>
    IEnumerator ShowGameOverScreen()
    {
        uiMugshot.enabled = false;
        uiGameOver.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// inCinematic is the only cinematic state kept here. ExitCinematic restores baseUi without
    /// ResumeGame's vehicle check.
    /// </summary>
    public void EnterCinematic()
    {
        baseUi.SetActive(false);
        inCinematic = true;
    }

    public void ExitCinematic()
    {
        baseUi.SetActive(true);
        inCinematic = false;
    }

    public void UpdateCounters()
    {
        uiAmmoCounter.UpdateCounter();
    }

    /// <summary>
    /// Toggles the console when BackQuote is pressed this frame while C is held. Update still runs
    /// at timeScale 0, so this works while paused.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.BackQuote) && Input.GetKey(KeyCode.C))
        {
            ToggleConsole();
        }
    }

    /// <summary>
    /// The cursor and PlayerController.main.uiLocked follow the console's new state. Open means a
    /// visible, unlocked cursor and uiLocked true; closed means a hidden, locked cursor and
    /// uiLocked false.
    /// </summary>
    public void ToggleConsole()
    {
        console.SetActive(!console.activeSelf);
        PlayerController.main.uiLocked = console.activeSelf;
        Cursor.lockState = (console.activeSelf == false) ? CursorLockMode.Locked : CursorLockMode.None;
        Cursor.visible = console.activeSelf;
    }

    /// <summary>
    /// Exactly zero hides the skip meter. Any other amount shows it with that fill.
    /// </summary>
    public void SetSkipCinematicPrompt(float amount)
    {
        skipCineAmount.fillAmount = amount;
        if(amount == 0.0f)
        {
            skipCineAmount.gameObject.SetActive(false);
        }
        else
        {
            skipCineAmount.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Swaps every standard death message for the shark ones. Nothing in this class switches them
    /// back.
    /// </summary>
    public void SetSharkDeath()
    {
        foreach (GameObject deathText in baseDeathText)
        {
            deathText.SetActive(false);
        }

        foreach (GameObject deathText in sharkDeathText)
        {
            deathText.SetActive(true);
        }
    }

    /// <summary>
    /// Returns at once while the automap is closed, so the stats and save-data lookups cost nothing
    /// during normal play.
    /// </summary>
    void UpdateAutomap()
    {
        if (automapObject.activeSelf == false)
            return;

        int maxEnemies = LevelInstance.main.totalEnemies;
        int killedEnemies = LevelInstance.main.killedEnemies;
        // The zero check avoids dividing by zero on levels with no enemies. For example, 7 of 9
        // killed gives 77.8, which rounds to 78%.
        int enemyPercent = maxEnemies > 0 ? Mathf.RoundToInt(((float)killedEnemies / (float)maxEnemies) * 100.0f) : 0;

        uiAutomapStats.text = LevelInstance.GetLevelTimeAsString(LevelInstance.main.GetLevelTimeInSeconds()) + "\n" +
                              killedEnemies.ToString() + "/" + maxEnemies.ToString() + " - " + enemyPercent.ToString() + "%" +
                              "\n\nSkill: " + UserPersistentData.upd.GetSkillInString();

        // Level and episode indices both come from the active scene's build index. Together with
        // slots 0 to 2, they select which tape and chip blips light up.
        int l = LevelData.GetLevelIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);
        int w = LevelData.GetEpisodeIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);

        uiAutomapTapeBlip1.SetActive(UserPersistentData.upd.Collectable_GetTapeCollected(0, w, l));
        uiAutomapTapeBlip2.SetActive(UserPersistentData.upd.Collectable_GetTapeCollected(1, w, l));
        uiAutomapTapeBlip3.SetActive(UserPersistentData.upd.Collectable_GetTapeCollected(2, w, l));

        uiAutomapChipBlip1.SetActive(UserPersistentData.upd.Collectable_GetChipCollected(0, w, l));
        uiAutomapChipBlip2.SetActive(UserPersistentData.upd.Collectable_GetChipCollected(1, w, l));
        uiAutomapChipBlip3.SetActive(UserPersistentData.upd.Collectable_GetChipCollected(2, w, l));
    }

    /// <summary>
    /// Each of the five slots shows its widget (the image's grandparent) only for a value above 0,
    /// fills the image to that value, and turns on the kill marker at 1 or more. For example, 0.5
    /// shows a half-filled image with no marker, and 0 hides the slot.
    /// </summary>
    public void SetMagnumTargetPercentage(float t1, float t2, float t3, float t4, float t5)
    {
        uiMagnumTarget1.transform.parent.parent.gameObject.SetActive(t1 > 0.0f);
        uiMagnumTarget2.transform.parent.parent.gameObject.SetActive(t2 > 0.0f);
        uiMagnumTarget3.transform.parent.parent.gameObject.SetActive(t3 > 0.0f);
        uiMagnumTarget4.transform.parent.parent.gameObject.SetActive(t4 > 0.0f);
        uiMagnumTarget5.transform.parent.parent.gameObject.SetActive(t5 > 0.0f);

        uiMagnumTarget1.fillAmount = t1;
        uiMagnumTarget2.fillAmount = t2;
        uiMagnumTarget3.fillAmount = t3;
        uiMagnumTarget4.fillAmount = t4;
        uiMagnumTarget5.fillAmount = t5;

        uiMagnumTargetKillIndicator1.enabled = t1 >= 1.0f;
        uiMagnumTargetKillIndicator2.enabled = t2 >= 1.0f;
        uiMagnumTargetKillIndicator3.enabled = t3 >= 1.0f;
        uiMagnumTargetKillIndicator4.enabled = t4 >= 1.0f;
        uiMagnumTargetKillIndicator5.enabled = t5 >= 1.0f;
    }

    /// <summary>
    /// Uses audioSourceImportant, while the _RegularAudio variant uses audioSource. A null clip
    /// skips the sound but still shows the pickup.
    /// </summary>
    public void ShowSpecialPickup(string text, Sprite sprite, AudioClip playSound)
    {
        if(playSound)
        {
            audioSourceImportant.PlayOneShot(playSound);
        }
        uiSpecialPickup.Activate(text, sprite);
    }

    public void ShowSpecialPickup_RegularAudio(string text, Sprite sprite, AudioClip playSound)
    {
        if (playSound)
        {
            audioSource.PlayOneShot(playSound);
        }
        uiSpecialPickup.Activate(text, sprite);
    }

    /// <summary>
    /// A positive number shows the clock with that value. Zero or a negative number hides it and
    /// keeps the last text.
    /// </summary>
    public void SetCountdown(int num)
    {
        if(num > 0)
        {
            uiCountdownClock.enabled = true;
            uiCountdownClock.text = num.ToString();
            return;
        }

        if (uiCountdownClock.enabled == true)
        { 
            uiCountdownClock.enabled = false;
        }
    }

    /// <summary>
    /// Makes the popup opaque white again; FixedUpdate then fades its alpha back out.
    /// </summary>
    public void CountdownAddTime(int num)
    {
        uiCountdownClockAdd.color = Color.white;
        uiCountdownClockAdd.text = "+" + num.ToString();
    }

    /// <summary>
    /// Null or empty hides the title and leaves its previous text in place.
    /// </summary>
    public void CountdownSetTitle(string tit)
    {
        if(string.IsNullOrEmpty(tit))
        {
            uiCountdownClockTitle.enabled = false;
            return;
        }

        uiCountdownClockTitle.enabled = true;
        uiCountdownClockTitle.text = tit;
    }

    public void ToggleDebugger()
    {
        uiDebugger.gameObject.SetActive(!uiDebugger.gameObject.activeSelf);
    }

    public void PlayDoorUnlockedSound()
    {
        audioSource.PlayOneShot(doorUnlockedSound);
    }
}
