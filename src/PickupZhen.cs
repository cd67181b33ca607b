/*
 * Gives the player currency worth giveZhen times the level multiplier, for example 10 × 2 = 20.
 */
using UnityEngine;

public class PickupZhen : Pickup
{
    public int giveZhen = 10;

    /// <summary>
    /// With the zhenmagnet augment active or while in a vehicle, the amount is granted as soon as
    /// the object is enabled, and the object then deactivates itself.
    /// </summary>
    private void OnEnable()
    {
        //Magnet augment, insta vac any Z that spawns.
        if (PlayerAugmentController.main.GetAugmentActive("zhenmagnet") || PlayerController.main.currentVehicle != null)
        {
            int zhenCount = giveZhen * LevelInstance.main.zhenMultiplier;
            PlayerController.main.inventory.GiveZhen(zhenCount);
            ResetVac();
            gameObject.SetActive(false);
        }
    }

    public override void TakePickup() {
        base.TakePickup();
        if (CanPickup())
        {
            PickupSound();
            int zhenCount = giveZhen * LevelInstance.main.zhenMultiplier;
            PlayerController.main.inventory.GiveZhen(zhenCount);
            ResetVac();
            gameObject.SetActive(false);
        }
    }
}
