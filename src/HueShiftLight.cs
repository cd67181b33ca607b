/*
 * Blends a light from one random color to the next. currentTime climbs at 6 per second, so each
 * blend lasts about a sixth of a second before a new random target is picked.
 */
using UnityEngine;

public class HueShiftLight : MonoBehaviour
{
    Color nextColor;
    float currentTime;
    Color currentColor;
    public Light lightComp;

    public void FixedUpdate ()
    {
        if (currentTime < 1)
        {
            lightComp.color = Color.Lerp(currentColor, nextColor, currentTime);
            currentTime += Time.deltaTime * 6;
        }
        else
        {
            currentColor = nextColor;
            nextColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            currentTime = 0;
        }
    }
}
