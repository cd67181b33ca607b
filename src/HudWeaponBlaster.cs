/*
 * Runs a two-form blaster: the pistol form fires ordinary tracers, and holding alt fire switches
 * to a charged lock-on form. In that form each frame a spherecast from the camera fills up to five
 * target slots, the charge climbs toward 99, and curved line renderers are drawn from the muzzle
 * to each slot's marker. Releasing alt fire with enough charge and at least one target spends 10
 * bullets and runs FireUponTargets, which hits every locked target and then calls EndAlt.
 * altTargeting, uiTargetDisplays and trackerLineRenderer share slot indices, and isPistolForm
 * switches the behaviour of every override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudWeaponBlaster : HudWeaponTracer
{
    /// <summary>
    /// One line per target slot, filled in Awake; the index matches altTargeting and
    /// uiTargetDisplays.
    /// </summary>
    public LineRenderer[] trackerLineRenderer = new LineRenderer[5];
    /// <summary>
    /// Arc offsets rolled once per switch into the lock-on form, so each slot's line keeps a steady
    /// bend while tracking.
    /// </summary>
    public Vector3[] trackerRandomOffsetVec = new Vector3[5];

    public ParticleSystem[] uziMuzzleFlashes;
    public AudioClip[] uziFireSounds;
    public AudioClip transformSound;

    [HideInInspector]
    public bool isPistolForm = true;

    public Material smartBulletMaterial;
    public TextMesh targetDisplayCount;
    public Transform jiggleHand;

    /// <summary>
    /// Charge from 0 to 99; it rises only in the lock-on form and drives damage, effect scale, hand
    /// jiggle and the on-screen counter.
    /// </summary>
    private float chargedShotAmount;

    public AudioSource gunSpinning;
    public AudioSource audioSourceCharge;
    public AudioClip chargeSound;
    public AudioClip chargeSoundHold;
    public AudioClip soundOutOfAmmo;
    /// <summary>
    /// Local one-second throttle on alt fire, separate from the weapon manager's shared magnum
    /// cooldown.
    /// </summary>
    private float altFireCooldown;

    private float lastSoundPlayed;
    public AudioClip soundChargeEndPremature;

    public int pistolFormTracerDamage;

    public MagnumTarget[] uiTargetDisplays;

    public AudioClip soundTrackerTargetDestroyed;
    public AudioClip soundTrackerRemoveTargets;

    public Transform chargeFx;

    public ParticleSystem fireFx;
    public AudioClip soundBlow;
    public ParticleSystem fxChargeShotMax;

    public AnimationCurve offsetCurve;
    public AiController[] altTargeting = new AiController[5];
    public AudioClip soundFireUltra;
    public Light[] chargeShotBarrelBurn;
    public ParticleSystem fxSmokeEndBlow;

    /// <summary>
    /// Replaces each array entry with a freshly created renderer, so the slot count follows the
    /// array length (5 by default). Reading .material gives each renderer its own material
    /// instance, so the per-slot float settings stay independent.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < trackerLineRenderer.Length; i++)
        {
            GameObject newObjectBeam = new GameObject("magnumTrackerLine");
            LineRenderer newLineRenderer = newObjectBeam.AddComponent<LineRenderer>();
            newLineRenderer.textureMode = LineTextureMode.Tile;
            newLineRenderer.SetPosition(0, Vector3.zero);
            newLineRenderer.SetPosition(1, Vector3.zero);
            newLineRenderer.widthMultiplier = 0.05f;
            newLineRenderer.material = smartBulletMaterial;
            trackerLineRenderer[i] = newLineRenderer;
            trackerLineRenderer[i].material.SetFloat("_IsTargeting", 1f);
        }
    }

    public override void SetCooldown()
    {
        // Example: the lock-on form uses 0.08 s, and Fury halves that to 0.04 s.
        currentFireCooldown = isPistolForm ? fireCooldown : 0.08f;
        currentFireCooldown = !PlayerController.main.playerPowerupComponent.powerupFury ? currentFireCooldown : currentFireCooldown / 2;
    }

    private void OnDisable()
    {
        // Zeroes all five target percentages so no lock readout stays on screen after the weapon
        // is put away.
        UiController.main.SetMagnumTargetPercentage(0f, 0f, 0f, 0f, 0f);
        ClearTargetRenderers();
        targetDisplayCount.text = "";
    }

    public override void PreUpdate()
    {
        // The spin loop fades toward full volume in the lock-on form and toward silence in pistol
        // form, at a rate of 3 per second.
        gunSpinning.volume = Mathf.Lerp(gunSpinning.volume, isPistolForm ? 0 : 1, 3f * Time.deltaTime);
        base.PreUpdate();
        // Target scanning and tracking run only while in the lock-on form.
        if (isPistolForm) return;
        TraceFindTargets();
        TrackTarget();
    }

    /// <summary>
    /// Resets to pistol form with no charge, no lit barrels and empty slots on each enable;
    /// ClearAllTargets is called without its sound.
    /// </summary>
    public override void PostOnEnable()
    {
        base.PostOnEnable();
        chargedShotAmount = 0f;
        isPistolForm = true;
        targetDisplayCount.text = "";
        weaponIsLocked = false;

        for (int i = 0; i < chargeShotBarrelBurn.Length; i++) chargeShotBarrelBurn[i].intensity = 0;
        ClearAllTargets(false);
    }

    private void LateUpdate()
    {
        if (altFireCooldown > 0f) altFireCooldown -= Time.deltaTime;

        // Example: a charge of 49.5 gives a scale of 0.35 on each axis.
        chargeFx.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.7f, 0.7f, 0.70f), chargedShotAmount / 99f);

        // Shaking and jiggle follow chargedShotAmount even in pistol form, until EndAlt resets it
        // after a shot.
        if (chargedShotAmount > 5f)
        {
            float ratio = chargedShotAmount / 99f;
            float offsetConst = 2.5f;
            // Each axis is drawn from ±2.5·ratio; at ratio 0.5 that is ±1.25, then scaled by 50
            // per second, or 120 once ratio reaches 0.97 (charge ≈ 96).
            Vector3 jiggleVec = new Vector3(
                Random.Range(Mathf.Lerp(0, -offsetConst, ratio), Mathf.Lerp(0, offsetConst, ratio)),
                Random.Range(Mathf.Lerp(0, -offsetConst, ratio), Mathf.Lerp(0, offsetConst, ratio)),
                Random.Range(Mathf.Lerp(0, -offsetConst, ratio), Mathf.Lerp(0, offsetConst, ratio)));
            jiggleHand.localEulerAngles += jiggleVec * (ratio < 0.97f ? 50 : 120) * Time.deltaTime;
            PlayerController.main.CameraShake(Mathf.Lerp(0f, 0.7f, chargedShotAmount / 99f), 0.05f);

            if (chargedShotAmount > 98)
            {
                // The loop flag acts as a once-only guard: the hold clip and max-charge effect
                // start a single time, and the flag is cleared only when alt fire is pressed
                // again.
                if (!audioSourceCharge.loop)
                {
                    audioSourceCharge.loop = true;
                    audioSourceCharge.clip = chargeSoundHold;
                    audioSourceCharge.Play();
                    fxChargeShotMax.Play();
                }
            }
        }

        if (isPistolForm) return;
        TargetMarkerLineTrack();
        // At 55 per second the cap of 99 takes 1.8 s, and Fury halves that to 0.9 s; the 20 needed
        // to fire takes about 0.36 s at the base rate.
        chargedShotAmount += (PlayerController.main.playerPowerupComponent.powerupFury ? 110 : 55) * Time.deltaTime;
        if (chargedShotAmount > 99) chargedShotAmount = 99;
        targetDisplayCount.text = Mathf.Round(chargedShotAmount).ToString();
    }

    public override void FixedUpdatePost()
    {
        // Doubles the charge sound's pitch under Fury, the same condition that doubles the charge
        // rate.
        audioSourceCharge.pitch = PlayerController.main.playerPowerupComponent.powerupFury ? 2f : 1f;
    }

    private void PlayOutOfAmmoSound()
    {
        // Limits the sound, animation and lock to once per 0.1 s, however often the button is
        // pressed.
        if (Time.timeSinceLevelLoad - lastSoundPlayed > 0.1f)
        {
            anim.SetTrigger("CheckAmmo");
            SetWeaponLocked(true);
            lastSoundPlayed = Time.timeSinceLevelLoad;
            audioSource.PlayOneShot(soundOutOfAmmo);
        }
    }

    public override void AltFireHeld()
    {
        if (altFireCooldown > 0f)
        {
            return;
        }

        // The shared magnum cooldown is set to 3 after a volley lands in FireUponTargets.
        if (PlayerController.main.weaponManager.altFireCooldown_Magnums > 0)
        {
            PlayerController.main.weaponManager.PlayCooldownErrorSound();
            return;
        }

        altFireCooldown = 1f;
        base.AltFireHeld();

        if (isPistolForm)
        {
            // Ten bullets must be in stock to start charging, but they are consumed only when a
            // volley fires on release.
            if (PlayerController.main.inventory.ammoBullets < 10)
            {
                PlayOutOfAmmoSound();
                return;
            }

            audioSourceCharge.loop = false;
            audioSourceCharge.PlayOneShot(chargeSound);

            PlayerController.main.zoomTarget = -12f;
            anim.SetTrigger("GotoUzi");
            targetDisplayCount.text = "0";

            // Hard-coded to five slots: x and z in ±1.5 and y in 0 to 2, so every arc bends upward
            // or stays level.
            for (int i = 0; i < 5; i++)
            {
                trackerRandomOffsetVec[i] = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(0f, 2f), Random.Range(-1.5f, 1.5f));

            }
            isPistolForm = false;
        }
    }

    public override void AltFireReleased()
    {
        base.AltFireReleased();
        UiController.main.SetMagnumTargetPercentage(0f, 0f, 0f, 0f, 0f);

        if (!isPistolForm)
        {
            // Releasing under 20 charge returns here without leaving the lock-on form, so charging
            // and tracking go on.
            if (chargedShotAmount < 20)
            {
                return;
            }

            audioSourceCharge.Stop();
            audioSourceCharge.clip = null;

            // With targets, the form flips to pistol below but the charge stays until EndAlt runs
            // at the end of the coroutine.
            if (HasValidTargets())
            {

                if (PlayerController.main.playerPowerupComponent.powerupTripleDamage)
                    PlayerController.main.HitResponseTripleDamage();
                PlayerController.main.inventory.ConsumeAmmo(useAmmo, 10);
                StartCoroutine(FireUponTargets());
            }
            else
            {

                audioSourceCharge.Stop();
                audioSourceCharge.clip = null;
                audioSourceCharge.PlayOneShot(soundChargeEndPremature);
                PlayerController.main.zoomTarget = 0f;
                anim.SetTrigger("GotoPistol");
                chargedShotAmount = 0;
                targetDisplayCount.text = "";

            }
            fxChargeShotMax.Stop();
            isPistolForm = true;
        }
    }

    /// <summary>
    /// Runs as the last step of FireUponTargets; it clears slots with the removal sound, resets
    /// charge and text, and flattens the lines.
    /// </summary>
    private void EndAlt()
    {
        ClearAllTargets(true);
        chargedShotAmount = 0f;
        targetDisplayCount.text = "";
        ClearTargetRenderers();
    }

    public override void WeaponFireEffects()
    {
        if (isPistolForm)
        {
            // blasterPrimary chooses between the two barrels' muzzle flashes.
            fxMuzzleFlash[blasterPrimary ? 0 : 1].Play(true);
        }
        else
        {
            uziMuzzleFlashes[blasterPrimary ? 0 : 1].Play(true);
        }
        FireTracer();
    }

    public override Vector3 GetSpread()
    {
        float spreadRandomX = Random.Range(-tracerSpread, tracerSpread);
        float spreadRandomY = Random.Range(-tracerSpread, tracerSpread);
        float spreadRandomZ = Random.Range(-tracerSpread, tracerSpread);

        if (isPistolForm)
        {
            return new Vector3(spreadRandomX, spreadRandomY, spreadRandomZ);
        }
        else
        {
            // In the lock-on form the same random roll is scaled 33 times; a tracerSpread of 0.01
            // becomes ±0.33.
            return new Vector3(spreadRandomX, spreadRandomY, spreadRandomZ) * 33f;
        }
    }

    public override void WeaponFireFeedback()
    {
        if (PlayerController.main.playerPowerupComponent.powerupTripleDamage)
            PlayerController.main.HitResponseTripleDamage();
        UiController.main.uiCrosshair.ThumpCrosshair();
        PlayerController.main.CameraShake(1.7f, 0.02f);

        if (isPistolForm)
        {
            audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)]);
        }
        else
        {
            audioSource.PlayOneShot(uziFireSounds[Random.Range(0, uziFireSounds.Length)]);
        }
    }

    public override int GetTracerDamage()
    {
        return isPistolForm ? pistolFormTracerDamage : base.GetTracerDamage();
    }

    public void TraceFindTargets()
    {
        RaycastHit hit = new RaycastHit();

        // Casts 1000 units along the camera's forward ray against the tracer layer mask, with the
        // tracer's sphere radius.
        if (Physics.SphereCast(PlayerController.main.cameraTransform.position,
            GetTracerSpherecastSize(),
            PlayerController.main.cameraTransform.forward,
            out hit,
            1000f,
            PlayerController.main.layerMaskTracers))
        {
            // Only living enemies that take regular damage are locked on; the tag is checked
            // before AiController is fetched.
            if (hit.transform.tag == "Enemy" && hit.transform.GetComponent<AiController>().vitals.isAlive)
            {
                if (hit.transform.GetComponent<AiController>().vitals.takesRegularDamage)
                {
                    SetNewTarget(hit.transform.GetComponent<AiController>());
                }
            }
        }
    }

    /// <summary>
    /// Skips an enemy already in a slot (compared by transform) and places a new one in the first
    /// empty slot; when all slots are full the enemy is ignored.
    /// </summary>
    public void SetNewTarget(AiController aic)
    {
        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] != null)
                if (altTargeting[i].transform == aic.transform)
                    return;
        }

        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] == null)
            {
                altTargeting[i] = aic;
                uiTargetDisplays[i].gameObject.SetActive(true);
                return;
            }
        }
    }

    public void TrackTarget()
    {
        float[] targetPercent = new float[5];

        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] != null)
            {
                // A dead target frees its slot and flattens all five lines, not just its own; live
                // slots redraw on the next LateUpdate.
                if (!altTargeting[i].vitals.isAlive)
                {
                    ClearTargetRenderers();
                    altTargeting[i] = null;
                    uiTargetDisplays[i].gameObject.SetActive(false);
                    UiController.main.audioSource.PlayOneShot(soundTrackerTargetDestroyed, 3f);
                }
                else
                {
                    // Ratio of the current volley damage to remaining health; for example, a
                    // charge of 99 deals 272, so a target with 544 health shows 0.5. Empty slots
                    // stay 0.
                    targetPercent[i] = (float)GetTrackFireDamage() / (float)altTargeting[i].vitals.health;
                    uiTargetDisplays[i].transform.position = altTargeting[i].headVector.position;
                }
            }
        }

        UiController.main.SetMagnumTargetPercentage(targetPercent[0], targetPercent[1], targetPercent[2], targetPercent[3], targetPercent[4]);
    }

    public void ClearAllVisualMarkers()
    {
        for (int i = 0; i < altTargeting.Length; i++)
        {
            uiTargetDisplays[i].gameObject.SetActive(false);
        }
    }

    public void ClearAllTargets(bool playSound)
    {
        // Returns before touching targets when no player exists, for example if the weapon is
        // enabled before the player.
        if (!PlayerController.main)
            return;
        if (playSound)
            UiController.main.audioSource.PlayOneShot(soundTrackerRemoveTargets, 1.5f);
        PlayerController.main.zoomTarget = 0f;

        for (int i = 0; i < altTargeting.Length; i++)
        {
            altTargeting[i] = null;
            uiTargetDisplays[i].gameObject.SetActive(false);
        }
    }

    public override void AnimateFireWeapon()
    {
        if (isPistolForm)
        {
            anim.SetTrigger(blasterPrimary ? "Fire1" : "Fire2");
        }
    }

    private void TargetMarkerLineTrack()
    {
        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] != null)
            {
                // Starts 0.2 units below the first muzzle flash.
                Vector3 fromVector = fxMuzzleFlash[0].transform.position - fxMuzzleFlash[0].transform.up * 0.2f;
                Vector3 toVector = uiTargetDisplays[i].transform.position;
                Vector3 randomOffset = trackerRandomOffsetVec[i];
                trackerLineRenderer[i].positionCount = 30;
                // Thirty points at j/30, so the last point sits at 29/30 of the way to the marker;
                // the offset is scaled along the length by offsetCurve.
                for (int j = 0; j < 30; j++)
                {
                    Vector3 lerpPoint = Vector3.Lerp(fromVector, toVector, (float)j / 30f);
                    trackerLineRenderer[i].SetPosition(j, lerpPoint +
                        randomOffset * offsetCurve.Evaluate((float)j / 30f));
                }
            }
        }
    }

    private int GetTrackFireDamage()
    {
        // Example: a charge of 20 gives 55, and 99 gives round(272.25) = 272.
        return Mathf.RoundToInt((float)chargedShotAmount * 2.75f);

    }

    private IEnumerator FireUponTargets()
    {
        StartCoroutine(AnimateBarrelBurn());
        audioSource.PlayOneShot(soundBlow);
        weaponIsLocked = true;
        // Waits one frame after the blow sound and barrel glow before dealing damage.
        yield return null;
        fireFx.Play(true);
        int hitCount = 0;
        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] != null)
            {
                // Turns off the targeting look so AnimateSmartBullet can sweep _Percentage along
                // the line.
                trackerLineRenderer[i].material.SetFloat("_IsTargeting", 0f);
                hitCount++;
                Vector3 fromVector = fxMuzzleFlash[0].transform.position;
                Vector3 toVector = uiTargetDisplays[i].transform.position;
                // Unlike tracking, the firing arc gets a new random offset in ±1 on each axis for
                // each shot.
                Vector3 randomOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

                trackerLineRenderer[i].positionCount = 30;
                for (int j = 0; j < 30; j++)
                {
                    Vector3 lerpPoint = Vector3.Lerp(fromVector, toVector, (float)j / 30f);
                    trackerLineRenderer[i].SetPosition(j, lerpPoint +
                        randomOffset * offsetCurve.Evaluate((float)j / 30f));
                }

                // Damage is read from the charge at firing time; the hit point is placed one unit
                // above the target's origin.
                altTargeting[i].vitals.TakeDamage(GetTrackFireDamage(), transform, altTargeting[i].transform.position + new Vector3(0, 1f, 0));
                altTargeting[i].vitals.GotoFlinch();
                fxMuzzleFlash[0].Play(true);
                DropCasing();

                StartCoroutine(AnimateSmartBullet(i));
                PlayerController.main.CameraShake(2.0f, 0.5f);
            }
        }

        // Only a volley that hit something sets the shared 3-second magnum cooldown and plays the
        // final feedback.
        if (hitCount > 0)
        {
            UiController.main.uiCrosshair.ThumpCrosshair();
            PlayerController.main.CameraShake(3.7f, 0.02f);
            anim.SetTrigger("AltFireForward");
            audioSource.PlayOneShot(soundFireUltra);
            PlayerController.main.weaponManager.altFireCooldown_Magnums = 3;
        }

        // Lines stay visible for 0.05 s before being flattened and the state is reset.
        yield return new WaitForSeconds(0.05f);
        ClearTargetRenderers();
        EndAlt();
    }

    private void ClearTargetRenderers()
    {
        // Iterates a fixed five slots and skips entries that are missing or destroyed.
        for (int i = 0; i < 5; i++)
        {
            if (trackerLineRenderer[i])
            {
                for (int j = 0; j < trackerLineRenderer[i].positionCount; j++)
                {
                    trackerLineRenderer[i].SetPosition(j, Vector3.zero);
                }
            }

        }
    }

    private IEnumerator AnimateSmartBullet(int index)
    {
        float t = 0f;
        trackerLineRenderer[index].textureMode = LineTextureMode.Stretch;
        while (t < 1f)
        {
            trackerLineRenderer[index].material.SetFloat("_Percentage", t);
            // Dividing by 0.2 makes the sweep from 0 to 1 take about 0.2 s.
            t += Time.deltaTime / 0.2f;
            yield return null;
        }
        trackerLineRenderer[index].material.SetFloat("_Percentage", 1f);
        trackerLineRenderer[index].textureMode = LineTextureMode.Tile;
    }

    private bool HasValidTargets()
    {
        return GetTargetCount() > 0;
    }

    private int GetTargetCount()
    {
        int count = 0;
        for (int i = 0; i < altTargeting.Length; i++)
        {
            if (altTargeting[i] != null)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Pistol form uses the base tracer shot; otherwise it starts a volley directly.
    /// </summary>
    public override void FireWeapon()
    {
        if (isPistolForm)
        {
            base.FireWeapon();
        }
        else
        {
            StartCoroutine(FireUponTargets());
        }
    }

    public override void CheckFireWeaponSuccess()
    {
        if (isPistolForm)
        {
            // The first shot of a hold calls PrimaryFireStart; later shots only give feedback.
            if (!fireHeld)
            {
                fireHeld = true;
                PrimaryFireStart();
            }
            WeaponFireFeedback();
            AnimateFireWeapon();
            if (fireCasingSounds.Length > 0)
                DropCasing();
        }
        FireWeapon();
    }

    public override void CheckFireWeapon()
    {
        // Primary fire does nothing in the lock-on form; the inner isPistolForm test is therefore
        // always true here.
        if (!isPistolForm) return;
        SetCooldown();
        // Ammo is consumed per shot unless the weapon's ammo type is NotSet.
        if (!isPistolForm || useAmmo == Inventory.AmmoType.NotSet || PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
        {
            CheckFireWeaponSuccess();
        }
        else
        {
            CheckFireWeaponFailure();
        }
    }

    private IEnumerator AnimateBarrelBurn()
    {
        // Lights hold 5000 for 0.2 s, then fall 2000 per second, reaching zero about 2.5 s later.
        foreach (var item in chargeShotBarrelBurn)
        {
            item.intensity = 5000f;
        }
        yield return new WaitForSeconds(0.2f);
        float inten = 5000;
        while (inten > 0)
        {
            inten -= 2000f * Time.deltaTime;
            foreach (var item in chargeShotBarrelBurn)
            {
                item.intensity = inten;
            }
            yield return null;
        }

        // Sets an exact zero, since the last decrement can leave the value below zero.
        foreach (var item in chargeShotBarrelBurn)
        {
            item.intensity = 0;
        }
    }

    public override void StopSmoke()
    {
        // Also stops the looping charge hold sound and the max-charge effect while switching from
        // normal smoke to the end-of-blow smoke.
        audioSourceCharge.Stop();
        audioSourceCharge.clip = null;

        fxChargeShotMax.Stop();
        fxSmokeEndBlow.Play();
        fxSmoke.Stop();
    }
}
