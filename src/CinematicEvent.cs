/*
 * Runs a timed camera cinematic. BeginCinematic fires each triggerOnUse action, plays anims,
 * resets the timer and ends any crouch. Update then keeps the camera undocked and parented at
 * cameraPlacement with weapon index 0 equipped. After cinematicDuration, Restore equips index 1,
 * re-docks the camera and, when destroyPost is set, destroys this object.
 */
using UnityEngine;

public class CinematicEvent : MonoBehaviour
{
    public Animation[] anims;
    public Transform cameraPlacement;
    
    public float cinematicDuration = 10.0f;

    public TriggerAction[] triggerOnUse;

    bool isPlayingCinematic = false;
    float currentTime = 0f;
    public bool destroyPost;

    public void BeginCinematic()
    {
        foreach (TriggerAction oneTrig in triggerOnUse)
        {
            oneTrig.Activate();
        }
        
        isPlayingCinematic = true;
        // Resetting the timer lets a second BeginCinematic call restart the full duration.
        currentTime = 0f;
        foreach (Animation oneAnim in anims)
        {
            oneAnim.Play();
        }

        if (PlayerController.main.playerMoveComponent.isCrouching)
        {
            PlayerController.main.playerMoveComponent.EndCrouch();
        }
    }

    void Update()
    {
        if (!isPlayingCinematic)
        {
            return;
        }

        currentTime += Time.deltaTime;
        
        PlayerController.main.weaponManager.EquipFromIndex(0);
        PlayerController.main.UndockCamera();

        // Reapplied every frame, so the camera stays at cameraPlacement's exact origin and
        // rotation for the whole cinematic.
        PlayerController.main.cameraTransform.parent = cameraPlacement.transform;
        PlayerController.main.cameraTransform.localPosition = Vector3.zero;
        PlayerController.main.cameraTransform.localEulerAngles = Vector3.zero;

        if (currentTime > cinematicDuration)
        {
            Restore();
        }
    }

    void Restore()
    {
        // Cleared first, so Update stops overriding the camera from the next frame on.
        isPlayingCinematic = false;
        
        PlayerController.main.weaponManager.EquipFromIndex(1);
        PlayerController.main.RestoreCameraDock();

        if (destroyPost)
        {
            Destroy(gameObject);
        }
    }
}
