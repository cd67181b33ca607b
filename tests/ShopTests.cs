using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{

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

    internal static PlayerController StartLevel()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        return PlayerController.main;
    }

    static void Hold(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(key, false);
        Engine.RunFrames(10);
    }

    static Button BuyButton(string title)
    {
        return UiShopMain.main.buttons.Find(b => b.GetComponent<UiShopMenuButtonAnimation>().attachedItem.title == title).GetComponent<Button>();
    }

    // Left of the start, the player picks up the zhen stash and reaches the vendor; the use key opens the
    // shop; affordable items take their zhen and go into the inventory and the save (a held key is kept); one that
    // costs more than the player has shows so on hover and is refused; escape leaves.
    [Fact]
    public void VendorSellsAffordableItemsRefusesDearOnesAndEscapeLeaves()
    {
        PlayerController player = StartLevel();
        player.inventory.UnlockKey(Inventory.KeyType.Red);
        Hold(KeyCode.A, 0.45f);
        Assert.Equal(1000, player.inventory.currentZhen);

        Tap(GameSettings.main.GetBinding("use"));
        Assert.NotNull(UiShopMain.main);
        Assert.True(player.isInShop);
        Assert.Equal(7, UiShopMain.main.buttons.Count);

        BuyButton("Rockets").GetComponent<UiShopMenuButtonAnimation>().Hover();
        Assert.Same(UiShopMain.main.mouseHoverDisplayInvalidPurchase, UiShopMain.main.mouseHoverDisplay.GetComponent<Image>().sprite);
        Assert.Equal("$5000", GameObject.Find("HoverCost").GetComponent<Text>().text);
        BuyButton("Rockets").onClick.Invoke();
        Assert.Equal(1000, player.inventory.currentZhen);
        Assert.Equal(0, player.inventory.ammoRockets);

        int heroTimeCount = player.playerHeroTimeComponent.heroTimeCount;
        BuyButton("Hero time").onClick.Invoke();
        BuyButton("Shells").onClick.Invoke();
        BuyButton("walljump").onClick.Invoke();
        Assert.Equal(550, player.inventory.currentZhen);
        Assert.Equal(20, player.inventory.ammoShells);
        Assert.True(player.inventory.hasRedKey);
        UserPersistentData.UpdCore save = UserPersistentData.upd.upd_core;
        Assert.Equal(550, save.upd_vitals_zhen);
        Assert.Equal(20, save.upd_ammo_shells);
        Assert.Equal(1, save.upd_augments_leftLeg[1]);
        Assert.Equal(heroTimeCount + 1, player.playerHeroTimeComponent.heroTimeCount);
        Assert.Equal(heroTimeCount + 1, save.upd_ammo_herotime);

        BuyButton("Magnums upgrade").onClick.Invoke();
        Click("ConfirmUpgrade");
        Assert.Equal(150, player.inventory.currentZhen);
        Assert.Equal(150, save.upd_vitals_zhen);
        Assert.Equal(2, save.upd_weapons_levelState_magnums);
        Assert.Null(UiShopMain.main.buttons.Find(b => b.GetComponent<UiShopMenuButtonAnimation>().attachedItem.title == "Magnums upgrade"));

        Tap(KeyCode.Escape);
        Assert.Null(GameObject.Find("VendorUi(Clone)"));
        Assert.False(player.isInShop);
        Assert.Null(player.usingInteractive);
    }

    static UserPersistentData.UpdCore SavedCore()
    {
        return JsonUtility.FromJson<UserPersistentData.UpdCore>(System.IO.File.ReadAllText(Application.persistentDataPath + "/gamesave_core0.dat"));
    }

    // Behind the vendor, at the tech doc, a bought augment is put in a slot and the slot emptied again; each
    // is saved and PlayerAugmentController switches the augment on and off.
    [Fact]
    public void TechDocPutsABoughtAugmentInASlotAndEmptiesIt()
    {
        PlayerController player = StartLevel();
        UserPersistentData.upd.Augments_BuyAugment(Augment.Category.LeftLeg, 1);
        Hold(KeyCode.A, 0.45f);
        Hold(KeyCode.S, 0.4f);
        Tap(GameSettings.main.GetBinding("use"));
        Assert.True(player.isInShop);

        Click("SlotLeftLeg0");
        Assert.True(GameObject.Find("AugmentChoice0").activeSelf);
        Assert.Null(GameObject.Find("AugmentChoice1"));
        Click("AugmentChoice0");
        Assert.Equal(2, SavedCore().upd_augments_leftLeg[1]);
        Assert.True(PlayerAugmentController.main.GetAugmentActive("walljump"));

        Click("SlotLeftLeg0");
        Click("EmptySlot");
        Assert.Equal(1, SavedCore().upd_augments_leftLeg[1]);
        Assert.False(PlayerAugmentController.main.GetAugmentActive("walljump"));

        Tap(KeyCode.Escape);
        Assert.True(UiAugmentMain.main == null);
        Assert.False(player.isInShop);
        Assert.Null(player.usingInteractive);
    }

    // In the main menu's chip screen (its tech chips button) an unlocked chip toggles on and off in the save (a locked one does
    // not), and the game reads it: with unlimited ammo the level starts with full ammo, the HUD shows no count and
    // a shot spends none; with Size DOES Matter the enemies' heads are twice as big.
    [Fact]
    public void UnlockedTechChipTogglesInTheSaveAndUnlimitedAmmoSpendsNone()
    {
        SceneManager.LoadScene(1);
        Engine.RunSeconds(1.2f);
        Tap(KeyCode.Space);
        for (int i = 0; i < 3; i++)
            foreach (int chip in new[] { 0, 6 })
                UserPersistentData.upd.Collectable_SetChipCollected(i, 0, LevelData.GetLevelNumberFromName(TechChipData.tchip_level[chip]));
        Click("TechChipsButton");
        Click("TechChip0");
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
        Assert.Equal(2f, Object.FindObjectOfType<AiController>().bigHeadModeJoint.localScale.x);   // Size DOES Matter
    }

    // Clicking the radio changes station; clicking the weapon station focuses the camera on it and
    // opens its panel; an upgrade bought with chips is saved to PlayerPrefs and loaded back with the menu.
    [Fact]
    public void CarMenuRadioAndWeaponStationUpgradeSavedAndLoadedBack()
    {
        SceneManager.LoadScene("carmenu");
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
        Click("StationBack");
        Engine.RunSeconds(1f);
        Assert.Null(GameObject.Find("WeaponStationPanel"));
        ClickScreen(630f, 355f);   // the radio, seen from the camera back at its origin with the menu's field of view (80)
        Assert.Equal(0.6f, radio.stations[0].volume);

        SceneManager.LoadScene("carmenu");
        Engine.RunFrames(2);
        Assert.Equal(2, PlayerProgression.main.chips);
        Assert.Equal(2, PlayerProgression.main.weaponLevel_Waster);
    }

    // The play panel's PAX demo entry leads to the kiosk, where a level choice writes its loadout to the save
    // and starts that level through the loading screen; the session timer, started by the level's spawn, shows its
    // warnings (the test skips ahead); once it has run out, the checkpoint reload resets it, clears the saves and
    // loads the end message.
    [Fact]
    public void PaxKioskLevelChoiceLoadoutTimerWarningsAndResetClearsSaves()
    {
        SceneManager.LoadScene(1);
        Engine.RunFrames(3);
        Object.FindObjectsOfType<SlateUiButton>().Single(b => b.buttonText.text == "pax demo").GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(3.5f);
        Assert.Equal(20, ActiveScene());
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
        Engine.Step();
        Assert.Equal(19, ActiveScene());
        Assert.Equal(600, pax.countdown);
        Assert.False(pax.warning5min.activeSelf || pax.overtime.activeSelf);
        Assert.False(System.IO.File.Exists(Application.persistentDataPath + "/gamesave_core0.dat"));
        Assert.Equal(0, UserPersistentData.upd.upd_core.upd_vitals_zhen);
    }
}
