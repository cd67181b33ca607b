/*
 * Unlocks its doors on activation and records state 1. On reload, state 0 locks them again and
 * state 1 unlocks them, so the doors follow the saved state; any other state leaves them as they
 * are.
 */
using UnityEngine;

public class TriggerUnlockDoor : TriggerAction
{
    public Door[] doors;

    public override void Activate()
    {
        base.Activate();
        SetState(1);

        foreach (Door d in doors)
            d.locked = false;
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();

        if (GetActorState() == 0)
        {
            foreach (Door d in doors)
                d.locked = true;
        }
        if (GetActorState() == 1)
        {
            foreach (Door d in doors)
                d.locked = false;
        }
    }
}
