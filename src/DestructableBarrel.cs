/*
 * An explosive barrel: after the normal smash it waits explosiveDelayTime, spawns the pooled
 * barrel explosion at its position and deactivates itself.
 */
using System.Collections;
using UnityEngine;

public class DestructableBarrel : Destructable
{
    public float explosiveDelayTime = 0.1f;
    public ParticleSystem detonationFx;
    public float explosionDelayedRndLow = 0.2f;
    public float explosionDelayedRndHigh = 1.9f;

    public override void SetDestroyed()
    {
        base.SetDestroyed();
        StartCoroutine(DelayedExplosion(explosiveDelayTime));
    }

    private IEnumerator DelayedExplosion(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        PoolManager.main.Spawn(PoolManager.PoolObject.FxExplosiveBarrelExplosion, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A second trigger path that records actor state 1 and plays the detonation effect without
    /// running SetDestroyed. It then explodes after a random delay between the low and high bounds,
    /// which default to 0.2 to 1.9 seconds.
    /// </summary>
    public void ExplodeDelayed()
    {
        SetState(1);
        detonationFx.Play(true);
        StartCoroutine(DelayedExplosion(Random.Range(explosionDelayedRndLow, explosionDelayedRndHigh)));
    }
}
