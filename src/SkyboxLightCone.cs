/*
 * Swings the object about Z, or about X when flipAxis is set, as a sine between −amount and
 * +amount degrees, replacing its whole rotation each step.
 */
using UnityEngine;

public class SkyboxLightCone : MonoBehaviour
{
    public float amount = 45f;
    public float speed = 1f;
    public bool flipAxis;
    void FixedUpdate()
    {
        if(!flipAxis)
            transform.rotation = Quaternion.Euler(0f,0,amount * Mathf.Sin(Time.time * speed));
        else
            transform.rotation = Quaternion.Euler(amount * Mathf.Sin(Time.time * speed),0,0);
    }
}
