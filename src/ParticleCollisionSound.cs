/*
 * Plays one random clip at 0.3 volume on the first particle collision after each enable, then
 * stays quiet until re-enabled.
 */
using UnityEngine;

public class ParticleCollisionSound : MonoBehaviour
{
	public AudioSource soundSource;

	public AudioClip[] soundClip;

	private bool canPlay = true;

	private void OnParticleCollision(GameObject other)
	{
		if (canPlay)
		{
			canPlay = false;
			soundSource.PlayOneShot(soundClip[Random.Range(0, soundClip.Length)], 0.3f);
		}
	}

	private void OnEnable()
	{
		canPlay = true;
	}
}
