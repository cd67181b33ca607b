/*
 * Shows a message with an optional one-shot sound, either at once or after waitTime seconds.
 * isSpecialMessage sends it to ShowSpecialPickup with the icon; otherwise isQuiet chooses the
 * quiet center prompt over the normal one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerMessageActivated : TriggerAction
{
	[TextArea(3, 10)]
	public string message = "";
	public float displayTime = 3f;
	public AudioClip playSound;
	public bool isSpecialMessage;
	public Sprite specialMessageIcon;

	public float waitTime = 0f;

	private bool triggered;

	public bool isQuiet;

	public override void Activate()
	{
		base.Activate();

		triggered = true;

		SaveTrigger();

		// Only an exact 0 shows the message immediately. Any other value goes through the
		// coroutine.
		if (waitTime == 0)
		{
			PlaySound();

			if (!isSpecialMessage)
			{
				if (!isQuiet)
				{
					UiController.main.uiPrompt.DisplayCenterPrompt(message, displayTime);
				}
				else
				{
					UiController.main.uiPrompt.DisplayCenterPromptQuiet(message, displayTime);
				}
			}
			else
			{
				// ShowSpecialPickup also receives playSound, after PlaySound has already been
				// called with the same clip.
				UiController.main.ShowSpecialPickup(message, specialMessageIcon, playSound);
			}
		}
		else
		{
			StartCoroutine(DelayedMessage());
		}
	}

	private IEnumerator DelayedMessage()
	{
		yield return new WaitForSeconds(waitTime);

		PlaySound();

		// Same precedence as the immediate path: special first, then quiet or normal.
		if (isSpecialMessage)
		{
			UiController.main.ShowSpecialPickup(message, specialMessageIcon, playSound);
		}
		else if (!isQuiet)
		{
			UiController.main.uiPrompt.DisplayCenterPrompt(message, displayTime);
		}
		else
		{
			UiController.main.uiPrompt.DisplayCenterPromptQuiet(message, displayTime);
		}
	}

	private void PlaySound()
	{
		if (playSound != null)
		{
			UiController.main.audioSource.PlayOneShot(playSound);
		}
	}
}
