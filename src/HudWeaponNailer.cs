/*
 * Nailgun weapon that switches between a basic and a blade form on alt fire. The form picks the
 * fire sound, the projectile spawned, the cooldown and the fire animation.
 */
using UnityEngine;

public class HudWeaponNailer : HudWeapon
{
	[HideInInspector] public bool inBladeForm;
	public AudioClip soundTransformBlade;
	public AudioClip soundTransformBasic;
	public AudioClip soundFireBlade;
	public ParticleSystem[] fxMuzzleFlash;
	private bool useAltFireAnim;

	public override void PlayFireSound()
	{
		audioSource.PlayOneShot(inBladeForm ? soundFireBlade : fireSounds[UnityEngine.Random.Range(0, fireSounds.Length)]);
	}

	public override void SetCooldown()
	{
		if (!inBladeForm)
		{
			base.SetCooldown();
			return;
		}
		// The blade form uses a fixed 0.9 second cooldown instead of the base one.
		currentFireCooldown = 0.9f;
	}

	public override void FireWeapon()
	{
		base.FireWeapon();
		// Spawns from the muzzle picked by `useAltFireAnim`, which flips on each basic-form fire
		// animation.
		PoolManager.main.Spawn(inBladeForm ? PoolManager.PoolObject.ProjectileNailerBlade : PoolManager.PoolObject.ProjectileNailerBasic, fxMuzzleFlash[useAltFireAnim ? 1 : 0].transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>().sender = PlayerController.main.transform;
	}

	public override void AltFire()
	{
        inBladeForm = !inBladeForm;
		anim.SetTrigger(inBladeForm ? "GotoBlade" : "GotoBasic");
		audioSource.PlayOneShot(inBladeForm ? soundTransformBlade : soundTransformBasic);
		base.AltFire();
	}

	public override void AnimateFireWeapon()
	{
		if (inBladeForm)
		{
			anim.SetTrigger("Fire1");
			return;
		}
		anim.SetTrigger(useAltFireAnim ? "Fire2" : "Fire1");
		useAltFireAnim = !useAltFireAnim;
	}
}
