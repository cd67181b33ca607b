/*
 * Jitters a stuck blade's rotation each frame around its resting pose. Unless indefinate is set,
 * after a random delay it slides and tips away over half a second and then deactivates itself, and
 * OnDisable restores the resting pose.
 */
using UnityEngine;

public class SawStuckWiggle : MonoBehaviour
{
    private Vector3 startRot;

    private Vector3 startPos;

    public float wiggleIntensity = 12f;

    public bool indefinate;

    private float goreTime = 3f;

    public float randomGoreTimeLow = 0.88f;

    public float randomGoreTimeHigh = 1.3f;

    private void OnEnable()
    {
        // The resting pose is captured on the first enable where the stored value is still zero.
        if (startPos == Vector3.zero)
        {
            startPos = base.transform.localPosition;
        }
        if (startRot == Vector3.zero)
        {
            startRot = base.transform.localEulerAngles;
        }
        goreTime = Random.Range(randomGoreTimeLow, randomGoreTimeHigh);
    }

    private void OnDisable()
    {
        base.transform.localPosition = startPos;
        base.transform.localEulerAngles = startRot;
    }

    private void Update()
    {
        base.transform.localEulerAngles = startRot + new Vector3(Random.Range(0f - wiggleIntensity, wiggleIntensity), Random.Range(0f - wiggleIntensity, wiggleIntensity), 0f);
        goreTime -= Time.deltaTime;
        if (indefinate || !(goreTime <= 0f))
        {
            return;
        }
        // goreTime runs from 0 to -0.5 here, so the blend goes from 0 to 1: at -0.25 the blade is
        // 3 units along x and tipped 30 degrees.
        base.transform.localPosition = startPos + Vector3.Lerp(Vector3.zero, new Vector3(6f, 0f, 0f), Mathf.Abs(goreTime * 2f));
        base.transform.localEulerAngles += Vector3.Lerp(Vector3.zero, new Vector3(60f, 0f, 0f), Mathf.Abs(goreTime * 2f));
        if (goreTime < -0.5f)
        {
            base.gameObject.SetActive(value: false);
        }
    }
}
