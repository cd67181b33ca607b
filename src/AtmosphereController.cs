/*
 * Crossfades indoor and outdoor rain loops from the player's rain state. While the player stands
 * in rain, it plays a random thunder clip at random intervals with a short light flash and a
 * fading sphere glow. FixedUpdate drives the audio and the timer, and ThunderStrike runs as one
 * coroutine per strike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AtmosphereController : MonoBehaviour
{
    public static AtmosphereController main;

    public float timeBetweenThunderRndLow = 2.5f;
    public float timeBetweenThunderRndHigh = 6f;

    public GameObject thunderFxLight;
    public MeshRenderer thunderFxSphereRenderer;
    public AudioSource thunderSource;

    public AudioSource audioRainOutdoors, audioRainIndoors;
    public AudioClip[] thunderClips;

    public float maxVolume = 1f;

    void Awake()
    {
        // Each new instance destroys the previous one's whole GameObject, so the newest controller
        // becomes main.
        if(main != null)
            Destroy(main.gameObject);
        main = this;
    }

    /// <summary>
    /// Seconds until the next thunder; the first strike comes after three seconds spent in rain.
    /// </summary>
    private float cooldown = 3f;

    void FixedUpdate()
    {

        bool isInRain = PlayerController.main.IsInRain();
        // A lerp factor of 0.5 × step closes a small share of the gap on each call, e.g. about 1%
        // with a 0.02 s step, so the crossfade is gradual rather than a cut.
        audioRainIndoors.volume = Mathf.Lerp(audioRainIndoors.volume, isInRain ? 0 : 1, 0.5f * Time.deltaTime);
        audioRainOutdoors.volume = Mathf.Lerp(audioRainOutdoors.volume, isInRain ? 1 : 0, 0.5f * Time.deltaTime);

        if(!isInRain)
            return;

        // The countdown only runs while the player is in rain, so time spent indoors pauses it.
        cooldown -= Time.deltaTime;
        if(cooldown > 0f)
            return;

        // The next delay is drawn before the clip plays, uniformly between the low and high
        // bounds.
        cooldown = Random.Range(timeBetweenThunderRndLow, timeBetweenThunderRndHigh);
        thunderSource.PlayOneShot(thunderClips[Random.Range(0, thunderClips.Length)], 0.5f);
        if(thunderFxLight != null & isInRain)
            StartCoroutine(ThunderStrike());
    }

    /// <summary>
    /// Shows the light for 0.04 s. If a sphere renderer is set, it then shows the sphere and ramps
    /// its _Intensity from 3 toward 0 over about a third of a second (t falls by 3 per second)
    /// before hiding it.
    /// </summary>
    System.Collections.IEnumerator ThunderStrike()
    {
        thunderFxLight.SetActive(true);
        yield return new WaitForSeconds(0.04f);
        thunderFxLight.SetActive(false);
        if(thunderFxSphereRenderer != null)
        {
            thunderFxSphereRenderer.enabled = true;
            thunderFxSphereRenderer.material.SetFloat("_Intensity", 3f);
            float t = 1f;
            while(t > 0f)
            {
                t -= Time.deltaTime * 3f;
                thunderFxSphereRenderer.material.SetFloat("_Intensity", t * 3f);
                yield return null;
            }
            thunderFxSphereRenderer.enabled = false;
        }
    }
}
