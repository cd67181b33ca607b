/*
 * Toggles a light on and off at random intervals between rndFrequencyLow and rndFrequencyHigh
 * seconds. A mesh either has one material tinted white or black to match, or has its visibility
 * toggled.
 */
using UnityEngine;

public class LightBlinking : MonoBehaviour
{
    private float current; // Current time

    public float rndFrequencyLow = 0.2f; // Lower Time
    public float rndFrequencyHigh = 0.8f; // Higher Time
    
    private Light source; // Attached light
    public Light lightSource; // Direct light component
    
    public MeshRenderer switchRenderer; // Replacement mesh renderer (changes the color)
    public int switchRendererIndex;

    public bool toggleVisibilty;

    void Awake()
    {
        if(!source)
        {
            // Uses the assigned lightSource if there is one, otherwise a Light on the same object.
            source = lightSource == null ? GetComponent<Light>() : lightSource;
        }
    }

    void FixedUpdate()
    {
        current -= Time.deltaTime;
        // current starts at 0, so the first FixedUpdate toggles at once.
        if(current > 0)
            return;
        current = Random.Range(rndFrequencyLow, rndFrequencyHigh);
        if(source)
            source.enabled = !source.enabled;
        if(switchRenderer && !toggleVisibilty)
        {
            if(source)
                switchRenderer.materials[switchRendererIndex].SetColor("_Color", source.enabled ? Color.white : Color.black);
        } else if(switchRenderer)
        {
            switchRenderer.enabled = !switchRenderer.enabled;
        }
    }
}
