/*
 * Fires a two-barrel weapon that alternates sides. fireAltPos flips after each successful shot,
 * and the flash, the animation trigger and the projectile spawn point all read that same flag.
 * Holding alt-fire only sets the CrossingStreams animator bool.
 */
using UnityEngine;

public class HudWeaponSonicRepeater : HudWeapon
{
	public bool fireAltPos;
	public ParticleSystem[] muzzleFlashes;

	public override void CheckFireWeaponSuccess()
	{
		base.CheckFireWeaponSuccess();
		// Flipped after the base success handling, so that shot's effects use the side chosen
		// before it.
		fireAltPos = !fireAltPos;
	}

	public override void WeaponFireFeedback()
	{
		muzzleFlashes[fireAltPos ? 1 : 0].Play(true);
		base.WeaponFireFeedback();
	}

	public override void AltFireHeld()
	{
		base.AltFireHeld();
		anim.SetBool("CrossingStreams", value: true);
	}

	public override void AltFireReleased()
	{
		base.AltFireReleased();
		anim.SetBool("CrossingStreams", value: false);
	}

	public override void AnimateFireWeapon()
	{
		anim.SetTrigger(fireAltPos ? "Fire2" : "Fire1");
	}

	public override void FireWeapon()
	{
		Projectile projectile = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileSonicRepeater, (fireAltPos ? muzzleFlashes[1] : muzzleFlashes[0]).transform.position, PlayerController.main.cameraTransform.rotation).GetComponent<Projectile>();
		projectile.sender = PlayerController.main.transform;
	}
}
