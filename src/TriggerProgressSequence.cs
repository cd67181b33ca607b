/*
 * On activation, runs the base activation and then passes sequenceIndex to the level's sequence
 * trigger.
 */
using UnityEngine;

public class TriggerProgressSequence : TriggerAction
{
    public int sequenceIndex;

    public override void Activate()
    {
        base.Activate();
        LevelInstance.main.ActivateSequenceTrigger(sequenceIndex);
    }
}
