/*
 * Plays a short glitch-style reveal on a UI image, a UI text or both, whenever the object is
 * enabled or DoAnimation is called. Configure stores the original colours once and hides both
 * elements. The Flutter coroutine then disables any Button and scrambles the text. It flickers the
 * colours, and the image sprite, for a few 0.04 s frames, then restores colours, sprite and text
 * and re-enables the button after 0.2 s. The fluttering flag stops runs from overlapping. Realtime
 * waits keep the animation running while game time is scaled to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TurboUi_AnimateOn : MonoBehaviour
{
    public bool pauseOnEnable = true;

    public UnityEngine.UI.Image animateImage;
    public UnityEngine.UI.Text animateText;

    Color imageInitColour;
    Color textInitColour;
    string textInitString;

    public int flutterRangeMax = 3;
    public Sprite[] flutterSprites = new Sprite[0];
    public AudioClip[] flutterSounds = new AudioClip[0];

    public bool fluttering;

    public AudioSource mainAudio;
    /// <summary>
    /// Set once the original colours are stored, so later Configure calls, which leave the elements
    /// transparent, do not overwrite them with the hidden colour.
    /// </summary>
    bool cached;

    void Awake()
    {
        if (mainAudio == null)
            mainAudio = GetComponent<AudioSource>();
        if (animateImage == null && GetComponent<UnityEngine.UI.Image>())
            animateImage = GetComponent<UnityEngine.UI.Image>();
        if (animateText == null && GetComponent<UnityEngine.UI.Text>())
            animateText = GetComponent<UnityEngine.UI.Text>();
    }

    void FullReset()
    {
        fluttering = false;
    }

    void OnEnable()
    {
        Configure();
        // Clearing fluttering means the check below always passes on enable, so a coroutine cut
        // off by an earlier disable cannot block the new one.
        FullReset();
        if (fluttering)
            return;
        StartCoroutine(Flutter(pauseOnEnable));
    }

    public void OnDisable()
    {
        // Restores only after a text has been scrambled at least once; textInitString stays null
        // until then.
        if (animateText && textInitString != null)
            animateText.text = textInitString;
    }

    void Configure()
    {
        if (!cached)
        {
            cached = true;

            if (animateImage)
                imageInitColour = animateImage.color;
            if (animateText)
                textInitColour = animateText.color;
        }

        if (animateImage)
            animateImage.color = new Color(1, 1, 1, 0);
        if (animateText)
            animateText.color = new Color(1, 1, 1, 0);
    }

    public void DoAnimation(bool recache)
    {
        if (fluttering)
            return;

        Configure();

        StartCoroutine(Flutter(false));
    }

    IEnumerator Flutter(bool doPause)
    {
        if (GetComponent<Button>())
            GetComponent<Button>().enabled = false;

        fluttering = true;

        if (doPause)
            yield return new WaitForSecondsRealtime(Random.Range(.1f,.3f));

        if (animateText)
        {
            // Saves the text before scrambling so it can be restored below and in OnDisable.
            textInitString = animateText.text;
            string s = "";
            // Builds a string of the same length with each character randomly @ or #, so "Play"
            // becomes four such symbols, for example "#@@#".
            for (int i = 0; i < animateText.text.Length; i++)
                s += Random.Range(0.0f, 1.0f) > .5f ? "@" : "#";
            animateText.text = s;
        }

        // Int Random.Range excludes its max, so with flutterRangeMax 3 there are 1 or 2 flicker
        // frames.
        int fc = Random.Range(1, flutterRangeMax);
        while(fc>0)
        {
            if (animateImage)
            {
                if (flutterSprites.Length > 0)
                    animateImage.overrideSprite = flutterSprites[Random.Range(0, flutterSprites.Length)];
                animateImage.color = Random.Range(0.0f, 1.0f) > .5f ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 1);
            }
            if (animateText)
                animateText.color = Random.Range(0.0f, 1.0f) > .5f ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0);

            fc--;
            yield return new WaitForSecondsRealtime(0.04f);
        }

        if (animateImage)
        {
            animateImage.overrideSprite = null;
            animateImage.color = imageInitColour;
        }
        if (animateText)
        {
            animateText.color = textInitColour;
            yield return new WaitForSecondsRealtime(Random.Range(.04f, .1f));
            animateText.text = textInitString;
        }

        // Cleared before the final wait, so a new animation may start while the button is still
        // disabled.
        fluttering = false;

        yield return new WaitForSecondsRealtime(0.2f);
        if (GetComponent<Button>())
            GetComponent<Button>().enabled = true;
    }
}
