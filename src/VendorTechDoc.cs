/*
 * Runs a vendor that greets a player who comes near and, while in use, plays music, locks the
 * player, opens its UI and repeats idle voice lines every 10 to 13 seconds. FixedUpdate drives
 * both voice timers off isUsing, which UseVendor sets and StopUsing clears. FadeMusicOff shares
 * fadingMusic with UseVendor, so using the vendor again during a fade cancels the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VendorTechDoc : Interactive
{
    private AudioSource audioSource;

    public AudioClip[] voiceSoundsIdle;
    public AudioClip[] voiceSoundsSuccess;
    public AudioClip[] voiceSoundsFail;

    public AudioSource vendorMusic;
    public GameObject nearbyMarker;

    public Transform vendorUiPrefab;

    private bool fadingMusic;
    private bool isUsing;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public override void UseInteractive()
    {
        base.UseInteractive();
        UseVendor();
    }

    /// <summary>
    /// Lowers the volume from 1 to 0 over about one second. If UseVendor clears fadingMusic
    /// meanwhile, the loop stops and the music is left playing.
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
        isUsing = false;
        // Resetting to 10 delays the first idle line of the next visit by 10 seconds, since this
        // counter only runs while in use.
        voiceCooldown = 10;
        StartCoroutine(FadeMusicOff());
        base.StopUsing();
    }

    public void UseVendor()
    {
        isUsing = true;
        fadingMusic = false;
        vendorMusic.volume = 1;
        vendorMusic.Play();
        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Instantiate(vendorUiPrefab, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Starts at 7, so the first idle line of the first visit comes after 7 seconds of use.
    /// </summary>
    float voiceCooldown = 7;
    float distCheckTic;
    bool voicePlayed;
    float timeSinceVoice;

    private void FixedUpdate()
    {
        // Capped near 5 seconds, since only the 2 second comparison below reads it.
        if(timeSinceVoice < 5f)
        {
            timeSinceVoice += Time.deltaTime;
        }

        distCheckTic -= Time.deltaTime;
        if(isUsing)
        {
            if(voiceCooldown > 0f)
            {
                voiceCooldown -= Time.deltaTime;
            }
            else
            {
                voiceCooldown = Random.Range(10f, 13f);
                audioSource.PlayOneShot(voiceSoundsIdle[Random.Range(0, voiceSoundsIdle.Length)]);
            }
        }
        if (distCheckTic < 0f)
        {
            distCheckTic = Random.Range(0.2f, 0.4f);
            nearbyMarker.SetActive((transform.position - PlayerController.main.transform.position).magnitude < 9f);
            if (!voicePlayed)
            {
                if ((transform.position - PlayerController.main.transform.position).magnitude < 10f)
                {
                    // A greeting due under 2 seconds after the last greeting returns from
                    // FixedUpdate instead, skipping the exit-range check on this step.
                    if(timeSinceVoice < 2f)
                    {
                        return;
                    }
                    audioSource.PlayOneShot(voiceSoundsIdle[Random.Range(0, voiceSoundsIdle.Length)]);
                    timeSinceVoice = 0;
                    voicePlayed = true;
                }
            }
            if (voicePlayed)
            {
                if ((transform.position - PlayerController.main.transform.position).magnitude > 11f)
                {
                    voicePlayed = false;
                }
            }
        }
    }
}
