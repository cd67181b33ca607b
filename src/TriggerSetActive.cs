/*
 * On activation, switches on every object in setActive and switches off every object in
 * setInactive, either at once or after startDelay seconds. Both lists are checked before anything
 * changes. A single missing entry logs an error and cancels the whole activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerSetActive : TriggerAction
{
    public bool THIS_ACTOR_CANNOT_RELOAD;
    bool triggered;
    public GameObject[] setActive;
    public GameObject[] setInactive;

    public float startDelay;

    IEnumerator DelayedTrigger()
    {
        yield return new WaitForSeconds(startDelay);
        foreach (GameObject g in setActive)
            g.SetActive(true);
        foreach (GameObject g in setInactive)
            g.SetActive(false);
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();
    }

    public override void Activate()
    {
        base.Activate();

        triggered = true;

        // Checking first means a bad entry never leaves a list half applied.
        foreach (GameObject g in setActive)
        {
            if (g == null)
            {
                Debug.LogError("TriggerSetActive: Missing object on " + transform.name);
                return;
            }
        }

        foreach (GameObject g in setInactive)
        {
            if (g == null)
            {
                Debug.LogError("TriggerSetActive: Missing object on " + transform.name);
                return;
            }
        }

        if (startDelay == 0)
        { 
            foreach (GameObject g in setActive)
                g.SetActive(true);
            foreach (GameObject g in setInactive)
                g.SetActive(false);
        }
        else
        {
            // The delayed path applies the same two lists after startDelay seconds, setActive
            // first.
            StartCoroutine(DelayedTrigger());
        }
        
    }
}
