/*
 * Unlocks one ability picked from the nested Inventory enum, which hides the outer Inventory type
 * inside this class. Micro missiles also set the load amount to 100, show their display and set
 * the unlocked flag. Both abilities write 1 into slot 0 of their persisted augment array, save,
 * and call SetAugmentsActive. None only runs the base activation.
 */
using UnityEngine;

public class TriggerUnlockInventory : TriggerAction
{
	public enum Inventory
	{
		None,
		MicroMissiles,
        WallRunning,
    }

	public Inventory inventoryToUnlock;

	public override void Activate()
	{
		if (inventoryToUnlock == Inventory.MicroMissiles)
		{
            // give missiles
            PlayerController.main.microMissileLoadAmount = 100;
            UiController.main.ActivateMicroMissileDisplay();

            PlayerController.main.inventory.abilityUnlocked_MicroMissiles = true;

            //save
            UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 1;
            UserPersistentData.upd.SaveAll_Core();

            // activate
            PlayerAugmentController.main.SetAugmentsActive();
		}

		if (inventoryToUnlock == Inventory.WallRunning)
		{
			//save
			UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 1;
			UserPersistentData.upd.SaveAll_Core();

			// activate
			PlayerAugmentController.main.SetAugmentsActive();
		}

		base.Activate();
	}
}
