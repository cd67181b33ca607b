/*
 * Health pickup that heals the player itself instead of calling the base TakePickup, so linked
 * triggers and banners are not run.
 */
using UnityEngine;

public class PickupStimpack : Pickup
{
    public bool canOverpower;
    public int amount = 10;

    public string preMessage = "Picked up ";
    public string postMessage = " health...";

    public void Start()
    {
        // Removed at start while tech chip 1 is active.
        if(UserPersistentData.upd.TechChip_IsActive(1))
        {
            Destroy(gameObject);
        }
    }

    public override void TakePickup()
    {
        if (CanPickup())
        {
            if (parentItemSpawner != null)
                parentItemSpawner.SetState(1);

            PickupSound();

            int amountToPickup = amount;

            PlayerController.main.vitalsComponent.GiveHealth(amountToPickup, canOverpower);

            UiController.main.uiPrompt.AddToUpperStack(preMessage + amount.ToString() + postMessage);
            Destroy(gameObject);
        }
    }

    public override bool CanPickup()
    {
        // The cap is 200 with canOverpower and 100 otherwise; e.g. 150 health allows the pickup
        // only when canOverpower is set.
        if (canOverpower)
            return (PlayerController.main.vitalsComponent.currentHealth < 200);
        else
            return (PlayerController.main.vitalsComponent.currentHealth < 100);
    }
}
