/*
 * Replaces the base destruction entirely. It spawns an optional gibbed copy, plays the death
 * sound, fires an optional trigger and a rocket explosion effect, reports its antenna slot to
 * RooftopsAntennaController if one exists, and then hides itself.
 */
using UnityEngine;

public class DestructableRooftopsAntenna : Destructable
{
    public RooftopsAntennaController.Antenna antennaIndex;

    public TriggerAction triggerOnSmash;

    public AudioClip deathSound;

    public Transform spawnGibbed;

    public override void SetDestroyed()
    {
        if (spawnGibbed)
            Instantiate(spawnGibbed,
                transform.position,
                transform.rotation);

        UiController.main.audioSource.PlayOneShot(deathSound);

        if (triggerOnSmash)
            triggerOnSmash.Activate();

        PoolManager.main.Spawn(PoolManager.PoolObject.FxLauncherRocketExplode, transform.position, Quaternion.identity);

        if (RooftopsAntennaController.main)
            RooftopsAntennaController.main.AntennaIsDestroyed(antennaIndex);

        gameObject.SetActive(false);
    }
}
