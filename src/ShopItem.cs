/*
 * Describes one shop item and carries out its purchase. The inspector fields say what a purchase
 * grants: ammo and health amounts, hero time, a weapon level or an augment picked by category and
 * index. The Get methods supply display text, and IsPurchasable and CanAfford gate the buy.
 * PurchaseItem takes the zhen, clamps the ammo grants to the inventory maximums, writes the
 * results to UserPersistentData and reloads the inventory from that data. Weapon upgrades are not
 * bought here but handed to the shop's upgrade preview.
 */
using UnityEngine;
using UnityEngine.Video;

public class ShopItem : MonoBehaviour {

	public Sprite icon;

	public Category category;

	public string title;
	public string description;
	[TextArea]
	public string extendedDescription;

	public int zhenCost;
	public int grantHealth;
	public int grantShells;
	public int grantLightBullets;
	public int grantHeavyBullets;
	public int grantRockets;
	public int grantPlasma;
	public int grantNails;
	public int grantTickets;
	public int grantHeroTime;

	/// <summary>
	/// The name given to CinematicsManager after a successful purchase; a null or empty value plays
	/// nothing.
	/// </summary>
	public string playCinematicOnPurchase;

	// special deal 
	public bool isSpecialDeal;
	public VideoClip videoClip;
	public Sprite itemBrand;

	public enum Category {
		Misc, Ammunition, Augment, Vitals, Special
	}

	// weapon
	public Inventory.WeaponType grantWeaponLevelUp;
	/// <summary>
	/// The weapon state this item raises the weapon to. It is only read when grantWeaponLevelUp is
	/// not None, and the item counts as owned once the saved state reaches it.
	/// </summary>
	public int grantWeaponLevelUpLevel = -1;

	// augments
	public Augment.Category grantAugmentCategory;
	/// <summary>
	/// -1 means no augment. Any other value makes the title, description and icon come from the
	/// augment found by category and index.
	/// </summary>
	public int grantAugmentIndex = -1;

	public string GetTitle () {
		if (grantAugmentIndex != -1) {
			return PlayerAugmentController.main.GetAugmentFromIndex ((int)grantAugmentCategory, grantAugmentIndex).augmentDisplayName;
		}
		return title;
	}

	public string GetDescription () {
		if (grantAugmentIndex != -1) {
			PlayerAugmentController.Augment a = PlayerAugmentController.main.GetAugmentFromIndex ((int)grantAugmentCategory, grantAugmentIndex);
			// The augment's short description is appended, so description serves as a prefix for
			// augment items.
			return description + a.augmentShortDescription;
		}
		return description;
	}

	public Sprite GetAugmentIcon() {
		if (grantAugmentIndex != -1) {
			return PlayerAugmentController.main.GetAugmentFromIndex ((int)grantAugmentCategory, grantAugmentIndex).icon;
		}
		// Items that are not augments have no augment icon.
		return null;
	}

