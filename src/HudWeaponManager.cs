/*
 * Manages which HUD weapon model is shown and routes player input into weapon switching. Update
 * reads the scroll wheel, key bindings and the clean-weapon input, and turns them into EquipWeapon
 * calls. Those calls pass through guard methods into EquipWeaponForced, which puts away every
 * model and activates one. The class also tracks `currentWeaponType`, `currentWeapon`,
 * `lastSelectedWeapon` and `lastIndex` for later switches. It runs a fixed pool of tracer objects
 * that FireTracer starts and UpdateTracers moves. It also handles blood build-up on the held
 * weapon and alt-fire cooldown timers, which play a sound once each one runs out.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class HudWeaponManager : MonoBehaviour
{
	/// <summary>
	/// Weapon to return to. EquipWeaponForced sets it to the outgoing weapon, and EquipLastWeapon
	/// and the clean-weapon input read it.
	/// </summary>
	public Inventory.WeaponType lastSelectedWeapon = Inventory.WeaponType.Magnums;
	public Inventory.WeaponType currentWeaponType = Inventory.WeaponType.Magnums;
	[HideInInspector] private Inventory.WeaponType lastWeapon = Inventory.WeaponType.Magnums;
	public GameObject magnums;
	public GameObject uzis;
	public GameObject waster;
	public GameObject boomer;
	public GameObject reaper;
	public GameObject launcher;
	public GameObject nailer;
	public GameObject telefragger;
	public GameObject decimator;
	public GameObject ion;
	public GameObject microMissileLauncher;
	public GameObject grappleHook;
	public GameObject specialDrone;
	public GameObject specialPowerFist;
	public HudWeapon currentWeapon;
	/// <summary>
	/// Countdown in seconds. While it is above zero, Update skips all weapon-switch input.
	/// </summary>
	[HideInInspector] public float timeSinceUiInteraction;
	public bool debugPrintHitInfo;
	/// <summary>
	/// Slot index, 0 to 9, or -1 for none. EquipLastForced uses it; -1 there falls back to slot 0
	/// (Magnums).
	/// </summary>
	private int lastIndex;
	/// <summary>
	/// Fixed pool of tracers. An entry is free once its currentTravelTime reaches its travelTime.
	/// </summary>
	public HudWeaponManager.TracerBullet[] tracersBullets;
	public Gradient tracerColourGradient;
	public Material tracerMaterial;
	/// <summary>
	/// Blood level on the held weapon, passed to HudWeapon.SetBloodAmount. AddBloodBuildup raises
	/// it and AutoCleanGun lowers it.
	/// </summary>
	[HideInInspector] public float fxBloodBuildup;
	public AudioClip cooldownCompleteSound_Waster;
	public AudioClip cooldownCompleteSound_Magnums;
	public AudioClip cooldownCompleteSound_Boomer;
	public AudioClip cooldownNotCompleteErrorSound;
	/// <summary>
	/// Throttle for the error sound, counted down in FixedUpdate.
	/// </summary>
	private float errorSoundCooldown;
	/// <summary>
	/// Set while the matching cooldown is running, so the 'ready' sound plays once when it reaches
	/// zero.
	/// </summary>
	private bool cooldownCompleteSound_Play_Waster;
	private bool cooldownCompleteSound_Play_Magnums;
	private bool cooldownCompleteSound_Play_Boomer;
	/// <summary>
	/// Alt-fire cooldowns in seconds, set by other code and counted down in FixedUpdate.
	/// </summary>
	[HideInInspector] public float altFireCooldown_Waster;
	[HideInInspector] public float altFireCooldown_Magnums;
	[HideInInspector] public float altFireCooldown_Boomer;
	
	void Start()
	{
		currentWeaponType = Inventory.WeaponType.Magnums;
		currentWeapon = magnums.GetComponent<HudWeapon>();
	}
	
	public void EndMicroMissiles()
	{
		EquipLastWeapon();
	}

	private void Update()
	{
		// When the Gunslinger tech chip is active, all of Update is skipped, including tracer
		// movement and blood fade.
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		
		// Climbing or holding the micro missile launcher also skips everything below, so tracers
		// stop moving then too.
		if (PlayerController.main.playerMoveComponent.currentClimbable != null || currentWeaponType == Inventory.WeaponType.MicroMissileLauncher)
			return;
		
		if (timeSinceUiInteraction > 0f)
			timeSinceUiInteraction -= Time.deltaTime;

		UpdateTracers();
		if (PlayerController.main.PlayerIsHardlocked() || PlayerController.main.uiLocked || timeSinceUiInteraction > 0f)
			return;
		// The scroll delta must be exactly one notch (0,1) or (0,-1). Larger or fractional deltas
		// do not switch weapons.
		if (Input.mouseScrollDelta == new Vector2(0f, 1f) && PlayerController.main.isInShop == false)
		{
			EquipNextWeapon();
		}
		if (Input.mouseScrollDelta == new Vector2(0f, -1f) && PlayerController.main.isInShop == false)
		{
			EquipPreviousWeapon();
		}
		// GetKey is true on every frame the key is held, but EquipWeapon returns early when the
		// type is already equipped, so holding the key does not re-equip.
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("magnums")) && PlayerController.main.inventory.weaponUnlocked_Magnums)
		{
			EquipWeapon(Inventory.WeaponType.Magnums);
		}
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("uzis")) && PlayerController.main.inventory.weaponUnlocked_Uzis)
		{
			EquipWeapon(Inventory.WeaponType.Uzis);
		}
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("waster")) && PlayerController.main.inventory.weaponUnlocked_Waster)
		{
			EquipWeapon(Inventory.WeaponType.Waster);
		}
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("boomer")) && PlayerController.main.inventory.weaponUnlocked_Boomer)
		{
			EquipWeapon(Inventory.WeaponType.Boomer);
		}
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("reaper")) && PlayerController.main.inventory.weaponUnlocked_Reaper)
		{
			EquipWeapon(Inventory.WeaponType.Reaper);
		}
		if (Input.GetKey((KeyCode)GameSettings.main.GetBinding("launcher")) && PlayerController.main.inventory.weaponUnlocked_Launcher)
		{
			EquipWeapon(Inventory.WeaponType.Launcher);
		}
		// Slots 7 to 0 use fixed number keys with GetKeyDown rather than configurable bindings.
		if (Input.GetKeyDown(KeyCode.Alpha7) && PlayerController.main.inventory.weaponUnlocked_Nailgun)
		{
			EquipWeapon(Inventory.WeaponType.Nailgun);
		}
		if (Input.GetKeyDown(KeyCode.Alpha8) && PlayerController.main.inventory.weaponUnlocked_Telefragger)
		{
			EquipWeapon(Inventory.WeaponType.Telefragger);
		}
		if (Input.GetKeyDown(KeyCode.Alpha9) && PlayerController.main.inventory.weaponUnlocked_Decimator)
		{
			EquipWeapon(Inventory.WeaponType.Decimator);
		}
		if (Input.GetKeyDown(KeyCode.Alpha0) && PlayerController.main.inventory.weaponUnlocked_Ion)
		{
			EquipWeapon(Inventory.WeaponType.Ion);
		}

		if (InputController.main.GetCleanWeapon() && lastSelectedWeapon != Inventory.WeaponType.None)
		{
			EquipWeapon(lastSelectedWeapon);
		}
		// Runs only on frames that get past every early return above.
		AutoCleanGun();
	}

	/// <summary>
	/// Maps a weapon to the ammo it uses. Several weapons share an ammo type, such as Waster and
	/// Boomer both using Shells. Types with no case, such as PowerFist or GrappleHook, give NotSet.
	/// </summary>
	public Inventory.AmmoType GetWeaponAmmoType(Inventory.WeaponType type)
	{
		switch (type)
		{
			case Inventory.WeaponType.Magnums:
				return Inventory.AmmoType.HeavyBullets;
			case Inventory.WeaponType.Uzis:
				return Inventory.AmmoType.Bullets;
			case Inventory.WeaponType.Waster:
				return Inventory.AmmoType.Shells;
			case Inventory.WeaponType.Boomer:
				return Inventory.AmmoType.Shells;
			case Inventory.WeaponType.Reaper:
				return Inventory.AmmoType.HeavyBullets;
			case Inventory.WeaponType.Launcher:
				return Inventory.AmmoType.Rockets;
			case Inventory.WeaponType.Nailgun:
				return Inventory.AmmoType.Nails;
			case Inventory.WeaponType.Decimator:
				return Inventory.AmmoType.Plasma;
			case Inventory.WeaponType.Telefragger:
				return Inventory.AmmoType.Plasma;
			case Inventory.WeaponType.Ion:
				return Inventory.AmmoType.Tickets;
			default:
				return Inventory.AmmoType.NotSet;
		}
	}

	/// <summary>
	/// Re-equips `lastSelectedWeapon` through the normal guards, so it does nothing if that weapon
	/// is already held or the power fist is out.
	/// </summary>
	public void EquipLastWeapon()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		EquipWeapon(lastSelectedWeapon);
	}

	/// <summary>
	/// Soft equip. It ignores a request for the weapon already held and any request while the power
	/// fist is out, then defers to EquipWeaponForced.
	/// </summary>
	public void EquipWeapon(Inventory.WeaponType type)
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		if (currentWeaponType == type || currentWeaponType == Inventory.WeaponType.PowerFist)
			return;
		EquipWeaponForced(type);
	}

	public void EquipWeaponForced(Inventory.WeaponType type)
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		
		// The power fist can only be left through ForceEquipMagnums or another path that resets
		// `currentWeaponType`.
		if (currentWeaponType == Inventory.WeaponType.PowerFist)
			return;
		// Every model is put away first, so at most one weapon model is made active below.
		HideAllWeapons();
		// The outgoing weapon becomes `lastSelectedWeapon` unless it is None or the micro missile
		// launcher. This lets EndMicroMissiles return to the weapon held before the launcher.
		// `lastIndex` gets the slot of the incoming type, which is -1 for types outside slots 0 to
		// 9.
		if (currentWeaponType != Inventory.WeaponType.None && currentWeaponType != Inventory.WeaponType.MicroMissileLauncher)
		{
			lastIndex = GetIntFromWeaponType(type);
			lastSelectedWeapon = currentWeaponType;
		}
		currentWeaponType = type;
		// Types with no case here, such as None, leave every model hidden while
		// `currentWeaponType` still changes.
		switch (type)
		{
			case Inventory.WeaponType.Magnums:
				magnums.SetActive(true);
				currentWeapon = magnums.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Uzis:
				uzis.SetActive(true);
				currentWeapon = uzis.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Waster:
				waster.SetActive(true);
				currentWeapon = waster.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Boomer:
				boomer.SetActive(true);
				currentWeapon = boomer.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Reaper:
				reaper.SetActive(true);
				currentWeapon = reaper.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Launcher:
				launcher.SetActive(true);
				currentWeapon = launcher.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Nailgun:
				nailer.SetActive(true);
				currentWeapon = nailer.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Telefragger:
				telefragger.SetActive(true);
				currentWeapon = telefragger.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Decimator:
				decimator.SetActive(true);
				currentWeapon = decimator.GetComponent<HudWeapon>();
				break;
			case Inventory.WeaponType.Ion:
				// The Ion model is optional. If it is unassigned, `currentWeaponType` becomes Ion
				// but `currentWeapon` keeps its previous component.
				if (ion)
				{
					ion.SetActive(true);
					currentWeapon = ion.GetComponent<HudWeapon>();
				}
				break;
			// These two cases only activate the model and do not reassign `currentWeapon`, so it
			// keeps referring to the previously held weapon.
			case Inventory.WeaponType.MicroMissileLauncher:
				microMissileLauncher.SetActive(true);
				break;
			case Inventory.WeaponType.GrappleHook:
				grappleHook.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Fades blood at 0.05 per second, so a level of 0.8 clears in about 16 seconds. The check is
	/// for below zero, so the value ends slightly under zero and then stops changing.
	/// </summary>
	private void AutoCleanGun()
	{
		if (fxBloodBuildup < 0f)
			return;
		fxBloodBuildup -= Time.deltaTime * 0.05f;
		currentWeapon.SetBloodAmount(fxBloodBuildup);
	}

	/// <summary>
	/// Guarded index-based equip. It refuses while the current weapon reports `weaponIsLocked` or
	/// the power fist is out.
	/// </summary>
	public void EquipFromIndex(int index)
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		if (currentWeapon && currentWeapon.weaponIsLocked)
			return;
		if (currentWeaponType == Inventory.WeaponType.PowerFist)
			return;
		EquipFromIndexForced(index);
	}

	/// <summary>
	/// Sets the type to PowerFist after hiding the others. While that type is held, the equip and
	/// cycle methods return early.
	/// </summary>
	public void EquipPowerFist()
	{
		HideAllWeapons();
		currentWeaponType = Inventory.WeaponType.PowerFist;
		specialPowerFist.SetActive(true);
		currentWeapon = specialPowerFist.GetComponent<HudWeapon>();
	}

	/// <summary>
	/// Calls PutAway on each active model. Ion is the only one switched off directly, and only when
	/// assigned.
	/// </summary>
	public void HideAllWeapons()
	{
		if (magnums.activeSelf)
		{
			magnums.GetComponent<HudWeapon>().PutAway();
		}
		if (waster.activeSelf)
		{
			waster.GetComponent<HudWeapon>().PutAway();
		}
		if (reaper.activeSelf)
		{
			reaper.GetComponent<HudWeapon>().PutAway();
		}
		if (decimator.activeSelf)
		{
			decimator.GetComponent<HudWeapon>().PutAway();
		}
		if (boomer.activeSelf)
		{
			boomer.GetComponent<HudWeapon>().PutAway();
		}
		if (telefragger.activeSelf)
		{
			telefragger.GetComponent<HudWeapon>().PutAway();
		}
		if (launcher.activeSelf)
		{
			launcher.GetComponent<HudWeapon>().PutAway();
		}
		if (nailer.activeSelf)
		{
			nailer.GetComponent<HudWeapon>().PutAway();
		}
		if (uzis.activeSelf)
		{
			uzis.GetComponent<HudWeapon>().PutAway();
			
		}
		if(microMissileLauncher.activeSelf)
		{
			microMissileLauncher.GetComponent<HudWeapon>().PutAway();
		}
		if (grappleHook.activeSelf)
		{
			grappleHook.GetComponent<HudWeapon>().PutAway();
		}
		if (specialDrone.activeSelf)
		{
			specialDrone.GetComponent<HudWeapon>().PutAway();
		}
		if (specialPowerFist.activeSelf)
		{
			specialPowerFist.GetComponent<HudWeapon>().PutAway();
		}
		if (ion)
		{
			ion.SetActive(false);
		}
	}

	public void EquipFromIndexForced(int index)
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		// The outgoing weapon is unequipped and gets the current blood level before the switch.
		if (currentWeapon != null)
		{
			currentWeapon.Unequip();
		}
		// Resets the camera zoom target so a zoom from the previous weapon does not carry over.
		PlayerController.main.zoomTarget = 0f;
		// Only indices 1 to 49 are remembered here. Index 0 and out-of-range values leave
		// `lastIndex` alone, though EquipWeaponForced below overwrites it again.
		if (index != 0 && index < 50)
		{
			lastIndex = index;
		}
		if (currentWeapon)
		{
			currentWeapon.SetBloodAmount(fxBloodBuildup);
		}
		// Indices outside 0 to 9 map to None, which hides every model.
		EquipWeaponForced(GetWeaponTypeFromInt(index));
	}

	public void EquipLastForced()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		if (currentWeaponType == Inventory.WeaponType.MicroMissileLauncher)
			return;
		// Logs the slot it is about to re-equip.
		Debug.Log("Forced Equip: " + lastIndex.ToString());
		if (lastIndex == -1)
		{
			lastIndex = 0;
		}
		EquipFromIndexForced(lastIndex);
	}

	/// <summary>
	/// Cycles forward through slots 0 to 9, wrapping after 9, and equips the first unlocked one.
	/// Example: holding Boomer (3) with Reaper locked and Launcher unlocked, it checks 4, skips it,
	/// and equips Launcher (5). From Ion (9) the index becomes 10 and wraps to Magnums (0).
	/// </summary>
	public void EquipNextWeapon()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		if (currentWeapon.weaponIsLocked || PlayerController.main.gamePaused || currentWeaponType == Inventory.WeaponType.PowerFist)
			return;
		// A non-slot type such as GrappleHook gives -1, so the search starts at slot 0.
		int index = GetIntFromWeaponType(currentWeaponType);
		index++;
		while (true)
		{
			if (index > 9)
			{
				index = 0;
			}
			if (index == 0 && PlayerController.main.inventory.weaponUnlocked_Magnums)
			{
				EquipWeapon(Inventory.WeaponType.Magnums);
				break;
			}
			if (index == 1 && PlayerController.main.inventory.weaponUnlocked_Uzis)
			{
				EquipWeapon(Inventory.WeaponType.Uzis);
				break;
			}
			if (index == 2 && PlayerController.main.inventory.weaponUnlocked_Waster)
			{
				EquipWeapon(Inventory.WeaponType.Waster);
				break;
			}
			if (index == 3 && PlayerController.main.inventory.weaponUnlocked_Boomer)
			{
				EquipWeapon(Inventory.WeaponType.Boomer);
				break;
			}
			if (index == 4 && PlayerController.main.inventory.weaponUnlocked_Reaper)
			{
				EquipWeapon(Inventory.WeaponType.Reaper);
				break;
			}
			if (index == 5 && PlayerController.main.inventory.weaponUnlocked_Launcher)
			{
				EquipWeapon(Inventory.WeaponType.Launcher);
				break;
			}
			if (index == 6 && PlayerController.main.inventory.weaponUnlocked_Nailgun)
			{
				EquipWeapon(Inventory.WeaponType.Nailgun);
				break;
			}
			if (index == 7 && PlayerController.main.inventory.weaponUnlocked_Telefragger)
			{
				EquipWeapon(Inventory.WeaponType.Telefragger);
				break;
			}
			if (index == 8 && PlayerController.main.inventory.weaponUnlocked_Decimator)
			{
				EquipWeapon(Inventory.WeaponType.Decimator);
				break;
			}
			if (index == 9 && PlayerController.main.inventory.weaponUnlocked_Ion)
			{
				EquipWeapon(Inventory.WeaponType.Ion);
				break;
			}
			// Stops once the search comes back round to the held weapon's slot, which happens when
			// no other slot is unlocked.
			if (GetWeaponTypeFromInt(index) == currentWeaponType)
			{
				break;
			}
			index++;
		}
	}

	/// <summary>
	/// Mirror of EquipNextWeapon that walks downward and wraps from below 0 to slot 9. Example:
	/// from Magnums (0) the index becomes -1, wraps to 9, and Ion is equipped if it is unlocked.
	/// </summary>
	public void EquipPreviousWeapon()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		if (currentWeapon.weaponIsLocked || PlayerController.main.gamePaused || currentWeaponType == Inventory.WeaponType.PowerFist)
			return;
		int index = GetIntFromWeaponType(currentWeaponType);
		index--;
		while (true)
		{
			if (index < 0)
			{
				index = 9;
			}
			if (index == 0 && PlayerController.main.inventory.weaponUnlocked_Magnums)
			{
				EquipWeapon(Inventory.WeaponType.Magnums);
				break;
			}
			if (index == 1 && PlayerController.main.inventory.weaponUnlocked_Uzis)
			{
				EquipWeapon(Inventory.WeaponType.Uzis);
				break;
			}
			if (index == 2 && PlayerController.main.inventory.weaponUnlocked_Waster)
			{
				EquipWeapon(Inventory.WeaponType.Waster);
				break;
			}
			if (index == 3 && PlayerController.main.inventory.weaponUnlocked_Boomer)
			{
				EquipWeapon(Inventory.WeaponType.Boomer);
				break;
			}
			if (index == 4 && PlayerController.main.inventory.weaponUnlocked_Reaper)
			{
				EquipWeapon(Inventory.WeaponType.Reaper);
				break;
			}
			if (index == 5 && PlayerController.main.inventory.weaponUnlocked_Launcher)
			{
				EquipWeapon(Inventory.WeaponType.Launcher);
				break;
			}
			if (index == 6 && PlayerController.main.inventory.weaponUnlocked_Nailgun)
			{
				EquipWeapon(Inventory.WeaponType.Nailgun);
				break;
			}
			if (index == 7 && PlayerController.main.inventory.weaponUnlocked_Telefragger)
			{
				EquipWeapon(Inventory.WeaponType.Telefragger);
				break;
			}
			if (index == 8 && PlayerController.main.inventory.weaponUnlocked_Decimator)
			{
				EquipWeapon(Inventory.WeaponType.Decimator);
				break;
			}
			if (index == 9 && PlayerController.main.inventory.weaponUnlocked_Ion)
			{
				EquipWeapon(Inventory.WeaponType.Ion);
				break;
			}
			if (GetWeaponTypeFromInt(index) == currentWeaponType)
			{
				break;
			}
			index--;
		}
	}

	/// <summary>
	/// Slot numbering shared by the cycling, index-equip and `lastIndex` code. It is the inverse of
	/// GetWeaponTypeFromInt for 0 to 9 and gives -1 for any other type.
	/// </summary>
	public int GetIntFromWeaponType(Inventory.WeaponType type)
	{
		switch (type)
		{
			case Inventory.WeaponType.Magnums:
				return 0;
			case Inventory.WeaponType.Uzis:
				return 1;
			case Inventory.WeaponType.Waster:
				return 2;
			case Inventory.WeaponType.Boomer:
				return 3;
			case Inventory.WeaponType.Reaper:
				return 4;
			case Inventory.WeaponType.Launcher:
				return 5;
			case Inventory.WeaponType.Nailgun:
				return 6;
			case Inventory.WeaponType.Telefragger:
				return 7;
			case Inventory.WeaponType.Decimator:
				return 8;
			case Inventory.WeaponType.Ion:
				return 9;
			default:
				return -1;
		}
	}

	/// <summary>
	/// Gives None for any value outside 0 to 9, including -1.
	/// </summary>
	public Inventory.WeaponType GetWeaponTypeFromInt(int i)
	{
		switch (i)
		{
			case 0:
				return Inventory.WeaponType.Magnums;
			case 1:
				return Inventory.WeaponType.Uzis;
			case 2:
				return Inventory.WeaponType.Waster;
			case 3:
				return Inventory.WeaponType.Boomer;
			case 4:
				return Inventory.WeaponType.Reaper;
			case 5:
				return Inventory.WeaponType.Launcher;
			case 6:
				return Inventory.WeaponType.Nailgun;
			case 7:
				return Inventory.WeaponType.Telefragger;
			case 8:
				return Inventory.WeaponType.Decimator;
			case 9:
				return Inventory.WeaponType.Ion;
			default:
				return Inventory.WeaponType.None;
		}
	}

	/// <summary>
	/// Advances each active tracer along its local forward axis at 190 units per second until its
	/// travel time runs out, then deactivates it. `end` is not used here; direction comes only from
	/// the rotation FireTracer set.
	/// </summary>
	public void UpdateTracers()
	{
		for (int i = 0; i < tracersBullets.Length; i++)
		{
			if (tracersBullets[i].currentTravelTime < tracersBullets[i].travelTime)
			{
				tracersBullets[i].trans.Translate(Vector3.forward * 190f * Time.deltaTime, Space.Self);
				tracersBullets[i].currentTravelTime += Time.deltaTime;
			}
			else if (tracersBullets[i].trans.gameObject.activeSelf)
			{
				tracersBullets[i].trans.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reuses the first finished tracer in the pool. If every tracer is still travelling, the shot
	/// gets no tracer. Shots longer than 500 units are also dropped. The `type` and `rot`
	/// parameters are not read.
	/// </summary>
	public void FireTracer(int type, Vector3 start, Vector3 end, float travelTime, Vector3 rot)
	{
		if (Mathf.Abs((start - end).magnitude) > 500f)
			return;
		for (int i = 0; i < tracersBullets.Length; i++)
		{
			if (tracersBullets[i].currentTravelTime >= tracersBullets[i].travelTime)
			{
				tracersBullets[i].currentTravelTime = 0f;
				tracersBullets[i].travelTime = travelTime;
				tracersBullets[i].start = start;
				tracersBullets[i].end = end;		
				tracersBullets[i].trans.position = start;
				// The trail is cleared before moving, so the reused tracer draws no streak from
				// its old position to the new start.
				tracersBullets[i].trans.GetComponent<TrailRenderer>().Clear();		
				tracersBullets[i].trans.GetComponent<TrailRenderer>().time = UnityEngine.Random.Range(0.15f, 0.25f);
				tracersBullets[i].trans.gameObject.SetActive(true);
				Quaternion rotation = Quaternion.LookRotation(end - start, Vector3.up);
				tracersBullets[i].trans.rotation = rotation;
				break;
			}
		}
	}

	/// <summary>
	/// Bypasses the equip guards and HideAllWeapons. It turns the power fist off directly rather
	/// than through PutAway, which lets code leave the power-fist state.
	/// </summary>
	public void ForceEquipMagnums()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		magnums.SetActive(true);
		currentWeaponType = Inventory.WeaponType.Magnums;
		currentWeapon = magnums.GetComponent<HudWeapon>();
		specialPowerFist.SetActive(false);
	}

	/// <summary>
	/// Adds 0.2 per call only while the level is at most 0.75. From zero it goes 0.2, 0.4, 0.6, 0.8
	/// and then stops, and it can never exceed 0.95.
	/// </summary>
	public void AddBloodBuildup()
	{
		if (fxBloodBuildup > 0.75f)
			return;
		fxBloodBuildup += 0.2f;
		currentWeapon.SetBloodAmount(fxBloodBuildup);
	}

	public void ResetBloodBuildup()
	{
		fxBloodBuildup = 0f;
		currentWeapon.SetBloodAmount(fxBloodBuildup);
	}
	
	/// <summary>
	/// Limits the error sound to one play per 0.5 seconds.
	/// </summary>
	public void PlayCooldownErrorSound()
	{
		if (errorSoundCooldown > 0f)
			return;
		errorSoundCooldown = 0.5f;
		UiController.main.audioSource.PlayOneShot(cooldownNotCompleteErrorSound);
	}

	/// <summary>
	/// Time.deltaTime here is the fixed timestep. The Gunslinger check freezes every countdown
	/// below.
	/// </summary>
	private void FixedUpdate()
	{
		if (UserPersistentData.upd.TechChip_IsActive(TechChip.TechChips.Gunslinger))
			return;
		
		if (errorSoundCooldown > 0f)
		{
			errorSoundCooldown -= Time.deltaTime;
		}
		// While a cooldown is running, its flag is held true. On the first step at or below zero,
		// the flag is cleared and the ready sound plays once, but only if that weapon is not the
		// one held and the setting allows it.
		if (altFireCooldown_Waster > 0f)
		{
			cooldownCompleteSound_Play_Waster = true;
			altFireCooldown_Waster -= Time.deltaTime;
		}
		else
		{
			if (cooldownCompleteSound_Play_Waster)
			{
				cooldownCompleteSound_Play_Waster = false;
				if (currentWeaponType != Inventory.WeaponType.Waster && GameSettings.main.GetPlayAltfireCooldownSounds())
				{
					UiController.main.audioSource.PlayOneShot(cooldownCompleteSound_Waster);
				}
			}
		}
		if (altFireCooldown_Magnums > 0f)
		{
			cooldownCompleteSound_Play_Magnums = true;
			altFireCooldown_Magnums -= Time.deltaTime;
		}
		else
		{
			if (cooldownCompleteSound_Play_Magnums)
			{
				cooldownCompleteSound_Play_Magnums = false;
				if (currentWeaponType != Inventory.WeaponType.Magnums && GameSettings.main.GetPlayAltfireCooldownSounds())
				{
					UiController.main.audioSource.PlayOneShot(cooldownCompleteSound_Magnums);
				}
			}
		}
		if (altFireCooldown_Boomer > 0f)
		{
			cooldownCompleteSound_Play_Boomer = true;
			altFireCooldown_Boomer -= Time.deltaTime;
			return;
		}
		if (cooldownCompleteSound_Play_Boomer)
		{
			cooldownCompleteSound_Play_Boomer = false;
			if (currentWeaponType != Inventory.WeaponType.Boomer && GameSettings.main.GetPlayAltfireCooldownSounds())
			{
				UiController.main.audioSource.PlayOneShot(cooldownCompleteSound_Boomer);
			}
		}
	}
	
	[System.Serializable]
	public class TracerBullet
	{
		public Transform trans;
		public Vector3 start;
		public Vector3 end;
		public float travelTime;
		public float currentTravelTime;
	}
}
