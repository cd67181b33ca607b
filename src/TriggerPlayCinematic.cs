/*
 * After the base activation, asks CinematicsManager to play the cinematic named cinematicToPlay.
 */
using UnityEngine;

public class TriggerPlayCinematic : TriggerAction
{
	public string cinematicToPlay;

	public override void Activate()
	{
		base.Activate();

		CinematicsManager.main.PlayCinematic(cinematicToPlay);
	}
}
