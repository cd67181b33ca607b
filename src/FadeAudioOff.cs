/*
 * Once activated through the trigger system, this eases an AudioSource's volume toward silence
 * every physics step, and nothing here ever stops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAudioOff : TriggerAction
{
    public float fadeSpeed = 0.35f;

    public AudioSource source;

    private bool isActive;

    public override void Activate ()
    {
        base.Activate();

        isActive = true;
    }

	public void FixedUpdate ()
    {
        if (!isActive)
            return;

        source.volume = Mathf.Lerp(source.volume, 0f, fadeSpeed * Time.deltaTime);
    }
}
