/*
 * A hitscan weapon base that fires one or more sphere-cast tracers from the camera and draws each
 * one through the weapon manager from alternating muzzles. Each hit is routed by the hit object's
 * tag to shields, weak points, switches, destructibles, corpses, enemies or world surfaces.
 * FireWeapon runs the base fire and then WeaponFireEffects, which plays the muzzle flash before
 * FireTracer so both use the same muzzle before blasterPrimary flips. Damage, spread, shot count
 * and hit handling are virtual for subclasses to override. A coroutine then blinks the muzzle
 * light for one frame after each volley.
 */
using System.Collections;
using UnityEngine;

public class HudWeaponTracer : HudWeapon
{
    public int tracerDamage = 5;

    public float tracerSpread = 0.06f;

    public int fireCount = 1;

    /// <summary>
    /// Radius of the tracer sphere cast. It is private and hidden, so subclasses read it through
    /// GetTracerSpherecastSize.
    /// </summary>
    [HideInInspector]
    private float tracerSpherecastSize = 0.3f;

    /// <summary>
    /// True selects muzzle flash index 0 and the Fire1 trigger; false selects index 1 and Fire2.
    /// FireTracer flips it after reading it each volley.
    /// </summary>
    public bool blasterPrimary;

    public Light fxMuzzleLight;

    public LineRenderer[] fxTracers;

    public PoolManager.PoolObject tempSpawnFx;

    public PoolManager.PoolObject tempSpawnFxBlood;

    public ParticleSystem[] fxMuzzleFlash;

    /// <summary>
    /// Scales the base damage by the player's multiplier; 5 with damageMultiplier 2 gives 10.
    /// </summary>
    public virtual int GetTracerDamage()
    {
        return tracerDamage * PlayerController.main.damageMultiplier;
    }

    /// <summary>
    /// Collapses every tracer line to the origin and turns the muzzle light off, so no stale line
    /// or lit flash remains while the weapon is hidden.
    /// </summary>
    private void OnDisable()
    {
        LineRenderer[] tracers = fxTracers;
        for (int i = 0; i < tracers.Length; i++)
        {
            LineRenderer tracer = tracers[i];
            tracer.SetPosition(0, Vector3.zero);
            tracer.SetPosition(1, Vector3.zero);
        }
        if (fxMuzzleLight)
        {
            fxMuzzleLight.enabled = false;
        }
    }

    public override void FireWeapon()
    {
        base.FireWeapon();
        WeaponFireEffects();
    }

    public virtual void MuzzleFlash()
    {
        // Skipped when there are no flash systems; when there are, index 1 must exist whenever
        // blasterPrimary is false.
        if (fxMuzzleFlash.Length != 0)
        {
            fxMuzzleFlash[blasterPrimary ? 0 : 1].Play(withChildren: true);
        }
    }

    public virtual void WeaponFireEffects()
    {
        MuzzleFlash();
        FireTracer();
    }

    public override void AnimateFireWeapon()
    {
        anim.SetTrigger(blasterPrimary ? "Fire1" : "Fire2");
    }

    public virtual Vector3 GetSpread()
    {
        // Each axis is drawn independently within [-tracerSpread, tracerSpread]. The
        // spread-reduction powerup multiplies the whole offset by zero for dead-straight shots.
        float x = Random.Range(0f - tracerSpread, tracerSpread);
        float y = Random.Range(0f - tracerSpread, tracerSpread);
        float z = Random.Range(0f - tracerSpread, tracerSpread);
        return new Vector3(x, y, z) * ((!PlayerController.main.playerPowerupComponent.powerupSpreadReduction) ? 1 : 0);
    }

    public virtual int GetFireCount()
    {
        return fireCount;
    }

