/*
 * Adds a flamethrower and a three-shot fan to the base combat. GetTrigger turns trigger 1 into
 * trigger 0 when the target is out of flame range. ActivateFlamethrower shows the flame mesh and
 * starts a 2.5 second timer, which FixedUpdate counts down before hiding the mesh.
 * StopFlamethrower and Interrupt end the timer and the particles.
 */
using UnityEngine;
public class GrizzlerCombat : AiCombat
{
    public GameObject flameMeshFx;

    public ParticleSystem flameFx;

    private float flameTime;

    public float flamethrowerRange = 11.5f;

    public bool fireThreeProjectiles = true;

    public ParticleSystem flameWhip;

    public override int GetTrigger()
    {
        int trigger = base.GetTrigger();
        // Trigger 1 is kept only within flamethrowerRange. For example, at a distance of 14
        // against a range of 11.5 the method returns 0; every other trigger passes unchanged.
        if ((trigger == 1 && cont.awareness.GetTargetDistance() < flamethrowerRange) || trigger != 1)
        {
            return trigger;
        }

        return 0;
    }

    public void ActivateFlamethrower()
    {
        if (flameMeshFx)
        {
            flameMeshFx.SetActive(true);
        }

        flameTime = 2.5f;
        flameFx.Play();
    }

    private void FixedUpdate()
    {
        // Without a flame mesh the timer never counts down.
        if (!flameMeshFx)
        {
            return;
        }

        // The mesh is hidden on the first step after the timer reaches zero, and right away after
        // StopFlamethrower sets it to 0.
        if (flameTime <= 0f && flameMeshFx.activeSelf)
        {
            flameMeshFx.SetActive(false);
        }

        if (flameTime > 0f)
        {
            flameTime -= Time.deltaTime;
        }
    }

    public void StopFlamethrower()
    {
        flameTime = 0f;
        flameFx.Stop();
    }

    public override void Interrupt()
    {
        StopFlamethrower();
        base.Interrupt();
    }

    public override void FinalizeMelee()
    {
        if (flameWhip != null)
        {
            flameWhip.Play(true);
        }

        base.FinalizeMelee();
    }

    public override void SpawnProjectile(Transform sender, Transform target, Transform firePoint, int firePointIndex)
    {
        if (!fireThreeProjectiles)
        {
            base.SpawnProjectile(sender, target, firePoint, firePointIndex);
            return;
        }

        PoolManager.PoolObject poolObject = projectilePrefab;
        // The per-trigger projectile override applies only when lastFireTrigger is a valid index
        // and is not -1.
        if (lastFireTrigger < projectilePrefabTriggerOverride.Length && lastFireTrigger != -1)
        {
            poolObject = projectilePrefabTriggerOverride[lastFireTrigger];
        }

        Transform projectile = null;
        for (int i = 0; i < 3; i++)
        {
            projectile = PoolManager.main.Spawn(poolObject, firePoint.position, firePoint.rotation);
            projectile.GetComponent<Projectile>().sender = sender;
            if (target && trackTargetOnUse)
            {
                projectile.LookAt(target);
            }

            float x = Random.Range(0f - spread, spread);
            float y = Random.Range(0f - spread, spread);
            float z = Random.Range(0f - spread, spread);
            // x is forced to zero or below, so the random pitch only goes toward negative angles,
            // which in Unity tilt the shot upward.
            x = 0f - Mathf.Abs(x);
            if (spread != 0f)
            {
                projectile.eulerAngles += new Vector3(x, y, z);
            }

            // The first projectile keeps its aim, the second turns 12 degrees right and the third
            // 12 degrees left, giving a 24 degree fan.
            if (i == 1)
            {
                projectile.eulerAngles += new Vector3(0f, 12f, 0f);
            }
            else if (i == 2)
            {
                projectile.eulerAngles += new Vector3(0f, -12f, 0f);
            }
        }
    }
}
