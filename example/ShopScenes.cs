// The shop's objects: the level's vendor and tech doc, the car menu with its radio and weapon station, the PAX
// kiosk's level selector and session timer and the end message; built from the game's own classes with only the
// objects and inspector values their jobs need.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEditor.Events;

public static partial class Scenes
{
    // The car menu: the camera looks ahead (+z) from the origin; the weapon station sits in the middle of the
    // view, the radio down and to the left (at a quarter of the screen's width and height).
    public static void CarMenu()
    {
        // The root carries the controller and the menu's main audio source; that source is later
        // handed to every waster button of the weapon station as its mainAudioSource.
        GameObject root = new GameObject("CarMenu");
        CarMenuController controller = root.AddComponent<CarMenuController>();
        controller.uiMainSource = root.AddComponent<AudioSource>();
        controller.flutterSprites = new[] { ShopSprite("flutter") };
        controller.flutterClips = new[] { new AudioClip { name = "flutter" } };

        // Tagged MainCamera, so Unity's Camera.main returns this camera.
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The rig nests RotY inside RotX, while the camera stays a root of its own that the rig
        // reaches through cameraTransform. CameraOrigin is a bare transform left at the world
        // origin.
        CarMainMenuCamera rig = new GameObject("CameraRig").AddComponent<CarMainMenuCamera>();
        rig.rotX = new GameObject("RotX").transform;
        rig.rotY = new GameObject("RotY").transform;
        rig.rotY.SetParent(rig.rotX, false);
        rig.cameraTransform = camera.transform;
        rig.cameraOrigin = new GameObject("CameraOrigin").transform;
        controller.mainMenuCamera = rig;

        // A progression object with the waster at level 1, the one weapon whose upgrade tree gets
        // buttons below.
        new GameObject("PlayerProgression").AddComponent<PlayerProgression>().weaponLevel_Waster = 1;

        GameObject radioObject = new GameObject("Radio");
        radioObject.transform.position = new Vector3(-2.05f, -1.15f, 4f);
        // Unity's mouse events and physics raycasts only find objects that have a collider, so
        // each 3D object here that the player clicks gets a box.
        radioObject.AddComponent<BoxCollider>();
        CarMenuRadio radio = radioObject.AddComponent<CarMenuRadio>();
        // Two stations, each an AudioSource of its own on the radio's object, and a third source
        // only for the station-change sound; the three are told apart by the fields that hold
        // them.
        radio.stations = new[] { radioObject.AddComponent<AudioSource>(), radioObject.AddComponent<AudioSource>() };
        radio.changeStationSoundSource = radioObject.AddComponent<AudioSource>();
        radio.changeStationClips = new[] { new AudioClip { name = "static" } };

        // The panel is built before the station object so that it can be the station's uiToggle.
        UiCar_WeaponStation station = WeaponStationPanel(controller.uiMainSource);
        GameObject stationObject = new GameObject("WeaponStation");
        stationObject.transform.position = new Vector3(0f, 0f, 5f);
        stationObject.AddComponent<BoxCollider>();
        CarMenuInteractable interactable = stationObject.AddComponent<CarMenuInteractable>();
        // uiToggle is the inactive panel. Until it is shown, a click command cannot find the
        // panel's buttons, because FindObjectsOfType skips inactive objects.
        interactable.uiToggle = station.gameObject;
        interactable.anim = stationObject.AddComponent<Animator>();
        interactable.cameraLockPosition = new GameObject("WeaponStationView").transform;
        // The locked view sits 1.5 units short of the station (z 3.5 against 5) and 0.5 above it.
        interactable.cameraLockPosition.position = new Vector3(0f, 0.5f, 3.5f);
        // The panel's way back: the station lets go of the camera.
        ShopChild("StationBack", station.gameObject).AddComponent<Button>().onClick.AddListener(controller.ForceExitCurrent);
    }

