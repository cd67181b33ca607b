/*
 * Runs one timed powerup at a time for the player, plus instant pickups. PickupPowerup ends any
 * running timed powerup quietly, then shows the new one's icon and overlay, starts its active
 * sound and sets a duration and a flag. FixedUpdate counts powerupDuration down each physics step.
 * When it reaches zero, FixedUpdate calls EndPowerup, which hides the visuals, stops the sound,
 * clears the flag and sets currentPowerup back to None. Reset clears everything at once, with no
 * end sound.
 */
using UnityEngine;

public class PlayerPowerup : MonoBehaviour
{
	public bool powerupSpreadReduction;

	public bool powerupPowerfist = true;

	public bool powerupTripleDamage;

	public bool powerupGodmode;

	public bool powerupFury;

	public float powerupDuration = 20f;

	public AudioSource audioSource;

	public AudioClip soundAutomap;

	public AudioClip soundFullHealth;

	public AudioClip soundSpreadReductionOn;

	public AudioClip soundSpreadReductionActive;

	public AudioClip soundSpreadReductionOff;

	public AudioClip soundTripleDamageOn;

	public AudioClip soundTripleDamageActive;

	public AudioClip soundTripleDamageOff;

	public AudioClip soundFuryOn;

	public AudioClip soundFuryActive;

	public AudioClip soundFuryOff;

	public AudioClip soundGodModeOn;

	public AudioClip soundGodModeActive;

	public AudioClip soundGodModeOff;

	public AudioClip soundPowerFist;

	public AudioClip soundPowerFistActive;

	public AudioClip soundPowerFistOff;

	public GameObject iconSpreadReduction;

	public GameObject iconTripleDamage;

	public GameObject iconFury;

	public GameObject iconGodMode;

	public GameObject iconPowerFist;

	public GameObject overlaySpreadReduction;

	public GameObject overlayTripleDamage;

	public GameObject overlayFury;

	public GameObject overlayGodMode;

	public GameObject overlayPowerFist;

	public GameObject iconBase;

	/// <summary>
	/// Holds which timed powerup is running; None means the countdown has nothing to end. Automap,
	/// MaxHealth and Backpack are never stored here.
	/// </summary>
	public PlayerPowerup.PowerupType currentPowerup;

	public Transform droneSpawnPrefab;

	public GameObject droneVisibleMesh;

