/*
 * Mirrors a slider's value into a text label. It can use a special label for zero, names picked by
 * index, or a one-decimal number. Start picks the mode from floatValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSettingsSetPreview : MonoBehaviour
{
    public Text previewValue;
    public Slider sliderValue;

    public string ifSetToZero = "";

    public string[] namedValue;

    public bool floatValue;

    public void UpdateValue()
    {
        // The zero label is used only when it is non-empty and the slider is exactly 0.
        if (!string.IsNullOrEmpty(ifSetToZero) && sliderValue.value == 0)
        {
            previewValue.text = ifSetToZero;
            return;
        }

        if (namedValue.Length == 0)
        {
            previewValue.text = sliderValue.value.ToString();
            return;
        }
        // The value is rounded to pick a name, so 2.6 shows namedValue[3]. The slider range must
        // stay within the array.
        previewValue.text = namedValue[Mathf.RoundToInt(sliderValue.value)];
    }
    public void UpdateValueFloat()
    {
        if (!string.IsNullOrEmpty(ifSetToZero) && sliderValue.value == 0)
        {
            previewValue.text = ifSetToZero;
            return;
        }

        // "F1" keeps one decimal, so 1.234 shows as 1.2, with the current culture's decimal
        // separator.
        previewValue.text = sliderValue.value.ToString("F1");
    }

    private void Start()
    {
        if (!floatValue)
            UpdateValue();
        else
            UpdateValueFloat();
    }

}
