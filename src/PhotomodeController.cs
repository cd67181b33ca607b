/*
 * Runs a free-fly photo camera. Start caches the main camera's pose, hands control away through
 * PlayerController.main.EnterPhotomode, resets the model placement prefs and applies every stored
 * setting through UpdateSettings. Each Update clamps this object to a box around the cached start
 * and copies its pose onto the main camera; it reads mouse look and WASD only while Space is held.
 * UI-facing methods toggle props, cycle poses and light rigs, re-read settings and step frozen
 * time one frame at a time. KillPhotomode restores the camera and destroys this object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine;
using UnityEngine.UI;

public class PhotomodeController : MonoBehaviour
{
    public static PhotomodeController main;

    public Image logoBug;

    private void Awake()
    {
        main = this;
    }

    float cameraSensitivity = 190f;

    float rotationX = 0f;
    float rotationY = 0f;

    /// <summary>
    /// True for one real-time second after F12. During that second Update skips all input handling
    /// and keeps the UI hidden.
    /// </summary>
    bool manualShot = false;

    public GameObject[] muzzleFlashes;
    bool muzzleFlashesOn = false;

    public Transform johnnySpawned;
    /// <summary>
    /// Player position captured in Start. UpdateSettings offsets the model from this point, not
    /// from the model's current position, so repeated calls do not accumulate.
    /// </summary>
    Vector3 johnnyStartPos;
    /// <summary>
    /// Main camera position at Start; it centres the movement box in Update and is restored in
    /// KillPhotomode.
    /// </summary>
    Vector3 startPos;
    Vector3 startRot;
    float startFov;
    public PostProcessVolume vol;

    public GameObject[] lightRigs;
    public Light[] lightRigsAllLights;

    //Poses
    public GameObject[] johnnyPoses0;
    public GameObject[] johnnyPoses1;
    public GameObject[] johnnyPoses2;

    public GameObject[] johnnyPoses3;
    public GameObject[] johnnyPoses4;
    public GameObject[] johnnyPoses5;
    public GameObject[] johnnyPoses6;
    /// <summary>
    /// Starts at -1 so the first CyclePose call with a real category resets currentPose.
    /// </summary>
    int lastPoseCategory = -1;
    int currentPose = 0;
    int currentLightrig = 0;

    IEnumerator ResolveManualShot() {
        // A realtime wait lets the second pass even while Time.timeScale is 0, which is the value
        // FrameSkip leaves behind.
        yield return new WaitForSecondsRealtime(1f);
        manualShot = false;
    }

    void Update() {
        //Enforce position limits
        float movementLimit = 15f;
        // The box is ±15 units on x and z and ±20 on y around startPos; e.g. with startPos.x = 2,
        // x is held between -13 and 17.
        if (transform.position.x > startPos.x + movementLimit) {
            transform.position = new Vector3(startPos.x + movementLimit, transform.position.y, transform.position.z);
        }
        if (transform.position.x < startPos.x - movementLimit) {
            transform.position = new Vector3(startPos.x - movementLimit, transform.position.y, transform.position.z);
        }
        if (transform.position.y > startPos.y + 20f)
        {
            transform.position = new Vector3(transform.position.x, startPos.y + 20f, transform.position.z);
        }
        if (transform.position.y < startPos.y - 20f)
        {
            transform.position = new Vector3(transform.position.x, startPos.y - 20f, transform.position.z);
        }
        if (transform.position.z > startPos.z + movementLimit)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, startPos.z + movementLimit);
        }
        if (transform.position.z < startPos.z - movementLimit)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, startPos.z - movementLimit);
        }
        PlayerController.main.mainCamera.transform.position = transform.position;
        PlayerController.main.mainCamera.transform.eulerAngles = transform.eulerAngles;

        if (manualShot)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            // Hides the pause canvas and cursor for the shot. ResolveManualShot clears the flag
            // after one second, and the next frame without Space brings the canvas back.
            manualShot = true;
            PlayerController.main.pauseCanvas.enabled = false;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            StartCoroutine(ResolveManualShot());
            return;
        }

        bool pressingMouse = Input.GetKey(KeyCode.Space);

        if (!pressingMouse)
        {
            PlayerController.main.pauseCanvas.enabled = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            return;
        }

        PlayerController.main.pauseCanvas.enabled = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        
        //Rotate the camera based on Input.
        rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.unscaledDeltaTime;
        // Unscaled time keeps look and movement working while time is frozen; at sensitivity 190,
        // an axis value of 1 kept up for half a second turns 95 degrees.
        rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.unscaledDeltaTime;
        // Pitch is clamped to ±90 so the view cannot flip over the top; yaw accumulates without
        // limit.
        rotationY = Mathf.Clamp(rotationY, -90f, 90f);
        // Yaw about world up is applied first, then pitch about local left, so positive mouse Y
        // tilts the view upward.
        transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
        transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

        //Move the camera with WASD
        bool fasterPress = Input.GetKey(KeyCode.LeftShift);
        // Base speed is 10 units per second, so Shift gives 30 and otherwise 2.5; opposite keys
        // held together cancel out.
        float speedMultiplier = fasterPress ? 3f : 0.25f;
        transform.position += transform.forward * (Input.GetKey(KeyCode.W) ? 10 : 0) * speedMultiplier * Time.unscaledDeltaTime;
        transform.position -= transform.forward * (Input.GetKey(KeyCode.S) ? 10 : 0) * speedMultiplier * Time.unscaledDeltaTime;
        transform.position -= transform.right * (Input.GetKey(KeyCode.A) ? 10 : 0) * speedMultiplier * Time.unscaledDeltaTime;
        transform.position += transform.right * (Input.GetKey(KeyCode.D) ? 10 : 0) * speedMultiplier * Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Flips one shared flag and applies it to every flash so they stay in step; the first call
    /// turns them on.
    /// </summary>
    public void ToggleMuzzleFlash() {
        muzzleFlashesOn = !muzzleFlashesOn;
        foreach (GameObject muzzleFlash in muzzleFlashes) {
            muzzleFlash.SetActive(muzzleFlashesOn);
        }
    }

    public void KillPhotomode() {
        // The field of view is restored from GameSettings rather than from startFov.
        PlayerController.main.mainCamera.transform.position = startPos;
        PlayerController.main.mainCamera.transform.eulerAngles = startRot;
        PlayerController.main.mainCamera.fieldOfView = GameSettings.main.MainFov();
        johnnySpawned.SetParent(transform);
        PlayerController.main.ExitPhotomode();
        PlayerController.main.weaponCamera.gameObject.SetActive(true);
        Destroy(johnnySpawned.gameObject);
        // Disabled before the deferred Destroy so no further Update copies this transform back
        // onto the restored camera.
        enabled = false;
        Destroy(gameObject);
    }

    int frameSkipsLeft = 30;

    private void Start()
    {
        frameSkipsLeft = 30;
        //Cache the start
        startPos = PlayerController.main.mainCamera.transform.position;
        startRot = PlayerController.main.mainCamera.transform.eulerAngles;
        startFov = PlayerController.main.mainCamera.fieldOfView;
        //Block player controls
        PlayerController.main.EnterPhotomode();
        //Set our placement to that of the player
        PlayerPrefs.SetInt("photomode_johnnyx", 50);
        // With the x, y and z prefs centred at 50, UpdateSettings places the model with no x or z
        // offset from johnnyStartPos.
        PlayerPrefs.SetInt("photomode_johnnyy", 50);
        PlayerPrefs.SetInt("photomode_johnnyz", 50);
        PlayerPrefs.Save();
        PlayerController.main.weaponCamera.gameObject.SetActive(false);
        // Detached from its parent so the model stays where it is while this object moves.
        johnnySpawned.SetParent(null);
        johnnyStartPos = PlayerController.main.transform.position;
        transform.position = PlayerController.main.cameraTransform.position;
        transform.eulerAngles = PlayerController.main.cameraTransform.eulerAngles;
        //Set our rotation to that of the player
        PlayerPrefs.SetInt("photomode_johnnyrot", Mathf.RoundToInt(PlayerController.main.transform.eulerAngles.y));
        PlayerPrefs.Save();
        UpdateSettings();
    }

    /// <summary>
    /// Re-applies every photo setting from PlayerPrefs, so callers only need to write the prefs and
    /// call this. Every value is stored as an int and scaled here.
    /// </summary>
    public void UpdateSettings() {
        //Set fov
        PlayerController.main.mainCamera.fieldOfView = PlayerPrefs.GetInt("photomode_fov", 90);
        //Johnny pose
        Vector3 originalSlidePos = new Vector3(PlayerPrefs.GetInt("photomode_johnnyx", 50), PlayerPrefs.GetInt("photomode_johnnyy", 50), PlayerPrefs.GetInt("photomode_johnnyz", 50));
        // Slider values centre on 50 for x and z but on 120 for y, and each step is 0.015 units:
        // stored (50, 50, 50) puts the model at johnnyStartPos plus (0, -1.05, 0).
        originalSlidePos -= new Vector3(50, 120, 50);
        if (johnnySpawned) {
            johnnySpawned.position = johnnyStartPos + originalSlidePos * 0.015f;
            // Pitch is the pitch pref minus 50, so the default 50 means level; yaw is taken
            // directly in degrees.
            johnnySpawned.eulerAngles = new Vector3(PlayerPrefs.GetInt("photomode_johnnypitch", 50) - 50, PlayerPrefs.GetInt("photomode_johnnyrot", 50), 0);
        }
        //Set post process
        UpdatePostProcess();
        //Set lighting rigs light intensity
        foreach (Light light in lightRigsAllLights) {
            light.intensity = PlayerPrefs.GetInt("photomode_lightrig_intensity", 5);
        }
        //Set lighting rigs rotations
        foreach (GameObject rig in lightRigs)
        {
            // All rigs get the same yaw; with no pref stored GetInt returns 0.
            rig.transform.eulerAngles = new Vector3(0f, PlayerPrefs.GetInt("photomode_lightrig_yaw"), 0);
        }
    }

    /// <summary>
    /// The volume profile must contain DepthOfField and ColorGrading overrides; both are fetched
    /// from it and written directly.
    /// </summary>
    void UpdatePostProcess() {
        //Set DOF
        DepthOfField depthOfField = null;
        vol.profile.TryGetSettings(out depthOfField);
        
        // Aperture is an f-number; a slider value of 30 gives f/1. Turning DOF off uses a huge
        // f-number, which keeps nearly the whole frame in focus.
        if (PlayerPrefs.GetInt("photomode_dof_use", 1) > 0) {
            //Get the value from the settings
            depthOfField.aperture.value = PlayerPrefs.GetInt("photomode_dof_aperture", 1) / 30f;
        } else {
            //Set it off
            depthOfField.aperture.value = 99999;
        }
        
        // Focal length is the slider value divided by 3 (150 gives 50); focus distance is the raw
        // slider value.
        depthOfField.focalLength.value = PlayerPrefs.GetInt("photomode_dof_focallength", 1) / 3f;
        depthOfField.focusDistance.value = PlayerPrefs.GetInt("photomode_dof_focusdistance", 1);

        //Set Color Grade
        ColorGrading grading = null;
        vol.profile.TryGetSettings(out grading);

        // Exposure centres on 50 in steps of 0.01 (50 gives 0, 100 gives 0.5). Hue shift centres
        // on 150, and temperature and tint on 100, so those stored values mean no change.
        grading.postExposure.value = (PlayerPrefs.GetInt("photomode_grade_brightness", 0) - 50) / 100f;
        grading.contrast.value = PlayerPrefs.GetInt("photomode_grade_contrast", 0);
        grading.hueShift.value = PlayerPrefs.GetInt("photomode_grade_hueshift", 150) - 150;
        grading.temperature.value = PlayerPrefs.GetInt("photomode_grade_tempreture", 100) - 100;
        grading.tint.value = PlayerPrefs.GetInt("photomode_grade_tint", 100) - 100;        
    }

    public void SkipForwardOneFrame() {
        // Once 30 single-frame steps are used, further calls do nothing.
        if (frameSkipsLeft <= 0) {
            return;
        }
        frameSkipsLeft--;
        StartCoroutine(FrameSkip());
    }

    IEnumerator FrameSkip() {
        // Time runs at normal speed for the next frame only, then returns to 0 so the scene stays
        // paused.
        Time.timeScale = 1f;
        yield return null;
        Time.timeScale = 0f;
    }

    bool bugWhite = true;
    public void ToggleLogoBug() {
        bugWhite = !bugWhite;
        if (bugWhite) {
            logoBug.color = new Color(1, 1, 1, 1);
        } else {
            logoBug.color = new Color(0, 0, 0, 1);
        }
    }

    /// <summary>
    /// Choosing a different category restarts its counter. The index is advanced before a pose is
    /// shown and wraps to 0 past the end.
    /// </summary>
    public void CyclePose(int pose) {
        if (pose != lastPoseCategory) {
            currentPose = 0;
            lastPoseCategory = pose;
        }
        //Turn all of the current poses off
        foreach (GameObject pose0 in johnnyPoses0) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses1) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses2) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses3) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses4) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses5) {
            pose0.SetActive(false);
        }
        foreach (GameObject pose0 in johnnyPoses6) {
            pose0.SetActive(false);
        }
        // Only categories 0 to 2 show a pose; any other value leaves every pose hidden.
        switch (pose) {
            case 0:
                currentPose++;
                if (currentPose > johnnyPoses0.Length - 1) {
                    currentPose = 0;
                }
                johnnyPoses0[currentPose].SetActive(true);
                break;
            case 1:
                currentPose++;
                if (currentPose > johnnyPoses1.Length - 1) {
                    currentPose = 0;
                }
                johnnyPoses1[currentPose].SetActive(true);
                break;
            case 2:
                currentPose++;
                if (currentPose > johnnyPoses2.Length - 1) {
                    currentPose = 0;
                }
                johnnyPoses2[currentPose].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Hides all rigs, then shows the next one, wrapping to the first after the last; needs at
    /// least one rig.
    /// </summary>
    public void CycleLightrig() {
        foreach (GameObject lightrig in lightRigs) {
            lightrig.SetActive(false);
        }
        currentLightrig++;
        if (currentLightrig > lightRigs.Length - 1) {
            currentLightrig = 0;
        }
        lightRigs[currentLightrig].SetActive(true);
    }
}
