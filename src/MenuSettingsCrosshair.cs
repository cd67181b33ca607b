/*
 * Tints a crosshair preview image from three sliders read as 0–255. Each value is divided by 255
 * to give Unity's 0–1 colour channels.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuSettingsCrosshair : MonoBehaviour
{
    public Slider getValue;
    public Image crosshairPreview;

    int usingCrosshairIndex;

    public Slider sliderR;
    public Slider sliderG;
    public Slider sliderB;

    public void PreviewCrosshair()
    {

    }

    public void UpdateColour()
    {
        // For example, R = 255, G = 128, B = 0 gives about (1, 0.502, 0) with full alpha.
        crosshairPreview.color = new Color(sliderR.value / 255, sliderG.value / 255, sliderB.value / 255, 1);
    }

    // Start is called before the first frame update
    void Start()
    {
        // With getValue unassigned, Start leaves the preview colour unchanged.
        if (getValue == null)
            return;
        PreviewCrosshair();

        UpdateColour();
    }
}
