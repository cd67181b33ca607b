/*
 * Plays a random clip from the first event entry whose name matches the given string, at
 * volumeOverride, through one shared audio source.
 */
using System;
using UnityEngine;

public class AnimationAudioEvent : MonoBehaviour
{
	[Serializable]
	public class AudioEvent
	{
		public string eventName;
		public AudioClip[] clips;
	}

	public AudioEvent[] events;
	public AudioSource audioSource;
	public float volumeOverride = 1f;

	public void EventPlay(string stringname)
	{
		foreach (AudioEvent t in events)
		{
			// Entries with the right name but no clips fall through to later entries; with no
			// audio source or no match, nothing plays.
			if (t.eventName == stringname && audioSource && t.clips.Length > 0)
			{
				audioSource.PlayOneShot(t.clips[UnityEngine.Random.Range(0, t.clips.Length)], volumeOverride);
				break;
			}
		}
		return;
	}
}
