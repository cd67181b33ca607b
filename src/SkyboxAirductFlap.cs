/*
 * Rocks the object about X by the curve value times 65 degrees. Curve time advances at a third of
 * elapsed time, plus a random offset so copies move out of step.
 */
using UnityEngine;

public class SkyboxAirductFlap : MonoBehaviour
{
    public AnimationCurve curve;

    float randomStart = 0;

    private void Start()
    {
        randomStart = Random.Range(0, 1.3f);
    }

    float ct = 0;
    private void FixedUpdate()
    {
        ct += Time.deltaTime / 3;

        transform.localEulerAngles = new Vector3(
            curve.Evaluate(ct + randomStart) * 65, 
            transform.localEulerAngles.y, 
            transform.localEulerAngles.z);
        
    }
}
