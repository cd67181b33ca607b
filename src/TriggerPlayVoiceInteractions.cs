/*
 * Runs each preTrigger action, then hands interactions and postTrigger to the voice comms UI.
 */
using UnityEngine;

public class TriggerPlayVoiceInteractions : TriggerAction
{
	public UiVoiceComms.Interaction[] interactions;

	public TriggerAction[] preTrigger;

	public TriggerAction[] postTrigger;

    public bool activateOnEnable;

	public override void Activate()
	{
        base.Activate();

        foreach (var pre in preTrigger)
        {
            pre.Activate();
        }

		UiController.main.uiVoiceComms.Activate(interactions, postTrigger);
	}

    /// <summary>
    /// With activateOnEnable, every time the object is enabled the whole sequence runs again.
    /// </summary>
    private void OnEnable()
    {
        if (activateOnEnable)
        {
            Activate();
        }
    }
}
