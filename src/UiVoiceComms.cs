/*
 * Plays a scripted radio call: a list of voiced lines, each shown with a speaker name, portrait
 * and subtitle, followed by trigger actions. Activate stores the lines and triggers in fields and
 * starts one of two coroutines, chosen by whether UiController.main reports a cinematic. The
 * regular path animates a call panel open, steps through the lines, then animates it closed. The
 * cinematic path waits two seconds and uses a separate set of elements with no fill animation.
 * Both run the lines from currentInteraction onward and fire every post trigger when finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiVoiceComms : MonoBehaviour
{
    [System.Serializable]
    public class Interaction
    {
        public string voiceSubtitle;
        public AudioClip voiceClip;
        public Character character = Character.Johnny;
    }
    public enum Character
    {
        Johnny,
        Tias,
        Exec,
        Maw,
        CityComm,
        Syn,
        Ripper
    }
    public Interaction[] interactions;

    //Post Interaction...
    public TriggerAction[] postTriggers;

    public Image elementBg;
    public Image elementTextBg;
    public Text elementText;
    public Text elementSubtitle;
    public Image elementPortrait;
    public AudioSource voiceAudioSource;
    public GameObject portraitDisplay;

    /// <summary>
    /// True only from the start of a call coroutine until talking begins; in that window Activate
    /// does not start a second coroutine.
    /// </summary>
    private bool isAnimating = false;
    [HideInInspector]
    public bool startTalking = false;

    int currentInteraction = 0;

    public AudioClip phoneCallSound;
    public AudioClip phoneCallHangUpSound;
    public Sprite callBgSprite;
    public Sprite callBgSprite_Incoming;

    public Sprite portraitExec;
    public Sprite portraitTias;
    public Sprite portraitSyn;
    public Sprite portraitRipper;

    public Image elementBgCinematic;
    public Image elementTextBgCinematic;
    public Text elementTextCinematic;
    public Text elementSubtitleCinematic;
    public Image elementPortraitCinematic;
    public GameObject portraitDisplayCinematic;

    public void Activate(Interaction[] ingestInteractions, TriggerAction[] postTrigger)
    {
        if (startTalking)
            return;
        // A call that arrives while the panel is still opening overwrites these fields and resets
        // the index. The running coroutine reads the fields later, so it plays the newer lines.
        postTriggers = postTrigger;
        currentInteraction = 0;
        interactions = ingestInteractions;
        if (!UiController.main.inCinematic)
        {
            if (!isAnimating)
                StartCoroutine(AnimateOn());
        }
        else
        {
            if (!isAnimating)
                StartCoroutine(AnimateOnCinematic());
        }
    }
    IEnumerator AnimateOn()
    {
        elementBg.enabled = true;
        isAnimating = true;
        float t;

        elementBg.fillAmount = 0f;
        elementBg.sprite = callBgSprite_Incoming;
        t = 0f;
        while (t < 1f)
        {
            elementBg.fillAmount = t;
            // The fill rises at three units per second, so opening takes about a third of a
            // second; the closing loop below mirrors this.
            t += 3f * Time.deltaTime;
            yield return null;
        }
        elementBg.fillAmount = 1f;

        yield return new WaitForSeconds(0.5f);
        elementBg.sprite = callBgSprite;
        isAnimating = false;
        startTalking = true;
        // Subtitle text and its backing follow the game setting, while the speaker name and
        // portrait always show.
        elementTextBg.enabled = GameSettings.main.SubtitlesEnabled();
        elementText.enabled = true;
        elementSubtitle.enabled = GameSettings.main.SubtitlesEnabled();
        elementPortrait.enabled = true;
        portraitDisplay.SetActive(true);
        while (currentInteraction < interactions.Length)
        {
            voiceAudioSource.PlayOneShot(interactions[currentInteraction].voiceClip);
            elementPortrait.sprite = GetCharacterPortrait(interactions[currentInteraction].character);
            elementText.text = GetCharacterName(interactions[currentInteraction].character);
            elementSubtitle.text = interactions[currentInteraction].voiceSubtitle;
            // Waits for the clip's own length before moving on, so the lines play back to back
            // without overlapping.
            yield return new WaitForSeconds(interactions[currentInteraction].voiceClip.length);
            currentInteraction += 1;
            yield return null;
        }
        elementText.enabled = false;
        elementSubtitle.enabled = false;
        elementTextBg.enabled = false;
        portraitDisplay.SetActive(false);
        t = 1f;
        while (t > 0f)
        {
            elementBg.fillAmount = t;
            t -= 3f * Time.deltaTime;
            yield return null;
        }
        elementBg.fillAmount = 0f;
        elementBg.enabled = false;
        elementPortrait.enabled = false;
        startTalking = false;
        // The post triggers run only after the panel has closed and startTalking is cleared, so a
        // trigger that starts another call is accepted.
        foreach (var v in postTriggers)
        {
            v.Activate();
        }
    }
    public string GetCharacterName(Character c)
    {
        switch (c)
        {
            case Character.Tias:
                return "S.A.M.M";
            case Character.Exec:
                return "Exec";
            case Character.Syn:
                return "Syn";
            case Character.Ripper:
                return "Ripper";
            // Johnny, Maw and CityComm have no case here, so all of them show "Unnamed".
            default:
                return "Unnamed";
        }
    }
    public Sprite GetCharacterPortrait(Character c)
    {
        switch (c)
        {
            case Character.Exec:
                return portraitExec;
            case Character.Tias:
                return portraitTias;
            case Character.Syn:
                return portraitSyn;
            case Character.Ripper:
                return portraitRipper;
            default:
                // The same three characters get a null portrait.
                return null;
        }
    }
    IEnumerator AnimateOnCinematic()
    {
        isAnimating = true;
        yield return new WaitForSeconds(2f);
        elementBgCinematic.sprite = callBgSprite;
        isAnimating = false;
        startTalking = true;
        // Unlike the regular path, the cinematic panel shows subtitles whatever the subtitle
        // setting is.
        elementTextBgCinematic.enabled = true;
        elementTextCinematic.enabled = true;
        elementSubtitleCinematic.enabled = true;
        elementPortraitCinematic.enabled = true;
        portraitDisplayCinematic.SetActive(true);
        while (currentInteraction < interactions.Length)
        {
            voiceAudioSource.PlayOneShot(interactions[currentInteraction].voiceClip);
            elementPortraitCinematic.sprite = GetCharacterPortrait(interactions[currentInteraction].character);
            elementTextCinematic.text = GetCharacterName(interactions[currentInteraction].character);
            elementSubtitleCinematic.text = interactions[currentInteraction].voiceSubtitle;
            yield return new WaitForSeconds(interactions[currentInteraction].voiceClip.length);
            currentInteraction += 1;
            yield return null;
        }
        elementTextCinematic.enabled = false;
        elementSubtitleCinematic.enabled = false;
        elementTextBgCinematic.enabled = false;
        portraitDisplayCinematic.SetActive(false);
        elementPortraitCinematic.enabled = false;
        startTalking = false;
        foreach (var v in postTriggers)
        {
            v.Activate();
        }
    }
}
