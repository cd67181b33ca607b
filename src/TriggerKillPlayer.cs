/*
 * After the base activation, calls KillWall on the player's vitals, or KillWallShark when isShark
 * is set.
 */
using UnityEngine;

public class TriggerKillPlayer : TriggerAction
{
	public bool isShark;

	public override void Activate()
	{
		base.Activate();

		if (!isShark)
			PlayerController.main.vitalsComponent.KillWall();
		else
			PlayerController.main.vitalsComponent.KillWallShark();
	}
}
