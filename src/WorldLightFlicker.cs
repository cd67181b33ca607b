/*
 * Flickers a light by switching it off for a short random time at random intervals, counting both
 * timers down in FixedUpdate, where Time.deltaTime gives the fixed step.
 */
using UnityEngine;

public class WorldLightFlicker : MonoBehaviour
{
    public float randomTimeLow = 0.3f;
    public float randomTimeHigh = 0.6f;

    public float randomOffTimeLow = 0.04f;
    public float randomOffTimeHigh = 0.06f;

    public Light useLight;
    
    float flickerCooldown;
    float offTime;

    void Awake() {
        if (useLight == null) {
            useLight = GetComponent<Light>();
        }

        Debug.LogError("WARNING: USING WORLDLIGHTFLICKER, CHECK LIGHT PREFAB " + transform.name);
    }
    
    void FixedUpdate()
    {
        // The light comes back on only once offTime has run out; otherwise offTime keeps counting
        // down, even while the light is on.
        if (useLight.enabled == false && offTime <= 0) {
            useLight.enabled = true;
        }
        else {
            offTime -= Time.deltaTime;
        }

        if (flickerCooldown > 0) {
            flickerCooldown -= Time.deltaTime;
        }
        else {
            // Each expired cooldown starts a new interval and a new off period together.
            flickerCooldown = Random.Range(randomTimeLow, randomTimeHigh);
            offTime = Random.Range(randomOffTimeLow, randomOffTimeHigh);
            useLight.enabled = false;
        }
    }
}
