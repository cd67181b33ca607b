/*
 * Holds the car menu's shared state. It exposes a static main instance, the interactable that
 * currently has focus, and a main UI audio source. Through that source it plays one-shot sounds
 * and random flutter clips for menu effects.
 */
using UnityEngine;

public class CarMenuController : MonoBehaviour
{
	public AudioSource uiMainSource;

	public static CarMenuController main;

	public CarMainMenuCamera mainMenuCamera;

	public CarMenuInteractable currentInteractive;

	public Sprite[] flutterSprites;

	public AudioClip[] flutterClips;

	public void PlaySoundOnMain(AudioClip clip)
	{
		uiMainSource.PlayOneShot(clip);
	}

	private void Awake()
	{
		// Only the first instance to wake becomes main; later instances leave main unchanged.
		if (main == null)
		{
			main = this;
		}
	}

	private void Update()
	{
	}

	public void ForceExitCurrent()
	{
		// Acts on whichever interactable currently holds focus.
		currentInteractive.ForceExit();
	}

	public void Flutter()
	{
		PlaySoundOnMain(flutterClips[Random.Range(0, flutterClips.Length)]);
	}
}
