/*
 * Secret pickup: runs the base pickup, then shows a SECRET FOUND! prompt with a blue flash and
 * destroys itself.
 */
using UnityEngine;

public class PickupJewl : Pickup
{
    public override void PostStart()
    {
    }

    public override void TakePickup()
    {
        base.TakePickup();
        UiController.main.uiPrompt.DisplayCenterPrompt("SECRET FOUND!", 3.5f);
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Blue);
        Destroy(gameObject);
    }
}
