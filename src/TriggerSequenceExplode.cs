/*
 * After activation, spawns pooled explosions at randomly chosen spawn points every
 * timeBetweenBooms seconds until explosionDuration seconds have passed.
 */
using UnityEngine;

public class TriggerSequenceExplode : TriggerAction
{
    public PoolManager.PoolObject explosionActor;
    public Transform[] spawnPoints;

    public float explosionDuration;
    public float timeBetweenBooms;

    float boomTime;
    float boomCooldown;

    bool isActive;

    public override void Activate()
    {
        base.Activate();
        isActive = true;
    }

    void FixedUpdate()
    {
        if (!isActive)
            return;

        if (boomTime > explosionDuration)
            return;

        boomTime += Time.deltaTime;

        // boomCooldown starts at 0, so the first explosion spawns on the first step after
        // activation; with duration 2 and interval 0.5, about five spawn.
        boomCooldown -= Time.deltaTime;
        if (boomCooldown > 0)
            return;

        boomCooldown = timeBetweenBooms;

        // Int Random.Range excludes its upper bound, so any index from 0 to spawnPoints.Length − 1
        // can be picked.
        PoolManager.main.Spawn(explosionActor, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);

    }
}
