/*
 * Flame projectile that slows to a stop and leaves a randomly rotated and scaled wall effect with
 * a burn decal. It shows enemy hit effects only on enemies that take fire damage.
 */
using UnityEngine;

public class ProjectileFlame : Projectile
{
    private float speedMultiply = 1f;
    public override void PostEnable()
    {
        base.PostEnable();
        speedMultiply = 1f;
    }

    public override void Fly()
    {
        // Loses one unit per second starting from 1, so movement stops after one second. Unlike
        // the base Fly, it skips spread, homing and the speed check.
        speedMultiply = Mathf.Clamp(speedMultiply - Time.deltaTime, 0f, 99f);
        transform.Translate(Vector3.forward * instanceSpeed * speedMultiply * Time.deltaTime);
    }

    public override void PostCreateHit(Transform hit, Vector3 normal)
    {
        hit.Rotate(Vector3.forward * Random.Range(0, 360));
        var scale = Random.Range(0.8f, 1.3f);
        hit.localScale = new Vector3(scale, scale, scale);

        var burn = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBurn, hit.position, Quaternion.LookRotation(normal));
        burn.Rotate(Vector3.forward * Random.Range(0, 360));
    }

    public override void PlayEnemyHitFx(Transform hitObject, Vector3 hitPoint)
    {
        if (hitObject.GetComponent<AiController>().vitals.takesFireDamage)
        {
            PoolManager.main.Spawn(hitObject.GetComponent<AiVitals>().fxHit, hitPoint, Quaternion.identity);
        }
    }
}
