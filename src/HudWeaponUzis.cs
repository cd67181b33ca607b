/*
 * A dual-uzi tracer weapon with a toggled single mode. AltFire switches modes, and single mode
 * (isAlting) brings slower fire, double damage, a fifth of the spread, and muzzle flashes cycling
 * between only the first two. Each shot lights its muzzle's light for one frame. FireTracer
 * repeats the base hit routing but starts each line at the current muzzle. UpdateRotators spins
 * joints and a spool sound up in single mode and down otherwise, and each single-mode shot drains
 * that spin.
 */
using System.Collections;
using UnityEngine;

public class HudWeaponUzis : HudWeaponTracer
{
    /// <summary>
    /// Index of the muzzle flash used for the next shot; GetCurrentFlash(true) advances it once per
    /// shot.
    /// </summary>
    private int currentFlash;

    public Light[] fxMuzzleLights;

    public AudioClip[] soundsSingleFire;

    /// <summary>
    /// Cleared in PrimaryFireStop so each new burst opens with soundFirstShot.
    /// </summary>
    private bool hasPlayedFirstShot;

    public AudioClip soundFirstShot;

    public AudioClip[] soundTailShot;

    public AudioClip soundGotoSingle;

    public AudioClip soundGotoDouble;

    private bool isAlting;

    private bool singleUziMode;

    public Transform[] uziRotatorJoints;

    public AudioSource uziSpoolAudio;

    /// <summary>
    /// Spin speed in degrees per second, kept within 0..2000 by UpdateRotators.
    /// </summary>
    private float rotateSpeed;

    private float rotAmount;

    public float altFirePulser_ChargeUpSpeed = 800f;

    public float altFirePulser_ChargeDownOnFire = 50000f;

    public AudioClip fireSoundPulser;

    public override void AnimateFireWeapon()
    {
        anim.SetTrigger("Fire1");
    }

    /// <summary>
    /// Returns the flash at the current index; with increase, it also advances the index and blinks
    /// that index's light. With four flashes, double mode cycles 0,1,2,3,0 and single mode cycles
    /// 0,1,0, so fxMuzzleLights must cover every cycled index.
    /// </summary>
    public ParticleSystem GetCurrentFlash(bool increase)
    {
        int flashIndex = currentFlash;
        if (increase)
        {
            currentFlash++;
            // Single mode wraps after index 1, so only two muzzles are used.
            if (isAlting && currentFlash > 1)
            {
                currentFlash = 0;
            }
            if (currentFlash > fxMuzzleFlash.Length - 1)
            {
                currentFlash = 0;
            }
            StartCoroutine(FlashLightSingle(fxMuzzleLights[flashIndex]));
        }
        return fxMuzzleFlash[flashIndex];
    }

    public override void PostOnEnable()
    {
        foreach (Light light in fxMuzzleLights)
        {
            light.enabled = false;
        }
        // Every enable returns the weapon to double mode.
        singleUziMode = false;
        isAlting = false;
        base.PostOnEnable();
    }

    private IEnumerator FlashLightSingle(Light l)
    {
        l.enabled = true;
        yield return null;
        l.enabled = false;
    }

    public override void PlayFireSound()
    {
        // The first shot of a burst gets its own clip. Later shots play a random single-mode clip
        // in single mode, or the base fire sound otherwise.
        if (!hasPlayedFirstShot)
        {
            audioSource.PlayOneShot(soundFirstShot);
            hasPlayedFirstShot = true;
        }
        else if (singleUziMode)
        {
            audioSource.PlayOneShot(soundsSingleFire[Random.Range(0, soundsSingleFire.Length)]);
        }
        else
        {
            base.PlayFireSound();
        }
    }

    public override void PrimaryFireStop()
    {
        base.PrimaryFireStop();
        hasPlayedFirstShot = false;
        audioSource.PlayOneShot(soundTailShot[Random.Range(0, soundTailShot.Length)]);
    }

    public override void AltFire()
    {
        SetWeaponLocked(true);
        singleUziMode = !singleUziMode;
        // isAlting mirrors singleUziMode and drives cooldown, damage, spread, flash cycling and
        // rotator spin.
        isAlting = singleUziMode;
        anim.SetBool("SingleMode", singleUziMode);
        audioSource.PlayOneShot(isAlting ? soundGotoSingle : soundGotoDouble);
        base.AltFire();
    }

    public override void MuzzleFlash()
    {
        GetCurrentFlash(increase: false).Play(withChildren: true);
    }