    public virtual void SpawnWallHit(RaycastHit hit)
    {
        // -1 marks that no surface value was read, so only the object's tag picks the effect.
        float surfaceType = -1f;
        if (hit.transform && hit.transform.GetComponent<MeshRenderer>())
        {
            Material material = hit.transform.GetComponent<MeshRenderer>().material;
            // Only materials on this surface shader carry _SurfaceType. The branches below match 1
            // or a concrete tag, 2 or subway, 3 or wood, and 4 or brick.
            if (material && material.shader.name == "Turbo Overkill/Surface")
            {
                surfaceType = material.GetFloat("_SurfaceType");
            }
        }
        Transform hitFx = null;
        if ((surfaceType != -1f && surfaceType == 1f) || hit.transform.tag == "World_Concrete")
        {
            hitFx = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1f && surfaceType == 2f) || hit.transform.tag == "World_Subway")
        {
            hitFx = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Subway, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1f && surfaceType == 3f) || hit.transform.tag == "World_Wood")
        {
            hitFx = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Wood, hit.point, Quaternion.identity);
        }
        else if ((surfaceType != -1f && surfaceType == 4f) || hit.transform.tag == "World_Brick")
        {
            hitFx = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else
        {
            hitFx = PoolManager.main.Spawn(tempSpawnFx, hit.point, Quaternion.identity);
        }
        // Turns the effect along the surface normal so it faces out of the wall.
        if (hitFx)
        {
            hitFx.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        }
    }

    public virtual void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
    {
        // The enemy's vitals choose which pooled hit effect is spawned.
        Transform hitFx = PoolManager.main.Spawn(getEnemy.vitals.GetHitFxObject(), hit.point, Quaternion.identity);
        if (hitFx != null)
        {
            hitFx.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        }
    }

    public float GetTracerSpherecastSize()
    {
        return tracerSpherecastSize;
    }

    public virtual void TracerHitShield(RaycastHit hit, Transform hitTrans)
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.HitShield, hit.point, Quaternion.identity).eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        if (hitTrans.GetComponent<ThugShotgunnerShield>())
        {
            // Shields take the plain tracerDamage, without the multiplier that GetTracerDamage
            // applies.
            hitTrans.GetComponent<ThugShotgunnerShield>().TakeDamage(tracerDamage);
        }
    }

    public virtual void FireTracer()
    {
        Vector3 cameraPosition = PlayerController.main.cameraTransform.position;
        // The muzzle is read before blasterPrimary flips, matching the flash MuzzleFlash just
        // played; the next volley uses the other muzzle.
        Vector3 muzzlePosition = fxMuzzleFlash[blasterPrimary ? 0 : 1].transform.position;
        blasterPrimary = !blasterPrimary;
        for (int i = 0; i < GetFireCount(); i++)
        {
            Vector3 spread = GetSpread();
            RaycastHit hitInfo = default(RaycastHit);
            // The direction is forward plus an unnormalized spread offset; with spread 0.06, each
            // axis tilts by at most 0.06.
            bool hit = Physics.SphereCast(cameraPosition, tracerSpherecastSize, PlayerController.main.cameraTransform.forward + spread, out hitInfo, 1000f, PlayerController.main.layerMaskTracers);
            // On a miss the drawn line still ends 1000 units ahead, shifted by the spread.
            Vector3 end = (hit ? hitInfo.point : (cameraPosition + PlayerController.main.cameraTransform.forward * 1000f + spread));
            // The visible line starts half a unit in front of the muzzle.
            PlayerController.main.weaponManager.FireTracer(0, muzzlePosition + PlayerController.main.cameraTransform.forward * 0.5f, end, 0.4f, PlayerController.main.cameraTransform.eulerAngles);
            if (hitInfo.transform && PlayerController.main.weaponManager.debugPrintHitInfo)
            {
                UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("HIT INFO: " + hitInfo.transform.name, 3f);
            }
            // Tag order matters: the catch-all "not Enemy" wall branch must stay after every
            // specific tag, which leaves the last branch only for Enemy.
            if (hit && hitInfo.transform.tag == "Shield")
            {
                TracerHitShield(hitInfo, hitInfo.transform);
            }
            else if (hit && hitInfo.transform.tag == "EnemyWeakPoint")
            {
                hitInfo.transform.GetComponent<AiWeakPoint>().TakeDamage(GetTracerDamage());
            }
            else if (hit && hitInfo.transform.tag == "Interactive")
            {
                if (hitInfo.transform.GetComponent<TriggerGenericSwitch>())
                {
                    hitInfo.transform.GetComponent<TriggerGenericSwitch>().ActivateFromDamage();
                }
            }
            else if (hit && hitInfo.transform.tag == "Destructable")
            {
                hitInfo.transform.GetComponent<Destructable>().TakeDamage(GetTracerDamage(), PlayerController.main.transform);
                // Rechecks the object because the damage may have destroyed it; only destructibles
                // that allow decals get a wall effect.
                if (hitInfo.transform && hitInfo.transform.GetComponent<Destructable>() && hitInfo.transform.GetComponent<Destructable>().canSpawnDecals)
                {
                    SpawnWallHit(hitInfo);
                }
            }
            else if (hit && hitInfo.transform.tag == "EnemyRagdoll")
            {
                AiCorpseResponse corpse = hitInfo.transform.GetComponent<AiCorpseResponse>();
                corpse.HitResponse(GetTracerDamage(), PlayerController.main.transform, hitInfo.point);
                SpawnBloodHit(hitInfo, corpse.cont);
            }
            else if (hit && hitInfo.transform.tag != "Enemy")
            {
                SpawnWallHit(hitInfo);
            }
            else if (hit && hitInfo.transform.tag == "Enemy")
            {
                EnemyHit(hitInfo);
            }
        }
        // Started once per volley, not once per pellet.
        StartCoroutine(ToggleTracerFx());
    }

    public virtual void EnemyHit(RaycastHit hit)
    {
        AiController enemy = hit.transform.GetComponent<AiController>();
        enemy.vitals.TakeDamage(GetTracerDamage(), PlayerController.main.transform, hit.point);
        SpawnBloodHit(hit, enemy);
    }

    /// <summary>
    /// Waits one frame, then lights the muzzle light for exactly one frame.
    /// </summary>
    public IEnumerator ToggleTracerFx()
    {
        yield return null;
        if (fxMuzzleLight)
        {
            fxMuzzleLight.enabled = true;
            yield return null;
            fxMuzzleLight.enabled = false;
        }
    }
}
