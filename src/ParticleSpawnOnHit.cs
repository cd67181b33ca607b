/*
 * On a particle collision, spawns pooled blood decals at every contact point, but only in about 3
 * percent of collision callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleSpawnOnHit : MonoBehaviour
{
    public ParticleSystem ps;

    public List<ParticleCollisionEvent> cevents;

    private void Start()
    {
        ps = GetComponent<ParticleSystem>();
        cevents = new List<ParticleCollisionEvent>();
    }

    private void OnParticleCollision(GameObject other)
    {
        int collisionEvents = ps.GetCollisionEvents(other, cevents);
        if (Random.Range(0f, 1f) > 0.03f)
        {
            return;
        }
        for (int i = 0; i < collisionEvents; i++)
        {
            // Each decal faces along the surface normal and is then tilted a further 90 degrees
            // about x; the pool may return nothing, hence the check.
            Transform decal = PoolManager.main.Spawn(PoolManager.PoolObject.DecalBlood, cevents[i].intersection, Quaternion.LookRotation(cevents[i].normal));
            if (decal)
            {
                decal.eulerAngles += new Vector3(90f, 0f, 0f);
            }
        }
    }
}
