/*
 * Spawns one pooled projectile at the fire point picked by fireIndex. Ground shots are turned to
 * face the target, while air shots pass the sender monster's current target to a mini missile's
 * SetTarget.
 */
using UnityEngine;

public class JackedBruteProjectileFire : MonsterProjectileFire
{
	public Transform[] projectileFirePointMulti;
	public bool isAirAttack;

	public override void Fire(Transform target, Transform sender, int fireIndex)
	{
		Transform pro = PoolManager.main.Spawn(projectilePrefab, projectileFirePointMulti[fireIndex].position, projectileFirePointMulti[fireIndex].rotation);
		pro.GetComponent<Projectile>().sender = sender;

	
		if (!isAirAttack)
		{
			pro.LookAt(target);
			return;
		}

		pro.GetComponent<JackedBruteMiniMissile>().SetTarget(sender.GetComponent<Monster>().currentTarget);
	}

}
