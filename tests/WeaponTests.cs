/*
 * Sets up the shooting-range level and fires each weapon family through simulated mouse and key
 * input. LevelWeaponTest.LoadLevel writes the weapon levels into the save, places the player, and
 * caches the manager, inventory, target and crate that the tests read. The helpers press buttons,
 * turn the view and count pooled spawns. Each test sets the ammo it needs, readies the held
 * weapon, fires, and then checks ammo, health, prompts and the PoolManager's active copies.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The test level with its weapons and HUD, the player on its shooting range: the target enemy (asleep) ahead, the
// crate to the right.
public abstract class LevelWeaponTest : GameTest
{
    /// <summary>
    /// These fields are set by LoadLevel and stay null until it runs, so every test calls it first.
    /// </summary>
    protected PlayerController player;
    protected HudWeaponManager weapons;
    protected Inventory inventory;
    protected AiVitals target;
    protected Destructable crate;

    // Loads the level with every weapon unlocked at the given level in the save, as the shop leaves it.
    protected void LoadLevel(int weaponLevel = 1)
    {
        SceneManager.LoadScene(5);
        Engine.Step();
        UserPersistentData.UpdCore core = UserPersistentData.upd.upd_core;
        // The weapon levels are written after the first frame and before the next three, so the
        // level runs those frames with them already set. Level 0 locks every weapon listed here.
        core.upd_weapons_levelState_uzis = core.upd_weapons_levelState_waster = core.upd_weapons_levelState_boomer = weaponLevel;
        core.upd_weapons_levelState_reaper = core.upd_weapons_levelState_launcher = core.upd_weapons_levelState_nailgun = weaponLevel;
        core.upd_weapons_levelState_telefragger = core.upd_weapons_levelState_decimator = core.upd_weapons_levelState_ion = weaponLevel;
        Engine.RunFrames(3);
        player = PlayerController.main;
        player.SetPosition(Scenes.WeaponRange + new Vector3(0, 1.1f, 0), Scenes.WeaponRangeYaw, true);
        Engine.RunFrames(2);
        weapons = player.weaponManager;
        inventory = player.inventory;
        target = GameObject.Find("RangeTarget").GetComponent<AiVitals>();
        crate = GameObject.Find("RangeCrate").GetComponent<Destructable>();
    }

    // The held weapon's equip clip ends: its event makes the weapon ready to fire.
    protected void Ready()
    {
        weapons.currentWeapon.GetComponent<WeaponEventReciever>().WeaponReady();
    }

    protected void Equip(KeyCode key)
    {
        Tap(key);
        Ready();
    }

    /// <summary>
    /// Presses on one frame and releases on the next, so the weapon sees a single press.
    /// </summary>
    protected static void Click(int button)
    {
        Engine.SetMouseButton(button, true);
        Engine.Step();
        Engine.SetMouseButton(button, false);
        Engine.Step();
    }

    // Turns the view by the mouse for one frame (degrees; right and up are positive).
    protected static void Look(float yaw, float pitch)
    {
        // The division undoes the player's per-frame turn of axis × 100 × sensitivity × frame
        // time, and the axes are zeroed after one frame. For example, with AimSensitivity at 5
        // (sens 1) and 1/60 s frames, Look(90, 0) sets Mouse X to 54.
        Vector2 sens = GameSettings.main.AimSensitivity() / 5f;
        Engine.SetAxis("Mouse X", yaw / (100f * sens.x * Engine.FrameTime));
        Engine.SetAxis("Mouse Y", pitch / (100f * sens.y * Engine.FrameTime));
        Engine.Step();
        Engine.SetAxis("Mouse X", 0);
        Engine.SetAxis("Mouse Y", 0);
    }

    // Active copies that the PoolManager spawned of a pool object.
    protected static int Spawned(PoolManager.PoolObject type)
    {
        int n = 0;
        Transform pools = PoolManager.main.transform;
        // Only copies named after the enum value plus "(Clone)" are counted, such as
        // HitGore(Clone), and inactive ones are skipped because they are back in the pool.
        for (int i = 0; i < pools.childCount; i++)
            if (pools.GetChild(i).name == type + "(Clone)" && pools.GetChild(i).gameObject.activeSelf)
                n++;
        return n;
    }
}

// Firing each weapon family, and the rule each family rests on.
public class WeaponTests : LevelWeaponTest
{
    [Fact]
    public void TheFireKeySpendsAmmoOnAShotThatHurtsTheTargetAndWithoutAmmoItDoesNotFire()
    {
        LoadLevel();
        inventory.ammoBullets = 1;
        Ready();
        Click(0);
        Assert.Equal(0, inventory.ammoBullets);
        // A single bullet takes the target from 40 health down by 12 and leaves one gore effect
        // active.
        Assert.Equal(40 - 12, target.health);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.HitGore));

        // After 1.5 s, with no bullets left, a click leaves the health as it was and shows the
        // no-ammo prompt instead.
        Engine.RunSeconds(1.5f);
        Click(0);
        Assert.Equal(40 - 12, target.health);
        Assert.True(UiController.main.uiPrompt.promptNoAmmo.activeSelf);
    }

    [Fact]
    public void EachWeaponSpendsItsOwnAmmoWhenItsFireKeyIsHeld()
    {
        LoadLevel();
        player.vitalsComponent.currentHealth = 1000;   // the enemies its shots wake shoot back while it tries each weapon
        KeyCode[] keys = { KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5, KeyCode.Alpha6, KeyCode.Alpha7, KeyCode.Alpha8, KeyCode.Alpha9, KeyCode.Alpha0, KeyCode.Alpha1 };
        foreach (KeyCode key in keys)
        {
            // Every ammo pool is refilled to 6 before each weapon, so whichever type the held
            // weapon uses starts at 6 and the check only needs to see it drop.
            inventory.ammoBullets = inventory.ammoHeavyBullets = inventory.ammoShells = inventory.ammoRockets = inventory.ammoNails = inventory.ammoPlasma = inventory.ammoTickets = 6;
            Equip(key);
            Engine.SetMouseButton(0, true);
            Engine.RunSeconds(0.5f);
            Engine.SetMouseButton(0, false);
            Engine.RunSeconds(0.5f);
            Assert.True(inventory.GetAmmo(weapons.currentWeapon.useAmmo) < 6, weapons.currentWeaponType + " did not fire");
        }
    }

    [Fact]
    public void AShotWakesTheSleepingEnemyNearbyEvenWhenItMisses()
    {
        LoadLevel();
        inventory.ammoBullets = 5;
        AiAwareness awareness = target.GetComponent<AiAwareness>();
        Engine.RunSeconds(0.5f);
        Assert.Null(awareness.currentTarget);

        // Pitching 80° up sends the shot away from the target.
        Look(0, 80);
        Ready();
        Click(0);
        Assert.Equal(40, target.health);
        Assert.Equal(player.transform, awareness.currentTarget);
    }

    [Fact]
    public void AHitscanShotLandsOnTheFrameItIsFiredAndDamagesADestructable()
    {
        LoadLevel();
        inventory.ammoPlasma = 10;
        Equip(KeyCode.Alpha8);
        Look(90, 0);
        Engine.SetMouseButton(0, true);
        // Only one frame passes between the press and the checks, so the plasma hit must land on
        // the firing frame: the crate goes from 30 to 10 and one wall effect appears.
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Assert.Equal(30 - 20, crate.currentHealth);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.HitWall));
    }

    [Fact]
    public void AProjectileSpawnsFromThePoolFliesAndDamagesWhatItHits()
    {
        LoadLevel();
        inventory.ammoNails = 10;
        Equip(KeyCode.Alpha7);
        Look(90, 0);
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        // After one frame a nail is spent and its projectile is active but has not yet reached the
        // crate. Half a second later it has, doing 8 damage.
        Assert.Equal(9, inventory.ammoNails);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.ProjectileNailerBasic));
        Assert.Equal(30, crate.currentHealth);

        Engine.RunSeconds(0.5f);
        Assert.Equal(30 - 8, crate.currentHealth);
    }

    [Fact]
    public void ARocketFliesPastThePlayerAndItsBlastBreaksTheCrate()
    {
        LoadLevel();
        inventory.ammoRockets = 1;
        Equip(KeyCode.Alpha6);
        Look(90, 0);
        Engine.RunSeconds(0.5f);   // a blast in the level's first half second hurts nothing
        Click(0);
        Assert.Equal(0, inventory.ammoRockets);
        Engine.RunSeconds(0.5f);
        Assert.True(crate.destroyed);
        Assert.Equal(100, player.vitalsComponent.currentHealth);
    }

    [Fact]
    public void AltFireNeedsAnUpgradedWeaponAndThenDoesItsSecondMode()
    {
        LoadLevel();
        inventory.ammoNails = 10;
        Equip(KeyCode.Alpha7);
        // At weapon level 1, alt-fire only raises the no-secondary prompt.
        Click(1);
        Assert.True(UiController.main.uiPrompt.noSecondaryFirePrompt.activeSelf);

        // Raising the nailgun's level in the save mid-level takes effect on the next alt-fire.
        // That alt-fire switches the mode, so the primary fire then spawns a blade and no basic
        // nail.
        UserPersistentData.upd.upd_core.upd_weapons_levelState_nailgun = 2;
        Click(1);
        Click(0);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.ProjectileNailerBlade));
        Assert.Equal(0, Spawned(PoolManager.PoolObject.ProjectileNailerBasic));
    }

    [Fact]
    public void TheWastersHeldAltFireLoadsShellsAndReleasingFiresOneChargedShot()
    {
        LoadLevel(2);
        inventory.ammoShells = 20;
        Equip(KeyCode.Alpha3);
        Engine.SetMouseButton(1, true);
        Engine.Step();
        for (int i = 0; i < 3; i++)
            weapons.waster.SendMessage("LoadShell");   // the loading clip's events
        Engine.Step();
        Engine.SetMouseButton(1, false);
        Engine.Step();
        // Three loads at 3 shells each leave 20 − 9 = 11 shells. The single charged shot does 5
        // plus 4 per loaded shell, 17 of the target's 40 health, and leaves no shell loaded.
        Assert.Equal(20 - 3 * 3, inventory.ammoShells);
        Assert.Equal(40 - (5 + 3 * 4), target.health);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.WeaponWasterChargedShot3));
        Assert.Equal(0, weapons.waster.GetComponent<HudWeaponWaster>().loadedShells);
    }

    // The last three shells still load a shell, and a loaded shell goes back whole when the waster is put away.
    [Fact]
    public void TheWasterLoadsItsLastThreeShellsAndGivesThemBackWhenPutAway()
    {
        LoadLevel(2);
        inventory.ammoShells = 3;
        Equip(KeyCode.Alpha3);
        Engine.SetMouseButton(1, true);
        Engine.Step();
        Assert.True(weapons.waster.GetComponent<Animator>().GetBool("HoldingAltFire"));
        weapons.waster.SendMessage("LoadShell");
        Assert.Equal(0, inventory.ammoShells);
        // Deactivating the object directly, with no weapon switch, is enough to give the loaded
        // shell back.
        weapons.waster.SetActive(false);
        Assert.Equal(3, inventory.ammoShells);
    }

    [Fact]
    public void TheMagnumsLockOnWhileAltFireIsHeldAndHitTheLockedTargetOnRelease()
    {
        LoadLevel();
        inventory.ammoBullets = 50;
        Ready();
        Engine.SetMouseButton(1, true);
        // Two seconds of held alt-fire fill the lock-on indicator. The view then turns 90° away
        // before release, yet the target still dies and 10 of the 50 bullets are spent.
        Engine.RunSeconds(2f);
        Assert.True(UiController.main.uiMagnumTarget1.fillAmount >= 1f);
        Look(90, 0);
        Engine.SetMouseButton(1, false);
        Engine.RunFrames(2);
        Assert.Equal(40, inventory.ammoBullets);
        Assert.False(target.isAlive);
    }

    // The decimator's tracker costs one cell, not two. The launcher, alt-fire held, loads a rocket beyond its first
    // every 0.3 s for one round each, and its release fires all it loaded as one volley.
    [Fact]
    public void TheDecimatorsTrackerCostsOneCellAndTheLauncherFiresItsLoadedVolleyOnRelease()
    {
        LoadLevel(2);
        inventory.ammoPlasma = 1;
        Equip(KeyCode.Alpha9);
        Engine.SetMouseButton(1, true);
        // Alt-fire is held across the primary click. With one cell, the tracker still spawns and
        // the cells reach 0.
        Engine.Step();
        Click(0);
        Engine.SetMouseButton(1, false);
        Assert.Equal(1, Spawned(PoolManager.PoolObject.ProjectileRaptorTracker));
        Assert.Equal(0, inventory.ammoPlasma);

        inventory.ammoRockets = 3;
        Equip(KeyCode.Alpha6);
        Engine.SetMouseButton(1, true);
        // Held for 0.7 s, the launcher loads at 0.3 s and 0.6 s. That spends two rounds (3 down to
        // 1) and spawns three rockets on release, counting the first.
        Engine.RunSeconds(0.7f);
        Engine.SetMouseButton(1, false);
        Engine.RunSeconds(0.2f);
        Assert.Equal(3, Spawned(PoolManager.PoolObject.ProjectileLauncherRocket));
        Assert.Equal(1, inventory.ammoRockets);
    }

    [Fact]
    public void ThePowerFistsPunchReachesOnlyWhatIsCloseAhead()
    {
        LoadLevel();
        player.playerPowerupComponent.PickupPowerup(PlayerPowerup.PowerupType.PowerFist);
        Assert.True(weapons.specialPowerFist.activeSelf);
        Ready();
        Look(90, 0);
        Click(0);
        Engine.RunSeconds(0.5f);   // the punch clip, whose event lands the punch
        // From the start position the crate is out of reach. W is then held for up to 300 frames
        // until the player is within 4.5 units of it, and the next punch destroys it.
        Assert.False(crate.destroyed);

        Engine.SetKey(KeyCode.W, true);
        for (int i = 0; i < 300 && Vector3.Distance(player.transform.position, crate.transform.position) > 4.5f; i++)
            Engine.Step();
        Engine.SetKey(KeyCode.W, false);
        Click(0);
        Engine.RunSeconds(0.5f);
        Assert.True(crate.destroyed);
    }
}
