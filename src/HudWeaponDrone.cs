/*
 * Tracer weapon that adds its own fire point transforms and muzzle flash particles.
 */
using UnityEngine;

public class HudWeaponDrone : HudWeaponTracer
{
    public Transform[] firePoints;
    public ParticleSystem[] muzzleFlash;
}
