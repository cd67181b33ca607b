/*
 * Takes over the player camera while checkAnimation plays. Start saves the camera's field of view,
 * rotation and position, registers this component as PlayerController.main.usingCinematic, hides
 * weapons, enters UI cinematic mode and ends any crouch. LateUpdate blends the camera onto
 * lockCameraTransform and then holds it there. When checkAnimation stops, EndCinematic puts the
 * saved values back, equips magnums, exits cinematic mode and disables the disablePostCine
 * objects.
 */
using UnityEngine;

public class CinematicController : MonoBehaviour
{
    private float startFOV;
    
    public float desiredFOV = 49f;
    private bool cinematicActive = true;

    public Animation checkAnimation;
    public Transform lockCameraTransform;

    public GameObject[] disablePostCine;

    /// <summary>
    /// Blend weight, from 0 to 1, between the camera's own pose and lockCameraTransform.
    /// </summary>
    float cameraLockInfluence = 0f;
    
    private Vector3 startEuler;
    private Vector3 startPos;

    void Start()
    {
        startFOV = PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView;
        PlayerController.main.usingCinematic = this;
        PlayerController.main.weaponManager.HideAllWeapons();

        UiController.main.EnterCinematic();

        startEuler = PlayerController.main.cameraTransform.eulerAngles;
        startPos = PlayerController.main.cameraTransform.position;
        
        if (PlayerController.main.playerMoveComponent.isCrouching)
        {
            PlayerController.main.playerMoveComponent.EndCrouch();
        }
    }

    /// <summary>
    /// Runs in LateUpdate, so the camera pose is written after the frame's Update calls.
    /// </summary>
    void LateUpdate()
    {
        if (!cinematicActive)
        {
            return;
        }
        
        // Rises by 3 per second and is clamped to 0..1, so blending lasts about a third of a
        // second; at 60 fps the weight is 0.05 after one frame and reaches 1 after 20 frames.
        cameraLockInfluence = Mathf.Clamp(cameraLockInfluence + (Time.deltaTime * 3f), 0f, 1f);
        if (cameraLockInfluence < 1f)
        {
            PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView =
                Mathf.Lerp(startFOV, desiredFOV, cameraLockInfluence);

            // Lerps from the camera's current position, not from startPos, so each frame closes a
            // growing share of the remaining gap and the approach eases in.
            PlayerController.main.cameraTransform.position = Vector3.Lerp(
                PlayerController.main.cameraTransform.position, lockCameraTransform.position, cameraLockInfluence);
        
            // LerpAngle takes the shorter way around each axis, so crossing 0/360 does not spin
            // the camera the long way.
            PlayerController.main.cameraTransform.eulerAngles = new Vector3(
                Mathf.LerpAngle(
                    PlayerController.main.cameraTransform.eulerAngles.x,
                    lockCameraTransform.eulerAngles.x,
                    cameraLockInfluence),
                Mathf.LerpAngle(
                    PlayerController.main.cameraTransform.eulerAngles.y,
                    lockCameraTransform.eulerAngles.y,
                    cameraLockInfluence),
                Mathf.LerpAngle(
                    PlayerController.main.cameraTransform.eulerAngles.z,
                    lockCameraTransform.eulerAngles.z, 
                    cameraLockInfluence));
        }
        else
        {
            // Once the weight reaches 1, the camera is pinned exactly to the target every frame.
            PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView = desiredFOV;
            PlayerController.main.cameraTransform.position = lockCameraTransform.position;
            PlayerController.main.cameraTransform.eulerAngles = lockCameraTransform.eulerAngles;
        }

        // Checked on every active frame, including the first, so the cinematic ends as soon as
        // checkAnimation is not playing.
        if (!checkAnimation.isPlaying)
        {
            EndCinematic();
        }
    }

    void EndCinematic()
    {
        // Clearing this flag stops LateUpdate from touching the camera again.
        cinematicActive = false;
        PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView = startFOV;
        PlayerController.main.usingCinematic = null;
        PlayerController.main.weaponManager.ForceEquipMagnums();
        UiController.main.ExitCinematic();
        // Returns the camera to the pose captured in Start.
        PlayerController.main.cameraTransform.eulerAngles = startEuler;
        PlayerController.main.cameraTransform.position = startPos;

        foreach (GameObject obj in disablePostCine)
        {
            obj.SetActive(false);
        }
    }
}
