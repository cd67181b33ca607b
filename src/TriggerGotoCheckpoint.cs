/*
 * Moves the player to the checkpoint spawn at checkpointIndex, taking that spawn's position and Y
 * rotation and passing true as the last argument.
 */
using UnityEngine;

public class TriggerGotoCheckpoint : TriggerAction
{
	public int checkpointIndex = 0;

	public override void Activate()
	{
		PlayerController.main.SetPosition(CheckpointController.main.checkpointSpawns[checkpointIndex].transform.position, CheckpointController.main.checkpointSpawns[checkpointIndex].transform.eulerAngles.y, true);
	}
}
