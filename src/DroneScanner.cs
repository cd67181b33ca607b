/*
 * Animates a scanner effect: it stretches the local z scale along one curve and spins around z
 * using a second curve plus a steady spin. Each instance picks its own speed, so scanners fall out
 * of step with each other.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DroneScanner : MonoBehaviour
{
    public AnimationCurve rotCurve;
    public AnimationCurve scaleCurve;

    private float t;
    private float rt;

    private float of = 0;
    private void Awake()
    {
        // Speed factor between 0.8 and 2, used for both curve time and spin.
        rt = UnityEngine.Random.Range(0.8f, 2);
    }

    private void FixedUpdate()
    {
        t += rt * Time.deltaTime;
        // Constant spin of rt*100 degrees per second, so rt 1.5 adds 150° per second on top of the
        // curve's swing.
        of += rt * 100 * Time.deltaTime;
        transform.localScale = new Vector3(1, 1, scaleCurve.Evaluate(t));
        transform.localEulerAngles = new Vector3(0, 0, rotCurve.Evaluate(t) * 100f + of);
    }
}
