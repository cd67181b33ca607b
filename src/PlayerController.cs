/*
 * Runs the player's frame loop as a scene-wide singleton. Awake claims main, and Start spawns any
 * missing core managers from Resources, applies settings and rain, then plays a spawn pixelation
 * fade. Update handles pause input, micro-missile charging, the weapon wheel, zoom and the
 * automap, then passes control to PlayerMove and PlayerLook. FixedUpdate ticks the cooldowns, rain
 * and idle checks and swim-camera changes. Camera shake, undocking and FOV share cameraUndocked,
 * currentZoom and forceResetFov, so docking must set forceResetFov before SetFOV takes hold again.
 * Other objects reach the public hit-response, augment, marker and post-process methods through
 * main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering;


public class PlayerController : MonoBehaviour {
    /// <summary>
    /// Only the first instance to wake is stored here. Many methods reach sibling components
    /// through main rather than this, so the two must be the same object.
    /// </summary>
    public static PlayerController main;

    /// <summary>
    /// AddObjectiveMarker keeps entries unique by reference, but code that adds to this public list
    /// directly skips that check.
    /// </summary>
    public List<ObjectiveMarker> currentObjectiveMarker = new List<ObjectiveMarker>();

    /// <summary>
    /// Set by other code. PlayerIsHardlocked treats this, an active cinematic or an undocked camera
    /// as a hard lock, and Start leaves the cursor alone when it is already true.
    /// </summary>
    public bool isHardlocked;
    public bool uiLocked;
    public bool e1m8_trainSectionEnded;
    public bool isFlying;
    public Interactive usingInteractive;

    /// <summary>
    /// Assigned to Time.timeScale in TimedRestart just before the main menu scene loads.
    /// </summary>
    public float timescaleOverride = 1f;
    public int damageMultiplier = 1;

    // FX POST PROCESSING!

    public AudioMixerSnapshot audioMixerSnapshotBase;
    public AudioMixerSnapshot audioMixerSnapshotPaused;

    bool rainIsValid = true;

    [HideInInspector]
    public bool fxIsCorrupted;

    // END OF FX PP

    public UIC_Window aaaaaa_restartPrompt;
    /// <summary>
    /// Shown by GotoMainMenu as aaaaaa_restartPrompt closes, and it stays up through TimedRestart's
    /// wait.
    /// </summary>
    public UIC_Window aaaaaa_restartLoading;
    public Transform cameraTransform;
    public Camera mainCamera;
    public Camera weaponCamera;
    /// <summary>
    /// Follows the other player cameras. The automap disables it with them, and SetFOV gives it the
    /// weapon FOV plus 5.
    /// </summary>
    public Camera chainsawLegsCamera;                        // NEW! Legs camera
    public PlayerVehicle currentVehicle;
    public Transform grappleStartPoint;

    public CinematicController usingCinematic;

    public PlayerLook playerLookComponent;
    public PlayerMove playerMoveComponent;
    public Vitals vitalsComponent;
    public PlayerPowerup playerPowerupComponent;
    public PlayerHeroTime playerHeroTimeComponent;
    public HudWeaponManager weaponManager;
    public AudioClip zhenPukeSound;
    public Inventory inventory;

    public bool cheatUnlimitedAmmo;
    public bool cheatUnlockedAllSecondaryFiringModes;

    public AudioMixer mainMixer;

    public AudioMixerSnapshot audioMixerStartSnapshot;
    public AudioMixerSnapshot audioMixerSnapshotMain;
    public AudioMixerSnapshot audioMixerSnapshotDead;

    [HideInInspector]
    public bool ignoreTriggers;

    public bool overdriveActive;
    public LayerMask layerMaskTracers;

    [HideInInspector]
    public int currentSkill;

    public Canvas pauseCanvas;
    public Canvas baseCanvas;

    public RainCamera rainCamera;

    public GameObject[] rainFxPrefabs;
    public RainWorldPostProcess rainWorldPostProcess;

    public bool automapActive;
    /// <summary>
    /// Parented to the player while the automap is closed and detached while it is open, so it
    /// stays put instead of following player movement.
    /// </summary>
    public GameObject automapCamera;
    public Transform automapAvatar;

    public AudioClip soundAutomapActivation;

    public bool debugQuickMicroMissiles;
    public bool debugLock;

    // More
    [HideInInspector]
    float microMissileReloadTime = 0.02f;
    /// <summary>
    /// Seconds without input before a weapon fidget. After each fidget it is re-rolled to a value
    /// between 6 and 8.
    /// </summary>
    float idleTimeToNextWeaponFidget = 6f;

    [HideInInspector]
    public bool usingWeaponWheel;

    [HideInInspector]
    public bool microMissileActive;

    [HideInInspector]
    public bool microMissilesReady;

    /// <summary>
    /// Charge from 0 to 1. It can overshoot 1 by one frame's increment, which is why readiness is
    /// tested with &gt;= 1.
    /// </summary>
    [HideInInspector]
    public float microMissileLoadAmount;

    bool screenshotPause;
    float screenshotPauseSpeed;

    public bool gamePaused;
    /// <summary>
    /// Swim state from the previous FixedUpdate, so the enter and exit camera calls fire once per
    /// transition, not every step.
    /// </summary>
    bool cameraIsInSwimVolumeLast;

    float fireTrailCooldown;

    float idleTime;

    public ParticleSystem[] fxRainOnCamera;

    [HideInInspector]
    public bool isInShop;

    bool isInRain;
    /// <summary>
    /// While false, CheckInRain applies the current rain state even if isInRain already matches it.
    /// SetPosition clears it after a teleport.
    /// </summary>
    bool firstCheck;

    Vector3 shakeTarget;
    /// <summary>
    /// Largest random angle per axis that ShakeCameraMotion aims for. cameraShakeTime counts down
    /// before this starts to decay.
    /// </summary>
    float cameraShake;
    float cameraShakeTime;

    /// <summary>
    /// Degrees added to every camera's base FOV. currentZoom eases toward it in ManageZoom.
    /// </summary>
    public float zoomTarget;

    float currentZoom;

    /// <summary>
    /// Makes the next UpdateFOV reapply SetFOV even when currentZoom equals lastZoom. Docking sets
    /// it so the settings FOV replaces whatever FOV the camera had while undocked.
    /// </summary>
    bool forceResetFov;
    float lastZoom;

    public bool cameraUndocked;
    public Transform cameraParent;

    public GameObject endLevelDisplay;

    public float viewPixelationMultiplier;

    public bool automapRevealed;

    /// <summary>
    /// Number of CameraInSwimVolume(true) calls this frame. LateUpdate turns a nonzero count into
    /// cameraIsInSwimVolume and resets the count.
    /// </summary>
    [HideInInspector]
    public int cameraInSwimVolume;

    /// <summary>
    /// Latched true by LateUpdate and cleared in FixedUpdate after the enter/exit check. Volumes
    /// must therefore report again each frame to keep it set. The clearing is skipped while the
    /// player is hardlocked or debugLock is on.
    /// </summary>
    [HideInInspector]
    public bool cameraIsInSwimVolume;

    /// <summary>
    /// Five slots, each holding a cooldown in seconds. BulletImpactSound claims a free slot for 0.2
    /// s, which allows at most five impact sounds in any 0.2 s window.
    /// </summary>
    public float[] audioImpactBuffer = new float[5];

    public AudioClip tripleDamageSound;

    public AudioClip targetHitSound;
    public AudioClip targetKillSound;
    public AudioClip targetWeakPointSound;

    public AudioSource audioSourceKillConfirm;

    /// <summary>
    /// Each of these is set to 0.04 s when its response fires and counts down in FixedUpdate, so
    /// each kind plays at most once per 0.04 s.
    /// </summary>
    float hitResponseKillCooldown;
    float hitResponseHeadshotCooldown;
    float hitResponseCooldown;

    public AudioClip headshotSound;

    public GameObject trailerModeCamera;

    bool noclip;

    /// <summary>
    /// Seconds left until the next tick of iMustKill chip damage.
    /// </summary>
    float TechChip_iMustKill_cooldown;

    [HideInInspector]
    public bool heroTimeIsActive;

    public AudioClip augmentEffect_soundArmor;
    public Sprite augmentEffect_spriteArmorIndicator;
    public AudioClip augmentEffect_soundHealth;
    public Sprite augmentEffect_spriteHealthIndicator;

    public AudioClip soundIsCorrupted;

    public PostProcessVolume postProcessVolume1;
    public PostProcessVolume postProcessVolume2;

    public GameObject photomodeHelper;

    public GameObject[] cassetteDeathButtons;

    /// <summary>
    /// Any one of these conditions blocks normal play. Update then handles only pausing while in a
    /// vehicle, and FixedUpdate skips movement, look and swim-camera changes.
    /// </summary>
    public bool PlayerIsHardlocked() {

        if (isHardlocked) return true;
        if (usingCinematic != null) return true;
        if (cameraUndocked) return true;

        return false;
    }

    /// <summary>
    /// Clears checkpoints and ends the music, then swaps the restart prompt for the loading window.
    /// The actual scene load happens later in TimedRestart.
    /// </summary>
    public void GotoMainMenu() {

        // Fix player hp starting at e1m1
        if (CheckpointController.main != null) {
            CheckpointController.main.ClearCheckpoints();
        }

        // Stop music ASAP
        if (MusicController.main != null) {
            MusicController.main.EndSectionNoAmbience();
        }

        aaaaaa_restartPrompt.DeactivateMenu();
        aaaaaa_restartLoading.ActivateMenu();
        // TimedRestart waits with WaitForSecondsRealtime, so its 1.5 s delay still passes when
        // Time.timeScale is 0.
        StartCoroutine(TimedRestart());
    }

    // Timed delay so when you die it doesn't immediatly go back to main menu
    IEnumerator TimedRestart() {
        // Show loading screen for at least N seconds
        yield return new WaitForSecondsRealtime(1.5f);

        // Load main menu
        Time.timeScale = timescaleOverride;
        yield return null;

        // Loads by build index, so the main menu must stay at index 1 in the build settings.
        SceneManager.LoadScene(1);   // MAIN MENU
    }
    #region Initialization
    /// <summary>
    /// A later instance leaves main unchanged. UserPersistentData is spawned here, a step before
    /// the managers in Start, because Start reads it through LoadFromPersistentData.
    /// </summary>
    void Awake() {
        if (main == null) {
            main = this;
        }
        CheckUserPersisetentData();

    }

    // v1.4.0.130 added necessary activations to debrief/start next map
    public void ActivateCanvas() {
        baseCanvas.gameObject.SetActive(true);
    }
    public void RevertAudioSnapshot() {
        audioMixerSnapshotMain.TransitionTo(0.2f);
    }
    public void UpdateAudioVolumes() {
    }

    /// <summary>
    /// Like the Check helpers below, this instantiates a core prefab from Resources at the world
    /// origin only when its static instance is still null.
    /// </summary>
    void CheckUserPersisetentData() {
        if (UserPersistentData.upd != null) return;
        Instantiate(Resources.Load("UserPersistentData", typeof(Transform)), Vector3.zero, Quaternion.identity);
    }

    void CheckPoolManager(){
        if (PoolManager.main != null) return;
        Instantiate(Resources.Load("Core/PoolManager", typeof(Transform)), Vector3.zero, Quaternion.identity);
    }

    void CheckMusicController(){
        if (MusicController.main != null) return;
        Instantiate(Resources.Load("Core/MusicController", typeof(Transform)), Vector3.zero, Quaternion.identity);
    }

    void CheckAiMaster(){
        if (AiMaster.main != null) return;
        Instantiate(Resources.Load("Core/AiMaster", typeof(Transform)), Vector3.zero, Quaternion.identity);
    }

    void CheckUserGlobals() {
        if (GameSettings.main != null) return;
        Instantiate(Resources.Load("Core/UserGlobals", typeof(Transform)), Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Without a LevelInstance it logs an error and changes nothing. With rain off, the rain
    /// camera, post process, world prefabs and on-camera particles are all disabled. With rain on,
    /// all of them but the particles are enabled, and the particles only when the on-screen rain
    /// setting allows. CheckInRain later starts or stops those particles.
    /// </summary>
    void CheckUseRain() {
        if (LevelInstance.main == null) {
            Debug.LogError("Warning: Cannot find LevelInstance in PlayerController to check if rain should be on or off");
            return;
        }


        if (!LevelInstance.main.levelHasRain) {
            rainIsValid = false;
            rainCamera.enabled = false;
            rainWorldPostProcess.enabled = false;

            foreach (GameObject g in rainFxPrefabs) {
                g.SetActive(false);
            }

            foreach (ParticleSystem p in fxRainOnCamera) {
                p.gameObject.SetActive(false);
            }

        } else if (LevelInstance.main.levelHasRain) {
            rainIsValid = true;
            rainCamera.enabled = true;
            rainWorldPostProcess.enabled = true;

            foreach (GameObject g in rainFxPrefabs) {
                g.SetActive(true);
            }

            // On-camera particles stay inactive when the player has turned off on-screen rain,
            // even in a rainy level.
            if (GameSettings.main.GetRainOnScreen()) {
                foreach (ParticleSystem p in fxRainOnCamera) {
                    p.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sets the level flag, then reapplies it. Unlike CheckUseRain, these two need
    /// LevelInstance.main to exist.
    /// </summary>
    public void ActivateLevelRain() {
        LevelInstance.main.levelHasRain = true;
        CheckUseRain();
    }
    public void DisableLevelRain() {
        LevelInstance.main.levelHasRain = false;
        CheckUseRain();
    }

    // v1.4.0.226 changed SaveToUserPersistentData to LoadFromPersistentData for logic cleanliness
    void Start() {
        // Persistent-data displays come before the manager checks, and SetFOV, CheckUseRain and
        // ApplySettings come after CheckUserGlobals, because they read GameSettings.main.
        currentSkill = GameSkill.currentSkill;
        LoadFromPersistentData();

        CheckPoolManager();
        CheckMusicController();
        CheckAiMaster();
        CheckUserGlobals();

        SetFOV();
        UpdateAudioVolumes();

        CheckUseRain();

        ApplySettings();

        if (audioMixerStartSnapshot != null) {
            audioMixerStartSnapshot.TransitionTo(0.2f);
        }

        // Starting hardlocked, as during a cinematic, leaves the cursor state unchanged.
        if (!isHardlocked) {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        // Starts the pixelation ramp from -0.5 up to 1.
        StartCoroutine(SpawnTransition());
    }
    #endregion Initialization
    #region Automap
    /// <summary>
    /// Swaps the HUD roots and turns off the three player cameras while the automap camera is on.
    /// On opening, the camera is placed 5000 units above the player, its animation restarts, and
    /// then it is detached, so it holds that world position. Closing re-parents it to the player.
    /// </summary>
    public void ToggleAutomap() {
        automapActive = !automapActive;

        // Toggle base UI
        if (automapActive) {
            UiController.main.baseObject.SetActive(false);
            UiController.main.automapObject.SetActive(true);
        } else {
            UiController.main.baseObject.SetActive(true);
            UiController.main.automapObject.SetActive(false);
        }


        automapCamera.SetActive(automapActive);
        weaponCamera.enabled = !automapActive;
        // Reaches the main view camera through cameraTransform rather than the mainCamera field.
        cameraTransform.GetComponent<Camera>().enabled = !automapActive;
        chainsawLegsCamera.enabled = !automapActive;                                // NEW!!! Chainsaw Legs

        if (automapActive) {
            UiController.main.audioSource.PlayOneShot(soundAutomapActivation);
            automapCamera.transform.localPosition = new Vector3(0, 5000, 0);
            automapCamera.GetComponent<AutomapCamera>().animateTime = 0;
            automapCamera.transform.parent = null;
        } else {
            automapCamera.transform.parent = this.transform;
        }
    }
    #endregion Automap
    #region Pause
    /// <summary>
    /// Only a pause counts as busy. Update stops before the automap, movement and look, and the
    /// iMustKill chip stops ticking.
    /// </summary>
    public bool IsBusy() {
        if (gamePaused) return true;
        return false;
    }
    public void Unpause() {
        // Switches instantly, matching the instant change to the paused snapshot when Update
        // pauses.
        audioMixerSnapshotBase.TransitionTo(0f);
        gamePaused = false;
        UiController.main.ResumeGame();
    }
    #endregion Pause
    #region Zoom
    void ManageZoom() {
        // Each frame closes 16*deltaTime of the remaining gap. At 60 fps that is about 27%, so
        // going from 0 toward -20 reaches about -14.2 after four frames. Below 16 fps Lerp clamps
        // and the zoom jumps straight to the target.
        currentZoom = Mathf.Lerp(currentZoom, zoomTarget, 16*Time.deltaTime);
        UpdateFOV();
    }
    
    #endregion
    #region Update
    void EnterSlomo() {
    }

    void ExitSlomo() {
    }

    /// <summary>
    /// Reads the first left-arm augment level and reports it to the HUD on every call, which
    /// happens each Update while the load is below 1. The debug flag unlocks it too.
    /// </summary>
    public bool MicroMissilesUnlocked() {
        bool mmUnlocked = UserPersistentData.upd.upd_core.upd_augments_leftArm[0] > 0;
        UiController.main.CheckMicroMissiles(mmUnlocked);

        if (mmUnlocked || debugQuickMicroMissiles) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shake runs first, so it still plays during hard locks and pauses.
    /// </summary>
    void Update() {

        ShakeCameraMotion();

        // While hardlocked, only pausing from inside a vehicle is possible, and nothing else in
        // Update runs.
        if (PlayerIsHardlocked()) {
            if (main.currentVehicle != null) {
                if (InputController.main.GetEscape() && !usingWeaponWheel && vitalsComponent.IsAlive() && !isInShop) {
                    Debug.Log("Pause game called");
                    audioMixerSnapshotPaused.TransitionTo(0f);
                    UiController.main.PauseGame();
                    gamePaused = true;
                }
            }

            return;
        }

        if (InputController.main.GetEscape() && !usingWeaponWheel && vitalsComponent.IsAlive() && !isInShop) {
            Debug.Log("Pause game called");
            audioMixerSnapshotPaused.TransitionTo(0f);
            UiController.main.PauseGame();
            gamePaused = true;
        }

        // debugLock frees the cursor and stops the rest of Update, including movement and look.
        if (debugLock) {
            if (Cursor.lockState == CursorLockMode.Locked) {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }

            return;
        }

        if (microMissileLoadAmount < 1 && MicroMissilesUnlocked()) {
            float reloadTime = microMissileReloadTime;
            // The augment multiplies the rate by 1.7, so 0.02 becomes 0.034 per second.
            if (PlayerAugmentController.main.AugmentActive("micromissiles_fasterloadtime")) reloadTime *= 1.7f;

            microMissileLoadAmount += Time.deltaTime * reloadTime;
            // Adds 20 per second on top, filling an empty load in about 0.05 s.
            if (debugQuickMicroMissiles) microMissileLoadAmount += Time.deltaTime * 20;

            UiController.main.uiMicroMissileLoad.fillAmount = microMissileLoadAmount;
        } else if (microMissileLoadAmount >= 1) {
            // This class never clears microMissilesReady, so the flash fires once until other code
            // resets the flag.
            if (!microMissilesReady) {
                microMissilesReady = true;
                UiController.main.FlashMicroMissle();
            }
        }

        // v1.4.0.193 removed need for grounded state
        if ((InputController.main.GetMicroMissile())
            && !microMissileActive && microMissileLoadAmount >= 1
            && !automapActive) {
            // Holding the button with a full load equips the launcher once. The load is not spent
            // here, and releasing the button calls Complete on the launcher's hand.
            microMissileActive = true;
            main.weaponManager.EquipWeapon(Inventory.WeaponType.MicroMissileLauncher);
        } else if (microMissileActive && !InputController.main.GetMicroMissile()) {
            microMissileActive = false;
            main.weaponManager.microMissileLauncher.GetComponent<HudWeaponHandMissile>().Complete();
        }

        // The wheel opens only when the StockpilePlus chip is off, outside shops and pause,
        // without the launcher equipped and while not climbing. It closes on release whatever
        // those conditions are.
        if (InputController.main.GetWeaponWheel() && !UserPersistentData.upd.TechChip_IsActive((int)TechChip.ChipName.StockpilePlus) && !isInShop && !gamePaused && !usingWeaponWheel
            && weaponManager.currentWeaponType != Inventory.WeaponType.MicroMissileLauncher
            && playerMoveComponent.currentClimbable == null) {
            usingWeaponWheel = true;
            UiController.main.uiWeaponWheel.StartUsing();
        } else if (usingWeaponWheel && !InputController.main.GetWeaponWheel()) {
            usingWeaponWheel = false;
            UiController.main.uiWeaponWheel.StopUsing();
        }

        ManageZoom();

        // v1.4.0.193 updated to let player look around during dead state
        if (!vitalsComponent.IsAlive()) {
            // Lets the dead player keep looking around before the early return below.
            playerMoveComponent.UpdatePlayerMoveDead();
        }

        // A dead or paused player skips everything below: the automap toggle, movement and look.
        if (!vitalsComponent.IsAlive() || IsBusy()) return;

        if (InputController.main.GetAutomap()) ToggleAutomap();

        playerMoveComponent.UpdatePlayerMove();

        // Look is frozen while the weapon wheel is open.
        if (!usingWeaponWheel) {
            playerLookComponent.UpdatePlayerLook();
        }
    }

    /// <summary>
    /// Called from FixedUpdate, so idleTime gathers fixed-step time. Any listed input resets it.
    /// The timer also resets when no weapon is equipped to fidget.
    /// </summary>
    void CheckIdleTime() {
        idleTime += Time.deltaTime;
        if (InputController.main.GetInputHorizontalAxis() != 0) idleTime = 0.0f;
        if (InputController.main.GetInputVerticalAxis() != 0) idleTime = 0.0f;
        if (InputController.main.GetInputJump()) idleTime = 0.0f;
        if (InputController.main.GetInputCrouch()) idleTime = 0.0f;
        if (InputController.main.GetAltFireHeld()) idleTime = 0.0f;
        if (InputController.main.GetInputJumpHeld()) idleTime = 0.0f;
        if (InputController.main.GetPrimaryFire()) idleTime = 0.0f;

        if (idleTime > idleTimeToNextWeaponFidget) {
            idleTime = 0.0f;
            idleTimeToNextWeaponFidget = Random.Range(6f, 8f);
            // Let's play a fidget animation here!

            // NOTE: rolled this back so sort layer stil works on weapon
            if (weaponManager.currentWeapon) {
                weaponManager.currentWeapon.PlayFidgetAnimation();
            }
        }
    }
    public bool IsInRain() {
        return isInRain;
    }

    void CheckInRain() {
        // Casts a line from half a unit above the player's position to 500 units up. Any hit, such
        // as a roof, or being in a vehicle counts as sheltered.
        if (Physics.Linecast(this.transform.position + new Vector3(0, .5f, 0), this.transform.position + new Vector3(0, 500, 0)) || main.currentVehicle != null) {
            // Particles are stopped or started only when the state changes, or once after
            // firstCheck is cleared.
            if (isInRain || !firstCheck) {
                foreach (ParticleSystem part in fxRainOnCamera) {
                    part.Stop();
                }
                isInRain = false;
                firstCheck = true;
            }

        } else {
            if (!isInRain || !firstCheck) {
                // isInRain becomes true even when the on-screen rain setting keeps the particles
                // from playing.
                isInRain = true;
                firstCheck = true;

                if (GameSettings.main.GetRainOnScreen()) {
                    foreach (ParticleSystem part in fxRainOnCamera) {
                        part.Play();
                    }
                }
            }

        }
    }

    void FixedUpdate() {
        // v1.4.0.203 changed from boolean to float.  This allows us to
        // 'set and forget' hit responses, rather than do things in
        // update which might never happen.  Added cooldowns to
        // tone down audio.
        if (hitResponseKillCooldown > 0) hitResponseKillCooldown -= Time.deltaTime;
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. The cooldowns, chip
        // damage, rain, idle and counter updates run even while the player is hardlocked.
        if (hitResponseHeadshotCooldown > 0) hitResponseHeadshotCooldown -= Time.deltaTime;
        if (hitResponseCooldown > 0) hitResponseCooldown -= Time.deltaTime;

        TechChip_iMustKill();

        CheckInRain();
        CheckIdleTime();

        UiController.main.UpdateCounters();

        // Reduce the audio impact buffers
        ReduceAudioImpactBuffer();

        if (PlayerIsHardlocked()) return;
        if (debugLock) return;


        // Edge detection turns the per-step flag into single enter and exit calls on the look
        // component.
        if (cameraIsInSwimVolume && !cameraIsInSwimVolumeLast) {
            cameraIsInSwimVolumeLast = true;
            playerLookComponent.EnterSwimVolumeCamera();
        } else if (!cameraIsInSwimVolume && cameraIsInSwimVolumeLast) {
            cameraIsInSwimVolumeLast = false;
            playerLookComponent.ExitSwimVolumeCamera();
        }

        // Cleared every step. LateUpdate sets it again whenever a swim volume reported the camera
        // this frame.
        cameraIsInSwimVolume = false;


        // The dead player gets no physics-step movement or look.
        if (!vitalsComponent.IsAlive()) return;

        playerMoveComponent.FixedUpdatePlayerMove();
        playerLookComponent.FixedUpdatePlayerLook();
    }
    #endregion Update
    #region Camera Movement
    public void ResetCameraShake() {
        cameraShake = 0;
        cameraShakeTime = 0;
    }

    /// <summary>
    /// Overwrites any running shake rather than adding to it. The amount is doubled and the time
    /// halved, so CameraShake(3, 1) aims up to ±6 degrees for 0.5 s, then decays at 16 per second
    /// to 0 in a further 0.375 s. It is ignored when screen shake is off or powerupSpreadReduction
    /// is active.
    /// </summary>
    public void CameraShake(float shakeAmount, float shakeTime) {

        if (!GameSettings.main.GetScreenShake()) return;
        if (main.playerPowerupComponent.powerupSpreadReduction) return;

        cameraShake = shakeAmount * 2;
        cameraShakeTime = shakeTime / 2;
    }

    /// <summary>
    /// Picks a fresh random target every frame and eases the camera's local angles toward it at
    /// 15*deltaTime. With cameraShake at 0, the camera settles back to zero local rotation. It is
    /// skipped while undocked so it does not disturb the free camera.
    /// </summary>
    void ShakeCameraMotion() {

        if (cameraUndocked) return;

        if (cameraShakeTime <= 0) {
            if (cameraShake > 0) {
                cameraShake -= 16f * Time.deltaTime;
            }
            if (cameraShake < 0) {
                cameraShake = 0;
            }
        } else {
            cameraShakeTime -= Time.deltaTime;
        }

        shakeTarget = new Vector3(Random.Range(-cameraShake, cameraShake), Random.Range(-cameraShake, cameraShake), Random.Range(-cameraShake, cameraShake));
        cameraTransform.localEulerAngles = new Vector3(
            Mathf.LerpAngle(cameraTransform.localEulerAngles.x, shakeTarget.x, 15 * Time.deltaTime),
            Mathf.LerpAngle(cameraTransform.localEulerAngles.y, shakeTarget.y, 15 * Time.deltaTime),
            Mathf.LerpAngle(cameraTransform.localEulerAngles.z, shakeTarget.z, 15 * Time.deltaTime)
            );

    }

    /// <summary>
    /// Adds currentZoom to each camera's settings FOV. Does nothing while undocked, and UpdateFOV
    /// still records lastZoom then, so docking relies on forceResetFov to reapply.
    /// </summary>
    public void SetFOV() {
        if (cameraUndocked) return;

        mainCamera.fieldOfView = GameSettings.main.MainFov() + currentZoom;
        weaponCamera.fieldOfView = GameSettings.main.WeaponFov() + currentZoom;
        chainsawLegsCamera.fieldOfView = GameSettings.main.WeaponFov() + 5 + currentZoom;               // NEW!!! Chainsaw Legs

    }

    void UpdateFOV() {

        if (currentZoom == lastZoom && !forceResetFov) return;

        forceResetFov = false;
        lastZoom = currentZoom;
        SetFOV();
    }

    /// <summary>
    /// Detaches the camera so other code can move it freely, and locks movement and look.
    /// PlayerIsHardlocked now returns true.
    /// </summary>
    public void UndockCamera() {
        cameraUndocked = true;

        if (cameraTransform.parent != null) {
            cameraTransform.parent = null;
        }

        main.playerMoveComponent.LockPlayer();
        main.playerLookComponent.LockPlayer();
    }

    // v1.4.0.259 note: post mortem revealed the shader takes a single
    // frame to fully update.  if you change parents and use them on the 
    // next frame, the shader is still doing its update before the FOV is
    // changed back.  This is a workaround to get things looking ok.
    // The downside is it's a pretty noticeable camera frame pop.
    public void RestoreCameraDockNoLerp() {
        cameraUndocked = false;

        cameraTransform.parent = null;

        // Aligns the player's body yaw to the look component's rotX before the camera is
        // reattached.
        main.transform.eulerAngles = new Vector3(0, playerLookComponent.rotX, 0);

        forceResetFov = true;
        cameraTransform.parent = cameraParent.transform;
        cameraTransform.localPosition = Vector3.zero;
        cameraTransform.localEulerAngles = new Vector3(0, 0, 0);

        main.playerLookComponent.FreePlayer();
        main.playerMoveComponent.FreePlayer();
    }

    /// <summary>
    /// Works like RestoreCameraDockNoLerp but glides the camera home over 0.2 s first.
    /// cameraUndocked clears at once, while movement and look stay locked until LerpCameraBack
    /// ends.
    /// </summary>
    public void RestoreCameraDock() {
        cameraUndocked = false;

        cameraTransform.parent = null;

        main.transform.eulerAngles = new Vector3(0, playerLookComponent.rotX, 0);

        StartCoroutine(LerpCameraBack());
    }

    /// <summary>
    /// The camera has no parent here, so localPosition is a world position and the lerp toward
    /// cameraParent.position works in world space. The target position is captured once, but the
    /// target rotation is read live each frame. t steps by deltaTime/0.2, which is about 12 frames
    /// at 60 fps, and the snap after the loop lands exactly on the parent.
    /// </summary>
    IEnumerator LerpCameraBack() {
        Vector3 start = cameraTransform.position;
        Vector3 end = cameraParent.position;

        Vector3 startRot = cameraTransform.eulerAngles;

        float startFov = cameraTransform.GetComponent<Camera>().fieldOfView;

        for (float t = 0f; t < 1f; t += Time.deltaTime / 0.2f) {
            // Eases toward MainFov without currentZoom. The forced reset after the loop adds the
            // zoom back.
            cameraTransform.GetComponent<Camera>().fieldOfView = Mathf.Lerp(startFov, GameSettings.main.MainFov(), t);
            cameraTransform.localPosition = Vector3.Lerp(start, end, t);

            cameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(startRot.x, cameraParent.eulerAngles.x, t),
                Mathf.LerpAngle(startRot.y, cameraParent.eulerAngles.y, t),
                Mathf.LerpAngle(startRot.z, cameraParent.eulerAngles.z, t));
            yield return null;
        }

        forceResetFov = true;
        cameraTransform.parent = cameraParent.transform;
        cameraTransform.localPosition = Vector3.zero;
        cameraTransform.localEulerAngles = new Vector3(0, 0, 0);

        main.playerLookComponent.FreePlayer();
        main.playerMoveComponent.FreePlayer();
    }
    #endregion Camera

    /// <summary>
    /// Stops the music, locks the player, hides the weapons and HUD, shows endLevelDisplay and
    /// frees the cursor for its menu.
    /// </summary>
    public void PlayerHasEndedLevel(bool isSecret) {
        MusicController.main.StopMusic();

        playerMoveComponent.LockPlayer();
        playerLookComponent.LockPlayer();

        main.weaponManager.HideAllWeapons();

        UiController.main.baseObject.SetActive(false);
        endLevelDisplay.SetActive(true);

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void DeathTransition() {
        StartCoroutine(ExitLevelTransition());
    }

    /// <summary>
    /// Lowers viewPixelationMultiplier from 1 over about 1 s of scaled time. The value is not
    /// clamped, so the last frame can leave it just below 0.
    /// </summary>
    IEnumerator ExitLevelTransition() {
        float t = 1f;
        while (t > 0f) {
            t -= Time.deltaTime;
            viewPixelationMultiplier = t;
            yield return null;
        }
    }

    public void RevertTransition() {
        StartCoroutine(SpawnTransition());
    }

    /// <summary>
    /// Holds at -0.5 for 0.1 s, then rises 2.5 per second, reaching 1 after 0.6 s, and ends clamped
    /// to exactly 1. Start and RevertTransition both run it.
    /// </summary>
    IEnumerator SpawnTransition() {
        float t = -0.5f;
        viewPixelationMultiplier = -0.5f;

        yield return new WaitForSeconds(.1f);

        while (t < 1f) {
            t += Time.deltaTime / 0.4f;
            viewPixelationMultiplier = t;
            yield return null;
        }

        viewPixelationMultiplier = 1;
    }

    public void RevealAutomapLevel() {
        automapRevealed = true;
    }

    #region Audio
    // v1.4.0.258 added this to nip a specific bug in the bud
    public void CameraInSwimVolume(bool setTo) {
        // Only true calls count. A false call does nothing, and the exit comes from the per-step
        // clearing in FixedUpdate instead.
        if (setTo) cameraInSwimVolume++;
    }

    void LateUpdate() {
        // Runs after the frame's volume reports, turning their count into the flag that
        // FixedUpdate reads.
        if (cameraInSwimVolume > 0) {
            cameraInSwimVolume = 0;

            if (!cameraIsInSwimVolume) cameraIsInSwimVolume = true;
        }
    }

    /// <summary>
    /// Called from FixedUpdate, so each slot drains by the fixed timestep per step.
    /// </summary>
    void ReduceAudioImpactBuffer() {
        for (int i = 0; i < audioImpactBuffer.Length; i++) {
            if (audioImpactBuffer[i] > 0f) {
                audioImpactBuffer[i] -= Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Returns true when the caller may play an impact sound, claiming the first free slot. It
    /// returns false when all five slots are still cooling down.
    /// </summary>
    public bool BulletImpactSound() {
        for (int i = 0; i < audioImpactBuffer.Length; i++) {
            if (audioImpactBuffer[i] <= 0f) {
                audioImpactBuffer[i] = 0.2f;
                return true;
            }
        }
        return false;
    }
    #endregion Audio

    /// <summary>
    /// Turns on the HUD display for each first-level augment the player owns. Nothing is turned off
    /// here.
    /// </summary>
    void LoadFromPersistentData() {
        if (UserPersistentData.upd == null) return;

        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.LeftArm, 0) > 0) // Micromissiles
            UiController.main.ActivateMicroMissileDisplay();

        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.Cortex, 0) > 0) // Hero Time
            UiController.main.ActivateHeroTimeDisplay();

        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightArm, 0) > 0) // Grapple Hook
            UiController.main.ActivateGrappleHookDisplay();
    }

    public void HitResponseTripleDamage() {

        UiController.main.audioSource.PlayOneShot(tripleDamageSound);

    }

    // used on strungwire tower.  For 3e9m1 when you destroy the two piping
    // sections that flanked the entrance
    public void HitResponseWeakPointDestroyed() {
        if (targetWeakPointSound) {
            UiController.main.audioSource.PlayOneShot(targetWeakPointSound);
        }
    }

    public void HitResponse() {

        // The cooldown starts before the settings check, so disabled hit feedback still takes its
        // slot.
        if (hitResponseCooldown > 0) return;
        hitResponseCooldown = .04f;

        if (targetHitSound && GameSettings.main.AudioFeedbackHit())
            UiController.main.audioSource.PlayOneShot(targetHitSound, 1.0f);
    }

    public void HitResponseKill() {

        if (hitResponseKillCooldown > 0) return;
        hitResponseKillCooldown = .04f;

        if (!GameSettings.main.AudioFeedbackKill()) return;

        // Restarts this dedicated source instead of layering a one-shot, so rapid kills cut each
        // other off.
        audioSourceKillConfirm.Play();
    }

    public void HitResponseHeadshot() {

        if (hitResponseHeadshotCooldown > 0) return;
        hitResponseHeadshotCooldown = .04f;

        if (!GameSettings.main.AudioFeedbackHeadshot()) return;


        UiController.main.audioSource.PlayOneShot(headshotSound, 1f);
    }

    /// <summary>
    /// The CharacterController is disabled around the move, because an enabled one can override a
    /// direct change to transform.position. Clearing firstCheck makes CheckInRain re-evaluate rain
    /// at the new spot.
    /// </summary>
    public void SetPosition(Vector3 pos, float rotX, bool resetMovement) {

        firstCheck = false;

        playerMoveComponent.control.enabled = false;

        transform.position = pos;
        playerLookComponent.SetRotX(rotX);

        playerMoveComponent.control.enabled = true;

        if (resetMovement) playerMoveComponent.ResetAll();
    }

    public void ToggleNoClip() {
        // Flips the flag, then applies the matching collider centres.
        noclip = !noclip;

        if (noclip) {
            SetNoClipOn();
        } else {
            SetNoClipOff();
        }
    }

    public void SetNoClipOn() {

        // Moves both collider centres a million units up, far from the player's body. SetNoClipOff
        // puts them back at zero.
        GetComponent<CapsuleCollider>().center = new Vector3(0, 1000000, 00);
        GetComponent<CharacterController>().center = new Vector3(0, 1000000, 0);

    }

    public void SetNoClipOff() {

        GetComponent<CapsuleCollider>().center = new Vector3(0, 0, 00);
        GetComponent<CharacterController>().center = new Vector3(0, 0, 0);

    }

    // iMustKill [Sentry] - 3 damage per second
    public void TechChip_iMustKill() {
        // Called every FixedUpdate. With the chip active and the game not paused, it deals 3
        // damage at once, then waits 1 s, for 3 damage per second. The countdown pauses with the
        // game.
        if (!UserPersistentData.upd.TechChip_IsActive((int)TechChip.ChipName.IMustKill)) return;
        if (IsBusy()) return;

        if (TechChip_iMustKill_cooldown > 0) {
            TechChip_iMustKill_cooldown -= Time.deltaTime;
            return;
        }

        TechChip_iMustKill_cooldown = 1;
        vitalsComponent.TakeDamage_TechChip_iMustKill(3, 0, transform);
    }

    public void UpdateAugments() {
    }

    /// <summary>
    /// Adds 6 armor with a sound. Its indicator sits 20 units below the crosshair, and the health
    /// one 40 below, so the two do not overlap.
    /// </summary>
    public void AugmentEffect_GrantArmor() {
        UiController.main.audioSource.PlayOneShot(augmentEffect_soundArmor);
        vitalsComponent.GiveArmor(6, true);
        UiController.main.uiCrosshair.SpawnTemporaryIndicator(augmentEffect_spriteArmorIndicator, new Vector3(0, -20, 0));
    }

    public void AugmentEffect_GrantHealth() {
        UiController.main.audioSource.PlayOneShot(augmentEffect_soundHealth);
        vitalsComponent.GiveHealth(6, true);
        UiController.main.uiCrosshair.SpawnTemporaryIndicator(augmentEffect_spriteHealthIndicator, new Vector3(0, -40, 0));
    }

    public void SetCorrupted() {
        // The sound plays on every call, even when the player is already corrupted.
        UiController.main.audioSource.PlayOneShot(soundIsCorrupted);
        fxIsCorrupted = true;
    }

    public void FixCorruption() {
        fxIsCorrupted = false;
    }

    #region Objective Marker Management
    /// <summary>
    /// Compares by reference, so adding the same marker twice leaves one entry.
    /// </summary>
    public void AddObjectiveMarker(ObjectiveMarker om) {

        // If already has the marker, return
        foreach (ObjectiveMarker marker in currentObjectiveMarker) {
            if (marker == om) return;
        }

        currentObjectiveMarker.Add(om);

    }

    /// <summary>
    /// List.Remove deletes only the first matching reference.
    /// </summary>
    public void RemoveObjectiveMarker(ObjectiveMarker om) {

        // Prevents errors. I have no idea what the implication of this is
        if (!currentObjectiveMarker.Contains(om)) return;

        currentObjectiveMarker.Remove(om);

    }

    public void ClearAllObjectiveMarkers() {
        currentObjectiveMarker.Clear();
    }
    #endregion

    public void SetWeaponCameraActive(bool setTo) {
        weaponCamera.enabled = setTo;
    }

    #region Debug!
    /// <summary>
    /// Bloom, chromatic aberration and grading live on postProcessVolume1's profile, and ambient
    /// occlusion and vignette on postProcessVolume2's. Each setter finds its effect and sets its
    /// enabled override from GameSettings.
    /// </summary>
    public void ApplySettings() {
        main.SetFOV();


        FxPostProcess_SetBloomEnabled(GameSettings.main.GetPpBloomEnabled());
        FxPostProcess_SetAoEnabled(GameSettings.main.GetPpAmbientOcclusionEnabled());
        FxPostProcess_SetCaEnabled(GameSettings.main.GetPpChromaticAberrationEnabled());
        FxPostProcess_SetVinetteEnabled(GameSettings.main.GetPpVignetteEnabled());
        FxPostProcess_SetGradingEnabled(GameSettings.main.GetPpGradingEnabled());
    }

    public void FxPostProcess_SetBloomEnabled(bool setTo) {
        Bloom layer = null;
        postProcessVolume1.profile.TryGetSettings(out layer);
        layer.enabled.value = setTo;
    }

    public void FxPostProcess_SetAoEnabled(bool setTo) {
        AmbientOcclusion layer = null;
        postProcessVolume2.profile.TryGetSettings(out layer);
        layer.enabled.value = setTo;
    }

    public void FxPostProcess_SetCaEnabled(bool setTo) {
        ChromaticAberration layer = null;
        postProcessVolume1.profile.TryGetSettings(out layer);
        layer.enabled.value = setTo;
    }

    public void FxPostProcess_SetVinetteEnabled(bool setTo) {
        Vignette layer = null;
        postProcessVolume2.profile.TryGetSettings(out layer);
        layer.enabled.value = setTo;
    }

    public void FxPostProcess_SetGradingEnabled(bool setTo) {
        ColorGrading layer = null;
        postProcessVolume1.profile.TryGetSettings(out layer);
        // Gamma goes into post exposure even when grading is disabled, so it is already in place
        // when grading is turned on.
        layer.postExposure.value = GameSettings.main.GetGamma();
        layer.enabled.value = setTo;
    }
    #endregion
    #region Photomode
    public void EnterPhotomode() {
        photomodeHelper.SetActive(true);
    }

    public void ExitPhotomode() {
        photomodeHelper.SetActive(false);
    }
    #endregion

    #region Cassette Mode Additions
    // v1.8.2 added for New Game Plus modes
    public void CassetteShowDeathButtons() {
        // Activates every button in cassetteDeathButtons. No method in this class hides them
        // again.
        foreach (GameObject go in cassetteDeathButtons) go.SetActive(true);
    }

    public void CassetteRestartLevel() {
        // Reloads through LoadingScreenManager rather than SceneManager.
        LoadingScreenManager.main.ReloadLastScene();
    }

    /// <summary>
    /// Unlike GotoMainMenu, this leaves checkpoints uncleared and goes through LoadingScreenManager
    /// with its splash and videos.
    /// </summary>
    public void CassetteExitLevel() {
        // if not ended musically, end the chunk now
        if (JukeboxChunk.lastChunk != null) JukeboxChunk.lastChunk.EndChunk();

        // 1 = MainMenu, "null" the fallback image, "Main Menu" splash if no custom image decided, true to show videos
        LoadingScreenManager.main.LoadScene(1, "null", "Main Menu", true);
    }
    #endregion
}
