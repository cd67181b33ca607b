/*
 * Power fist melee weapon. Its Event methods start thrust particles, set player thrust and run
 * sphere-cast punches, and a mega punch repeats hits every fixed step until its end event.
 */
using UnityEngine;

public class HudWeaponPowerfist : HudWeapon
{
	public ParticleSystem thrustLeftFx;
	public ParticleSystem thrustRightFx;
	public ParticleSystem thrustMegaFx;
	private bool isMegaPunching;
	public AudioClip megaPunchSound;
	public AudioClip[] powerFistPunch;

	public override void AnimateFireWeapon()
	{
		anim.SetTrigger(UnityEngine.Random.Range(0f, 1f) > 0.5f ? "Punch1" : "Punch2");
	}

	/// <summary>
	/// Between EventMegaPunch and EventMegaPunchEnd, every fixed step shakes the camera and lands a
	/// 1.3x punch.
	/// </summary>
	public override void FixedUpdatePost()
	{
		base.FixedUpdatePost();
		if (isMegaPunching)
		{
			PlayerController.main.CameraShake(2.7f, 0.02f);
			Punch(1.3f);
		}
	}

	public override int GetWeaponLevel()
	{
		return 3;
	}

	public override void WeaponFireFeedback()
	{
		PlayFireSound();
	}

	public override void AltFire()
	{
		anim.SetTrigger("MegaPunch");
		audioSource.PlayOneShot(megaPunchSound);
	}

	public void EventThrust(int side)
	{
		if (side == 0)
		{
			thrustLeftFx.Play(true);
		}
		else
		{
			thrustRightFx.Play(true);
		}
		// Thrust is 15 for a normal punch and 50 for a mega punch.
		PlayerController.main.playerMoveComponent.currentThrust = 15f;
	}

	public void EventMegaPunch()
	{
		thrustMegaFx.Play(true);
		PlayerController.main.playerMoveComponent.currentThrust = 50f;
		isMegaPunching = true;
	}

	public void EventMegaPunchEnd()
	{
		Punch(3f);
		isMegaPunching = false;
	}

	public void EventPowerPunch()
	{
		Punch(1f);
	}

	/// <summary>
	/// Sphere-casts 0.8 units wide up to 2.8 units along the camera's forward. Enemies take 200
	/// times the multiplier, rounded: 200 normal, 260 per mega step, 600 at mega end. Destructables
	/// always take 256. Only a 1x hit snaps the view onto the enemy.
	/// </summary>
	private void Punch(float damageMultiplier)
	{
		RaycastHit raycastHit;
		if (Physics.SphereCast(transform.position, 0.8f, PlayerController.main.cameraTransform.forward, out raycastHit, 2.8f))
		{
			if (raycastHit.transform.tag == "Enemy")
			{
				audioSource.PlayOneShot(powerFistPunch[UnityEngine.Random.Range(0, powerFistPunch.Length)]);
				raycastHit.transform.GetComponent<AiVitals>().TakeDamage(Mathf.RoundToInt(200 * damageMultiplier), PlayerController.main.transform, raycastHit.point);
				PlayerController.main.CameraShake(4.7f, 0.02f);
				if (damageMultiplier == 1f)
				{
					LookAtTarget(raycastHit.transform);
					return;
				}
			}
			else
			{
				if (raycastHit.transform.tag == "Player")
				{
					PlayerController.main.CameraShake(4.7f, 0.02f);
					return;
				}
				if (raycastHit.transform.tag == "Destructable")
				{
					raycastHit.transform.GetComponent<Destructable>().TakeDamage(256, PlayerController.main.transform);
					PlayerController.main.CameraShake(4.7f, 0.02f);
				}
			}
		}
	}

	private void LookAtTarget(Transform t)
	{
		PlayerController.main.playerLookComponent.rotateTransX.LookAt(t);
		PlayerController.main.playerLookComponent.SetRotX(PlayerController.main.playerLookComponent.rotateTransX.eulerAngles.y);
	}
}
