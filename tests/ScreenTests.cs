using System.IO;
using ChromaSDK;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// Screenshots, Chroma lighting, the post-processing settings and the image effects.
public class ScreenTests : GameTest
{
    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    [Fact]
    public void TheScreenshotKeyWritesAPngOfTheRenderTextureInTheWorkingDirectory()
    {
        Engine.Build(() =>
        {
            Camera cam = Add<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.gameObject.AddComponent<Screenshotter>().renderTexture = new RenderTexture(64, 32, 24);
        });
        string cwd = Directory.GetCurrentDirectory();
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
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        Assert.Equal(64, png[19]);   // IHDR width
        Assert.Equal(32, png[23]);   // IHDR height
        Assert.Null(Camera.main.targetTexture);
    }

    [Fact]
    public void ChromaInitialisesPlaysTheTimedEffectThenTheAmmoCounterAndClosesAtQuit()
    {
        ChromaController chroma = null;
        Engine.Build(() =>
        {
            chroma = Add<ChromaController>("Chroma");
            chroma.chromaAssets = new[] { new ChromaController.ChromaAsset { effectName = "damage", assetKeyboard = "Damage_Keyboard", effectTime = 0.5f } };
            chroma.ammoDisplay = new[] { "Ammo0", "Ammo1", "Ammo2", "Ammo3", "Ammo4", "Ammo5", "Ammo6", "Ammo7" };
        });
        Engine.Step();
        Assert.True(ChromaAnimationAPI.IsInitialized());

        chroma.PlayAsset("damage");
        chroma.SetAmmoCounter(3, 10);
        Assert.True(ChromaAnimationAPI.IsPlayingAnimationName("Animations/Damage_Keyboard.chroma"));
        Assert.False(ChromaAnimationAPI.IsPlayingAnimationName("Animations/Ammo4.chroma"));

        Engine.RunSeconds(0.6f);
        Assert.False(ChromaAnimationAPI.IsPlayingAnimationName("Animations/Damage_Keyboard.chroma"));
        Assert.True(ChromaAnimationAPI.IsPlayingAnimationName("Animations/Ammo4.chroma"));

        Application.Quit();
        Assert.False(ChromaAnimationAPI.IsInitialized());
        Assert.False(ChromaAnimationAPI.IsPlayingAnimationName("Animations/Ammo4.chroma"));
    }

