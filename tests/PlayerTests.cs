/*
 * Loads the test level fresh for each test, because xUnit builds a new PlayerTest instance per
 * test, and drives the player with simulated keys over fixed frame or second counts. PlayerTest
 * sends Console output into log before the load, caches the player's move, vitals and inventory
 * components, and offers Hold, Place and Errors. Every test ends by asserting that Errors is
 * empty, so any console line starting with Error fails it. The derived classes each cover one
 * area, mostly by placing the player at a named station in Scenes and checking positions, state
 * fields and HUD text.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The player in the test level (scene 5), started directly, as the level runs from its first frame.
public abstract class PlayerTest : GameTest
{
    protected PlayerController player;
    protected PlayerMove move;
    protected Vitals vitals;
    protected Inventory inventory;
    /// <summary>
    /// Collects everything written through Console once the constructor redirects it; Errors scans
    /// it.
    /// </summary>
    protected StringWriter log = new StringWriter();

    protected PlayerTest()
    {
        // Redirected before the scene loads, so errors raised while the level starts are captured
        // too.
        Console.SetOut(log);
        SceneManager.LoadScene(5);
        Engine.Step();
        Engine.RunFrames(10);
        // The component references are read only after the step and ten frames have run in the
        // loaded level.
        player = PlayerController.main;
        move = player.playerMoveComponent;
        vitals = player.vitalsComponent;
        inventory = player.inventory;
    }

    /// <summary>
    /// Presses the key, advances the engine by the given seconds and releases it; keys the caller
    /// is holding stay down, which the dash and wall-run steps rely on.
    /// </summary>
    protected static void Hold(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(key, false);
    }

    protected Vector3 Position { get { return player.transform.position; } }

    // Puts the player somewhere in the level, as a teleport does.
    protected void Place(Vector3 position)
    {
        // After SetPosition, two frames run so the move has taken effect before the caller checks
        // anything.
        player.SetPosition(position, 0, true);
        Engine.RunFrames(2);
    }

    protected string Errors()
    {
        string errors = "";
        foreach (string line in log.ToString().Split('\n'))
            if (line.StartsWith("Error")) errors += line + "\n";
        return errors;
    }
}

public class PlayerMoveTests : PlayerTest
{
    [Fact]
    public void ThePlayerWalksJumpsDoubleJumpsDashesAndSlidesFromTheLevelStartWithoutErrors()
    {
        // The precision argument in the Equal checks rounds both values to that many decimals, so
        // "same height" here allows drift below about 0.05.
        Assert.True(move.control.isGrounded);
        float startY = Position.y;

        Hold(KeyCode.W, 0.3f);
        Engine.RunSeconds(0.5f);
        Assert.InRange(Position.z, 3f, 7f);
        Assert.Equal(startY, Position.y, 1);

        Tap(KeyCode.Space);
        Engine.RunSeconds(0.25f);
        float firstJump = Position.y;
        // Each tap must lift the player more than half a unit above the previous height within a
        // quarter second, so the second tap, made in the air, counts as a double jump.
        Assert.True(firstJump > startY + 0.5f);
        Tap(KeyCode.Space);
        Engine.RunSeconds(0.25f);
        Assert.True(Position.y > firstJump + 0.5f);

        Engine.RunSeconds(3f);
        // Three seconds must be enough to land again at the starting height.
        Assert.True(move.control.isGrounded);
        Assert.Equal(startY, Position.y, 1);

        // Dash (shift) bursts ahead of a walk of the same time; crouching (C) on the run slides on after letting go.
        float z = Position.z;
        Engine.SetKey(KeyCode.W, true);
        Tap(KeyCode.LeftShift);
        Engine.RunSeconds(0.3f);
        float dash = Position.z - z;
        z = Position.z;
        Engine.RunSeconds(0.3f);
        // W stays held through both 0.3 s spans; the dash span must cover more than 1.5 times the
        // plain walk that follows it.
        Assert.True(dash > 1.5f * (Position.z - z));
        Engine.SetKey(KeyCode.C, true);
        // C goes down and a frame runs while W is still held, so the crouch starts during the run
        // before W is released.
        Engine.Step();
        Engine.SetKey(KeyCode.W, false);
        z = Position.z;
        Engine.RunSeconds(0.5f);
        Engine.SetKey(KeyCode.C, false);
        // With W released, the slide must still carry the player more than 8 units along z in half
        // a second.
        Assert.True(Position.z > z + 8f);
        Assert.Equal("", Errors());
    }
}

public class PlayerVolumeTests : PlayerTest
{
    [Fact]
    public void LadderJumpPadPoolAndPlatformCarryThePlayer()
    {
        // Ladder: walking into it hands the player to the climb; forward climbs to its top, jump lets go.
        Place(Scenes.StationLadder);
        Hold(KeyCode.W, 0.3f);
        // Three tenths of a second of walking from the ladder station must set currentClimbable,
        // and one more second of W must climb above 6 units.
        Assert.NotNull(move.currentClimbable);
        Hold(KeyCode.W, 1f);
        Assert.True(Position.y > 6f);
        Tap(KeyCode.Space);
        // The check comes straight after the jump tap, with no extra seconds run.
        Assert.Null(move.currentClimbable);
        Engine.RunSeconds(3f);
        Assert.True(move.control.isGrounded);

        // Jump pad: stepping on it throws the player up.
        Place(Scenes.StationJumpPad);
        Hold(KeyCode.W, 0.4f);
        Engine.RunSeconds(0.5f);
        // Less than a second after stepping on, the player must be above 6 units; four more
        // seconds let the player come down before the next station.
        Assert.True(Position.y > 6f);
        Engine.RunSeconds(4f);

        // Pool: inside, the player swims (slow sinking) and rises while holding jump.
        Place(Scenes.StationSwim + new Vector3(0, 0, 8));
        // Placed 8 units along z from the swim station, 0.2 s must be enough for isSwimming to be
        // set.
        Engine.RunSeconds(0.2f);
        Assert.True(move.isSwimming);
        float bottom = Position.y;
        Hold(KeyCode.Space, 0.3f);
        // 0.3 s of held jump must raise the player more than 1.5 units above the height where the
        // player settled.
        Assert.True(Position.y > bottom + 1.5f);

        // Moving platform: standing on it carries the player along (it sets off when stepped on).
        Transform platform = GameObject.Find("Platform").transform;
        Place(Scenes.StationPlatform + new Vector3(0, 0.6f, 0));
        Engine.RunSeconds(0.2f);
        // Both z values are sampled after the player has settled on the platform; after one second
        // the player's change must exceed 3 in either direction and match the platform's to the
        // nearest unit.
        float z = Position.z, platformZ = platform.position.z;
        Engine.RunSeconds(1f);
        Assert.True(Mathf.Abs(Position.z - z) > 3f);
        Assert.Equal(platform.position.z - platformZ, Position.z - z, 0);
        Assert.Equal("", Errors());
    }
}

public class PlayerAbilityMoveTests : PlayerTest
{
    [Fact]
    public void WallRunAndGrappleWorkOnlyWithTheirAugments()
    {
        // Without the left leg's augment, jumping along the wall just falls; with it, the player runs along it.
        Place(Scenes.StationWallRun);
        Engine.SetKey(KeyCode.W, true);
        Tap(KeyCode.Space);
        Engine.RunSeconds(0.6f);
        // The test reads wallRunState 0 as no wall run, and expects 2 after the same jump once the
        // augment is set.
        Assert.Equal(0, move.wallRunState);
        // The augment is granted by writing the save data in memory, and the next Place starts the
        // run again from the station while W is still held.
        UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 1;
        Place(Scenes.StationWallRun);
        Tap(KeyCode.Space);
        Engine.RunSeconds(0.6f);
        Assert.Equal(2, move.wallRunState);
        Engine.SetKey(KeyCode.W, false);

        // The grapple (E) pulls the player to the grapple point ahead once the right arm's augment is bought.
        Place(Scenes.StationGrapple);
        Hold(KeyCode.E, 0.5f);
        // Without the right arm's augment, holding E must leave the player at the station's z to
        // the nearest unit.
        Assert.Equal(Scenes.StationGrapple.z, Position.z, 0);
        UserPersistentData.upd.upd_core.upd_augments_rightArm[0] = 1;
        Engine.SetKey(KeyCode.E, true);
        Engine.RunFrames(2);
        // Two frames of E held after the augment is set must be enough for IsGrappling to report
        // true, and a second of pull must carry the player more than 15 units ahead.
        Assert.True(move.IsGrappling());
        Engine.RunSeconds(1f);
        Assert.True(Position.z > Scenes.StationGrapple.z + 15f);
        Engine.SetKey(KeyCode.E, false);
        Engine.RunSeconds(0.5f);
        Assert.False(move.IsGrappling());
        // Let go, the grapple's push dies away, also after a respawn (Place) has reset the movement.
        Engine.RunSeconds(2f);
        // The leftover velocity must fall below 0.01 in magnitude within the 2 s after release.
        Assert.True(move.explosionVelocity.magnitude < 0.01f);
        Assert.Equal("", Errors());
    }
}

public class PlayerVitalsTests : PlayerTest
{
    static string Text(string name)
    {
        // Reads the text of the named HUD object; GameObject.Find returning null for an unknown
        // name makes this throw.
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void ArmourTakesItsShareGodModeBlocksAndAKillShowsTheDeathScreen()
    {
        Assert.Equal("100", Text("Health"));
        vitals.GiveArmor(10, false);
        vitals.TakeDamage(30, 0, null);        // armour takes half while it lasts
        // Worked case: 10 armour against 30 damage leaves health 80 and armour 0, so armour
        // absorbed 10 and health took 20. Then 150 armour is capped at 100, and the next 30 splits
        // 15 and 15, giving 65 and 85.
        Assert.Equal(80, vitals.currentHealth);
        Assert.Equal(0, vitals.currentArmor);
        vitals.GiveArmor(150, false);
        Assert.Equal(100, vitals.currentArmor);
        vitals.TakeDamage(30, 0, player.transform);
        Assert.Equal(65, vitals.currentHealth);
        Assert.Equal(85, vitals.currentArmor);
        // The HUD counters must already show the new values, with no frame run in between.
        Assert.Equal("65", Text("Health"));
        Assert.Equal("85", Text("Armor"));

        vitals.godMode = true;
        vitals.TakeDamage(500, 0, null);
        // God mode keeps the player alive through 500 damage, and it is switched off before the
        // lethal hit.
        Assert.True(vitals.IsAlive());
        vitals.godMode = false;

        vitals.TakeDamage(500, 0, null);
        Assert.False(vitals.IsAlive());
        Engine.RunFrames(2);
        // Two frames after death the game-over screen is up and the health counter hidden; held W
        // must then leave z unchanged to one decimal.
        Assert.True(UiController.main.uiGameOver.activeSelf);
        Assert.False(UiController.main.uiVitals.healthCounter.enabled);
        Vector3 at = Position;
        Hold(KeyCode.W, 0.5f);
        Assert.Equal(at.z, Position.z, 1);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void AfterDeathTheDeathMenuRespawnsThePlayerAtTheLastCheckpoint()
    {
        // The walk from x 30, z 0 crosses the checkpoint; the second Place moves the player away
        // to z 30 before KillWall kills the player there.
        Place(new Vector3(30, 1, 0));
        Hold(KeyCode.W, 0.4f);                 // through the level's checkpoint
        Engine.RunSeconds(0.5f);
        Place(new Vector3(30, 1, 30));
        vitals.KillWall();
        Engine.RunFrames(2);

        // The death menu's reload button is invoked directly; half a second later the player must
        // be alive at full health, back at z 5 and able to walk on.
        GameObject.Find("ReloadCheckpoint").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.RunSeconds(0.5f);
        Assert.True(vitals.IsAlive());
        Assert.Equal(100, vitals.currentHealth);
        Assert.False(UiController.main.uiGameOver.activeSelf);
        Assert.Equal(5f, Position.z, 0);
        Hold(KeyCode.W, 0.3f);
        Assert.True(Position.z > 7f);
        Assert.Equal("", Errors());
    }
}

public class PlayerPickupTests : PlayerTest
{
    [Fact]
    public void WalkingThroughThePickupsFillsTheInventoryAndTheSaveWithTheirPrompts()
    {
        // The player takes damage first so the health pickup has something to restore; the 2 s
        // walk crosses every pickup at the station.
        vitals.TakeDamage(40, 0, null);
        int shells = inventory.ammoShells;
        Place(Scenes.StationPickups);
        Hold(KeyCode.W, 2f);
        Engine.Step();

        // Expected results of the pass: health 85, armour 25, eight more shells, 25 zhen, the Uzis
        // unlocked and selected, the blue key with its HUD icon, and the tape and chip recorded in
        // the save.
        Assert.Equal(85, vitals.currentHealth);
        Assert.Equal(25, vitals.currentArmor);
        Assert.Equal(shells + 8, inventory.ammoShells);
        Assert.True(inventory.weaponUnlocked_Uzis);
        Assert.Equal(Inventory.WeaponType.Uzis, player.weaponManager.currentWeaponType);
        Assert.True(inventory.hasBlueKey);
        Assert.True(UiController.main.uiVitals.uiKeyBlue.activeSelf);
        Assert.Equal(25, inventory.currentZhen);
        Assert.True(UserPersistentData.upd.Collectable_GetTapeCollected(0, 0, 0));
        Assert.True(UserPersistentData.upd.Collectable_GetChipCollected(1, 0, 0));
        Assert.Contains("tech chip", UiController.main.uiSpecialPickup.baseText.text);
        Assert.Contains(UiController.main.uiPrompt.upperPrompts, u => u.text == "PICKED UP UZIS");
        // Each taken pickup must be gone from the scene, so GameObject.Find returns null for its
        // name.
        foreach (string name in new[] { "StimpackPickup", "ArmorPickup", "ShellsPickup", "UzisPickup", "BlueKeyPickup", "TapePickup", "TechChipPickup", "ZhenPickup" })
            Assert.Null(GameObject.Find(name));
        Assert.Equal("", Errors());
    }

    [Fact]
    public void TheSpawnersItemFiresItsLinkedTriggersWhenTaken()
    {
        int shells = inventory.ammoShells;
        Place(Scenes.StationSpawner);
        // The spawner's shells exist right after Place; walking over them must add 4 shells,
        // remove the clone and make SpawnerRewardDoor appear.
        Assert.NotNull(GameObject.Find("AmmoShells(Clone)"));
        Assert.Null(GameObject.Find("SpawnerRewardDoor"));
        Hold(KeyCode.W, 0.4f);
        Engine.RunSeconds(0.3f);
        Assert.Null(GameObject.Find("AmmoShells(Clone)"));
        Assert.Equal(shells + 4, inventory.ammoShells);
        Assert.NotNull(GameObject.Find("SpawnerRewardDoor"));
        // The reward's zhen (beside the lane) flies 3 m up out of the floor in a second and stays there.
        Engine.RunSeconds(1.5f);
        // After 1.5 s more, the flying zhen must rest at height 1.5, to one decimal.
        Assert.Equal(1.5f, GameObject.Find("FlyingZhen").transform.position.y, 1);
        Assert.Equal("", Errors());
    }
}

public class PlayerInteractTests : PlayerTest
{
    [Fact]
    public void TheUseKeyInRangeShowsThePromptAndRunsTheSwitch()
    {
        Place(Scenes.StationSwitch);
        Tap(KeyCode.F);                       // out of range: nothing
        Assert.NotNull(GameObject.Find("SwitchGate"));
        Hold(KeyCode.W, 0.15f);
        Engine.RunSeconds(0.3f);
        // A short walk brings the switch into range and shows its prompt; one F then removes the
        // gate and clears the prompt text.
        Assert.Contains("open the gate", UiController.main.uiPrompt.uiInteractPrompt.text);
        Tap(KeyCode.F);
        Assert.Null(GameObject.Find("SwitchGate"));
        Assert.Equal("", UiController.main.uiPrompt.uiInteractPrompt.text);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void PayingZhenOpensThePaidGateAndTooLittleFailsWithItsSound()
    {
        Place(Scenes.StationPurchase);
        Hold(KeyCode.W, 0.15f);
        Engine.RunSeconds(0.3f);
        // Worked case: the prompt asks 100. With 60 zhen the purchase fails, plays the switch's
        // sound and keeps both the gate and the zhen; 60 more makes 120, and paying leaves 20.
        Assert.Equal("open for $100", UiController.main.uiPrompt.uiInteractPrompt.text);
        inventory.GiveZhen(60);
        Tap(KeyCode.F);
        Assert.True(GameObject.Find("PurchaseSwitch").GetComponent<AudioSource>().isPlaying);   // its fail sound
        Assert.NotNull(GameObject.Find("PaidGate"));
        Assert.Equal(60, inventory.currentZhen);

        inventory.GiveZhen(60);
        Tap(KeyCode.F);
        Assert.Null(GameObject.Find("PaidGate"));
        Assert.Equal(20, inventory.currentZhen);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void SteppingOnTheLiftsButtonTakesThePlayerUpAndBack()
    {
        Place(Scenes.StationLift);
        Hold(KeyCode.W, 0.25f);
        // About 2.75 s after stepping on, the player must be above 5 units, and four seconds later
        // back at height 1 to the nearest unit.
        Engine.RunSeconds(2.5f);
        Assert.True(Position.y > 5f);
        Engine.RunSeconds(4f);
        Assert.Equal(1f, Position.y, 0);
        Assert.Equal("", Errors());
    }
}

public class PlayerPowerupTests : PlayerTest
{
    [Fact]
    public void APowerupSetsItsEffectForItsTimeWithTheHudTimerCountingDown()
    {
        Place(Scenes.StationPowerups);
        Hold(KeyCode.W, 0.2f);
        Engine.RunSeconds(0.3f);
        PlayerPowerup powerup = player.playerPowerupComponent;
        // The first powerup reached must turn on god mode and its icon, and 50 damage then leaves
        // health at 100.
        Assert.True(powerup.powerupGodmode);
        Assert.True(powerup.iconGodMode.activeSelf);
        vitals.TakeDamage(50, 0, null);
        Assert.Equal(100, vitals.currentHealth);
        // The HUD timer shows whole seconds left: 30 just after pickup and 20 ten seconds later.
        Assert.Equal("30", UiController.main.uiPowerupTime.text);
        Engine.RunSeconds(10f);
        Assert.Equal("20", UiController.main.uiPowerupTime.text);

        Hold(KeyCode.W, 0.5f);                 // a new powerup ends the running one
        Engine.RunSeconds(0.5f);
        Assert.False(powerup.powerupGodmode);
        Assert.True(powerup.powerupFury);
        // Thirty seconds must see fury end: the timer text empties, the icon goes off, and 50
        // damage lands in full, leaving 50.
        Engine.RunSeconds(30f);
        Assert.False(powerup.powerupFury);
        Assert.Equal("", UiController.main.uiPowerupTime.text);
        Assert.False(powerup.iconFury.activeSelf);
        vitals.TakeDamage(50, 0, null);
        Assert.Equal(50, vitals.currentHealth);
        Assert.Equal("", Errors());
    }
    [Fact]
    public void WithHeroTimeAmmoInTheSaveItsKeySlowsTimeForItsDuration()
    {
        // The charge is written into the save before scene 5 is reloaded, so the new level's hero
        // time starts with one.
        UserPersistentData.upd.upd_core.upd_ammo_herotime = 1;
        SceneManager.LoadScene(5);
        Engine.RunFrames(3);
        PlayerHeroTime heroTime = PlayerController.main.playerHeroTimeComponent;
        Assert.Equal(1, heroTime.heroTimeCount);

        // The key comes from the settings' herotime binding. One use sets the time scale to 0.25
        // and spends the charge; the scale still holds after 7.5 s of RunSeconds and is back to 1
        // after 8.5 s.
        Tap(GameSettings.main.GetBinding("herotime"));
        Assert.Equal(0.25f, Time.timeScale);
        Assert.Equal(0, heroTime.heroTimeCount);
        Engine.RunSeconds(7.5f);
        Assert.Equal(0.25f, Time.timeScale);
        Engine.RunSeconds(1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(heroTime.heroTimePost.activeSelf);
        Assert.Equal("", Errors());
    }
}

public class PlayerAugmentTests : PlayerTest
{
    [Fact]
    public void AnUnlockedAugmentIsSavedAndItsMicroMissilesLoadAndFire()
    {
        Place(Scenes.StationUnlock);
        // Before the unlock station, R must not switch to the micro-missile launcher.
        Tap(KeyCode.R);
        Assert.NotEqual(Inventory.WeaponType.MicroMissileLauncher, player.weaponManager.currentWeaponType);

        Hold(KeyCode.W, 0.3f);
        Engine.RunSeconds(0.3f);
        Assert.True(PlayerAugmentController.main.GetAugmentActive("micromissiles"));
        Assert.True(UiController.main.abilityMicroMissilesLoader.activeSelf);
        // Clearing the in-memory flag and reloading the core save proves the unlock was stored,
        // because the load brings back 1.
        UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 0;
        UserPersistentData.upd.LoadAll_Core();
        Assert.Equal(1, UserPersistentData.upd.upd_core.upd_augments_leftArm[0]);
        Assert.Equal("", Errors());

        // At the shooting range, held, they target the enemy ahead; let go, they kill it and the hand gives way to the magnums.
        player.SetPosition(Scenes.WeaponRange + new Vector3(0, 1.1f, 0), Scenes.WeaponRangeYaw, true);
        AiVitals target = GameObject.Find("RangeTarget").GetComponent<AiVitals>();
        // Holding R for half a second activates the missiles with the launcher as the current
        // weapon; releasing fires them, and two seconds later the target is dead and the Magnums
        // are out.
        Engine.SetKey(KeyCode.R, true);
        Engine.RunSeconds(0.5f);
        Assert.True(player.microMissileActive);
        Assert.Equal(Inventory.WeaponType.MicroMissileLauncher, player.weaponManager.currentWeaponType);
        Engine.SetKey(KeyCode.R, false);
        Engine.RunSeconds(2f);
        Assert.False(player.microMissileActive);
        Assert.False(target.isAlive);
        Assert.Equal(Inventory.WeaponType.Magnums, player.weaponManager.currentWeaponType);
        Assert.True(player.weaponManager.magnums.activeSelf);
        Assert.Equal("", Errors());
    }
}

public class PlayerVehicleTests : PlayerTest
{
    [Fact]
    public void TheCarDocksTheCameraDrivesFiresRechargesKillsItsDriverWhenWreckedAndIsRecalled()
    {
        PlayerVehicle car = GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<PlayerVehicle>();
        foreach (AiController ai in UnityEngine.Object.FindObjectsOfType<AiController>())
            ai.gameObject.SetActive(false);   // the car's shots would wake them, and their shots would hit the shield
        Destructable barricade = GameObject.Find("CarBarricade").GetComponent<Destructable>();
        // 100 damage from the player on foot must leave the barricade standing.
        barricade.TakeDamage(100, player.transform);
        Assert.False(barricade.destroyed);   // not on foot
        Place(Scenes.StationVehicle);
        Hold(KeyCode.W, 0.15f);
        Engine.RunSeconds(0.2f);
        Tap(KeyCode.F);
        // F in the car's range must make it the player's vehicle at once; after the enter clip,
        // the player's camera is parented to the car's camera transform.
        Assert.Same(car, player.currentVehicle);
        Engine.RunSeconds(1.2f);   // the enter clip
        Assert.Same(car.cameraTransform, player.cameraTransform.parent);

        float x = car.transform.position.x;
        Hold(KeyCode.W, 1f);
        // One second of W must drive the car more than 3 units toward negative x, with the player
        // staying within a unit of it.
        Assert.True(car.transform.position.x < x - 3f);
        Assert.True(Vector3.Distance(car.transform.position, Position) < 1f);   // the driver rides in it

        Engine.SetMouseButton(0, true);
        Engine.RunSeconds(1f);
        Engine.SetMouseButton(0, false);
        // Only projectiles whose sender is the player are kept, and each must point within a small
        // angle of negative x.
        Projectile[] shots = System.Array.FindAll(UnityEngine.Object.FindObjectsOfType<Projectile>(), p => p.sender == player.transform);
        Assert.NotEmpty(shots);
        Assert.All(shots, p => Assert.True(p.transform.forward.x < -0.99f));   // ahead, along the car's way (-x)

        // The use key gets out over the roof (its clip puts the player on top, the camera back in the head), and in again.
        Tap(KeyCode.F);
        Engine.RunSeconds(2f);
        Assert.Null(player.currentVehicle);
        Assert.Same(player.cameraParent, player.cameraTransform.parent);
        // After 2 s of the exit clip, the player must stand more than a unit above the car's
        // origin with the camera back under cameraParent.
        Assert.True(Position.y > car.transform.position.y + 1f);
        Assert.True(barricade.destroyed);   // the car's shots
        Assert.Equal("barricade down", UiController.main.uiPrompt.centerPrompt.text);
        Tap(KeyCode.F);
        Engine.RunSeconds(1.2f);
        Assert.Same(car.cameraTransform, player.cameraTransform.parent);

        car.TakeDamage(300);
        Engine.RunSeconds(2f);
        // 300 damage leaves the shield at 700 two seconds on; after six more seconds the shield
        // text reads full again, 1000 of 1000.
        Assert.Equal(700, car.currentShield);
        Engine.RunSeconds(6f);
        Assert.Equal("SHIELD INTEGRITY:\n1000/1000", car.textMeshShield.text);

        // 1001 exceeds the full 1000 shield, so a frame later the driver is dead and out of the
        // car, and the car is gone from the scene.
        car.TakeDamage(1001);
        Engine.Step();
        Assert.False(vitals.IsAlive());
        Assert.Null(player.currentVehicle);
        Assert.Null(GameObject.FindGameObjectWithTag("PlayerCar"));

        GameObject.Find("ReloadCheckpoint").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Engine.RunSeconds(0.5f);
        // After the respawn, F at the recall station must bring a car 10 units ahead along z; its
        // first entry trigger stays off until the recall clip ends.
        Place(Scenes.StationRecall);
        Hold(KeyCode.W, 0.15f);
        Engine.RunSeconds(0.2f);
        Tap(KeyCode.F);
        // The car is looked up again, since the wrecked one is gone.
        car = GameObject.FindGameObjectWithTag("PlayerCar").GetComponent<PlayerVehicle>();
        Assert.Equal(Scenes.StationRecall.z + 10f, car.transform.position.z, 1);
        Assert.False(car.entryTriggers[0].gameObject.activeSelf);
        Engine.RunSeconds(2.1f);   // the recall clip
        Assert.True(car.entryTriggers[0].gameObject.activeSelf);
        Assert.Equal("", Errors());
    }

    [Fact]
    public void TheHovercarWandersAboutItsPlaceAndCarriesThePlayerStandingOnIt()
    {
        Transform hovercar = GameObject.Find("Hovercar").transform;
        // The start is sampled before the player arrives; one second after being placed 4 up and 4
        // ahead, the player must be attached to the hovercar.
        Vector3 start = hovercar.position;
        Place(Scenes.StationHovercar + new Vector3(0, 4, 4));
        Engine.RunSeconds(1f);
        Assert.True(move.attachedTo is HovercarParentPlayer);
        Vector3 offset = Position - hovercar.position;
        float furthest = 0;
        // Twenty samples 0.2 s apart: each must keep the hovercar within 1.8 of its start and the
        // player within 0.3 of the first offset, and at least one must be over 0.5 from the start
        // so the hovercar really moved.
        for (int i = 0; i < 20; i++)
        {
            Engine.RunSeconds(0.2f);
            furthest = Mathf.Max(furthest, Vector3.Distance(hovercar.position, start));
            Assert.True(Vector3.Distance(hovercar.position, start) < 1.8f);
            Assert.True(Vector3.Distance(Position - hovercar.position, offset) < 0.3f);
        }
        Assert.True(furthest > 0.5f);
        Assert.Equal("", Errors());
    }
}
