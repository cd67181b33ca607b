/*
 * After the base post-death step, a coroutine plays the death sound, waits delayBeforeDetonate
 * seconds, spawns each listed pool object and the legs, then gibs and destroys the object.
 */
using System.Collections;
using UnityEngine;
public class SlothVitals : AiVitals
{
    public float delayBeforeDetonate;

    public PoolManager.PoolObject[] spawnObjectsOnDetonate;

    public Transform legsToSpawn;

    public override void PostDeath()
    {
        base.PostDeath();
        StartCoroutine(Detonate());
    }

    private IEnumerator Detonate()
    {
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Death);
        yield return new WaitForSeconds(delayBeforeDetonate);
        for (int i = 0; i < spawnObjectsOnDetonate.Length; i++)
        {
            PoolManager.main.Spawn(spawnObjectsOnDetonate[i], base.transform.position, Quaternion.identity);
        }

        SpawnLegs();
        Gib();
        Object.Destroy(base.gameObject);
    }

    public void SpawnLegs()
    {
        Object.Instantiate(legsToSpawn, base.transform.position, base.transform.rotation);
    }
}
