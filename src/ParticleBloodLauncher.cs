/*
 * Turns each collision of this object's blood particle system into a splat, passing every
 * collision event and the colour gradient to the decal pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleBloodLauncher : MonoBehaviour
{
    public ParticleDecalPool splatDecalPool;

    public Gradient particleColourGradient;

    private List<ParticleCollisionEvent> collisionEvents;

    private void Start()
    {
        // Created once and reused for every collision call.
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    private void OnParticleCollision(GameObject other)
    {
        ParticlePhysicsExtensions.GetCollisionEvents(GetComponent<ParticleSystem>(), other, collisionEvents);
        for (int i = 0; i < collisionEvents.Count; i++)
        {
            splatDecalPool.ParticleHit(collisionEvents[i], particleColourGradient);
        }
    }
}
