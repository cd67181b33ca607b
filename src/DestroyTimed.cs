/*
 * Counts destroyTime down in physics steps, then spawns the chosen pooled effect at this position,
 * unless it is set to NONE, and destroys the object.
 */
using UnityEngine;

public class DestroyTimed : MonoBehaviour
{
    public float destroyTime = 30;
    public PoolManager.PoolObject spawnOnDestroy = PoolManager.PoolObject.FxDroneExplosion;

    void FixedUpdate()
    {
        if (destroyTime > 0)
        {
            destroyTime -= Time.deltaTime;
        }
        else
        {
            if (spawnOnDestroy != PoolManager.PoolObject.NONE)
                PoolManager.main.Spawn(spawnOnDestroy, transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }
}
