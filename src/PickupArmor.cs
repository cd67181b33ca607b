/*
 * Armor pickup that gives armor itself instead of calling the base TakePickup, so linked triggers
 * and special banners are not run.
 */
using UnityEngine;

public class PickupArmor : Pickup
{
    public bool canGoOverHundred;
    public int amount = 10;

    public override void TakePickup()
    {
        if (CanPickup())
        {
            if (parentItemSpawner != null)
                parentItemSpawner.SetState(1);

            PickupSound();
            PlayerController.main.vitalsComponent.GiveArmor(amount, canGoOverHundred);
            UiController.main.uiPrompt.AddToUpperStack("Picked up " + amount.ToString() + " armor...");
            Destroy(gameObject);
        }
    }

    public override bool CanPickup()
    {
        // Allows pickup below 100 armor, or at any value except 200 when canGoOverHundred is set;
        // e.g. 150 armor allows it only with canGoOverHundred.
        return (PlayerController.main.vitalsComponent.currentArmor < 100 || (canGoOverHundred && PlayerController.main.vitalsComponent.currentArmor != 200));
    }
}
