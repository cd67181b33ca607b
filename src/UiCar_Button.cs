using UnityEngine;

public class UiCar_Button : MonoBehaviour
{
	public AudioClip soundHighlight;

	public AudioClip soundClick;

	public void ButtonHighlight()
	{
		if ((bool)soundHighlight && (bool)CarMenuController.main)
		{
			CarMenuController.main.PlaySoundOnMain(soundHighlight);
		}
	}

	public void ButtonClick()
	{
		if ((bool)soundClick && (bool)CarMenuController.main)
		{
			CarMenuController.main.PlaySoundOnMain(soundClick);
		}
	}
}
