/*
 * Typewriter reveal. Awake takes the Text's authored content, clears it and starts PlayText.
 * PlayText waits 3 s in ending mode, then adds one character every 0.025 s and calls
 * CarMenuController.main.Flutter for each. A 400-character story takes about 10 s plus frame
 * rounding. If bgimg is set, it fades in after 16 s. In ending mode, any key after the text is
 * done loads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiTextTypeWriter : MonoBehaviour
{
    Text txt;
    string story;

    bool endReached;

    public bool isEnding = true;

    public Image bgimg;

    private void Awake()
    {
        txt = GetComponent<Text>();
        // The authored text is kept as the script, then cleared so it can be typed out.
        story = txt.text;
        txt.text = "";

        StartCoroutine("PlayText");

        if (bgimg)
            StartCoroutine("RevealBackground");
    }

    IEnumerator PlayText()
    {

        if (isEnding)
            yield return new WaitForSeconds(3f);

        yield return null;
        foreach (char c in story)
        {

            CarMenuController.main.Flutter();

            txt.text += c;
            yield return new WaitForSeconds(0.025f);
        }

        endReached = true;
    }

    private void Update()
    {
        if (!endReached)
            return;

        if (!isEnding)
            return;

        // Input.anyKey is true while a key is held, so a key still held when typing ends triggers
        // the load at once.
        if (Input.anyKey)
            SceneManager.LoadScene(1);
    }

    IEnumerator RevealBackground()
    {
        yield return new WaitForSeconds(16f);
        if (bgimg != null)
        {
            float alpha = 0;
            while (alpha < 1)
            {
                // Alpha rises by deltaTime / 9, reaching 1 after about 9 s. The final assignment
                // pins it to exactly 1 after any overshoot.
                alpha += Time.deltaTime / 9;

                bgimg.color = new Color(1, 1, 1, alpha);

                yield return null;
            }
            bgimg.color = new Color(1, 1, 1, 1);
        }

    }

}
