/*
 * Stages chainsaw effects on a fixed timeline. Activate enables activateOnUse, plays the attached
 * AudioSource and starts three coroutines at the same moment, so each of their delays counts from
 * activation.
 */
using System.Collections;
using UnityEngine;

public class CinematicChainsawFx : TriggerAction
{
    public GameObject[] activateOnUse;
    
    public SkinnedMeshRenderer sawRenderer;
    public ParticleSystem[] startup;

    public AudioClip sawGoreSound;
    public ParticleSystem[] sawPenisGore;

    public SkinnedMeshRenderer[] thugMeshRenderers;
    public Texture thugChangeTex;
    /// <summary>
    /// Parallel to thugMeshRenderers: entry i picks which material slot of renderer i receives
    /// thugChangeTex, so this array needs at least as many entries.
    /// </summary>
    public int[] thugChangeTexIndex;

    public override void Activate()
    {
        foreach (GameObject go in activateOnUse)
        {
            go.SetActive(true);
        }
        
        StartCoroutine(SequenceFx_KillSaw());
        StartCoroutine(SequenceFx_Startup());
        StartCoroutine(SequenceFx_SawGore());
        
        GetComponent<AudioSource>().Play();
    }

    public IEnumerator SequenceFx_KillSaw()
    {
        // At 4.5 s the saw shader on material slot 2 stops, with _SawSpeed set to 0;
        // SequenceFx_Startup sets it back to 3 at 10.4 s.
        yield return new WaitForSeconds(4.5f);
        sawRenderer.materials[2].SetFloat("_SawSpeed", 0f);
    }
    
    IEnumerator SequenceFx_Startup()
    {
        yield return new WaitForSeconds(10.4f);

        sawRenderer.materials[2].SetFloat("_SawSpeed", 3f);

        foreach (ParticleSystem ps in startup)
        {
            ps.Play(true);
        }
    }

    IEnumerator SequenceFx_SawGore()
    {
        yield return new WaitForSeconds(19.25f);

        // At 19.25 s this plays the gore clip as a one-shot, which layers it over the clip started
        // in Activate. It then fires the gore particles, including their children, and swaps the
        // textures.
        GetComponent<AudioSource>().PlayOneShot(sawGoreSound);
        foreach (ParticleSystem ps in sawPenisGore)
        {
            ps.Play(true);
        }
        for (int i = 0; i < thugMeshRenderers.Length; i++)
        {
            thugMeshRenderers[i].materials[thugChangeTexIndex[i]].SetTexture("_MainTex", thugChangeTex);
        }
    }
}
