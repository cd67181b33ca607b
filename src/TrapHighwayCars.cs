/*
 * A trap that cycles an 8 s loop while the player is inside its trigger. For the first 4 s the
 * no-pass walls are shown and the car is hidden. For the last 4 s the pass walls are shown and the
 * car slides from startPos to endPos while the flyby sound plays. Leaving the trigger returns it
 * to red. The static main field points to the instance that woke last.
 */
using UnityEngine;

public class TrapHighwayCars : TriggerAction
{
    public static TrapHighwayCars main;

    public GameObject[] wallNoPass;
    public GameObject[] wallPass;

    public Transform carObject;
    public GameObject carRenderers;

    bool isActive;
    /// <summary>
    /// Both wall setters act only when this flag changes, so the sound plays and the objects toggle
    /// once per phase rather than every step.
    /// </summary>
    bool redWallActive = true;
    float wallTime = 0;

    float carLerp;

    public Vector3 startPos;
    public Vector3 endPos;

    public AudioSource flybySound;

    private void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Stay re-arms the trap on every physics step while the player overlaps it, and Exit turns it
    /// off.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            isActive = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            isActive = false;
        }
    }

    private void FixedUpdate()
    {
        if (!isActive)
        {
            // wallTime is kept, so re-entering the trigger resumes mid-cycle.
            SetRedWallActive();
            return;
        }

        wallTime += Time.deltaTime;
        if (wallTime > 8f)
        {
            wallTime = 0f;
        }

        if (wallTime > 4f)
        {
            SetGreenWallActive();
            // Maps the second half of the cycle to 0 through 1. For example, wallTime 6 gives
            // carLerp 0.5, which puts the car halfway.
            carLerp = (wallTime - 4f) / 4f;
            carObject.localPosition = Vector3.Lerp(startPos, endPos, carLerp);
        }
        else
        {
            if (!redWallActive)
            {
                SetRedWallActive();
            }
        }
    }

    void SetRedWallActive()
    {
        if (!redWallActive)
        {
            carRenderers.SetActive(false);
            redWallActive = true;
            foreach (GameObject go in wallNoPass)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in wallPass)
            {
                go.SetActive(false);
            }
        }
    }

    void SetGreenWallActive()
    {
        if (redWallActive)
        {
            flybySound.Play();
            carRenderers.SetActive(true);
            redWallActive = false;
            foreach (GameObject go in wallNoPass)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in wallPass)
            {
                go.SetActive(true);
            }
        }
    }
}
