/*
 * Keeps a fixed ring of decal records and redraws all of them as particles of one ParticleSystem
 * on every hit. ParticleHit overwrites the next record in turn, wrapping at maxDecals, so once the
 * ring is full each new hit replaces the oldest decal. Start must have run before ParticleHit,
 * because it allocates both arrays at maxDecals size.
 */
using UnityEngine;

public class ParticleDecalPool : MonoBehaviour
{
    public int maxDecals = 100;
    public float decalSizeMin = 0.5f;
    public float decalSizeMax = 1.5f;

    ParticleSystem decalParticleSystem;
    int particleDecalDataIndex;
    ParticleDecalData[] particleData;
    ParticleSystem.Particle[] particles;

    void Start()
    {
        decalParticleSystem = GetComponent<ParticleSystem>();
        particles = new ParticleSystem.Particle[maxDecals];
        particleData = new ParticleDecalData[maxDecals];
        for (int i = 0; i < maxDecals; i++)
        {
            particleData[i] = new ParticleDecalData();
        }
    }

    public void ParticleHit(ParticleCollisionEvent particleCollisionEvent, Gradient colorGradient)
    {
        SetParticleData(particleCollisionEvent, colorGradient);
        DisplayParticles();
    }

    void SetParticleData(ParticleCollisionEvent particleCollisionEvent, Gradient colorGradient)
    {
        // Wraps before the write, so with maxDecals 100 the 101st hit reuses slot 0.
        if (particleDecalDataIndex >= maxDecals)
        {
            particleDecalDataIndex = 0;
        }

        ParticleDecalData data = particleData[particleDecalDataIndex];
        data.position = particleCollisionEvent.intersection;
        // Faces the decal along the surface normal.
        Vector3 euler = Quaternion.LookRotation(particleCollisionEvent.normal).eulerAngles;
        // A random spin around the normal.
        euler.z = Random.Range(0, 360);
        data.rotation = euler;
        data.size = Random.Range(decalSizeMin, decalSizeMax);
        data.color = colorGradient.Evaluate(Random.Range(0f, 1f));

        particleDecalDataIndex++;
    }

    void DisplayParticles()
    {
        // Copies every slot, not only the new one, and hands the whole array of maxDecals
        // particles to the system.
        for (int i = 0; i < particleData.Length; i++)
        {
            particles[i].position = particleData[i].position;
            particles[i].rotation3D = particleData[i].rotation;
            particles[i].startSize = particleData[i].size;
            particles[i].startColor = particleData[i].color;
        }
        decalParticleSystem.SetParticles(particles, particles.Length);
    }
}
