/*
 * Base behaviour for a first-person held weapon, with subclasses filling in the virtual hooks.
 * Update checks locks and input and, once the cooldown and any recent UI interaction have run out,
 * fires through CheckFireWeapon. That method resets the cooldown, spends ammo, and runs either
 * feedback, FireWeapon, the fire animation and the casing sound, or the dry-fire path. FixedUpdate
 * counts the cooldown down, feeds animator parameters and places the weapon on screen. The weapon
 * level read from persistent data picks which upgrade renderers show and unlocks alternate fire
 * above level 1.
 */
using UnityEngine;

public class HudWeapon : MonoBehaviour
{
    public Inventory.WeaponType assignedWeaponType;

    /// <summary>
    /// Seconds between shots; GetFireCooldown halves it under the fury powerup or overdrive.
    /// </summary>
    public float fireCooldown = 0.1f;

    /// <summary>
    /// Amount of useAmmo taken per shot.
    /// </summary>
    public int consumeAmmoOnUse = 1;

    /// <summary>
    /// One renderer set per upgrade level; SetWeaponLevel shows only the current level's set.
    /// </summary>
    public SkinnedMeshRenderer[] upgradeRenderers_level1;

    public SkinnedMeshRenderer[] upgradeRenderers_level2;

    public SkinnedMeshRenderer[] upgradeRenderers_level3;

    public MeshRenderer[] upgradeRenderers_level1_meshRenderer;

    public MeshRenderer[] upgradeRenderers_level2_meshRenderer;

    public MeshRenderer[] upgradeRenderers_level3_meshRenderer;

    /// <summary>
    /// Chosen in FixedUpdate by GameSettings.main.HudWeaponPosition(): 0 regular, 1 center, 2 left.
    /// </summary>
    public Vector3 weaponPositionRegular;

    public Vector3 weaponPositionCenter;

    public Vector3 weaponPositionLeft;

    /// <summary>
    /// Renderers whose material _Blood value SetBloodAmount drives.
    /// </summary>
    public SkinnedMeshRenderer[] meshRenderers;

    public Animator anim;

    public AudioSource audioSource;

    public AudioClip[] fireSounds;

    public AudioClip[] fireDrySounds;

    public AudioClip[] fireCasingSounds;

    public AudioClip cleanBloodSound;

    /// <summary>
    /// Paired by index with idleFidgetSounds; the sound array may be shorter, which leaves the
    /// later fidgets silent.
    /// </summary>
    public string[] idleFidgetAnims;

    public AudioClip[] idleFidgetSounds;

    public int headshotDamageAdditive;

    /// <summary>
    /// Counts down in FixedUpdate; Update won't fire while it is above zero.
    /// </summary>
    [HideInInspector]
    public float currentFireCooldown;

    /// <summary>
    /// Ammo type spent per shot; None fires without touching the inventory.
    /// </summary>
    public Inventory.AmmoType useAmmo;

    /// <summary>
    /// Blocks input in Update and skips FixedUpdatePost; LockWeapon and CleanWeapon set it, and
    /// UnlockWeapon and WeaponReady clear it.
    /// </summary>
    public bool weaponIsLocked;

    /// <summary>
    /// When true, alternate-fire release is handled before the cooldown check; otherwise only once
    /// the cooldown has expired.
    /// </summary>
    public bool altFireReleasedIgnoreCooldown;

    /// <summary>
    /// True from the first shot of a held trigger until release or a dry fire, bracketing
    /// PrimaryFireStart and PrimaryFireStop.
    /// </summary>
    public bool fireHeld;

    /// <summary>
    /// Set on a dry fire and cleared by the next successful shot.
    /// </summary>
    private bool switchWeaponNextRefire;

    public AudioClip soundPrimaryFireOverlay;
    /// <summary>
    /// Set on every enable and cleared only by WeaponReady, so a freshly shown weapon can't fire
    /// until then.
    /// </summary>
    private bool weaponLoadLock;
    /// <summary>
    /// Separate lock on switching weapons, read by CanChangeWeapon; it does not block firing.
    /// </summary>
    private bool weaponLocked;
    public ParticleSystem fxSmoke;

