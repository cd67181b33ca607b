/*
 * Plays one randomly chosen impact clip each time the object is enabled, but only when
 * PlayerController.main exists and its BulletImpactSound returns true.
 */
using UnityEngine;

public class AudioBulletImpact : MonoBehaviour
{
	public AudioSource source;

	public AudioClip[] impactSounds;

	private void OnEnable()
	{
		PlaySound();
	}

	private void Start()
	{
	}

	private void PlaySound()
	{
		if (PlayerController.main && PlayerController.main.BulletImpactSound())
		{
			source.PlayOneShot(impactSounds[Random.Range(0, impactSounds.Length)]);
		}
	}
}