    // The weapon station's panel (hidden until its 3D object is clicked): the waster's upgrade tree with a button
    // per level, the upgrade prompt with its confirm button, and a typewriter line.
    static UiCar_WeaponStation WeaponStationPanel(AudioSource mainAudio)
    {
        // The panel is made inactive before any component is added. Unity runs a component's Awake
        // and OnEnable on an inactive object only once the object is activated, so the station's
        // own start waits until the panel is shown.
        GameObject panel = new GameObject("WeaponStationPanel");
        panel.SetActive(false);
        UiCar_WeaponStation station = panel.AddComponent<UiCar_WeaponStation>();
        // Six names in the same order as the six trees assigned below; only the waster gets
        // descriptions, a secondary fire text and buttons.
        station.weaponNames = new[] { "BLASTER", "WASTER", "SSG", "RAPTOR", "REAPER", "LAUNCHER" };
        station.descriptionsWaster = new[] { "rapid fire", "charged shot", "two of them" };
        station.secFireWaster = "charged shot";
        station.promptErrorSound = new AudioClip { name = "error" };
        station.promptPurchaseUpgradeSound = new AudioClip { name = "upgrade" };
        station.uiTitle = ShopText("StationTitle", panel);
        station.uiUpgradeState = ShopText("StationUpgradeState", panel);
        station.uiUpgradeDescription = ShopText("StationUpgradeDescription", panel);
        station.uiChipCount = ShopText("StationChipCount", panel);
        station.uiChipCount.gameObject.AddComponent<UiCar_AnimateOn>();

        station.upgradeTreeBlaster = ShopChild("TreeBlaster", panel);
        station.upgradeTreeWaster = ShopChild("TreeWaster", panel);
        station.upgradeTreeSsg = ShopChild("TreeSsg", panel);
        station.upgradeTreeRaptor = ShopChild("TreeRaptor", panel);
        station.upgradeTreeReaper = ShopChild("TreeReaper", panel);
        station.upgradeTreeLauncher = ShopChild("TreeLauncher", panel);
        // The other trees get empty button arrays, not null: each list exists and holds no
        // buttons.
        station.buttonsBlaster = new TurboUi_Button[0];
        station.buttonsSsg = new TurboUi_Button[0];
        station.buttonsRaptor = new TurboUi_Button[0];
        station.buttonsReaper = new TurboUi_Button[0];
        station.buttonsLauncher = new TurboUi_Button[0];
        station.buttonsWaster = new TurboUi_Button[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy per pass: the lambda below captures level, not i, which all three passes
            // share and which ends at 3. So WasterV01 calls UpgradeWaster(0) and WasterV03 calls
            // UpgradeWaster(2).
            int level = i;
            // Named WasterV01 to WasterV03 (i + 1) under the waster tree. The button has no Text,
            // so Program's click finds it by this name only.
            Button button = ShopChild("WasterV0" + (i + 1), station.upgradeTreeWaster).AddComponent<Button>();
            TurboUi_Button turbo = button.gameObject.AddComponent<TurboUi_Button>();
            turbo.mainAudioSource = mainAudio;
            turbo.soundClick = new AudioClip { name = "click" };
            // Each waster button has two runtime listeners: TurboUi_Button's own click handling
            // and the upgrade of its level.
            button.onClick.AddListener(turbo.ButtonClick);
            button.onClick.AddListener(() => station.UpgradeWaster(level));
            station.buttonsWaster[i] = turbo;
        }

        // The prompt starts hidden inside the hidden panel, so its confirm and cancel buttons can
        // be clicked only once both objects are active.
        station.upgradePrompt = ShopChild("UpgradePrompt", panel);
        station.upgradePrompt.SetActive(false);
        station.uiUpgradePromptPurchase = ShopText("UpgradePromptPurchase", station.upgradePrompt);
        station.uiUpgradePromptContext = ShopText("UpgradePromptContext", station.upgradePrompt);
        ShopChild("UpgradeConfirm", station.upgradePrompt).AddComponent<Button>().onClick.AddListener(station.ConfirmPurchase);
        ShopChild("UpgradeCancel", station.upgradePrompt).AddComponent<Button>().onClick.AddListener(station.DiscardUpgradePrompt);

        Text line = ShopText("StationGreeting", panel);
        line.text = "WEAPON STATION";
        line.gameObject.AddComponent<UiTextTypeWriter>().isEnding = false;
        return station;
    }

