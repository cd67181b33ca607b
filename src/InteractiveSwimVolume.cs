/*
 * Sets player swimming on and off as a Player-tagged collider enters and leaves this trigger. Each
 * physics step it also reports to PlayerController whether the camera is inside the volume's
 * bounds. A BoxCollider is used if present, otherwise the MeshCollider; with neither, only the
 * trigger events work.
 */
using UnityEngine;

public class InteractiveSwimVolume : MonoBehaviour
{
    private BoxCollider boxCollider;
    private MeshCollider meshCollider;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
        meshCollider = GetComponent<MeshCollider>();
    }

    private void OnTriggerEnter(Collider c)
    {
	    if (c.tag == "Player")
	    {
		    PlayerController.main.playerMoveComponent.SetSwimming(true);
	    }
    }

    private void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
	        PlayerController.main.playerMoveComponent.SetSwimming(false);
        }
    }

    private void OnDisable()
    {
    }

    private void FixedUpdate()
    {
        if (!boxCollider)
        {
            if (!meshCollider || PlayerController.main == null)
            {
                return;
            }

            // Collider.bounds is a world-space axis-aligned box, so a rotated or irregular mesh
            // counts its whole enclosing box as water.
            if (meshCollider.bounds.Contains(PlayerController.main.cameraTransform.position))
            {
                PlayerController.main.CameraInSwimVolume(true);
            }
            else
            {
                PlayerController.main.CameraInSwimVolume(false);
            }
        }
        else if (PlayerController.main != null)
        {
            if (boxCollider.bounds.Contains(PlayerController.main.cameraTransform.position))
            {
                PlayerController.main.CameraInSwimVolume(true);
            }
            else
            {
                PlayerController.main.CameraInSwimVolume(false);
            }
        }
    }
}
