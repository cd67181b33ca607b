/*
 * Drives a weapon with two modes that share one trigger. In the default mode each shot starts a
 * coroutine that fires up to three projectiles 0.1s apart, and each round draws ammo separately.
 * Holding alt-fire sets trackerMode, which zooms the view, swaps the mode display and makes each
 * shot a single tracker projectile on a fixed 0.12s cooldown. AddBoreTarget collects enemies and
 * mirrors their count to the animator, and HeadPop resets it. FireTracer is a separate hitscan
 * path: it raycasts from the camera, sends damage by tag and flashes a tracer line for one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudWeaponRaptor : HudWeapon
{
	public Light fxMuzzleLight;
	public LineRenderer fxTracer;
	public ParticleSystem fxMuzzleFlash;
	public AudioClip[] altFireSounds;

	public AudioClip altFireEnd;
	public AudioClip altFireOpen;
	public AudioClip altFireClose;
	/// <summary>
	/// Reset to 0.12 by every FireWeapon and counted down in FixedUpdatePost; the IsFiring
	/// animation stays on until it runs out.
	/// </summary>
	private float firePressCooldown;
	public GameObject modeDisplayBore;
	public GameObject modeDisplayBullet;
	[HideInInspector]
	public bool trackerMode;
	public AudioClip fireSoundTail;

	public override void CheckFireWeapon()
	{
		// The cooldown is set before the ammo check, so a dry trigger pull is rate-limited the
		// same way as a real shot.
		SetCooldown();
		if (PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
		{
			// fireHeld makes PrimaryFireStart run once per continuous hold, not once per shot.
			if (!fireHeld)
			{
				fireHeld = true;
				PrimaryFireStart();
			}
			FireWeapon();
			AnimateFireWeapon();
		}
		else
		{
			// When ammo runs out mid-hold, the fire-stop tail sound plays and fireHeld clears, so
			// the next successful shot starts a new hold.
			if (fireHeld)
			{
				PrimaryFireStop();
				fireHeld = false;
			}
			audioSource.PlayOneShot(fireDrySounds[Random.Range(0, fireDrySounds.Length)]);
		}
	}

	public override void FixedUpdatePost()
	{
		firePressCooldown -= Time.deltaTime;
		if (firePressCooldown <= 0f)
		{
			anim.SetBool("IsFiring", value: false);
		}
	}

	public override void FireWeapon()
	{
		if (trackerMode)
		{
			anim.SetTrigger("Fire1");
		}
		else
		{
			anim.SetBool("IsFiring", value: true);
		}
		firePressCooldown = 0.12f;
		if (trackerMode)
		{
			FireTracker();
			return;
		}
		WeaponFireFeedback();
		StartCoroutine(BurstFire());
	}

	public List<AiController> boreTargets = new List<AiController>();

	/// <summary>
	/// CheckFireWeapon has already paid for the first round. Rounds two and three each call
	/// ConsumeAmmo on their own. With one unit left after the first round, the second round fires
	/// and the third is skipped.
	/// </summary>
	IEnumerator BurstFire()
	{
		fxMuzzleFlash.Play();
		Projectile comp1 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileRaptor, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
		comp1.sender = PlayerController.main.transform;
		DropCasing();
		yield return new WaitForSeconds(0.1f);
		if (PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse)) {
			fxMuzzleFlash.Play();
			Projectile comp2 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileRaptor, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
			comp2.sender = PlayerController.main.transform;
			DropCasing();
			yield return new WaitForSeconds(0.1f);
		}
		if (PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
		{
			fxMuzzleFlash.Play();
			Projectile comp3 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileRaptor, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
			comp3.sender = PlayerController.main.transform;
			DropCasing();
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// true shows the bore display and plays the open sound. false restores the bullet display and
	/// plays the close sound.
	/// </summary>
	void SetAltOpen(bool setTo)
	{
		audioSource.PlayOneShot(setTo ? altFireOpen : altFireClose);
		modeDisplayBullet.SetActive(!setTo);
		modeDisplayBore.SetActive(setTo);
	}

	public override void AltFireHeld()
	{
		PlayerController.main.zoomTarget = -10f;
		// Checked before trackerMode is set, so the open sound and display swap happen only on the
		// first held frame.
		if (!trackerMode)
		{
			SetAltOpen(true);
		}
		trackerMode = true;
		anim.SetBool("AltFire", value: true);
		base.AltFireHeld();
	}

	public override void AltFireReleased()
	{
		PlayerController.main.zoomTarget = 0f;
		// altFireEnd plays only if targets were collected while tracker mode was on. The list
		// itself is not cleared here.
		if ((boreTargets.Count > 0) && trackerMode)
		{
			audioSource.PlayOneShot(altFireEnd);
		}
		if (trackerMode)
		{
			SetAltOpen(false);
		}
		trackerMode = false;
		anim.SetBool("AltFire", value: false);
		base.AltFireReleased();
	}

	public void AddBoreTarget(AiController cont)
	{
		boreTargets.Add(cont);
		anim.SetInteger("BoreTargets", boreTargets.Count);
	}

	public void HeadPop()
	{
		foreach (AiController boreTarget in boreTargets)
		{
		}
		anim.SetInteger("BoreTargets", 0);
		boreTargets.Clear();
	}

	public override void SetCooldown()
	{
		// Example: tracker mode gives 0.12s, which Fury halves to 0.06s. Otherwise fireCooldown is
		// used and also halved under Fury.
		currentFireCooldown = (trackerMode ? 0.12f : fireCooldown);
		currentFireCooldown = (!PlayerController.main.playerPowerupComponent.powerupFury ? currentFireCooldown : (currentFireCooldown / 2f));

	}

	/// <summary>
	/// Fires one round exactly as a single step of BurstFire does, without checking ammo.
	/// </summary>
	public virtual void FireProjetile()
	{
		fxMuzzleFlash.Play();
		Projectile comp = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileRaptor, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
		comp.sender = PlayerController.main.transform;
		DropCasing();
	}

	public override void PlayFireSound()
	{
		if (trackerMode)
		{
			audioSource.PlayOneShot(altFireSounds[Random.Range(0, altFireSounds.Length)]);
		}
		else
		{
			base.PlayFireSound();
		}
	}

	public void FireTracker()
	{
		fxMuzzleFlash.Play();
		Projectile comp = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileRaptorTracker, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
		comp.sender = PlayerController.main.transform;
		DropCasing();
		WeaponFireFeedback();
	}

	/// <summary>
	/// Each axis is uniform in [-0.015, 0.015]. Added to the unit forward vector, this tilts the
	/// ray by roughly up to 0.015 radians per axis.
	/// </summary>
	public virtual Vector3 GetSpread()
	{
		float spread = 0.015f;
		float x = Random.Range(-0f - spread, spread);
		float y = Random.Range(-0f - spread, spread);
		float z = Random.Range(-0f - spread, spread);
		return new Vector3(x, y, z);
	}

	public virtual void SpawnWallHit(RaycastHit hit)
	{
		Transform hitFx = PoolManager.main.Spawn(PoolManager.PoolObject.HitWall, hit.point, Quaternion.identity);
		hitFx.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
	}

	public virtual void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
	{
		Transform hitFx = PoolManager.main.Spawn(getEnemy.vitals.GetHitFxObject(), hit.point, Quaternion.identity);
		hitFx.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
	}

	public override void PrimaryFireStop()
	{
		audioSource.PlayOneShot(fireSoundTail);
		base.PrimaryFireStop();
	}

	public virtual void FireTracer()
	{
		Vector3 muzzlePosition = fxMuzzleFlash.transform.position;
		Vector3 cameraPosition = PlayerController.main.cameraTransform.position;
		Vector3 spread = GetSpread();
		RaycastHit hitInfo = default(RaycastHit);
		// The ray starts at the camera, not the muzzle, so hits land on the crosshair. Only the
		// drawn line starts at the muzzle.
		bool hit = Physics.Raycast(cameraPosition, PlayerController.main.cameraTransform.forward + spread, out hitInfo, 1000f, (int)PlayerController.main.layerMaskTracers);
		Vector3 end = hit ? hitInfo.point : (cameraPosition + PlayerController.main.cameraTransform.forward * 1000f + spread);
		fxTracer.SetPosition(0, fxMuzzleFlash.transform.position);
		fxTracer.SetPosition(1, end);
		// Branch order matters. Interactive and Destructable are checked first, then any other
		// non-Enemy tag gets a wall effect, and only the Enemy tag takes 10 damage.
		if (hit && hitInfo.transform.tag == "Interactive")
		{
			if (hitInfo.transform.GetComponent<TriggerGenericSwitch>())
			{
				hitInfo.transform.GetComponent<TriggerGenericSwitch>().ActivateFromDamage();
			}
		}
		else if (hit && hitInfo.transform.tag == "Destructable")
		{
			hitInfo.transform.GetComponent<Destructable>().TakeDamage(5, PlayerController.main.transform);
		}
		else if (hit && hitInfo.transform.tag != "Enemy")
		{
			SpawnWallHit(hitInfo);
		}
		else if (hit && hitInfo.transform.tag == "Enemy")
		{
			AiController getEnemy = hitInfo.transform.GetComponent<AiController>();
			getEnemy.vitals.TakeDamage(10, PlayerController.main.transform, hitInfo.point);
			SpawnBloodHit(hitInfo, getEnemy);
		}
		StartCoroutine(ToggleTracerFx());
	}

	/// <summary>
	/// Waits one frame, shows the tracer line and muzzle light for exactly one frame, then hides
	/// them.
	/// </summary>
	public IEnumerator ToggleTracerFx()
	{
		yield return null;
		fxTracer.enabled = true;
		fxMuzzleLight.enabled = true;
		yield return null;
		fxTracer.enabled = false;
		fxMuzzleLight.enabled = false;
	}
}
