/*
 * Fires a hazard beam along the object's negative forward axis. ActivateBeam plays a 2 s charge,
 * then turns on the beam visuals and the raycast, and unless neverDisable is set, turns them off
 * again after 8 s. While the beam is active, each fixed step moves the hit effect to where the ray
 * lands and damages the player on a hit. The beam shuts down for good once its linked Destructable
 * is destroyed.
 */
using System.Collections;
using UnityEngine;

public class ArtifactZeroBeam : MonoBehaviour
{
    public AudioSource audioSource;

    public Transform hitFx;
    public ParticleSystem hitFxPartices;
    bool isActive;
    public ParticleSystem chargeFx;
    public MeshRenderer baseRenderer;
    public bool activateOnEnable;
    public Destructable attachedDestructable;
    public bool neverDisable;

    /// <summary>
    /// Requests are ignored once the linked Destructable's health is 0 or less; overlapping calls
    /// start independent coroutines.
    /// </summary>
    public void ActivateBeam()
    {
        if (attachedDestructable.currentHealth > 0)
        {
            StartCoroutine(ActivateBeamTimed());
        }
    }

    public void OnEnable()
    {
        if (activateOnEnable) ActivateBeam();
    }

    /// <summary>
    /// Audio is raised at charge start and lowered only when the 8 s firing ends, so a neverDisable
    /// beam keeps sounding.
    /// </summary>
    IEnumerator ActivateBeamTimed()
    {
        chargeFx.Play();
        audioSource.volume = 1f;
        yield return new WaitForSeconds(2f);
        isActive = true;
        hitFxPartices.Play();
        baseRenderer.enabled = true;
        if (!neverDisable)
        {
            yield return new WaitForSeconds(8);
            audioSource.volume = 0f;
            isActive = false;
            hitFxPartices.Stop();
            baseRenderer.enabled = false;
        }
    }

    void FixedUpdate()
    {
        // Deactivating the object also stops any running ActivateBeamTimed coroutine.
        if (attachedDestructable.destroyed)
        {
            gameObject.SetActive(false);
        }

        if (!isActive) return;

        RaycastHit hit = new RaycastHit();
        // Casts up to 1000 units; the hit effect follows the first collider hit.
        if (Physics.Raycast(transform.position, -transform.forward, out hit, 1000f))
        {
            hitFx.position = hit.point;

            // 5 damage per fixed step while the ray touches the Player tag, for example 250 per
            // second at a 0.02 s fixed step.
            if (hit.transform.tag == "Player")
            {
                PlayerController.main.vitalsComponent.TakeDamage(5, 0, transform);
            }
        }
        else
        {
            // With no hit, the effect sits at the ray's full 1000-unit end.
            hitFx.position = transform.position - transform.forward * 1000f;
        }
    }
}
