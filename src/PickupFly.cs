/*
 * Moves the object up to 3 units above where it was enabled, following flyCurve over elapsed
 * seconds; Vector3.Lerp clamps the curve value to 0..1.
 */
using UnityEngine;

public class PickupFly : MonoBehaviour
{
    float flyTime;
    public AnimationCurve flyCurve;

    Vector3 flyStart;
    Vector3 flyEnd;

    private void OnEnable()
    {
        flyStart = transform.position;
        flyEnd = flyStart + Vector3.up * 3f;
        flyTime = 0f;
    }

    private void FixedUpdate()
    {
        flyTime += Time.deltaTime;


        Vector3 newPos = Vector3.Lerp(flyStart, flyEnd, flyCurve.Evaluate(flyTime));

        transform.position = newPos;
    }
}
