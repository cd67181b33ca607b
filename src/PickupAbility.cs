/*
 * A pickup that unlocks wall running in the player's inventory when taken.
 */
using UnityEngine;

public class PickupAbility : Pickup
{
	public override void TakePickup()
	{
		PlayerController.main.inventory.abilityUnlocked_WallRunning = true;
		base.TakePickup();
	}
}
