/*
 * Decides when an AI picks up, keeps and drops its target, and runs the wake-up sequence that
 * hands control to the behavior module. On each physics step, FixedUpdateAwareness looks for the
 * player by line of sight when there is no target, or otherwise checks that the current target is
 * still valid. Player gunfire can also make the player the target if they are within
 * alertDistance. SetTargetFinal calls WakeUp only when going from no target to a target, and
 * WakeUp runs once until ClearTarget resets hasAwoken.
 */
using UnityEngine;
using System.Collections;

public class AiAwareness : AiModule {


    [Header("--------------------- ALERT ---------------------------------------------------------------")]
    public float alertDistance = 36.0f;
    /// <summary>
    /// Maximum range for sight-based detection in SearchForPlayer. It is not shown in the
    /// inspector, unlike alertDistance, which only limits the gunfire path.
    /// </summary>
    float sightAlertDistance = 600;
    public float alertDistanceSightOverride;

    public bool wakeUpOnPlayerFire = true;
    public bool searchOnSpawn = true;
    public bool canSeeAllAround;



    [Space]

    [HideInInspector]
    public bool canSearch;

    [Header("--------------------- TRACKING ---------------------------------------------------------------")]

    public Transform currentTarget;
    public AiVitals trackAiTargetVitals;


    [HideInInspector]
    public float timeSinceTargetLastSeen;

    /// <summary>
    /// Turns on both detection paths at runtime. Until it is called, an AI spawned with
    /// searchOnSpawn false ignores both sight and gunfire.
    /// </summary>
    public void AllowSearch()
    {
        canSearch = true;
    }

    bool hasAwoken;
    public bool startWokenUp;
    public string playWakeUpTrigger;

    public JointLookAt enableJointLookAt;

    void Awake()
    {
        // Copies the inspector flag into the runtime field, so that AllowSearch can turn searching
        // on later.
        canSearch = searchOnSpawn;
    }


    void SearchForPlayer() {

        // Any of these makes the player undetectable this step: searching is off, there is no
        // player, debug mode is on, the camera is undocked on foot, the player is dead, the player
        // is flying, or the player is hard-locked on foot.
        if (!canSearch || PlayerController.main == null || AiMaster.main.debugNoTarget || (PlayerController.main.cameraUndocked && PlayerController.main.currentVehicle == null) || PlayerController.main.vitalsComponent.currentHealth <= 0 || PlayerController.main.isFlying ||   ( PlayerController.main.PlayerIsHardlocked() && PlayerController.main.currentVehicle == null) ) {
            return;
        }

        if (PlayerController.main.playerMoveComponent.movementLocked && PlayerController.main.currentVehicle == null) {
            return;
        }



        if (cont == null || cont.headVector == null) {
            return;
        }

        Vector3 dir = PlayerController.main.transform.position - cont.headVector.position;
        float disTest = dir.magnitude;

        if (disTest > sightAlertDistance) {
            return;
        }

        // A hit against maskCanSeePlayer means something blocks sight, so only a clear ray goes
        // on. The facing test then measures from the body, not the head: the player must be within
        // 90 degrees of forward, which is the front half, unless canSeeAllAround is set.
        if (!Physics.Raycast(new Ray(cont.headVector.position, dir / disTest), disTest, AiMaster.main.maskCanSeePlayer)) {

            if (Vector3.Angle(PlayerController.main.transform.position - transform.position, transform.forward) < 90 || canSeeAllAround)
                SetTarget(PlayerController.main.transform);
        }
    }

    /// <summary>
    /// Unlike sight, this path ignores facing. It still needs a clear line from the head, the
    /// player within alertDistance and no current target, so it only wakes AIs that are idle.
    /// </summary>
    public void PlayerFiredNearby() {


        if (!canSearch || AiMaster.main.debugNoTarget) {
            return;
        }

        if (PlayerController.main == null)
            return;

        if (cont == null || cont.headVector == null || PlayerController.main == null || PlayerController.main.transform == null) {
            return;
        }





        Vector3 dir = PlayerController.main.transform.position - cont.headVector.position;
        if (Physics.Raycast(new Ray(cont.headVector.position, dir / dir.magnitude), dir.magnitude, AiMaster.main.maskCanSeePlayer))
        {
            return;
        }

        if (currentTarget == null)
        {
            if (wakeUpOnPlayerFire)
            {
                if ((PlayerController.main.transform.position - cont.headVector.position).magnitude < alertDistance)
                    SetTarget(PlayerController.main.transform);
            }
        }
    }

