/*
 * Saves this trigger, reports a checkpoint for spawn attachedToSpawnId to CheckpointController,
 * then disables the trigger.
 */
using UnityEngine;

public class TriggerManualCheckpoint : TriggerAction
{
	public bool verbose = true;
	public int attachedToSpawnId = 1;

	private bool triggered;

	public override void Activate()
	{
		SaveTrigger();

		triggered = true;

		CheckpointController.main.CheckpointReached(verbose, attachedToSpawnId);

		DisableTrigger();
	}

	public override void ActorReloaded()
	{
		base.ActorReloaded();

		// After a reload, the collider is enabled only when GetActorState() returns 0.
		if (GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled = (GetActorState() == 0);
		}
	}
}
