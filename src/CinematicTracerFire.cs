/*
 * Fires scripted tracer shots from this object's transform at a fixed cadence. Update counts the
 * cooldown down and, when it reaches zero, fires one sphere-cast shot and flashes an attached
 * Light for a single frame. FireTracer dispatches on the hit object's tag to switches,
 * destructibles, ragdolls, enemies or world surfaces. The virtual helpers spawn pooled blood or
 * impact effects turned to face along the surface normal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CinematicTracerFire : MonoBehaviour
{
    public float fireCooldown = 0.04f;
    private Light attachedLight;
    private float currentCooldown;
    public int tracerDamage = 4;
    public float spreadAmount;

    void Awake()
    {
        attachedLight = GetComponent<Light>();
    }

    void Update()
    {
        // The cooldown is reset only after it runs out, so at most one shot fires per frame
        // whatever fireCooldown is.
        if(currentCooldown > 0)
        {
            currentCooldown -= Time.deltaTime;
            return;
        }

        currentCooldown = fireCooldown;
        FireTracer();

        if (attachedLight != null)
            StartCoroutine(FlashLight());

    }

    IEnumerator FlashLight()
    {
        attachedLight.enabled = true;
        // Yielding null keeps the light on for exactly one frame.
        yield return null;
        attachedLight.enabled = false;
    }

    public virtual void FireTracer()
    {
        Vector3 spawnPos = transform.position;

        for(int i = 0; i < 1; i++)
        {
            // hit registration
            Vector3 spreadVector = new Vector3(Random.Range(-spreadAmount, spreadAmount), Random.Range(-spreadAmount, spreadAmount), Random.Range(-spreadAmount, spreadAmount));
            RaycastHit hit = new RaycastHit();
            // Spread adds up to plus or minus spreadAmount on every axis to the unit forward
            // vector, so the shot wanders more as spreadAmount grows relative to 1. The 0.2-radius
            // sphere cast runs 1000 units against the player's tracer layer mask.
            bool didHit = Physics.SphereCast(spawnPos, 0.2f, (transform.forward) + spreadVector, out hit, 1000, PlayerController.main.layerMaskTracers);

            // fx stuff
            Vector3 endPos = didHit ? hit.point : spawnPos + (transform.forward + spreadVector).normalized * 1000;
            Debug.DrawLine(transform.position, endPos, Color.white, 0.1f);

            // shoot objects
            if (didHit && hit.transform.tag == "Interactive")
            {
                // Interactive objects are expected to carry a TriggerGenericSwitch, and any hit
                // activates them whatever the damage amount.
                hit.transform.GetComponent<TriggerGenericSwitch>().ActivateFromDamage();
            }
            else if (didHit && hit.transform.tag == "Destructable")
            {
                hit.transform.GetComponent<Destructable>().TakeDamage(tracerDamage, PlayerController.main.transform);
            }
            else if (didHit && hit.transform.tag == "EnemyRagdoll")
            {
                // Ragdolls take the hit through AiCorpseResponse, and the blood effect comes from
                // the controller that response links to.
                AiCorpseResponse t = hit.transform.GetComponent<AiCorpseResponse>();
                t.HitResponse(tracerDamage, PlayerController.main.transform, hit.point);
                SpawnBloodHit(hit, t.cont);
            }
            else if (didHit && hit.transform.tag != "Enemy")
            {
                // Any hit that isn't tagged Enemy and wasn't matched above counts as world
                // geometry, so the last branch is reached only for the Enemy tag.
                SpawnWallHit(hit);
            }
            else if (didHit && hit.transform.tag == "Enemy")
            {
                EnemyHit(hit);
            }            
        }
    }

    public virtual void EnemyHit(RaycastHit hit)
    {
        // Damage is attributed to the player's transform as the sender.
        AiController t = hit.transform.GetComponent<AiController>();
        t.vitals.TakeDamage(tracerDamage, PlayerController.main.transform, hit.point);
        SpawnBloodHit(hit, t);
    }

    /// <summary>
    /// on hitting an enemy they splatter on the wall with blood 
    /// </summary>
    /// <param name="hit"></param>
    public virtual void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
    {
        // The effect object comes from the enemy's own vitals and is rotated so its forward axis
        // points along the surface normal.
        Transform t = PoolManager.main.Spawn(getEnemy.vitals.GetHitFxObject(), hit.point, Quaternion.identity);
        t.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
    }

    /// <summary>
    /// On hitting the wall the tracers will spawn a fx
    /// </summary>
    /// <param name="hit"></param>
    public virtual void SpawnWallHit(RaycastHit hit)
    {
        // Reads _SurfaceType only from materials that use the named surface shader; otherwise
        // surfaceType stays -1 and the hit object's tag decides.
        MeshRenderer hitRenderer = hit.transform.GetComponent<MeshRenderer>();
        Material hitWall = hitRenderer ? hitRenderer.material : null;
        float surfaceType = -1;
        if (hitWall && hitWall.shader.name == "Turbo Overkill/Surface")
            surfaceType = hitWall.GetFloat("_SurfaceType");

        Transform t = null;
        // Surface type 1 or World_Concrete gives concrete, 2 or World_Subway gives subway, and 3
        // or World_Wood gives wood. Type 4, World_Brick and every other case all spawn the
        // concrete effect.
        if ((surfaceType != -1 && surfaceType == 1) || hit.transform.tag == "World_Concrete")
        {
            t = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1 && surfaceType == 2) || hit.transform.tag == "World_Subway")
        {
            t = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Subway, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1 && surfaceType == 3) || hit.transform.tag == "World_Wood")
        {
            t = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Wood, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1 && surfaceType == 4) || hit.transform.tag == "World_Brick")
        {
            t = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else
        {
            t = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }

        t.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
    }
}
