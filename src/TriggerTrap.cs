/*
 * Springs a set of traps and trigger actions when the player enters, or when ActivateFromDamage is
 * called if shootableTrigger is set. Trigger swaps the switch texture for single-use traps and
 * sets triggered. It then activates everything at once, or, with a nonzero trapStaggerTime, one by
 * one through a coroutine. With singleUse off, the trap can spring again on every entry or hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerTrap : MonoBehaviour
{
    public Trap[] traps;
    public bool singleUse = true;
    public TriggerAction[] triggerActions;
    public float trapStaggerTime;
    public Renderer switchRenderer;
    public Texture2D switchTexture;
    public bool shootableTrigger;
    bool triggered;

    IEnumerator SpringTrapStaggered()
    {
        // Waits one frame before the first trap; with three traps, two actions and trapStaggerTime
        // 0.5, the last action fires 2 s after that frame.
        yield return null;
        foreach (Trap t in traps)
        {
            t.Activate();
            yield return new WaitForSeconds(trapStaggerTime);
        }
        foreach (TriggerAction t in triggerActions)
        {
            t.Activate();
            yield return new WaitForSeconds(trapStaggerTime);
        }
    }

    public void SpringTrap()
    {
        foreach (Trap t in traps)
            t.Activate();
        foreach (TriggerAction t in triggerActions)
            t.Activate();
    }

    void OnTriggerEnter(Collider c)
    {
        // The latch is checked before the tag, so a spent single-use trap ignores every collider.
        if (triggered && singleUse)
            return;

        if (c.tag != "Player")
            return;

        Trigger();
    }

    void Trigger()
    {
        if (switchRenderer != null && singleUse)
            switchRenderer.material.SetTexture("_MainTex", switchTexture);

        triggered = true;

        if (trapStaggerTime != 0)
        {
            StartCoroutine(SpringTrapStaggered());
        }
        else
            SpringTrap();
    }

    public void ActivateFromDamage()
    {
        if (!shootableTrigger)
            return;

        if (triggered && singleUse)
            return;

        Trigger();
    }
}
