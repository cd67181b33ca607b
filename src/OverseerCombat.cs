/*
 * Runs a boss whose health is a set of destructible tanks. Each fixed step counts the destroyed
 * tanks to set the phase, kills the boss and clears its spawns once all are gone, drops at most
 * one dead spawn from the tracked list, and runs SpawnEnemy and MissileFire, which count their own
 * cooldowns down by frame time. Each launches a coroutine that teleports in one enemy or fires a
 * three-missile burst. Phase 2 switches to the end enemy list
 * and a faster missile rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverseerCombat : AiCombat
{
    /// <summary>
    /// Enemies this boss has spawned. SpawnEnemy caps the list and ClearEnemies empties it.
    /// </summary>
    public List<AiController> spawnedEnemies = new List<AiController>();

    public Destructable[] tanks;

    private int phase;

    private bool dead;

    public string[] spawnableEnemies;

    public string[] spawnableEnemiesEnd;

    private float spawnEnemyCooldown = 3f;

    private float missileCooldown = 0.2f;

    public override void FixedUpdateCombat()
    {
        base.FixedUpdateCombat();
        CheckPhase();
        CheckAliveAi();
        SpawnEnemy();
        MissileFire(cont.awareness.currentTarget, transform);
    }

    private void CheckAliveAi()
    {
        // Removes at most one dead enemy per call and breaks at once, since removing from a List
        // while enumerating it would throw.
        foreach (AiController spawnedEnemy in spawnedEnemies)
        {
            if (!spawnedEnemy.vitals.isAlive)
            {
                spawnedEnemies.Remove(spawnedEnemy);
                break;
            }
        }
    }

    private void CheckPhase()
    {
        if (dead)
        {
            return;
        }
        int destroyedCount = 0;
        foreach (Destructable tank in tanks)
        {
            if (tank.destroyed)
            {
                destroyedCount++;
            }
        }
        // The phase follows the destroyed count. With six tanks, two or three gone gives phase 1,
        // four or five gives phase 2, and all six kills the boss. The dead flag stops any later
        // checks.
        if (destroyedCount == tanks.Length)
        {
            dead = true;
            GetComponent<OverseerVitals>().Death();
            ClearEnemies();
        }
        else if (destroyedCount > 3)
        {
            phase = 2;
        }
        else if (destroyedCount > 1)
        {
            phase = 1;
        }
    }

    public void SpawnEnemy()
    {
        // The countdown runs only while 14 or fewer enemies are tracked. After each spawn it waits
        // a random 0.4 to 2 s.
        if (spawnedEnemies.Count <= 14)
        {
            spawnEnemyCooldown -= Time.deltaTime;
            if (spawnEnemyCooldown <= 0f)
            {
                spawnEnemyCooldown = Random.Range(0.4f, 2f);
                float spawnRange = 6f;
                // The spawn point is a random spot within 6 m of the boss on x and z, at the
                // boss's height.
                Vector3 pos = base.transform.position + new Vector3(Random.Range(0f - spawnRange, spawnRange), 0f, Random.Range(0f - spawnRange, spawnRange));
                StartCoroutine(DelayedTargetSet(pos));
            }
        }
    }

    private IEnumerator DelayedTargetSet(Vector3 pos)
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.FxTeleport, pos, Quaternion.identity);
        yield return new WaitForSeconds(1f);
        // The teleport effect plays first. The enemy appears a second later only if the boss is
        // still alive, loaded by name from Resources under GamePlacement/Enemies, and taken from
        // the end list in phase 2.
        if (GetComponent<AiController>().vitals.isAlive)
        {
            Transform enemyTransform = null;
            enemyTransform = ((phase != 2) ? ((Transform)Object.Instantiate(Resources.Load("GamePlacement/Enemies/" + spawnableEnemies[Random.Range(0, spawnableEnemies.Length)], typeof(Transform)), pos, base.transform.rotation)) : ((Transform)Object.Instantiate(Resources.Load("GamePlacement/Enemies/" + spawnableEnemiesEnd[Random.Range(0, spawnableEnemiesEnd.Length)], typeof(Transform)), pos, base.transform.rotation)));
            AiController enemy = enemyTransform.GetComponent<AiController>();
            spawnedEnemies.Add(enemy);
            // One frame passes before targeting, so the new enemy's own start-up has run.
            yield return null;
            enemy.awareness.SetTarget(PlayerController.main.transform);
        }
    }

    public void MissileFire(Transform target, Transform sender)
    {
        missileCooldown -= Time.deltaTime;
        if (missileCooldown <= 0f)
        {
            if (phase == 2)
            {
                // Phase 2 fires a burst every second. Earlier phases wait a random 2 to 6 s.
                missileCooldown = 1f;
            }
            else
            {
                missileCooldown = Random.Range(2f, 6f);
            }
            StartCoroutine(FireMissiles(sender));
        }
    }

    public void ClearEnemies()
    {
        foreach (AiController spawnedEnemy in spawnedEnemies)
        {
            Object.Destroy(spawnedEnemy.gameObject);
        }
        GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
        foreach (GameObject projectile in projectiles)
        {
            // Removes every Projectile-tagged object in the scene, not only
            // this boss's missiles.
            projectile.GetComponent<Projectile>().Kill(false);
        }
        spawnedEnemies.Clear();
    }

    private IEnumerator FireMissiles(Transform sender)
    {
        for (int i = 0; i < 3; i++)
        {
            // Fires three missiles 0.2 s apart, each 1 m above the fire point with up to 1 m of
            // random x and z offset. A burst stops spawning if the boss dies midway.
            if (GetComponent<AiController>().vitals.isAlive)
            {
                float offsetX = Random.Range(-1f, 1f);
                float offsetZ = Random.Range(-1f, 1f);
                Transform missile = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, projectileFirePoints[0].position + new Vector3(offsetX, 1f, offsetZ), Quaternion.identity);
                missile.GetComponent<Projectile>().sender = sender;
                missile.GetComponent<JackedBruteMiniMissile>().SetTarget(cont.awareness.currentTarget);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }
}
