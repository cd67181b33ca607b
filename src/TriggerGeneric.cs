/*
 * Trigger zone that fires a list of TriggerActions and then Traps once gates pass: an optional
 * ShopItem, a coloured key, the player tag and the ignoreTriggers flag, and a one-shot latch. With
 * staggerTime 0 everything fires in one frame; otherwise ActivateStaggered spaces the items out.
 * Firing can also start from OnEnable or ForceActivate, and can first destroy every Enemy-tagged
 * object. ActorReloaded rebuilds the latch from the saved actor state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerGeneric : TriggerMaster {

    /// <summary>
    /// Latch that blocks further entries. Each firing sets it to !isMultiUse, so multi-use triggers
    /// never latch.
    /// </summary>
    bool triggered = false;

    public TriggerAction[] triggerActions;
    public Trap[] triggerTraps;
    public bool debugOn;
    public float staggerTime;
    public bool isMultiUse;
    public ShopItem requireItem;
    public bool purgeAiOnTrigger;
    public Inventory.KeyType requiresKey;
    public float staggerStartDelay;
    public bool startOnEnable;

    /// <summary>
    /// Unregisters each Enemy-tagged object from AiMaster.main through its AiController and then
    /// destroys it, handling everything found at call time in one pass.
    /// </summary>
    void PurgeAi()
    {

        Debug.LogError("--- STARTING PURGE AI ");
        GameObject[] aiActors = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject ai in aiActors)
        {
            Debug.Log("--- PURGE AI: purging " + ai.name);

            //Remove from the AI Master
            AiMaster.main.RemoveAi(ai.GetComponent<AiController>());

            //destroy the brain
            Destroy(ai);

            Debug.Log("--- PURGE AI: purging COMPLETE " + ai.name);
        }
        Debug.LogError("--- PURGE AI COMPLETE ");
    }

    /// <summary>
    /// Runs only when startOnEnable is set and skips the item, key, tag and latch checks. It calls
    /// SaveTrigger rather than SetState(1) and purges AI before either firing path.
    /// </summary>
    private void OnEnable()
    {

        //If not set to start active don't do anything
        if(!startOnEnable)
        {
            return;
        }
        triggered = !isMultiUse;
        SaveTrigger();
        if (purgeAiOnTrigger)
        {
            PurgeAi();
        }
        if (staggerTime == 0)
        {
            foreach(TriggerAction t in triggerActions)
            {
                t.Activate();
            }

            foreach(Trap tp in triggerTraps)
            {
                tp.Activate();
            }

            return;
        }
        StartCoroutine(ActivateStaggered());
    }

    /// <summary>
    /// Fires whatever the latch is and without the entry checks; unlike OnEnable, it does not call
    /// SaveTrigger.
    /// </summary>
    public void ForceActivate()
    {
        triggered = !isMultiUse;
        if (purgeAiOnTrigger)
        {
            PurgeAi();
        }
        if (staggerTime == 0 )
        {
            foreach (TriggerAction t in triggerActions)
            {
                t.Activate();
            }

            foreach (Trap tp in triggerTraps)
            {
                tp.Activate();
            }

            return;
        }
        StartCoroutine(ActivateStaggered());
    }

    /// <summary>
    /// Returns false for None or any unlisted key type, so callers check for None before calling.
    /// </summary>
    bool HasKey()
    {
        switch (requiresKey)
        {
            case Inventory.KeyType.Green:
                if (PlayerController.main.inventory.hasGreenKey)
                {
                    return true;
                }
                break;
            case Inventory.KeyType.Red:
                if (PlayerController.main.inventory.hasRedKey)
                {
                    return true;
                }
                break;
            case Inventory.KeyType.Blue:
                if (PlayerController.main.inventory.hasBlueKey)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    #region Collision

    public void OnTriggerEnter(Collider c)
    {
        
        //Catch for debugging
        if(debugOn)
        {
            Debug.Log("TRIGGER DEBUG: " + transform.name);
        }

        //Check if this trigger has a required item
        if(requireItem != null)
        {
            // The item check runs for any collider and before the latch check.
            if (!requireItem.HasItem())
            {
                return;
            }
        }

        //If this trigger has already been triggered don't do anything
        if(triggered)
        {
            return;
        }

        if (c.tag == "Player" && !PlayerController.main.ignoreTriggers)
        {
            if (requiresKey == Inventory.KeyType.NotSet || HasKey())
            {
                // With isMultiUse false, triggered becomes true and state 1 is recorded. With
                // isMultiUse true, triggered stays false and nothing is recorded, so the zone
                // fires on every entry.
                triggered = !isMultiUse;

                if(triggered)
                {
                    SetState(1);
                }

                if (staggerTime == 0)
                {
                    // On the immediate path the purge runs once; on the staggered path it runs
                    // again before each action.
                    if (purgeAiOnTrigger)
                    {
                        PurgeAi();
                    }
                    foreach (TriggerAction t in triggerActions)
                    {
                        t.Activate();
                    }

                    foreach (Trap tp in triggerTraps)
                    {
                        tp.Activate();
                    }

                    return;
                }
                StartCoroutine(ActivateStaggered());
            }
        }
    }

    /// <summary>
    /// Actor state 0 clears the latch and state 1 sets it; any other value leaves triggered
    /// unchanged.
    /// </summary>
    public override void ActorReloaded()
    {
        base.ActorReloaded();
        //This should only be called when the checkpoint is loaded
        switch (GetActorState())
        {
            case 0:
                //Was loaded into inactive state so reset
                triggered = false;
                break;
            case 1:
                //Was loaded into already used state
                triggered = true;
                break;
        }
    }
    #endregion

    IEnumerator ActivateStaggered()
    {
        // Waits for the next frame before the start delay begins.
        yield return null;

        yield return new WaitForSeconds(staggerStartDelay);

        //Run through the trigger actions
        foreach (TriggerAction t in triggerActions)
        {
            // While the player is dead or a checkpoint reload is under way, items are skipped with
            // no wait, so the rest of the list passes in one frame without firing.
            if (PlayerController.main.vitalsComponent.IsAlive() && !CheckpointController.main.isReloadingCheckpoint)
            {
                if(purgeAiOnTrigger)
                {
                    PurgeAi();
                }
                // A null entry is not activated but still costs one staggerTime wait.
                if(t != null)
                {
                    t.Activate();
                }

                yield return new WaitForSeconds(staggerTime);
            }
        }

        //Run through the trap triggers
        foreach (Trap tp in triggerTraps )
        {
            if (PlayerController.main.vitalsComponent.IsAlive() && !CheckpointController.main.isReloadingCheckpoint)
            {
                tp.Activate();
                yield return new WaitForSeconds(staggerTime);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "T_Gizmos_TriggerGeneric.png", true);
    }

    private void OnDrawGizmosSelected()
    {

        if(triggerActions.Length == 0) { return; }
        Gizmos.color = Color.yellow;
        foreach (TriggerAction t in triggerActions)
        {
            Gizmos.DrawLine(this.transform.position, t.transform.position);
        }
    }

    /// <summary>
    /// Appends the spawner by copying into an array one longer. For example, with 3 actions,
    /// indices 0 to 2 are copied and index 3 gets the spawner; the assignment requires AiSpawner to
    /// be a TriggerAction.
    /// </summary>
    public void UtilityAddAi(AiSpawner spawner)
    {
        TriggerAction[] tempCopy = new TriggerAction[triggerActions.Length + 1];
        for (int i = 0; i < tempCopy.Length; i++)
        {
            if(i != tempCopy.Length-1)
            {
                tempCopy[i] = triggerActions[i];
            }
            else
            {
                tempCopy[i] = spawner;
            }
            
        }

        this.triggerActions = tempCopy;
    }
}
