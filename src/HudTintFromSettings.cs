/*
 * Each physics step copies the HUD tint from the global settings into this object's Image, or into
 * its Text when there is no Image. It keeps the element's own alpha, so fades applied to the
 * element still work.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudTintFromSettings : MonoBehaviour
{
    private Image im;
    private Text te;

    void Awake()
    {
        te = GetComponent<Text>();
        im = GetComponent<Image>();
    }

    void FixedUpdate()
	{
        if (GameSettings.main == null)
            return;

        Color hudTintUse = GameSettings.main.HudGetTint();

        if (im)
        {
            im.color = new Color(hudTintUse.r, hudTintUse.g, hudTintUse.b, im.color.a);
        }
        else if (te)
        {
            te.color = new Color(hudTintUse.r, hudTintUse.g, hudTintUse.b, te.color.a);
        }
    }
}
