/*
 * While visible and intact, sets the first material's emission to a random value between 3 and 4
 * on every physics step. On destruction it dims the material, stops its scrolling, adds glitch and
 * shakes the camera before running the base smash. Visibility is tracked through Unity's
 * OnBecameVisible and OnBecameInvisible callbacks.
 */
using UnityEngine;

public class DestructableHexAd : Destructable
{
    private Renderer r;
    private bool isVisible;

    private void OnBecameInvisible()
    {
        isVisible = false;
    }

    private void OnBecameVisible()
    {
        isVisible = true;
    }

    public override void PostAwake()
    {
        r = GetComponent<Renderer>();
    }

    private void FixedUpdate()
    {
        if (!isVisible || destroyed)
        {
            return;
        }
        r.materials[0].SetFloat("_Emission", Random.Range(3f, 4f));
    }

    public override void SetDestroyed()
    {
        r.materials[0].SetFloat("_Emission", 0.2f);
        r.materials[0].SetVector("_ScrollSpeed", new Vector4(0f, 0f, 0f, 0f));
        r.materials[0].SetFloat("_GlitchAmount", 0.05f);
        PlayerController.main.CameraShake(2f, 0.2f);
        base.SetDestroyed();
    }

    /// <summary>
    /// With no smash clips, the sound comes from the AudioSourceRandom on fxOnSmash, which must
    /// then be assigned.
    /// </summary>
    public override void PlaySmashSound()
    {
        if (playOnSmash.Length == 0)
        {
            fxOnSmash.GetComponent<AudioSourceRandom>().PlaySource();
        }
        else
        {
            base.PlaySmashSound();
        }
    }
}
