/*
 * Shows the current weapon's ammo as a type symbol and a count in two Text fields. UpdateCounter
 * clears both when no weapon is held, otherwise takes a "symbol:count" string from
 * GetStringFromAmmoType and splits it on the colon. With tech chip 6 active the count is replaced
 * by "--".
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAmmoCounter : MonoBehaviour
{
    public Text counter;
    public Text counterAmount;

    public void UpdateCounter()
    {
        if (PlayerController.main.weaponManager.currentWeaponType == Inventory.WeaponType.None)
        {
            counter.text = "";
            counterAmount.text = "";
            return;
        }

        // An integer count never contains a colon, so the split always yields exactly two parts,
        // e.g. "=:12" becomes "=" and "12".
        string[] res = GetStringFromAmmoType(PlayerController.main.weaponManager.currentWeapon.useAmmo).Split(':');
        counter.text = res[0];
        counterAmount.text = res[1];

        if (UserPersistentData.upd.TechChip_IsActive(6)) {
            counterAmount.text = "--";
        }
    }

    public string GetStringFromAmmoType(Inventory.AmmoType type)
    {
        switch (type)
        {
            case Inventory.AmmoType.HeavyBullets:
                return ">:" + PlayerController.main.inventory.ammoHeavyBullets.ToString();

            case Inventory.AmmoType.Bullets:
                return "<:" + PlayerController.main.inventory.ammoBullets.ToString();

            case Inventory.AmmoType.Shells:
                return "=:" + PlayerController.main.inventory.ammoShells.ToString();

            case Inventory.AmmoType.Rockets:
                return "?:" + PlayerController.main.inventory.ammoRockets.ToString();

            case Inventory.AmmoType.Nails:
                return "B:" + PlayerController.main.inventory.ammoNails.ToString();

            case Inventory.AmmoType.Plasma:
                return "@:" + PlayerController.main.inventory.ammoPlasma.ToString();

            case Inventory.AmmoType.Tickets:
                return "A:" + PlayerController.main.inventory.ammoTickets.ToString();

            // Any ammo type not listed falls back to "00:0", which still splits into two parts.
            default:
                return "00:0";
        }
    }
}
