/*
 * Activation saves this trigger and runs the base activation. CheckpointHasBeenTriggered only logs
 * an error.
 */
using UnityEngine;


public class TriggerSpireDestroyed : TriggerAction
{
	public Destructable spireBase;

	public override void Activate()
	{
		SaveTrigger();

		base.Activate();
	}

	public override void CheckpointHasBeenTriggered()
	{
		Debug.LogError("HEY DANA, THAT THING HAS CALLED, WHAT WE GUNNA DO ABOUT IT!?");
	}
}
