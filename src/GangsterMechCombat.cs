/*
 * Picks one of the fire triggers at random, each with its own sound group, and tracks the target.
 * When Fire is called, attackInt selects the source: 1 uses topGangsterFirePoints with
 * topGangsterProjectile, 2 uses only the first ordinary fire point, and any other value uses every
 * ordinary fire point.
 */
using UnityEngine;
public class GangsterMechCombat : AiCombat
{
    public PoolManager.PoolObject topGangsterProjectile;

    public Transform[] topGangsterFirePoints;

    public override bool StartFire()
    {
        if (fireTriggers.Length == 0)
        {
            return false;
        }

        if (IsFiringObstructed() || !cont.vitals.isAlive)
        {
            // Draws a yellow debug line above the unit for one second when firing is refused.
            Debug.DrawLine(base.transform.position, base.transform.position + new Vector3(0f, 3f, 0f), Color.yellow, 1f);
            return false;
        }
        // The integer Random.Range excludes its upper bound, so the roll lands between 0 and
        // Length-1; only 0, 1 and 2 have a case.
        switch (Random.Range(0, fireTriggers.Length))
        {
            case 0:
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Fire);
                cont.anim.SetTrigger(fireTriggers[0]);
                break;
            case 1:
                cont.PlaySoundGroup(AiController.AiSoundGroupType.FireAlt);
                cont.anim.SetTrigger(fireTriggers[1]);
                break;
            case 2:
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Misc1);
                cont.anim.SetTrigger(fireTriggers[2]);
                break;
        }

        trackingTarget = true;
        return true;
    }

    public override void Fire(Transform target, Transform sender, int fireIndex, int attackInt)
    {
        for (int i = 0; i < fireCount; i++)
        {
            // The fire effects restart on every pass of the fireCount loop.
            for (int j = 0; j < fireFx.Length; j++)
            {
                fireFx[j].Play(true);
            }

            Transform[] firePoints = ((attackInt == 1) ? topGangsterFirePoints : projectileFirePoints);
            if (attackInt == 2)
            {
                // For attackInt 2, the ordinary fire points are narrowed to the first one, so a
                // single shot leaves.
                firePoints = new Transform[1] { firePoints[0] };
            }

            foreach (Transform firePoint in firePoints)
            {
                Transform projectile = PoolManager.main.Spawn((attackInt == 1) ? topGangsterProjectile : projectilePrefab, firePoint.position, firePoint.rotation);
                projectile.GetComponent<Projectile>().sender = sender;
                if (target && trackTargetOnUse)
                {
                    projectile.LookAt(target);
                }

                float x = Random.Range(0f - spread, spread);
                float y = Random.Range(0f - spread, spread);
                float z = Random.Range(0f - spread, spread);
                // The spread offset is applied only when spread is nonzero.
                if (spread != 0f)
                {
                    projectile.eulerAngles += new Vector3(x, y, z);
                }
            }
        }
    }
}
