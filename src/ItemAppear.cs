/*
 * Moves the object vertically by an animation curve, starting from the local position it had when
 * enabled. The curve advances at 1.8 times game time, and the component disables itself once it
 * passes the last key.
 */
using UnityEngine;

public class ItemAppear : MonoBehaviour
{
    public AnimationCurve curve;

    float curveTime;
    Vector3 startPos;

    void OnEnable()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        curveTime += Time.deltaTime * 1.8f;

        float curveKeyframeTime = curve.Evaluate(curveTime);

        transform.localPosition = new Vector3(startPos.x, startPos.y + curveKeyframeTime, startPos.z);

        if (curveTime > curve.keys[curve.keys.Length - 1].time)
        {
            GetComponent<ItemAppear>().enabled = false;
        }
    }
}
