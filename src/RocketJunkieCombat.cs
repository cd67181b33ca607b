/*
 * Charge combat for a rocket enemy. A fire starts only if the AI can path to its target. Each
 * Thrust call adds speed, which carries the enemy forward along its own facing. The speed holds
 * for thrustDelayDecell seconds and then decays. A charge that hits the player deals hitDamage
 * once and stops.
 */
using UnityEngine;

public class RocketJunkieCombat : AiCombat
{
	public bool isThrusting;

	private float thrust;

	public ParticleSystem fxThrust;

	public float thrustMultiplier = 1f;

	public float thrustDecelleration = 35f;

	public float thrustDelayDecell;

	private float currentThrustDelayDecell;

	public int hitDamage = 50;

	private bool CanPerformCharge()
	{
		// A charge is allowed only when the motion component reports a reachable path to the
		// current target's position.
		return cont.motion.CanReachPath(cont.awareness.currentTarget.position);
	}

	public override bool StartFire()
	{
		if (!CanPerformCharge())
		{
			return false;
		}
		return base.StartFire();
	}

	public override void End()
	{
		isThrusting = false;
		base.End();
	}

	public void Thrust(float amount)
	{
		// A dead enemy does not build speed; the call is routed to the vitals' DeathThrust
		// instead.
		if (!cont.vitals.isAlive)
		{
			cont.vitals.GetComponent<RocketJunkieVitals>().DeathThrust();
			return;
		}
		isThrusting = true;
		if (fxThrust)
		{
			fxThrust.Play(withChildren: true);
		}
		// Thrust adds to any speed already present, and every call restarts the hold timer.
		thrust += amount * thrustMultiplier;
		currentThrustDelayDecell = thrustDelayDecell;
	}

	public void Update()
	{
		if (!(thrust > 0f))
		{
			return;
		}
		// Target tracking is switched off for as long as any thrust remains.
		if (trackingTarget)
		{
			trackingTarget = false;
		}
		if (currentThrustDelayDecell <= 0f)
		{
			// With the default deceleration of 35, a thrust of 70 takes 2 seconds to fall to zero
			// once the hold time is over. It may stop at a small negative value, which the check
			// above treats as stopped.
			thrust -= thrustDecelleration * Time.deltaTime;
		}
		else
		{
			currentThrustDelayDecell -= Time.deltaTime;
		}
		if (cont.vitals.isAlive)
		{
			// Movement uses Translate along the local forward axis rather than a physics force.
			base.transform.Translate(Vector3.forward * thrust * Time.deltaTime);
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		// Any contact with the player during a charge deals damage once, and zeroing the thrust
		// ends the charge immediately.
		if (collision.transform.tag == "Player" && thrust > 0f)
		{
			PlayerController.main.vitalsComponent.TakeDamage(hitDamage, -1, base.transform);
			thrust = 0f;
		}
	}
}
