/*
 * Picking this up unlocks the Teratek key, flashes the vitals green, prompts the player and shows
 * the key in the UI.
 */
using UnityEngine;

public class PickupTeratekKey : Pickup
{

    public override void TakePickup()
    {
        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Teratek);
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Green);
        UiController.main.uiPrompt.AddToUpperStack("Go find a crate!");
        UiController.main.uiVitals.KeyFoundUi(Inventory.KeyType.Teratek);
        base.TakePickup();
    }
}