    /// <summary>
    /// Public entry that honours the debug no-target switch; SetTargetFinal skips that check.
    /// </summary>
    public void SetTarget(Transform target) {
        if (AiMaster.main.debugNoTarget) {
            return;
        }

        SetTargetFinal(target);
    }

    public void SetTargetFinal(Transform target) {
        // wakingUp is captured before the assignment, so moving from one target to another does
        // not run WakeUp again.
        bool wakingUp = currentTarget == null;

        currentTarget = target;
        if (wakingUp) {
            WakeUp();
        }
    }

    /// <summary>
    /// Clearing hasAwoken lets the next SetTarget run WakeUp again. The Reset trigger is only fired
    /// while the AI is alive, and the behavior module loses its current module either way.
    /// </summary>
    void ClearTarget() {
        
        hasAwoken = false;
        currentTarget = null;
        trackAiTargetVitals = null;
        if (cont.vitals.isAlive)
        {
            cont.anim.SetTrigger("Reset");
        }
        cont.behavior.Reset();
    }

    /// <summary>
    /// Returns -1 when there is no target, so callers must check for a negative value before
    /// comparing ranges.
    /// </summary>
    public float GetTargetDistance() {
        if (currentTarget == null)
            return -1;

        return (currentTarget.position - transform.position).magnitude;
    }

    void TrackTargetVitals()
    {

        if (cont && cont.vitals) {

            if (currentTarget == null || !cont.vitals.isAlive) {
                return;
            }

            // A player target is dropped when dead, or when their movement is locked on foot.
            // These are the same conditions that stop SearchForPlayer from picking them up again.
            if ( (currentTarget.tag == "Player" && PlayerController.main.vitalsComponent.currentHealth <= 0 ) || (currentTarget.tag == "Player" && PlayerController.main.playerMoveComponent.movementLocked && PlayerController.main.currentVehicle == null)  )
            {
                ClearTarget();
                return;
            }

            if (currentTarget.tag == "Enemy")
            {
                // The target's AiVitals is looked up once and cached; ClearTarget resets the cache
                // to null.
                if (trackAiTargetVitals == null)
                    trackAiTargetVitals = currentTarget.GetComponent<AiVitals>();

                if (trackAiTargetVitals.health <= 0)
                {
                    ClearTarget();
                }
            }
        }
    }

    /// <summary>
    /// Sight is only tested while there is no target; once a target exists, only its validity is
    /// checked each step.
    /// </summary>
    public void FixedUpdateAwareness() {

        if (currentTarget == null) {
            SearchForPlayer();
        }

        else {
            TrackTargetVitals();
        }
    }

    void CheckResleep() {
        Vector3 dirObstruction = cont.awareness.currentTarget.position - cont.headVector.position;

        float disObstruction = dirObstruction.magnitude;

        if (Physics.Raycast(new Ray(cont.headVector.position, dirObstruction / disObstruction), disObstruction, AiMaster.main.maskCanShootPlayer)) {
            timeSinceTargetLastSeen += Time.deltaTime;
        }
    }

    /// <summary>
    /// With startWokenUp set, the AI wakes half a second after Start even without a target.
    /// </summary>
    void Start() {
        if (startWokenUp) {
            StartCoroutine(WakeUpDelayed());
        }
    }

    IEnumerator WakeUpDelayed() {
        yield return new WaitForSeconds(0.5f);
        
        WakeUp();
    }



    /// <summary>
    /// hasAwoken makes repeated calls from SetTargetFinal and WakeUpDelayed run only once. The
    /// steps are: enable the navmesh agent, play the optional trigger, enable the joint look-at,
    /// then queue the first decision.
    /// </summary>
    public void WakeUp() {
        if (hasAwoken || cont == null) {
            return;
        }

        if (cont.agent) {
            cont.agent.enabled = true;
        }

        hasAwoken = true;
        if (!string.IsNullOrEmpty(playWakeUpTrigger))
        {
            cont.anim.SetTrigger(playWakeUpTrigger);
        }

        if(enableJointLookAt != null)
        {
            enableJointLookAt.enabled = true;
        }


        if (cont && cont.behavior) {
            // Passing Sleeping as the previous state makes CanFire refuse on this first decision.
            // The AI's first action is therefore melee, moving or a timeout.
            cont.behavior.NextState(AiBehavior.AiState.Sleeping);
        }

        cont.PlaySoundGroup(AiController.AiSoundGroupType.Wake);

        if (cont.audioSource) {
            cont.audioSource.Play();
        }
    }
}
