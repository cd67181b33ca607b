/*
 * Each fact loads the test level through the LevelWeaponTest base, changes the player's state with
 * simulated keys, clicks and direct calls on its vitals component, then reads the widgets that
 * hang off UiController.main. Frames or steps run between most changes and their assertions, so a
 * widget is read only after the engine has advanced. The facts cover the ammo counter, the vitals
 * and key icon, the special-pickup banner, the crosshair sprite chosen by a saved preference or by
 * the held weapon, the compass marker's offset and the mugshot face.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The HUD (UiController's parts) as the player's state changes.
public class HudTests : LevelWeaponTest
{
    [Fact]
    public void TheHudShowsHealthArmourAmmoAndAPickedUpKeyAsTheyChange()
    {
        LoadLevel();
        UiController ui = UiController.main;
        inventory.ammoBullets = 20;
        // The bullet count is set straight on the inventory, and the counter's text is read only
        // after two frames have run.
        Engine.RunFrames(2);
        Assert.Equal("<", ui.uiAmmoCounter.counter.text);
        Assert.Equal("20", ui.uiAmmoCounter.counterAmount.text);
        Ready();
        Click(0);
        Engine.RunFrames(2);
        // One click after Ready fires once, so 20 bullets become 19.
        Assert.Equal("19", ui.uiAmmoCounter.counterAmount.text);

        player.vitalsComponent.GiveArmor(50, false);
        // The asserted values split the 40 damage 20 to armour (50 to 30) and 20 to health (100 to
        // 80); the bar's 0.8 fill means 80 of a maximum of 100.
        player.vitalsComponent.TakeDamage(40, 0, target.transform);
        Assert.Equal("80", ui.uiVitals.healthCounter.text);
        Assert.Equal("30", ui.uiVitals.armorCounter.text);
        Assert.Equal(0.8f, ui.uiVitals.healthBar.fillAmount, 3);

        Assert.False(ui.uiVitals.uiKeyRed.activeSelf);
        Engine.SetKey(KeyCode.A, true);
        // A is held for at most 120 steps, and the loop stops as soon as the inventory holds the
        // red key, so it ends whether or not the key is reached.
        for (int i = 0; i < 120 && !inventory.hasRedKey; i++)
            Engine.Step();
        Engine.SetKey(KeyCode.A, false);
        Assert.True(ui.uiVitals.uiKeyRed.activeSelf);
        Assert.True(ui.uiSpecialPickup.gameObject.activeSelf);
        Assert.Equal("red keycard", ui.uiSpecialPickup.baseText.text);
        Assert.Contains("red key", ui.uiPrompt.upperDisplay.text);

        // A second banner while the first one fades out shows in its place.
        Engine.RunSeconds(1.5f);
        ui.ShowSpecialPickup("tape", null, null);
        Engine.RunFrames(2);
        Assert.True(ui.uiSpecialPickup.gameObject.activeSelf);
        Assert.Equal("tape", ui.uiSpecialPickup.baseText.text);
    }

    [Fact]
    public void TheCrosshairTakesItsStyleFromTheSettingsOrElseFollowsTheWeapon()
    {
        LoadLevel();
        UiCrosshair crosshair = UiController.main.uiCrosshair;
        Assert.Same(crosshair.crosshairBlaster[0], crosshair.crosshairImage.sprite);
        Tap(KeyCode.Alpha4);
        Engine.RunFrames(2);
        Assert.Same(crosshair.crosshairSsg[0], crosshair.crosshairImage.sprite);

        PlayerPrefs.SetInt(GameSettings.PREF_HUD_CROSSHAIR, 1);
        GameSettings.main.ReloadAllPrefs();
        Engine.RunFrames(2);
        Assert.Same(crosshair.crosshairSpreadReduction, crosshair.crosshairImage.sprite);
        PlayerPrefs.SetInt(GameSettings.PREF_HUD_CROSSHAIR, 3);
        GameSettings.main.ReloadAllPrefs();
        Engine.RunFrames(2);
        Assert.False(crosshair.crosshairImage.enabled);
    }

    [Fact]
    public void TheCompassShowsTheObjectiveAndPlacesItsMarkerByTheAngleToIt()
    {
        LoadLevel();
        UiCompass compass = UiController.main.uiCompass;
        Assert.True(compass.uiCompass.activeSelf);
        Assert.Equal("reach the exit", compass.compassObjectiveText.text);
        // One degree of heading spans the compass image's width divided by 360, so an objective 45
        // degrees to one side puts the marker at -45 units.
        float unit = compass.compassImage.rectTransform.rect.width / 360f;
        Assert.Equal(-45f * unit, compass.compassMarkers[0].rectTransform.anchoredPosition.x, 2);
        Assert.False(compass.compassMarkers[1].gameObject.activeSelf);

        Look(-45, 0);
        Engine.Step();
        // After turning by -45 degrees the objective lies straight ahead, so the marker sits at x
        // 0.
        Assert.Equal(0f, compass.compassMarkers[0].rectTransform.anchoredPosition.x, 2);
    }

    [Fact]
    public void TheMugshotShowsTheFaceForTheHealthLeftAndTurnsToAHit()
    {
        LoadLevel();
        UiMugshot mug = UiController.main.uiMugshot;
        // 85 damage and a second of frames leave the face in faceStates[4], and the sprite may be
        // its base or either eye frame.
        player.vitalsComponent.TakeDamage(85, 0, null);
        Engine.RunSeconds(1f);
        UiMugshot.FaceState face = mug.faceStates[4];
        Assert.Contains(mug.mugshotDisplay.sprite, new[] { face.faceBase, face.faceEyeLeft, face.faceEyeRight });

        Look(-90, 0);
        player.vitalsComponent.TakeDamage(1, 0, target.transform);
        // The hit from the target after the -90 degree turn switches the face to faceDamageRight
        // at once, with no frame run.
        Assert.Same(face.faceDamageRight, mug.mugshotDisplay.sprite);
    }
}
