/*
 * Exposes public hooks that switch on thug objects, gib the listed thugs that are still alive, and
 * reveal blood splatter objects one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cinematic_OpenSeason_Intro : MonoBehaviour
{
    public GameObject[] activateThugs;

    public AiController[] thugsToSplatter;
    public ParticleSystem[] particleExplosions;

    public GameObject[] bloodSplatters;
    private int currentSplat;

    public void EventSplatterThugs()
    {
        foreach(AiController a in thugsToSplatter)
        {
            if(a && a.vitals.isAlive)
                a.vitals.Gib();
        }
    }

    public void EventActivateThugs()
    {
        foreach(GameObject g in activateThugs)
        {
            g.SetActive(true);
        }
    }

    public void EventTripExplosions()
    {
        StartCoroutine(TimedExplosives());
    }

    IEnumerator TimedExplosives()
    {
        foreach(ParticleSystem p in particleExplosions)
        {
            p.Play(true);
            yield return new WaitForSeconds(0.04f);
        }
    }

    public void EventBloodSplatter()
    {
        // Each call reveals the next splatter. Once the last index is reached the index stays
        // there, so further calls re-activate the final one.
        bloodSplatters[currentSplat].SetActive(true);

        if(currentSplat < bloodSplatters.Length - 1)
            currentSplat++;
    }
}
