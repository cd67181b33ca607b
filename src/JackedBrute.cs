/*
 * A monster that uses the base attack when it can trace to its target. Otherwise it triggers a
 * random air-attack animation, whose events call AirAttack to fire from a numbered point.
 */
using UnityEngine;

public class JackedBrute : Monster
{
	public string[] statesAirAttack;
	public JackedBruteProjectileFire airAttack;

	public override bool CanAttackTarget()
	{
		// The cooldown drops on every call, even when the call is then refused because the monster
		// is dead or has no fire point.
		currentAttackCooldown -= Time.deltaTime;

		if (currentAttackCooldown > 0f || isDead || firePoint == null)
		{
			return false;
		}
		currentAttackCooldown = Random.Range(attackCooldownLow, attackCooldownHigh);
		return true;
	}

	private void FireIntoAir()
	{
		anim.SetTrigger(statesAirAttack[Random.Range(0, statesAirAttack.Length)]);
	}

	public override void Attack()
	{
		if (CanTraceToTarget(null))
		{
			base.Attack();
			return;
		}

		FireIntoAir();
	}

	public void AirAttack(int point)
	{
		airAttack.Fire(currentTarget, transform, point);
	}

}