	/// <summary>
	/// Only weapon upgrades can count as owned. For example, a saved state of 2 with a target level
	/// of 2 gives true; every other kind of item gives false.
	/// </summary>
	public bool HasItem () {
		if (grantWeaponLevelUp != Inventory.WeaponType.None && UserPersistentData.upd.Weapons_GetWeaponState (grantWeaponLevelUp) >= grantWeaponLevelUpLevel) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The checks run in order. A weapon upgrade needs the weapon already held (state not 0) and
	/// below the target level, and an augment must have a saved state of 0. After that, the first
	/// nonzero grant in the chain decides whether there is room for more, so only one grant field
	/// is tested even if several are set. An item that passes these checks and grants none of the
	/// listed amounts is purchasable.
	/// </summary>
	public bool IsPurchasable () {

		if (grantWeaponLevelUp != Inventory.WeaponType.None) {
			if (UserPersistentData.upd.Weapons_GetWeaponState (grantWeaponLevelUp) == 0)
				return false;
			if (UserPersistentData.upd.Weapons_GetWeaponState (grantWeaponLevelUp) >= grantWeaponLevelUpLevel) {
				return false;
			}
		}

		if (grantAugmentIndex != -1 && UserPersistentData.upd.Augments_GetAugment (grantAugmentCategory, grantAugmentIndex) != 0) {
			Debug.Log ("Augment result: " + UserPersistentData.upd.Augments_GetAugment (grantAugmentCategory, grantAugmentIndex).ToString ());
			return false;
		}

		if (grantHealth > 0) {
			// Health counts as full at 100: a player on 99 can buy, one on 100 cannot.
			return PlayerController.main.vitalsComponent.currentHealth < 100;
		} else if (grantShells > 0) {
			return PlayerController.main.inventory.ammoShells < Inventory.maxAmmoShells;
		} else if (grantLightBullets > 0) {
			return PlayerController.main.inventory.ammoBullets < Inventory.maxAmmoBullets;
		} else if (grantHeavyBullets > 0) {
			return PlayerController.main.inventory.ammoHeavyBullets < Inventory.maxAmmoHeavyBullets;
		} else if (grantPlasma > 0) {
			return PlayerController.main.inventory.ammoPlasma < Inventory.maxAmmoPlasma;
		} else if (grantNails > 0) {
			return PlayerController.main.inventory.ammoNails < Inventory.maxAmmoNails;
		} else if (grantTickets > 0) {
			return PlayerController.main.inventory.ammoTickets < Inventory.maxAmmoTickets;
		} else if (grantHeroTime > 0) {
			// Hero time has no cap in this check.
			return true;
		} else if (grantRockets > 0) {
			return PlayerController.main.inventory.ammoRockets < Inventory.maxAmmoRockets;
		}

		return true;
	}

	/// <summary>
	/// Weapon upgrades show the weapon type's name. Amount grants show "+grant (you have current)";
	/// for example, grantShells 8 with 20 shells held gives "+8 (you have 20)". The first nonzero
	/// grant is picked in the same order as IsPurchasable.
	/// </summary>
	public string GetAmount () {
		if (grantWeaponLevelUp != Inventory.WeaponType.None) {
			return grantWeaponLevelUp.ToString ();
		}

		if (grantHealth > 0) {
			return "Adds " + grantHealth.ToString () + " health...";
		} else if (grantShells > 0) {
			return "+" + grantShells.ToString () + " (you have " + PlayerController.main.inventory.ammoShells.ToString () + ")";
		} else if (grantLightBullets > 0) {
			return "+" + grantLightBullets.ToString () + " (you have " + PlayerController.main.inventory.ammoBullets.ToString () + ")";
		} else if (grantHeavyBullets > 0) {
			return "+" + grantHeavyBullets.ToString () + " (you have " + PlayerController.main.inventory.ammoHeavyBullets.ToString () + ")";
		} else if (grantPlasma > 0) {
			return "+" + grantPlasma.ToString () + " (you have " + PlayerController.main.inventory.ammoPlasma.ToString () + ")";
		} else if (grantNails > 0) {
			return "+" + grantNails.ToString () + " (you have " + PlayerController.main.inventory.ammoNails.ToString () + ")";
		} else if (grantTickets > 0) {
			return "+" + grantTickets.ToString () + " (you have " + PlayerController.main.inventory.ammoTickets.ToString () + ")";
		} else if (grantHeroTime > 0) {
			// The held hero time is read from the saved data, not from the hero time component.
			return "+" + grantHeroTime.ToString () + " (you have " + UserPersistentData.upd.upd_core.upd_ammo_herotime.ToString () + ")";
		} else if (grantRockets > 0) {
			return "+" + grantRockets.ToString () + " (you have " + PlayerController.main.inventory.ammoRockets.ToString () + ")";
		}

		// Reached only when no weapon or amount grant applies. The augment category becomes a
		// body-part label, and any other category falls through to "1 unit".
		switch (grantAugmentCategory) {
		case Augment.Category.Cortex: return "HEAD";
		case Augment.Category.RightLeg: return "R. LEG";
		case Augment.Category.LeftLeg: return "L. LEG";
		case Augment.Category.RightArm: return "R. ARM";
		case Augment.Category.LeftArm: return "L. ARM";
		}

		return "1 unit";
	}

	public string GetZhenCost () {
		if (zhenCost == 0)
			return "FREE";
		// A cost of 0 shows as FREE; anything else is shown as a dollar figure.
		return "$" + zhenCost.ToString ();
	}

	/// <summary>
	/// Equal funds are enough: 50 zhen covers a cost of 50.
	/// </summary>
	public bool CanAfford () {
		if (PlayerController.main.inventory.currentZhen < zhenCost) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns true only when the purchase was applied. It returns false when zhen is short, and
	/// also for weapon upgrades, which open the upgrade preview without charging anything.
	/// </summary>
	public bool PurchaseItem () {
		if (PlayerController.main.inventory.currentZhen < zhenCost)
			return false;

		if (grantWeaponLevelUp != Inventory.WeaponType.None) {
			UiShopMain.main.GotoWeaponUpgradePreview (this);
			return false;
		}

		// The interactive the player is using is expected to carry a VendorDistrictShop. It is
		// marked as having sold something and plays its success line before any grant is applied.
		PlayerController.main.usingInteractive.GetComponent<VendorDistrictShop> ().hasPurchasedItem = true;
		PlayerController.main.usingInteractive.GetComponent<VendorDistrictShop>().PlayVendorVoice(VendorDistrictShop.VoicePrompt.Success);

		PlayerController.main.inventory.currentZhen -= zhenCost;
		if (grantHealth > 0) {
			PlayerController.main.vitalsComponent.GiveHealth (grantHealth, false);
		}

		// Each ammo total is the current amount plus the grant, clamped to 0..max, and any excess
		// is lost: 45 shells plus 10 with a max of 50 stores 50. Types with a grant of 0 just
		// carry over their current amount.
		int shellsToApply = Mathf.Clamp (PlayerController.main.inventory.ammoShells + grantShells, 0, Inventory.maxAmmoShells);
		int bulletsToApply = Mathf.Clamp (PlayerController.main.inventory.ammoBullets + grantLightBullets, 0, Inventory.maxAmmoBullets);
		int heavyToApply = Mathf.Clamp (PlayerController.main.inventory.ammoHeavyBullets + grantHeavyBullets, 0, Inventory.maxAmmoHeavyBullets);
		int nailsToApply = Mathf.Clamp (PlayerController.main.inventory.ammoNails + grantNails, 0, Inventory.maxAmmoNails);
		int plasmaToApply = Mathf.Clamp (PlayerController.main.inventory.ammoPlasma + grantPlasma, 0, Inventory.maxAmmoPlasma);
		int ticketsToApply = Mathf.Clamp (PlayerController.main.inventory.ammoTickets + grantTickets, 0, Inventory.maxAmmoTickets);
		int rocketsToApply = Mathf.Clamp (PlayerController.main.inventory.ammoRockets + grantRockets, 0, Inventory.maxAmmoRockets);

		// Zhen and hero time are written straight into the persistent data. heroTimeCount grows
		// with no cap.
		UserPersistentData.upd.upd_core.upd_vitals_zhen = PlayerController.main.inventory.currentZhen;
		PlayerController.main.playerHeroTimeComponent.heroTimeCount += grantHeroTime;
		UserPersistentData.upd.upd_core.upd_ammo_herotime = PlayerController.main.playerHeroTimeComponent.heroTimeCount;

		// The new ammo totals go into the save data rather than the inventory; the inventory picks
		// them up in LoadFromSaveData below.
		UserPersistentData.upd.Ammo_Set (bulletsToApply, heavyToApply, 0, nailsToApply, plasmaToApply, rocketsToApply, shellsToApply, ticketsToApply);

		// The keys currently held are copied into the checkpoint data as 1 or 0 before the
		// inventory is reloaded from the save data.
		UserPersistentData.upd.upd_checkpoint.upd_checkpoint_blueKeyClaimed = PlayerController.main.inventory.hasBlueKey ? 1 : 0;
		UserPersistentData.upd.upd_checkpoint.upd_checkpoint_redKeyClaimed = PlayerController.main.inventory.hasRedKey ? 1 : 0;
		UserPersistentData.upd.upd_checkpoint.upd_checkpoint_greenKeyClaimed = PlayerController.main.inventory.hasGreenKey ? 1 : 0;
		UserPersistentData.upd.upd_checkpoint.upd_checkpoint_teratekKeyClaimed = PlayerController.main.inventory.hasTeratekKey ? 1 : 0;

		if (PlayerController.main != null) {
			// This runs after the ammo and key writes above, so the reload sees the new values.
			PlayerController.main.inventory.LoadFromSaveData ();
		}

		// IsPurchasable reads this augment's saved state to decide whether it can be bought again.
		if (grantAugmentIndex != -1) {
			UserPersistentData.upd.Augments_BuyAugment (grantAugmentCategory, grantAugmentIndex);
		}

		// The displays refresh after every state change, so prices, amounts and purchasable flags
		// are current.
		UiShopMain.main.UpdateAllDisplays ();

		if (!string.IsNullOrEmpty (playCinematicOnPurchase)) {
			Debug.Log ("Running cinematic post purchase");
			CinematicsManager.main.PlayCinematic (playCinematicOnPurchase);
			// A purchase that plays a cinematic also leaves the shop screen.
			UiShopMain.main.ExitShopScreen ();
		}

		return true;
	}
}
