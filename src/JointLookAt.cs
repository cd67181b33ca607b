/*
 * Turns this object toward the player in LateUpdate, after animation has run. It eases toward the
 * target and can apply an angular offset.
 */
using UnityEngine;

public class JointLookAt : MonoBehaviour
{
    public float lookAtSpeed = 12;
    public float offsetForward = 0;
    public float offsetRight = 0;
    public float offsetUp = 0;

    Quaternion currentLookAt;

    void Awake()
    {
        currentLookAt = this.transform.rotation;
    }

    void LateUpdate() 
    {
        Quaternion lookAt = Quaternion.LookRotation(PlayerController.main.transform.position - this.transform.position);
        // Offsets apply in the look rotation's local space: roll about forward first, then pitch,
        // then yaw.
        lookAt *= Quaternion.AngleAxis(offsetForward, Vector3.forward);
        lookAt *= Quaternion.AngleAxis(offsetRight, Vector3.right);
        lookAt *= Quaternion.AngleAxis(offsetUp, Vector3.up);

        // Slerp clamps its fraction at 1, so with speed 12 any frame longer than about 83 ms snaps
        // straight to the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookAt, lookAtSpeed * Time.deltaTime);
    }
}