    /// <summary>
    /// With fireCooldown 0.1, single mode gives 0.16. Fury or overdrive halves the result: 0.08 in
    /// single mode, 0.05 in double.
    /// </summary>
    public override float GetFireCooldown()
    {
        bool fastFire = PlayerController.main.playerPowerupComponent.powerupFury || PlayerController.main.overdriveActive;
        float cooldown = fireCooldown;
        if (isAlting)
        {
            cooldown *= 1.6f;
        }
        if (fastFire)
        {
            return cooldown / 2f;
        }
        return cooldown;
    }

    public override int GetTracerDamage()
    {
        if (isAlting)
        {
            // Doubles the already multiplied damage and rounds it, so base 5 gives 10.
            return Mathf.RoundToInt((float)base.GetTracerDamage() * 2f);
        }
        return base.GetTracerDamage();
    }

    public override void FireTracer()
    {
        if (isAlting)
        {
            // Each single-mode shot drains spin by this rate times frame time: about 833 of the
            // 2000 cap at 60 fps.
            rotateSpeed -= altFirePulser_ChargeDownOnFire * Time.deltaTime;
        }
        Vector3 cameraPosition = PlayerController.main.cameraTransform.position;
        // MuzzleFlash already played this index without advancing it; advancing here moves the
        // next shot to the next muzzle.
        Vector3 muzzlePosition = GetCurrentFlash(increase: true).transform.position;
        blasterPrimary = !blasterPrimary;
        for (int i = 0; i < GetFireCount(); i++)
        {
            Vector3 spread = GetSpread();
            RaycastHit hitInfo = default(RaycastHit);
            bool hit = Physics.SphereCast(cameraPosition, GetTracerSpherecastSize(), PlayerController.main.cameraTransform.forward + spread, out hitInfo, 1000f, PlayerController.main.layerMaskTracers);
            Vector3 end = (hit ? hitInfo.point : (cameraPosition + PlayerController.main.cameraTransform.forward * 1000f + spread));
            // Unlike the base class, the line starts right at the muzzle, and destructibles below
            // get no wall effect.
            PlayerController.main.weaponManager.FireTracer(0, muzzlePosition, end, 0.4f, PlayerController.main.cameraTransform.eulerAngles);
            if (hit && hitInfo.transform.tag == "Shield")
            {
                PoolManager.main.Spawn(PoolManager.PoolObject.HitShield, hitInfo.point, Quaternion.identity).eulerAngles = Quaternion.LookRotation(hitInfo.normal).eulerAngles;
                if (hitInfo.transform.GetComponent<ThugShotgunnerShield>())
                {
                    hitInfo.transform.GetComponent<ThugShotgunnerShield>().TakeDamage(tracerDamage);
                }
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
                AiController enemy = hitInfo.transform.GetComponent<AiController>();
                enemy.vitals.TakeDamage(GetTracerDamage(), PlayerController.main.transform, hitInfo.point);
                SpawnBloodHit(hitInfo, enemy);
            }
        }
        StartCoroutine(ToggleTracerFx());
    }

    private void UpdateRotators()
    {
        if (isAlting)
        {
            // Single mode spins up at altFirePulser_ChargeUpSpeed per second (800 by default,
            // about 2.5 s from rest to the cap). Double mode spins down at 1500 per second.
            rotateSpeed += altFirePulser_ChargeUpSpeed * Time.deltaTime;
        }
        else
        {
            rotateSpeed -= 1500f * Time.deltaTime;
        }
        // spoolLevel maps speed to 0..1 for both volume and pitch; 1000 gives 0.5.
        rotateSpeed = Mathf.Clamp(rotateSpeed, 0f, 2000f);
        float spoolLevel = rotateSpeed / 2000f;
        uziSpoolAudio.volume = spoolLevel;
        uziSpoolAudio.pitch = spoolLevel;
        // rotAmount keeps accumulating and is written as the X angle of every joint.
        rotAmount += rotateSpeed * Time.deltaTime;
        Transform[] joints = uziRotatorJoints;
        for (int i = 0; i < joints.Length; i++)
        {
            joints[i].localEulerAngles = new Vector3(rotAmount, 0f, 0f);
        }
    }

    public override Vector3 GetSpread()
    {
        float x = Random.Range(0f - tracerSpread, tracerSpread);
        float y = Random.Range(0f - tracerSpread, tracerSpread);
        float z = Random.Range(0f - tracerSpread, tracerSpread);
        Vector3 spread = new Vector3(x, y, z);
        if (isAlting)
        {
            // Single mode narrows spread to a fifth, so 0.06 becomes ±0.012 per axis.
            spread *= 0.2f;
        }
        return spread * ((!PlayerController.main.playerPowerupComponent.powerupSpreadReduction) ? 1 : 0);
    }
}
