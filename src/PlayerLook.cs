/*
 * First-person mouse look, driven by an external caller through UpdatePlayerLook rather than by
 * Unity's Update. CollectInputs turns mouse axes into the lookAccellX/lookAccellY look speeds, and
 * RotateView applies them: yaw on rotateTransX, clamped pitch and a wall-run roll on rotateTransY.
 * LockPlayer and FreePlayer gate this, and the swim-volume methods switch audio snapshots and
 * water sounds as the camera enters or leaves water.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayerLook : MonoBehaviour {
    public void SetRotX (float setTo) {
        rotX = setTo;
    }

    public float rotX = 90;

    [HideInInspector] public float trailerModeLook1_Accell = 20f;
    [HideInInspector] public float trailerModeLook1_Decell = 15f;

    public float lookAccellX;
    public float lookAccellY;
    public Transform rotateTransX;
    public Transform rotateTransY;
    private float rotY;

    public Vector3 cameraLockPoint;
    private Vector3 cameraLockPointLerp;

    public ParticleSystem screenGoreFxDrips;

    public AudioSource cameraAudioSource;
    public AudioSource cameraWaterAudioSource;

    public AudioClip soundCamEnterWater;
    public AudioClip soundCamExitWater;

    public bool isLocked = false;
    float angleHori;

    public bool useTrailerMode = false;
    private Transform aimAssistTarget;

    public AudioMixerSnapshot audioMixerSnapshotBase;
    public AudioMixerSnapshot audioMixerSnapshotUnderwater;
    public bool headUnderwater;

    /// <summary>
    /// While the UI is locked, input is not read, but RotateView still applies the last look
    /// speeds, so the view can keep turning.
    /// </summary>
    public void UpdatePlayerLook () {
        if (PlayerController.main.automapActive) {
            return;
        }

        if (isLocked || PlayerController.main.PlayerIsHardlocked()) {
            return;
        }

        if (!PlayerController.main.uiLocked)
            CollectInputs();

        if (!PlayerController.main.IsBusy())
            RotateView();
    }

    public void LockPlayer () {
        isLocked = true;
    }
    /// <summary>
    /// Zeroing the look speeds and the per-frame yaw offset stops stale values from turning the
    /// view as soon as it is unlocked.
    /// </summary>
    public void FreePlayer () {
        angleHori = 0f;
        lookAccellX = 0;
        lookAccellY = 0;
        isLocked = false;
    }
    public void FixedUpdatePlayerLook () {

    }

    void CollectInputs () {
        // In trailer mode, input feeds a decaying speed: at 60 fps with Decell 15, each frame
        // removes 15/60 = 25% of the speed, giving a smooth drift.
        if (useTrailerMode) {
            lookAccellX += Input.GetAxis("Mouse X") * trailerModeLook1_Accell * Time.deltaTime;
            lookAccellY += Input.GetAxis("Mouse Y") * trailerModeLook1_Accell * Time.deltaTime;

            lookAccellX -= (lookAccellX * trailerModeLook1_Decell) * Time.deltaTime;
            lookAccellY -= (lookAccellY * trailerModeLook1_Decell) * Time.deltaTime;
        } else {
            lookAccellX = Input.GetAxis("Mouse X");
            lookAccellY = Input.GetAxis("Mouse Y");
        }

        if (GameSettings.main.MouseInverted()) {
            lookAccellY = -lookAccellY;
        }
    }

    void RotateView () {
        if (isLocked) {
            return;
        }

        // A sensitivity of 5 gives a factor of 1, and a missing GameSettings also falls back to 1.
        Vector2 sensCompensate = new Vector2(
            GameSettings.main == null ? 1 : (float)GameSettings.main.AimSensitivity().x / 5,
            GameSettings.main == null ? 1 : (float)GameSettings.main.AimSensitivity().y / 5
        );

        // With an axis of 0.5, a factor of 1 and 60 fps, yaw grows by 0.5*100/60 ≈ 0.83 degrees.
        // angleHori is also added every frame and is reset only by FreePlayer.
        rotX += lookAccellX * 100f * sensCompensate.x * Time.deltaTime;
        rotX += angleHori;
        rotateTransX.rotation = Quaternion.Euler(0, rotX, 0);

        rotY += lookAccellY * 100f * sensCompensate.y * Time.deltaTime;
        rotY = Mathf.Clamp(rotY, -90, 90);

        float wallRunLean = 0;

        if (PlayerController.main.playerMoveComponent.wallRunState == 1) {
            wallRunLean = -20;
        } else if (PlayerController.main.playerMoveComponent.wallRunState == 2) {
            wallRunLean = 20;
        }

        // Pitch is negated because a positive X Euler angle tilts the camera down. Wall-run states
        // 1 and 2 ease the roll toward -20 or 20 degrees, and any other state eases it back to 0.
        rotateTransY.localEulerAngles = new Vector3(-rotY, 0, Mathf.LerpAngle(rotateTransY.localEulerAngles.z, wallRunLean, 5 * Time.deltaTime));
    }

    public void SetCameraLock (Vector3 lockPoint) {
        cameraLockPoint = lockPoint;
    }

    public void EnterSwimVolumeCamera () {
        headUnderwater = true;
        PlayerController.main.weaponManager.ResetBloodBuildup();

        // Entering water crossfades to the underwater mix over 0.2 s and turns the water loop up
        // to full volume.
        audioMixerSnapshotUnderwater.TransitionTo(0.2f);

        cameraWaterAudioSource.volume = 1f;
        cameraAudioSource.PlayOneShot(soundCamEnterWater);
    }

    public void ExitSwimVolumeCamera () {
        headUnderwater = false;

        // Leaving water returns to the base mix almost at once, in 0.01 s.
        audioMixerSnapshotBase.TransitionTo(0.01f);

        cameraWaterAudioSource.volume = 0f;
        cameraAudioSource.PlayOneShot(soundCamExitWater);
    }
}