	/// <summary>
	/// Clears all icons, overlays and all five flags whatever is running, with no off sound and no
	/// weapon change, unlike EndPowerup. Unity also calls a method with this name in the editor
	/// when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		iconSpreadReduction.SetActive(value: false);
		iconTripleDamage.SetActive(value: false);
		iconFury.SetActive(value: false);
		iconGodMode.SetActive(value: false);
		iconPowerFist.SetActive(value: false);
		overlaySpreadReduction.SetActive(value: false);
		overlayTripleDamage.SetActive(value: false);
		overlayFury.SetActive(value: false);
		overlayGodMode.SetActive(value: false);
		overlayPowerFist.SetActive(value: false);
		powerupDuration = 0f;
		audioSource.Stop();
		currentPowerup = PlayerPowerup.PowerupType.None;
		powerupFury = false;
		powerupGodmode = false;
		powerupPowerfist = false;
		powerupSpreadReduction = false;
		powerupTripleDamage = false;
	}

	public void FixedUpdate()
	{
		// Time.deltaTime inside FixedUpdate returns the fixed timestep, so the count drops by one
		// physics step per call: a 30 s powerup with a 0.02 s step ends after 1500 calls. The
		// label shows the rounded value, so 29.6 displays as 30.
		if (powerupDuration > 0f)
		{
			powerupDuration -= Time.deltaTime;
			UiController.main.uiPowerupTime.text = Mathf.RoundToInt(powerupDuration).ToString();
			return;
		}
		// This point is reached only once time has run out. The None check keeps EndPowerup, and
		// its off sound, from running on every later step.
		if (currentPowerup != PlayerPowerup.PowerupType.None)
		{
			EndPowerup(quiet: false);
		}
		if (UiController.main)
		{
			UiController.main.uiPowerupTime.text = "";
		}
		if (iconBase.activeSelf)
		{
			iconBase.SetActive(value: false);
		}
	}

	public void PickupPowerup(PlayerPowerup.PowerupType type)
	{
		// Automap, MaxHealth and Backpack act instantly and leave any running timed powerup and
		// its countdown untouched; every other type replaces it. The old one ends quietly, so its
		// off sound does not play over the new pickup sound, and its flag is cleared first.
		if (type != PlayerPowerup.PowerupType.Automap && type != PlayerPowerup.PowerupType.MaxHealth && type != PlayerPowerup.PowerupType.Backpack)
		{
			if (currentPowerup != PlayerPowerup.PowerupType.None)
			{
				EndPowerup(quiet: true);
			}
			currentPowerup = type;
		}
		// The base icon is shown for every type, including instant ones. For those, FixedUpdate
		// hides it again on the next step if no countdown is running.
		iconBase.SetActive(value: true);
		switch (type)
		{
		case PlayerPowerup.PowerupType.SpreadReduction:
			iconSpreadReduction.SetActive(value: true);
			overlaySpreadReduction.SetActive(value: true);
			// Duration and flag are written through PlayerController.main.playerPowerupComponent,
			// while the icons, audio and currentPowerup belong to this instance. Both are the same
			// only when this component is the player's.
			PlayerController.main.playerPowerupComponent.powerupDuration = 50f;
			PlayerController.main.playerPowerupComponent.powerupSpreadReduction = true;
			// The active clip goes through Play and the pickup sound through PlayOneShot on the
			// same source, so both sound together.
			audioSource.clip = soundSpreadReductionActive;
			audioSource.Play();
			audioSource.PlayOneShot(soundSpreadReductionOn);
			break;
		case PlayerPowerup.PowerupType.TripleDamage:
			iconTripleDamage.SetActive(value: true);
			overlayTripleDamage.SetActive(value: true);
			PlayerController.main.playerPowerupComponent.powerupDuration = 15f;
			PlayerController.main.playerPowerupComponent.powerupTripleDamage = true;
			audioSource.clip = soundTripleDamageActive;
			audioSource.Play();
			audioSource.PlayOneShot(soundTripleDamageOn);
			break;
		// Instant cases set no duration, icon or overlay. Backpack has no case at all, so for it
		// only the base icon appears.
		case PlayerPowerup.PowerupType.MaxHealth:
			audioSource.PlayOneShot(soundFullHealth);
			PlayerController.main.vitalsComponent.GiveHealth(200, true);
			break;
		case PlayerPowerup.PowerupType.Automap:
			audioSource.PlayOneShot(soundAutomap);
			PlayerController.main.RevealAutomapLevel();
			break;
		case PlayerPowerup.PowerupType.PowerFist:
			iconPowerFist.SetActive(value: true);
			overlayPowerFist.SetActive(value: true);
			PlayerController.main.playerPowerupComponent.powerupDuration = 30f;
			PlayerController.main.playerPowerupComponent.powerupPowerfist = true;
			audioSource.clip = soundPowerFistActive;
			audioSource.Play();
			audioSource.PlayOneShot(soundPowerFist);
			// The power fist is equipped on pickup; EndPowerup switches to the magnums when this
			// powerup ends, whether quietly or not.
			PlayerController.main.weaponManager.EquipPowerFist();
			break;
		case PlayerPowerup.PowerupType.Fury:
			iconFury.SetActive(value: true);
			overlayFury.SetActive(value: true);
			PlayerController.main.playerPowerupComponent.powerupDuration = 30f;
			PlayerController.main.playerPowerupComponent.powerupFury = true;
			audioSource.clip = soundFuryActive;
			audioSource.Play();
			audioSource.PlayOneShot(soundFuryOn);
			break;
		case PlayerPowerup.PowerupType.Godmode:
			iconGodMode.SetActive(value: true);
			overlayGodMode.SetActive(value: true);
			PlayerController.main.playerPowerupComponent.powerupDuration = 30f;
			PlayerController.main.playerPowerupComponent.powerupGodmode = true;
			audioSource.clip = soundGodModeActive;
			audioSource.Play();
			audioSource.PlayOneShot(soundGodModeOn);
			break;
		}
	}

	/// <summary>
	/// quiet only suppresses the off sound; visuals, countdown, flag and currentPowerup are cleared
	/// either way.
	/// </summary>
	public void EndPowerup(bool quiet)
	{
		iconSpreadReduction.SetActive(value: false);
		iconTripleDamage.SetActive(value: false);
		iconFury.SetActive(value: false);
		iconGodMode.SetActive(value: false);
		iconPowerFist.SetActive(value: false);
		overlaySpreadReduction.SetActive(value: false);
		overlayTripleDamage.SetActive(value: false);
		overlayFury.SetActive(value: false);
		overlayGodMode.SetActive(value: false);
		overlayPowerFist.SetActive(value: false);
		powerupDuration = 0f;
		// Stop also silences one-shots on this source, so it runs before the off sound; otherwise
		// the PlayOneShot below would be cut off.
		audioSource.Stop();
		switch (currentPowerup)
		{
		case PlayerPowerup.PowerupType.SpreadReduction:
			if (!quiet)
			{
				audioSource.PlayOneShot(soundSpreadReductionOff);
			}
			powerupSpreadReduction = false;
			break;
		case PlayerPowerup.PowerupType.TripleDamage:
			if (!quiet)
			{
				audioSource.PlayOneShot(soundTripleDamageOff);
			}
			powerupTripleDamage = false;
			break;
		case PlayerPowerup.PowerupType.PowerFist:
			PlayerController.main.weaponManager.ForceEquipMagnums();
			if (!quiet)
			{
				audioSource.PlayOneShot(soundPowerFistOff);
			}
			powerupPowerfist = false;
			break;
		case PlayerPowerup.PowerupType.Fury:
			if (!quiet)
			{
				audioSource.PlayOneShot(soundFuryOff);
			}
			powerupFury = false;
			break;
		case PlayerPowerup.PowerupType.Godmode:
			if (!quiet)
			{
				audioSource.PlayOneShot(soundGodModeOff);
			}
			powerupGodmode = false;
			break;
		}
		currentPowerup = PlayerPowerup.PowerupType.None;
	}

	/// <summary>
	/// Unity stores enum fields by their integer value, with None as 0. Inserting or reordering
	/// members shifts what existing serialized PowerupType values mean.
	/// </summary>
	public enum PowerupType
	{

		None,

		SpreadReduction,

		PowerFist,

		TripleDamage,

		Godmode,

		Unused1,

		Fury,

		Automap,

		MaxHealth,

		Backpack,

		Unused2
	}
}
