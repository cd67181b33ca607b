/*
 * Plays a particle system and its children when the public event method is called.
 */
using UnityEngine;

public class CommonEventReciever : MonoBehaviour
{
    public ParticleSystem pfxSystem;

    public void EventPlayParticles()
    {
        pfxSystem.Play(true);
    }
}
