/*
 * Plays the AudioSource on this object when the trigger action activates.
 */
using UnityEngine;

public class AudioSourceTrigger : TriggerAction
{
    public override void Activate()
    {
        base.Activate();
        GetComponent<AudioSource>().Play();
    }
}
