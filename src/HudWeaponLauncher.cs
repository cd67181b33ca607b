/*
 * Runs a rocket launcher with three modes. Primary fire sends a single rocket, and a tap of the
 * right mouse button under 0.2 s makes the last fired rocket subdivide. Holding alt fire loads up
 * to four rockets, spending ammo for each after the first, and releasing it fires a fanned volley
 * of two or more. A separate scan mode locks up to five enemies by holding the aim on each.
 * FireOnTargets then launches one rocket per locked target. The laser lines are redrawn every
 * fixed step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudWeaponLauncher : HudWeapon
{
	public ParticleSystem fxMuzzleFlash;

	public List<Transform> targets = new List<Transform>();

	public Transform debugSetTarget;

	public AudioClip soundFireMulti;

	public AudioClip soundTargetAquired;

	public AudioClip soundTargetMaxReached;

	public TextMesh trackDisplay;

	public ProjectileLauncherRocket lastFired;

	private float loadTime;

	private int loadedShots;

	private Transform scanningTarget;

	private float scanTime;

	public AudioSource audioScanTargetSource;

	public AudioClip audioScanTargetError;

	public LineRenderer[] laserRenderers;

	private float altFireHoldTime;

	public override void FireWeapon()
	{
		base.FireWeapon();
		fxMuzzleFlash.Play(withChildren: true);
		Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileLauncherRocket, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation);
		transform.GetComponent<ProjectileLauncherRocket>().target = debugSetTarget;
		transform.GetComponent<ProjectileLauncherRocket>().sender = PlayerController.main.transform;
		lastFired = transform.GetComponent<ProjectileLauncherRocket>();
	}

	public void AquireTarget(Transform targ)
	{
		targets.Add(targ);
		// The fifth target plays a distinct sound because ScanForTargets refuses more than five.
		if (targets.Count == 5)
		{
			audioSource.PlayOneShot(soundTargetMaxReached);
		}
		else
		{
			audioSource.PlayOneShot(soundTargetAquired);
		}
		anim.SetInteger("LoadedRockets", targets.Count);
		trackDisplay.text = targets.Count.ToString();
	}

	public override void AltFireHeld()
	{
		// The first call loads one shot for free. After that, one shot is added every 0.3 s of
		// holding while ammo can be consumed, and the cap is reached at 4 because 3 is the last
		// count allowed to grow.
		if (loadedShots <= 3)
		{
			if (loadedShots == 0)
			{
				loadedShots = 1;
			}
			else
			{
				loadTime += Time.deltaTime;
				if (loadTime > 0.3f && PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
				{
					loadedShots++;
					loadTime = 0f;
				}
			}
		}
	}

	private void DetonateFired()
	{
		if (lastFired == null)
		{
			return;
		}
		lastFired.Subdivide();
		lastFired = null;
	}

	/// <summary>
	/// Clears the reference without looking at its argument.
	/// </summary>
	public void ClearLastFired(Transform test)
	{
		lastFired = null;
	}

	public override void AltFireReleased()
	{
		base.AltFireReleased();
		trackDisplay.text = " ";
		if (loadTime > 0f)
		{
			loadTime = 0f;
		}
		// A single loaded shot is not fired on release.
		if (loadedShots >= 2)
		{
			audioSource.PlayOneShot(soundFireMulti);
			StartCoroutine(FireRocketsMulti(loadedShots));
			loadedShots = 0;
			loadTime = 0f;
			anim.SetTrigger("Fire");
		}
	}

	public void FireOnTargets()
	{
		fxMuzzleFlash.Play(withChildren: true);
		audioSource.PlayOneShot(soundFireMulti);
		anim.SetTrigger("Fire");
		StartCoroutine(FireRocketsMulti(targets.Count));
		targets.Clear();
	}

	private IEnumerator FireRocketsMulti(int shots = 0)
	{
		SetCooldown();
		// Shots are yaw offsets in degrees, centred on the aim. For example, 4 shots fan out at
		// -8, -2, 2 and 8. A count outside 2 to 5 keeps the zero-filled array, so every rocket
		// flies straight.
		float[] firePattern = new float[shots];
		if (shots == 2)
		{
			firePattern = new float[2] { -5f, 5f };
		}
		else if (shots == 3)
		{
			firePattern = new float[3] { -5f, 0f, 5f };
		}
		else if (shots == 4)
		{
			firePattern = new float[4] { -8f, -2f, 2f, 8f };
		}
		else if (shots == 5)
		{
			firePattern = new float[5] { -10f, -5f, 0f, 5f, 10f };
		}
		for (int i = 0; i < shots; i++)
		{
			Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileLauncherRocket, fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.rotation);
			transform.GetComponent<ProjectileLauncherRocket>().target = null;
			transform.Rotate(Vector3.up * firePattern[i]);
			yield return new WaitForSeconds(0.03f);
		}
		yield return null;
		anim.SetInteger("LoadedRockets", 0);
		trackDisplay.text = " ";
	}

	public void ScanForTargets()
	{
		if (targets.Count >= 5)
		{
			return;
		}
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.Raycast(fxMuzzleFlash.transform.position, PlayerController.main.cameraTransform.forward, out hitInfo, 1000f) && hitInfo.transform.tag == "Enemy")
		{
			// Moving onto a different enemy restarts the 0.3 s scan timer and plays an error sound
			// if a scan was already in progress.
			if (scanningTarget != hitInfo.transform)
			{
				if (scanningTarget != null)
				{
					audioScanTargetSource.PlayOneShot(audioScanTargetError);
				}
				scanningTarget = hitInfo.transform;
				scanTime = 0f;
				return;
			}
			scanTime += Time.deltaTime;
			audioScanTargetSource.volume = 1f;
			// A target locks only after more than 0.3 s on the same enemy and a successful ammo
			// spend. Clearing scanningTarget afterwards makes the next lock start a fresh scan.
			if (!(scanTime > 0.3f) || !PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
			{
				return;
			}
			audioScanTargetSource.volume = 0f;
			AquireTarget(hitInfo.transform);
			scanTime = 0f;
			scanningTarget = null;
		}
		else if (scanningTarget != null)
		{
			audioScanTargetSource.volume = 0f;
		}
	}

	public void TrackLasers()
	{
		// First collapses every laser to the muzzle, then draws one per target. This needs at
		// least as many renderers as targets, up to 5.
		for (int i = 0; i < laserRenderers.Length; i++)
		{
			laserRenderers[i].SetPosition(0, fxMuzzleFlash.transform.position);
			laserRenderers[i].SetPosition(1, fxMuzzleFlash.transform.position);
		}
		for (int j = 0; j < targets.Count; j++)
		{
			laserRenderers[j].SetPosition(0, fxMuzzleFlash.transform.position - new Vector3(0f, 0.15f, 0f));
			laserRenderers[j].SetPosition(1, targets[j].position + new Vector3(0f, 1f, 0f));
		}
	}

	public override void FixedUpdatePost()
	{
		base.FixedUpdatePost();
		TrackLasers();
	}

	public override void PreUpdate()
	{
		base.PreUpdate();
		if (Input.GetMouseButton(1))
		{
			altFireHoldTime += Time.deltaTime;
			return;
		}
		// Only a short tap counts. A hold of 0.2 s or longer is treated as loading, and the
		// detonate is skipped.
		if (altFireHoldTime > 0f && altFireHoldTime < 0.2f)
		{
			DetonateFired();
		}
		altFireHoldTime = 0f;
	}
}
