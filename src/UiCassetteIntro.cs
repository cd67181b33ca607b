/*
 * Plays the level's cassette title card each time the object is enabled. After one frame it reads
 * the current CassetteController, then reveals the cassette image, the title and the description
 * one second apart, each with a sound, and hides all three four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiCassetteIntro : MonoBehaviour
{
    public Image cassette;
    public Text title;
    public Text description;
    public AudioClip soundBang;

    private void OnEnable()
    {
        StartCoroutine(TimedDisplay());
    }

    IEnumerator TimedDisplay()
    {
        // Waits one frame before reading CassetteController.main; if there is none, nothing is
        // shown.
        yield return null;
        if (CassetteController.main)
        {
            title.text = LevelData.e1_cassettenicenames[CassetteController.main.levelDataIndex];
            description.text = CassetteController.main.levelDescription;
            yield return new WaitForSeconds(1f);
            UiController.main.audioSource.PlayOneShot(soundBang);
            cassette.enabled = true;
            yield return new WaitForSeconds(1f);
            UiController.main.audioSource.PlayOneShot(soundBang);
            title.gameObject.SetActive(true);
            yield return new WaitForSeconds(1f);
            UiController.main.audioSource.PlayOneShot(soundBang);
            description.gameObject.SetActive(true);
            yield return new WaitForSeconds(4f);
            description.gameObject.SetActive(false);
            title.gameObject.SetActive(false);
            cassette.enabled = false;
        }
    }
}
