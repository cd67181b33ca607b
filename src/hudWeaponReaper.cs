/*
 * Runs a rotary gun that must spool before it fires, and can switch into a flamethrower mode. Each
 * fire attempt adds to spoolAmount and PreUpdate drains it every frame. Spool drives barrel spin,
 * feed-belt scrolling and eject volume, and shots are allowed only above 0.95. Flame mode skips
 * the spool check. repeatedFireCount rises with each shot, which moves the animator into faster
 * fire states and shortens the cooldown through GetFireCooldown. PrimaryFireStop resets it.
 */
using UnityEngine;

public class HudWeaponReaper : HudWeaponTracer
{
	/// <summary>
	/// Shot counts that must be exceeded to reach FireState 1 and 2. For example, 45 continuous
	/// shots gives state 1.
	/// </summary>
	private int repeatFirePhaseThreshold2 = 30;
	private int repeatFirePhaseThreshold3 = 60;
	private float spoolAmount;
	private float bulletFeed;
	public TextMesh ammoDisplay;
	public AudioSource soundEject;
	public AudioSource soundBarrel;
	private bool spoolingPods;
	private int ammoSpooled;
	public ParticleSystem spoolCooldown;

	public AudioSource alarmSoundSource;

	public AudioSource podSpoolSource;

	public AudioClip[] microMissileFireSound;
	private bool fireAltLeftSide;
	private float altFireCooldown;
	[HideInInspector]
	public bool flameMode;
	public AudioClip soundBarrelRelease;
	private bool altFireHeld;
	private float noAmmoLayerBlend;
	public Transform[] barrels;
	public MeshRenderer[] bulletFeeds;
	public SkinnedMeshRenderer[] skinnedBulletFeeds;
	private bool lastFlashLeft = false;
	public GameObject flameFxMesh;
	public ParticleSystem flameFx;
	public AudioSource flamethrowerSource;
	public AudioClip soundFlameStart;
	public AudioClip soundFlameEnd;
	public AudioClip transformFlameOnSound;
	public AudioClip transformFlameOffSound;
	public AudioClip soundBarrelSpinStart;
	public AudioClip soundBarrelSpinLoop;
	public AudioClip soundBarrelSpinEnd;
	private int repeatedFireCount;
	public AudioClip soundMinigunEnd;
    public AudioClip fireSoundPhase2;
    public AudioClip fireSoundPhase3;
    public AudioClip fireSoundUpgrade;
    public AudioClip firstFireSound;
	private bool playFireSound = true;
	private bool firstSoundPlayed;

