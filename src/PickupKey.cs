/*
 * Key pickup that unlocks the key type and updates the UI before base.TakePickup, whose
 * SpecialPickup applies the level's key name overrides, then destroys itself.
 */
using UnityEngine;

public class PickupKey : Pickup
{
    public bool devChangeRespawnPoint;
    public string pickupMessage;
    public Inventory.KeyType keyType;

    public override void TakePickup()
    {
        PlayerController.main.inventory.UnlockKey(keyType);
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Green);
        UiController.main.uiPrompt.AddToUpperStack(pickupMessage);
        UiController.main.uiVitals.KeyFoundUi(keyType);
        base.TakePickup();
        Destroy(gameObject);
    }
}
