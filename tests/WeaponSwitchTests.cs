/*
 * Drives the weapon manager with simulated input on the shooting-range level that LevelWeaponTest
 * loads, and checks after each step which weapon is current and shown. The tests rely on the wheel
 * order this produces: up from the waster is the boomer, two notches down from the boomer is the
 * uzis, and up from the ion wraps round to the magnums.
 */
using UnityEngine;
using Xunit;

// Switching weapons by the number keys, the mouse wheel, the ladder, and the weapon wheel.
public class WeaponSwitchTests : LevelWeaponTest
{
    /// <summary>
    /// One wheel notch. The scroll is set back to zero and stepped again, so the notch lands on a
    /// single frame and the next call starts from rest.
    /// </summary>
    void Scroll(float y)
    {
        Engine.SetMouseScroll(new Vector2(0, y));
        Engine.Step();
        Engine.SetMouseScroll(Vector2.zero);
        Engine.Step();
    }

    /// <summary>
    /// Checks three things: the held type, that the given object's HudWeapon is the manager's
    /// current weapon, and that the object is active. A type change without the model following it
    /// therefore fails.
    /// </summary>
    void AssertHeld(Inventory.WeaponType type, GameObject shown)
    {
        Assert.Equal(type, weapons.currentWeaponType);
        Assert.Same(shown.GetComponent<HudWeapon>(), weapons.currentWeapon);
        Assert.True(shown.activeSelf);
    }

    [Fact]
    public void NumberKeysAndTheMouseWheelSwitchAndTheLadderGivesTheLastWeaponBack()
    {
        LoadLevel();
        Tap(KeyCode.Alpha3);
        AssertHeld(Inventory.WeaponType.Waster, weapons.waster);
        Assert.False(weapons.magnums.activeSelf);
        Scroll(1);
        AssertHeld(Inventory.WeaponType.Boomer, weapons.boomer);
        Scroll(-1);
        Scroll(-1);
        AssertHeld(Inventory.WeaponType.Uzis, weapons.uzis);

        Engine.SetKey(KeyCode.S, true);
        // Holding S walks the player onto the range's ladder. Up to 120 frames are stepped,
        // stopping as soon as a climbable is set.
        for (int i = 0; i < 120 && player.playerMoveComponent.currentClimbable == null; i++)
            Engine.Step();
        Engine.SetKey(KeyCode.S, false);
        Assert.NotNull(player.playerMoveComponent.currentClimbable);
        Assert.False(weapons.uzis.activeSelf);
        // The weapon is hidden while climbing. Jumping off with Space brings back the uzis that
        // were held before.
        Tap(KeyCode.Space);
        AssertHeld(Inventory.WeaponType.Uzis, weapons.uzis);
    }

    [Fact]
    public void TheMouseWheelStepsThroughTheDecimatorAndIonSlots()
    {
        LoadLevel();
        Tap(KeyCode.Alpha9);
        AssertHeld(Inventory.WeaponType.Decimator, weapons.decimator);
        Scroll(-1);
        AssertHeld(Inventory.WeaponType.Telefragger, weapons.telefragger);
        Scroll(1);
        Scroll(1);
        AssertHeld(Inventory.WeaponType.Ion, weapons.ion);
        Scroll(1);
        AssertHeld(Inventory.WeaponType.Magnums, weapons.magnums);
    }

    [Fact]
    public void TheMouseWheelSkipsLockedWeapons()
    {
        // Level 0 in the save leaves every weapon that LoadLevel lists locked, so one notch up
        // still ends on the magnums. Once the launcher is unlocked, one notch down reaches it.
        LoadLevel(0);
        Scroll(1);
        AssertHeld(Inventory.WeaponType.Magnums, weapons.magnums);
        inventory.weaponUnlocked_Launcher = true;
        Scroll(-1);
        AssertHeld(Inventory.WeaponType.Launcher, weapons.launcher);
    }

    [Fact]
    public void HoldingTheWheelKeySlowsTimeAndReleasingOverASectorEquipsThatWeapon()
    {
        LoadLevel();
        Engine.SetMousePosition(new Vector3(400, 300, 0));
        Engine.SetKey(KeyCode.Tab, true);
        Engine.RunSeconds(0.6f);
        Assert.True(Time.timeScale < 0.3f);
        Engine.SetMousePosition(new Vector3(400 + 100, 300 + 20, 0));
        Engine.Step();
        Assert.Equal("WASTER", UiController.main.uiWeaponWheel.textDisplay.text);
        Engine.SetKey(KeyCode.Tab, false);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        AssertHeld(Inventory.WeaponType.Waster, weapons.waster);

        Engine.SetKey(KeyCode.Tab, true);
        Engine.RunSeconds(0.6f);
        // These offsets are measured from the cursor's position when the wheel opened the second
        // time, (500, 320).
        Engine.SetMousePosition(new Vector3(500 + 42, 320 + 91, 0));   // 65 degrees: the uzis' sector, beside the magnums'
        Engine.Step();
        Engine.SetKey(KeyCode.Tab, false);
        Engine.Step();
        AssertHeld(Inventory.WeaponType.Uzis, weapons.uzis);
    }
}
