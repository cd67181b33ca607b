/*
 * Gives an enemy tracking shots and a continuous beam. SpawnProjectile takes a pooled projectile
 * at the fire point and starts it tracking the target. StartBeamCharge seeds the aim point.
 * StartBeam then lets each physics step pull the aim toward the target, raycast up to 800 m, draw
 * the beam and damage what it hits, until StopBeam ends it with a stop effect.
 */
using UnityEngine;

public class RipperCombat : AiCombat
{
    private bool beamActive;

    public LineRenderer beamRenderer;

    private Vector3 targetLerp;

    public ParticleSystem beamStartChargeFx;

    public ParticleSystem beamStartFx;

    public ParticleSystem beamEndFx;

    public ParticleSystem beamStopFx;

    public ParticleSystem chargeShotFx;

    public override void SpawnProjectile(Transform sender, Transform target, Transform firePoint, int firePointIndex)
    {
        Transform projectile = PoolManager.main.Spawn(projectilePrefab, firePoint.position, firePoint.rotation);
        projectile.GetComponent<Projectile>().sender = sender;
        projectile.GetComponent<ProjectileTrackShot>().StartTrack(target);
    }

    private void FixedUpdate()
    {
        if (!beamActive)
        {
            return;
        }
        // Time.deltaTime here is the fixed step, so the aim closes 3·dt of the gap per step, 6% at
        // a 0.02 s step.
        targetLerp = Vector3.Lerp(targetLerp, cont.awareness.currentTarget.position, 3f * Time.deltaTime);
        Vector3 toTarget = targetLerp - projectileFirePoints[0].position;
        float distance = toTarget.magnitude;
        Vector3 direction = toTarget / distance;
        RaycastHit hitInfo = default(RaycastHit);
        if (Physics.Raycast(projectileFirePoints[0].position, direction, out hitInfo, 800f))
        {
            beamRenderer.SetPosition(0, projectileFirePoints[0].position);
            beamRenderer.SetPosition(1, hitInfo.point);
            beamEndFx.transform.position = hitInfo.point;
            // There is no cooldown. Every physics step on target deals 1 to the player or 2 to an
            // enemy, which is 50 and 100 per second at a 0.02 s step.
            if (hitInfo.transform.tag == "Player")
            {
                PlayerController.main.GetComponent<Vitals>().TakeDamage(1, 0, base.transform);
            }
            else if (hitInfo.transform.tag == "Enemy")
            {
                hitInfo.transform.GetComponent<AiVitals>().TakeDamage(2, base.transform, hitInfo.point);
            }
        }
        else
        {
            beamRenderer.SetPosition(0, projectileFirePoints[0].position);
            beamRenderer.SetPosition(1, projectileFirePoints[0].position + direction * 800f);
            beamEndFx.transform.position = projectileFirePoints[0].position + direction * 800f;
        }
    }

    public void StartBeam()
    {
        beamActive = true;
        beamRenderer.enabled = true;
        beamEndFx.Play(withChildren: true);
        beamStartFx.Play(withChildren: true);
    }

    public void StopBeam()
    {
        beamActive = false;
        beamRenderer.enabled = false;
        beamEndFx.Stop();
        beamStartFx.Stop();
        // The stop effect plays as the beam shuts off.
        beamStopFx.Play(withChildren: true);
    }

    public void StartBeamCharge()
    {
        beamStartChargeFx.Play(withChildren: true);
        targetLerp = cont.awareness.currentTarget.position;
    }

    public void ChargeShotStart()
    {
        chargeShotFx.Play(withChildren: true);
    }
}
