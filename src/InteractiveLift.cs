/*
 * Moves an object from its start to targetPosition over traverseTime, holds for holdTime, then
 * returns, driven by a countdown in FixedUpdate. Activate only starts a run from None and
 * remembers the calling button. The button's CallbackEnable is invoked once when the return
 * finishes. Setting debugTest in the inspector starts a run without a button.
 */
using UnityEngine;

public class InteractiveLift : MonoBehaviour
{
	public InteractiveLift.LiftState currentState;
	private Vector3 startPos;
	public Vector3 targetPosition;
	public float traverseTime;
	public float holdTime;

	private float currentTime;

	public bool debugTest;
	
	public TriggerLift callbackButton;

	private void Start()
	{
		startPos = base.transform.position;
		// A zero component means "keep the start coordinate" on that axis. Example: start (5,2,3)
		// and target (0,10,0) give an effective target of (5,10,3).
		if (targetPosition.x == 0f)
		{
			targetPosition.x = startPos.x;
		}
		if (targetPosition.y == 0f)
		{
			targetPosition.y = startPos.y;
		}
		if (targetPosition.z == 0f)
		{
			targetPosition.z = startPos.z;
		}
	}

	private void FixedUpdate()
	{
		if (debugTest)
		{
			debugTest = false;
			
			currentState = InteractiveLift.LiftState.MoveToTarget;
			currentTime = traverseTime;
		}
		
		if (currentState == InteractiveLift.LiftState.None)
		{
			return;
		}
		if (currentTime > 0f)
		{
			currentTime -= Time.deltaTime;
			switch (currentState)
			{
			case InteractiveLift.LiftState.None:
				return;
			case InteractiveLift.LiftState.MoveToTarget:
				// currentTime counts down, so t goes from 1 to 0 and the lift moves from start to
				// target. Example: traverseTime 2 and currentTime 0.5 give t 0.25, three quarters
				// of the way. Lerp clamps a negative t, so the last step lands exactly on the end
				// point.
				base.transform.position = Vector3.Lerp(targetPosition, startPos, currentTime/traverseTime);
				return;
			case InteractiveLift.LiftState.Waiting:
				return;
			case InteractiveLift.LiftState.Return:
				base.transform.position = Vector3.Lerp(startPos, targetPosition, currentTime / traverseTime);
				return;
			default:
				return;
			}
		}
		else
		{
			// A state advances on the step after its countdown runs out. A zero traverseTime or
			// holdTime skips that phase without dividing.
			if (currentState != InteractiveLift.LiftState.None)
			{
				if (currentState == InteractiveLift.LiftState.MoveToTarget)
				{
					currentState = InteractiveLift.LiftState.Waiting;
					currentTime = holdTime;
					return;
				}
				if (currentState == InteractiveLift.LiftState.Waiting)
				{
					currentState = InteractiveLift.LiftState.Return;
					currentTime = traverseTime;
					return;
				}
				if (currentState == InteractiveLift.LiftState.Return)
				{
					currentState = InteractiveLift.LiftState.None;
					// The button is called and then cleared, so it is notified once per run.
					if (callbackButton != null)
					{
						callbackButton.CallbackEnable();
						callbackButton = null;
					}
				}
			}
			return;
		}
	}

	public void Activate(TriggerLift activatedFromButton)
	{
		// Calls during a run are ignored.
		if (currentState != InteractiveLift.LiftState.None)
		{
			return;
		}

		if (activatedFromButton != null)
		{
			callbackButton = activatedFromButton;
		}
		
		currentState = InteractiveLift.LiftState.MoveToTarget;
		currentTime = traverseTime;
	}

	public enum LiftState
	{
		None,
		MoveToTarget,
		Waiting,
		Return
	}
}
