/*
 * Shakes the player's camera when this object is within range of the player. It shakes once on
 * enable if onEnable is set, and on every physics step while loop is set. Both paths need the
 * distance to be strictly below range, so with range 3 a distance of 2.9 shakes and 3 does not.
 */
using UnityEngine;

public class CameraShakeIfNear : MonoBehaviour
{
    public bool onEnable = true;
    public bool loop;
    public float range = 3f;
    public float shakeAmount = 3f;
    public float shakeTime = 0.5f;

    private void FixedUpdate()
    {
        if (loop && PlayerController.main != null)
        {
            float magnitude = (PlayerController.main.transform.position - base.transform.position).magnitude;
            if (magnitude < range)
            {
                PlayerController.main.CameraShake(shakeAmount, shakeTime);
            }
        }
    }
    private void OnEnable()
    {
        if (onEnable && PlayerController.main != null)
        {
            float magnitude = (PlayerController.main.transform.position - transform.position).magnitude;
            if (magnitude < range)
            {
                PlayerController.main.CameraShake(shakeAmount, shakeTime);
            }
        }
    }
}
