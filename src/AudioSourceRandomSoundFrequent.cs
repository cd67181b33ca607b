/*
 * Plays a random clip from clips through source at random intervals between timeBetweenRndLow and
 * timeBetweenRndHigh seconds; the first sound comes after three seconds.
 */
using UnityEngine;
public class AudioSourceRandomSoundFrequent : MonoBehaviour
{
    public float timeBetweenRndLow = 2.5f;
    public float timeBetweenRndHigh = 6.0f;

    float cooldown = 3.0f;

    public AudioSource source;
    public AudioClip[] clips;

    void FixedUpdate()
    {
        cooldown -= Time.deltaTime;

        if (cooldown > 0.0f)
            return;

        cooldown = Random.Range(timeBetweenRndLow, timeBetweenRndHigh);
        source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }
}
