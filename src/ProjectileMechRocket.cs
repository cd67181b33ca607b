/*
 * Wobbling rocket that adds a curve-driven sideways offset to its forward flight. It explodes
 * after 2.5 seconds and spawns its hit effect on any processed collision.
 */
using UnityEngine;

public class ProjectileMechRocket : Projectile
{
    private float currentTime;
    private float randomTimeOffset;
    public AnimationCurve randomOffsetCurve;
    public float offsetAmount = 9f;
    public PoolManager.PoolObject spawnOnHit = PoolManager.PoolObject.FxBigBoyMissileHit;
    public Transform currentTarget;

    public void OnEnable()
    {
        GetComponent<Collider>().enabled = true;
        currentTime = 0f;
        // Random phase so that rockets fired together follow the curve out of step.
        randomTimeOffset = UnityEngine.Random.Range(0f, 10f);
    }

    public override void Fly()
    {
        currentTime += Time.deltaTime;
        float x = randomOffsetCurve.Evaluate(currentTime + randomTimeOffset);
        // Sampling one curve at offsets 0, 1.5 and 3 gives each axis a different part of the same
        // wave.
        float y = randomOffsetCurve.Evaluate(currentTime + randomTimeOffset + 1.5f);
        float z = randomOffsetCurve.Evaluate(currentTime + randomTimeOffset + 3f);
        transform.Translate((new Vector3(x, y, z) * offsetAmount + Vector3.forward * speed) * Time.deltaTime);
        if (currentTime > 2.5f)
        {
            PoolManager.main.Spawn(spawnOnHit, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
        }
        if (homingTrackSpeed != 0f)
            Track();
    }
    public override void Hit(Transform hitObject)
    {
        base.Hit(hitObject);
        PoolManager.main.Spawn(spawnOnHit, transform.position, Quaternion.identity);
    }
}
