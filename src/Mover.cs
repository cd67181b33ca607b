/*
 * Moves a transform through an ordered list of timed phases, each interpolating position and
 * rotation from wherever the previous phase left it toward a target, in world or local space.
 * Activation, optionally delayed by startDelay, runs BeginPhases, which captures the starting pose
 * and marks the mover in use. FixedUpdate then advances the current phase each physics step. When
 * that phase's time runs out it calls EndPhase, which snaps to the target and then moves on, wraps
 * to phase 0 when looping, or stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mover : TriggerAction
{
    AudioSource audioSource;

    [System.Serializable]
    public class MoverPhase {
        public AudioClip soundOnStart;
        public bool soundLooping;
        public Transform setTransform;
        public Vector3 positionSet;
        public Vector3 rotationSet;
        public bool isLocalCoordinates;
        /// <summary>
        /// A duration of zero ends the phase on its first physics step, snapping straight to the
        /// targets.
        /// </summary>
        public float phaseTime;
    }
    public MoverPhase[] phases;
    int currentPhase;
    float phaseTime;

    Vector3 startPos;
    Vector3 startRot;
    Vector3 lastPosition;
    /// <summary>
    /// Phase 0's starting pose, restored on every loop wrap.
    /// </summary>
    Vector3 loopStartPos;
    Vector3 loopStartRot;
    float defaultVolume;

    /// <summary>
    /// World-space displacement over the last physics step, not divided by time; zero while idle.
    /// </summary>
    public Vector3 calculatedVelocity;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource)
            defaultVolume = audioSource.volume;
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();
        int state = GetActorState();
    }


    public float startDelay;

    IEnumerator DelayedStartTrigger()
    {
        yield return new WaitForSeconds(startDelay);
        Trigger(null);
    }

    public bool startActivated;

    public override void Start()
    {
        if (startActivated && startDelay == 0f)
        {
            Trigger(null);
        }
        else if (startActivated)
        {
            StartCoroutine(DelayedStartTrigger());
        }

        base.Start();
    }

    public bool loop;
    public bool deactivateOnEnd;

    public void FixedUpdate()
    {
        if (!InUse())
        {
            if (calculatedVelocity != Vector3.zero)
                calculatedVelocity = Vector3.zero;
            return;
        }

        // Inside FixedUpdate, Time.deltaTime is the fixed step, so phases run on physics time.
        phaseTime += Time.deltaTime;
        if (phaseTime > phases[currentPhase].phaseTime)
        {
            EndPhase();
        }
        else
        {
            // E.g. 0.5 s into a 2 s phase gives 0.25, moving a start of (0,0,0) toward (4,0,0) to
            // (1,0,0).
            float percent = phaseTime / phases[currentPhase].phaseTime;

            if (phases[currentPhase].setTransform == null)
                phases[currentPhase].setTransform = transform;

            if (phases[currentPhase].isLocalCoordinates)
            {
                if (phases[currentPhase].positionSet != Vector3.zero)
                    phases[currentPhase].setTransform.localPosition = Vector3.Lerp(startPos, phases[currentPhase].positionSet, percent);

                if (phases[currentPhase].rotationSet != Vector3.zero)
                    phases[currentPhase].setTransform.localEulerAngles = new Vector3(Mathf.LerpAngle(startRot.x, phases[currentPhase].rotationSet.x, percent),
                                                             Mathf.LerpAngle(startRot.y, phases[currentPhase].rotationSet.y, percent),
                                                             Mathf.LerpAngle(startRot.z, phases[currentPhase].rotationSet.z, percent));
            }
            else
            {
                if (phases[currentPhase].positionSet != Vector3.zero)
                    phases[currentPhase].setTransform.position = Vector3.Lerp(startPos, phases[currentPhase].positionSet, percent);

                if (phases[currentPhase].rotationSet != Vector3.zero)
                    phases[currentPhase].setTransform.eulerAngles = new Vector3(Mathf.LerpAngle(startRot.x, phases[currentPhase].rotationSet.x, percent),
                                                         Mathf.LerpAngle(startRot.y, phases[currentPhase].rotationSet.y, percent),
                                                         Mathf.LerpAngle(startRot.z, phases[currentPhase].rotationSet.z, percent));
            }

            // Measured in world space even for local-coordinate phases.
            calculatedVelocity = phases[currentPhase].setTransform.position - lastPosition;
            lastPosition = phases[currentPhase].setTransform.position;
        }
    }

    /// <summary>
    /// Snaps onto the targets because the last interpolated step stops short of percent 1.
    /// </summary>
    void EndPhase()
    {
        if (phases[currentPhase].isLocalCoordinates)
        {
            if (phases[currentPhase].positionSet != Vector3.zero)
                phases[currentPhase].setTransform.localPosition = phases[currentPhase].positionSet;

            if (phases[currentPhase].rotationSet != Vector3.zero)
                phases[currentPhase].setTransform.localEulerAngles = phases[currentPhase].rotationSet;
        }
        else
        {
            if (phases[currentPhase].positionSet != Vector3.zero)
                phases[currentPhase].setTransform.position = phases[currentPhase].positionSet;

            if (phases[currentPhase].rotationSet != Vector3.zero)
                phases[currentPhase].setTransform.eulerAngles = phases[currentPhase].rotationSet;
        }

        currentPhase++;
        phaseTime = 0f;
        if (currentPhase > phases.Length - 1 && loop)
        {
            currentPhase = 0;

            // The wrap restores rotation even when phase 0's rotationSet is zero.
            if (phases[currentPhase].isLocalCoordinates)
            {
                phases[currentPhase].setTransform.localPosition = loopStartPos;
                phases[currentPhase].setTransform.localEulerAngles = loopStartRot;
            }
            else
            {
                phases[currentPhase].setTransform.position = loopStartPos;
                phases[currentPhase].setTransform.eulerAngles = loopStartRot;
            }
        }

        // Reached only with loop off; resetting the index lets a later activation start again at
        // phase 0.
        if (currentPhase > phases.Length - 1)
        {
            PhasesEnded();
            SetInUse(false);
            currentPhase = 0;

            if (deactivateOnEnd)
                gameObject.SetActive(false);
        }
        else
        {
            // Start values come from the current pose, so each phase continues from where the last
            // one ended.
            PlayPhaseSound(currentPhase);
            SetStartTransforms(currentPhase);
        }
    }

    public virtual void PhasesEnded()
    {
    }

    /// <summary>
    /// lastPosition is always world space, whatever the phase's coordinate mode.
    /// </summary>
    void SetStartTransforms(int phase)
    {
        if (phases[phase].isLocalCoordinates)
        {
            if (phases[phase].setTransform == null)
                phases[phase].setTransform = transform;
            startPos = phases[phase].setTransform.localPosition;
            startRot = phases[phase].setTransform.localEulerAngles;
        }
        else
        {
            if (phases[phase].setTransform == null)
                phases[phase].setTransform = transform;
            startPos = phases[phase].setTransform.position;
            startRot = phases[phase].setTransform.eulerAngles;
        }
        lastPosition = phases[phase].setTransform.position;
    }

    /// <summary>
    /// Stopping first keeps a looping clip from an earlier phase from carrying on; looping clips
    /// become the source's clip, others play once via PlayOneShot.
    /// </summary>
    void PlayPhaseSound(int phase)
    {
        if (phases[phase].soundOnStart == null)
            return;

        if (audioSource)
        {
            audioSource.Stop();
            if (phases[phase].soundLooping)
            {
                audioSource.loop = true;
                audioSource.clip = phases[phase].soundOnStart;
                audioSource.Play();
            }
            else
            {
                audioSource.loop = false;
                audioSource.PlayOneShot(phases[phase].soundOnStart);
            }
        }
    }

    /// <summary>
    /// Phase 0's start pose must be captured before it is copied to the loop start, and
    /// SetInUse(true) comes last so FixedUpdate only runs once those values are set.
    /// </summary>
    void BeginPhases()
    {
        SetState(1);
        PlayPhaseSound(0);
        SetStartTransforms(0);
        loopStartPos = startPos;
        loopStartRot = startRot;
        SetInUse(true);
    }

    /// <summary>
    /// Mutes the source; the volume stays at zero until Activate restores defaultVolume.
    /// </summary>
    public void ActivateSilent()
    {
        if (audioSource)
            audioSource.volume = 0f;
        if (startDelay == 0f)
        {
            BeginPhases();
        }
        else
        {
            StartCoroutine(DelayedBeginPhases());
        }
    }

    public override void Activate()
    {
        if (audioSource)
            audioSource.volume = defaultVolume;
        if (startDelay == 0f)
        {
            BeginPhases();
        }
        else
        {
            StartCoroutine(DelayedBeginPhases());
        }
    }

    IEnumerator DelayedBeginPhases()
    {
        yield return new WaitForSeconds(startDelay);
        BeginPhases();
    }

    /// <summary>
    /// After a finished sequence currentPhase is 0, so this returns phase 0's transform.
    /// </summary>
    public Transform GetCurrentMovingTransform()
    {
        return phases[currentPhase].setTransform;
    }

    public override void CheckpointHasBeenTriggered()
    {
        base.CheckpointHasBeenTriggered();
        Debug.Log($"CHECKPOINT TRIGGERED MOVER: {transform.name}");
        Activate();
    }
}