    // The PAX kiosk's level selector (its own menu scene) and the session timer that lives across scenes.
    public static void PaxKiosk()
    {
        // The warnings and the clock are the timer's own children, so they move and are destroyed
        // with it; all four warnings start hidden.
        GameObject timer = new GameObject("PaxController");
        PaxController pax = timer.AddComponent<PaxController>();
        pax.warning5min = ShopChild("Warning5Min", timer);
        pax.warning3min = ShopChild("Warning3Min", timer);
        pax.warning1min = ShopChild("Warning1Min", timer);
        pax.overtime = ShopChild("Overtime", timer);
        foreach (GameObject warning in new[] { pax.warning5min, pax.warning3min, pax.warning1min, pax.overtime })
            warning.SetActive(false);
        pax.debugDisplayClock = ShopText("PaxClock", timer);

        // The selector is a separate root. Its three buttons carry no Text, so a click command
        // must use their GameObject names: click OpenSeason calls GotoOpenSeason.
        GameObject selectorObject = new GameObject("PaxLevelSelector");
        PaxLevelSelector selector = selectorObject.AddComponent<PaxLevelSelector>();
        selector.asource = selectorObject.AddComponent<AudioSource>();
        selector.soundClick = new AudioClip { name = "click" };
        selector.soundHover = new AudioClip { name = "hover" };
        ShopChild("BattleAlley", selectorObject).AddComponent<Button>().onClick.AddListener(selector.GotoBattleAlley);
        ShopChild("OpenSeason", selectorObject).AddComponent<Button>().onClick.AddListener(selector.GotoOpenSeason);
        ShopChild("DeadPlaza", selectorObject).AddComponent<Button>().onClick.AddListener(selector.GotoDeadPlaza);
    }

    // The level's shops (build index 5), by the player's start: walking left (A) picks up a stash of zhen, then
    // reaches the district vendor, who sells what ShopItem grants: ammunition, hero time, a weapon upgrade and the
    // augments (wall-run, grapple hook and the minor wall jump); 6 m behind the vendor (S) the tech doc puts bought
    // minor augments in their slots.
    public static readonly Vector3 ShopVendor = new Vector3(-8, 1, 0);
    public static readonly Vector3 ShopTechDoc = new Vector3(-8, 1, -6);

    static void LevelShops()
    {
        // Four stashes one unit apart, at x = -2, -3, -4 and -5, with 250 zhen each: 1000 zhen on
        // the way to the vendor at x = -8.
        for (int i = 0; i < 4; i++)
            PickupBox<PickupZhen>("ZhenStash" + i, new Vector3(-2 - i, 1, 0)).giveZhen = 250;
        // The prices are shells 100, rockets 5000, hero time 50, the Magnums upgrade 400 and each
        // augment 300. The rockets alone cost more than the four stashes hold together.
        ShopItem shells = ShopItemAsset("Shells", ShopItem.Category.Ammunition, 100);
        shells.grantShells = 20;
        ShopItem rockets = ShopItemAsset("Rockets", ShopItem.Category.Ammunition, 5000);
        rockets.grantRockets = 5;
        ShopItem heroTime = ShopItemAsset("Hero time", ShopItem.Category.Special, 50);
        heroTime.grantHeroTime = 1;
        ShopItem upgrade = ShopItemAsset("Magnums upgrade", ShopItem.Category.Misc, 400);
        upgrade.grantWeaponLevelUp = Inventory.WeaponType.Magnums;
        upgrade.grantWeaponLevelUpLevel = 2;
        // Items reach the vendor in this order. Two augments share LeftLeg and differ only by
        // index (wall-run 0, wall jump 1); the grapple hook is RightArm index 0.
        VendorShop(ShopVendor, shells, rockets, heroTime, upgrade, AugmentItem("wallrun", global::Augment.Category.LeftLeg, 0),
            AugmentItem("grapplehook", global::Augment.Category.RightArm, 0), AugmentItem("walljump", global::Augment.Category.LeftLeg, 1));
        AugmentStation(ShopTechDoc);
    }

    /// <summary>
    /// Every augment item is an Augment-category asset at 300 zhen; its category and index are the
    /// fields that pick the augment it grants.
    /// </summary>
    static ShopItem AugmentItem(string name, global::Augment.Category category, int index)
    {
        ShopItem item = ShopItemAsset(name, ShopItem.Category.Augment, 300);
        item.grantAugmentCategory = category;
        item.grantAugmentIndex = index;
        return item;
    }

