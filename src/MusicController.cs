/*
 * Plays background music in sections: an intro clip as a one-shot on the core source, then the
 * section's loop once the intro finishes, then an end sting with an optional ambient track.
 * Volumes are never set straight from callers; they set targets, and FixedUpdate eases both
 * sources toward them. playIndex works as a token, so a newer section or a stop call cancels a
 * loop coroutine that is still waiting. The static main field holds the first instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public bool keepInstance;
	public static MusicController main;
	public AudioSource musicCore;
	public AudioSource musicAmbient;
	float currentAmbienceVolume;
	float targetAmbienceVolume = 0.5f;
	float currentCoreVolume;
	float targetCoreVolume = 0.5f;

	void Awake()
	{
		// When main is already set, the new object destroys itself and the instance created first
		// stays.
		if(main != null)
		{
			Destroy(gameObject);
			return;
		}
        if(keepInstance)
            DontDestroyOnLoad(gameObject);
		main = this;
	}

	public void ResetTargetVolumes()
	{
		targetAmbienceVolume = 0.5f;
		targetCoreVolume = 0.5f;
	}

	public void PlaySting(AudioClip s)
	{
		musicCore.PlayOneShot(s);
	}

	
	[System.Serializable]
	public class MusicSection
	{
		public AudioClip intro;
		public AudioClip loop;
		public AudioClip end;
		public AudioClip setAmbience;
	}

	MusicSection currentMusicSection;

	/// <summary>
	/// Compares the four clips one by one, so two separate MusicSection objects holding the same
	/// clips count as the same section. Returns false when no section is current.
	/// </summary>
	public bool SameSection(MusicSection checkSec)
	{
		if(currentMusicSection == null)
			return false;

		if(checkSec.intro != currentMusicSection.intro)
		{
			return false;
		}
		if(checkSec.end != currentMusicSection.end)
		{
			return false;
		}
		if(checkSec.loop != currentMusicSection.loop)
		{
			return false;
		}
		if(checkSec.setAmbience != currentMusicSection.setAmbience)
		{
			return false;
		}
		return true;
	}

	int playIndex = 0;

	/// <summary>
	/// Any StartLoop still waiting now holds an older index, so it skips starting its loop.
	/// </summary>
	public void StopCurrentReload()
	{
		playIndex++;
	}

	public void PlaySection(MusicSection sec)
	{
		
        Debug.Log("playing music section 3958u29087u5372895y93475y9738y5");

		if(SameSection(sec))
			return;

        

        playIndex++;

		targetAmbienceVolume = 0;
		targetCoreVolume = 1f;

		// Sets the current volume as well as the target so the intro starts at full volume instead
		// of fading up.
		currentCoreVolume = 1f;

		musicCore.volume = 1f;
		musicCore.Stop();
		
		if(sec.intro)
			musicCore.PlayOneShot(sec.intro);

		currentMusicSection = sec;

		StartCoroutine(StartLoop(playIndex));
	}

	void Start()
	{
        musicCore.enabled = true;
		musicAmbient.enabled = true;
	}

	/// <summary>
	/// Waits 0.1 s less than the intro, for example 3.9 s for a 4 s intro, or a single frame if
	/// there is no intro. It then starts the loop only if no newer call has changed playIndex.
	/// </summary>
	IEnumerator StartLoop(int loopPlayIndex)
	{
        if(currentMusicSection.intro == null)
            yield return null;
        else
		    yield return new WaitForSeconds(currentMusicSection.intro.length - 0.1f);
		
        if(playIndex == loopPlayIndex)
        {
            currentCoreVolume = 1f;
            targetCoreVolume = 1f;
            musicCore.clip = currentMusicSection.loop;
            musicCore.Play();
        }
	}

	public void EndSectionNoAmbience()
	{
		StopCurrentReload();
		targetAmbienceVolume = 0;
		targetCoreVolume = 0;
		currentMusicSection = null;
	}

	/// <summary>
	/// currentMusicSection is left set and playIndex is unchanged, so PlaySection with the same
	/// clips still returns early.
	/// </summary>
	public void EndSection()
	{
        if(musicCore)
		    musicCore.PlayOneShot(currentMusicSection.end);
		if(currentMusicSection.setAmbience != null)
		{
			musicAmbient.clip = currentMusicSection.setAmbience;
			musicAmbient.Play();
		}
		targetAmbienceVolume = 0.5f;
		targetCoreVolume = 0;
	}

	void FixedUpdate()
	{
		// In FixedUpdate, deltaTime is the fixed step. At 0.02 s, ambience closes 2.4% and core
		// closes 7% of the remaining gap each step.
		currentAmbienceVolume = Mathf.Lerp(currentAmbienceVolume, targetAmbienceVolume, 1.2f * Time.deltaTime);
		currentCoreVolume = Mathf.Lerp(currentCoreVolume, targetCoreVolume, 3.5f * Time.deltaTime);
		
		musicAmbient.volume = currentAmbienceVolume;
		musicCore.volume = currentCoreVolume;
	}

	public void StopMusic()
	{
		musicCore.Stop();
		musicAmbient.Stop();
	}
}
