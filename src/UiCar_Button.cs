/*
 * Plays the highlight or click clip through the car menu's main audio source. It does nothing when
 * that clip or the menu controller is missing.
 */
using UnityEngine;

public class UiCar_Button : MonoBehaviour
{
	public AudioClip soundHighlight;

	public AudioClip soundClick;

	public void ButtonHighlight()
	{
		if (soundHighlight && CarMenuController.main)
		{
			CarMenuController.main.PlaySoundOnMain(soundHighlight);
		}
	}

	public void ButtonClick()
	{
		if (soundClick && CarMenuController.main)
		{
			CarMenuController.main.PlaySoundOnMain(soundClick);
		}
	}
}