    // Scene 19, the end message that the end of a PAX session loads: the message and the way back to the kiosk.
    public static void EndMessage()
    {
        GameObject canvas = new GameObject("EndMessageCanvas");
        MenuText("EndMessageText", canvas.transform, "thanks for playing!");
        SlateUiPanel.NewButton again = SlateUtility("play again", SlateUiButton.SpecialUtility.PaxLevelSelect);
        // C# evaluates SlatePanel, the target of the assignment, before the AddComponent on the
        // right. So the panel is built first, and the Canvas is added and stored in
        // canvasReference only after the panel exists.
        SlatePanel("EndMessagePanel", SlateUiPanel.MenuType.Default, SlateButtonPrefab(), canvas, again).canvasReference = canvas.AddComponent<Canvas>();
    }

    // A district vendor at a position, selling the given items (ShopItem assets); its shop screen is a prefab that
    // using the vendor instantiates.
    static VendorDistrictShop VendorShop(Vector3 position, params ShopItem[] items)
    {
        GameObject vendorObject = new GameObject("Vendor");
        vendorObject.transform.position = position;
        vendorObject.AddComponent<AudioSource>();
        // The trigger is 4 units on a side, centred on the vendor: at (-8, 1, 0) it spans x -10 to
        // -6 and z -2 to 2. A player coming from the last stash at x = -5 enters it one unit
        // further on.
        BoxCollider range = vendorObject.AddComponent<BoxCollider>();
        range.isTrigger = true;
        range.size = new Vector3(4f, 4f, 4f);
        VendorDistrictShop vendor = vendorObject.AddComponent<VendorDistrictShop>();
        vendor.type = VendorDistrictShop.ShopType.District;
        vendor.interactPrompt = "shop";
        // The marker and the music source are children and so sit at the vendor's position.
        vendor.nearbyMarker = ShopChild("NearbyMarker", vendorObject);
        vendor.vendorMusic = ShopChild("VendorMusic", vendorObject).AddComponent<AudioSource>();
        vendor.vendorMusic.clip = new AudioClip { name = "vendor music" };
        // One fail and one success voice clip, each 2 seconds long.
        vendor.voiceSoundsFail = new[] { new AudioClip { name = "vendor fail", length = 2f } };
        vendor.voiceSoundsSuccess = new[] { new AudioClip { name = "vendor success", length = 2f } };
        vendor.setShopLogo = ShopSprite("Ui/ShopLogo");
        vendor.hasItems = items;
        // The screen that ShopScreen builds is turned into a prefab, and the vendor holds that
        // prefab's transform.
        vendor.vendorUiPrefab = Engine.MakePrefab(ShopScreen()).transform;
        return vendor;
    }

    // A shop item asset.
    static ShopItem ShopItemAsset(string title, ShopItem.Category category, int zhenCost)
    {
        // Each item is an object of its own, named by its title and carrying the ShopItem that the
        // vendor's list holds; the object is passed to Engine.MakePrefab.
        GameObject itemObject = new GameObject(title);
        ShopItem item = itemObject.AddComponent<ShopItem>();
        item.title = title;
        item.category = category;
        item.zhenCost = zhenCost;
        Engine.MakePrefab(itemObject);
        return item;
    }

