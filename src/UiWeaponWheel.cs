/*
 * Runs a radial weapon-selection wheel that slows time while it is open. StartUsing shows the
 * wheel, frees the cursor, records the mouse origin, refreshes which weapon icons are unlocked and
 * starts a time-scale ease. Update then turns the mouse offset from that origin into an angle,
 * rotates wheelSelector and lets CheckWheelSelection map the angle to a weapon in setToOnRelease.
 * StopUsing hides the wheel, equips setToOnRelease unless it is None, and restores the time scale
 * and the mixer snapshot. Update also fades the red overlay and refreshes every ammo counter each
 * frame, whether the wheel is open or not.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class UiWeaponWheel : MonoBehaviour
{
    #region PROPERTIES
    public GameObject wheelDisplay;
    bool isActive;

    /// <summary>
    /// Mouse position when the wheel opened. The selector points along the offset from this point.
    /// </summary>
    Vector3 mouseOrigin;

    public AudioMixerSnapshot audioSnapshotBase;
    public AudioMixerSnapshot audioSnapshotWheel;

    public AudioClip soundSlowTime;
    public AudioClip soundStartTime;
    public AudioClip soundWeaponSelect;

    public Transform wheelSelector;

    public GameObject weaponMagnums;
    public GameObject weaponUzi;
    public GameObject weaponWaster;
    public GameObject weaponBoomer;
    public GameObject weaponReaper;
    public GameObject weaponLauncher;
    public GameObject weaponNailer;
    public GameObject weaponTelefragger;
    public GameObject weaponDecimator;
    public GameObject weaponIon;

    public Text weaponAmmoCounterMagnums;
    public Text weaponAmmoCounterUzi;
    public Text weaponAmmoCounterWaster;
    public Text weaponAmmoCounterBoomer;
    public Text weaponAmmoCounterReaper;
    public Text weaponAmmoCounterLauncher;
    public Text weaponAmmoCounterNailer;
    public Text weaponAmmoCounterTelefragger;
    public Text weaponAmmoCounterDecimator;
    public Text weaponAmmoCounterIon;

    public Text textDisplay;
    /// <summary>
    /// Weapon chosen by the current angle. None means no unlocked sector is under the pointer, so
    /// nothing is equipped on release.
    /// </summary>
    public Inventory.WeaponType setToOnRelease;
    #endregion

    #region FUNCTIONS

    public Image fadeUi;


    /// <summary>
    /// The setToOnRelease value seen on the previous check, used only to play the select sound when
    /// the choice changes.
    /// </summary>
    Inventory.WeaponType lastSelect;

    public void StartUsing()
    {
        isActive = true;
        wheelDisplay.SetActive(true);
        // The cursor is unlocked but hidden, so Input.mousePosition can move freely while nothing
        // is drawn.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = false;
        mouseOrigin = Input.mousePosition;

        UpdateWeaponUnlockedStatus();

        // Restarts the time-scale ease. Update raises timeLerp to 1 over 0.5 s of real time.
        timeLerp = 0f;

        audioSnapshotWheel.TransitionTo(0.6f);
        UiController.main.audioSource.PlayOneShot(soundSlowTime);
    }



    public void StopUsing()
    {
        isActive = false;
        wheelDisplay.SetActive(false);
         
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        if (setToOnRelease != Inventory.WeaponType.None) PlayerController.main.weaponManager.EquipWeapon(setToOnRelease);

        // With isActive false and timeLerp at 1, Update no longer touches Time.timeScale, so the
        // value restored below stays in place.
        timeLerp = 1f;

        Time.timeScale = PlayerController.main.timescaleOverride;

        audioSnapshotBase.TransitionTo(0.3f);
        UiController.main.audioSource.PlayOneShot(soundStartTime);
    }

    void UpdateCounterData()
    {
        // While tech chip 6 is active, every counter shows dashes instead of an ammo count.
        if (UserPersistentData.upd.TechChip_IsActive(6))
        {
            weaponAmmoCounterMagnums.text = "--";
            weaponAmmoCounterUzi.text = "--";
            weaponAmmoCounterWaster.text = "--";
            weaponAmmoCounterBoomer.text = "--";
            weaponAmmoCounterReaper.text = "--";
            weaponAmmoCounterLauncher.text = "--";
            weaponAmmoCounterNailer.text = "--";
            weaponAmmoCounterTelefragger.text = "--";
            weaponAmmoCounterDecimator.text = "--";
            weaponAmmoCounterIon.text = "--";
        }
        else
        {
            // Several weapons share an ammo type: Waster and Boomer read Shells, Uzi and Reaper
            // read HeavyBullets, and Telefragger and Decimator read Plasma.
            weaponAmmoCounterMagnums.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Bullets);
            weaponAmmoCounterUzi.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.HeavyBullets);
            weaponAmmoCounterWaster.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Shells);
            weaponAmmoCounterBoomer.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Shells);
            weaponAmmoCounterReaper.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.HeavyBullets);
            weaponAmmoCounterLauncher.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Rockets);
            weaponAmmoCounterNailer.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Nails);
            weaponAmmoCounterTelefragger.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Plasma);
            weaponAmmoCounterDecimator.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Plasma);
            weaponAmmoCounterIon.text = UiController.main.uiAmmoCounter.GetStringFromAmmoType(Inventory.AmmoType.Tickets);
        }
    }

    void UpdateWeaponUnlockedStatus()
    {
        weaponMagnums.SetActive(PlayerController.main.inventory.weaponUnlocked_Magnums);
        weaponUzi.SetActive(PlayerController.main.inventory.weaponUnlocked_Uzis);
        weaponWaster.SetActive(PlayerController.main.inventory.weaponUnlocked_Waster);
        weaponBoomer.SetActive(PlayerController.main.inventory.weaponUnlocked_Boomer);
        weaponReaper.SetActive(PlayerController.main.inventory.weaponUnlocked_Reaper);
        weaponLauncher.SetActive(PlayerController.main.inventory.weaponUnlocked_Launcher);
        weaponNailer.SetActive(PlayerController.main.inventory.weaponUnlocked_Nailgun);
        weaponTelefragger.SetActive(PlayerController.main.inventory.weaponUnlocked_Telefragger);
        weaponDecimator.SetActive(PlayerController.main.inventory.weaponUnlocked_Decimator);
        weaponIon.SetActive(PlayerController.main.inventory.weaponUnlocked_Ion);
    }
    #endregion

    #region UPDATE
    float timeLerp = 1f;
    void Update()
    {
        // Each frame the overlay alpha moves a fraction of 5 × unscaledDeltaTime toward 0.5 when
        // open or 0 when closed. Unscaled time keeps this fade and the time ease from being slowed
        // by the time scale they change.
        fadeUi.color = new Color(0.2f, 0.0f, 0.0f, Mathf.Lerp(fadeUi.color.a, isActive ? 0.5f : 0.0f, 5f * Time.unscaledDeltaTime));
        timeLerp = Mathf.Clamp(timeLerp + 2f * Time.unscaledDeltaTime, 0f, 1f);
        // The time scale eases from 1 to 0.2 as timeLerp goes from 0 to 1. Example: after 0.25 s
        // of real time timeLerp is 0.5, so the scale is 0.6.
        if (isActive && timeLerp < 1f) Time.timeScale = Mathf.Lerp(1f, 0.2f, timeLerp);

        UpdateCounterData();
        
        if (!isActive)
        {
            return;
        }

        // update position
        Vector3 pos = Input.mousePosition - mouseOrigin;
        // Adds this frame's raw mouse-axis movement to the offset from mouseOrigin.
        pos += new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0);
        
        // Atan2 gives -180..180 degrees, with 0 pointing right and 90 pointing up.
        // CheckWheelSelection reads the resulting local z angle back in the 0..360 range that
        // Unity's euler angles use.
        float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
        wheelSelector.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

        CheckWheelSelection();
    }

    void CheckWheelSelection()
    {
        // get angle
        float angle = wheelSelector.localEulerAngles.z;

        // This compares against the previous check's result before the sectors below update
        // setToOnRelease, so the select sound plays one frame after the choice changes.
        if (lastSelect != setToOnRelease)
        {
            lastSelect = setToOnRelease;
            UiController.main.audioSource.PlayOneShot(soundWeaponSelect);
        }

        // check wheel level
        if (angle < 111 && angle > 68 && PlayerController.main.inventory.weaponUnlocked_Magnums)
        {
            textDisplay.text = "Magnums";
            setToOnRelease = Inventory.WeaponType.Magnums;
        }
        else if (angle < 68 && angle > 32 && PlayerController.main.inventory.weaponUnlocked_Uzis)
        {
            textDisplay.text = "Uzis";
            setToOnRelease = Inventory.WeaponType.Uzis;
        }
        else if (angle < 32 && angle > 0 && PlayerController.main.inventory.weaponUnlocked_Waster)
        {
            textDisplay.text = "Waster"; 
            setToOnRelease = Inventory.WeaponType.Waster;
        }
        else if (angle < 360 && angle > 327 && PlayerController.main.inventory.weaponUnlocked_Boomer)
        {
            textDisplay.text = "Boomer"; 
            setToOnRelease = Inventory.WeaponType.Boomer;
        }
        else if (angle < 327 && angle > 292 && PlayerController.main.inventory.weaponUnlocked_Reaper)
        {
            textDisplay.text = "Twincendiary"; 
            setToOnRelease = Inventory.WeaponType.Reaper;
        }
        else if (angle < 292 && angle > 247 && PlayerController.main.inventory.weaponUnlocked_Launcher)
        {
            textDisplay.text = "Launcher"; 
            setToOnRelease = Inventory.WeaponType.Launcher;
        }
        else if (angle < 247 && angle > 212 && PlayerController.main.inventory.weaponUnlocked_Nailgun)
        {
            textDisplay.text = "Nailer"; 
            setToOnRelease = Inventory.WeaponType.Nailgun;
        }
        else if (angle < 212 && angle > 180 && PlayerController.main.inventory.weaponUnlocked_Telefragger)
        {
            textDisplay.text = "Telefragger"; 
            setToOnRelease = Inventory.WeaponType.Telefragger;
        }
        else if (angle < 180 && angle > 147 && PlayerController.main.inventory.weaponUnlocked_Decimator)
        {
            textDisplay.text = "Decimator"; 
            setToOnRelease = Inventory.WeaponType.Decimator;
        }
        else if (angle < 147 && angle > 111 && PlayerController.main.inventory.weaponUnlocked_Ion)
        {
            textDisplay.text = "Ion Blaster"; 
            setToOnRelease = Inventory.WeaponType.Ion;
        }
        else
        {
            textDisplay.text = "--";
            setToOnRelease = Inventory.WeaponType.None;
        }

        // Every label, including the dashes fallback, is shown in upper case.
        textDisplay.text = textDisplay.text.ToUpper();
    }
    #endregion
}
