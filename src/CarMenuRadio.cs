/*
 * Overrides Interact to cycle through radio stations instead of toggling focus. Each click plays a
 * random change sound, then unmutes the next station and mutes all the others.
 */
using UnityEngine;

public class CarMenuRadio : CarMenuInteractable
{
	public AudioSource[] stations;

	public AudioSource changeStationSoundSource;

	public AudioClip[] changeStationClips;

	private int currentStation;

	private float stationVolume = 0.6f;

	private void Start()
	{
		// Only station 0 is raised to the listening volume at start; the other stations keep
		// whatever volume their sources already have.
		stations[0].volume = stationVolume;
	}

	public override void Interact()
	{
		changeStationSoundSource.PlayOneShot(changeStationClips[Random.Range(0, changeStationClips.Length)]);
		currentStation++;
		// The index wraps back to the first station. With 3 stations, the sequence goes 1, 2, 0, 1
		// and so on.
		if (currentStation > stations.Length - 1)
		{
			currentStation = 0;
		}
		for (int i = 0; i < stations.Length; i++)
		{
			if (i != currentStation)
			{
				stations[i].volume = 0f;
			}
			else
			{
				stations[i].volume = stationVolume;
			}
		}
	}
}
