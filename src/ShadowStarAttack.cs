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
		Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
		transform.GetComponent<Projectile>().sender = base.transform;
		transform.LookAt(currentTarget);
		for (int i = 1; i < 4; i++)
		{
			Transform transform2 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
			transform2.GetComponent<Projectile>().sender = base.transform;
			transform2.rotation = transform.rotation;
			transform2.localEulerAngles += new Vector3(0f, 10 * i, 0f);
		}
		for (int j = 1; j < 4; j++)
		{
			Transform transform3 = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileNinjaStar, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
			transform3.GetComponent<Projectile>().sender = base.transform;
			transform3.rotation = transform.rotation;
			transform3.localEulerAngles -= new Vector3(0f, 10 * j, 0f);
		}
	}
}
