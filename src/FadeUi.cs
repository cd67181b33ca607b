/*
 * Fades a UI Image's alpha between 0 and 1 in baseColor, through coroutines that share one state
 * field. Start caches the Image and begins a fade-out at once. Starting any fade overwrites state,
 * so an older fade loop sees the change on its next frame and stops without snapping to its end
 * value. The normal fades step alpha by fadeSpeed per second; the rapid ones use a fixed rate of
 * 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeUi : MonoBehaviour
{
    /// <summary>
    /// Each running coroutine checks this field and gives up once another fade has replaced its
    /// value.
    /// </summary>
    private FadeState state = FadeState.None;
    public Color baseColor = Color.black;
    public float fadeSpeed = 1f;
    public bool destroyOnFadeComplete = false;
    public float fadeStartDelay = 0f;
    /// <summary>
    /// Overwritten in Start with the Image on this same object, so any value assigned beforehand is
    /// lost.
    /// </summary>
    public Image getImage;

    void Start()
    {
        getImage = GetComponent<Image>();
        StartCoroutine(FadeToZero());
    }

    public void FadeElementIn() {
        StartCoroutine(FadeToFull());
    }

    public void FadeElementOut() {
        StartCoroutine(FadeToZero());
    }

    IEnumerator FadeToZero() {
        // The delay comes before state is set, so a fade still running keeps going while this one
        // waits.
        if(fadeStartDelay != 0f) {
            yield return new WaitForSeconds(fadeStartDelay);
        }
        
        state = FadeState.FadingToZero;
        if (getImage != null)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);

            yield return new WaitForSeconds(.05f);
            float t = 1;
            // With fadeSpeed 1 alpha reaches 0 after about one second, and with 2 after about half
            // a second; a fadeSpeed of 0 or less never ends the loop.
            while (t > 0 && state == FadeState.FadingToZero)
            {
                getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

                t -= fadeSpeed * Time.deltaTime;

                yield return null;
            }

            // The final snap to exactly 0 is needed because the last step usually leaves t
            // slightly below zero without drawing it.
            if (state == FadeState.FadingToZero)
            {
                getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
                state = FadeState.None;
            }
            else
            {
                // An interrupted fade-out leaves here, so the object is not destroyed.
                yield break;
            }
        }

        // Reached when there is no Image, or when the fade-out finished without being interrupted.
        if (destroyOnFadeComplete) {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Unlike the fade-out, this fade has no start delay and never destroys the object.
    /// </summary>
    IEnumerator FadeToFull() {
        state = FadeState.FadingToOne;
        if (getImage != null)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
            yield return new WaitForSeconds(.05f);
            float t = 0;
            while (t < 1 && state == FadeState.FadingToOne)
            {
                getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

                t += fadeSpeed * Time.deltaTime;

                yield return null;
            }

            if (state == FadeState.FadingToOne)
            {
                getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);
                state = FadeState.None;
            }
        }
    }

    public void FadeElementInRapid()
    {
        StartCoroutine(FadeToFullRapid());
    }

    public void FadeElementOutRapid()
    {
        StartCoroutine(FadeToZeroRapid());
    }

    /// <summary>
    /// Same steps as FadeToZero without the delay, the null check or the destroy; the fixed rate of
    /// 3 empties alpha in about a third of a second.
    /// </summary>
    IEnumerator FadeToZeroRapid()
    {
        state = FadeState.FadingToZero;
        getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);

        yield return new WaitForSeconds(.05f);
        float t = 1;
        while (t > 0 && state == FadeState.FadingToZero)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

            t -= 3f * Time.deltaTime;

            yield return null;
        }

        if (state == FadeState.FadingToZero)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
            state = FadeState.None;
        }
    }

    IEnumerator FadeToFullRapid()
    {
        state = FadeState.FadingToOne;
        getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0);
        
        yield return new WaitForSeconds(.05f);
        float t = 0;
        while (t < 1 && state == FadeState.FadingToOne)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

            t += 3f * Time.deltaTime;

            yield return null;
        }

        if (state == FadeState.FadingToOne)
        {
            getImage.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);
            state = FadeState.None;
        }
    }

    enum FadeState
    {
        None,
        FadingToZero,
        FadingToOne
    }
}
