/*
 * Grenade that either explodes after a short fuse or sticks to a nearby enemy and explodes there.
 * Every processed collision calls Hit, which tries CheckStick. Sticking disables the collider and
 * stops the attached mover. Fly then pulls the grenade onto the enemy's head and explodes it one
 * second later. Hitting the player explodes it at once.
 */
using UnityEngine;

public class ProjectileGrenade : Projectile
{
    public AudioSource audioSource;
    public AudioClip bounceSound;
    private float stickTime;
    public AudioSource sourceStickySound;
    private AiController stickingToAi;
    private Vector3 stickStartPos;
    /// <summary>
    /// Counts down from grenadeBeginningLifespan, is reset in PostEnable, and is separate from the
    /// base lifespan.
    /// </summary>
    private float grenadeLifespan = 2f;
    public float grenadeBeginningLifespan = 1.5f;
    public PhysicsGrenade attachedGrenadeMover;
    public Transform spawnTransformOnExplosion;
    public bool doGrenadeBounce = true;
    public PoolManager.PoolObject explosionPrefab = PoolManager.PoolObject.FxSsgGrenadeExplosion;
    public override void Fly()
    {
        if (stickingToAi != null)
        {
            // Reaches the head after 0.2 seconds of sticking; at 0.1 seconds it is halfway from
            // the point where it stuck.
            transform.position = Vector3.Lerp(stickStartPos, stickingToAi.headVector.transform.position, Mathf.Clamp(stickTime / 0.2f, 0f, 1f));
            stickTime += Time.deltaTime;
            if (stickTime > 1f)
            {
                Explode();
            }
        }
        else
        {
            grenadeLifespan -= Time.deltaTime;
            if (grenadeLifespan <= 0f)
            {
                Explode();
            }
            else
            {
                base.Fly();
            }
        }
    }
    public override void PostEnable()
    {
        base.PostEnable();
        stickTime = 0f;
        GetComponent<Collider>().enabled = true;
        stickingToAi = null;
        grenadeLifespan = grenadeBeginningLifespan;
    }
    /// <summary>
    /// Searches a 6-unit sphere for an AiController, and returns false without searching when
    /// doGrenadeBounce is off. The first pass wants a living enemy that is not yet stuck and takes
    /// explosive damage with a multiplier of at least 0.5. The fallback accepts any living enemy
    /// that takes explosive damage, even one already stuck or resistant.
    /// </summary>
    private bool CheckStick()
    {
        if (!doGrenadeBounce)
        {
            return false;
        }
        var overlapSphere = Physics.OverlapSphere(transform.position, 6f);
        var i = 0;
        var target = null as AiController;
        while (i < overlapSphere.Length)
        {
            var candidate = overlapSphere[i].GetComponent<AiController>();
            if (candidate && candidate.vitals.isAlive && !candidate.isSsgStuck && candidate.vitals.takesExplosiveDamage && candidate.vitals.damageMultiplierExplosive >= 0.5f)
            {
                stickStartPos = transform.position;
                target = candidate;
                // The chosen enemy is pointed at the player and marked as stuck, so later grenades
                // prefer other enemies in the first pass.
                candidate.awareness.SetTarget(PlayerController.main.transform);
                GetComponent<Collider>().enabled = false;
                candidate.isSsgStuck = true;
                break;
            }
            i++;
        }
        if (!target)
        {
            for (i = 0; i < overlapSphere.Length; i++)
            {
                var candidate = overlapSphere[i].GetComponent<AiController>();
                if (!candidate || !candidate.vitals.isAlive || !candidate.vitals.takesExplosiveDamage)
                {
                    continue;
                }
                stickStartPos = transform.position;
                target = candidate;
                candidate.awareness.SetTarget(PlayerController.main.transform);
                GetComponent<Collider>().enabled = false;
                candidate.isSsgStuck = true;
                break;
            }
            if (!target)
            {
                return false;
            }
        }
        sourceStickySound.Play();
        stickingToAi = target;
        attachedGrenadeMover.StopFlying();
        return true;
    }
    public override void Kill(bool didHitEnemy)
    {
        base.Kill(didHitEnemy);
    }
    public override void Hit(Transform hitObject)
    {
        // The bounce sound plays only when the grenade did not stick to an enemy.
        if (!CheckStick())
        {
            audioSource.PlayOneShot(bounceSound);
            base.Hit(hitObject);
        }
    }
    public override void HitPlayer()
    {
        base.HitPlayer();
        Explode();
    }
    public override void HitEnemy(AiController hitController)
    {
        // ConfirmHit calls this before Hit, so a direct hit on an unstuck enemy sets the stick
        // target while stickStartPos and stickTime keep their current values.
        if (!hitController.isSsgStuck)
        {
            stickingToAi = hitController;
        }
    }
    /// <summary>
    /// Uses the pooled explosion unless a prefab to instantiate is assigned, then deactivates for
    /// reuse.
    /// </summary>
    private void Explode()
    {
        if (!spawnTransformOnExplosion)
        {
            PoolManager.main.Spawn(explosionPrefab, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(spawnTransformOnExplosion, transform.position, Quaternion.identity);
        }

        gameObject.SetActive(false);
    }
}
