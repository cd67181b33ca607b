/*
 * A scoped charge weapon built on the tracer gun. Holding alt fire hides the weapon model and
 * shows a sniper scope, and while scoped the normal fire check is switched off so PreUpdate
 * handles primary fire itself. Holding primary fire charges for about a second, with a charge-up
 * sound that hands over to a looping hold sound. On release, a short charge fires a normal shot
 * and a charge past one second tries a teleport. A teleport works only on an enemy under 300
 * health: it moves the player to the hit point over about 0.4 s and gibs that enemy on arrival.
 */
using System.Collections;
using UnityEngine;

public class HudWeaponTelefragger : HudWeaponTracer
{
    public SkinnedMeshRenderer[] renderers;

    /// <summary>
    /// True from AltFireHeld until AltFireReleased; gates charging in PreUpdate and turns off
    /// CheckFireWeapon.
    /// </summary>
    private bool scoped;

    /// <summary>
    /// Seconds primary fire has been held while scoped. It stops growing once it reaches 1 and is
    /// reset on release, on alt release and on a failed teleport.
    /// </summary>
    private float chargeTime;

    public AudioClip soundTelefragStart;

    public AudioClip soundTelefragEnd;

    public AudioClip soundTelefragFail;

    public AudioSource audioSourceCharge;

    public AudioClip soundTelefragChargeUp;

    public AudioClip soundTelefragChargeUpHold;

    public override void AnimateFireWeapon()
    {
        anim.SetTrigger("Fire");
    }

    public override void AltFireHeld()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
        if (!scoped)
        {
            scoped = true;
        }
        UiController.main.uiCrosshair.Hide();
        UiController.main.uiCrosshair.crosshairSniperScope.enabled = true;
        PlayerController.main.zoomTarget = -90f;
        base.AltFireHeld();
    }

    public override void Unequip()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
        UiController.main.uiCrosshair.Reveal();
        UiController.main.uiCrosshair.crosshairSniperScope.enabled = false;
        base.Unequip();
    }

    public override void AltFireReleased()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
        UiController.main.uiCrosshair.Reveal();
        UiController.main.uiCrosshair.crosshairSniperScope.enabled = false;
        audioSourceCharge.Stop();
        audioSourceCharge.loop = false;
        if (scoped)
        {
            scoped = false;
        }
        chargeTime = 0f;
        PlayerController.main.zoomTarget = 0f;
        base.AltFireReleased();
    }

    public override void PreUpdate()
    {
        // The release branch is tested first, so a release frame never also adds charge. It also
        // waits for the fire cooldown to run out.
        if (scoped && InputController.main.GetPrimaryFireReleased() && currentFireCooldown <= 0f)
        {
            audioSourceCharge.Stop();
            audioSourceCharge.loop = false;
            // Charge must exceed one second; releasing at 0.7 s, for example, gives an ordinary
            // shot through ForceFire.
            if (chargeTime > 1f)
            {
                Teleport();
            }
            else
            {
                ForceFire();
            }
            chargeTime = 0f;
        }
        else if (scoped && InputController.main.GetPrimaryFire() && chargeTime < 1f)
        {
            if (!audioSourceCharge.isPlaying)
            {
                audioSourceCharge.loop = false;
                audioSourceCharge.PlayOneShot(soundTelefragChargeUp);
            }
            // Past 0.9 s the one-shot charge-up clip gives way to the looping hold clip. The loop
            // flag stops this switch from restarting every frame.
            if (chargeTime > 0.9f && !audioSourceCharge.loop)
            {
                audioSourceCharge.loop = true;
                audioSourceCharge.clip = soundTelefragChargeUpHold;
                audioSourceCharge.Play();
            }
            chargeTime += Time.deltaTime;
        }
        base.PreUpdate();
    }

    public override void CheckFireWeapon()
    {
        if (!scoped)
        {
            base.CheckFireWeapon();
        }
    }

    private void Teleport()
    {
        Vector3 cameraPosition = PlayerController.main.cameraTransform.position;
        RaycastHit hitInfo = default(RaycastHit);
        // A thin 0.04-radius cast reaching 1000 units along the view. On a miss, hitInfo.transform
        // stays null and the teleport fails.
        Physics.SphereCast(cameraPosition, 0.04f, PlayerController.main.cameraTransform.forward, out hitInfo, 1000f, PlayerController.main.layerMaskTracers);
        AiController victim = null;
        if (hitInfo.transform != null && hitInfo.transform.tag == "Enemy")
        {
            AiController hitAi = hitInfo.transform.GetComponent<AiController>();
            int health = hitAi.vitals.health;
            // Only enemies below 300 health can be telefragged; tougher ones fall through to the
            // fail sound.
            if (health < 300)
            {
                victim = hitAi;
            }
        }
        if (!victim)
        {
            chargeTime = 0f;
            audioSource.PlayOneShot(soundTelefragFail);
        }
        else
        {
            StartCoroutine(TeleportMove(hitInfo.point, victim));
        }
    }

    private IEnumerator TeleportMove(Vector3 target, AiController killAi)
    {
        audioSource.PlayOneShot(soundTelefragStart);
        // Movement control stays off for the whole move so input cannot fight the scripted
        // position.
        PlayerController.main.playerMoveComponent.control.enabled = false;
        Vector3 startPos = PlayerController.main.transform.position;
        float progress = 0f;
        while (progress < 1f)
        {
            // Progress advances deltaTime/0.4 each frame, so the move takes about 0.4 s, roughly
            // 24 frames at 60 fps.
            progress += Time.deltaTime / 0.4f;
            PlayerController.main.zoomTarget = Mathf.Lerp(90f, 0f, progress);
            PlayerController.main.transform.position = Vector3.Lerp(startPos, target, progress);
            yield return null;
        }
        // Snaps exactly onto the hit point and returns control before the enemy is killed.
        PlayerController.main.transform.position = target;
        PlayerController.main.playerMoveComponent.control.enabled = true;
        // The enemy may have been destroyed during the move, and Unity's null check catches that.
        if (killAi != null)
        {
            killAi.vitals.Gib();
        }
        audioSource.PlayOneShot(soundTelefragEnd);
        PoolManager.main.Spawn(PoolManager.PoolObject.FxTeleportInstant, target, Quaternion.identity);
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Blue);
    }

    /// <summary>
    /// Fires one shot outside CheckFireWeapon, which is suppressed while scoped. The cooldown is
    /// set first, then ammo is consumed unless useAmmo is zero. On success the full fire sequence
    /// runs; otherwise any held fire stops and a random dry-fire clip plays.
    /// </summary>
    private void ForceFire()
    {
        SetCooldown();
        if ((int)useAmmo == 0 || PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
        {
            if (!fireHeld)
            {
                fireHeld = true;
                PrimaryFireStart();
            }
            WeaponFireFeedback();
            FireWeapon();
            AnimateFireWeapon();
            if (fireCasingSounds.Length != 0)
            {
                DropCasing();
            }
            return;
        }
        if (fireHeld)
        {
            PrimaryFireStop();
            fireHeld = false;
        }
        audioSource.PlayOneShot(fireDrySounds[Random.Range(0, fireDrySounds.Length)]);
    }
}
