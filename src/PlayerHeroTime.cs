/*
 * Gives the player a limited number of slow-motion charges. Update refills a charge over time only
 * when none are left and none is running, and starts one on input. While its real-time seconds
 * remain, it holds Time.timeScale at 0.25 and lowers the pitch of other audio. When they run out,
 * DisableHeroTime restores time, pitch, tracers and the post effect.
 */
using UnityEngine;

public class PlayerHeroTime : MonoBehaviour {
    bool isActive = false;
    float currentHeroTimeSeconds = 0;

    float heroTimeSlowmoSpeed = 0.25f;

    public GameObject heroTimePost;
    public GameObject[] heroTimeTracers;

    public int heroTimeCount = 4;

    public float heroTimeFreebieCharge = 0;
    /// <summary>
    /// Added per second of scaled time, so an empty meter refills one charge after about 3.3
    /// seconds at normal speed.
    /// </summary>
    float heroTimeRechargeRate = 0.3f;

    public AudioClip soundStartHerotime;
    public AudioClip soundEndHeroTime;

    public AudioSource audioSourceHeroTime;
    bool endHeroTimeSound = false;

    /// <summary>
    /// Reports a full meter whenever a charge is banked, and the partial refill only when none is.
    /// </summary>
    public float GetHeroTimeFreebeCharge() {
        if (heroTimeCount > 0) {
            return 1;
        }
        return heroTimeFreebieCharge;
    }

    void ChargeHeroTime() {
        heroTimeFreebieCharge += Time.deltaTime * heroTimeRechargeRate;
        if (heroTimeFreebieCharge > 1f) {
            UiController.main.FlashHeroTime();
            heroTimeCount++;
            heroTimeFreebieCharge = 0f;
        }
    }

    void Update() {
        if (heroTimeCount <= 0 && !isActive) {
            ChargeHeroTime();
        }
        if (InputController.main.GetUseHeroTime() && currentHeroTimeSeconds <= 0 && heroTimeCount > 0) {
            ActivateHeroTime();
        }
        if (currentHeroTimeSeconds > 0) {
            UpdateHeroTime();
        } else {
            if (isActive) {
                DisableHeroTime();
            }
        }
    }

    void DisableHeroTime()
    {
        isActive = false;
        Time.timeScale = PlayerController.main.timescaleOverride;
        foreach (AudioSource audio in FindObjectsOfType<AudioSource>()) {
            audio.pitch = 1f;
        }
        foreach (GameObject tracer in heroTimeTracers) {
            tracer.SetActive(false);
        }
        PlayerController.main.heroTimeIsActive = false;
        audioSourceHeroTime.volume = 0f;
        heroTimePost.SetActive(false);
    }

    void ActivateHeroTime()
    {
        heroTimeCount--;
        isActive = true;
        // UpdateHeroTime counts this down in unscaled time, so it lasts eight real seconds
        // regardless of the slowdown.
        currentHeroTimeSeconds = 8f;
        PlayerController.main.heroTimeIsActive = true;
        heroTimePost.SetActive(true);
        audioSourceHeroTime.volume = 1f;
        endHeroTimeSound = true;
        audioSourceHeroTime.PlayOneShot(soundStartHerotime);
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Dash);
        foreach (GameObject tracer in heroTimeTracers)
        {
            tracer.SetActive(true);
        }
    }

    void UpdateHeroTime() {
        if (Time.timeScale != heroTimeSlowmoSpeed) {
            Time.timeScale = heroTimeSlowmoSpeed;
        }
        // The flag lets the end sound play only once, as the last three seconds begin.
        if (endHeroTimeSound && currentHeroTimeSeconds < 3f) {
            endHeroTimeSound = false;
            audioSourceHeroTime.PlayOneShot(soundEndHeroTime);
        }
        currentHeroTimeSeconds -= Time.unscaledDeltaTime;
        foreach (AudioSource audio in FindObjectsOfType<AudioSource>()) {
            if (audio.GetComponent<JukeboxChunk>()) {
                //Jukebox audio sources are exempt
                continue;
            }
            if (audio != audioSourceHeroTime) {
                // Pitch drops to 0.25 × 2 = 0.5. The ability's own source and jukebox sources keep
                // theirs, and DisableHeroTime later resets every source, jukeboxes included, to 1.
                audio.pitch = heroTimeSlowmoSpeed * 2f;
            }
        }
    }
}
