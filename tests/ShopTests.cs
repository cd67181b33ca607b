using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    const int CarMenuScene = 30;
    const int PaxKioskScene = 20;

    static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }

    static void ClickScreen(float x, float y)
    {
        Engine.SetMousePosition(new Vector3(x, y, 0f));
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.Step();
    }

    static PlayerController StartLevel()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.Step();
        Scenes.ShopAugments(PlayerAugmentController.main);
        Engine.RunFrames(2);
        return PlayerController.main;
    }

    static Button BuyButton(ShopItem item)
    {
        return UiShopMain.main.buttons.Find(b => b.GetComponent<UiShopMenuButtonAnimation>().attachedItem == item).GetComponent<Button>();
    }

    // Job 1: the use key at a vendor opens the shop; affordable items take their zhen and go into the inventory
    // and the save (a held key is kept); one that costs more than
    // the player has shows so on hover and is refused; escape leaves.
    [Fact]
    public void VendorSellsAffordableItemsRefusesDearOnesAndEscapeLeaves()
    {
        PlayerController player = StartLevel();
        player.inventory.GiveZhen(1000);
        player.inventory.UnlockKey(Inventory.KeyType.Red);
        ShopItem shells = Scenes.ShopItemAsset("Shells", ShopItem.Category.Ammunition, 100);
        shells.grantShells = 20;
        ShopItem rockets = Scenes.ShopItemAsset("Rockets", ShopItem.Category.Ammunition, 5000);
        rockets.grantRockets = 5;
        ShopItem augment = Scenes.ShopItemAsset("Augment", ShopItem.Category.Augment, 300);
        augment.grantAugmentCategory = Augment.Category.LeftLeg;
        augment.grantAugmentIndex = 1;
        ShopItem heroTime = Scenes.ShopItemAsset("Hero time", ShopItem.Category.Special, 50);
        heroTime.grantHeroTime = 1;
        ShopItem upgrade = Scenes.ShopItemAsset("Magnums upgrade", ShopItem.Category.Misc, 400);
        upgrade.grantWeaponLevelUp = Inventory.WeaponType.Magnums;
        upgrade.grantWeaponLevelUpLevel = 2;
        Engine.Build(() => Scenes.VendorShop(player.transform.position + new Vector3(0f, 0f, 1.5f), shells, rockets, augment, heroTime, upgrade));
        Engine.RunFrames(2);

        Tap(GameSettings.main.GetBinding("use"));
        Assert.NotNull(UiShopMain.main);
        Assert.True(player.isInShop);
        Assert.Equal(5, UiShopMain.main.buttons.Count);

        BuyButton(rockets).GetComponent<UiShopMenuButtonAnimation>().Hover();
        Assert.Same(UiShopMain.main.mouseHoverDisplayInvalidPurchase, UiShopMain.main.mouseHoverDisplay.GetComponent<Image>().sprite);
        Assert.Equal("$5000", GameObject.Find("HoverCost").GetComponent<Text>().text);
        BuyButton(rockets).onClick.Invoke();
        Assert.Equal(1000, player.inventory.currentZhen);
        Assert.Equal(0, player.inventory.ammoRockets);

        int heroTimeCount = player.playerHeroTimeComponent.heroTimeCount;
        BuyButton(heroTime).onClick.Invoke();
        BuyButton(shells).onClick.Invoke();
        BuyButton(augment).onClick.Invoke();
        Assert.Equal(550, player.inventory.currentZhen);
        Assert.Equal(20, player.inventory.ammoShells);
        Assert.True(player.inventory.hasRedKey);
        UserPersistentData.UpdCore save = UserPersistentData.upd.upd_core;
        Assert.Equal(550, save.upd_vitals_zhen);
        Assert.Equal(20, save.upd_ammo_shells);
        Assert.Equal(1, save.upd_augments_leftLeg[1]);
        Assert.Equal(heroTimeCount + 1, player.playerHeroTimeComponent.heroTimeCount);
        Assert.Equal(heroTimeCount + 1, save.upd_ammo_herotime);

        BuyButton(upgrade).onClick.Invoke();
        Click("ConfirmUpgrade");
        Assert.Equal(150, player.inventory.currentZhen);
        Assert.Equal(150, save.upd_vitals_zhen);
        Assert.Equal(2, save.upd_weapons_levelState_magnums);
        Assert.False(upgrade.IsPurchasable());

        Tap(KeyCode.Escape);
        Assert.Null(GameObject.Find("VendorUi(Clone)"));
        Assert.False(player.isInShop);
        Assert.Null(player.usingInteractive);
    }

    static UserPersistentData.UpdCore SavedCore()
    {
        return JsonUtility.FromJson<UserPersistentData.UpdCore>(System.IO.File.ReadAllText(Application.persistentDataPath + "/gamesave_core0.dat"));
    }

    // Job 2: at the tech doc, a bought augment is put in a slot and the slot emptied again; each is saved and
    // PlayerAugmentController switches the augment on and off.
    [Fact]
    public void TechDocPutsABoughtAugmentInASlotAndEmptiesIt()
    {
        PlayerController player = StartLevel();
        UserPersistentData.upd.Augments_BuyAugment(Augment.Category.LeftLeg, 1);
        Engine.Build(() => Scenes.AugmentStation(player.transform.position + new Vector3(0f, 0f, 1.5f)));
        Engine.RunFrames(2);
        Tap(GameSettings.main.GetBinding("use"));
        Assert.True(player.isInShop);

        Click("SlotLeftLeg0");
        Assert.True(GameObject.Find("AugmentChoice0").activeSelf);
        Assert.Null(GameObject.Find("AugmentChoice1"));
        Click("AugmentChoice0");
        Assert.Equal(2, SavedCore().upd_augments_leftLeg[1]);
        Assert.True(PlayerAugmentController.main.GetAugmentActive("fastdash"));

        Click("SlotLeftLeg0");
        Click("EmptySlot");
        Assert.Equal(1, SavedCore().upd_augments_leftLeg[1]);
        Assert.False(PlayerAugmentController.main.GetAugmentActive("fastdash"));

        Tap(KeyCode.Escape);
        Assert.True(UiAugmentMain.main == null);
        Assert.False(player.isInShop);
        Assert.Null(player.usingInteractive);
    }

    // Job 3: in the main menu's chip screen an unlocked chip toggles on and off in the save (a locked one does
    // not), and the game reads it: with unlimited ammo the level starts with full ammo, the HUD shows no count and
    // a shot spends none.
    [Fact]
    public void UnlockedTechChipTogglesInTheSaveAndUnlimitedAmmoSpendsNone()
    {
        SceneManager.LoadScene(1);
        Engine.Step();
        for (int i = 0; i < 3; i++)
            UserPersistentData.upd.Collectable_SetChipCollected(i, 0, LevelData.GetLevelNumberFromName(TechChipData.tchip_level[6]));
        Engine.Build(() => Scenes.TechChipMenu(1, 6));
        Engine.Step();
        Click("TechChip1");
        Assert.False(UserPersistentData.upd.TechChip_IsActive(1));
        Click("TechChip6");
        Assert.Equal(1, SavedCore().upd_techChips_active[6]);
        Click("TechChip6");
        Assert.Equal(0, SavedCore().upd_techChips_active[6]);
        Click("TechChip6");
        Assert.True(GameObject.Find("TechChip6").GetComponent<UiTechChipButton>().highlightImage.enabled);

        PlayerController player = StartLevel();
        Assert.Equal(Inventory.maxAmmoHeavyBullets, player.inventory.ammoHeavyBullets);
        Assert.Equal("--", GameObject.Find("AmmoAmount").GetComponent<Text>().text);
        Assert.True(player.inventory.ConsumeAmmo(Inventory.AmmoType.HeavyBullets, 10));
        Assert.Equal(Inventory.maxAmmoHeavyBullets, player.inventory.ammoHeavyBullets);
    }

    // Job 4: clicking the radio changes station; clicking the weapon station focuses the camera on it and
    // opens its panel; an upgrade bought with chips is saved to PlayerPrefs and loaded back with the menu.
    [Fact]
    public void CarMenuRadioAndWeaponStationUpgradeSavedAndLoadedBack()
    {
        Engine.RegisterScene(CarMenuScene, "carmenu", Scenes.CarMenu);
        SceneManager.LoadScene(CarMenuScene);
        Engine.RunFrames(2);
        CarMenuRadio radio = Object.FindObjectOfType<CarMenuRadio>();
        Assert.Equal(0.6f, radio.stations[0].volume);

        ClickScreen(Screen.width / 4f, Screen.height / 4f);
        Assert.Equal(0f, radio.stations[0].volume);
        Assert.Equal(0.6f, radio.stations[1].volume);

        ClickScreen(Screen.width / 2f, Screen.height / 2f);
        Assert.Null(GameObject.Find("WeaponStationPanel"));
        Engine.RunSeconds(1f);
        Camera camera = Camera.main;
        Assert.True((camera.transform.position - new Vector3(0f, 0.5f, 3.5f)).magnitude < 0.01f);
        Assert.Equal(60f, camera.fieldOfView, 1);
        Assert.Equal("3", GameObject.Find("StationChipCount").GetComponent<Text>().text);

        Click("WasterV02");
        Assert.Equal("WASTER V02 - CHARGED SHOT", GameObject.Find("UpgradePromptContext").GetComponent<Text>().text);
        Click("UpgradeConfirm");
        Assert.Equal("2", GameObject.Find("StationChipCount").GetComponent<Text>().text);
        Assert.False(GameObject.Find("WasterV02").GetComponent<Button>().interactable);
        Assert.Equal(2, PlayerPrefs.GetInt("progression_weaponlevel_waster"));

        SceneManager.LoadScene(CarMenuScene);
        Engine.RunFrames(2);
        Assert.Equal(2, PlayerProgression.main.chips);
        Assert.Equal(2, PlayerProgression.main.weaponLevel_Waster);
    }

    // Job 5: at the PAX kiosk a level choice writes its loadout to the save and starts that level through the
    // loading screen; the session timer, started by the level's spawn, shows its warnings (the test skips ahead);
    // once it has run out, the checkpoint reload resets it and clears the saves.
    [Fact]
    public void PaxKioskLevelChoiceLoadoutTimerWarningsAndResetClearsSaves()
    {
        SceneManager.LoadScene(1);
        Engine.Step();
        SceneManager.LoadScene(PaxKioskScene);
        Engine.Step();
        Click("OpenSeason");
        UserPersistentData.UpdCore saved = SavedCore();
        Assert.Equal(5000, saved.upd_vitals_zhen);
        Assert.Equal(2, saved.upd_weapons_levelState_waster);
        Assert.Equal(1, saved.upd_weapons_levelState_boomer);
        Assert.Equal(0, saved.upd_weapons_levelState_reaper);
        Assert.Equal(1, saved.upd_augments_leftLeg[0]);
        Assert.Equal(60, saved.upd_ammo_shells);
        Engine.RunSeconds(3.5f);
        Assert.Equal(3, ActiveScene());
        Assert.Equal("pax2", UserPersistentData.upd.upd_core.upd_lastLevelName);

        PaxController pax = PaxController.main;
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunSeconds(3f);
        Assert.True(pax.countdown < 600);
        pax.countdown = 302;
        Engine.RunSeconds(5f);
        Assert.True(pax.warning5min.activeSelf);
        Assert.False(pax.warning3min.activeSelf);
        pax.countdown = 2;
        Engine.RunSeconds(5f);
        Assert.True(pax.overtime.activeSelf);
        Assert.True(pax.CountdownExpired());

        CheckpointController.main.LoadLastCheckpoint();
        Assert.Equal(600, pax.countdown);
        Assert.False(pax.warning5min.activeSelf || pax.overtime.activeSelf);
        Assert.False(System.IO.File.Exists(Application.persistentDataPath + "/gamesave_core0.dat"));
        Assert.Equal(0, UserPersistentData.upd.upd_core.upd_vitals_zhen);
    }
}
