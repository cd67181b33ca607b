/*
 * Drives a first-person character through a Unity CharacterController each frame: walking with
 * smoothed input, jumps and an extra air jump, gravity, dashing, crouch-sliding with a foot saw
 * that damages what it touches, wall-running and wall-jumps, grappling, swimming and free flight,
 * climbables and moving platforms. UpdatePlayerMove is the per-frame entry point. It collects jump
 * and swim input, checks the grapple and wall-run, smooths input, then dashes, falls, crouches and
 * finally moves. Displacement comes from several fields that decay at their own rates:
 * explosionVelocity, jumpPadForce, slideVelocity, activeAttacherExitVelocity, additiveMove and the
 * vertical part of move. MoveOnInput sums them into one CharacterController.Move call.
 * FixedUpdatePlayerMove only runs timers and the wind sound, and ResetPrivate and ResetAll zero
 * the shared state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guarantees an AudioSource exists, so the GetComponent call in Start always finds one and
/// replaces whatever was assigned to audioSource in the inspector.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlayerMove : MonoBehaviour
{
    public Transform slideLegs;
    /// <summary>
    /// Set in Awake to the first instance that wakes; later instances leave it pointing at the
    /// first.
    /// </summary>
    public static PlayerMove main;
    public WeaponFootSawEffects footSawEffects;
    public CharacterController control;
    private CapsuleCollider capCollider;
    public AudioSource audioSource;
    [HideInInspector]
    public float chainsawGrace = 0;
    /// <summary>
    /// The MovementAttacher currently carrying the player; set by MoveFromAttacher, cleared by
    /// LeaveAttacher, and while set Footstep stays silent.
    /// </summary>
    public MovementAttacher attachedTo;
    /// <summary>
    /// Set to 0.3 when a slide starts and only counts down while standing, so Crouch cannot start
    /// another slide until the player has been upright for 0.3 seconds.
    /// </summary>
    private float sawActivateCooldown = 0;
    [HideInInspector]
    public Vector3 explosionVelocity = Vector3.zero;
    /// <summary>
    /// Multiplier on that decay: 1 normally, 0.5 after AddExplosionForce when tech chip 4 is
    /// active, 2 after a wall jump.
    /// </summary>
    private float explosionVelocityResolveSpeed = 1;
    public AudioClip[] soundJump;
    public AudioClip soundLand;
    public AudioClip[] soundFootsteps;
    public AudioClip[] soundFootstepsMetal;
    public AudioClip[] soundFootstepsConcrete;
    public AudioClip[] soundFootstepsTiles;
    public AudioClip[] soundFootstepsWood;
    public AudioClip[] soundFootstepsBrick;
    public AudioClip[] soundFootstepsGlass;
    public AudioClip[] soundFootstepsVeg;
    /// <summary>
    /// Raised when a grapple ends and consumed on the first CheckGrapple after the cooldown runs
    /// out, to flash the grapple UI once.
    /// </summary>
    private bool flashGrapple = false;
    /// <summary>
    /// Player position at grapple start; the pull direction always runs from here to the target, so
    /// it does not turn as the player moves.
    /// </summary>
    private Vector3 grappleStart;
    [HideInInspector]
    public float currentDash;
    /// <summary>
    /// Seconds before dashPercent starts refilling; Dash only counts it down while grounded or
    /// swimming, so no charge comes back mid-air after a dash.
    /// </summary>
    private float dashRechargeDelay;
    private Vector3 lastNormal;
    private Vector3 moveCurrent;
    [HideInInspector]
    public Vector3 debugRequestedMoveVelocity;
    /// <summary>
    /// Per-frame displacement. Its x and z come from GetResolvedMoveVelocity, its y is written by
    /// Fall (downward) or ApplyJumpForce (upward), and that y is read back by the next
    /// GetResolvedMoveVelocity.
    /// </summary>
    public Vector3 move = Vector3.zero;
    private bool isGroundedSlope;
    [HideInInspector]
    public float wallRunVelocity;
    private bool isWallRunning;
    /// <summary>
    /// Seconds EndCrouch has been blocked overhead; above 5 it kills the player.
    /// </summary>
    private float stuckCheck = 0;
    /// <summary>
    /// Armed mid-air once fall speed passes 3.5 and consumed on landing to play the thump, shake
    /// and land sound once.
    /// </summary>
    private bool doLandSound = false;
    private bool mrRocketDoExplosion = false;
    /// <summary>
    /// Extra allowance above the input in InterpolateVelocityInput's clamp; values below 0.8 count
    /// half, so 0.5 adds 0.25 while 1.0 adds 1.0.
    /// </summary>
    public float bunnyHopAmount;
    /// <summary>
    /// Landing strength, 1 or 0.5, set by ResetFallJump and decayed by 6 per second to 0.
    /// </summary>
    public float groundImpact;
    [HideInInspector]
    public Vector2 input;
    /// <summary>
    /// Smoothed input built by InterpolateVelocityInput: x is strafe and y is forward, each roughly
    /// within ±(1 + bunny hop allowance).
    /// </summary>
    private Vector2 velocity;
    /// <summary>
    /// Upward drive of a jump or jump pad. While it is above 0, Fall does nothing and
    /// ApplyJumpForce turns it into move.y, decaying it by 20 per second (10 with tech chip 4).
    /// </summary>
    public float jumpForce;
    /// <summary>
    /// Added unscaled to every ground move, so it is a displacement per frame; ResolveJumpPadForce
    /// lerps it to zero at 2 × deltaTime.
    /// </summary>
    public Vector3 jumpPadForce;
    public bool isSwimming = false;
    /// <summary>
    /// Count of overlapping swim volumes, so leaving one of two still leaves the player swimming.
    /// </summary>
    public int swimVolumesInUse = 0;
    public Vector3 additiveMove;
    public bool movementLocked;
    /// <summary>
    /// Scales input movement on foot. Jumps, landings, swim entry and wall contact reset it to 1,
    /// and it decays slowly toward 0 while airborne.
    /// </summary>
    private float currentAirControl = 1;
    /// <summary>
    /// Forward push in units per second added by GetResolvedMoveVelocity; UpdatePlayerMove takes 90
    /// per second off it, so 45 lasts half a second.
    /// </summary>
    public float currentThrust;
    /// <summary>
    /// Added to the smoothed input before the speed multiply in GetResolvedMoveVelocity, so a value
    /// of 1 adds 15 units per second standing or 8.5 crouched.
    /// </summary>
    public Vector3 slideVelocity;
    /// <summary>
    /// Multiplier for the slide boost in ResolveSlideVelocity; regains 6 per second up to 4 on the
    /// ground or 2 in the air, and a grounded slide drops it to 0.35.
    /// </summary>
    public float slideCooldown = 4;
    /// <summary>
    /// Jumps since the last reset. Jump allows a jump when grounded or when the incremented count
    /// is below 3.
    /// </summary>
    public int jumpCount;
    /// <summary>
    /// Last displacement a mover applied; LeaveAttacher turns it into activeAttacherExitVelocity so
    /// the player keeps the platform's momentum.
    /// </summary>
    private Vector3 attacherExitVelocity;
    private Vector3 activeAttacherExitVelocity;
    /// <summary>
    /// Horizontal move per frame × 300; a frame moving 0.25 units reads 75, and Crouch only slides
    /// above 2.
    /// </summary>
    public float currentVelocity;
    public float currentVelocityInterp;
    public bool isWalking;
    /// <summary>
    /// Current downward speed; Fall writes move.y as -fallAccell × deltaTime.
    /// </summary>
    [HideInInspector]
    public float fallAccell = 0;
    public bool isCrouching;
    public GameObject chainsawKick;
    public AudioClip chainsawKickSound;
    private bool crouchIsSliding;
    private Vector3 droneVelocity;
    /// <summary>
    /// Vector3.zero means unset; Footstep then records a position instead of playing a step.
    /// </summary>
    private Vector3 lastFootstepLocation;
    public LineRenderer grappleRenderer;
    /// <summary>
    /// Target of the active grapple; non-null is what IsGrappling reports.
    /// </summary>
    public Transform currentGrapple;
    [HideInInspector]
    public float grappleCooldown = 0;
    public AudioClip soundGrappleStart, soundGrappleEnd;
    public ParticleSystem dashFx;
    public AudioClip soundDash;
    /// <summary>
    /// Dash charge. It refills at 1.5 per second once the delay has passed, and a dash needs more
    /// than 0.4. Above 0.8 a dash leaves 0.5, otherwise 0, so a full charge gives two dashes in a
    /// row (1 → 0.5 → 0).
    /// </summary>
    public float dashPercent;
    private void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }
    /// <summary>
    /// audioSource is overwritten with the component required by the class attribute.
    /// </summary>
    private void Start()
    {
        capCollider = GetComponent<CapsuleCollider>();
        audioSource = GetComponent<AudioSource>();
    }
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so every clip can be chosen; an
    /// empty array would throw, which Footstep guards against.
    /// </summary>
    public AudioClip GetFootstepSound()
    {
        return soundFootsteps[UnityEngine.Random.Range(0, soundFootsteps.Length)];
    }
    /// <summary>
    /// Clears dash, grapple, slope, wall-run and explosion state, and restores the explosion decay
    /// multiplier to 1.
    /// </summary>
    private void ResetPrivate()
    {
        flashGrapple = false;
        grappleStart = Vector3.zero;
        currentDash = 0;
        dashRechargeDelay = 0;
        lastNormal = new Vector3();
        moveCurrent = new Vector3();
        isGroundedSlope = false;
        wallRunVelocity = 0;
        isWallRunning = false;
        stuckCheck = 0;
        explosionVelocityResolveSpeed = 1;
        explosionVelocity = Vector3.zero;
    }
    /// <summary>
    /// Full movement reset. It also hides the wall-jump crosshair marker and switches the foot saw
    /// off, so UiController.main must exist and slideLegs must carry WeaponFootSawEffects.
    /// </summary>
    public void ResetAll()
    {
        ResetPrivate();
        UiController.main.uiCrosshair.crosshairWallJumpUsed.enabled = false;
        wallJumpUsed = false;
        input = new Vector2();
        velocity = new Vector2();
        jumpForce = 0;
        jumpPadForce = Vector3.zero;
        isSwimming = false;
        swimVolumesInUse = 0;
        additiveMove = Vector3.zero;
        movementLocked = false;
        currentThrust = 0;
        slideVelocity = Vector3.zero;
        jumpCount = 0;
        currentAirControl = 1;
        currentVelocity = 0;
        currentVelocityInterp = 0;
        crouchIsSliding = false;
        droneVelocity = Vector3.zero;
        lastFootstepLocation = Vector3.zero;
        currentGrapple = null;
        grappleCooldown = 0;
        dashPercent = 0;
        wallRunState = 0;
        slideLegs.GetComponent<WeaponFootSawEffects>().SetOn(false, true);
    }
    /// <summary>
    /// Inverts the cooldown into a readiness value: 0 right after a release, 0.5 half a second
    /// later, 1 when ready. It may read slightly above 1 because the countdown can overshoot below
    /// zero.
    /// </summary>
    public float GetGrappleCooldown()
    {
        return 1.0f - grappleCooldown;
    }
    /// <summary>
    /// Only runs when the right-arm augment in slot 0 equals 1. While the cooldown is above zero
    /// nothing happens. With no target, holding the button casts a 1000-unit ray from the camera
    /// and attaches to objects tagged GrapplePoint or Enemy. With a target, holding the button
    /// pulls while more than 3 units away. Releasing or arriving ends the grapple with a launch.
    /// </summary>
    public void CheckGrapple()
    {
        if(UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightArm, 0) != 1)
        {
            return;
        }

        // A grapple can only be active when the cooldown is zero, because ending one sets it to 1,
        // so this early return never cuts a pull short.
        if(grappleCooldown > 0)
        {
            grappleCooldown -= Time.deltaTime;
            return;
        }
        if(flashGrapple)
        {
            flashGrapple = false;
            UiController.main.FlashGrappleHook();
        }
        if (currentGrapple == null && InputController.main.GetGrapple())
        {
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(new Ray() { origin = PlayerController.main.mainCamera.transform.position, direction = PlayerController.main.mainCamera.transform.forward }, out hit, 1000))
            {
                Debug.Log(hit.transform.name);
                if (hit.transform.tag == "GrapplePoint" || hit.transform.tag == "Enemy")
                {
                    SetGrapple(hit.transform);
                }
            }
        }
        else
        {
            if (currentGrapple != null && InputController.main.GetGrapple())
            {
                // Pull phase. slideVelocity is left holding the last per-frame pull step, which
                // GetResolvedMoveVelocity adds to movement after release. The position is set a
                // small fraction (0.2 × deltaTime) along the start-to-target line and then moved
                // by the pull step, and the rope's two ends are drawn from the hand point to the
                // target.
                if ((currentGrapple.transform.position - PlayerController.main.transform.position).magnitude > 3)
                {
                    slideVelocity = GetGrappleVelocity();
                    control.transform.position = Vector3.Lerp(grappleStart, currentGrapple.transform.position, 0.2f * Time.deltaTime);
                    control.Move(GetGrappleVelocity());
                    grappleRenderer.SetPosition(0, PlayerController.main.grappleStartPoint.position);
                    grappleRenderer.SetPosition(1, currentGrapple.transform.position);
                    return;
                }
            }
            // Reached on button release or within 3 units of the target.
            if(!InputController.main.GetGrapple() || (currentGrapple.transform.position - PlayerController.main.transform.position).magnitude < 3)
            {
                if (currentGrapple)
                {
                    grappleCooldown = 1;
                    flashGrapple = true;
                    // Launch impulse: 0.7 toward the target plus 0.6 up. MoveOnInput scales it by
                    // 60 × deltaTime, so the first frame carries about 0.7 units forward at any
                    // frame rate before it decays.
                    explosionVelocity = (currentGrapple.transform.position - grappleStart).normalized * 0.7f;
                    explosionVelocity += PlayerController.main.transform.up * 0.6f;
                    currentGrapple = null;
                    ResetJumpCount();
                    // Both rope points are set to zero to hide the line, and the looping rope
                    // sound is muted rather than stopped.
                    grappleRenderer.SetPosition(0, Vector3.zero);
                    grappleRenderer.SetPosition(1, Vector3.zero);
                    grappleRenderer.GetComponent<AudioSource>().volume = 0;
                    PlayerController.main.GetComponent<AudioSource>().PlayOneShot(soundGrappleEnd);
                    PlayerController.main.weaponManager.EquipLastWeapon();
                }
            }
        }
    }
    /// <summary>
    /// A 40-units-per-second step along the fixed start-to-target direction; at 60 frames per
    /// second that is about 0.67 units per frame.
    /// </summary>
    public Vector3 GetGrappleVelocity()
    {
        return (currentGrapple.transform.position - grappleStart).normalized * 40 * Time.deltaTime;
    }
    /// <summary>
    /// Clears jump, fall speed and explosion push so the pull is the only motion, equips the
    /// grapple weapon and unmutes the rope sound. grappleStart is the player root's position, not
    /// the controller's.
    /// </summary>
    public void SetGrapple(Transform g)
    {
        currentGrapple = g;
        grappleStart = PlayerController.main.transform.position;
        jumpForce = 0;
        ResetFallSpeed();
        PlayerController.main.weaponManager.EquipWeapon(Inventory.WeaponType.GrappleHook);
        explosionVelocity = Vector3.zero;
        grappleRenderer.GetComponent<AudioSource>().volume = 1;
        PlayerController.main.GetComponent<AudioSource>().PlayOneShot(soundGrappleStart);
    }
    public bool IsGrappling()
    {
        return currentGrapple != null;
    }
    public void DisableController()
    {
        control.enabled = false;
    }
    public void EnableController()
    {
        control.enabled = true;
    }
    public void LockPlayer()
    {
        movementLocked = true;
    }
    public void FreePlayer()
    {
        // Dropping the smoothed input and displayed speed stops the player from resuming the
        // momentum they had when locked.
        velocity = Vector3.zero;
        currentVelocityInterp = 0;
        movementLocked = false;
    }
    /// <summary>
    /// Decays the push five times faster on the ground. With the multiplier at 1 and 60 frames per
    /// second, a grounded push keeps about 92% per frame and an airborne one about 98%.
    /// </summary>
    private void ResolveExplosionVelocity()
    {
        explosionVelocity = Vector3.Lerp(explosionVelocity, Vector3.zero, (control.isGrounded ? 5 : 1) * explosionVelocityResolveSpeed * Time.deltaTime);
    }
    public bool IsSwimming()
    {
        // Flying counts as swimming here, so every swim-only rule (no dash, camera-directed
        // movement, no footsteps) also applies in flight.
        return isSwimming || PlayerController.main.isFlying;
    }
    /// <summary>
    /// Refills the charge and updates the indicator every frame, even while swimming. It then
    /// triggers a dash on input and keeps moving the player while currentDash is not below zero.
    /// </summary>
    public void Dash()
    {
        if(dashPercent < 1)
        {
            if (dashRechargeDelay > 0)
            {
                if (control.isGrounded || IsSwimming())
                {
                    dashRechargeDelay -= Time.deltaTime;
                }
            }
            else
            {
                dashPercent += 1.5f * Time.deltaTime;
            }
        }
        UiController.main.uiCrosshair.UpdateDashIndicator(dashPercent);

        if (IsSwimming())
        {
            return;
        }
        // currentDash < 0.1 stops a new dash from retriggering during most of the running one.
        if (InputController.main.GetDash() && currentDash < 0.1f && (dashPercent > 0.4f))
        {
            if(dashPercent > 0.8f)
            {
                dashPercent = 0.5f;
            }
            else
            {
                dashPercent = 0;
            }
            UiController.main.uiVitals.Flash(UiVitals.FlashType.Dash);
            audioSource.PlayOneShot(soundDash);
            dashFx.Play(true);
            currentDash = 0.3f;
            // The refill delay is 0.135 seconds with the fastdash augment, otherwise 0.45.
            dashRechargeDelay = PlayerAugmentController.main.GetAugmentActive("fastdash") ? 0.135f : 0.45f;
        }
        if (currentDash < 0)
        {
            if (augmentDashDamage.activeSelf)
            {
                augmentDashDamage.SetActive(false);
            }
            return;
        }
        // During a dash the explosion push and jump are cancelled, and fall speed is held between
        // -10 and 0, so gravity builds from 0 again afterward.
        explosionVelocity = Vector3.zero;
        jumpForce = 0;
        fallAccell = Mathf.Clamp(fallAccell, -10, 0);
        currentDash -= Time.deltaTime;
        // The direction is the horizontal part of the normal move, so with no input or slide it
        // normalizes to zero and the dash moves nothing. Speed is currentDash × 180: 54 units per
        // second at the start, falling linearly to 0, for roughly 8 units over the 0.3 seconds.
        Vector3 dashDirection = GetResolvedMoveVelocity();
        dashDirection = new Vector3(dashDirection.x, 0, dashDirection.z).normalized;
        control.Move(dashDirection * (currentDash * 180) * Time.deltaTime);
    }
    /// <summary>
    /// Wall-running needs the player airborne, not rising, and either moving or wearing the spider
    /// augment. Rays to the left then the right must hit something tagged WallRunSurface. A hit
    /// sets state 1 (left) or 2 (right), stores the wall normal and restores jumps.
    /// </summary>
    public void CheckWallrun()
    {
        if (isCrouching)
        {
            return;
        }
        RaycastHit hit = new RaycastHit();
        bool extra = jumpForce <= 0 && !control.isGrounded && (input.magnitude > 0 || PlayerAugmentController.main.GetAugmentActive("spider"));
        if (!PlayerAugmentController.main.GetAugmentActive("spider"))
        {
            // Without spider the wall-run loop plays whenever the state is non-zero; with spider
            // it only changes while wall-running, following whether there is input.
            audioSourceWallRun.volume = wallRunState != 0 ? 1 : 0;
        }
        else
        {
            if (wallRunState != 0)
            {
                audioSourceWallRun.volume = input.magnitude != 0 ? 1 : 0;
            }
        }
        // Once attached the rays reach 1.3 units instead of 0.8, so small drifts from the wall do
        // not end the run.
        float heightMod = wallRunState == 0 ? 0.8f : 1.3f;
        // The tag is read only when both the ray hit and the conditions held, because the
        // non-short-circuit & combines them before the && test.
        if (Physics.Raycast(transform.position, -transform.right, out hit, heightMod) & extra && hit.transform.tag == "WallRunSurface")
        {
            ResetJumpCount();
            wallRunState = 1;
            wallRunNormal = hit.normal;
        }
        else if (Physics.Raycast(transform.position, transform.right, out hit, heightMod) & extra && hit.transform.tag == "WallRunSurface")
        {
            ResetJumpCount();
            wallRunState = 2;
            wallRunNormal = hit.normal;
        }
        else
        {
            wallRunState = 0;
        }
        if(wallRunNormal == Vector3.zero)
        {
            wallRunState = 0;
        }
        isWallRunning = wallRunState != 0;
    }

    /// <summary>
    /// 0 not wall-running, 1 wall on the left, 2 wall on the right.
    /// </summary>
    public int wallRunState;
    public Vector3 wallRunNormal;
    public AudioSource audioSourceWallRun;
    public bool flycamIsXbox;
    public AudioSource moveWindSource;
    public AudioClip soundJumpDouble;
    public AudioClip soundWallJump;
    public GameObject augmentDashDamage;
    public Climbable currentClimbable;
    /// <summary>
    /// Fills the dash charge, disables the controller so it no longer moves or collides, hides
    /// weapons, and parents the player root to the climbable so it rides along. UpdatePlayerMove
    /// then only waits for a jump.
    /// </summary>
    public void EnterClimbable(Climbable cl)
    {
        ResetJumpCount();
        dashPercent = 1;
        UiController.main.uiCrosshair.UpdateDashIndicator(dashPercent);
        control.enabled = false;
        currentClimbable = cl;
        PlayerController.main.weaponManager.HideAllWeapons();
        PlayerController.main.transform.parent = currentClimbable.transform;
    }
    /// <summary>
    /// Safe to call when not climbing. The climbable's forward is read before ExitClimbable runs on
    /// it.
    /// </summary>
    public void ExitClimbable(bool doJump)
    {
        if(currentClimbable == null)
        {
            return;
        }
        Vector3 f = currentClimbable.transform.forward;
        currentClimbable.ExitClimbable();
        control.enabled = true;
        currentClimbable = null;
        PlayerController.main.weaponManager.EquipLastForced();
        PlayerController.main.transform.parent = null;
        if(doJump)
        {
            // The push is 17 × deltaTime, clamped to 0.3 by AddExplosionForce: 0.28 at 60 frames
            // per second, but capped at 0.3 at 30.
            AddExplosionForce(f * 17f * Time.deltaTime);
        }
    }
    private void CheckLedgeGrab()
    {
    }
    /// <summary>
    /// Coroutine that moves the player root to the target over about a sixth of a second (6 per
    /// second). The controller stays disabled meanwhile so the transform can be set directly, and
    /// the HUD sway is dropped 1.7 units.
    /// </summary>
    private IEnumerator ProceedLedgeClamber(Vector3 target)
    {
        if (!isClambering)
        {
            isClambering = true;
            Vector3 start = PlayerController.main.transform.position;
            control.enabled = false;
            HudWeaponSway.main.transform.localPosition = new Vector3(0, -1.7f, 0);
            audioSource.PlayOneShot(soundClamber);
            float percent = 0;
            while (percent < 1)
            {
                PlayerController.main.transform.position = Vector3.Lerp(start, target, percent);
                percent += 6 * Time.deltaTime;
                yield return null;
            }
        }
        control.enabled = true;
        isClambering = false;
    }
    /// <summary>
    /// While dead only gravity and landing logic run.
    /// </summary>
    public void UpdatePlayerMoveDead()
    {
        Fall();
    }
    public void UpdatePlayerMove()
    {
        // The slide camera shake runs before the hard-lock check, so it continues even when the
        // player is locked.
        if(control.isGrounded && crouchIsSliding && isCrouching)
        {
            PlayerController.main.CameraShake(0.9f, 0.1f);
        }
        if (PlayerController.main.PlayerIsHardlocked())
        {
            return;
        }
        if(InputController.main.GetInputWalkToggle())
        {
            walkToggleOn = !walkToggleOn;
            if (walkToggleOn)
            {
                UiController.main.uiPrompt.AddToUpperStack("walk toggle on");
            }
            else
            {
                UiController.main.uiPrompt.AddToUpperStack("walk toggle off");
            }
        }
        // On a climbable only jump input matters. Jumping first detaches with a push and then
        // performs a normal jump.
        if (currentClimbable != null)
        {
            if (InputController.main.GetInputJump())
            {
                ExitClimbable(true);
                Jump();
                return;
            }
            return;
        }
        // Order matters: jump and swim input are handled before the grapple and wall-run checks
        // for this frame.
        ResolveExplosionVelocity();
        CollectInput();
        if (!PlayerController.main.uiLocked && !PlayerController.main.automapActive)
        {
            CheckGrapple();
            // Wall-running needs the left-leg augment in slot 0 to be above zero.
            if (UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] > 0)
            {
                CheckWallrun();
            }
        }
        CheckLedgeGrab();
        // Skipping smoothing while grappling freezes velocity, so the input speed from before the
        // grapple resumes afterward.
        if(!IsGrappling())
        {
            InterpolateVelocityInput();
        }
        if (!IsGrappling() && !PlayerController.main.automapActive)
        {
            if (!PlayerController.main.uiLocked)
            {
                Dash();
            }
            ResolveJumpPadForce();
            SearchForMovers();
        }
        if (currentThrust > 0)
        {
            currentThrust = Mathf.Clamp(currentThrust - 90 * Time.deltaTime, 0, 999999);
        }
        if(groundImpact > 0)
        {
            groundImpact = Mathf.Clamp(groundImpact - Time.deltaTime * 6, 0, 1);
        }
        // Refills 6 per second; from 0.35 back to the grounded cap of 4 takes about 0.6 seconds.
        slideCooldown = Mathf.Clamp(slideCooldown + Time.deltaTime * 6, 0, control.isGrounded ? 4 : 2);
        // Points the foot saw mesh along the horizontal slide direction and, in the air, pitches
        // it by fallAccell degrees.
        if (new Vector3(slideVelocity.x, 0, slideVelocity.z) != Vector3.zero)
        {
            slideLegs.GetComponent<WeaponFootSawEffects>().footSawMesh.transform.rotation = Quaternion.LookRotation(new Vector3(slideVelocity.x, 0, slideVelocity.z) * 100);
            if (!control.isGrounded) slideLegs.GetComponent<WeaponFootSawEffects>().footSawMesh.transform.localEulerAngles += new Vector3(fallAccell * 1f, 0, 0);
        }
        // Fall runs before MoveOnInput so that move.y already holds this frame's gravity when
        // GetResolvedMoveVelocity reads it.
        if (!IsGrappling())
        {
            Fall();
        }
        // A locked player still falls, since Fall already ran, but gets no horizontal movement or
        // crouch.
        if (movementLocked)
        {
            if(isWalking)
            {
                isWalking = false;
            }
            return;
        }
        CollectMovementInput();
        if (!PlayerController.main.automapActive)
        {
            if (InputController.main.GetInputCrouch() && !isCrouching && !IsSwimming())
            {
                Crouch();
            }
            else if ((!InputController.main.GetInputCrouch() && isCrouching) || (isCrouching && IsSwimming()))
            {
                EndCrouch();
            }
        }
        // ApplyJumpForce runs after MoveOnInput, so the upward move.y it writes is applied on the
        // next frame.
        if (!IsGrappling() && !PlayerController.main.isFlying)
        {
            MoveOnInput();
            ApplyJumpForce();
            ReduceSlide();
            CheckAddSlide();
        }
        else if(PlayerController.main.isFlying)
        {
            FlyCam();
        }
        // Slide damage is checked every frame while crouched, even during a grapple or flight.
        CheckSlideDamage();
    }
    /// <summary>
    /// Noclip-style flight at 15 units per second along the camera's forward and right, using raw
    /// axes from either the keyboard or the gamepad stick according to flycamIsXbox.
    /// </summary>
    private void FlyCam()
    {
        Vector2 mult = Vector2.zero;
        if (flycamIsXbox)
        {
            mult = new Vector2(Input.GetAxisRaw("XboxThumbHorizontal"), Input.GetAxisRaw("XboxThumbVertical"));
        }
        else
        {
            mult = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        }
        control.Move(PlayerController.main.cameraTransform.forward * mult.y * 15 * Time.deltaTime);
        control.Move(PlayerController.main.cameraTransform.right * mult.x * 15 * Time.deltaTime);
    }
    private void ResolveJumpPadForce()
    {
        // At 60 frames per second about 3.3% of the pad push is lost each frame.
        jumpPadForce = Vector3.Lerp(jumpPadForce, Vector3.zero, 2 * Time.deltaTime);
    }
    /// <summary>
    /// Casts 2 units down. Standing on a MovementAttacher while grounded enters it. A ray that hits
    /// nothing while attached leaves it, while a ray that hits some other object keeps the
    /// attachment.
    /// </summary>
    private void SearchForMovers()
    {
        RaycastHit hit = new RaycastHit();
        if(Physics.Raycast(transform.position, Vector3.down, out hit, 2))
        {
            if(hit.transform.GetComponent<MovementAttacher>() && control.isGrounded)
            {
                hit.transform.GetComponent<MovementAttacher>().EnterMover();
            }
        }
        else if(attachedTo)
        {
            LeaveAttacher();
        }
    }
    private void MoveWindVolume()
    {
        // Wind loudness follows vertical speed: falling at 16 units per second gives 0.5, and 32
        // or more gives full volume.
        moveWindSource.volume = Mathf.Abs(control.velocity.y) / 32.0f;
    }
    /// <summary>
    /// Time.deltaTime inside FixedUpdate returns the fixed timestep, so these timers tick by that
    /// amount each physics step.
    /// </summary>
    public void FixedUpdatePlayerMove()
    {
        if(chainsawGrace > 0)
        {
            chainsawGrace -= Time.deltaTime;
        }
        MoveWindVolume();
        CameraSway();
        if (sawActivateCooldown > 0)
        {
            if (!isCrouching)
            {
                sawActivateCooldown -= Time.deltaTime;
            }
        }
    }
    /// <summary>
    /// Only while sliding. Casts 80 units down and, when grounded, adds the ground normal's
    /// horizontal part × 7 per second to slideVelocity, so slopes speed the slide downhill while
    /// flat ground adds nothing. A normal with a 0.5 horizontal part adds 3.5 per second.
    /// </summary>
    private void CheckAddSlide()
    {
        if(!isCrouching || !crouchIsSliding)
        {
            return;
        }
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 80))
        {
            if (control.isGrounded)
            {
                slideVelocity += new Vector3(hit.normal.x, 0, hit.normal.z) * 7 * Time.deltaTime;
                slideLegs.GetComponent<WeaponFootSawEffects>().SetRotation(hit.normal);
                lastNormal = hit.normal;
            }
        }
    }
    /// <summary>
    /// Moves each axis toward the input at 8 per second, clamped to the input plus the bunny
    /// allowance. With input 1 and bunnyHopAmount 0.5 the cap is 1.25, reached in about 0.16
    /// seconds. With no input the axis lerps to zero at 8 per second grounded (20 with
    /// steadyfooting) and 6 airborne. During a slide the target is zero, so input fades out.
    /// </summary>
    private void InterpolateVelocityInput()
    {
        float accelSpeed = PlayerAugmentController.main.GetAugmentActive("steadyfooting") ? 20 : 8;
        float releaseSpeed = 6;
        float finalAccel = PlayerController.main.playerMoveComponent.control.isGrounded ? accelSpeed : releaseSpeed;
        Vector2 targetInput = isCrouching && crouchIsSliding ? Vector2.zero : input;
        float bunVar = bunnyHopAmount < 0.8f ? bunnyHopAmount / 2 : bunnyHopAmount;
        if (targetInput.x > 0)
        {
            // Pressing the opposite way snaps the axis to zero at once, because the clamp range
            // only allows one sign.
            velocity.x = Mathf.Clamp(velocity.x + 8 * Time.deltaTime, 0, targetInput.x + bunVar);
        }
        else if (targetInput.x == 0 && velocity.x > 0)
        {
            velocity.x = Mathf.Lerp(velocity.x, 0, finalAccel * Time.deltaTime);
        }
        else if (targetInput.x < 0)
        {
            velocity.x = Mathf.Clamp(velocity.x - 8 * Time.deltaTime, targetInput.x - bunVar, 0);
        }
        else if (targetInput.x == 0 && velocity.x < 0)
        {
            velocity.x = Mathf.Lerp(velocity.x, 0, finalAccel * Time.deltaTime);
        }
        if (targetInput.y > 0)
        {
            velocity.y = Mathf.Clamp(velocity.y + 8 * Time.deltaTime, 0, targetInput.y + bunVar);
        }
        else if (targetInput.y == 0 && velocity.y > 0)
        {
            velocity.y = Mathf.Lerp(velocity.y, 0, finalAccel * Time.deltaTime);
        }
        else if (targetInput.y < 0)
        {
            velocity.y = Mathf.Clamp(velocity.y - 8 * Time.deltaTime, targetInput.y - bunVar, 0);
        }
        else if (targetInput.y == 0 && velocity.y < 0)
        {
            velocity.y = Mathf.Lerp(velocity.y, 0, finalAccel * Time.deltaTime);
        }
    }
    /// <summary>
    /// Swimming is counted per volume. Only the first entry resets the jump state, and swimming
    /// stops when the count falls to zero or below.
    /// </summary>
    public void SetSwimming(bool setTo)
    {
        if (setTo)
        {
            isSwimming = true;
            if(swimVolumesInUse == 0)
            {
                jumpCount = 0;
                jumpForce = 0;
                currentAirControl = 1;
            }
            swimVolumesInUse++;
        }
        else
        {
            swimVolumesInUse--;
            if(swimVolumesInUse <= 0)
            {
                isSwimming = false;
            }
        }
    }
    /// <summary>
    /// Running needs the run input, no active jump, a fall speed of 30 or less, and nothing within
    /// 1 unit in front of the look transform.
    /// </summary>
    public bool IsRunning()
    {
        if (jumpForce > 0)
        {
            return false;
        }
        if (fallAccell > 30)
        {
            return false;
        }
        if (!InputController.main.GetRun())
        {
            return false;
        }
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(PlayerController.main.playerLookComponent.rotateTransX.position, PlayerController.main.playerLookComponent.rotateTransX.forward, out hit, 1.0f))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Speed is 15, or 8.5 crouched, plus 5 with the fury or powerfist powerup. On foot the
    /// smoothed input is scaled by air control along the body's axes. Swimming uses the camera's
    /// forward, so looking up or down swims that way. Slide velocity joins before the speed
    /// multiply. With forward input 1 at 60 frames per second this gives 0.25 units per frame,
    /// which MoveOnInput shows as 75.
    /// </summary>
    private Vector3 GetResolvedMoveVelocity()
    {
        float movementSpeed = isCrouching ? 8.5f : 15;
        movementSpeed += PlayerController.main.playerPowerupComponent.powerupFury || PlayerController.main.playerPowerupComponent.powerupPowerfist ? 5.0f : 0;
        Vector3 prelimMove = new Vector3();
        if (!IsSwimming())
        {
            prelimMove = (transform.forward * velocity.y + transform.right * velocity.x) * currentAirControl;
        }
        else
        {
            prelimMove = (PlayerController.main.cameraTransform.forward * velocity.y + transform.right * velocity.x);
        }
        Vector3 requestedMoveVelocity = (prelimMove + slideVelocity) * movementSpeed * Time.deltaTime;
        if (!IsSwimming())
        {
            // On foot the vertical part is move.y from Fall or ApplyJumpForce, with an extra 0.5 ×
            // deltaTime downward while crouched. Thrust is added after the speed multiply, in
            // units per second.
            return new Vector3(requestedMoveVelocity.x, move.y - (isCrouching ? 0.5f * Time.deltaTime : 0), requestedMoveVelocity.z) + (transform.forward * currentThrust * Time.deltaTime);
        }
        return new Vector3(requestedMoveVelocity.x, requestedMoveVelocity.y + move.y, requestedMoveVelocity.z) + (transform.forward * currentThrust * Time.deltaTime);
    }
    /// <summary>
    /// Plays a step each time the grounded player has travelled 3.4 units, except while sliding, on
    /// a mover or swimming. The first call only records where counting starts.
    /// </summary>
    private void Footstep()
    {
        if(attachedTo)
        {
            return;
        }
        if(Vector3.Distance(transform.position, lastFootstepLocation) > 3.4f && control.isGrounded)
        {
            if (!isCrouching || !crouchIsSliding)
            {
                if(lastFootstepLocation == Vector3.zero)
                {
                    lastFootstepLocation = transform.position;
                    return;
                }
                lastFootstepLocation = transform.position;
                if(soundFootsteps.Length > 0)
                {
                    if (!IsSwimming())
                    {
                        audioSource.PlayOneShot(GetFootstepSound(), 0.45f);
                    }
                }
            }
        }
    }
    private void MoveOnInput()
    {
        // Ground movement. Only the explosion term is scaled by 60 × deltaTime; the other terms
        // are already per-frame displacements.
        if(wallRunState == 0)
        {
            move = GetResolvedMoveVelocity();
            debugRequestedMoveVelocity = move;
            // While busy, only the vertical part is kept, so gravity and jumps still apply.
            if (PlayerController.main.IsBusy())
            {
                move = new Vector3(0, move.y, 0);
            }
            control.Move(move + additiveMove + jumpPadForce + activeAttacherExitVelocity + (explosionVelocity.magnitude > 0.05f ? explosionVelocity : Vector3.zero) * 60 * Time.deltaTime);
            // Platform momentum ends on the first grounded frame; in the air it lerps away at 1 ×
            // deltaTime.
            if(control.isGrounded && activeAttacherExitVelocity != Vector3.zero)
            {
                activeAttacherExitVelocity = Vector3.zero;
            }
            else
            {
                activeAttacherExitVelocity = Vector3.Lerp(activeAttacherExitVelocity, Vector3.zero, 1 * Time.deltaTime);
            }
            currentVelocity = new Vector3(move.x, 0, move.z).magnitude * 300;
            currentVelocityInterp = Mathf.Lerp(currentVelocityInterp, currentVelocity, 4 * Time.deltaTime);
        }
        else
        {
            // While wall-running, the camera's forward is flattened onto the wall plane and then
            // onto the horizontal. Its length is the cosine of the angle from the wall line, so
            // speed is 15 × that length. Turning 60° toward or away from the wall halves it to
            // 0.5, and anything further ends the run unless spider is active.
            Vector3 wrMove = Vector3.ProjectOnPlane(PlayerController.main.cameraTransform.forward, wallRunNormal);
            wrMove = Vector3.ProjectOnPlane(wrMove, Vector3.up);
            wallRunVelocity = wrMove.magnitude;
            if (PlayerAugmentController.main.GetAugmentActive("spider"))
            {
                if (input.magnitude > 0)
                {
                    control.Move(wrMove * 15 * Time.deltaTime);
                }
            }
            else
            {
                control.Move(wrMove * 15 * Time.deltaTime);
            }
            if(wrMove.magnitude < 0.5f)
            {
                if(!PlayerAugmentController.main.GetAugmentActive("spider"))
                {
                    wallRunState = 0;
                }
            }
        }
        Footstep();
    }
    /// <summary>
    /// Skipped while movement is locked or the player is busy. A jump is refused while the camera
    /// is underwater, and swim controls run underwater or in flight.
    /// </summary>
    private void CollectInput()
    {
        if (movementLocked)
        {
            return;
        }
        if (PlayerController.main.IsBusy())
        {
            return;
        }
        if (InputController.main.GetInputJump() && !PlayerController.main.cameraIsInSwimVolume)
        {
            Jump();
        }
        if(PlayerController.main.cameraIsInSwimVolume || PlayerController.main.isFlying)
        {
            SwimControls();
        }
    }
    /// <summary>
    /// Rises or sinks at 10 units per second through its own Move call, separate from the main one.
    /// </summary>
    private void SwimControls()
    {
        Vector3 swimMove = Vector3.zero;
        if(InputController.main.GetInputJumpHeld())
        {
            swimMove = new Vector3(0, 10 * Time.deltaTime, 0);
        }
        else if(InputController.main.GetInputCrouch())
        {
            swimMove = new Vector3(0, -10 * Time.deltaTime, 0);
        }
        control.Move(swimMove);
    }
    private void ReduceSlide()
    {
        // Slides keep momentum only while crouched: at 60 frames per second a crouched slide keeps
        // about 99.6% per frame and a standing one about 88%.
        slideVelocity = Vector3.Slerp(slideVelocity, Vector3.zero, isCrouching ? 0.25f * Time.deltaTime : 7 * Time.deltaTime);
    }
    /// <summary>
    /// Sweeps a sphere of radius 1.3 up to 2.5 units along the horizontal slide direction and
    /// damages only while actually sliding. Damage runs every frame it hits and scales with
    /// deltaTime. A slide speed of 2 at 60 frames per second does 43 to an enemy, 28 to a ragdoll,
    /// and always 256 to a Destructable.
    /// </summary>
    private void CheckSlideDamage()
    {
        if (!isCrouching)
        {
            return;
        }
        RaycastHit hit = new RaycastHit();
        if (Physics.SphereCast(transform.position, 1.3f, new Vector3(slideVelocity.x, 0, slideVelocity.z), out hit, 2.5f) && crouchIsSliding)
        {
            // Enemies that cannot take chainsaw damage fall through to the ragdoll and
            // destructable checks.
            if (hit.transform.tag == "Enemy" && hit.transform.GetComponent<AiController>().vitals.takesChainsawDamage)
            {
                AiVitals av = hit.transform.GetComponent<AiVitals>();
                av.TakeDamageChainsaw((int)(slideVelocity.magnitude * 1300 * Time.deltaTime), PlayerController.main.transform, hit.point);
                footSawEffects.DoCut(av.useGoreSpawners);
                PlayerController.main.CameraShake(4, 0.2f);
                if (GameSettings.main.GetScreenGore() && av.useGoreSpawners)
                {
                    PlayerController.main.playerLookComponent.screenGoreFxDrips.Play();
                }
            }
            else
            {
                if (hit.transform && hit.transform.tag == "EnemyRagdoll")
                {
                    int dmg = (int)(slideVelocity.magnitude * 858 * Time.deltaTime);
                    hit.transform.GetComponent<AiCorpseResponse>().HitResponseChainsaw(dmg, PlayerController.main.transform, hit.point);
                    footSawEffects.DoCut(true);
                    PlayerController.main.CameraShake(4, 0.2f);
                    return;
                }
                if (hit.transform.tag == "Destructable")
                {
                    hit.transform.GetComponent<Destructable>().TakeDamage(256, PlayerController.main.transform);
                    PlayerController.main.CameraShake(4, 0.2f);
                }
            }
        }
    }
    /// <summary>
    /// A crouch only happens as a slide: it needs currentVelocity above 2 and the saw cooldown
    /// elapsed, is refused while wall-running or swimming, and otherwise returns without crouching.
    /// </summary>
    private void Crouch()
    {
        if(isWallRunning)
        {
            return;
        }
        crouchIsSliding = currentVelocity > 2 && sawActivateCooldown <= 0;
        if(IsSwimming())
        {
            return;
        }
        if(!crouchIsSliding)
        {
            return;
        }
        isCrouching = true;
        sawActivateCooldown = 0.3f;
        chainsawGrace = PlayerAugmentController.main.GetAugmentActive("furthergrace") ? 1f : 0.65f;
        if (crouchIsSliding)
        {
            footSawEffects.SetOn(true, control.isGrounded);
            // A grounded slide with no jump and no fall speed starts at a fall speed of 30.
            if (jumpForce < 0.05f && fallAccell == 0 && control.isGrounded)
            {
                fallAccell = 30;
            }
        }
        else
        {
            slideVelocity = Vector3.zero;
        }
        if(PlayerAugmentController.main.GetAugmentActive("chegg_boost"))
        {
            UiController.main.audioSource.PlayOneShot(augmentEffect_cheggBoost);
            // The chegg_boost augment multiplies forward input by 1.3 before the slide boost is
            // computed from it.
            velocity = new Vector2(velocity.x, velocity.y * 1.3f);
        }
        // The controller is disabled while it is resized and moved, then re-enabled. The capsule
        // shrinks to height 1.25 with its center raised 0.34, the slope limit rises to 120, the
        // player root drops 0.75 and the controller's transform rises 0.68.
        control.enabled = false;
        control.slopeLimit = 120.0f;
        control.height = 1.25f;
        control.center = new Vector3(0, 0.34f, 0);
        PlayerController.main.transform.position = new Vector3(PlayerController.main.transform.position.x, PlayerController.main.transform.position.y - 0.75f, PlayerController.main.transform.position.z);
        control.transform.position = control.transform.position + new Vector3(0, 0.68f, 0);
        control.enabled = true;
        ResolveSlideVelocity();
    }
    /// <summary>
    /// Converts current input into slide velocity. Grounded adds input × slideCooldown, while
    /// airborne replaces slideVelocity with 1.3 times that. With forward input 1, full air control
    /// and slideCooldown 4 on the ground, slideVelocity gains 4, which at crouched speed 8.5 is 34
    /// units per second. Grounded slides then drop slideCooldown to 0.35, so a quick second slide
    /// is much weaker.
    /// </summary>
    private void ResolveSlideVelocity()
    {
        // Here isCrouching is already true, so the base multiplier is 1, plus 0.5 with the fury
        // powerup.
        float slideMult = (isCrouching ? 1 : 1.8f) + (PlayerController.main.playerPowerupComponent.powerupFury ? 0.5f : 0);
        Vector3 prelimMove = (transform.forward * velocity.y + transform.right * velocity.x) * currentAirControl * slideMult;
        prelimMove = new Vector3(prelimMove.x, 0, prelimMove.z);
        if (control.isGrounded)
        {
            slideVelocity += prelimMove * slideCooldown;
        }
        else
        {
            slideVelocity = prelimMove * slideCooldown * 1.3f;
        }
        if(control.isGrounded)
        {
            slideCooldown = 0.35f;
        }
    }
    /// <summary>
    /// Called every frame crouch is released. With anything within 1 unit above the camera the
    /// player stays crouched and stuckCheck grows by deltaTime, and after 5 seconds the player
    /// takes 9999 damage. Otherwise the standing capsule (height 2, center zero, slope limit 60) is
    /// restored.
    /// </summary>
    public void EndCrouch()
    {
        Vector3 end = PlayerController.main.mainCamera.transform.position;
        if (Physics.Linecast(end, end + (Vector3.up * 1)))
        {
            stuckCheck += Time.deltaTime;
            if (stuckCheck > 5)
            {
                Debug.LogError("PLAYER DIED FROM BEING STUCK!");
                PlayerController.main.vitalsComponent.TakeDamage(9999, 0, null);
            }
            return;
        }
        stuckCheck = 0;
        isCrouching = false;
        control.height = 2;
        control.center = new Vector3();
        control.slopeLimit = 60;
        if (crouchIsSliding)
        {
            footSawEffects.SetOn(false, false);
        }
        PlayerController.main.ResetCameraShake();
    }
    private void CameraSway()
    {
    }
    /// <summary>
    /// Normalizing keeps diagonals as fast as straight movement. With the UI locked the previous
    /// input is kept rather than cleared, and the automap zeroes it.
    /// </summary>
    private void CollectMovementInput()
    {
        if (!PlayerController.main.automapActive)
        {
            if (!PlayerController.main.uiLocked)
            {
                input = new Vector2(InputController.main.GetInputHorizontalAxis(), InputController.main.GetInputVerticalAxis());
                input.Normalize();
            }
        }
        else
        {
            input = new Vector2(0, 0);
        }
        isWalking = input.magnitude != 0 && !isCrouching && control.isGrounded;
    }

    [HideInInspector]
    public float lerpSway;
    /// <summary>
    /// Wall-running cancels fall speed, and an active jump skips gravity entirely. Landing resets
    /// jumps, fall speed, air control and the wall-jump marker, and plays the land effects once. In
    /// the air, fall speed grows by 17 per second (8 with tech chip 4) while under 45, and swimming
    /// lerps it toward zero.
    /// </summary>
    private void Fall()
    {
        if (wallRunState != 0)
        {
            fallAccell = 0;
            return;
        }
        if(jumpForce > 0)
        {
            return;
        }
        if (control.isGrounded)
        {
            ResetFallJump();
            footSawEffects.GetComponent<WeaponFootSawEffects>().Land();
            if (wallJumpUsed)
            {
                wallJumpUsed = false;
                UiController.main.uiCrosshair.crosshairWallJumpUsed.enabled = false;
            }
            if (doLandSound)
            {
                DoThump();
                PlayerController.main.CameraShake(1, 0.05f);
                doLandSound = false;
                if(!IsSwimming())
                {
                    audioSource.PlayOneShot(soundLand);
                }
            }
        }
        else
        {
            // At 17 per second the landing sound is armed after about 0.2 seconds of falling.
            if (!doLandSound && fallAccell > 3.5f)
            {
                doLandSound = true;
            }

            if(IsSwimming())
            {
                fallAccell = Mathf.Lerp(fallAccell, 0, 4 * Time.deltaTime);
            }
            else
            {
                if(fallAccell < 45)
                {
                    fallAccell += (UserPersistentData.upd.TechChip_IsActive(4) ? 8 : 17) * Time.deltaTime;
                }
                else if(fallAccell < 30)
                {
                    fallAccell += (currentVelocity > 5 ? (UserPersistentData.upd.TechChip_IsActive(4) ? 7 : 15) : UserPersistentData.upd.TechChip_IsActive(4) ? 25 : 50) * Time.deltaTime;
                }
            }
            CheckThumperActive();
            // A one-second fall at 17 per second gives move.y of -17 × deltaTime, about 0.28 units
            // per frame at 60 frames per second.
            move = new Vector3(move.x, -fallAccell * Time.deltaTime, move.z);
            if (jumpPadForce.magnitude < 0.2f)
            {
                // Air control fades slowly, to about 0.82 after one second airborne, and not at
                // all while a jump pad push is still above 0.2.
                currentAirControl = Mathf.Lerp(currentAirControl, 0.0f, 0.2f * Time.deltaTime);
            }
        }
    }
    private float augmentEffect_FireCheggCooldown = 0;
    private bool augmentThumperActive;
    /// <summary>
    /// Arms the thumper once per fall when the augment is active, the player is not crouched, and
    /// fall speed passes 15, about 0.9 seconds of free fall. DoThump fires it on landing.
    /// </summary>
    public void CheckThumperActive()
    {
        if(!PlayerAugmentController.main.GetAugmentActive("thumper") || augmentThumperActive || isCrouching)
        {
            return;
        }
        if(fallAccell > 15f)
        {
            augmentThumperActive = true;
            UiController.main.audioSource.PlayOneShot(augmentEffect_thumperSound);
            UiController.main.uiCrosshair.SpawnTemporaryIndicator(augmentEffect_thumperIcon, new Vector3(0, 10, 0));
        }
    }
    public Sprite augmentEffect_thumperIcon;
    public AudioClip augmentEffect_thumperSound;
    public LayerMask clamberLayerMask;
    private bool isClambering;
    public AudioClip soundClamber;
    /// <summary>
    /// A crouched landing disarms the thumper with no explosion.
    /// </summary>
    public void DoThump()
    {
        if(isCrouching)
        {
            augmentThumperActive = false;
            return;
        }
        if (augmentThumperActive)
        {
            PoolManager.main.Spawn(PoolManager.PoolObject.AugmentThumperExplosion, transform.position, Quaternion.identity);
            augmentThumperActive = false;
        }
    }
    public void ResetFallSpeed()
    {
        fallAccell = 0;
    }
    /// <summary>
    /// Converts jumpForce into this frame's upward move. A normal jump of 8.5 decaying at 20 per
    /// second lasts 0.425 seconds and rises about 1.8 units. At 10 per second it lasts 0.85 seconds
    /// and rises about 3.6.
    /// </summary>
    private void ApplyJumpForce()
    {
        if(jumpForce <= 0)
        {
            jumpForce = 0;
            return;
        }
        move = new Vector3(move.x, Mathf.Clamp(jumpForce * Time.deltaTime, 0, 9999), move.z);
        jumpForce -= (UserPersistentData.upd.TechChip_IsActive(4) ? 10 : 20) * Time.deltaTime;
    }
    /// <summary>
    /// A zero setForce leaves any existing pad push untouched and only sets the vertical drive.
    /// </summary>
    public void UseJumppad(float amount, Vector3 setForce)
    {
        jumpForce = amount;
        if(setForce == Vector3.zero)
        {
            return;
        }
        jumpPadForce = setForce;
    }
    public void ResetJumpCount()
    {
        jumpCount = 0;
        currentAirControl = 1;
    }

    private bool walkToggleOn;
    public AudioClip augmentEffect_cheggBoost;
    /// <summary>
    /// When a jump has already been used and the walljump augment is active, it first tries a wall
    /// jump. Jumps are then ignored while jumpForce is above 8, which covers the first 0.025
    /// seconds after a jump. A ground jump makes the count 1. In the air the count becomes 2 and
    /// still jumps, and the next one reaches 3 and is refused. Walking off a ledge therefore leaves
    /// two air jumps.
    /// </summary>
    private void Jump()
    {
        if(jumpCount > 0 && !wallJumpUsed)
        {
            if(PlayerAugmentController.main.GetAugmentActive("walljump"))
            {
                WallJump();
            }
        }
        if (jumpForce > 8)
        {
            return;
        }
        if(attachedTo)
        {
            LeaveAttacher();
        }
        footSawEffects.GetComponent<WeaponFootSawEffects>().Jump();
        if(!IsSwimming())
        {
            jumpCount++;
        }
        if (control.isGrounded || jumpCount < 3)
        {
            if (!IsSwimming())
            {
                // The first jump plays a random jump clip and later ones play the double-jump
                // clip; swimming jumps play nothing.
                audioSource.PlayOneShot(jumpCount == 1 ? soundJump[UnityEngine.Random.Range(0, soundJump.Length)] : soundJumpDouble);
            }
            fallAccell = 0;
            currentAirControl = 1f;
            jumpForce = 8.5f;
        }
    }
    /// <summary>
    /// Replaces the push rather than adding to it, clamped to 0.3. MoveOnInput scales it by 60 ×
    /// deltaTime, so 0.3 starts at 18 units per second.
    /// </summary>
    public void AddExplosionForce(Vector3 force)
    {
        fallAccell = 0;
        explosionVelocityResolveSpeed = UserPersistentData.upd.TechChip_IsActive(4) ? 0.5f : 1;
        explosionVelocity = Vector3.ClampMagnitude(force, 0.3f);
    }
    /// <summary>
    /// Pushes away from the hit point at 0.25 with the vertical part doubled, and decays it twice
    /// as fast. It also clears input and the dash delay, so the dash charge starts refilling
    /// immediately, even in the air.
    /// </summary>
    private void PerformWallJump(RaycastHit hitPoint)
    {
        jumpCount = 0;
        explosionVelocityResolveSpeed = 2;
        explosionVelocity = (transform.position - hitPoint.point).normalized * 0.25f;
        explosionVelocity = new Vector3(explosionVelocity.x, explosionVelocity.y * 2, explosionVelocity.z);
        fallAccell = 0;
        currentAirControl = 1f;
        input = new Vector2();
        dashRechargeDelay = 0;
        audioSource.PlayOneShot(soundWallJump);
    }
    private bool wallJumpUsed = false;
    /// <summary>
    /// Any collider within 1.8 units straight ahead allows a wall jump. wallJumpUsed then blocks
    /// another one until Fall clears it on landing.
    /// </summary>
    public void WallJump()
    {
        RaycastHit hit = new RaycastHit();
        float wjd = 1.8f;
        if (Physics.Raycast(transform.position, transform.forward, out hit, wjd))
        {
            UiController.main.uiCrosshair.crosshairWallJumpUsed.enabled = true;
            wallJumpUsed = true;
            PerformWallJump(hit);
            return;
        }
    }
    private void GroundImpact(float amount)
    {
        groundImpact = amount;
    }
    /// <summary>
    /// A landing above fall speed 10 counts as a full impact (1), and above 1 as a light one (0.5).
    /// </summary>
    public void ResetFallJump()
    {
        if (fallAccell > 10)
        {
            GroundImpact(1);
        }
        else if (fallAccell > 1)
        {
            GroundImpact(0.5f);
        }
        fallAccell = 0;
        if (currentAirControl != 1)
        {
            currentAirControl = 1;
        }
        jumpForce = 0;
        jumpCount = 0;
    }
    /// <summary>
    /// Expects attachedTo to be set. The carried momentum is tripled with the kickoff augment, and
    /// the stored displacement is cleared so it cannot be applied twice.
    /// </summary>
    public void LeaveAttacher()
    {
        attachedTo.ExitMover();
        attachedTo = null;
        activeAttacherExitVelocity = PlayerAugmentController.main.GetAugmentActive("kickoff") ? attacherExitVelocity * 3 : attacherExitVelocity;
        attacherExitVelocity = Vector3.zero;
    }
    /// <summary>
    /// Each call moves the player by the mover's displacement and remembers it, so leaving carries
    /// the platform's last per-frame motion.
    /// </summary>
    public void MoveFromAttacher(MovementAttacher at, Vector3 d)
    {
        attachedTo = at;
        control.Move(d);
        attacherExitVelocity = d;
    }
}
