/*
 * Combines a hitscan shotgun with a grenade launcher that is loaded by holding alt-fire. While
 * grenadeLoaded is set, a shot costs 5 ammo and fires two grenades side by side. It also narrows
 * spread to 30%, scales tracer damage to 30% and sets a 2.1s cooldown, which is written into the
 * shared altFireCooldown_Boomer. Releasing alt-fire either fires the grenade, depending on a game
 * setting, or unloads it. PutAway, CleanWeapon, PostOnEnable and a failed shot all clear the
 * loaded state.
 */
using System.Collections;
using UnityEngine;

public class HudWeaponSsg : HudWeaponTracer
{
	public GameObject grenadeSight;
	public AudioClip loadGrenadeSound;
	public AudioClip[] fireGrenadeSound;
	public AudioClip soundGotoLauncher;
	public AudioClip soundGotoBase;
	public AudioClip[] reloadSounds;
	[HideInInspector]
	public bool grenadeLoaded;

	public override void AltFireHeld()
	{
		// Loading is refused while the shotgun cooldown runs. Only the shared Boomer cooldown
		// plays an error sound.
		if (currentFireCooldown > 0f)
		{
			return;
		}
		if (PlayerController.main.weaponManager.altFireCooldown_Boomer > 0f)
		{
			PlayerController.main.weaponManager.PlayCooldownErrorSound();
			return;
		}
		base.AltFireHeld();
        PlayerController.main.zoomTarget = -20f;
		anim.SetBool("HasGrenade", value: true);
		// The sight and launcher sound trigger only on the unloaded-to-loaded transition, not on
		// every held frame.
		if (!grenadeLoaded)
		{
			grenadeSight.SetActive(true);
			audioSource.PlayOneShot(soundGotoLauncher);
		}
		grenadeLoaded = true;
	}

	public override void PutAway()
	{
		base.PutAway();
		PlayerController.main.zoomTarget = 0f;
		anim.SetBool("HasGrenade", value: false);
		grenadeSight.SetActive(false);
	}

	public override void AltFireReleased()
	{
		base.AltFireReleased();
		// Firing on release needs the setting enabled, a loaded grenade and 5 ammo. If any of
		// these fails, the grenade is unloaded instead.
		if (GameSettings.main.GetBoomerReleaseGrenadeFire() && grenadeLoaded && PlayerController.main.inventory.ConsumeAmmo(useAmmo, 5))
		{
			SetCooldown();
			PlayerController.main.zoomTarget = 0f;
			WeaponFireFeedback();
			FireWeapon();
			AnimateFireWeapon();
			DropCasing();
		}
		else
		{
			PlayerController.main.zoomTarget = 0f;
			anim.SetBool("HasGrenade", value: false);
			if (grenadeLoaded)
			{
				grenadeSight.SetActive(false);
				audioSource.PlayOneShot(soundGotoBase);
			}
			grenadeLoaded = false;
		}
	}

	public override void PlayFireSound()
	{
		if (grenadeLoaded)
		{
			audioSource.PlayOneShot(fireGrenadeSound[Random.Range(0, fireGrenadeSound.Length)]);
		}
		else
		{
			// A normal shell shot plays its reload sound 0.15s after the shot sound.
			StartCoroutine(DelayedReloadSound());
			base.PlayFireSound();
		}
	}

	private IEnumerator DelayedReloadSound()
	{
		yield return new WaitForSeconds(0.15f);
		audioSource.PlayOneShot(reloadSounds[Random.Range(0, reloadSounds.Length)]);
	}

	public override void PostOnEnable()
	{
		base.PostOnEnable();
		grenadeLoaded = false;
	}

	public override void FireWeapon()
	{
		if (grenadeLoaded)
		{
			// The flag clears before firing. The cooldown was already taken from the loaded state,
			// because SetCooldown runs before FireWeapon.
			grenadeLoaded = false;
			anim.SetBool("HasGrenade", value: false);
			StartCoroutine(FireGrenades());
			grenadeSight.SetActive(false);
		}
		else
		{
			base.FireWeapon();
		}
	}

	private IEnumerator FireGrenades()
	{
		// Two grenades spawn 0.2 units right and left of the muzzle along the camera, the second
		// 0.02s after the first.
		ProjectileGrenade p = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileSsgGrenade, fxMuzzleFlash[0].transform.position + PlayerController.main.cameraTransform.right * 0.2f, PlayerController.main.cameraTransform.rotation).GetComponent<ProjectileGrenade>();
		p.sender = PlayerController.main.transform;
		yield return new WaitForSeconds(0.02f);
		ProjectileGrenade p2 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileSsgGrenade, fxMuzzleFlash[0].transform.position - PlayerController.main.cameraTransform.right * 0.2f, PlayerController.main.cameraTransform.rotation).GetComponent<ProjectileGrenade>();
		p2.sender = PlayerController.main.transform;
	}

	public override float GetFireCooldown()
	{
		if (grenadeLoaded)
		{
			// As a side effect, this starts the shared Boomer alt cooldown, which blocks
			// AltFireHeld until it expires.
			PlayerController.main.weaponManager.altFireCooldown_Boomer = 2.1f;
			return 2.1f;
		}
		return base.GetFireCooldown();
	}

	private void LoadGrenade()
	{
		audioSource.PlayOneShot(loadGrenadeSound);
		anim.SetTrigger("LoadGrenade");
		anim.SetBool("HasGrenade", value: true);
		grenadeLoaded = true;
	}

	public override void CleanWeapon()
	{
		base.CleanWeapon();
		grenadeLoaded = false;
		PlayerController.main.zoomTarget = 0f;
	}

	public override void SpawnWallHit(RaycastHit hit)
	{
		base.SpawnWallHit(hit);
	}

	public override void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
	{
		base.SpawnBloodHit(hit, getEnemy);
	}

	public override Vector3 GetSpread()
	{
		if (grenadeLoaded)
		{
			return base.GetSpread() * 0.3f;
		}
		return base.GetSpread();
	}

	public override int GetTracerDamage()
	{
		if (grenadeLoaded)
		{
			// Example: a base damage of 12 gives 3.6, which rounds to 4.
			return Mathf.RoundToInt((float)base.GetTracerDamage() * 0.3f);
		}
		return base.GetTracerDamage();
	}

	public override void CheckFireWeapon()
	{
		// A loaded grenade costs 5 ammo. Otherwise the usual per-shot amount is used.
		if ((grenadeLoaded && PlayerController.main.inventory.ConsumeAmmo(useAmmo, 5)) || (!grenadeLoaded && PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse)))
		{
			SetCooldown();
			PlayerController.main.zoomTarget = 0f;
			WeaponFireFeedback();
			FireWeapon();
			AnimateFireWeapon();
			DropCasing();
		}
		else
		{
			// A failed grenade shot unloads the launcher and restores the zoom before the normal
			// failure handling.
			if (grenadeLoaded)
			{
				PlayerController.main.zoomTarget = 0f;
				grenadeLoaded = false;
				grenadeSight.SetActive(false);
				anim.SetBool("HasGrenade", value: false);
			}
			CheckFireWeaponFailure();
			// Overrides whatever cooldown the failure handling set, so retries after a failed shot
			// wait 0.6s.
			currentFireCooldown = 0.6f;
		}
	}
}