	public override void CheckFireWeapon()
	{
		// Flame mode is blocked while the player's head is underwater. The flame mesh is hidden
		// and no ammo or cooldown is used.
		if (flameMode && PlayerController.main.playerLookComponent.headUnderwater)
		{
			if (flameFxMesh.activeSelf)
			{
				flameFxMesh.SetActive(false);
			}
			return;
		}
		int fireState = 0;
		if (repeatedFireCount > repeatFirePhaseThreshold3)
		{
			fireState = 2;
		}
		else if (repeatedFireCount > repeatFirePhaseThreshold2)
		{
			fireState = 1;
		}
		anim.SetInteger("FireState", fireState);
		if (spoolAmount > 0.95f || flameMode)
		{
			// Each attempt adds 3×deltaTime while PreUpdate removes deltaTime per frame, so spool
			// only builds while firing is being attempted.
			spoolAmount = Mathf.Clamp(spoolAmount + 3f * Time.deltaTime, 0f, 1f);
			SetCooldown();
			// AmmoType.NotSet fires without consuming anything.
			if (useAmmo == Inventory.AmmoType.NotSet || PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
			{
				if (!fireHeld)
				{
					fireHeld = true;
					PrimaryFireStart();
				}
				WeaponFireFeedback();
				FireWeapon();
				repeatedFireCount++;
				AnimateFireWeapon();
				anim.SetBool("Firing", value: true);
				if (fireCasingSounds.Length != 0 && !flameMode)
				{
					DropCasing();
				}
			}
			else
			{
				CheckFireWeaponFailure();
				if (fireHeld)
				{
					PrimaryFireStop();
				}
			}
		}
		else
		{
			spoolAmount = Mathf.Clamp(spoolAmount + 3f * Time.deltaTime, 0f, 1f);
		}
	}

	/// <summary>
	/// Fury doubles the pitch of the flamethrower loop.
	/// </summary>
	public override void FixedUpdatePost()
	{
		flamethrowerSource.pitch = ((!PlayerController.main.playerPowerupComponent.powerupFury) ? 1 : 2);
	}

	/// <summary>
	/// An empty override, so holding alt-fire does nothing for this weapon. The mode change happens
	/// in AltFire instead.
	/// </summary>
	public override void AltFireHeld()
	{
	}

	public override void AltFire()
	{
		if (HasAmmo())
		{
			// The mode switches only while HasAmmo is true. Each call toggles between bullets and
			// flame, with a matching sound.
			flameMode = !flameMode;
			anim.SetBool("FlameMode", flameMode);
			if (flameMode)
			{
				audioSource.PlayOneShot(transformFlameOnSound);
			}
			else
			{
				audioSource.PlayOneShot(transformFlameOffSound);
			}
		}
	}

	public override void AltFireReleased()
	{
	}

	/// <summary>
	/// Every re-enable hides the flame, clears the barrel loop clip and returns to bullet mode. A
	/// locked weapon is forced through its reclip animation.
	/// </summary>
	public override void PostOnEnable()
	{
		flameFxMesh.SetActive(false);
		soundBarrel.clip = null;
		base.PostOnEnable();
		flameMode = false;
		if (weaponIsLocked)
		{
			anim.SetTrigger("ForceReclip");
			weaponIsLocked = true;
		}
	}

	/// <summary>
	/// Stops the alarm and pod-spool sounds, locks the weapon and zeroes spool and loop volumes. It
	/// then calls the base alt-fire release directly, since this class's own override is empty.
	/// </summary>
	private void SpoolRelease()
	{
		if (alarmSoundSource.isPlaying)
		{
			alarmSoundSource.Stop();
		}
		if (podSpoolSource.isPlaying)
		{
			podSpoolSource.Stop();
		}
		SetWeaponLocked(true);
		spoolAmount = 0f;
		soundBarrel.volume = 0f;
		soundEject.volume = 0f;
		audioSource.PlayOneShot(soundBarrelRelease);
		if (spoolCooldown.isPlaying)
		{
			spoolCooldown.Stop();
		}
		spoolingPods = false;
		anim.SetBool("Charge", value: false);
		base.AltFireReleased();
	}

	public override float GetFireCooldown()
	{
		// Eases from fireCooldown (halved under Fury) to 0.1s as shots accumulate. For example,
		// fireCooldown 0.3 at 30 shots gives 0.2. Lerp clamps, so beyond 60 shots the cooldown
		// stays at 0.1.
		return Mathf.Lerp(((!PlayerController.main.playerPowerupComponent.powerupFury) ? fireCooldown : (fireCooldown / 2f)), 0.1f, (float)repeatedFireCount / 60f);
	}

	public override void FixedUpdatePre()
	{
		bool hasAmmo = PlayerController.main.inventory.ammoHeavyBullets > 0;
		foreach (MeshRenderer meshRenderer in bulletFeeds)
		{
			// Renderers are toggled only when their state disagrees with the ammo count, so
			// unchanged ones are not touched each step.
			if ((meshRenderer.enabled && !hasAmmo) || (!meshRenderer.enabled && hasAmmo))
			{
				meshRenderer.enabled = hasAmmo;
			}
		}
		anim.SetBool("HasAmmo", hasAmmo);
		if (anim.GetBool("Firing") && !hasAmmo)
		{
			anim.SetBool("Firing", value: false);
		}
	}

	public override void PreUpdate()
	{
		base.PreUpdate();
		bool hasAmmo = PlayerController.main.inventory.ammoHeavyBullets > 0;
		// Fades animator layer 2 in over a fraction of a second when heavy bullets run out, and
		// back out when they return.
		noAmmoLayerBlend = Mathf.Lerp(noAmmoLayerBlend, hasAmmo ? 0f : 1f, 5f * Time.deltaTime);
		anim.SetLayerWeight(2, noAmmoLayerBlend);
		if (spoolAmount > 0f)
		{
			spoolAmount -= Time.deltaTime;
		}
		else if (spoolAmount != 0f)
		{
			spoolAmount = 0f;
		}
		// The scroll offset only grows, and it grows faster at higher spool. Spool then spins and
		// scrolls the meshes from this value.
		bulletFeed += 2.5f * spoolAmount * Time.deltaTime;
		soundEject.volume = spoolAmount * 0.5f;
		Spool();
	}

	private void Spool()
	{
		for (int i = 0; i < barrels.Length; i++)
		{
			// Barrel 0 turns at +800°/s × spool and every other barrel turns at −800°/s, so the
			// pair counter-rotate.
			barrels[i].Rotate(new Vector3(0f, ((i == 0) ? 800 : (-800)) * spoolAmount, 0f) * Time.deltaTime);
		}
		for (int j = 0; j < bulletFeeds.Length; j++)
		{
			bulletFeeds[j].material.SetFloat("_Scroll", (j == 0) ? bulletFeed : (0f - bulletFeed));
		}
		for (int k = 0; k < skinnedBulletFeeds.Length; k++)
		{
			skinnedBulletFeeds[k].material.SetFloat("_Scroll", (k == 0) ? bulletFeed : (0f - bulletFeed));
		}
	}

	public override void WeaponFireEffects()
	{
		base.WeaponFireEffects();
	}

	public override void UpdateWalkSpeed()
	{
		if (PlayerController.main.playerMoveComponent.control.isGrounded)
		{
			// Speed is normalised by 20 and capped at 1, or at 0 while crouching. It is updated
			// only on the ground, so it holds its last value in the air.
			anim.SetFloat("WalkSpeed", Mathf.Clamp(PlayerController.main.playerMoveComponent.currentVelocity / 20f, 0f, PlayerController.main.playerMoveComponent.isCrouching ? 0f : 1f));
		}
		anim.SetBool("IsMoving", PlayerController.main.playerMoveComponent.isWalking || spoolingPods);
	}

	public override void WeaponFireFeedback()
	{
		base.WeaponFireFeedback();
	}

	public override void FireTracer()
	{
		// Sets the looping spin clip on each shot. PrimaryFireStop clears it again.
		soundBarrel.clip = soundBarrelSpinLoop;
		if (!flameMode)
		{
			base.FireTracer();
		}
		else
		{
			FireFlamethrower();
		}
		StartCoroutine(ToggleTracerFx());
	}

	public override void MuzzleFlash()
	{
		if (!flameMode)
		{
			lastFlashLeft = !lastFlashLeft;
			// Alternates barrels. The first flash after lastFlashLeft starts false goes to index
			// 0.
			fxMuzzleFlash[lastFlashLeft ? 0 : 1].Play(true);
		}
	}

	public override void PrimaryFireStart()
	{
		soundBarrel.PlayOneShot(soundBarrelSpinStart);
		if (flameMode)
		{
			flamethrowerSource.Play();
			flamethrowerSource.PlayOneShot(soundFlameStart);
		}
	}

	public override void PrimaryFireStop()
	{
		soundBarrel.clip = null;
		soundBarrel.Stop();
		soundBarrel.PlayOneShot(soundBarrelSpinEnd);
		anim.SetBool("Firing", value: false);
		// Resetting the count returns the next hold to phase 0 and to the full cooldown.
		repeatedFireCount = 0;
		flamethrowerSource.Stop();
		if (firstSoundPlayed)
		{
			firstSoundPlayed = false;
		}
		if (flameMode)
		{
			// End clips play only while heavy bullets remain, so a stop caused by running dry is
			// silent. Both end clips play on flamethrowerSource.
			if (PlayerController.main.inventory.ammoHeavyBullets > 0)
			{
				flamethrowerSource.PlayOneShot(soundFlameEnd);
			}
			flameFxMesh.SetActive(false);
		}
		else
		{
			if (PlayerController.main.inventory.ammoHeavyBullets > 0)
			{
				flamethrowerSource.PlayOneShot(soundMinigunEnd);
			}
		}
	}

	public override void PlayFireSound()
	{
		// Flame mode adds no shot sounds on top of the flamethrower loop.
		if (flameMode)
		{
			return;
		}
		// The first shot of a hold plays firstFireSound. After that the base sound plays on every
		// other call: call 2 plays, call 3 is silent, call 4 plays.
		if (!firstSoundPlayed)
		{
			firstSoundPlayed = true;
			audioSource.PlayOneShot(firstFireSound);
		}
		else if (playFireSound)
		{
			playFireSound = false;
			base.PlayFireSound();
		}
		else
		{
			playFireSound = true;
		}
	}

	private void FireFlamethrower()
	{
		flameFxMesh.SetActive(true);
		flameFx.Play(true);
		// The flame projectile spawns at the first muzzle, facing along the camera.
		ProjectileFlame flame = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileFlamer, fxMuzzleFlash[0].transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<ProjectileFlame>();
		flame.sender = PlayerController.main.transform;
	}
}