    static GameObject ShopScreen()
    {
        // The screen root carries UiShopMain and its audio source; every part below is a child of
        // it that is wired into one of the shop's fields.
        GameObject screen = new GameObject("VendorUi");
        UiShopMain shop = screen.AddComponent<UiShopMain>();
        shop.audioSource = screen.AddComponent<AudioSource>();
        shop.logoDisplay = ShopChild("ShopLogo", screen).AddComponent<Image>();
        shop.shopNameText = ShopText("ShopName", screen);
        shop.zhenDisplay = ShopText("ShopZhen", screen);
        shop.scrollPanel = ShopChild("ScrollPanel", screen).transform;
        shop.controllerCursor = ShopChild("ControllerCursor", screen).transform;
        // The controller cursor, the hover box, the upgrade preview and its fade all start hidden.
        shop.controllerCursor.gameObject.SetActive(false);
        shop.mouseHoverDisplayValidPurchase = ShopSprite("Ui/ShopHoverValid");
        shop.mouseHoverDisplayInvalidPurchase = ShopSprite("Ui/ShopHoverInvalid");
        GameObject hover = ShopChild("ShopHover", screen);
        hover.AddComponent<Image>();
        // The hover box uses the augment info display class, with name, description, cost and
        // information texts.
        shop.mouseHoverDisplay = hover.AddComponent<UiAugmentInfoDisplay>();
        shop.mouseHoverDisplay.displayName = ShopText("HoverName", hover);
        shop.mouseHoverDisplay.displayDescription = ShopText("HoverDescription", hover);
        shop.mouseHoverDisplay.displayCost = ShopText("HoverCost", hover);
        shop.mouseHoverDisplay.displayInformation = ShopText("HoverInformation", hover);
        hover.SetActive(false);
        ShopChild("ExitShop", screen).AddComponent<Button>().onClick.AddListener(shop.ExitShopScreen);

        shop.upgradePreviewMenuBgFade = ShopChild("UpgradePreviewFade", screen);
        shop.upgradePreviewMenuBgFade.SetActive(false);
        GameObject preview = ShopChild("UpgradePreview", screen);
        shop.upgradePreviewMenu = preview.AddComponent<UiWeaponUpgradePreview>();
        shop.upgradePreviewMenu.textName = ShopText("UpgradeName", preview);
        shop.upgradePreviewMenu.textDescription = ShopText("UpgradeDescription", preview);
        shop.upgradePreviewMenu.imageBrand = ShopChild("UpgradeBrand", preview).AddComponent<Image>();
        shop.upgradePreviewMenu.displayPlayer = preview.AddComponent<VideoPlayer>();
        // fadeBg is the same object as the shop's upgradePreviewMenuBgFade, so the shop and the
        // preview work on one fade.
        shop.upgradePreviewMenu.fadeBg = shop.upgradePreviewMenuBgFade;
        shop.upgradePreviewMenu.soundBuyWeapon = new AudioClip { name = "buy weapon" };
        // The preview's confirm and exit buttons call the preview, not the shop.
        ShopChild("ConfirmUpgrade", preview).AddComponent<Button>().onClick.AddListener(shop.upgradePreviewMenu.ConfirmPurchase);
        ShopChild("ExitUpgrade", preview).AddComponent<Button>().onClick.AddListener(shop.upgradePreviewMenu.ExitMenu);
        preview.SetActive(false);

        // The category header and the item button are roots, not children of the screen; each
        // becomes a prefab of its own that UiShopMain holds.
        GameObject category = new GameObject("ShopCategory");
        category.AddComponent<Image>();
        category.AddComponent<UiShopCategory>().categoryText = ShopText("CategoryName", category);
        shop.prefabCategory = Engine.MakePrefab(category).transform;

        GameObject button = new GameObject("ShopButton");
        button.AddComponent<Image>();
        UiShopMenuButtonAnimation item = button.AddComponent<UiShopMenuButtonAnimation>();
        item.highlightSpriteImage = ShopChild("Highlight", button).AddComponent<Image>();
        item.imageIcon = ShopChild("Icon", button).AddComponent<Image>();
        item.gleamFx = ShopChild("Gleam", button).AddComponent<Image>();
        item.purchaseFx = ShopChild("PurchaseFx", button).AddComponent<Image>();
        item.textTitle = ShopText("Title", button);
        item.textDescription = ShopText("Description", button);
        item.textAmount = ShopText("Amount", button);
        item.textZhen = ShopText("Zhen", button);
        item.soundPurchase = new AudioClip { name = "purchase" };
        item.soundPurchaseNoZhen = new AudioClip { name = "no zhen" };
        // The max stub is a bare prefab made from an empty object.
        item.prefabMaxStub = Engine.MakePrefab(new GameObject("ShopMaxStub")).transform;
        // A click on an item button calls the button animation's Click.
        button.AddComponent<Button>().onClick.AddListener(item.Click);
        shop.prefabButton = Engine.MakePrefab(button).transform;
        return screen;
    }

