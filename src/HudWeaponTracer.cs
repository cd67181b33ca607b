using System.Collections;
using UnityEngine;

public class HudWeaponTracer : HudWeapon
{
    public int tracerDamage = 5;

    public float tracerSpread = 0.06f;

    public int fireCount = 1;

    [HideInInspector]
    private float tracerSpherecastSize = 0.3f;

    public bool blasterPrimary;

    public Light fxMuzzleLight;

    public LineRenderer[] fxTracers;

    public PoolManager.PoolObject tempSpawnFx;

    public PoolManager.PoolObject tempSpawnFxBlood;

    public ParticleSystem[] fxMuzzleFlash;

    public virtual int GetTracerDamage()
    {
        return tracerDamage * PlayerController.main.damageMultiplier;
    }

    private void OnDisable()
    {
        LineRenderer[] array = fxTracers;
        for (int i = 0; i < array.Length; i++)
        {
            LineRenderer obj = array[i];
            obj.SetPosition(0, Vector3.zero);
            obj.SetPosition(1, Vector3.zero);
        }
        if ((bool)fxMuzzleLight)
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
        float num = Random.Range(0f - tracerSpread, tracerSpread);
        float num2 = Random.Range(0f - tracerSpread, tracerSpread);
        float num3 = Random.Range(0f - tracerSpread, tracerSpread);
        return new Vector3(num, num2, num3) * ((!PlayerController.main.playerPowerupComponent.powerupSpreadReduction) ? 1 : 0);
    }

    public virtual int GetFireCount()
    {
        return fireCount;
    }

    public virtual void SpawnWallHit(RaycastHit hit)
    {
        float num = -1f;
        if ((bool)hit.transform && (bool)hit.transform.GetComponent<MeshRenderer>())
        {
            Material material = hit.transform.GetComponent<MeshRenderer>().material;
            if ((bool)material && material.shader.name == "Turbo Overkill/Surface")
            {
                num = material.GetFloat("_SurfaceType");
            }
        }
        Transform transform = null;
        if ((num != -1f && num == 1f) || hit.transform.tag == "World_Concrete")
        {
            transform = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else if ((num != -1f && num == 2f) || hit.transform.tag == "World_Subway")
        {
            transform = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Subway, hit.point, Quaternion.identity);
        }
        else if ((num != -1f && num == 3f) || hit.transform.tag == "World_Wood")
        {
            transform = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Wood, hit.point, Quaternion.identity);
        }
        else if ((num != -1f && num == 4f) || hit.transform.tag == "World_Brick")
        {
            transform = PoolManager.main.Spawn(PoolManager.PoolObject.FxHit_Concrete, hit.point, Quaternion.identity);
        }
        else
        {
            transform = PoolManager.main.Spawn(tempSpawnFx, hit.point, Quaternion.identity);
        }
        if ((bool)transform)
        {
            transform.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        }
    }

    public virtual void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
    {
        Transform transform = PoolManager.main.Spawn(getEnemy.vitals.GetHitFxObject(), hit.point, Quaternion.identity);
        if (transform != null)
        {
            transform.eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        }
    }

    public float GetTracerSpherecastSize()
    {
        return tracerSpherecastSize;
    }

    public virtual void TracerHitShield(RaycastHit hit, Transform hitTrans)
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.HitShield, hit.point, Quaternion.identity).eulerAngles = Quaternion.LookRotation(hit.normal).eulerAngles;
        if ((bool)hitTrans.GetComponent<ThugShotgunnerShield>())
        {
            hitTrans.GetComponent<ThugShotgunnerShield>().TakeDamage(tracerDamage);
        }
    }

    public virtual void FireTracer()
    {
        Vector3 position = PlayerController.main.cameraTransform.position;
        Vector3 position2 = fxMuzzleFlash[blasterPrimary ? 0 : 1].transform.position;
        blasterPrimary = !blasterPrimary;
        for (int i = 0; i < GetFireCount(); i++)
        {
            Vector3 spread = GetSpread();
            RaycastHit hitInfo = default(RaycastHit);
            bool flag = Physics.SphereCast(position, tracerSpherecastSize, PlayerController.main.cameraTransform.forward + spread, out hitInfo, 1000f, PlayerController.main.layerMaskTracers);
            Vector3 end = (flag ? hitInfo.point : (position + PlayerController.main.cameraTransform.forward * 1000f + spread));
            PlayerController.main.weaponManager.FireTracer(0, position2 + PlayerController.main.cameraTransform.forward * 0.5f, end, 0.4f, PlayerController.main.cameraTransform.eulerAngles);
            if ((bool)hitInfo.transform && PlayerController.main.weaponManager.debugPrintHitInfo)
            {
                UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("HIT INFO: " + hitInfo.transform.name, 3f);
            }
            if (flag && hitInfo.transform.tag == "Shield")
            {
                TracerHitShield(hitInfo, hitInfo.transform);
            }
            else if (flag && hitInfo.transform.tag == "EnemyWeakPoint")
            {
                hitInfo.transform.GetComponent<AiWeakPoint>().TakeDamage(GetTracerDamage());
            }
            else if (flag && hitInfo.transform.tag == "Interactive")
            {
                if ((bool)hitInfo.transform.GetComponent<TriggerGenericSwitch>())
                {
                    hitInfo.transform.GetComponent<TriggerGenericSwitch>().ActivateFromDamage();
                }
            }
            else if (flag && hitInfo.transform.tag == "Destructable")
            {
                hitInfo.transform.GetComponent<Destructable>().TakeDamage(GetTracerDamage(), PlayerController.main.transform);
                if ((bool)hitInfo.transform && (bool)hitInfo.transform.GetComponent<Destructable>() && hitInfo.transform.GetComponent<Destructable>().canSpawnDecals)
                {
                    SpawnWallHit(hitInfo);
                }
            }
            else if (flag && hitInfo.transform.tag == "EnemyRagdoll")
            {
                AiCorpseResponse component = hitInfo.transform.GetComponent<AiCorpseResponse>();
                component.HitResponse(GetTracerDamage(), PlayerController.main.transform, hitInfo.point);
                SpawnBloodHit(hitInfo, component.cont);
            }
            else if (flag && hitInfo.transform.tag != "Enemy")
            {
                SpawnWallHit(hitInfo);
            }
            else if (flag && hitInfo.transform.tag == "Enemy")
            {
                EnemyHit(hitInfo);
            }
        }
        StartCoroutine(ToggleTracerFx());
    }

    public virtual void EnemyHit(RaycastHit hit)
    {
        AiController component = hit.transform.GetComponent<AiController>();
        component.vitals.TakeDamage(GetTracerDamage(), PlayerController.main.transform, hit.point);
        SpawnBloodHit(hit, component);
    }

    public IEnumerator ToggleTracerFx()
    {
        yield return null;
        if ((bool)fxMuzzleLight)
        {
            fxMuzzleLight.enabled = true;
            yield return null;
            fxMuzzleLight.enabled = false;
        }
    }
}
