/*
 * Shows a damage value that faces the camera each frame, grows and shrinks along scaleCurve, and
 * destroys itself when the curve ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxDamageNumber : MonoBehaviour
{
    public AnimationCurve scaleCurve;

    public void Init(int damage)
    {
        GetComponent<TextMesh>().text = damage.ToString();
    }

    private void Start()
    {
        StartCoroutine(Ping());
    }

    private void Update()
    {
        base.transform.LookAt(PlayerController.main.cameraTransform);
    }

    private IEnumerator Ping()
    {
        float t = 0f;
        // Time advances 1.2 per second, so a curve whose last key is at 1.2 lasts one second.
        while (t < scaleCurve.keys[scaleCurve.keys.Length - 1].time)
        {
            float scale = scaleCurve.Evaluate(t) * 0.2f;
            // The negative x flips the text, because LookAt turns the object's forward axis toward
            // the camera.
            base.transform.localScale = new Vector3(-scale, scale, scale);
            t += 1.2f * Time.deltaTime;
            yield return null;
        }
        Object.Destroy(base.gameObject);
    }
}
