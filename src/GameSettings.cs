/*
 * Caches each setting in a typed field and hands it out through getters, so gameplay code never
 * queries PlayerPrefs for these values. ReloadAllPrefs fills the cache through GetPlayerPref,
 * which falls back to the prefDefaults or keyBindings table when nothing was stored.
 * SettingHasApplied reloads first and then notifies the active PlayerController. The display
 * methods skip the cache: they read PlayerPrefs when called and clamp the stored index into the
 * matching table before applying it to Screen. Cached getters change only on a reload, so a menu
 * that writes PlayerPrefs must be followed by SettingHasApplied or ReloadAllPrefs before the
 * getters see the new value.
 */
using UnityEngine;

/// <summary>
/// GameSettings: The player's settings and key bindings, read from PlayerPrefs. Lives on the
/// UserGlobals object of the main loader scene and survives scene loads. The settings menus write
/// PlayerPrefs under the key names below; ReloadAllPrefs reads them back into this class.
/// </summary>
public class GameSettings : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. A later copy destroys itself while this one is still assigned, so
    /// main keeps pointing at the surviving instance across scene loads.
    /// </summary>
    public static GameSettings main;

    #region PlayerPref key names
    // The menus' buttons (SlateUiButton.playerPrefRefInt, toggleMultiPlayerPrefRefInt,
    // GmsButton.attachedPref) are set up with these names.
    public const string PREF_VIDEO_FOV = "video_fov";
    public const string PREF_VIDEO_FOV_WEAPON = "video_fov_weapon";
    public const string PREF_VIDEO_GAMMA = "video_gamma";
    public const string PREF_VIDEO_HIGH_QUALITY_GORE = "video_high_quality_gore";
    public const string PREF_VIDEO_RAIN_ON_SCREEN = "video_rain_on_screen";
    public const string PREF_VIDEO_PP_BLOOM = "video_pp_bloom";
    public const string PREF_VIDEO_PP_AO = "video_pp_ao";
    public const string PREF_VIDEO_PP_CA = "video_pp_ca";
    public const string PREF_VIDEO_PP_VIGNETTE = "video_pp_vignette";
    public const string PREF_VIDEO_PP_GRADING = "video_pp_grading";
    /// <summary>
    /// display_resolution and display_fullscreen are never cached by ReloadAllPrefs; only
    /// SetResolution and SetFullscreenMode read them, at call time.
    /// </summary>
    public const string PREF_DISPLAY_RESOLUTION = "display_resolution";
    public const string PREF_DISPLAY_FULLSCREEN = "display_fullscreen";
    public const string PREF_INPUT_SENSITIVITY_X = "input_sensitivity_x";
    public const string PREF_INPUT_SENSITIVITY_Y = "input_sensitivity_y";
    public const string PREF_INPUT_INVERT_MOUSE = "input_invert_mouse";
    public const string PREF_HUD_TINT = "hud_tint";
    public const string PREF_HUD_CROSSHAIR = "hud_crosshair";
    public const string PREF_HUD_WEAPON_POSITION = "hud_weapon_position";
    public const string PREF_HUD_3D_UI = "hud_3d_ui";
    public const string PREF_GAMEPLAY_SCREEN_GORE = "gameplay_screen_gore";
    public const string PREF_GAMEPLAY_SCREEN_SHAKE = "gameplay_screen_shake";
    public const string PREF_GAMEPLAY_TUTORIAL_PROMPTS = "gameplay_tutorial_prompts";
    public const string PREF_GAMEPLAY_BOOMER_RELEASE_GRENADE = "gameplay_boomer_release_grenade";
    public const string PREF_AUDIO_SUBTITLES = "audio_subtitles";
    public const string PREF_AUDIO_ALTFIRE_COOLDOWN_SOUNDS = "audio_altfire_cooldown_sounds";
    public const string PREF_AUDIO_FEEDBACK_HIT = "audio_feedback_hit";
    public const string PREF_AUDIO_FEEDBACK_KILL = "audio_feedback_kill";
    public const string PREF_AUDIO_FEEDBACK_HEADSHOT = "audio_feedback_headshot";
    #endregion

    /// <summary>
    /// PrefDefault: The value a setting has while the player has not set it
    /// </summary>
    [System.Serializable]
    public class PrefDefault
    {
        /// <summary>
        /// Compared with exact string equality in GetPlayerPref. If a key appears twice, the first
        /// entry's default wins.
        /// </summary>
        public string key;
        /// <summary>
        /// Returned by GetPlayerPref only when PlayerPrefs holds no int under key. A value the
        /// player saved, even 0, overrides it.
        /// </summary>
        public int defaultValue;

        public PrefDefault(string setKey, int setDefault)
        {
            key = setKey;
            defaultValue = setDefault;
        }
    }

    /// <summary>
    /// KeyBinding: A rebindable control; its key is both the binding name and its PlayerPref name
    /// </summary>
    [System.Serializable]
    public class KeyBinding
    {
        /// <summary>
        /// Doubles as the PlayerPrefs name, under which the bound KeyCode is stored as its int
        /// value. GetBinding and GetBindAsString find bindings by this name.
        /// </summary>
        public string key;
        /// <summary>
        /// Used whenever no pref is stored, both by ReloadAllPrefs and by GetPlayerPref.
        /// </summary>
        public KeyCode defaultBind;
        /// <summary>
        /// currentBind is runtime state and is hidden from the inspector. It starts at the default
        /// and ReloadAllPrefs overwrites it from PlayerPrefs.
        /// </summary>
        [HideInInspector]
        public KeyCode currentBind;

        /// <summary>
        /// Starting currentBind at the default means GetBinding returns a usable key even before
        /// any reload.
        /// </summary>
        public KeyBinding(string setKey, KeyCode setDefault)
        {
            key = setKey;
            defaultBind = setDefault;
            currentBind = setDefault;
        }
    }

    // Sliders run 0 to 10 unless they hold a value directly (fov, resolution index); toggles are
    // 0 off and 1 on; single toggles hold the index of the chosen option.
    public PrefDefault[] prefDefaults = new PrefDefault[]
    {
        new PrefDefault(PREF_VIDEO_FOV, 90),
        new PrefDefault(PREF_VIDEO_FOV_WEAPON, 60),
        new PrefDefault(PREF_VIDEO_GAMMA, 5),
        new PrefDefault(PREF_VIDEO_HIGH_QUALITY_GORE, 1),
        new PrefDefault(PREF_VIDEO_RAIN_ON_SCREEN, 1),
        new PrefDefault(PREF_VIDEO_PP_BLOOM, 1),
        new PrefDefault(PREF_VIDEO_PP_AO, 1),
        new PrefDefault(PREF_VIDEO_PP_CA, 1),
        new PrefDefault(PREF_VIDEO_PP_VIGNETTE, 1),
        new PrefDefault(PREF_VIDEO_PP_GRADING, 1),
        new PrefDefault(PREF_DISPLAY_RESOLUTION, 16),
        new PrefDefault(PREF_DISPLAY_FULLSCREEN, 0),
        new PrefDefault(PREF_INPUT_SENSITIVITY_X, 5),
        new PrefDefault(PREF_INPUT_SENSITIVITY_Y, 5),
        new PrefDefault(PREF_INPUT_INVERT_MOUSE, 0),
        new PrefDefault(PREF_HUD_TINT, 0),
        new PrefDefault(PREF_HUD_CROSSHAIR, 0),
        new PrefDefault(PREF_HUD_WEAPON_POSITION, 0),
        new PrefDefault(PREF_HUD_3D_UI, 1),
        new PrefDefault(PREF_GAMEPLAY_SCREEN_GORE, 1),
        new PrefDefault(PREF_GAMEPLAY_SCREEN_SHAKE, 1),
        new PrefDefault(PREF_GAMEPLAY_TUTORIAL_PROMPTS, 1),
        new PrefDefault(PREF_GAMEPLAY_BOOMER_RELEASE_GRENADE, 0),
        new PrefDefault(PREF_AUDIO_SUBTITLES, 1),
        new PrefDefault(PREF_AUDIO_ALTFIRE_COOLDOWN_SOUNDS, 1),
        new PrefDefault(PREF_AUDIO_FEEDBACK_HIT, 1),
        new PrefDefault(PREF_AUDIO_FEEDBACK_KILL, 1),
        new PrefDefault(PREF_AUDIO_FEEDBACK_HEADSHOT, 1),
        // Photo mode sliders: the same defaults PhotomodeController reads with
        new PrefDefault("photomode_fov", 90),
        new PrefDefault("photomode_johnnyx", 50),
        new PrefDefault("photomode_johnnyy", 50),
        new PrefDefault("photomode_johnnyz", 50),
        new PrefDefault("photomode_johnnypitch", 50),
        new PrefDefault("photomode_johnnyrot", 50),
        new PrefDefault("photomode_lightrig_intensity", 5),
        new PrefDefault("photomode_lightrig_yaw", 0),
        new PrefDefault("photomode_dof_use", 1),
        new PrefDefault("photomode_dof_aperture", 1),
        new PrefDefault("photomode_dof_focallength", 1),
        new PrefDefault("photomode_dof_focusdistance", 1),
        new PrefDefault("photomode_grade_brightness", 0),
        new PrefDefault("photomode_grade_contrast", 0),
        new PrefDefault("photomode_grade_hueshift", 150),
        new PrefDefault("photomode_grade_tempreture", 100),
        new PrefDefault("photomode_grade_tint", 100)
    };

    /// <summary>
    /// Each key also works as a GetPlayerPref name and returns the stored KeyCode as an int.
    /// GetPlayerPref searches prefDefaults first, so a name present in both tables resolves to the
    /// setting's default.
    /// </summary>
    public KeyBinding[] keyBindings = new KeyBinding[]
    {
        new KeyBinding("moveforward", KeyCode.W),
        new KeyBinding("movebackward", KeyCode.S),
        new KeyBinding("moveleft", KeyCode.A),
        new KeyBinding("moveright", KeyCode.D),
        new KeyBinding("jump", KeyCode.Space),
        new KeyBinding("dash", KeyCode.LeftShift),
        new KeyBinding("chainsaw", KeyCode.C),
        new KeyBinding("walktoggle", KeyCode.CapsLock),
        new KeyBinding("use", KeyCode.F),
        new KeyBinding("primaryfire", KeyCode.Mouse0),
        new KeyBinding("secondaryfire", KeyCode.Mouse1),
        new KeyBinding("swapweapon", KeyCode.Q),
        new KeyBinding("micromissiles", KeyCode.R),
        new KeyBinding("herotime", KeyCode.V),
        new KeyBinding("weaponwheel", KeyCode.Tab),
        new KeyBinding("magnums", KeyCode.Alpha1),
        new KeyBinding("uzis", KeyCode.Alpha2),
        new KeyBinding("waster", KeyCode.Alpha3),
        new KeyBinding("boomer", KeyCode.Alpha4),
        new KeyBinding("reaper", KeyCode.Alpha5),
        new KeyBinding("launcher", KeyCode.Alpha6),
        new KeyBinding("automap", KeyCode.M)
    };

    // Indexed by the hud_tint setting
    public Color[] hudTints = new Color[]
    {
        Color.white,
        Color.red,
        Color.yellow,
        Color.green,
        new Color(0f, 1f, 1f),
        Color.blue,
        Color.magenta
    };

    // Indexed by the display_resolution setting
    public Vector2[] resolutions = new Vector2[]
    {
        new Vector2(640, 480),
        new Vector2(720, 480),
        new Vector2(800, 600),
        new Vector2(1024, 768),
        new Vector2(1152, 864),
        new Vector2(1176, 664),
        new Vector2(1280, 720),
        new Vector2(1280, 768),
        new Vector2(1280, 800),
        new Vector2(1280, 960),
        new Vector2(1280, 1024),
        new Vector2(1360, 768),
        new Vector2(1366, 768),
        new Vector2(1440, 900),
        new Vector2(1600, 900),
        new Vector2(1680, 1050),
        new Vector2(1920, 1080),
        new Vector2(1920, 1200),
        new Vector2(2560, 1080),
        new Vector2(2560, 1440),
        new Vector2(2560, 1600),
        new Vector2(3440, 1440),
        new Vector2(3840, 1600),
        new Vector2(3840, 2160),
        new Vector2(5120, 1440),
        new Vector2(5120, 2160),
        new Vector2(5120, 2880),
        new Vector2(7680, 4320)
    };

    // Indexed by the display_fullscreen setting
    public FullScreenMode[] fullscreenModes = new FullScreenMode[]
    {
        FullScreenMode.FullScreenWindow,
        FullScreenMode.Windowed,
        FullScreenMode.ExclusiveFullScreen
    };

    /// <summary>
    /// The cached values below are filled only by ReloadAllPrefs. Toggles become bool through value
    /// &gt; 0, so any positive stored value counts as on and 0 or a negative value as off.
    /// </summary>
    int fov;
    int fovWeapon;
    int gamma;
    bool highQualityGore;
    bool rainOnScreen;
    bool ppBloom;
    bool ppAo;
    bool ppCa;
    bool ppVignette;
    bool ppGrading;
    int sensitivityX;
    int sensitivityY;
    bool invertMouse;
    /// <summary>
    /// Kept raw. HudGetTint clamps the value when indexing, so a stored 9 yields the last tint and
    /// -1 yields the first.
    /// </summary>
    int hudTint;
    /// <summary>
    /// Passed to callers unclamped, whatever int is stored.
    /// </summary>
    int hudCrosshair;
    /// <summary>
    /// Also passed on unclamped.
    /// </summary>
    int hudWeaponPosition;
    bool hud3dUi;
    bool screenGore;
    bool screenShake;
    bool tutorialPrompts;
    bool boomerReleaseGrenade;
    bool subtitles;
    bool altfireCooldownSounds;
    bool feedbackHit;
    bool feedbackKill;
    bool feedbackHeadshot;

    /// <summary>
    /// A later copy destroys its own GameObject and returns before it can touch main or read any
    /// pref.
    /// </summary>
    void Awake()
    {
        if (main != null)
        {
            Destroy(gameObject);
            return;
        }
        // Prefs are read inside Awake, so the getters already hold stored values before any Start
        // runs.
        DontDestroyOnLoad(gameObject);
        main = this;
        ReloadAllPrefs();
    }

    /// <summary>
    /// ReloadAllPrefs: Read every setting and key binding from PlayerPrefs
    /// </summary>
    public void ReloadAllPrefs()
    {
        // Each setting goes through GetPlayerPref, so a missing key gets its table default. On a
        // fresh install this gives fov 90, fovWeapon 60 and gamma 5.
        fov = GetPlayerPref(PREF_VIDEO_FOV);
        fovWeapon = GetPlayerPref(PREF_VIDEO_FOV_WEAPON);
        gamma = GetPlayerPref(PREF_VIDEO_GAMMA);
        // > 0 turns the stored int into a toggle. With default 1 the option is on until the player
        // saves 0.
        highQualityGore = GetPlayerPref(PREF_VIDEO_HIGH_QUALITY_GORE) > 0;
        rainOnScreen = GetPlayerPref(PREF_VIDEO_RAIN_ON_SCREEN) > 0;
        ppBloom = GetPlayerPref(PREF_VIDEO_PP_BLOOM) > 0;
        ppAo = GetPlayerPref(PREF_VIDEO_PP_AO) > 0;
        ppCa = GetPlayerPref(PREF_VIDEO_PP_CA) > 0;
        ppVignette = GetPlayerPref(PREF_VIDEO_PP_VIGNETTE) > 0;
        ppGrading = GetPlayerPref(PREF_VIDEO_PP_GRADING) > 0;
        sensitivityX = GetPlayerPref(PREF_INPUT_SENSITIVITY_X);
        sensitivityY = GetPlayerPref(PREF_INPUT_SENSITIVITY_Y);
        invertMouse = GetPlayerPref(PREF_INPUT_INVERT_MOUSE) > 0;
        hudTint = GetPlayerPref(PREF_HUD_TINT);
        hudCrosshair = GetPlayerPref(PREF_HUD_CROSSHAIR);
        hudWeaponPosition = GetPlayerPref(PREF_HUD_WEAPON_POSITION);
        hud3dUi = GetPlayerPref(PREF_HUD_3D_UI) > 0;
        screenGore = GetPlayerPref(PREF_GAMEPLAY_SCREEN_GORE) > 0;
        screenShake = GetPlayerPref(PREF_GAMEPLAY_SCREEN_SHAKE) > 0;
        tutorialPrompts = GetPlayerPref(PREF_GAMEPLAY_TUTORIAL_PROMPTS) > 0;
        boomerReleaseGrenade = GetPlayerPref(PREF_GAMEPLAY_BOOMER_RELEASE_GRENADE) > 0;
        subtitles = GetPlayerPref(PREF_AUDIO_SUBTITLES) > 0;
        altfireCooldownSounds = GetPlayerPref(PREF_AUDIO_ALTFIRE_COOLDOWN_SOUNDS) > 0;
        feedbackHit = GetPlayerPref(PREF_AUDIO_FEEDBACK_HIT) > 0;
        feedbackKill = GetPlayerPref(PREF_AUDIO_FEEDBACK_KILL) > 0;
        feedbackHeadshot = GetPlayerPref(PREF_AUDIO_FEEDBACK_HEADSHOT) > 0;

        // Bindings skip GetPlayerPref and read their own default directly. The int is cast back to
        // KeyCode, and a value that names no KeyCode still casts without error.
        foreach (KeyBinding binding in keyBindings)
        {
            binding.currentBind = (KeyCode)PlayerPrefs.GetInt(binding.key, (int)binding.defaultBind);
        }
    }

    /// <summary>
    /// SettingHasApplied: The menus saved settings; reload them and pass them on to the running level
    /// </summary>
    public void SettingHasApplied()
    {
        // The reload comes first, so the cached getters already hold the saved values when the
        // player controller is told to apply them.
        ReloadAllPrefs();

        // When PlayerController.main is null, only the cache is refreshed.
        if (PlayerController.main != null)
        {
            PlayerController.main.ApplySettings();
        }
    }

    /// <summary>
    /// GetPlayerPref: A setting's stored value, or its default while the player has not set it
    /// </summary>
    public int GetPlayerPref(string name)
    {
        // Linear search where the first match wins. Settings are searched before key bindings.
        foreach (PrefDefault pref in prefDefaults)
        {
            if (pref.key == name)
            {
                return PlayerPrefs.GetInt(name, pref.defaultValue);
            }
        }

        foreach (KeyBinding binding in keyBindings)
        {
            if (binding.key == name)
            {
                return PlayerPrefs.GetInt(name, (int)binding.defaultBind);
            }
        }

        // A name found in neither table falls back to PlayerPrefs' own default of 0 when nothing
        // is stored.
        return PlayerPrefs.GetInt(name);
    }

    #region Display
    public void SetResolution()
    {
        // Reads the pref directly rather than a cached field. resolutions has 28 entries, so a
        // stored 40 clamps to 27 (7680x4320) and -1 clamps to 0 (640x480). The default 16 selects
        // 1920x1080.
        int index = Mathf.Clamp(GetPlayerPref(PREF_DISPLAY_RESOLUTION), 0, resolutions.Length - 1);
        // Passes the current Screen.fullScreenMode back in, so this changes only the size and
        // SetFullscreenMode changes only the mode.
        Screen.SetResolution((int)resolutions[index].x, (int)resolutions[index].y, Screen.fullScreenMode);
    }

    public void SetFullscreenMode()
    {
        // The default 0 selects FullScreenWindow. Any stored value above 2 clamps to
        // ExclusiveFullScreen and any negative value to FullScreenWindow.
        int index = Mathf.Clamp(GetPlayerPref(PREF_DISPLAY_FULLSCREEN), 0, fullscreenModes.Length - 1);
        Screen.fullScreenMode = fullscreenModes[index];
    }
    #endregion

    #region Key bindings
    /// <summary>
    /// GetBinding: The key bound to a control, KeyCode.None for an unknown name
    /// </summary>
    public KeyCode GetBinding(string name)
    {
        // Returns the cached currentBind, so a newly saved rebind shows up here only after
        // ReloadAllPrefs.
        foreach (KeyBinding binding in keyBindings)
        {
            if (binding.key == name)
            {
                return binding.currentBind;
            }
        }

        return KeyCode.None;
    }

    /// <summary>
    /// GetBindAsString: The key bound to a control, as the player reads it in prompts
    /// </summary>
    public string GetBindAsString(string name)
    {
        KeyCode bind = GetBinding(name);

        // The first three mouse buttons get readable names. Every other key, including Mouse3 and
        // up, falls through to its enum name.
        switch (bind)
        {
            case KeyCode.Mouse0:
                return "Left Mouse";
            case KeyCode.Mouse1:
                return "Right Mouse";
            case KeyCode.Mouse2:
                return "Middle Mouse";
        }

        // The enum name of the key, such as Space or LeftShift. An unknown control name gives
        // "None".
        string bindString = bind.ToString();
        // Number-row keys are named Alpha0 to Alpha9. Dropping the five-letter prefix turns Alpha3
        // into "3", and the default magnums binding reads as "1".
        if (bindString.StartsWith("Alpha"))
        {
            bindString = bindString.Substring(5);
        }
        return bindString;
    }
    #endregion

    #region Video
    /// <summary>
    /// The int degrees are widened to float. The default is 90.
    /// </summary>
    public float MainFov()
    {
        return fov;
    }

    /// <summary>
    /// The default is 60.
    /// </summary>
    public float WeaponFov()
    {
        return fovWeapon;
    }

    /// <summary>
    /// GetGamma: Exposure offset; the slider's middle (5) is 0
    /// </summary>
    public float GetGamma()
    {
        // Maps slider 0..10 to -0.5..0.5. A stored 8 gives (8 - 5) * 0.1 = 0.3 and 0 gives -0.5.
        // Values outside 0..10 are not clamped.
        return (gamma - 5) * 0.1f;
    }

    public bool GraphicsHighQualityGore()
    {
        return highQualityGore;
    }

    public bool GetRainOnScreen()
    {
        return rainOnScreen;
    }

    public bool GetPpBloomEnabled()
    {
        return ppBloom;
    }

    public bool GetPpAmbientOcclusionEnabled()
    {
        return ppAo;
    }

    public bool GetPpChromaticAberrationEnabled()
    {
        return ppCa;
    }

    public bool GetPpVignetteEnabled()
    {
        return ppVignette;
    }

    public bool GetPpGradingEnabled()
    {
        return ppGrading;
    }
    #endregion

    #region Input
    /// <summary>
    /// AimSensitivity: Slider values; the look scripts divide by 5, so 5 is normal speed
    /// </summary>
    public Vector2 AimSensitivity()
    {
        // Raw ints with a default of 5 each. No scaling happens here.
        return new Vector2(sensitivityX, sensitivityY);
    }

    public bool MouseInverted()
    {
        return invertMouse;
    }
    #endregion

    #region Hud
    public Color HudGetTint()
    {
        // The clamp keeps any stored value inside 0..6. The default 0 is white and 4 is cyan (0,
        // 1, 1).
        return hudTints[Mathf.Clamp(hudTint, 0, hudTints.Length - 1)];
    }

    /// <summary>
    /// HudGetCrosshairStyle: 0 follows the weapon, 1 spread-reduction sprite, 2 blaster sprite, 3 none
    /// </summary>
    public int HudGetCrosshairStyle()
    {
        // Not clamped, so a value outside 0..3 reaches callers as it is.
        return hudCrosshair;
    }

    /// <summary>
    /// HudWeaponPosition: 0 regular, 1 center, 2 left
    /// </summary>
    public int HudWeaponPosition()
    {
        // Not clamped either. The default is 0.
        return hudWeaponPosition;
    }

    /// <summary>
    /// On by default (1).
    /// </summary>
    public bool Get3dUiActive()
    {
        return hud3dUi;
    }
    #endregion

    #region Gameplay
    public bool GetScreenGore()
    {
        return screenGore;
    }

    /// <summary>
    /// On by default, like screen gore and tutorial prompts.
    /// </summary>
    public bool GetScreenShake()
    {
        return screenShake;
    }

    public bool GetTutorialPrompts()
    {
        return tutorialPrompts;
    }

    /// <summary>
    /// Off by default (0), unlike the other gameplay toggles.
    /// </summary>
    public bool GetBoomerReleaseGrenadeFire()
    {
        return boomerReleaseGrenade;
    }
    #endregion

    #region Audio
    /// <summary>
    /// On by default.
    /// </summary>
    public bool SubtitlesEnabled()
    {
        return subtitles;
    }

    public bool GetPlayAltfireCooldownSounds()
    {
        return altfireCooldownSounds;
    }

    /// <summary>
    /// Each of the three feedback toggles defaults to on.
    /// </summary>
    public bool AudioFeedbackHit()
    {
        return feedbackHit;
    }

    public bool AudioFeedbackKill()
    {
        return feedbackKill;
    }

    public bool AudioFeedbackHeadshot()
    {
        return feedbackHeadshot;
    }
    #endregion
}
