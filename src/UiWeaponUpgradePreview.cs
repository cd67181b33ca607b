/*
 * Shows a shop item's name, description, brand and video in a preview panel and carries out the
 * purchase. Init fills the panel from a ShopItem. ConfirmPurchase calls PurchaseItem, which spends
 * the player's zhen, saves the balance and applies the weapon upgrade. On success it plays a
 * sound, notifies the vendor the player is using, and closes the panel through ExitMenu, which
 * refreshes the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UiWeaponUpgradePreview : MonoBehaviour
{
    public ShopItem assignedItem;
    public Text textName;
    public Text textDescription;
    public Image imageBrand;

    public VideoPlayer displayPlayer;
    public VideoClip defaultVideo;
    public GameObject fadeBg;
    public AudioClip soundBuyWeapon;
    public void Init(ShopItem item)
    {
        gameObject.SetActive(true);
        if(item != null)
        {
            assignedItem = item;
        }
        textName.text = item.GetTitle();
        textDescription.text = item.extendedDescription;
        displayPlayer.Stop();
        displayPlayer.clip = item.videoClip;
        displayPlayer.Play();
        imageBrand.sprite = item.itemBrand;
    }
    public void ExitMenu()
    {
        textName.text = "--";
        textDescription.text = "--";
        imageBrand.sprite = null;
        // The shop's buttons and displays are refreshed on every close, so they match the player's
        // funds and upgrades afterwards.
        UiShopMain.main.CheckAllButtonStubs();
        UiShopMain.main.ForceRefresh();
        if (fadeBg)
        {
            fadeBg.SetActive(false);
        }
        gameObject.SetActive(false);
    }
    public void ConfirmPurchase()
    {
        if (PurchaseItem())
        {
            UiController.main.audioSource.PlayOneShot(soundBuyWeapon);
            if(PlayerController.main.usingInteractive)
            {
                PlayerController.main.usingInteractive.GetComponent<VendorDistrictShop>().PurchaseSuccess();
            }
            ExitMenu();
        }
        else
        {
            Debug.LogError("Whoopsies, something bads going on with the weaponupgradepreviewer");
        }
    }
    public bool PurchaseItem()
    {
        if(assignedItem == null)
        {
            Debug.LogError("UiWeaponUpgradePreview: Assigned item is null!!");
            return false;
        }
        // Equal funds are enough: with 300 zhen and a cost of 300, the purchase succeeds and
        // leaves 0.
        if(PlayerController.main.inventory.currentZhen >= assignedItem.zhenCost)
        {
            PlayerController.main.inventory.currentZhen -= assignedItem.zhenCost;
            // The reduced balance is copied into persistent data, so the spending is saved along
            // with the upgrade.
            UserPersistentData.upd.upd_core.upd_vitals_zhen = PlayerController.main.inventory.currentZhen;
            UserPersistentData.upd.Weapons_Upgrade(assignedItem.grantWeaponLevelUp, assignedItem.grantWeaponLevelUpLevel);
            UiShopMain.main.UpdateAllDisplays();
            PlayerController.main.weaponManager.currentWeapon.GetComponent<HudWeapon>().SetWeaponLevel();
            // Items that have a cinematic also close the whole shop screen after starting it.
            if(!string.IsNullOrEmpty(assignedItem.playCinematicOnPurchase))
            {
                PlayerController.main.usingInteractive.GetComponent<VendorDistrictShop>().PurchaseSuccess();
                Debug.Log("Running cinematic post purchase");
                CinematicsManager.main.PlayCinematic(assignedItem.playCinematicOnPurchase);
                UiShopMain.main.ExitShopScreen();
            }
            return true;
        }
        else
        {
            return false;
        }
    }
}
