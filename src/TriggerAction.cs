/*
 * Base for anything a trigger or switch fires. Trigger stores the activator, calls SaveTrigger
 * first when the flag is set, and then calls the virtual Activate, which is empty here. inUse is
 * reached only through InUse and SetInUse.
 */
using UnityEngine;

public class TriggerAction : TriggerMaster
{
    bool inUse = false;
    public Transform activator;
    public bool saveTrigger_maybeDeprecateThis;

    #region Public Methods

    public bool InUse()
    {
        return inUse;
    }

    public void SetInUse(bool setTo)
    {
        this.inUse = setTo;
    }

    public void Trigger(Transform a)
    {
        if(saveTrigger_maybeDeprecateThis)
        {
            SaveTrigger();
        }
        this.activator = a;
        Activate();
    }

    public virtual void Activate()
    {
        //What the trap does
    }

    public virtual void Disable()
    {
        //Disables the trap from further triggering
    }
    #endregion
}
