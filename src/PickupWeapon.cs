/*
 * Weapon pickup that only takes effect when GiveWeapon returns true. It then flashes the UI, plays
 * playCinematic if a cinematics manager exists and the name is not empty, and destroys itself.
 */
using UnityEngine;

public class PickupWeapon : Pickup
{
    public Inventory.WeaponType unlockWeapon;
    public Inventory.AmmoType ammo;
    public int giveAmmo;

    public string playCinematic = "";

    public override void TakePickup()
    {
        if (PlayerController.main.inventory.GiveWeapon(unlockWeapon, giveAmmo))
        {
            base.TakePickup();
            UiController.main.uiVitals.Flash(UiVitals.FlashType.Green);
            if (CinematicsManager.main != null && !string.IsNullOrEmpty(playCinematic))
                CinematicsManager.main.PlayCinematic(playCinematic);

            Destroy(gameObject);
        }
    }
}
