/*
 * Eases a menu button toward its hover or rest look every frame. The label slides, the mask fills,
 * the base image fades and fills in the HUD tint, and the setting text changes color. All of it
 * uses Lerp on unscaled time, so it keeps running while timeScale is 0. Hover and Unhover only set
 * the flag that Update reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlateUiAnimButton : MonoBehaviour {

	public SlateUiButton baseButton;
	public Image imageBase;
	public Image imageMask;
	public Transform extender;

	private bool isHover;

	/// <summary>
	/// The Lerp rate per second. At 60 fps each frame closes about a third of the remaining gap (20
	/// × 0.0167 ≈ 0.33).
	/// </summary>
	private float transitionTime = 20.0f;
	[HideInInspector]
	public bool doModifyColor = true;

	public bool animateText = true;

	public void Hover () {
		isHover = true;
	}

	public void Unhover () {
		isHover = false;
	}

	void Update () {
		if (animateText) {
			// The label's x position heads to 273.5 while hovered and to 294 otherwise.
			baseButton.buttonText.transform.localPosition = Vector3.Lerp (baseButton.buttonText.transform.localPosition, new Vector3 (isHover ? 273.5f : 294, 0, 0), transitionTime * Time.unscaledDeltaTime);
		}

		if (extender) {
			// The extender follows baseButton.extentionRange directly, with no easing.
			extender.localPosition = new Vector3 (baseButton.extentionRange, 0, 0);
		}

		if (imageMask)
			imageMask.fillAmount = Mathf.Lerp (imageMask.fillAmount, isHover ? 1 : 0, transitionTime * Time.unscaledDeltaTime);

		Color tint = Color.white;

		if (GameSettings.main) {
			tint = GameSettings.main.HudGetTint ();
		}

		if (doModifyColor) {
			// The base image's alpha heads to 1 when hovered and 0.5 otherwise, and its fill heads
			// to 1 and 0.9.
			imageBase.color = Color.Lerp (imageBase.color, new Color (tint.r, tint.g, tint.b, isHover ? 1.0f : 0.5f), transitionTime * Time.unscaledDeltaTime);
			imageBase.fillAmount = Mathf.Lerp (imageBase.fillAmount, !isHover ? 0.9f : 1.0f, transitionTime * Time.unscaledDeltaTime);
		}

		if (!baseButton || !baseButton.settingText)
			return;

		// Toggle types fade their setting text out on hover. Other buttons turn it black on hover
		// and white otherwise. Both ease at twice the normal rate.
		if (baseButton.buttonType == SlateUiButton.Type.ToggleMulti || baseButton.buttonType == SlateUiButton.Type.ToggleSingle) {
			baseButton.settingText.color = Color.Lerp (baseButton.settingText.color, new Color (tint.r, tint.g, tint.b, isHover ? 0.0f : 1), transitionTime * 2f * Time.unscaledDeltaTime);
		} else {
			baseButton.settingText.color = Color.Lerp (baseButton.settingText.color, isHover ? Color.black : Color.white, transitionTime * 2f *  Time.unscaledDeltaTime);
		}
	}

}
