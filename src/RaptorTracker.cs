/*
 * Homing projectile that wanders until it locks onto an enemy. On each Fly, trackSpeed grows by
 * trackerAmount per second. With no target, the projectile slerps toward its launch direction plus
 * random jitter and searches for a live enemy within trackTargetRange. With a target, it steers at
 * the target's position lifted 0.5 to 1.5 units. On collision it damages an enemy or the player,
 * spawns hit effects, calls Hit and deactivates for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaptorTracker : Projectile
{
    private Vector3    startRot;
    public TrailRenderer    resetTrailRenderer;
    private float    trackSpeed;
    public float    trackerAmount = 15f;
    public float    drunkenMissileFactor = 10f;
    public float    trackTargetRange = 12f;
    public bool    boreTarget = true;

    public AiVitals    targetVitals;
    public Transform    target;

    public override void PostEnable()
    {

        // The launch forward vector, captured on each enable, is the base for the wander
        // direction.
        startRot = transform.forward;
        GetComponent<AudioSource>().pitch = Random.Range(0.5f, 1.5f);
        if (resetTrailRenderer)
            resetTrailRenderer.Clear();

        base.PostEnable();

        //no current targets
        target = null;
        trackSpeed = 0f;
    }

    public override void Fly()
    {
        base.Fly();

        // With trackerAmount 15, trackSpeed is 3 after 0.2 s, so the slerp factor grows and
        // turning gets sharper the longer the projectile flies.
        trackSpeed += Time.deltaTime * trackerAmount;


        // Drops a target whose cached vitals report it dead, which sends the projectile back to
        // wandering and searching.
        if(target != null && !targetVitals.isAlive)
        {
            target = null;
        }

        if(target == null)
        {
            // Jitter of up to ±drunkenMissileFactor per axis (10 by default) is added to a unit
            // forward vector, so the wander is large next to the heading.
            Quaternion genRot = Quaternion.LookRotation(startRot + new Vector3(Random.Range(-drunkenMissileFactor, drunkenMissileFactor),
                Random.Range(-drunkenMissileFactor, drunkenMissileFactor),
                Random.Range(-drunkenMissileFactor, drunkenMissileFactor)));

            transform.rotation = Quaternion.Slerp(transform.rotation, genRot, Time.deltaTime * trackSpeed);
            // Searches only while untargeted; a found target is steered toward from the next Fly
            // on.
            TrackTargets();
        }
        else
        {
            Quaternion gen = Quaternion.LookRotation(target.position + new Vector3(0f, Random.Range(0.5f, 1.5f), 0f) - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, gen, Time.deltaTime*trackSpeed);

        }


    }

    public void TrackTargets()
    {
        // Collects colliders on the enemy mask within range that have a live AiController, then
        // picks one at random rather than the nearest.
        Collider[] cols = Physics.OverlapSphere(transform.position, trackTargetRange, (int)AiMaster.main.maskWakeEnemyOnFire);

        List<Collider> validTargets = new List<Collider>();


        foreach(Collider c in cols)
        {
            if(c.GetComponent<AiController>() && c.GetComponent<AiController>().vitals.isAlive)
                validTargets.Add(c);
        }


        if (validTargets.Count > 0)
        {
            target = validTargets[Random.Range(0, validTargets.Count)].transform;
            targetVitals = target.GetComponent<AiController>().vitals;
        }

       
    }


    public override void OnCollisionEnter(Collision c)
    {
        // Hits on the sender or on other projectiles are ignored, and the projectile keeps flying.
        if (c.transform == sender || c.transform.tag == "Projectile")
            return;

        if (resetTrailRenderer)
            resetTrailRenderer.Clear();


        if (c.transform.tag == "Enemy")
        {
            PoolManager.main.Spawn(wallHitFx, c.contacts[0].point, Quaternion.identity);
            c.transform.GetComponent<AiVitals>().TakeDamage(projectileDamage, PlayerController.main.transform, c.contacts[0].point);
        }
        else if (c.transform.tag == "Player")
        {
            // The player takes damage with -1 as the second argument and this projectile's
            // transform as the source.
            c.transform.GetComponent<PlayerController>().vitalsComponent.TakeDamage(projectileDamage, -1, transform);

        }
        else
        {
            Transform t = PoolManager.main.Spawn(wallHitFx, c.contacts[0].point, Quaternion.identity);
            // Wall effects are turned to face along the surface normal.
            t.eulerAngles = Quaternion.LookRotation(c.contacts[0].normal).eulerAngles;
        }




        // After any counted hit, the lock is cleared and the object is deactivated so the pool can
        // reuse it.
        Hit(c.transform);
        target = null;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Spawns the hit effect at the projectile's own position, calls Hit with no transform and
    /// deactivates it.
    /// </summary>
    private void LostTarget()
    {
        Transform t = PoolManager.main.Spawn(wallHitFx, transform.position, Quaternion.identity);
        t.eulerAngles = Quaternion.LookRotation(Vector3.zero).eulerAngles;
        Hit(null);
        target = null;
        gameObject.SetActive(false);
    }
}
