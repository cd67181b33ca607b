/*
 * Ammo pickup that only takes effect when the inventory's AddAmmo returns true; otherwise the item
 * stays in place.
 */
using UnityEngine;

public class PickupAmmo : Pickup
{
    public string pickupMessagePre;
    public string pickupMessagePost;
    public Inventory.AmmoType type;
    public int addAmmo;

    public override void TakePickup()
    {
        if (PlayerController.main.inventory.AddAmmo(type, addAmmo))
        {
            base.TakePickup();
            UiController.main.uiVitals.Flash(UiVitals.FlashType.Green);
            // Built as pickupMessagePre, then the amount, then pickupMessagePost.
            UiController.main.uiPrompt.AddToUpperStack(pickupMessagePre + addAmmo.ToString() + pickupMessagePost);
            Destroy(gameObject);
        }
    }
}
