/*
 * Moves, and optionally rotates, this object by a fixed offset from its current pose when
 * activated, with sounds, camera shake and follow-up actions. Activate sets state 1, counts the
 * activation and starts the Move coroutine. Move waits startDelay, then interpolates position and
 * Euler angles over moveTime seconds. ActorReloaded cancels any running delay or motion through
 * the isDelaying, stopDelay and isInMotion flags that the coroutine polls. It then snaps the
 * object to its start pose for state 0, or to start plus offset for state 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TriggerMover : TriggerAction
{
    public bool allowRotation = true;
    public float moveTime = 1.0f;
    AudioSource audioSource;
    public AudioSource overrideAudioSource;
    public bool singleUsePostTriggers = true;

    public Vector3 deltaTranslate, deltaRotate;

    public float cameraShakeOnActivation;
    public float cameraShakeTimeOnActivation;

    public GameObject[] setActiveOnActivation;

    public float startDelay;

    Vector3 startPosition, startRotation;
    public AudioClip soundStart, soundLoop, soundEnd;

    public TriggerAction[] postTrigger;

    /// <summary>
    /// Counts activations since the last reload to state 0; post triggers fire only on the first
    /// one.
    /// </summary>
    int triggerCount;

    bool isInMotion, isDelaying, stopDelay;

    public override void ActorReloaded()
    {
        base.ActorReloaded();
        // Clearing isInMotion ends the Move loop on its next frame and skips the snap to the end
        // point and the post triggers.
        if (isInMotion)
        {
            isInMotion = false;
        }
        // Setting stopDelay makes the delay loop break early and skips the move entirely; Move
        // clears the flag when it finishes.
        if (isDelaying)
        {
            stopDelay = true;
        }

        if(GetActorState() == 0)
        {
            triggerCount = 0;
            transform.position = startPosition;
            if (allowRotation)
            {
                transform.eulerAngles = startRotation;
            }
        } 
        else if (GetActorState() == 1)
        {
            // Start pose plus the deltas, the pose that one full move from the start ends at.
            Vector3 pos = (startPosition + deltaTranslate);
            Vector3 rot = (startRotation + deltaRotate);
            transform.position = pos;
            if (allowRotation)
            {
                transform.eulerAngles = rot;
            }
        }
    }

    AudioSource GetAudioSource()
    {
        if (overrideAudioSource != null)
        {
            return overrideAudioSource;
        }

        return audioSource;
    }

    void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.eulerAngles;
        audioSource = GetComponent<AudioSource>();
        // Forces fully 3D sound on whichever source is in use, the override or the attached one.
        GetAudioSource().spatialBlend = 1;
        // Clips left empty in the inspector fall back to default mover sounds loaded from
        // Resources.
        if (soundStart == null)
            soundStart = Resources.Load("Sounds/A_Mover_Start") as AudioClip;
        if (soundEnd == null)
            soundEnd = Resources.Load("Sounds/A_Mover_End") as AudioClip;
        if (soundLoop == null)
            soundLoop = Resources.Load("Sounds/A_Mover_Loop") as AudioClip;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawLine(transform.position, transform.position + deltaTranslate);
    }

    public override void Activate()
    {
        SetState(1);
        triggerCount++;
        StartCoroutine(Move());
        base.Activate();
    }

    IEnumerator Move()
    {
        GetAudioSource().pitch = Random.Range(0.95f, 1.05f);

        float delayTime = startDelay;
        isDelaying = true;

        // Counts startDelay down each frame; with startDelay 0 the loop is skipped and motion
        // begins in the same frame.
        while (delayTime > 0)
        {
            delayTime -= Time.deltaTime;

            if (stopDelay)
            {
                break;
            }

            yield return null;
        }

        isDelaying = false;

        if (cameraShakeOnActivation != 0)
            PlayerController.main.CameraShake(cameraShakeOnActivation, cameraShakeTimeOnActivation);

        // These objects are activated after the delay even when stopDelay has cancelled the move.
        foreach (GameObject g in setActiveOnActivation)
            g.SetActive(true);

        if (!stopDelay)
        {
            GetAudioSource().clip = soundLoop;
            GetAudioSource().loop = true;
            GetAudioSource().Play();
            GetAudioSource().PlayOneShot(soundStart);

            float t = 0;
            // The end points come from the current pose, so each activation moves a further delta
            // from wherever the object is; two activations from the start place it at start + 2 ×
            // deltaTranslate.
            Vector3 s = transform.position;
            Vector3 e = transform.position + deltaTranslate;
            Vector3 sr = transform.eulerAngles;
            Vector3 er = transform.eulerAngles + deltaRotate;

            isInMotion = true;

            while (t < 1 && isInMotion)
            {
                transform.position = Vector3.Lerp(s, e, t);
                if (allowRotation)
                {
                    transform.eulerAngles = Vector3.Lerp(sr, er, t);
                }
                // Progress per frame is deltaTime / moveTime; with moveTime 2 and 0.02 s frames, t
                // rises by 0.01 per frame and reaches 1 after about 100 frames.
                t += Time.deltaTime / moveTime;
                yield return null;
            }

            GetAudioSource().Stop();
            GetAudioSource().PlayOneShot(soundEnd);

            // The Lerp loop exits before t reaches 1, so a completed move snaps the position to
            // the exact end point here.
            if (isInMotion)
            {
                transform.position = e;
                // Post triggers run only when singleUsePostTriggers is set and this is the first
                // activation.
                if (singleUsePostTriggers && triggerCount == 1)
                {
                    foreach (TriggerAction t2 in postTrigger)
                    {
                        t2.Activate();
                    }
                }
            }

            isInMotion = false;

            // A second shake at half strength marks the end of the move.
            if (cameraShakeOnActivation != 0)
                PlayerController.main.CameraShake(cameraShakeOnActivation / 2, cameraShakeTimeOnActivation);
        }

        // Cleared here so that a cancelled delay does not also cancel the next activation.
        stopDelay = false;
    }
}
