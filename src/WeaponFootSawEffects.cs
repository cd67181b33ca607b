/*
 * Drives the foot saw's visuals and sound. SetOn switches the saw mesh, body geometry, animator
 * playback, the activate or deactivate sound and the loop volume. Each fixed step matches the
 * Grounded bool and spark emission to the player's grounded state and fades the cut sound. DoCut
 * pushes that sound back up, can play blood and shakes the camera. Gore objects chosen by enemy
 * type appear on the saw and are all hidden when it turns off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponFootSawEffects : MonoBehaviour
{
    public enum GoreStuckType
    {
        None,
        Generic,
        ThugUzi,
        ThugShotgunner,
        Junkie,
        Grizzler
    }



    public Animator               anim;
    public GameObject             footSawMesh;
    public GameObject             bodyGeo;
    public AudioClip          activateSound;
    public AudioClip          deactivateSound;
    public AudioSource footSawSoundSource;
    public AudioSource footSawSoundLoopSource;
    public AudioSource footSawSoundCutSource;
    public ParticleSystem[] fxSparks;
    public ParticleSystem[] fxBlood;
    public ParticleSystem    fxFire;
    /// <summary>
    /// HasGoredCorpse uses the first category whose type matches.
    /// </summary>
    public GoreStuckCategory[]    sawStuckGoreSettings;
    private bool                  isOn;
    private float cutAmount;
    private bool currentlyOn = false;
    public Quaternion targetSawRotation;
    private Vector3 normalLerp;


    [System.Serializable]
    public class GoreStuckCategory
    {

        public GoreStuckType type;
        public GameObject[] validObjects;


    }

    public void HasGoredCorpse(GoreStuckType type)
    {

        foreach (GoreStuckCategory w in sawStuckGoreSettings)
        {
            if (w.type == type)
            {
                // The int overload excludes the maximum, so each valid object can be picked; if no
                // category matches, nothing is shown.
                int i = Random.Range(0, w.validObjects.Length);
                w.validObjects[i].SetActive(true);
                return;
            }
        }




    }

    public void DisableAllStuckGore()
    {


        foreach (GoreStuckCategory w in sawStuckGoreSettings)
        {

            foreach (GameObject go in w.validObjects)
            {
                if (go.activeSelf)
                    go.SetActive(false);
            }
        }
    }

    public void Jump()
    {
        // FixedUpdate sets Grounded from the player's grounded state on every step anyway.
        if (anim.gameObject.activeSelf)
            anim.SetBool("Grounded", false);
    }

    public void Land()
    {
        if (anim.gameObject.activeSelf)
            anim.SetBool("Grounded", true);
    }

    void FixedUpdate()
    {
        bool grounded = PlayerController.main.playerMoveComponent.control.isGrounded;
        if (anim.gameObject.activeSelf)
            anim.SetBool("Grounded", grounded);

        foreach (ParticleSystem fx in fxSparks)
        {
            var em = fx.emission;
            em.enabled = grounded;
        }

        // DoCut sets this to 7 and it falls 8 per second. The volume stays at 1 for 0.75 s, then
        // fades to 0 over the next 0.125 s.
        cutAmount -= Time.deltaTime * 8f;
        footSawSoundCutSource.volume = Mathf.Clamp(cutAmount, 0f, 1f);
    }

    public void SetOn(bool setTo, bool grounded)
    {
        bool playSound = true;

        // Setting the same state again skips the one-shot sound but reapplies everything else.
        if (currentlyOn == setTo)
        {
            playSound = false;
        }
        currentlyOn = setTo;


        bodyGeo.SetActive(setTo);

        if (setTo)
        {
            anim.StartPlayback();
            // The activate trigger is set one frame after playback starts; see
            // DelayActivateTrigger.
            StartCoroutine(DelayActivateTrigger(grounded));
        }

        else
        {
            DisableAllStuckGore();
            anim.StopPlayback();
        }

        footSawMesh.SetActive(setTo);
        if (playSound)
            footSawSoundSource.PlayOneShot((setTo) ? activateSound : deactivateSound);
        // The loop plays at 0.65 while the saw is on and is muted while it is off.
        footSawSoundLoopSource.volume = (setTo) ? 0.65f : 0f;
        isOn = setTo;
    }

    private IEnumerator DelayActivateTrigger(bool grounded)
    {
        yield return null;

        if (!grounded)
        {
            anim.SetTrigger("ActivateAir");
        }
        else
        {
            anim.SetTrigger("ActivateSlide");
        }
    }

    public void DoCut(bool showBlood)
    {
        if (showBlood)
        {
            foreach (ParticleSystem fx in fxBlood)
            {
                fx.Play(true);
            }
        }
        cutAmount = 7f;

        PlayerController.main.CameraShake(5.5f, 0.1f);
    }

    public void SetRotation(Vector3 normal)
    {

        // Smooths the normal toward the new one at 5 × deltaTime per call, so the saw tilts
        // gradually.
        normalLerp = Vector3.Lerp(normalLerp, normal, 5f * Time.deltaTime);

        // Rotates the mesh so its up axis lines up with the smoothed normal, keeping the rest of
        // its current rotation.
        Quaternion setRot = Quaternion.FromToRotation(footSawMesh.transform.up, normalLerp) * footSawMesh.transform.rotation;
        footSawMesh.transform.rotation = setRot;

    }
}