    [Fact]
    public void AppliedSettingsSwitchTheVolumeEffectsAndWeaponAnimationsSetTheDepthOfField()
    {
        PlayerController player = null;
        PostProcessProfile near = new PostProcessProfile(), far = new PostProcessProfile(), camera = new PostProcessProfile();
        Engine.Build(() =>
        {
            Add<GameSettings>("UserGlobals").gameObject.AddComponent<UserPersistentData>();
            player = Add<PlayerController>("Player");
            player.enabled = false;
            player.mainCamera = Add<Camera>("Main Camera");
            player.weaponCamera = Add<Camera>("Weapon Camera");
            player.chainsawLegsCamera = Add<Camera>("Legs Camera");
            player.playerMoveComponent = player.gameObject.AddComponent<PlayerMove>();
            (player.postProcessVolume1 = Add<PostProcessVolume>("Volume1")).profile = near;
            (player.postProcessVolume2 = Add<PostProcessVolume>("Volume2")).profile = far;
            near.AddSettings<Bloom>();
            near.AddSettings<ChromaticAberration>();
            near.AddSettings<ColorGrading>();
            far.AddSettings<AmbientOcclusion>();
            far.AddSettings<Vignette>();
            PostProcessingManager pp = Add<PostProcessingManager>("PostProcessing");
            (pp.mainCamera_PP = player.mainCamera.gameObject.AddComponent<PostProcessVolume>()).profile = camera;
            camera.AddSettings<DepthOfField>().enabled.value = false;
            Add<WeaponEventReciever>("WeaponAnimator");
        });
        Engine.Step();

        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_PP_BLOOM, 0);
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_PP_VIGNETTE, 0);
        PlayerPrefs.SetInt(GameSettings.PREF_VIDEO_GAMMA, 7);
        GameSettings.main.SettingHasApplied();
        Bloom bloom; AmbientOcclusion ao; ChromaticAberration ca; Vignette vignette; ColorGrading grading;
        near.TryGetSettings(out bloom); near.TryGetSettings(out ca); near.TryGetSettings(out grading);
        far.TryGetSettings(out ao); far.TryGetSettings(out vignette);
        Assert.False(bloom.enabled.value);
        Assert.False(vignette.enabled.value);
        Assert.True(ao.enabled.value && ca.enabled.value && grading.enabled.value);
        Assert.Equal(0.2f, grading.postExposure.value, 3);

        // The weapon's animation events lock the player (depth of field on) and free him (off a frame later).
        DepthOfField dof;
        camera.TryGetSettings(out dof);
        GameObject.Find("WeaponAnimator").SendMessage("LockPlayerMovement");
        Engine.RunFrames(2);
        Assert.True(dof.enabled.value);
        Assert.Equal(0f, dof.focalLength.value);
        GameObject.Find("WeaponAnimator").SendMessage("UnlockPlayerMovement");
        Engine.Step();
        Assert.Equal(5f, dof.focalLength.value);
        Engine.Step();
        Assert.False(dof.enabled.value);
        Assert.False(player.playerMoveComponent.movementLocked);
    }

    [Fact]
    public void ImageEffectsSetUpTheirCameraAndMaterialValues()
    {
        Camera cam = null;
        Image hud = null;
        Brightness noShader = null;
        Engine.Build(() =>
        {
            Add<GameSettings>("UserGlobals");
            cam = Add<Camera>("Camera");
            cam.gameObject.AddComponent<PP_Blit>();
            cam.gameObject.AddComponent<Brightness>().shaderDerp = Shader.Find("Hidden/Brightness");
            noShader = Add<Brightness>("NoShader");
            hud = Add<Image>("HudIcon");
            hud.color = new Color(1, 1, 1, 0.5f);
            hud.gameObject.AddComponent<HudTintFromSettings>();
        });
        PlayerPrefs.SetInt(GameSettings.PREF_HUD_TINT, 2);
        GameSettings.main.ReloadAllPrefs();
        Engine.RunFrames(3);
        Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
        Assert.True(cam.GetComponent<Brightness>().enabled);
        Assert.False(noShader.enabled);
        Color tint = GameSettings.main.hudTints[2];
        Assert.Equal(new Color(tint.r, tint.g, tint.b, 0.5f), hud.color);

        // The post-processing stack renders the outline with the settings' values on its sheet.
        PostProcessOutline outline = new PostProcessOutline();
        outline.color.value = Color.red;
        PostProcessRenderContext context = new PostProcessRenderContext { camera = cam };
        new PostProcessOutlineRenderer { settings = outline }.Render(context);
        MaterialPropertyBlock sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessOutline")).properties;
        Assert.Equal(Color.red, sheet.GetColor("_Color"));
        Assert.Equal(1.5f, sheet.GetFloat("_DepthThreshold"));
        Assert.Equal(cam.projectionMatrix.inverse, sheet.GetMatrix("_ClipToView"));
    }

    [Fact]
    public void CameraImageEffectsPassTheFrameAlongInComponentOrderThroughTheirMaterials()
    {
        PlayerController player = null;
        VhsEffect vhs = null;
        FxPP_Underwater water = null;
        Engine.Build(() =>
        {
            Add<GameSettings>("UserGlobals").gameObject.AddComponent<UserPersistentData>();
            (player = Add<PlayerController>("Player")).enabled = false;
            Camera cam = Add<Camera>("Main Camera");
            cam.tag = "MainCamera";
            cam.gameObject.AddComponent<PixelBoy>().w = 320;
            (vhs = cam.gameObject.AddComponent<VhsEffect>()).material = new Material(Shader.Find("Hidden/Vhs"));
            water = cam.gameObject.AddComponent<FxPP_Underwater>();
            water.baseMat = new Material(Shader.Find("Hidden/Base"));
            water.swimmingMaterial = new Material(Shader.Find("Hidden/Swim"));
        });
        Engine.Step();
        Texture pixelated = vhs.material.mainTexture, taped = water.baseMat.mainTexture;
        Assert.Equal(Screen.width, pixelated.width);
        Assert.NotNull(taped);
        Assert.NotSame(pixelated, taped);
        Assert.Null(water.swimmingMaterial.mainTexture);

        player.cameraIsInSwimVolume = true;
        Engine.Step();
        Assert.NotNull(water.swimmingMaterial.mainTexture);
        Assert.Same(taped, water.baseMat.mainTexture);
    }
}
