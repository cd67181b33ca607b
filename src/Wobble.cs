/*
 * Each frame, sets the enabled local rotation axes from animation curves sampled at elapsed time ×
 * their multipliers, then adds offset.
 */
using UnityEngine;

public class Wobble : MonoBehaviour
{
    public AnimationCurve curveX;
    public AnimationCurve curveY;
    public AnimationCurve curveZ;

    public Vector3 offset;
    public float multX;
    public float multY;
    public float multZ;
    public bool doX;
    public bool doY;
    public bool doZ;

    float t;

    void Update()
    {
        t += Time.deltaTime;
        float x = curveX.Evaluate(t * multX);
        float y = curveY.Evaluate(t * multY);
        float z = curveZ.Evaluate(t * multZ);
        // An axis left undriven reads back its current angle, so any offset on that axis is added
        // again every frame.
        transform.localEulerAngles = new Vector3(doX ? x : transform.localEulerAngles.x, doY ? y : transform.localEulerAngles.y, doZ ? z : transform.localEulerAngles.z) + offset;
    }
}
