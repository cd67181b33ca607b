/*
 * Drives the HUD's text and icon prompts. Timed messages queue in upperPrompts, and each
 * FixedUpdate counts their displayTime down, drops expired ones and redraws the first three into
 * upperDisplay. The center prompt shows one message until centerMessageDisplayTime runs out, and
 * then FixedUpdate clears and hides it. Coroutines show the low-ammo and no-ammo icons and share
 * one busy flag. The interact prompt and the no-secondary-fire icon are toggled directly, and
 * sounds play through UiController.main.audioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiPrompt : MonoBehaviour
{
    #region PROPERTIES
    public UnityEngine.UI.Text upperDisplay;
    public UnityEngine.UI.Text centerPrompt;
    public AudioClip centerPromptSound;
    /// <summary>
    /// Seconds left for the center prompt. Any value at or below zero means the prompt should be
    /// hidden.
    /// </summary>
    float centerMessageDisplayTime;


    public List<UpperMessagePrompt> upperPrompts = new List<UpperMessagePrompt>();

    public GameObject promptLowAmmo;
    public GameObject promptNoMod;
    public GameObject promptNoAmmo;

    public AudioClip lowAmmoSound;
    public AudioClip noAmmoSound;

    /// <summary>
    /// Both the low-ammo and the no-ammo coroutines set this flag. While either is running, a call
    /// to either prompt is ignored, and so is its sound.
    /// </summary>
    bool animatingPromptLowAmmo;

    public bool uiInteractPromptUp;
    public UnityEngine.UI.Text uiInteractPrompt;
    public Image uiInteractPromptHand;
    public AudioClip soundInteractPromptOn;
    public AudioClip soundInteractPromptOff;

    public GameObject noSecondaryFirePrompt;
    public AudioClip noSecondaryFirePromptSound;


    #endregion

    #region GENERAL FUNCTIONS
    public class UpperMessagePrompt
    {
        public string text;
        public float displayTime;
    }


    public void AddToUpperStack(string text)
    {
        // A default lifetime of 2 seconds, counted down in FixedUpdate.
        AddToUpperStackWithDisplayTime(text, 2.0f);
    }

    public void AddToUpperStackWithDisplayTime(string text, float dispTime)
    {
        UpperMessagePrompt newPrompt = new UpperMessagePrompt();
        newPrompt.text = text;
        newPrompt.displayTime = dispTime;
        // Redrawing here makes the message appear at once rather than at the next FixedUpdate.
        upperPrompts.Add(newPrompt);

        RedrawUpperPrompts();
    }
    #endregion

    #region UI REFRESH
    void FixedUpdate()
    {
        UpdateUpperPrompts();
        UpdateCenterPrompt();
    }


    #region UPPER PROMPTS
    void UpdateUpperPrompts()
    {
        // first check if count is over 0
        if (upperPrompts.Count == 0)
        {
            return;
        }

        // Expired entries are gathered first and removed afterwards, because a List cannot be
        // modified while foreach is enumerating it.
        List<UpperMessagePrompt> promptsToRemove = new List<UpperMessagePrompt>();

        foreach (UpperMessagePrompt u in upperPrompts)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so lifetimes count
            // down in fixed steps.
            u.displayTime -= Time.deltaTime;

            if (u.displayTime <= 0f)
            {
                promptsToRemove.Add(u);
            }
        }

        foreach (UpperMessagePrompt u in promptsToRemove)
        {
            upperPrompts.Remove(u);
        }

        RedrawUpperPrompts();
    }

    void RedrawUpperPrompts()
    {
        int count = 0;

        string textCompound = "";

        foreach (UpperMessagePrompt u in upperPrompts)
        {
            count++;
            // Only the three oldest live messages are shown, and later ones wait until earlier
            // ones expire. Example: with five queued, messages 1 to 3 show, and the 4th appears
            // once the 1st is removed.
            if (count > 3)
            {
                break;
            }

            textCompound = textCompound + u.text + "\n";
        }

        upperDisplay.text = textCompound;
    }
    #endregion

    #region CENTER PROMPTS
    void UpdateCenterPrompt()
    {
        if (centerMessageDisplayTime > 0f)
        {
            centerMessageDisplayTime -= Time.deltaTime;
        }
        else
        {
            // The activeSelf check makes the clear-and-hide step run once rather than on every
            // fixed step.
            if (centerPrompt.gameObject.activeSelf)
            {
                centerPrompt.text = "";
                centerPrompt.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Replaces any center message still showing and restarts its timer. DisplayCenterPromptQuiet
    /// does the same without the sound.
    /// </summary>
    public void DisplayCenterPrompt(string message, float displayTime)
    {
        UiController.main.audioSource.PlayOneShot(centerPromptSound);
        centerPrompt.text = message;
        centerPrompt.gameObject.SetActive(true);
        centerMessageDisplayTime = displayTime;
    }

    public void DisplayCenterPromptQuiet(string message, float displayTime)
    {
        centerPrompt.text = message;
        centerPrompt.gameObject.SetActive(true);
        centerMessageDisplayTime = displayTime;
    }

    #endregion
    #endregion

    #region CENTER ICON PROMPTS
    public void PromptLowAmmo()
    {
        if (!animatingPromptLowAmmo)
        {
            UiController.main.audioSource.PlayOneShot(lowAmmoSound);
            StartCoroutine(AnimatePromptLowAmmo());
        }
    }

    /// <summary>
    /// Blinks the icon on for 0.04 s and off for 0.04 s, then keeps it on for 1 s before hiding it
    /// and releasing the shared flag.
    /// </summary>
    IEnumerator AnimatePromptLowAmmo()
    {
        animatingPromptLowAmmo = true;
        promptLowAmmo.SetActive(true);
        yield return new WaitForSeconds(0.04f);
        promptLowAmmo.SetActive(false);
        yield return new WaitForSeconds(0.04f);
        promptLowAmmo.SetActive(true);
        yield return new WaitForSeconds(1f);
        promptLowAmmo.SetActive(false);
        animatingPromptLowAmmo = false;
    }

    public void PromptNoAmmo()
    {
        if (!animatingPromptLowAmmo)
        {
            UiController.main.audioSource.PlayOneShot(noAmmoSound);
            StartCoroutine(AnimatePromptNoAmmo());
        }
    }

    IEnumerator AnimatePromptNoAmmo()
    {
        animatingPromptLowAmmo = true;
        promptNoAmmo.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        promptNoAmmo.SetActive(false);
        animatingPromptLowAmmo = false;
    }
    #endregion

    #region INTERACT
    public void SetInteractPrompt(string text)
    {
        // Null or empty text hides the prompt. The off sound plays on every such call, even when
        // the prompt is already hidden.
        if (string.IsNullOrEmpty(text))
        {
            uiInteractPromptUp = false;
            UiController.main.audioSource.PlayOneShot(soundInteractPromptOff);
            uiInteractPrompt.text = "";
            uiInteractPrompt.enabled = false;
            uiInteractPromptHand.enabled = false;
            return;
        }

        uiInteractPromptUp = true;

        UiController.main.audioSource.PlayOneShot(soundInteractPromptOn);
        uiInteractPrompt.text = text;
        uiInteractPrompt.enabled = true;
        uiInteractPromptHand.enabled = true;
    }

    /// <summary>
    /// No busy flag guards this prompt, so overlapping calls start separate coroutines, and the
    /// first one to finish hides the icon.
    /// </summary>
    public void NoSecondaryFirePrompt()
    {
        StartCoroutine(NoSecondaryFirePromptTimed());
    }

    IEnumerator NoSecondaryFirePromptTimed()
    {
        UiController.main.audioSource.PlayOneShot(noSecondaryFirePromptSound);
        noSecondaryFirePrompt.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        noSecondaryFirePrompt.SetActive(false);
    }
    #endregion
}
