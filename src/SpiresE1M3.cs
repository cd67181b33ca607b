/*
 * Counts down destroyed spires and shows a centre prompt for each of the counts 3 to 0. Once none
 * remain, it plays the completion sound and deactivates the end door.
 */
using UnityEngine;

public class SpiresE1M3 : MonoBehaviour
{
	public int spires = 4;

	public AudioSource completeAudioSource;

	public GameObject endDoor;

	public void SpireDestroyed()
	{
		spires--;
		// Counts outside 0 to 3 show no prompt. With a starting value above 4, the first few
		// destructions pass silently.
		switch (spires)
		{
		case 3:
			UiController.main.uiPrompt.DisplayCenterPrompt("3 remaining...", 3f);
			break;
		case 2:
			UiController.main.uiPrompt.DisplayCenterPrompt("2 remaining...", 3f);
			break;
		case 1:
			UiController.main.uiPrompt.DisplayCenterPrompt("1 remaining...", 3f);
			break;
		case 0:
			UiController.main.uiPrompt.DisplayCenterPrompt("Lockdown Disabled", 3f);
			break;
		}
		// The check uses less-than-or-equal, so a count that drops below zero still runs the
		// completion steps.
		if (spires <= 0)
		{
			completeAudioSource.Play();
			endDoor.SetActive(value: false);
		}
	}
}
