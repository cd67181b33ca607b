/*
 * Drives peripheral lighting animations through the ChromaSDK animation API. Start initialises the
 * SDK and logs failures. PlayAsset finds named effects in chromaAssets and plays one animation
 * file per device, and a timed effect is stopped by FixedUpdate. StopAsset stops an effect and
 * falls back to a passive ammo gauge, which SetAmmoCounter draws from one of eight ammoDisplay
 * animations unless a custom effect holds the lights. Every animation path is "Animations/" plus a
 * file name plus ".chroma".
 */
using UnityEngine;
using ChromaSDK;

public class ChromaController : MonoBehaviour
{
    /// <summary>
    /// Overwritten by each Awake, so the newest instance is main.
    /// </summary>
    public static ChromaController main;
    private bool _mIsChromaSDKAvailable = false;

    bool _mInitialized = false;
    int _mResult = 0;

    /// <summary>
    /// Name of the timed effect that FixedUpdate will stop; it is only set for effects with a
    /// positive effectTime.
    /// </summary>
    private string currentEffect;
    private float currentEffectTime = 0f;
    bool currentEffectUseTime = false;
    public string[] ammoDisplay;

    [HideInInspector]
    public bool customEffectPlaying;

    public ChromaAsset[] chromaAssets;

    public enum PassiveMode
    {
        AmmoCounter,
    }

    public PassiveMode currentPassiveMode;

    void Awake()
    {
        main = this;
    }

    public void Start()
    {
        // If the SDK is unavailable, Start returns before init and _mInitialized stays false.
        _mIsChromaSDKAvailable = ChromaAnimationAPI.IsChromaSDKAvailable();
        if (!_mIsChromaSDKAvailable)
        {
            return;
        }
        ChromaAnimationAPI._sStreamingAssetPath = Application.streamingAssetsPath;
        
        APPINFOTYPE appInfo = new APPINFOTYPE();
        appInfo.Title = "Turbo Overkill";
        appInfo.Description = "A retro-shooter where you play as a cyborg with a chainsaw for a leg";
        appInfo.Author_Name = "Example Studio";
        appInfo.Author_Contact = "https://www.studio.example";
        appInfo.SupportedDevice = 63;
        appInfo.Category = 1;
        
        // _mInitialized is set whatever result the init returns.
        _mResult = ChromaAnimationAPI.InitSDK(ref appInfo);
        _mInitialized = true;

        // A result of 0 logs nothing. The two listed codes get their own messages, and any other
        // code gets a generic failure, each with the SDK's text for that result.
        switch (_mResult)
        {
            case 6023:
                Debug.LogError(string.Format("Chroma DLL is not found! {0}", RazerErrors.GetResultString(_mResult)));
                break;
            case 6033:
                Debug.LogError(string.Format("Chroma DLL has an invalid signature! {0}", RazerErrors.GetResultString(_mResult)));
                break;
            case 0:
                break;
            default:
                Debug.LogError(string.Format("Failed to initialize Chroma! {0}", RazerErrors.GetResultString(_mResult)));
                break;
        }
    }
    /// <summary>
    /// One named effect. Each device field holds a file name, and an empty field means that device
    /// gets no animation. An effectTime above 0 makes the effect stop itself after that many
    /// seconds.
    /// </summary>
    [System.Serializable]
    public class ChromaAsset
    {
        public string effectName = "";
        public string assetKeyboard = "";
        public string assetKeypad = "";
        public string assetMouse = "";
        public string assetMousepad = "";
        public string assetHeadset = "";
        public string assetChromalink = "";
        public int priority;
        public float effectTime;
    }

    public void OnApplicationQuit()
    {
        ChromaSDK.ChromaAnimationAPI.Uninit();
    }

    private void FixedUpdate()
    {
        // Counts down only for timed effects. Once the timer drops below zero, the effect is
        // stopped, which also redraws the ammo gauge, and the timer state is cleared.
        if(currentEffectUseTime)
        {
            currentEffectTime -= Time.deltaTime;
            if(currentEffectTime < 0)
            {
                currentEffectUseTime = false;
                StopAsset(currentEffect);
                currentEffect = "";
                currentEffectTime = 0f;
            }
        }
    }

    /// <summary>
    /// Sets customEffectPlaying even when no asset has the name. Every entry with a matching name
    /// plays, and a later timed match replaces an earlier timer. An effect with effectTime of 0 or
    /// less runs until StopAsset is called.
    /// </summary>
    public void PlayAsset(string useName)
    {
        customEffectPlaying = true;
        foreach(ChromaAsset a in chromaAssets)
        {
            if(a.effectName == useName)
            {
                if(a.effectTime > 0)
                {
                    currentEffect = useName;
                    currentEffectTime = a.effectTime;
                    currentEffectUseTime = true;
                }
                if(!string.IsNullOrEmpty(a.assetKeyboard))
                    ActivateChroma("Animations/" + a.assetKeyboard + ".chroma");
                if(!string.IsNullOrEmpty(a.assetKeypad))
                    ActivateChroma("Animations/" + a.assetKeypad + ".chroma");
                if(!string.IsNullOrEmpty(a.assetMouse))
                    ActivateChroma("Animations/" + a.assetMouse + ".chroma");
                if(!string.IsNullOrEmpty(a.assetMousepad))
                    ActivateChroma("Animations/" + a.assetMousepad + ".chroma");
                if(!string.IsNullOrEmpty(a.assetHeadset))
                    ActivateChroma("Animations/" + a.assetHeadset + ".chroma");
                if(!string.IsNullOrEmpty(a.assetChromalink))
                    ActivateChroma("Animations/" + a.assetChromalink + ".chroma");
            }
        }
    }

