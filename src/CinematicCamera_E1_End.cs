/*
 * Holds the player camera on cameraPlacement from the first frame, because isPlayingCinematic
 * starts true, and shows endCanvas once more than 8.3 seconds have passed.
 */
using UnityEngine;

public class CinematicCamera_E1_End : MonoBehaviour
{
    bool isPlayingCinematic = true;
    float currentTime = 0f;

    public Transform cameraPlacement;
    public GameObject endCanvas;

    void Update()
    {
        if (!isPlayingCinematic)
        {
            return;
        }

        currentTime += Time.deltaTime;
        
        // The weapon, undock and parenting are reapplied every frame, since nothing here sets
        // isPlayingCinematic to false; the camera sits at cameraPlacement's exact local origin and
        // rotation.
        PlayerController.main.weaponManager.EquipFromIndex(0);
        PlayerController.main.UndockCamera();

        PlayerController.main.cameraTransform.parent = cameraPlacement.transform;
        PlayerController.main.cameraTransform.localPosition = Vector3.zero;
        PlayerController.main.cameraTransform.localEulerAngles = Vector3.zero;

        // BEGIN TURNING THINGS ON

        if (currentTime > 8.3f && !endCanvas.activeSelf)
        {
            endCanvas.SetActive(true);
        }
    }
}
