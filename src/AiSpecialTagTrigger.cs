/*
 * Fires a list of trigger actions once no AI controllers remain under a given tag plus any extra
 * tags, with the actor state used as a one-shot latch. CheckTrigger ignores calls for other tags
 * or after firing, while ForceTrigger skips the count and fires directly.
 */
using System.Collections;
using UnityEngine;

public class AiSpecialTagTrigger : Actor
{
	public AiTagTrigger trigger;
	public int tagNum;
	public int[] additiveTagNums;

	public void CheckTrigger(int checkTag)
	{
		// Not our tag
		if (tagNum != checkTag)
			return;

		// Doesnt match the state
		if (GetActorState() > 0)
			return;

		// Count all units with curr tag
		int tagC = AiMaster.main.GetControllerCountByTag(tagNum);
		Debug.Log("num is " + tagC);
		// Example: tagNum has 0 units and additiveTagNums holds one tag with 2 units, so tagC is 2
		// and nothing fires until both counts reach 0.
		foreach (var t in additiveTagNums)
		{
			tagC += AiMaster.main.GetControllerCountByTag(t);
		} 

		if (tagC > 0)
			return;

		ForceTrigger();
	}

	/// <summary>
	/// Sets state 1 so later CheckTrigger calls stop at the state check; ForceTrigger does not
	/// check the state itself.
	/// </summary>
	public void ForceTrigger()
	{
		// Activate
		SetState(1);
		if (trigger.delayTrigger == 0)
		{
			foreach (TriggerAction ta in trigger.triggers)
			{
				ta.Activate();
			}
		}
		else
		{
			// The delay is in seconds and the coroutine runs on this component, so deactivating
			// its object before then cancels the activation.
			StartCoroutine(DelayedActivation(trigger.triggers, trigger.delayTrigger));
		}
	}

	IEnumerator DelayedActivation(TriggerAction[] ta, float delay)
	{
		yield return new WaitForSeconds(delay);
		foreach (TriggerAction t in ta)
		{
			t.Activate();
		}
	}

	[System.Serializable]
	public class AiTagTrigger
	{
		public TriggerAction[] triggers;
		public bool hasTriggered;
		public float delayTrigger;
	}
}
