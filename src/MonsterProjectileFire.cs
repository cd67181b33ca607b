/*
 * Spawns fireCount pooled projectiles at one fire point. It can aim each at the target and can add
 * a random angle within plus or minus spread on every axis.
 */
using UnityEngine;

public class MonsterProjectileFire : MonoBehaviour
{
	public PoolManager.PoolObject projectilePrefab;
	public Transform projectileFirePoint;
	public int fireCount = 1;
	public float spread;
	public bool trackTargetOnUse;

	public virtual void Fire(Transform target, Transform sender, int fireIndex)
	{
		for (int i = 0; i < fireCount; i++)
		{
			Transform missile = PoolManager.main.Spawn(projectilePrefab, projectileFirePoint.position, projectileFirePoint.rotation);
			missile.GetComponent<Projectile>().sender = sender;

			if (target && trackTargetOnUse)
			{
				missile.LookAt(target);
			}

			// With spread 5, each Euler axis shifts by a value from -5 to 5 degrees.
			if (spread != 0)
			{
				float spreadOffsetX = Random.Range(-spread, spread);
				float spreadOffsetY = Random.Range(-spread, spread);
				float spreadOffsetZ = Random.Range(-spread, spread);
				missile.eulerAngles += new Vector3(spreadOffsetX, spreadOffsetY, spreadOffsetZ);
			}
		}
	}
}
