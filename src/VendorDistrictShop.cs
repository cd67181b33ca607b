/*
 * Runs a vendor the player can walk up to and use. When the player is nearby, a marker shows and
 * an idle line plays once per approach. Using it starts the music, locks the player and opens a
 * shop UI fed with this vendor's items. Leaving fades the music and plays a fail line if nothing
 * was bought. All voice lines pass through PlayVendorVoice, whose cooldown stops lines from
 * overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VendorDistrictShop : Interactive
{

    private AudioSource audioSource;

    public enum ShopType { NotAssigned = 0, District = 1, GunNut = 2}

    public ShopType type;
    public Transform vendorUiPrefab;
    public GameObject nearbyMarker;
    public AudioSource vendorMusic;
    public bool overrideHasItems;
    private bool fadingMusic;

    public Sprite setShopLogo;
    public AudioClip[] voiceSoundsIdle = new AudioClip[0];
    public AudioClip[] voiceSoundsSuccess = new AudioClip[0];
    public AudioClip[] voiceSoundsFail = new AudioClip[0];

    public ShopItem[] hasItems;


    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Fades the music from full to silent over about one second. If UseInteractive clears
    /// fadingMusic, the loop ends early and skips Stop, so the restarted music keeps playing.
    /// </summary>
    IEnumerator FadeMusicOff()
    {
        fadingMusic = true;
        float t = 1;
        while (t > 0f && fadingMusic)
        {
            t -= Time.deltaTime;
            vendorMusic.volume = t;
            yield return null;
        }
        if (fadingMusic)
        {
            vendorMusic.Stop();
        }
        fadingMusic = false;
    }

    public override void StopUsing()
    {
        base.StopUsing();
        // UseVendor clears hasPurchasedItem and PurchaseSuccess sets it, so the fail line marks a
        // visit with no purchase. The voice cooldown can still suppress it.
        if (!hasPurchasedItem)
        {
            PlayVendorVoice(VoicePrompt.Fail);
        }
        
        StartCoroutine(FadeMusicOff());
    }

    public override void UseInteractive()
    {
        base.UseInteractive();
        fadingMusic = false;
        vendorMusic.volume = 1;
        vendorMusic.Play();
        UseVendor();
    }

    public void PurchaseSuccess()
    {
        hasPurchasedItem = true;
        PlayVendorVoice(VoicePrompt.Success);
    }

    public void PurchaseFailure()
    {

    }

    public void UseVendor()
    {
        
        PlayVendorVoice(VoicePrompt.Idle);
        hasPurchasedItem = false;
        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        var shop = Instantiate(vendorUiPrefab, Vector3.zero, Quaternion.identity);
        // The item list is set before BeginShopping so the UI has it when shopping starts.
        shop.GetComponent<UiShopMain>().hasItems = hasItems;
        shop.GetComponent<UiShopMain>().BeginShopping(setShopLogo, this);
    }

    float distCheckTic;
    bool voicePlayed;

    private void FixedUpdate()
    {
        if (vendorVoiceCooldown > 0f)
        {
            vendorVoiceCooldown -= Time.deltaTime;
        }
        distCheckTic -= Time.deltaTime;
        if (distCheckTic < 0f)
        {
            // Distance is checked at random 0.3 to 0.6 second intervals rather than on every step.
            distCheckTic = Random.Range(0.3f, 0.6f);
            nearbyMarker.SetActive((transform.position - PlayerController.main.transform.position).magnitude < 9f);
            if(!voicePlayed)
            {
                if ((transform.position - PlayerController.main.transform.position).magnitude < 9f)
                {
                    PlayVendorVoice(VoicePrompt.Idle);
                    voicePlayed = true;
                }
            }
            // The greeting fires inside 9 units but only re-arms beyond 10, so a player standing
            // near the edge doesn't retrigger it.
            if (voicePlayed)
            {
                if ((transform.position - PlayerController.main.transform.position).magnitude > 10f)
                {
                    voicePlayed = false;
                }
            }
        }
    }

    float vendorVoiceCooldown;
    public bool playFailureSoundOnExit = true;
    public bool hasPurchasedItem;

    public enum VoicePrompt { Idle = 0, Success = 1, Fail = 2 }


    public void PlayVendorVoice(VoicePrompt vp)
    {
        if (vendorVoiceCooldown > 0f) { return; }

        AudioClip clip = null;
        switch (vp)
        {
            case VoicePrompt.Idle:
                if (voiceSoundsIdle.Length > 0) { clip = voiceSoundsIdle[Random.Range(0, voiceSoundsIdle.Length)]; }
                break;
            case VoicePrompt.Fail:
                if (voiceSoundsFail.Length > 0) { clip = voiceSoundsFail[Random.Range(0, voiceSoundsFail.Length)]; }
                break;
            case VoicePrompt.Success:
                if (voiceSoundsSuccess.Length > 0) { clip = voiceSoundsSuccess[Random.Range(0, voiceSoundsSuccess.Length)]; }
                break;
            default:
                break;
        }

        // An empty clip array leaves clip null, so nothing plays and the cooldown is untouched.
        if (clip == null) { return; }
        // The lock ends one second before the clip does: a 3 second clip blocks new lines for 2
        // seconds, and a clip under 1 second sets none.
        float clipLength = clip.length - 1;

        audioSource.Stop();
        audioSource.PlayOneShot(clip);

        vendorVoiceCooldown = clipLength;
    }

}
