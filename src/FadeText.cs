/*
 * Fades a UI Text's alpha between 0 and 1 in its base color using coroutines, and it begins with a
 * fade-out when the component starts. All fades share one state field, and each loop runs only
 * while that state still matches its own direction. Starting the opposite fade therefore makes the
 * running one quit without writing its final color. The rapid variants use a fixed rate of 3 per
 * second instead of fadeSpeed, and they skip the start delay and the null check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeText : MonoBehaviour
{
    private enum FadeState
    {
        None,
        FadingToZero,
        FadingToOne
    }

    private FadeState state = FadeState.None;

    public Color baseColor = Color.black;

    public bool destroyOnFadeComplete;

    public float fadeSpeed = 1f;

    public float fadeStartDelay = 0f;

    public Text getText;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector assignment with the Text on this object. If there is none, the
        // normal fades skip all coloring, but FadeToZero still honors destroyOnFadeComplete.
        getText = GetComponent<Text>();
        StartCoroutine(FadeToZero());
    }

    public void FadeElementIn()
    {
        StartCoroutine(FadeToFull());
    }

    public void FadeElementOut()
    {
        StartCoroutine(FadeToZero());
    }

    IEnumerator FadeToZero()
    {
        // The delay runs before state is set, so a fade-in started during the wait is overridden
        // when this fade-out claims the state.
        if (fadeStartDelay != 0f)
            yield return new WaitForSeconds(fadeStartDelay);

        state = FadeState.FadingToZero;
        if (getText != null)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

            yield return new WaitForSeconds(0.05f);

            float t = 1f;

            // With fadeSpeed 1 the alpha drops by about 1 per second, so the fade takes about a
            // second after the 0.05 s hold at full alpha.
            while (t > 0f && state == FadeState.FadingToZero)
            {
                getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

                t -= (fadeSpeed * Time.deltaTime);

                yield return null;
            }

            if (state == FadeState.FadingToZero)
            {
                getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

                state = FadeState.None;
            }
            else
                yield break;
        }

        // Reached only when the fade finished or there was no Text. A fade cancelled by another
        // leaves the object alive.
        if (destroyOnFadeComplete)
            Destroy(gameObject);
    }

    IEnumerator FadeToFull()
    {
        state = FadeState.FadingToOne;
        if (getText != null)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

            yield return new WaitForSeconds(0.05f);

            float t = 0f;

            while (t < 1f && state == FadeState.FadingToOne)
            {
                getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

                t += (fadeSpeed * Time.deltaTime);

                yield return null;
            }

            if (state == FadeState.FadingToOne)
            {
                getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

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

    IEnumerator FadeToZeroRapid()
    {
        state = FadeState.FadingToZero;

        getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

        yield return new WaitForSeconds(0.05f);

        float t = 1f;

        while (t > 0f && state == FadeState.FadingToZero)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

            // The fixed rate takes about a third of a second from 1 to 0, whatever fadeSpeed is.
            t -= (3f * Time.deltaTime);

            yield return null;
        }

        if (state == FadeState.FadingToZero)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

            state = FadeState.None;
        }
    }

    IEnumerator FadeToFullRapid()
    {
        state = FadeState.FadingToOne;

        getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 0f);

        yield return new WaitForSeconds(0.05f);

        float t = 0f;

        while (t < 1f && state == FadeState.FadingToOne)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, t);

            t += (3f * Time.deltaTime);

            yield return null;
        }

        if (state == FadeState.FadingToOne)
        {
            getText.color = new Color(baseColor.r, baseColor.g, baseColor.b, 1f);

            state = FadeState.None;
        }
    }
}
