/*
 * Shotgun-style tracer weapon that adds a charged alt fire. Holding alt fire sets the
 * HoldingAltFire animator bool. LoadShell takes 3 shell ammo per load, up to 3 loads, and raises
 * the charge layer, the Charge parameter and the hum volume. Releasing alt fire fires one charged
 * tracer whose sound, animation, cooldown, damage and hit effect all depend on loadedShells; the
 * charge is then reset. While shells are loaded, normal fire does nothing, weapon switching is
 * refused and spread is zero. Disabling the weapon refunds the loaded ammo.
 */
using UnityEngine;

public class HudWeaponWaster : HudWeaponTracer
{

    /// <summary>
    /// Local lockout set to 1 second after a charged shot and counted down in FixedUpdatePost;
    /// AltFireHeld ignores input while it is positive.
    /// </summary>
    private float altFireCooldown;


    public AudioClip chargedFireSound1;
    public AudioClip chargedFireSound2;
    public AudioClip chargedFireSound3;

    public AudioClip          soundMultiload1;
    public AudioClip          soundMultiload2;
    public AudioClip          soundMultiload3;
    public AudioSource        wasterChargedSource;
    /// <summary>
    /// Set by BeginMultiload and cleared by CheckForAltFire or on enable. While it is true,
    /// CheckFireWeapon does nothing and AltFireReleased won't fire.
    /// </summary>
    private bool              loadingBusy;
    [HideInInspector]
    public int                loadedShells;
    public GameObject         fullyChargedLight;
    public ParticleSystem    fullyChargedFx;
    public ParticleSystem    loadShellFx;
    public ParticleSystem[] fxSteamCooldown;


    public override void AltFireHeld()
    {


        if (altFireCooldown > 0f)
            return;



        // Shared cooldown that SetCooldown writes on weaponManager; while it runs, holding alt
        // fire plays an error sound instead.
        if (PlayerController.main.weaponManager.altFireCooldown_Waster > 0f)
        {
            PlayerController.main.weaponManager.PlayCooldownErrorSound();
            return;
        }

        // Starts holding only when not already holding, with fewer than 3 loads, and with at least
        // the 3 shells one more load costs.
        if (!anim.GetBool("HoldingAltFire") && loadedShells < 3 && (PlayerController.main.inventory.ammoShells >= 3))
        {
            anim.SetBool("HoldingAltFire", true);

        }

        else if (loadedShells >= 3 || PlayerController.main.inventory.ammoShells == 0)
        {
            // Stops holding when full or out of shells. With 1 or 2 shells in the inventory
            // neither branch runs, so the bool keeps its value.
            anim.SetBool("HoldingAltFire", false);

        }



        base.AltFireHeld();
    }

    public override void FixedUpdatePost()
    {
        base.FixedUpdatePost();
        altFireCooldown -= Time.deltaTime;

    }

    public void CheckForAltFire()
    {
        loadingBusy = false;
    }

    public override void PostOnEnable()
    {
        base.PostOnEnable();
        loadingBusy = false;
    }

    public override void AltFireReleased()
    {


        // Clearing the hold first lets the check below see it as false on this same release.
        if (anim.GetBool("HoldingAltFire"))
        {
            anim.SetBool("HoldingAltFire", false);
        }


        // SetCooldown, AnimateFireWeaponCharged and WeaponFireFeedback all read loadedShells, so
        // they run before FireUltimate, whose ResetCharge sets it to 0.
        if (!loadingBusy && loadedShells > 0 && !anim.GetBool("HoldingAltFire"))
        {
            altFireCooldown = 1f;
            audioSource.Stop();
            SetCooldown();
            AnimateFireWeaponCharged();

            WeaponFireFeedback();
            FireUltimate();
        }

        base.AltFireReleased();
    }

    /// <summary>
    /// Plays the sound for the load about to happen (0 loaded plays the first) and blocks firing
    /// until CheckForAltFire clears loadingBusy.
    /// </summary>
    public void BeginMultiload()
    {

        switch (loadedShells)
        {
            case 0:
                {
                    audioSource.PlayOneShot(soundMultiload1);
                }
                break;
            case 1:
                {
                    audioSource.PlayOneShot(soundMultiload2);
                }
                break;
            case 2:
                {
                    audioSource.PlayOneShot(soundMultiload3);
                }
                break;




        }
        loadingBusy = true;

    }

