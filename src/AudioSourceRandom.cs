/*
 * Plays one clip, picked at random, through an audio source at volumeMultiplier volume. Playback
 * starts either when the object is enabled or when PlaySource is called. If either delay field is
 * non-zero, playback runs in a coroutine. That coroutine waits the fixed global delay and then a
 * random extra delay, and stops the source before playing.
 */
using System.Collections;
using UnityEngine;

public class AudioSourceRandom : MonoBehaviour
{
	public AudioClip[] clips = new AudioClip[0];

	public AudioSource source;

	public float delayStartTimeRandom;

	public float delayStartGlobal;

	public float volumeMultiplier = 1f;

	public bool ignoreEnablePlay;

	private void OnEnable()
	{
		source = GetComponent<AudioSource>();
		// Playback on enable is skipped during the first 1.5 seconds after the level loads, and
		// always when ignoreEnablePlay is set.
		if (!ignoreEnablePlay && Time.timeSinceLevelLoad > 1.5f)
		{
			PlaySource();
		}
	}

	private IEnumerator StartDelay()
	{
		if (delayStartGlobal != 0f)
		{
			yield return new WaitForSeconds(delayStartGlobal);
		}
		// Random.Range with floats can return any value from 0 up to delayStartTimeRandom. For
		// example, a setting of 0.5 waits somewhere between 0 and 0.5 seconds.
		yield return new WaitForSeconds(Random.Range(0f, delayStartTimeRandom));
		if (source)
		{
			source.Stop();
		}
		if (clips.Length != 0 && source)
		{
			source.PlayOneShot(clips[Random.Range(0, clips.Length)], volumeMultiplier);
		}
	}

	public void PlaySource()
	{
		// The coroutine is used only when a delay is configured. With both delays at zero, the
		// clip plays in the same frame.
		if (delayStartTimeRandom != 0f || delayStartGlobal != 0f)
		{
			StartCoroutine(StartDelay());
		}
		else if (clips.Length != 0 && source)
		{
			source.PlayOneShot(clips[Random.Range(0, clips.Length)], volumeMultiplier);
		}
	}
}
