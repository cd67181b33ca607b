/*
 * A trigger that either advances the train controller to its next phase or, when forceSet is on,
 * sets setPhase directly, passing false as the second argument.
 */
using UnityEngine;

public class TriggerAdvanceTrainPhase : TriggerAction
{
    public bool forceSet;
    public TrainController.Phase setPhase;

    public override void Activate()
    {
        if (!forceSet)
        {
            TrainController.main.AdvancePhase();
        }
        else
        {
            TrainController.main.SetPhase(setPhase, false);
        }
    }
}