    public override void WeaponFireFeedback()
    {
        if (PlayerController.main.playerPowerupComponent.powerupTripleDamage)
        {
            PlayerController.main.HitResponseTripleDamage();
        }
        UiController.main.uiCrosshair.ThumpCrosshair();

        // A charged shot plays its own sound for 1, 2 or 3 loads and returns before the normal
        // fire sounds.
        if (loadedShells > 0)
        {
            switch (loadedShells)
            {
                case 1:
                    {
                        audioSource.PlayOneShot(chargedFireSound1);
                    }
                    break;
                case 2:
                    {
                        audioSource.PlayOneShot(chargedFireSound2);
                    }
                    break;
                case 3:
                    {
                        audioSource.PlayOneShot(chargedFireSound3);
                    }
                    break;

            }
            PlayerController.main.CameraShake(1.7f, 0.02f);
            return;
        }

        audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)]);

        if (soundPrimaryFireOverlay != null)
        {
            audioSource.PlayOneShot(soundPrimaryFireOverlay);
        }


        PlayerController.main.CameraShake(1.7f, 0.02f);

    }

    /// <summary>
    /// Any charged shot fires a single tracer; an uncharged shot uses fireCount. The final return
    /// is reached only when loadedShells is outside 0 to 3.
    /// </summary>
    public override int GetFireCount()
    {
        switch (loadedShells)
        {
            case 0:
                {
                    return fireCount;
                }
            case 1:
                {
                    return 1;
                }
            case 2:
                {
                    return 1;
                }
            case 3:
                {
                    return 1;
                }
        }


        return fireCount + (loadedShells * 4);


    }

    public override int GetTracerDamage()
    {
        // Adds 4 damage per load, so 3 loads give base + 12.
        return base.GetTracerDamage() + (4 * loadedShells);
    }

    public override void SpawnBloodHit(RaycastHit hit, AiController getEnemy)
    {
        // A charged hit spawns the explosion for its load count in place of blood; SpawnWallHit
        // does the same for walls.
        switch (loadedShells)
        {
            case 0:
                {
                    base.SpawnBloodHit(hit, getEnemy);
                    break;
                }
            case 1:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot1, hit.point, hit.normal);

                    break;
                }
            case 2:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot2, hit.point, hit.normal);
                    break;
                }
            case 3:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot3, hit.point, hit.normal);
                    break;
                }
        }

    }

    public void SpawnChargedExplosion(PoolManager.PoolObject obj, Vector3 position, Vector3 hitNormal)
    {
        // LookRotation(hitNormal) points the spawned object's forward axis out of the hit surface.
        PoolManager.main.Spawn(obj, position, Quaternion.LookRotation(hitNormal));
    }

    public override void TracerHitShield(RaycastHit hit, Transform hitTrans)
    {
        // A charged tracer makes the shotgunner shield self-destruct instead of taking the base
        // shield handling.
        if (loadedShells > 0 && hit.transform.GetComponent<ThugShotgunnerShield>())
        {
            hit.transform.GetComponent<ThugShotgunnerShield>().SelfDestruct();
            return;
        }
        base.TracerHitShield(hit, hitTrans);
    }

    public override void EnemyHit(RaycastHit hit)
    {
        AiController getEnemy = hit.transform.GetComponent<AiController>();

        // A charged shot also breaks the shield of an enemy flagged as carrying one, and still
        // goes on to apply damage and hit effects.
        if (loadedShells > 0 && getEnemy.special == AiController.AiSpecial.HasShotgunnerShield)
        {
            getEnemy.GetComponentInChildren<ThugShotgunnerShield>().SelfDestruct();
        }

        getEnemy.vitals.TakeDamage(GetTracerDamage(), PlayerController.main.transform, hit.point);
        SpawnBloodHit(hit, getEnemy);
    }

    public override void SpawnWallHit(RaycastHit hit)
    {
        switch (loadedShells)
        {
            case 0:
                {
                    base.SpawnWallHit(hit);
                    break;
                }
            case 1:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot1, hit.point, hit.normal);

                    break;
                }
            case 2:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot2, hit.point, hit.normal);
                    break;
                }
            case 3:
                {
                    SpawnChargedExplosion(PoolManager.PoolObject.WeaponWasterChargedShot3, hit.point, hit.normal);
                    break;
                }
        }
    }

    /// <summary>
    /// Turns off the full-charge light and effect and locks weapon change. Then it fires and
    /// resets; ResetCharge comes after FireTracer, so anything FireTracer reads through the
    /// overrides above still sees the load count.
    /// </summary>
    void FireUltimate()
    {
        // Plays muzzle flash 0 when blasterPrimary is set and flash 1 otherwise.
        fxMuzzleFlash[(blasterPrimary) ? 0 : 1].Play(true);
        fullyChargedLight.SetActive(false);
        fullyChargedFx.Stop();
        LockWeaponChange();

        FireTracer();
        ResetCharge();
    }

    /// <summary>
    /// Each load takes 3 shells and steps the charge through 0.2, 0.6 and 1.0 for the animator
    /// layer, the Charge parameter and the hum volume. The third load also turns on the full-charge
    /// light and effect.
    /// </summary>
    public void LoadShell()
    {
        UiController.main.uiCrosshair.ThumpCrosshair();
        PlayerController.main.inventory.ConsumeAmmo(Inventory.AmmoType.Shells, 3);
        loadedShells += 1;
        switch (loadedShells)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    anim.SetLayerWeight(2, 0.2f);
                    anim.SetFloat("Charge", 0.2f);
                    wasterChargedSource.volume = 0.2f;
                    loadShellFx.Play(true);
                    break;
                }
            case 2:
                {
                    anim.SetLayerWeight(2, 0.6f);
                    anim.SetFloat("Charge", 0.6f);
                    wasterChargedSource.volume = 0.6f;
                    loadShellFx.Play(true);
                    break;
                }
            case 3:
                {
                    anim.SetLayerWeight(2, 1f);
                    anim.SetFloat("Charge", 1f);
                    wasterChargedSource.volume = 1f;
                    loadShellFx.Play(true);
                    fullyChargedLight.SetActive(true);
                    fullyChargedFx.Play(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Clears the load count and the charge visuals and audio. It does not touch the full-charge
    /// light or effect; FireUltimate and OnDisable handle those.
    /// </summary>
    void ResetCharge()
    {
        loadedShells = 0;
        anim.SetLayerWeight(2, 0f);
        anim.SetFloat("Charge", 0f);
        wasterChargedSource.volume = 0f;
    }

    public override void FireWeapon()
    {

        // Resets the charge before the base fire, so a normal shot never uses charged damage or
        // effects.
        ResetCharge();

        base.FireWeapon();

    }

    /// <summary>
    /// extreme indexes fxSteamCooldown; the charge hum is silenced at the same time.
    /// </summary>
    public void ActivateSteamCooldown(int extreme)
    {
        wasterChargedSource.volume = 0f;
        fxSteamCooldown[extreme].Play(true);

    }
    public override void SetCooldown()
    {
        // The switch below overwrites this for 0 to 3 loads: 1 gives 2.3 s, 2 gives 2.4 s and 3
        // gives 2.7 s.
        currentFireCooldown = (loadedShells == 0) ? fireCooldown : 2.7f;
        switch (loadedShells)
        {
            case 0:
                {
                    currentFireCooldown = fireCooldown; break;
                }
            case 1:
                {
                    currentFireCooldown = 2.3f; break;
                }
            case 2:
                {
                    currentFireCooldown = 2.4f; break;
                }
            case 3:
                {
                    currentFireCooldown = 2.7f; break;
                }

        }


        // The shared value stays unhalved, while Fury halves only the weapon's own cooldown; for
        // example 3 loads under Fury give 1.35 s locally and 2.7 s shared.
        PlayerController.main.weaponManager.altFireCooldown_Waster = currentFireCooldown;
        currentFireCooldown = (!PlayerController.main.playerPowerupComponent.powerupFury) ? currentFireCooldown : currentFireCooldown / 2f;
    }

    public override void AnimateFireWeapon()
    {
        anim.SetTrigger("Fire");
    }

    public void AnimateFireWeaponCharged()
    {

        switch (loadedShells)
        {
            case 0:
                {

                    break;
                }
            case 1:
                {
                    anim.SetTrigger("FireCharged1");
                    break;
                }
            case 2:
                {
                    anim.SetTrigger("FireCharged2");
                    break;
                }
            case 3:
                {
                    anim.SetTrigger("FireCharged3");
                    break;
                }

        }
    }

    /// <summary>
    /// Normal fire runs only with no loads and no multiload in progress, and it consumes one unit
    /// of useAmmo.
    /// </summary>
    public override void CheckFireWeapon()
    {
        if (loadingBusy)
            return;
        // The cooldown is set before the ammo check, so it applies whether the shot succeeds or
        // fails.
        if (loadedShells == 0)
            SetCooldown();
        if (loadedShells == 0 && PlayerController.main.inventory.ConsumeAmmo(base.useAmmo, 1))
        {
            CheckFireWeaponSuccess();
        }
        else
        {
            if (loadedShells == 0)
                CheckFireWeaponFailure();
        }
    }

    public override bool CanChangeWeapon()
    {
        // Refuses a weapon switch while any load is held.
        if (loadedShells != 0)
            return false;
        return base.CanChangeWeapon();
    }


    void OnDisable()
    {
        if (loadedShells > 0)
            PlayerController.main.inventory.ammoShells += loadedShells * 3;
        loadedShells = 0;
        anim.SetLayerWeight(2, 0f);
        anim.SetFloat("Charge", 0f);
        wasterChargedSource.volume = 0f;
        fullyChargedFx.Stop();
        fullyChargedLight.SetActive(false);

    }

    public override Vector3 GetSpread()
    {


        // A charged shot has no spread.
        if (loadedShells > 0)
        {
            return Vector3.zero;
        }

        float x = UnityEngine.Random.Range(-tracerSpread, tracerSpread);
        float y = UnityEngine.Random.Range(-tracerSpread, tracerSpread);
        float z = UnityEngine.Random.Range(-tracerSpread, tracerSpread);

        // Only uncharged shots reach here, where loadedShells is 0, so each factor is 1.
        x *= 1f + (0.8f * loadedShells);
        y *= 1f + (0.8f * loadedShells);
        z *= 1f + (0.8f * loadedShells);

        y *= 0.3f; //make lower lethal     
        // The spread-reduction powerup multiplies the whole vector by 0.
        return new Vector3(x, y, z) * (PlayerController.main.playerPowerupComponent.powerupSpreadReduction ? 0f : 1f);
    }

}
