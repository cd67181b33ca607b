/*
 * Turns a finished action into the next one. Modules report the state they just ended through
 * NextState, and on the next FixedUpdateBehavior that state is consumed. ProceedWithState then
 * tries melee, then firing, then moving, in that order, and records the winner in currentModule,
 * which other modules compare against themselves. When nothing can start, TimeOut waits a random
 * 0.4 to 1 second and then feeds Timedout back in as the next state.
 */
using UnityEngine;

public class AiBehavior : AiModule
{


    public enum AiState
    {
        None,
        Moving,
        Shooting,
        Melee,
        Pain,
        Sleeping,

        Special1,
        Special2,
        Special3,
        Timedout,

        Dodge,
        Flinch,
        Electrocuted
    }
    /// <summary>
    /// None means no decision is pending. NextState overwrites this field, so only the last state
    /// reported before the next step is processed.
    /// </summary>
    AiState lastStateFromPreviousFrame;

    float restateCooldown;

    [HideInInspector]
    public bool timedOut;

    public void Reset()
    {
        currentModule = null;
    }

    [HideInInspector]
    public AiModule currentModule;

    public bool canInstantRefire;
    public string[] dodgeStates;

    public void NextState(AiState lastState)
    {
        lastStateFromPreviousFrame = lastState;
    }

    void NextStateFromPreviousFrame()
    {
        if (lastStateFromPreviousFrame == AiState.None) {
            return;
        }

        AiState lastState = lastStateFromPreviousFrame;
        // Cleared before acting, so each report leads to exactly one decision.
        lastStateFromPreviousFrame = AiState.None;

        // A burning AI only tries to flee with MoveOnFire and never attacks. If no waypoint is
        // found, currentModule stays as it was and nothing new is queued.
        if(cont.vitals.isOnFire) {
            if(cont.motion.MoveOnFire()) {
                currentModule = cont.motion;
            }
            return;
        }

        if(!cont.vitals.isAlive) {
            return;
        }

        ProceedWithState(lastState);
    }

    public bool CanMelee(AiState lastState)
    {
        if(cont.combat == null) {
            return false;
        }

        return cont.combat.Melee();
    }

    public bool CanFire(AiState lastState)
    {
        if (cont.combat == null)
            return false;

        // After Moving, a fire attempt goes ahead on about 70% of rolls. After Shooting, it needs
        // canInstantRefire. After Sleeping or Melee it never fires, and after Pain it always
        // tries. StartFire can still refuse in every case.
        return
            (
            (
                (lastState != AiState.Shooting || canInstantRefire) &&
                (
                    (lastState != AiState.Sleeping && lastState != AiState.Melee && Random.Range(0.0f, 1.0f) > 0.3f)
                    || lastState == AiState.Pain
                )
            )
            && cont.combat.StartFire());
    }

    public bool CanDodge()
    {
        if(currentModule == null) {
            return false;
        }

        if(currentModule.canDodgeInBehavior == false) {
            return false;
        }

        float dis = (transform.position - PlayerController.main.transform.position).magnitude;
        bool isCrouching = PlayerController.main.playerMoveComponent.isCrouching;
        
        // A dodge needs the player crouching within 11 units, at least one dodge trigger, and an
        // active module that allows dodging. One trigger is picked at random.
        if(dis < 11 && isCrouching && dodgeStates.Length >0)
        {
            Debug.Log("HEADING "+ Vector3.Dot(PlayerController.main.playerMoveComponent.control.velocity, transform.position));

            cont.anim.SetTrigger(dodgeStates[Random.Range(0, dodgeStates.Length)]);
            return true;
        }


        return false;
    }

    public bool CanMove(AiState lastState)
    {
        return cont.motion.Move();
    }

    public virtual void ProceedWithState(AiState lastState)
    {       
        if (CanMelee(lastState))
        {
            currentModule = cont.combat;
            return;
        }

        if (CanFire(lastState))
        {
            currentModule = cont.combat;
            return;
        }

        if(CanMove(lastState)) {
            currentModule = cont. motion;
        }
        else {
            TimeOut();
        }
    }

    public void TimeOut() {
        restateCooldown = Random.Range(0.4f, 1f);
        timedOut = true;
    }


    /// <summary>
    /// Dodging is checked before the pending state. If a state is pending in the same step,
    /// ProceedWithState replaces currentModule right away. While restateCooldown runs, timedOut is
    /// held; once it ends, Timedout is queued and handled on the following step.
    /// </summary>
    public void FixedUpdateBehavior() {
        if(CanDodge()) {
            currentModule = this;
        }

        NextStateFromPreviousFrame();

        if(restateCooldown > 0) {
            restateCooldown -= Time.deltaTime;
            return;
        }

        if(timedOut) {
            NextState(AiState.Timedout);
            timedOut = false;
        }
    }
}
