/*
 * Floats an object around its start position each physics step. An optional curve-driven lerp
 * toward startPos + secondaryPosition is applied, then a curve-driven wiggle offset is added and
 * roll is set. The random starting time keeps several craft out of step.
 */
using UnityEngine;

public class Hovercraft : MonoBehaviour
{

	public float rndTimeStart = 0.2f;
	public float rndTimeEnd = 4f;
	public float timeMultiplier = 0.5f;
	public AnimationCurve wiggleX;
	public AnimationCurve wiggleY;
	public AnimationCurve wiggleZ;
	public AnimationCurve wiggleRoll;
	public Vector3 secondaryPosition;
	public AnimationCurve secondaryPositionCurve;

	float currentTime;

	private void Start()
	{
		startPos = transform.position;
		currentTime += Random.Range(rndTimeStart, rndTimeEnd);
	}

	private void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		currentTime += Time.deltaTime* timeMultiplier;
		if (secondaryPosition != Vector3.zero)
		{
			// Position is rebuilt from startPos every step, so offsets never accumulate.
			transform.position = Vector3.Lerp(startPos, startPos +  secondaryPosition, secondaryPositionCurve.Evaluate(currentTime));
		}
		else
		{
			transform.position = startPos;
		}
		// Wiggle values are scaled by 25 times the step; at a 0.02 s step a curve value of 1
		// shifts the craft 0.5 units.
		transform.position += new Vector3(wiggleX.Evaluate(currentTime), wiggleY.Evaluate(currentTime), wiggleZ.Evaluate(currentTime)) * 25f * Time.deltaTime;
		// Overwrites the whole local rotation, so x and y rotation are always zero.
		transform.localEulerAngles = new Vector3(0f, 0f, wiggleRoll.Evaluate(currentTime));
	}

	Vector3 startPos;

	private void OnDrawGizmos()
	{
		if (secondaryPosition != Vector3.zero)
		{
			Gizmos.DrawLine(transform.position, transform.position + secondaryPosition);
		}
	}

}
