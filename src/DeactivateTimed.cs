/*
 * Disables its GameObject a set time after each enable. During the last second it can fade an
 * audio source to silence and shrink the object to zero scale. OnEnable captures the original
 * volume and scale once, restores them and resets the timer, and FixedUpdate counts down and
 * applies the fade.
 */
using UnityEngine;

public class DeactivateTimed : MonoBehaviour
{
    float currentTime;
    public float deactivateTime = 4f;

    public bool resetScale = true;
    Vector3 startScale;
    public bool doScale;

    public bool onlyOnce;
    bool hasTriggered;

    public AudioSource fadeAudioSource;
    /// <summary>
    /// A value of -1 means the original volume is not yet captured; the first enable records it,
    /// and later enables restore it.
    /// </summary>
    float startVolume = -1f;

    void OnEnable()
    {
        // With onlyOnce set, later enables skip the reset, so currentTime keeps its expired value
        // and the next FixedUpdate disables the object again.
        if(onlyOnce && hasTriggered)
            return;
        hasTriggered = true;
        
        // Prepare volume
        if(fadeAudioSource != null)
        {
            if(startVolume == -1f)
                startVolume = fadeAudioSource.volume;
            fadeAudioSource.volume = startVolume;
        }

        // Prepare and reset scale if we're scaling this object
        if(startScale == Vector3.zero && doScale)
            startScale = transform.localScale;
        if(doScale && resetScale)
            transform.localScale = startScale;
        currentTime = deactivateTime;
        l = 0f;
        lf = 0f;
    }

    float l;
    float lf;

    /// <summary>
    /// With deactivateTime 4, nothing changes for 3 s. Over the final second, l and lf grow from 0
    /// toward 1, lerping volume and scale down to zero, and the object is disabled once the timer
    /// passes 0.
    /// </summary>
    void FixedUpdate()
    {
        currentTime -= Time.deltaTime;
        if(currentTime < 1f && fadeAudioSource != null)
        {
            lf += Time.deltaTime;
            fadeAudioSource.volume = Mathf.Lerp(startVolume, 0f, lf);
        }
        if(currentTime < 1f && doScale)
        {
            l += Time.deltaTime;
            transform.localScale = Vector3.Lerp(startScale, Vector3.zero, l);
        }
        if(currentTime < 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
