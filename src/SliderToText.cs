/*
 * Mirrors the linked slider's value into the Text on this object each frame, and does nothing if
 * there is no Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderToText : MonoBehaviour
{
    Text textObject;
    public Slider slider;

    void Awake()
    {
        textObject = GetComponent<Text>();
    }

    void Update()
    {
        if (textObject == null)
            return;

        textObject.text = slider.value.ToString();
    }
}
