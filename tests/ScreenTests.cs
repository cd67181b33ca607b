/*
 * Starts the level through ShopTests.StartLevel in each test and checks screen output against the
 * player's camera. The checks cover the screenshot key's PNG file, how applied video settings
 * switch post-processing effects on the player's two volumes, and the camera's image effects and
 * outline pass. Settings are written to PlayerPrefs first and read back only through
 * SettingHasApplied or ReloadAllPrefs, so those calls must come before the checks.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// Screenshots, the post-processing settings and the image effects, on the objects the start's level holds: its
// main camera and HUD.
public class ScreenTests : GameTest
{
    [Fact]
    public void TheScreenshotKeyWritesAPngOfTheRenderTextureInTheWorkingDirectory()
    {
        ShopTests.StartLevel();
        string cwd = Directory.GetCurrentDirectory();
        // The screenshot is written relative to the working directory, so the test switches into
        // dataPath and restores the old directory in finally, even if the tap throws.
        Directory.CreateDirectory(dataPath);
        Directory.SetCurrentDirectory(dataPath);
        try
        {
            Tap(KeyCode.H);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
        }
        byte[] png = File.ReadAllBytes(Path.Combine(dataPath, "screenshot.png"));
        // The first four bytes must match the start of the PNG signature. IHDR holds width and
        // height big-endian at bytes 16 to 19 and 20 to 23, and only their low two bytes are
        // compared; for example, 1920 is 0x07 then 0x80.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        Assert.Equal(Screen.width, png[18] << 8 | png[19]);    // IHDR width
        Assert.Equal(Screen.height, png[22] << 8 | png[23]);   // IHDR height
        // After the capture the camera must render to the screen again, with no target texture
        // set.
        Assert.Null(Camera.main.targetTexture);
    }

    [Fact]
    public void AppliedSettingsSwitchTheVolumeEffectsAndWeaponAnimationsSetTheDepthOfField()
    {
        PlayerController player = ShopTests.StartLevel();
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_PP_BLOOM, 0);
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_PP_VIGNETTE, 0);
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_GAMMA, 7);
        GameSettings.main.SettingHasApplied();
        // Bloom, chromatic aberration and colour grading are read from the first volume's profile,
        // and ambient occlusion and vignette from the second. The test expects bloom and vignette
        // off, the others on, and gamma 7 as a post-exposure of 0.2.
        PostProcessProfile near = player.postProcessVolume1.profile, far = player.postProcessVolume2.profile;
        Bloom bloom; AmbientOcclusion ao; ChromaticAberration ca; Vignette vignette; ColorGrading grading;
        near.TryGetSettings(out bloom); near.TryGetSettings(out ca); near.TryGetSettings(out grading);
        far.TryGetSettings(out ao); far.TryGetSettings(out vignette);
        Assert.False(bloom.enabled.value);
        Assert.False(vignette.enabled.value);
        Assert.True(ao.enabled.value && ca.enabled.value && grading.enabled.value);
        Assert.Equal(0.2f, grading.postExposure.value, 3);

        // The held weapon's animation events lock the player (depth of field on) and free him (off a frame later).
        DepthOfField dof;
        near.TryGetSettings(out dof);
        GameObject weapon = player.weaponManager.magnums;
        // SendMessage calls the weapon's handlers by name. Two frames later depth of field is on
        // at focal length 0; one step after unlocking it is 5, and the next step turns it off.
        weapon.SendMessage("LockPlayerMovement");
        Engine.RunFrames(2);
        Assert.True(dof.enabled.value);
        Assert.Equal(0f, dof.focalLength.value);
        weapon.SendMessage("UnlockPlayerMovement");
        Engine.Step();
        Assert.Equal(5f, dof.focalLength.value);
        Engine.Step();
        Assert.False(dof.enabled.value);
        Assert.False(player.playerMoveComponent.movementLocked);
    }

    [Fact]
    public void TheMainCamerasImageEffectsPassTheFrameAlongAndTheHudTakesItsTint()
    {
        PlayerController player = ShopTests.StartLevel();
        // Tint index 2 is stored and reloaded; the crosshair must take that tint's red, green and
        // blue while keeping its own alpha.
        PlayerPrefs.SetInt(GameSettings.PREF_HUD_TINT, 2);
        GameSettings.main.ReloadAllPrefs();
        Engine.RunFrames(3);
        Camera cam = player.mainCamera;
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode & DepthTextureMode.Depth);
        Assert.True(cam.GetComponent<Brightness>().enabled);
        Color tint = GameSettings.main.hudTints[2];
        Image crosshair = UiController.main.uiCrosshair.crosshairImage;
        Assert.Equal(new Color(tint.r, tint.g, tint.b, crosshair.color.a), crosshair.color);
        Assert.Equal(tint.r, UiController.main.uiVitals.healthCounter.color.r);

        // In component order: the pixelated frame goes through the VHS material, then on to the underwater effect,
        // whose swimming material takes over while the camera is in the pool.
        VhsEffect vhs = cam.GetComponent<VhsEffect>();
        FxPP_Underwater water = cam.GetComponent<FxPP_Underwater>();
        Texture pixelated = vhs.material.mainTexture, taped = water.baseMat.mainTexture;
        // The VHS material's texture is the screen-wide pixelated frame, and the underwater base
        // material holds a different one; the swimming material gets a texture only once the
        // camera is in the pool.
        Assert.Equal(Screen.width, pixelated.width);
        Assert.NotNull(taped);
        Assert.NotSame(pixelated, taped);
        Assert.Null(water.swimmingMaterial.mainTexture);
        player.SetPosition(Scenes.StationSwim + new Vector3(0, 0, 8), 0f, false);
        Engine.RunFrames(3);
        Assert.NotNull(water.swimmingMaterial.mainTexture);

        // Each frame the camera's post-processing renders the level's outline with the settings' values on its sheet.
        PostProcessOutline outline;
        player.postProcessVolume1.profile.TryGetSettings(out outline);
        outline.color.value = Color.red;
        Engine.Step();
        // The outline sheet is fetched from the camera's render context one step after the colour
        // change. It must hold the new red, a depth threshold of 1.5 and the inverse projection as
        // clip-to-view, and the command list must draw pass 0 fullscreen.
        PostProcessRenderContext context = PostProcessStack.ContextOf(cam);
        MaterialPropertyBlock sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessOutline")).properties;
        Assert.Equal(Color.red, sheet.GetColor("_Color"));
        Assert.Equal(1.5f, sheet.GetFloat("_DepthThreshold"));
        Assert.Equal(cam.projectionMatrix.inverse, sheet.GetMatrix("_ClipToView"));
        Assert.Contains("BlitFullscreenTriangle Hidden/PostProcessOutline pass 0", context.command.commands);
    }
}
