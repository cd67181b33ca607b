/*
 * Sets the engine sound's pitch and volume from how far this object moved in the last physics
 * step, divided by divideMagnitude, easing toward that value at blendSpeed.
 */
using UnityEngine;

public class AudioHovercarEngine : MonoBehaviour
{
    public float divideMagnitude = 2;
    public float blendSpeed = 2;
    public AudioSource hoverSource;
    Vector3 lastPos;
    void FixedUpdate ()
    {
        float vel = Mathf.Abs((lastPos - transform.position).magnitude);
        lastPos = transform.position;
        // E.g. 0.5 units per step divided by 2 gives a 0.25 target; the pitch target never goes
        // below 0.2.
        vel /= divideMagnitude;
        hoverSource.pitch = Mathf.Lerp(hoverSource.pitch, Mathf.Clamp(vel, 0.2f, 1.0f), blendSpeed * Time.deltaTime);
        hoverSource.volume = Mathf.Lerp(hoverSource.volume, Mathf.Clamp(vel, 0.0f, 1.0f), blendSpeed * Time.deltaTime);
    }
}
