/*
 * Turns the object each frame toward the player, with fixed extra rotations added about the
 * forward, right and up axes. When its local roll ends up below 90 or above 310 degrees, it is
 * also eased back toward its parent's rotation.
 */
using UnityEngine;

public class MuttonLookAt : MonoBehaviour
{
    public float offsetForward = 0;
    public float offsetRight = 0;
    public float offsetUp = 0;

    public float lookAtSpeed = 12;

    private Quaternion currentLookAt;

    private Vector3 initAngle;

    private void Awake()
    {
        currentLookAt = transform.rotation;
        initAngle = transform.localEulerAngles;
    }

    private Quaternion lastLook;

    private void LateUpdate()
    {
        // Reads PlayerController.main, so a player must already exist before this runs.
        Quaternion qt = Quaternion.LookRotation(PlayerController.main.transform.position - transform.position);
        qt *= Quaternion.AngleAxis(offsetForward, Vector3.forward);
        qt *= Quaternion.AngleAxis(offsetRight, Vector3.right);
        qt *= Quaternion.AngleAxis(offsetUp, Vector3.up);
        // Moves a fraction of the way each frame rather than snapping. At a speed of 12 and 60 fps
        // that is about 0.2 of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, qt, lookAtSpeed * Time.deltaTime);

        // Angles from localEulerAngles lie in 0 to 360, so the two checks cover roll below 90 and
        // roll above 310.
        if(transform.localEulerAngles.z < 90)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, transform.parent.rotation, lookAtSpeed * Time.deltaTime);
        }
        else if(transform.localEulerAngles.z > 310)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, transform.parent.rotation, lookAtSpeed * Time.deltaTime);
        }

        Debug.Log(transform.localEulerAngles);
    }
}
