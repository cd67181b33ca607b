/*
 * Plays the highlight or click clip as a one-shot on mainAudioSource; each method does nothing if
 * the clip or the source is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurboUi_Button : MonoBehaviour
{
    public AudioSource mainAudioSource;

    public AudioClip soundHighlight;
    public AudioClip soundClick;

    public void ButtonHighlight()
    {
        if (soundHighlight && mainAudioSource)
            mainAudioSource.PlayOneShot(soundHighlight);
    }

    public void ButtonClick()
    {
        if (soundClick && mainAudioSource)
            mainAudioSource.PlayOneShot(soundClick);
    }
}