    public void SetWeaponLevel()
    {
        // Levels 1 to 3 enable exactly that level's renderers and hide the other two sets; level 0
        // and any other value change nothing.
        switch (GetWeaponLevel())
        {
            default:
                return;
            case 0:
                return;
            case 1:
                {
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level1)
                    {
                        skinnedMeshRenderer.enabled = true;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level2)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level3)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level1_meshRenderer)
                    {
                        meshRenderer.enabled = true;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level2_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level3_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    return;
                }
            case 2:
                {
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level1)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level2)
                    {
                        skinnedMeshRenderer.enabled = true;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level3)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level1_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level2_meshRenderer)
                    {
                        meshRenderer.enabled = true;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level3_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    return;
                }
            case 3:
                {
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level1)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level2)
                    {
                        skinnedMeshRenderer.enabled = false;
                    }
                    foreach (SkinnedMeshRenderer skinnedMeshRenderer in upgradeRenderers_level3)
                    {
                        skinnedMeshRenderer.enabled = true;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level1_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level2_meshRenderer)
                    {
                        meshRenderer.enabled = false;
                    }
                    foreach (MeshRenderer meshRenderer in upgradeRenderers_level3_meshRenderer)
                    {
                        meshRenderer.enabled = true;
                    }
                    return;
                }
        }
    }

    public void SetBloodAmount(float amount)
    {
        foreach (SkinnedMeshRenderer skinnedMeshRenderer in meshRenderers)
        {
            skinnedMeshRenderer.material.SetFloat("_Blood", amount);
        }
    }

    public virtual void PlayFidgetAnimation()
    {
        // Picks a random fidget index; the sound plays only when that index also has a clip.
        int fidgetIndex = Random.Range(0, idleFidgetAnims.Length);
        if (fidgetIndex < idleFidgetSounds.Length)
        {
            audioSource.PlayOneShot(idleFidgetSounds[fidgetIndex]);
        }
        if (fidgetIndex < idleFidgetAnims.Length)
        {
            anim.SetTrigger(idleFidgetAnims[fidgetIndex]);
        }
    }

    public virtual void Unequip() { }

    public virtual void FixedUpdatePre() { }

    private void FixedUpdate()
    {
        // The pre-hook and walk animation run even while the player is dead or hard-locked;
        // everything after the check does not.
        FixedUpdatePre();
        UpdateWalkSpeed();
        if (!PlayerController.main.vitalsComponent.IsAlive() || PlayerController.main.PlayerIsHardlocked())
        {
            return;
        }
        // Hero time counts the cooldown down twice as fast, so a 0.1 second cooldown clears in
        // 0.05 seconds.
        float cooldownRate = (PlayerController.main.heroTimeIsActive ? 2f : 1f);
        if (currentFireCooldown > 0f)
        {
            currentFireCooldown -= Time.deltaTime * cooldownRate;
        }
        UpdatePowerupStatus();
        // Any other setting value leaves the weapon where it is.
        switch (GameSettings.main.HudWeaponPosition())
        {
            case 0:
                base.transform.localPosition = weaponPositionRegular;
                break;
            case 1:
                base.transform.localPosition = weaponPositionCenter;
                break;
            case 2:
                base.transform.localPosition = weaponPositionLeft;
                break;
        }
        if (!weaponIsLocked)
        {
            FixedUpdatePost();
        }
    }

    private void UpdatePowerupStatus()
    {
        // The animator gets 2 under fury or hero time and 1 otherwise; audio pitch doubles only
        // under fury.
        anim.SetFloat("PowerupFury", (!PlayerController.main.playerPowerupComponent.powerupFury && !PlayerController.main.heroTimeIsActive) ? 1 : 2);
        audioSource.pitch = (PlayerController.main.playerPowerupComponent.powerupFury ? 2f : 1f);
    }

    public virtual void UpdateWalkSpeed()
    {
        if (PlayerController.main.playerMoveComponent.control.isGrounded)
        {
            // Speed divided by 20 maps to 0 to 1, so a velocity of 10 gives 0.5, and crouching
            // clamps it to 0. While airborne the last value is kept.
            anim.SetFloat("WalkSpeed", Mathf.Clamp(PlayerController.main.playerMoveComponent.currentVelocity / 20f, 0f, PlayerController.main.playerMoveComponent.isCrouching ? 0f : 1f));
        }
        anim.SetBool("IsMoving", PlayerController.main.playerMoveComponent.isWalking);
    }

    public virtual float GetFireCooldown()
    {
        // For example, 0.1 becomes 0.05; combined with hero time's doubled countdown, a 0.1
        // cooldown then clears in 0.025 seconds.
        if (PlayerController.main.playerPowerupComponent.powerupFury || PlayerController.main.overdriveActive)
        {
            return fireCooldown / 2f;
        }
        return fireCooldown;
    }

    private void Start()
    {
        SetWeaponLevel();
        // Animator state behaviours of type WeaponSetLock get a reference back to this weapon;
        // OnEnable repeats this on every activation.
        WeaponSetLock[] behaviours = anim.GetBehaviours<WeaponSetLock>();
        foreach (WeaponSetLock weaponSetLock in behaviours)
        {
            weaponSetLock.weapon = this;
        }
    }

    public void SetWeaponLocked(bool setTo)
    {
        weaponIsLocked = setTo;
    }

    public virtual void FixedUpdatePost() { }

    private void Update()
    {
        PreUpdate();
        // Any of these locks stops all input handling for the frame, including alternate-fire
        // release.
        if (!PlayerController.main.vitalsComponent.IsAlive() || PlayerController.main.IsBusy() || PlayerController.main.playerLookComponent.isLocked || weaponIsLocked || weaponLoadLock || PlayerController.main.PlayerIsHardlocked() || PlayerController.main.uiLocked)
        {
            return;
        }
        // For weapons flagged altFireReleasedIgnoreCooldown and above level 1, releasing alternate
        // fire is handled here, ahead of the cooldown check.
        if (altFireReleasedIgnoreCooldown && !InputController.main.GetAltFireHeld() && GetWeaponLevel() > 1)
        {
            AltFireReleased();
        }
        // A positive timeSinceUiInteraction blocks firing the same way the cooldown does.
        if (currentFireCooldown > 0f || PlayerController.main.weaponManager.timeSinceUiInteraction > 0f)
        {
            return;
        }
        // Primary fire takes priority over stopping and over alternate fire in the same frame; the
        // automap suppresses both firing modes.
        if (InputController.main.GetPrimaryFire() && !PlayerController.main.automapActive)
        {
            CheckFireWeapon();
        }
        else if (fireHeld)
        {
            // A dry fire has already called PrimaryFireStop and cleared fireHeld in
            // CheckFireWeaponFailure, so this runs only for a hold that has not been stopped yet.
            PrimaryFireStop();
            fireHeld = false;
        }
        else if (InputController.main.GetAltFire() && !PlayerController.main.automapActive)
        {
            if (GetWeaponLevel() > 1)
            {
                AltFire();
            }
            else
            {
                // At level 0 or 1, alternate fire only shows a prompt.
                UiController.main.uiPrompt.NoSecondaryFirePrompt();
            }
        }
        // The held and released hooks run on every frame that gets past the cooldown check,
        // including frames where primary fire ran above.
        if (InputController.main.GetAltFireHeld() && !PlayerController.main.automapActive && GetWeaponLevel() > 1)
        {
            AltFireHeld();
        }
        else if (!altFireReleasedIgnoreCooldown && !InputController.main.GetAltFireHeld() && GetWeaponLevel() > 1)
        {
            AltFireReleased();
        }
    }

    public virtual int GetWeaponLevel()
    {
        // Without persistent data every weapon counts as level 0, so no upgrades show and
        // alternate fire stays off.
        if (!UserPersistentData.upd)
        {
            return 0;
        }
        if (PlayerController.main && PlayerController.main.cheatUnlockedAllSecondaryFiringModes)
        {
            return 3;
        }
        // These two weapon types always report level 3, so their alternate fire is always
        // available.
        if (assignedWeaponType == Inventory.WeaponType.Magnums || assignedWeaponType == Inventory.WeaponType.Telefragger)
        {
            return 3;
        }
        return UserPersistentData.upd.Weapons_GetWeaponState(assignedWeaponType);
    }

    public bool HasAmmo()
    {
        return PlayerController.main.inventory.GetAmmo(useAmmo) > 0;
    }

    public virtual void PrimaryFireStart() { }

    public virtual void PrimaryFireStop() { }

    public virtual void PreUpdate() { }

    public virtual void AltFireHeld() { }

    public virtual void AltFireReleased() { }

    public virtual void AltFire() { }

    public virtual void CleanWeapon()
    {
        // The lock set here stays until UnlockWeapon or WeaponReady is called.
        anim.SetTrigger("Clean");
        LockWeapon();
    }

    public virtual void EventClearBlood()
    {
        SetBloodAmount(0f);
        // Also resets the weapon manager's blood buildup.
        PlayerController.main.weaponManager.fxBloodBuildup = 0f;
    }

    public virtual void EventCleanWeapon()
    {
        if (cleanBloodSound)
        {
            audioSource.PlayOneShot(cleanBloodSound);
        }
    }

    public virtual void SetCooldown()
    {
        currentFireCooldown = GetFireCooldown();
    }

    public virtual void DropCasing()
    {
        if (fireCasingSounds.Length != 0)
        {
            audioSource.PlayOneShot(fireCasingSounds[Random.Range(0, fireCasingSounds.Length)], 0.25f);
        }
    }

    public virtual void CheckFireWeaponSuccess()
    {
        if (switchWeaponNextRefire)
        {
            switchWeaponNextRefire = false;
        }
        // PrimaryFireStart runs once per trigger hold, before the first shot's feedback.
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
    }

    public virtual void CheckFireWeaponFailure()
    {
        if (fireDrySounds.Length != 0)
        {
            audioSource.PlayOneShot(fireDrySounds[Random.Range(0, fireDrySounds.Length)], 2f);
        }
        if (fireHeld)
        {
            PrimaryFireStop();
            fireHeld = false;
        }
        switchWeaponNextRefire = true;
        UiController.main.uiPrompt.PromptNoAmmo();
        // Added on top of the cooldown that CheckFireWeapon has just set, so a 0.1 cooldown spaces
        // empty clicks 0.4 seconds apart.
        currentFireCooldown += 0.3f;
    }

    public virtual void CheckFireWeapon()
    {
        // The cooldown is set before the ammo check, so both a shot and a dry click have to wait
        // it out.
        SetCooldown();
        // A true result from ConsumeAmmo counts as a shot.
        if (useAmmo == Inventory.AmmoType.NotSet || PlayerController.main.inventory.ConsumeAmmo(useAmmo, consumeAmmoOnUse))
        {
            CheckFireWeaponSuccess();
        }
        else
        {
            CheckFireWeaponFailure();
        }
    }

    public virtual void WeaponFireFeedback()
    {
        if (PlayerController.main.playerPowerupComponent.powerupTripleDamage)
        {
            PlayerController.main.HitResponseTripleDamage();
        }
        UiController.main.uiCrosshair.ThumpCrosshair();
        PlayerController.main.CameraShake(1.7f, 0.02f);
        PlayFireSound();
    }

    public virtual void PlayFireSound()
    {
        // fireSounds must be non-empty, since it is indexed without a length check.
        audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)]);
        if (soundPrimaryFireOverlay != null)
        {
            audioSource.PlayOneShot(soundPrimaryFireOverlay);
        }
    }

    public virtual void AnimateFireWeapon()
    {
        anim.SetTrigger("Fire1");
    }

    public virtual void PutAway()
    {
        // The next activation runs OnEnable, which resets the cooldown and the load lock.
        base.gameObject.SetActive(value: false);
    }

    public void WeaponReady()
    {
        // Clears both the load lock set in OnEnable and the general firing lock.
        weaponLoadLock = false;
        weaponIsLocked = false;
    }

    public void LockWeapon()
    {
        weaponIsLocked = true;
    }

    public void UnlockWeapon()
    {
        weaponIsLocked = false;
    }

    private void OnEnable()
    {
        SetWeaponLevel();
        // Each activation starts with no cooldown but with the load lock on.
        currentFireCooldown = 0f;
        weaponLoadLock = true;   
        WeaponSetLock[] behaviours = anim.GetBehaviours<WeaponSetLock>();
        foreach (WeaponSetLock weaponSetLock in behaviours)
        {
            weaponSetLock.weapon = this;
        }
        PostOnEnable();
    }

    public virtual void PostOnEnable() { }

    public virtual void WakeNearbyEnemies()
    {
        // Finds colliders within 120 units of the player on AiMaster's wake mask and calls
        // PlayerFiredNearby on those that carry AiAwareness.
        Collider[] colliders = Physics.OverlapSphere(PlayerController.main.transform.position, 120f, AiMaster.main.maskWakeEnemyOnFire);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].GetComponent<AiAwareness>())
            {
                colliders[i].GetComponent<AiAwareness>().PlayerFiredNearby();
            }
        }
    }

    public virtual void FireWeapon()
    {
        // Overrides that don't call this base method skip waking nearby enemies.
        WakeNearbyEnemies();
    }

    public void LockWeaponChange()
    {
        weaponLocked = true;
    }
    public void UnlockWeaponChange()
    {
        weaponLocked = false;
    }

    /// <summary>
    /// The base allows a weapon change unless LockWeaponChange was called.
    /// </summary>
    public virtual bool CanChangeWeapon()
    {
        return !weaponLocked;
    }

    public virtual void StartSmoke()
    {
        fxSmoke.Play();
    }

    public virtual void StopSmoke()
    {
        fxSmoke.Stop();
    }
}
