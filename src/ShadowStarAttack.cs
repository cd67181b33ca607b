/*
 * Fires a fan of seven ninja-star projectiles from the AI's first projectile fire point. The
 * centre star is aimed at the current target. Three stars are turned to each side in 10-degree
 * steps, so they land at 10, 20 and 30 degrees on each side. Every star records this object as its
 * sender.
 */
using UnityEngine;

public class ShadowStarAttack : MonoBehaviour
{
	private AiController cont;

	private void Start()
	{
		cont = GetComponent<AiController>();
	}

	public void Fire()
	{
		Transform currentTarget = cont.awareness.currentTarget;
		Transform centerStar = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
		centerStar.GetComponent<Projectile>().sender = base.transform;
		// LookAt aims the centre star at the target's position, pitch included. The side stars
		// copy this rotation before being offset.
		centerStar.LookAt(currentTarget);
		for (int i = 1; i < 4; i++)
		{
			Transform star = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
			star.GetComponent<Projectile>().sender = base.transform;
			star.rotation = centerStar.rotation;
			// This adds yaw to the copied rotation. For i from 1 to 3, the stars end up 10, 20 and
			// 30 degrees to one side of the centre line.
			star.localEulerAngles += new Vector3(0f, 10 * i, 0f);
		}
		for (int j = 1; j < 4; j++)
		{
			Transform star = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
			star.GetComponent<Projectile>().sender = base.transform;
			star.rotation = centerStar.rotation;
			// This mirrors the previous loop, placing three stars 10, 20 and 30 degrees to the
			// other side. The whole fan spans 60 degrees.
			star.localEulerAngles -= new Vector3(0f, 10 * j, 0f);
		}
	}
}
