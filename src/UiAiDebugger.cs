/*
 * On every physics step, sphere-casts with radius 0.1 and range 1000 from the player camera along
 * its forward axis, using the player's tracer layer mask, and remembers the last AiController hit.
 * While an AI is remembered, it rebuilds a text readout of that AI's core, behavior, vitals,
 * awareness, combat and motion fields and writes it to textDisplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAiDebugger : MonoBehaviour
{
	public Text textDisplay;

	public AiController aicont;

	private void FixedUpdate()
	{
		TraceForAi();
	}

	private void TraceForAi()
	{
		RaycastHit hit = new RaycastHit();
		bool isHit = Physics.SphereCast(PlayerController.main.cameraTransform.position, 0.1f, PlayerController.main.cameraTransform.forward, out hit, 1000, PlayerController.main.layerMaskTracers);

		// hit.transform is the hit rigidbody's transform, or the collider's when there is no
		// rigidbody. Only an AiController on that exact object is found. A miss, or a hit without
		// one, keeps the previous aicont, so the panel stays on the last AI looked at.
		if (isHit && hit.transform.GetComponent<AiController>())
		{
			aicont = hit.transform.GetComponent<AiController>();
		}

		// aicont may also be assigned in the inspector. Unity's null check is true for destroyed
		// objects, so a destroyed AI stops the updates.
		if (aicont != null)
		{
			AiController ai = aicont.GetComponent<AiController>();

			// The whole string is rebuilt by concatenation on every FixedUpdate.
			string displayText = "AI DEBUGGER: " + ai.transform.name + "\n";


			displayText += "\n----- AI CORE -----\n";
			displayText += "SPECIAL TAG:   " + ai.specialTag + "\n";
			displayText += "SPECIAL:   " + ai.special + "\n";
			displayText += "NAV STOPPED:   " + ai.agent.isStopped + "\n";


			displayText += "\n----- AI BEHAVIOR -----\n";
			if (ai.behavior.currentModule)
			{
				displayText += "MODULE:   " + ai.behavior.currentModule + "\n";
			}
			else
			{
				displayText += "MODULE:   NOT SET!!\n";
			}
			displayText += "TIMED OUT:     " + ai.behavior.timedOut + "\n";


			displayText += "\n----- AI VITALS -----\n";
			displayText += "VITALS:   " + ai.vitals.health + "\n";
			displayText += "PAIN CHANCE:   " + ai.vitals.painChance + "\n";
			displayText += "IS ON FIRE:   " + ai.vitals.isOnFire + "\n";
			displayText += "STAGGER TIME:   " + ai.vitals.staggerTime + "\n";
			displayText += "STAGGER DAMAGE:   " + ai.vitals.damageFromStagger + "\n";
			displayText += "STAGGER THRESHOLD:   " + ai.vitals.damageThresholdToStagger + "\n";


			displayText += "\n----- AI AWARENESS -----\n";
			if (ai.awareness.currentTarget)
			{
				displayText += "CURRENT TARGET:   " + ai.awareness.currentTarget + "\n";
			}
			else
			{
				displayText += "CURRENT TARGET:   NULL\n";
			}
			displayText += "TIME SINCE TARG LAST SEEN:   " + ai.awareness.timeSinceTargetLastSeen + "\n";

			if (ai.awareness.trackAiTargetVitals)
			{
				displayText += "TRACK AI TARGET VITALS:   " + ai.awareness.trackAiTargetVitals + "\n";
			}
			else
			{
				displayText += "TRACK AI TARGET VITALS:   NULL\n";
			}


			displayText += "\n----- AI COMBAT -----\n";
			displayText += "TRACKING TARGET:   " + ai.combat.trackingTarget + "\n";


			displayText += "\n----- AI MOTION -----\n";
			displayText += "STATIC:   " + ai.motion.isStatic + "\n";
			displayText += "LAST REC END PATH RANGE:   " + ai.motion.lastRecordedEndPathRange + "\n";
			displayText += "LAST WAYPOINT POS:    " + ai.motion.lastNextWaypoint + "\n";



			// Text is written only while an AI is known. Otherwise textDisplay keeps whatever it
			// last held.
			textDisplay.text = displayText;
		}
	}
}
