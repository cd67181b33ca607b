/*
 * Rocket that flies at its inspector speed and can fall under accumulated gravity. It turns toward
 * an assigned target at half speed and explodes after 7.5 seconds. Its collision handler bypasses
 * ConfirmHit: it records the contact normal, runs Hit to spawn the explosion or shield effect, and
 * may leave fire and a burn decal. Subdivide forces the same hit path in mid-flight.
 */
using UnityEngine;

public class ProjectileLauncherRocket : Projectile
{
    public Transform target;
    public float trackSpeed = 3f;
    public bool isFlying;
    public float rocketGravity;
    private float currentTime;
    private float currentGravity;
    public bool clearLastFiredOnDeath;
    public PoolManager.PoolObject spawnOnHit = PoolManager.PoolObject.FxLauncherRocketExplode;
    public bool alignSpawnOnHit;
    private Vector3 lastContact;
    public bool createFireOnHit;
    public override void PostEnable()
    {
        currentTime = 0f;
        isFlying = true;
        currentGravity = 0f;
    }

    public override void Fly()
    {
        // Self-detonation uses its own timer, while the base lifespan still ticks in Update.
        if (currentTime > 7.5f)
        {
            PoolManager.main.Spawn(spawnOnHit, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
            return;
        }
        currentTime += Time.deltaTime;
        transform.Translate(Vector3.forward * ((!(target == null)) ? (speed / 2) : speed) * Time.deltaTime);
        if (rocketGravity > 0f)
        {
            // Downward speed grows linearly: with rocketGravity 4, the rocket falls at 2 units per
            // second after 0.5 seconds.
            currentGravity += rocketGravity * Time.deltaTime;
            transform.Translate(Vector3.down * currentGravity * Time.deltaTime);
        }
        if (target != null)
        {
            var to = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, to, Time.deltaTime * trackSpeed);
        }
    }
    private void ClearLastFired()
    {
        if (!clearLastFiredOnDeath)
        {
            return;
        }
        PlayerController.main.weaponManager.launcher.GetComponent<HudWeaponLauncher>().ClearLastFired(transform);
    }

    public override void Hit(Transform hitObject)
    {
        base.Hit(hitObject);
        ClearLastFired();
        // Shield hits spawn the shield effect and return before the target is cleared or the
        // explosion spawns.
        if (hitObject != null && hitObject.tag == "Shield")
        {
            isFlying = false;
            PoolManager.main.Spawn(PoolManager.PoolObject.HitShield, transform.position, Quaternion.identity);
            return;
        }
        isFlying = false;
        target = null;
        // With createFireOnHit, the explosion is left to OnCollisionEnter, which spawns it as
        // fire.
        if (!createFireOnHit)
        {
            var transform = PoolManager.main.Spawn(spawnOnHit, this.transform.position, Quaternion.identity);
            if (alignSpawnOnHit)
            {
                transform.eulerAngles = Quaternion.LookRotation(lastContact).eulerAngles;
            }
        }
    }

    public override void OnCollisionEnter(Collision c)
    {
        // Stored before Hit so that the explosion can be aligned to this contact normal.
        lastContact = c.contacts[0].normal;
        Hit(c.transform);
        // Fire and decal are placed only on surfaces that are neither enemies nor destructables.
        if (createFireOnHit && c.transform.tag != "Enemy" && c.transform.tag != "Destructable")
        {
            PoolManager.main.Spawn(spawnOnHit, transform.position, Quaternion.identity).eulerAngles = Quaternion.LookRotation(c.contacts[0].normal).eulerAngles;
            PoolManager.main.Spawn(PoolManager.PoolObject.DecalBurn, c.contacts[0].point, Quaternion.LookRotation(c.contacts[0].normal));

        }
        if (removeOnHit)
        {
            Kill(false);
        }
    }

    public void Subdivide()
    {
        // Hit clears isFlying, so a rocket that has already hit does not detonate twice.
        if (!isFlying)
        {
            return;
        }
        Hit(null);
        Kill(false);
    }
}
