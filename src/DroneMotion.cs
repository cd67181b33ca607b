/*
 * Drives a drone's turning and an optional scripted drift. Move turns the body toward the current
 * target on yaw only, holding still within 3 units, and it always reports success. When
 * FixedUpdate is given a non-zero offset, it moves the drone between its start position and that
 * offset along an animation curve.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class DroneMotion : AiMotion
{
    public bool freeFly = true;
    public Vector3 secondaryPosition = Vector3.zero;
    public AnimationCurve movementCurve;
    private float curveTime = 0;
    private Vector3 startPos;

    public override bool Move()
    {
        // Reads the current target without a null check, so callers must only use Move while a
        // target exists.
        var tarpos = cont.awareness.currentTarget.position;
        if ((transform.position - tarpos).magnitude < 3)
        {
            return true;
        }

        var lookRotation = Quaternion.LookRotation(tarpos - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 4);
        var euler = transform.eulerAngles;
        // Zeroing pitch and roll keeps the drone level, so only the yaw follows the target.
        transform.eulerAngles = new Vector3(0, euler.y, 0);
        return true;
    }

    public override void End()
    {
        // Finishing motion hands the behavior straight back to the Moving state.
        cont.behavior.NextState(AiBehavior.AiState.Moving);
    }
	
    private void Start()
    {
        // The start position is captured once in Start, and the drift is always measured from that
        // point.
        startPos = transform.position;
    }
	
    private void Update()
    {
    }
	
    private void FixedUpdate()
    {
        if (secondaryPosition != Vector3.zero)
        {
            curveTime += Time.deltaTime;
            //close enough
            transform.position = Vector3.Lerp(startPos, startPos + secondaryPosition, movementCurve.Evaluate(curveTime));
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Editor-only line that shows where the drift offset leads.
        Gizmos.DrawLine(transform.position, transform.position + secondaryPosition);
    }
}
