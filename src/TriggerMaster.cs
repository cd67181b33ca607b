/*
 * Base trigger built on Actor: Start calls the overridable PostStart hook, and SaveTrigger writes
 * setStateOnSave (1 by default) through SetState.
 */
using UnityEngine;

public class TriggerMaster : Actor
{
    public int setStateOnSave = 1;

    public virtual void Start()
    {
        PostStart();
    }

    public virtual void PostStart()
    {

    }

    public virtual void CheckpointHasBeenTriggered()
    {

    }

    public void SaveTrigger()
    {
        SetState(setStateOnSave);
    }

    /// <summary>
    /// Switches off the collider only if one is attached; an object without one is left as it is.
    /// </summary>
    public virtual void DisableTrigger()
    {
        if (GetComponent<Collider>())
        {
            GetComponent<Collider>().enabled = false;
        }
    }
}
