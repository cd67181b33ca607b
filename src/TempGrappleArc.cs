/*
 * Rotates this object around grapplePoint about its own forward axis. The angular speed follows
 * sin(time), so the swing reverses, peaking at 1 degree per second. It also draws a debug line to
 * the point.
 */
using UnityEngine;

public class TempGrappleArc : MonoBehaviour
{
    public Transform grapplePoint;

    float t;
    // Update is called once per frame
    void Update()
    {
        t = Mathf.Sin(Time.time);
        transform.RotateAround(grapplePoint.position, transform.forward, t * Time.deltaTime);
        Debug.DrawLine(transform.position, grapplePoint.position, Color.blue);
    }
}
