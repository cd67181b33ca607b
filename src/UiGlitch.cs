/*
 * Loops forever: shows the main sprite for a random 0.5 to 1.8 seconds, then one random glitch
 * frame for a single frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiGlitch : MonoBehaviour
{
    public Image renderme;
    public Sprite main;
    public Sprite[] randomFrames;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Glitch());
    }

    IEnumerator Glitch() {
        while(true) {
            renderme.sprite = main;
            yield return new WaitForSeconds(Random.Range(0.5f, 1.8f));
            // randomFrames needs at least one sprite; the integer Range excludes its upper bound,
            // so the index is always in range.
            renderme.sprite = randomFrames[Random.Range(0, randomFrames.Length)];
            yield return null;
        }
    }
}
