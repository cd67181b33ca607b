/*
 * Eases an AudioSource's volume toward full each physics step, and disables itself once the volume
 * passes 0.98.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAudioIn : MonoBehaviour
{
    public float fadeSpeed = 1f;

    public AudioSource source;

	public void FixedUpdate ()
    {
        if(source.volume > 0.98f)
        {
            GetComponent<FadeAudioIn>().enabled = false;
        }

        source.volume = Mathf.Lerp(source.volume, 1f, fadeSpeed * Time.deltaTime);
    }
}
