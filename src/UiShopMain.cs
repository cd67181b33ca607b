/*
 * Runs the shop screen for one vendor visit. BeginShopping hides the HUD, marks the player as in a
 * shop, caches the vendor, sorts hasItems into five category lists, saves core data and lays out
 * headers and buttons in scrollPanel. A successful purchase destroys every header and button and
 * rebuilds them from the lists, so sold-out items drop out. Escape calls ExitShopScreen, which
 * restores the HUD, frees the player, relocks the cursor and destroys this object. ExitShopScreen
 * reads the vendor cached by BeginShopping, so BeginShopping must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiShopMain : MonoBehaviour {
    public static UiShopMain main;
    /// <summary>
    /// Five lists filled by PopulateCategories and read by index through GetCatItem; they are
    /// cleared on each rebuild.
    /// </summary>
    List<ShopItem> itemsMisc = new List<ShopItem>();
    List<ShopItem> itemsAmmunition = new List<ShopItem>();
    List<ShopItem> itemsAugment = new List<ShopItem>(); 
    List<ShopItem> itemsVitals = new List<ShopItem>();
    List<ShopItem> itemsSpecial = new List<ShopItem>();

    public UiAugmentInfoDisplay mouseHoverDisplay;
    public Sprite mouseHoverDisplayValidPurchase;
    public Sprite mouseHoverDisplayInvalidPurchase;
    public GameObject upgradePreviewMenuBgFade;
    public UiWeaponUpgradePreview upgradePreviewMenu;
    public AudioSource audioSource;
    /// <summary>
    /// Every item this shop can offer, before difficulty filtering and purchasability checks.
    /// </summary>
    public ShopItem[] hasItems;
    /// <summary>
    /// Each new button goes into both lists. allButtons is cleared at the start of each layout and
    /// drives the stub checks; buttons is used to destroy the current buttons before a rebuild.
    /// </summary>
    public List<Transform> allButtons = new List<Transform>();
    public List<Transform> buttons = new List<Transform>();
    public List<Transform> categories = new List<Transform>();
    public Transform prefabCategory;
    public Transform prefabButton;
    public Image logoDisplay;
    public Transform scrollPanel;
    public Text shopNameText;
    VendorDistrictShop usingShopCached;
    public Text zhenDisplay;
    /// <summary>
    /// Set by both PurchaseSuccess and PurchaseFailure, so any attempt, successful or not,
    /// suppresses the failure response on exit.
    /// </summary>
    bool hasMadePurchase;

    public Color colorCategoryWeapons;
    public Color colorCategoryWeaponsText;
    public Color colorCategoryAmmunition;
    public Color colorCategoryAmmunitionText;
    public Color colorCategoryAugment;
    public Color colorCategoryAugmentText;
    public Color colorCategoryVitals;
    public Color colorCategoryVitalsText;
    public Color colorCategorySpecial;
    public Color colorCategorySpecialText;
    Transform currentButton;
    public Transform controllerCursor;

    private void Awake() {
        // A newer shop replaces the old one by destroying the old object, leaving one instance
        // behind main.
        if (main != null) {
            Destroy(main.gameObject);
        }
        main = this;
    }


    public void ExitShopScreen() {
        UiController.main.baseUi.SetActive(true);
        PlayerController.main.isInShop = false;
        if (PlayerController.main) {
            PlayerController.main.playerMoveComponent.FreePlayer();
            PlayerController.main.playerLookComponent.FreePlayer();
        }

        // Leaving without any purchase attempt plays the vendor's failure response when that
        // vendor's playFailureSoundOnExit is set.
        if (!hasMadePurchase && usingShopCached.playFailureSoundOnExit) {
            main.PurchaseFailure();
        }

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        PlayerController.main.usingInteractive.StopUsing();

        // Destroys the whole shop object, so this instance is not reused after exit.
        Destroy(gameObject);
    }

    public void MouseHoverActivate(string displayName, string displayDescription, int cost, string information) {
      // The valid sprite needs currentZhen strictly above the cost, or a free item; with 100 zhen,
      // an item costing 100 shows the invalid sprite.
      mouseHoverDisplay.GetComponent<Image>().sprite = (PlayerController.main.inventory.currentZhen > cost || cost == 0) ? mouseHoverDisplayValidPurchase : mouseHoverDisplayInvalidPurchase;

        mouseHoverDisplay.UpdateInformationManual(displayName, displayDescription, cost, information);
    }

    void Update()
    {
        // Escape is polled every frame, and the cursor-override sync below still runs on the frame
        // the shop exits.
        if (InputController.main.GetEscape()) {
            ExitShopScreen();
        }

        ControllerNavigation();
    }

    public void  MouseHoverDeactivate() {
        mouseHoverDisplay.gameObject.SetActive(false);
    }

    public void PopulateCategories() {
        // The lists are cleared first, so repeated calls after purchases do not duplicate items.
        itemsMisc.Clear();
        itemsAmmunition.Clear();
        itemsAugment.Clear();
        itemsVitals.Clear();
        itemsSpecial.Clear();

        // Populate data manually

        foreach (ShopItem obj in hasItems) {
            // Items are routed by category. Ammunition and Vitals items are dropped when
            // GameSkill.currentSkill is 2 or higher, so those headers disappear at higher skills.
            switch (obj.category) {
                case ShopItem.Category.Ammunition:
                    if (GameSkill.currentSkill < 2) {
                        itemsAmmunition.Add(obj);
                    }
                    break;
                case ShopItem.Category.Augment:
                    itemsAugment.Add(obj);
                    break;
                case ShopItem.Category.Misc:
                    itemsMisc.Add(obj);
                    break;
                case ShopItem.Category.Special:
                    itemsSpecial.Add(obj);
                    break;
                case ShopItem.Category.Vitals:
                    if (GameSkill.currentSkill < 2) {
                        itemsVitals.Add(obj);
                    }
                    break;
            }
        }
    }

    public void GotoWeaponUpgradePreview(ShopItem item) {
        upgradePreviewMenu.Init(item);
        upgradePreviewMenuBgFade.SetActive(true);
    }

    public void BeginShopping(Sprite shopLogo, VendorDistrictShop usingShop) {
        // Turn off HUD
        UiController.main.baseUi.SetActive(false);

        PlayerController.main.isInShop = true;
        hasMadePurchase = false;
        // Cached for ExitShopScreen and the purchase callbacks, which report back to this vendor.
        usingShopCached = usingShop;
        logoDisplay.sprite = shopLogo;

        // Populate Categories
        PopulateCategories();

        // Save Data
        UserPersistentData.upd.SaveAll_Core();

        // Display Items
        DisplayItems();
    }

    /// <summary>
    /// Maps a category index to its list: 0 misc, 1 ammunition, 2 augment, 3 vitals, 4 special; any
    /// other index yields null. DisplayItems labels index 0 "Weapon Upgrades".
    /// </summary>
    List<ShopItem> GetCatItem(int c) {
        switch (c) {
            case 0:
                return itemsMisc;
            case 1:
                return itemsAmmunition;
            case 2:
                return itemsAugment;
            case 3:
                return itemsVitals;
            case 4:
                return itemsSpecial;
        }
        return null;
    }

    public void UpdateAllDisplays() {
    }



    void FixedUpdate() {
        // Refreshed on each physics step, so the shown amount follows purchases without explicit
        // updates.
        zhenDisplay.text = PlayerController.main.inventory.currentZhen.ToString();
    }

    public void CheckAllButtonStubs() {
        foreach (Transform obj in allButtons) {
            // The implicit test on a Unity object treats destroyed buttons as null, so buttons
            // already replaced by stubs are skipped.
            if (obj && obj != null) {
                // CheckStub may destroy this button and put a stub in its place.
                obj.GetComponent<UiShopMenuButtonAnimation>().CheckStub();
            }
        }
    }

    /// <summary>
    /// Performs the same teardown and rebuild as PurchaseSuccess, but does not notify the vendor or
    /// hide the hover panel.
    /// </summary>
    public void ForceRefresh() {
        // Destroy Contents
        for (int i = 0; i < buttons.Count; i++) {
            // Destroy takes effect at the end of the frame, so the old objects linger briefly
            // while the new ones are laid out.
            Destroy(buttons[i].gameObject);
        }
        buttons.Clear();

        for (int i = 0; i < categories.Count; i++) {
            Destroy(categories[i].gameObject);
        }
        categories.Clear();

        PopulateCategories();
        // Display Items
        DisplayItems();
    }

    public void PurchaseSuccess() {
        hasMadePurchase = true;
        usingShopCached.PurchaseSuccess();

        // Destroy Contents
        MouseHoverDeactivate();
        for (int i = 0; i < buttons.Count; i++) {
            Destroy(buttons[i].gameObject);
        }
        buttons.Clear();

        for (int i = 0; i < categories.Count; i++) {
            Destroy(categories[i].gameObject);
        }
        categories.Clear();

        PopulateCategories();
        // Display Items
        DisplayItems();
    }

    public void PurchaseFailure() {
        // Counts as a purchase attempt, so exiting afterwards does not play the exit failure
        // response as well.
        hasMadePurchase = true;
        usingShopCached.PurchaseFailure();
    }

    /// <summary>
    /// Lays out, top to bottom, a header and a grid of buttons for each category that has at least
    /// one purchasable item. Y starts at 40. Each header moves down 80, its first row sits 50
    /// lower, each wrapped row another 130 lower, and 60 separates categories. For the first
    /// category shown, the header is at y -40, the buttons at y -90, and the next header at -230.
    /// </summary>
    void DisplayItems() {
        allButtons.Clear();
        float categoryPosY = 40;
        float buttonPosX = 0;
        for (int c = 0; c < 5; c++) {
            if (GetCatItem(c).Count <= 0) {
                continue; // Skip this loop
            }

            int numCanPurchase = 0;
            // Purchasable items are counted first, so a category whose items are all sold out gets
            // no header.
            for (int i = 0; i < GetCatItem(c).Count; i++) {
                if (GetCatItem(c)[i].IsPurchasable()) {
                    numCanPurchase++;
                }
            }

            if (numCanPurchase == 0) { continue; }

            categoryPosY -= 80;

            // Spawn category
            Transform newCategory = Instantiate(prefabCategory, Vector3.zero, Quaternion.identity);
            newCategory.SetParent(scrollPanel, false);
            newCategory.localPosition = new Vector3(30, categoryPosY, 0);
            categories.Add(newCategory);

            switch (c) {
                case 0:
                    newCategory.GetComponent<UiShopCategory>().categoryText.text = "Weapon Upgrades".ToUpper();
                    newCategory.GetComponent<UiShopCategory>().categoryText.color = colorCategoryWeaponsText;
                    newCategory.GetComponent<Image>().color = colorCategoryWeapons;
                    break;
                case 1:
                    newCategory.GetComponent<UiShopCategory>().categoryText.text = "Ammunition".ToUpper();
                    newCategory.GetComponent<UiShopCategory>().categoryText.color = colorCategoryAmmunitionText;
                    newCategory.GetComponent<Image>().color = colorCategoryAmmunition;
                    break;
                case 2:
                    newCategory.GetComponent<UiShopCategory>().categoryText.text = "Augment".ToUpper();
                    newCategory.GetComponent<UiShopCategory>().categoryText.color = colorCategoryAugmentText;
                    newCategory.GetComponent<Image>().color = colorCategoryAugment;
                    break;
                case 3:
                    newCategory.GetComponent<UiShopCategory>().categoryText.text = "Vitals".ToUpper();
                    newCategory.GetComponent<UiShopCategory>().categoryText.color = colorCategoryVitalsText;
                    newCategory.GetComponent<Image>().color = colorCategoryVitals;
                    break;
                case 4:
                    newCategory.GetComponent<UiShopCategory>().categoryText.text = "Special".ToUpper();
                    newCategory.GetComponent<UiShopCategory>().categoryText.color = colorCategorySpecialText;
                    newCategory.GetComponent<Image>().color = colorCategorySpecial;
                    break;
            }

            // Populate items
            categoryPosY -= 50f;
            // Start X
            buttonPosX = 80f;

            // Track how many in a row
            int inARow = 0;

            for (int i = 0; i < GetCatItem(c).Count; i++) {
                if (GetCatItem(c)[i].IsPurchasable()) {

                    // Wraps after nine buttons: when the tenth purchasable item is reached inARow
                    // is 9, so x resets to 80 and the row drops by 130.
                    if (inARow > 8) {
                        inARow = 0;
                        buttonPosX = 80;
                        categoryPosY -= 130;
                    }

                    Debug.Log(GetCatItem(c)[i].title + " is purchasable");

                    Transform newButton = Instantiate(prefabButton, Vector3.zero, Quaternion.identity);
                    newButton.SetParent(scrollPanel, false);
                    newButton.localPosition = new Vector3(buttonPosX, categoryPosY, 0);
                    newButton.GetComponent<UiShopMenuButtonAnimation>().attachedItem = GetCatItem(c)[i];
                    newButton.GetComponent<UiShopMenuButtonAnimation>().UpdateDetails();

                    buttons.Add(newButton);
                    allButtons.Add(newButton);

                    // The "Up arrow" item is bigger and needs to be moved
                    if (c == 0) {
                        newButton.localScale = new Vector3(2f, 1f, 1f);
                    }
                    // Category 0 buttons are doubled in width and step 260 across; others step
                    // 130. A double-width button also switches to the long highlight overlay in
                    // its own Start.
                    buttonPosX += (c == 0) ? 260 : 130;
                    inARow++;
                } else {
                    Debug.Log(GetCatItem(c)[i].title + " is NOT purchasable");
                }

            }

            // Move for next one
            categoryPosY -= 60f;
        }
    }



    void ControllerClickButton() {
        currentButton.GetComponent<UiShopMenuButtonAnimation>().Click();
    }

    void ControllerNavigation() {
        // Uses the hover panel's override position whenever the controller cursor is active;
        // Update calls this every frame.
        mouseHoverDisplay.overridePosition = controllerCursor.gameObject.activeSelf;
    }
}
