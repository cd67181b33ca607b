/*
 * Gives a boss a sweeping damage beam and two missile volleys. StartBeamCharge plays the charge
 * effect and seeds the aim point at the target. StartBeam then lets Update drag that aim point
 * toward the target each frame, raycast from the first fire point, draw the line and damage what
 * it hits, until StopBeam ends it. The missile methods each fire three pooled mini missiles, from
 * the second or third fire point, curving left or right. A shared 0.2 s cooldown throttles beam
 * damage.
 */
using UnityEngine;

public class MuttonCombat : AiCombat
{
    private bool beamActive;

    public LineRenderer beamRenderer;

    /// <summary>
    /// Aim point that trails the target. StartBeamCharge seeds it, so the beam sweeps in from where
    /// the target stood at charge time.
    /// </summary>
    private Vector3 targetLerp;

    public ParticleSystem beamStartChargeFx;

    public ParticleSystem beamStartFx;

    public ParticleSystem beamEndFx;

    public ParticleSystem beamStopFx;

    /// <summary>
    /// Seconds until the beam may deal damage again. It counts down only while the beam is active.
    /// </summary>
    private float beamDamageCooldown;

    public AudioClip beamFireSound;

    private void Update()
    {
        if (!beamActive)
        {
            return;
        }
        if (beamDamageCooldown > 0f)
        {
            beamDamageCooldown -= Time.deltaTime;
        }
        // Moves the aim 8·dt of the remaining gap each frame, about 13% at 60 fps, so the beam
        // sweeps after a moving target instead of snapping onto it.
        targetLerp = Vector3.Lerp(targetLerp, cont.awareness.currentTarget.position, 8f * Time.deltaTime);
        Vector3 toAim = targetLerp - projectileFirePoints[0].position;
        float distance = toAim.magnitude;
        Vector3 direction = toAim / distance;
        RaycastHit hitInfo = default(RaycastHit);
        if (Physics.Raycast(projectileFirePoints[0].position, direction, out hitInfo, 800f))
        {
            beamRenderer.SetPosition(0, projectileFirePoints[0].position);
            beamRenderer.SetPosition(1, hitInfo.point);
            beamEndFx.transform.position = hitInfo.point;
            // A player hit costs 15, sent to the vehicle if the player is in one, and an enemy hit
            // costs 10. Either one resets the cooldown, so the beam lands at most one hit every
            // 0.2 s, which is 75 per second against the player.
            if (hitInfo.transform.tag == "Player" && beamDamageCooldown <= 0f)
            {
                beamDamageCooldown = 0.2f;
                if (PlayerController.main.currentVehicle == null)
                {
                    PlayerController.main.GetComponent<Vitals>().TakeDamage(15, 0, base.transform);
                }
                else
                {
                    PlayerController.main.currentVehicle.TakeDamage(15);
                }
            }
            else if (hitInfo.transform.tag == "Enemy" && beamDamageCooldown <= 0f)
            {
                beamDamageCooldown = 0.2f;
                hitInfo.transform.GetComponent<AiVitals>().TakeDamage(10, base.transform, hitInfo.point);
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
        cont.audioSource.PlayOneShot(beamFireSound);
    }

    public void StopBeam()
    {
        beamActive = false;
        beamRenderer.enabled = false;
        beamEndFx.Stop();
        beamStartFx.Stop();
    }

    public void StartBeamCharge()
    {
        beamStartChargeFx.Play(withChildren: true);
        targetLerp = cont.awareness.currentTarget.position;
    }

    public void MuttonMissileFireLeft()
    {
        for (int i = 0; i < 3; i++)
        {
            // Each missile starts up to 1.3 m from the fire point on every axis so the three don't
            // overlap. Its collider is enabled last, after sender and target are set.
            Vector3 b = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f));
            Transform tmp = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, projectileFirePoints[1].position + b, Quaternion.identity);
            tmp.GetComponent<Projectile>().sender = cont.transform;
            tmp.GetComponent<JackedBruteMiniMissile>().SetTarget(cont.awareness.currentTarget);
            tmp.GetComponent<JackedBruteMiniMissile>().GoLeft();
            tmp.GetComponent<Collider>().enabled = true;
        }
    }

    public void MuttonMissileFireRight()
    {
        for (int i = 0; i < 3; i++)
        {
            Vector3 b = new Vector3(Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f), Random.Range(-1.3f, 1.3f));
            Transform tmp = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, projectileFirePoints[2].position + b, Quaternion.identity);
            tmp.GetComponent<Projectile>().sender = cont.transform;
            tmp.GetComponent<JackedBruteMiniMissile>().SetTarget(cont.awareness.currentTarget);
            tmp.GetComponent<JackedBruteMiniMissile>().GoRight();
            tmp.GetComponent<Collider>().enabled = true;
        }
    }
}