    // The tech doc: an augment vendor whose screen (a prefab) puts bought augments in the body's slots.
    static VendorTechDoc AugmentStation(Vector3 position)
    {
        GameObject docObject = new GameObject("TechDoc");
        docObject.transform.position = position;
        docObject.AddComponent<AudioSource>();
        BoxCollider range = docObject.AddComponent<BoxCollider>();
        range.isTrigger = true;
        // This is the same 4-unit trigger as the vendor's. At (-8, 1, -6) it spans z -8 to -4, 2
        // units clear of the vendor's box, which ends at z -2.
        range.size = new Vector3(4f, 4f, 4f);
        VendorTechDoc doc = docObject.AddComponent<VendorTechDoc>();
        doc.interactPrompt = "augments";
        doc.nearbyMarker = ShopChild("NearbyMarker", docObject);
        doc.vendorMusic = ShopChild("DocMusic", docObject).AddComponent<AudioSource>();
        doc.voiceSoundsIdle = new[] { new AudioClip { name = "doc idle" } };
        doc.vendorUiPrefab = Engine.MakePrefab(AugmentScreen()).transform;
        return doc;
    }

    static GameObject AugmentScreen()
    {
        GameObject screen = new GameObject("AugmentUi");
        UiAugmentMain main = screen.AddComponent<UiAugmentMain>();
        // The screen's own transform serves as the augment canvas.
        main.augmentMainCanvas = screen.transform;
        GameObject info = ShopChild("AugmentInfo", screen);
        main.augmentInfoWindow = info.AddComponent<UiAugmentInfoDisplay>();
        main.augmentInfoWindow.displaySprite = ShopChild("InfoIcon", info).AddComponent<Image>();
        main.augmentInfoWindow.displayName = ShopText("InfoName", info);
        main.augmentInfoWindow.displayDescription = ShopText("InfoDescription", info);
        info.SetActive(false);

        UiAugmentSlotButton[][] minor = new UiAugmentSlotButton[5][];
        UiAugmentSlotButton[] major = new UiAugmentSlotButton[5];
        // The handlers are listed in the order the loop's cast expects: c runs 0 to 4,
        // (Augment.Category)c names the slots, and open[c] must be the same body part's handler.
        // The major and minor arrays are read back by the same index, 0 for the cortex to 4 for
        // the right leg.
        UnityEngine.Events.UnityAction<int>[] open = { main.OpenAugmentSlotCortex, main.OpenAugmentSlotLeftArm,
            main.OpenAugmentSlotRightArm, main.OpenAugmentSlotLeftLeg, main.OpenAugmentSlotRightLeg };
        for (int c = 0; c < 5; c++)
        {
            Augment.Category category = (Augment.Category)c;
            // The major slot gets a Button but no listener.
            major[c] = AugmentSlot("Major" + category, screen, category);
            minor[c] = new UiAugmentSlotButton[2];
            for (int i = 0; i < 2; i++)
            {
                // The name is built from the category's enum name and the index, as in
                // SlotLeftArm1.
                minor[c][i] = AugmentSlot("Slot" + category + i, screen, category);
                // A persistent listener with a fixed int argument, so clicking SlotLeftArm1 calls
                // OpenAugmentSlotLeftArm(1). GetComponent finds the Button that AugmentSlot added.
                UnityEventTools.AddIntPersistentListener(minor[c][i].GetComponent<Button>().onClick, open[c], i);
            }
        }
        main.slotMajorCortex = major[0];
        main.slotMajorLeftArm = major[1];
        main.slotMajorRightArm = major[2];
        main.slotMajorLeftLeg = major[3];
        main.slotMajorRightLeg = major[4];
        main.slotsCortex = minor[0];
        main.slotsLeftArm = minor[1];
        main.slotsRightArm = minor[2];
        main.slotsLeftLeg = minor[3];
        main.slotsRightLeg = minor[4];
        ShopChild("ExitAugments", screen).AddComponent<Button>().onClick.AddListener(main.ExitAugmentScreen);

        GameObject selectionObject = ShopChild("AugmentSelection", screen);
        selectionObject.SetActive(false);
        // The component is added to an object that is already inactive, so its Awake waits until
        // the menu is shown; main and selection point at each other.
        UiAugmentSelection selection = selectionObject.AddComponent<UiAugmentSelection>();
        main.augmentSelectionMenu = selection;
        selection.uiAugmentMain = main;
        selection.augmentNameDisplay = ShopText("SelectionName", selectionObject);
        selection.augmentDescriptionDisplay = ShopText("SelectionDescription", selectionObject);
        selection.displayPlayer = selectionObject.AddComponent<VideoPlayer>();
        // Eight choices, each with its Button and icon Image on the same object and a Current
        // indicator child. The three arrays line up by index, and choice i calls
        // SetAugmentActive(i).
        selection.augmentButtons = new Button[8];
        selection.augmentButtonIcons = new Image[8];
        selection.augmentCurrentIndicator = new Image[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject button = ShopChild("AugmentChoice" + i, selectionObject);
            selection.augmentButtons[i] = button.AddComponent<Button>();
            selection.augmentButtonIcons[i] = button.AddComponent<Image>();
            selection.augmentCurrentIndicator[i] = ShopChild("Current", button).AddComponent<Image>();
            UnityEventTools.AddIntPersistentListener(selection.augmentButtons[i].onClick, selection.SetAugmentActive, i);
        }
        // The empty-slot choice sits beside the eight and calls EmptySlot.
        selection.emptySlotButton = ShopChild("EmptySlot", selectionObject);
        selection.emptySlotButton.AddComponent<Button>().onClick.AddListener(selection.EmptySlot);
        return screen;
    }