    /// <summary>
    /// Stops every device animation of each matching entry, then always redraws the passive display
    /// from the last recorded ammo counts.
    /// </summary>
    public void StopAsset(string useName)
    {
        customEffectPlaying = false;
        foreach(ChromaAsset a in chromaAssets)
        {
            if(a.effectName == useName)
            {
                if(!string.IsNullOrEmpty(a.assetKeyboard))
                    DeactivateChroma("Animations/" + a.assetKeyboard + ".chroma");
                if(!string.IsNullOrEmpty(a.assetKeypad))
                    DeactivateChroma("Animations/" + a.assetKeypad + ".chroma");
                if(!string.IsNullOrEmpty(a.assetMouse))
                    DeactivateChroma("Animations/" + a.assetMouse + ".chroma");
                if(!string.IsNullOrEmpty(a.assetMousepad))
                    DeactivateChroma("Animations/" + a.assetMousepad + ".chroma");
                if(!string.IsNullOrEmpty(a.assetHeadset))
                    DeactivateChroma("Animations/" + a.assetHeadset + ".chroma");
                if(!string.IsNullOrEmpty(a.assetChromalink))
                    DeactivateChroma("Animations/" + a.assetChromalink + ".chroma");
            }
        }
        RevertToPassive();
    }

    void RevertToPassive()
    {
        if(currentPassiveMode == PassiveMode.AmmoCounter)
            SetAmmoCounter(setAmmoCounter_lastCurrent, setAmmoCounter_lastMax);
    }

    /// <summary>
    /// Last values given to SetAmmoCounter, kept so RevertToPassive can redraw the gauge once a
    /// custom effect ends.
    /// </summary>
    public int setAmmoCounter_lastCurrent;
    public int setAmmoCounter_lastMax;
    /// <summary>
    /// Records the counts even while blocked. The ratio current/max picks ammoDisplay[0] at 0.7 or
    /// above, down to ammoDisplay[7] below 0.1, in steps of 0.1; e.g. 10 of 40 gives 0.25 and
    /// ammoDisplay[5]. ammoDisplay needs at least eight entries. With max 0 and current 0 or more,
    /// the ratio is NaN or infinity, and it falls through to ammoDisplay[0].
    /// </summary>
    public void SetAmmoCounter(int current, int max)
    {
        setAmmoCounter_lastCurrent = current;
        setAmmoCounter_lastMax = max;
        if(customEffectPlaying)
            return;
        float t = (float)current / (float)max;
        if(t < 0.1f)
            ActivateChroma("Animations/" + ammoDisplay[7] + ".chroma");
        else if(t < 0.2f)
            ActivateChroma("Animations/" + ammoDisplay[6] + ".chroma");
        else if(t < 0.3f)
            ActivateChroma("Animations/" + ammoDisplay[5] + ".chroma");
        else if(t < 0.4f)
            ActivateChroma("Animations/" + ammoDisplay[4] + ".chroma");
        else if(t < 0.5f)
            ActivateChroma("Animations/" + ammoDisplay[3] + ".chroma");
        else if(t < 0.6f)
            ActivateChroma("Animations/" + ammoDisplay[2] + ".chroma");
        else if(t < 0.7f)
            ActivateChroma("Animations/" + ammoDisplay[1] + ".chroma");
        else
            ActivateChroma("Animations/" + ammoDisplay[0] + ".chroma");
    }

    /// <summary>
    /// Maps the bullet count straight to the gauge: above 50 shows ammoDisplay[0], and each lower
    /// band of 10 shows the next entry, down to ammoDisplay[4] above 10. A count of 10 or fewer
    /// changes nothing.
    /// </summary>
    void FixedUpdateNo()
    {
        if(customEffectPlaying)
            return;
        if(PlayerController.main.inventory.ammoBullets > 50)
            ActivateChroma("Animations/" + ammoDisplay[0] + ".chroma");
        else if(PlayerController.main.inventory.ammoBullets > 40)
            ActivateChroma("Animations/" + ammoDisplay[1] + ".chroma");
        else if(PlayerController.main.inventory.ammoBullets > 30)
            ActivateChroma("Animations/" + ammoDisplay[2] + ".chroma");
        else if(PlayerController.main.inventory.ammoBullets > 20)
            ActivateChroma("Animations/" + ammoDisplay[3] + ".chroma");
        else if(PlayerController.main.inventory.ammoBullets > 10)
            ActivateChroma("Animations/" + ammoDisplay[4] + ".chroma");
    }

    #region Animation Buffer
    private const int MAX_SAMPLE_COUNT = 47;
    #endregion

    /// <summary>
    /// Every call closes, loads and plays the path in that order, even for an animation that is
    /// already showing, such as an ammo gauge being redrawn.
    /// </summary>
    void ActivateChroma(string st)
    {
        string animation = st;
        ChromaAnimationAPI.CloseAnimationName(animation);
        ChromaAnimationAPI.GetAnimation(animation);
        ChromaAnimationAPI.PlayAnimationName(animation, true);
    }

    void DeactivateChroma(string st)
    {
        ChromaAnimationAPI.StopAnimationName(st);
    }
}
