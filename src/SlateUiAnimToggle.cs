/*
 * Eases a toggle button each frame on unscaled time at rate 20. The upper fill stays full while
 * hovered or toggled, and the lower fill only while hovered. The text turns black when toggled and
 * takes the HUD tint otherwise. Hover also plays the parent panel's sub-hover sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlateUiAnimToggle : MonoBehaviour {

	public SlateUiToggleButton buttonBase;
	public Text textBase;
	public Image imageFill;
	public Image imageFillLower;

	private bool isHover;

	private float transitionTime = 20.0f;

	public void Hover () {
		buttonBase.buttonBase.parentPanel.PlaySubHoverSound ();
		isHover = true;
	}

	public void Unhover () {
		isHover = false;
	}

	void Update () {
		imageFill.fillAmount = Mathf.Lerp (imageFill.fillAmount, (isHover || buttonBase.isToggled) ? 1 : 0, transitionTime * Time.unscaledDeltaTime);
		imageFillLower.fillAmount = Mathf.Lerp (imageFillLower.fillAmount, isHover ? 1 : 0, transitionTime * Time.unscaledDeltaTime);

		Color t = Color.white;

		if (GameSettings.main) {
			t = GameSettings.main.HudGetTint ();
		}

		textBase.color = Color.Lerp (textBase.color, buttonBase.isToggled ? Color.black : t, transitionTime * Time.unscaledDeltaTime);
		// The fill shows the tint fully opaque when toggled and at half alpha otherwise.
		imageFill.color = Color.Lerp (imageFill.color, buttonBase.isToggled ? new Color (t.r, t.g, t.b, 1) : new Color (t.r, t.g, t.b, 0.5f), transitionTime * Time.unscaledDeltaTime);
	}
}