    /// <summary>
    /// A major slot and its two minor slots share one category as their augmentType.
    /// </summary>
    static UiAugmentSlotButton AugmentSlot(string name, GameObject screen, Augment.Category category)
    {
        GameObject slotObject = ShopChild(name, screen);
        slotObject.AddComponent<Button>();
        // The Button is added before this component, on the same object.
        UiAugmentSlotButton slot = slotObject.AddComponent<UiAugmentSlotButton>();
        slot.augmentType = category;
        slot.slotIcon = ShopChild("Icon", slotObject).AddComponent<Image>();
        slot.availableAugmentFlasher = ShopChild("Flasher", slotObject).AddComponent<Image>();
        return slot;
    }

    // The tech-chip screen of the main menu (MainMenu.techChipMenu): a button for each chip.
    public static UiTechChipSelect TechChipMenu(params int[] chips)
    {
        // One button per chip number, in the order given: TechChipMenu(2, 5) makes TechChip2 at
        // buttons[0] and TechChip5 at buttons[1], with chipIndex 2 and 5. No numbers give an empty
        // array.
        GameObject menu = new GameObject("TechChipMenu");
        UiTechChipSelect select = menu.AddComponent<UiTechChipSelect>();
        select.audioSource = menu.AddComponent<AudioSource>();
        select.textTitle = ShopText("ChipTitle", menu);
        select.textDescription = ShopText("ChipDescription", menu);
        select.imagePreview = ShopChild("ChipPreview", menu).AddComponent<Image>();
        select.buttons = new UiTechChipButton[chips.Length];
        for (int i = 0; i < chips.Length; i++)
        {
            GameObject buttonObject = ShopChild("TechChip" + chips[i], menu);
            UiTechChipButton chip = buttonObject.AddComponent<UiTechChipButton>();
            chip.isValidButton = true;
            chip.chipIndex = chips[i];
            chip.soundHover = new[] { new AudioClip { name = "chip hover" } };
            chip.soundActivate = new AudioClip { name = "chip on" };
            chip.soundDeactivate = new AudioClip { name = "chip off" };
            // The base image sits on the button's own object, the highlight on a child.
            chip.baseImage = buttonObject.AddComponent<Image>();
            chip.highlightImage = ShopChild("Highlight", buttonObject).AddComponent<Image>();
            buttonObject.AddComponent<Button>().onClick.AddListener(chip.Click);
            select.buttons[i] = chip;
        }
        return select;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's identity local transform, so
    /// every child starts at its parent's position, rotation and scale.
    /// </summary>
    static GameObject ShopChild(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// A Text on a fresh child object of its own; Program's texts command lists it only while it is
    /// active, enabled and not blank.
    /// </summary>
    static Text ShopText(string name, GameObject parent)
    {
        return ShopChild(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Resources.Load looks the sprite up by path and type; when nothing is found it returns null,
    /// and the cast passes the null on.
    /// </summary>
    static Sprite ShopSprite(string name)
    {
        return (Sprite)Resources.Load(name, typeof(Sprite));
    }
}
