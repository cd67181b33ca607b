/*
 * Moves a creature along surfaces in hops toward its target, with a trailing spine. When the hop
 * cooldown runs out, DeterminePathNew raycasts around the body for surface points, favouring ones
 * that bring it closer to the target. Move then slides the body there over a time set by distance
 * and a random speed, turning its up axis toward the surface normal. Every 0.2 s the head position
 * is pushed into spinePoints, and each spine transform eases from where it was toward the next
 * trail point.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurgedClimberMotion : AiMotion
{
    private float lerpAmount;

    private float lerpTime;

    private float moveCooldown = 0.25f;

    private Vector3 lastValidPath = Vector3.zero;

    public Transform headTransform;

    public Transform[] spineTransforms = new Transform[4];

    /// <summary>
    /// Trail of recent head positions, newest first. Spine transform j follows point j + 1.
    /// </summary>
    public Vector3[] spinePoints = new Vector3[4];

    private Vector3 startPos = Vector3.zero;

    private Vector3 targetRot;

    public LayerMask moveMask;

    private Vector3[] startPosTail = new Vector3[3];

    private float restepCooldown = 0.2f;

    private float restepLerp;

    public override bool Move()
    {
        float restepInterval = 0.2f;
        // When the restep countdown falls below zero, the head position enters the trail and the
        // spine's current positions become the start of the next 0.2 s ease. restepLerp climbs
        // from 0 to about 1 over that time.
        if (restepCooldown > 0f)
        {
            restepLerp += Time.deltaTime / restepInterval;
            restepCooldown -= Time.deltaTime;
        }
        else if (restepCooldown < 0f)
        {
            restepCooldown = restepInterval;
            AddNewMovePoint(headTransform.position);
            restepLerp = 0f;
            for (int i = 0; i < Mathf.Min(spineTransforms.Length, startPosTail.Length); i++)
            {
                startPosTail[i] = spineTransforms[i].position;
            }
        }
        // Zero means no surface has been found yet, so the body stays put until the first valid
        // point.
        if (lastValidPath != Vector3.zero)
        {
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.FromToRotation(base.transform.up, targetRot) * base.transform.rotation, 5f * Time.deltaTime);
            // lerpAmount passes 1 when the hop outlasts lerpTime. Vector3.Lerp clamps, so the body
            // then rests at the point.
            base.transform.position = Vector3.Lerp(startPos, lastValidPath, lerpAmount);
            float maxTurn = 6f * Time.deltaTime;
            for (int j = 0; j < Mathf.Min(spineTransforms.Length, Mathf.Min(startPosTail.Length, spinePoints.Length - 1)); j++)
            {
                spineTransforms[j].position = Vector3.Lerp(startPosTail[j], spinePoints[j + 1], restepLerp);
                // Each segment turns toward its trail point by at most 6·dt radians per frame.
                spineTransforms[j].rotation = Quaternion.LookRotation(Vector3.RotateTowards(spineTransforms[j].forward, spinePoints[j + 1] - spineTransforms[j].position, maxTurn, 0f));
            }
            lerpAmount += Time.deltaTime / lerpTime;
        }
        if (moveCooldown > 0f)
        {
            moveCooldown -= Time.deltaTime;
            return true;
        }
        Vector3 nextPath = DeterminePathNew();
        startPos = base.transform.position;
        lerpAmount = 0f;
        // Hop time is distance over a random 10 to 18 units per second, so a 4 m hop takes 0.22 to
        // 0.4 s. The next path is chosen only after that long.
        lerpTime = (startPos - nextPath).magnitude / Random.Range(10f, 18f);
        // A zero result keeps the previous destination.
        if (nextPath != Vector3.zero)
        {
            lastValidPath = nextPath;
        }
        moveCooldown = lerpTime;
        return true;
    }

    private void AddNewMovePoint(Vector3 point)
    {
        // Shifts the trail back one slot with the new point first, dropping the oldest point.
        Vector3[] newPoints = new Vector3[4];
        newPoints[0] = point;
        newPoints[1] = spinePoints[0];
        newPoints[2] = spinePoints[1];
        newPoints[3] = spinePoints[2];
        spinePoints = newPoints;
    }

    public Vector3 DeterminePathNew()
    {
        // Every combination of -1, 0 and 1 per axis, each probed up to 5 m against moveMask.
        Vector3[] directions = new Vector3[27]
        {
            new Vector3(-1f, -1f, -1f),
            new Vector3(-1f, -1f, 0f),
            new Vector3(-1f, -1f, 1f),
            new Vector3(-1f, 0f, -1f),
            new Vector3(-1f, 0f, 0f),
            new Vector3(-1f, 0f, 1f),
            new Vector3(-1f, 1f, -1f),
            new Vector3(-1f, 1f, 0f),
            new Vector3(-1f, 1f, 1f),
            new Vector3(0f, -1f, -1f),
            new Vector3(0f, -1f, 0f),
            new Vector3(0f, -1f, 1f),
            new Vector3(0f, 0f, -1f),
            new Vector3(0f, 0f, 0f),
            new Vector3(0f, 0f, 1f),
            new Vector3(0f, 1f, -1f),
            new Vector3(0f, 1f, 0f),
            new Vector3(0f, 1f, 1f),
            new Vector3(1f, -1f, -1f),
            new Vector3(1f, -1f, 0f),
            new Vector3(1f, -1f, 1f),
            new Vector3(1f, 0f, -1f),
            new Vector3(1f, 0f, 0f),
            new Vector3(1f, 0f, 1f),
            new Vector3(1f, 1f, -1f),
            new Vector3(1f, 1f, 0f),
            new Vector3(1f, 1f, 1f)
        };
        Vector3 position = base.transform.position;
        List<Vector3> hitPoints = new List<Vector3>();
        List<Vector3> hitNormals = new List<Vector3>();
        float maxDistance = 5f;
        for (int i = 0; i < directions.Length; i++)
        {
            RaycastHit hitInfo = default(RaycastHit);
            if (Physics.Raycast(position, directions[i], out hitInfo, maxDistance, moveMask))
            {
                Debug.DrawLine(position, hitInfo.point, Color.magenta, 0.2f);
                hitPoints.Add(hitInfo.point);
                hitNormals.Add(hitInfo.normal);
            }
            else
            {
                Debug.DrawLine(position, position + directions[i] * 2f, Color.red, 0.2f);
            }
        }
        float targetDistance = (base.transform.position - cont.awareness.currentTarget.position).magnitude;
        List<Vector3> closerPoints = new List<Vector3>();
        List<Vector3> closerNormals = new List<Vector3>();
        for (int j = 0; j < hitPoints.Count; j++)
        {
            Vector3 to = cont.awareness.currentTarget.position - base.transform.position;
            // Keeps hits nearer the target than the climber is and within 160° of the direction to
            // it. With the target 10 m away, for example, a hit 12 m from the target is dropped.
            if (!((hitPoints[j] - cont.awareness.currentTarget.position).magnitude >= targetDistance) && !(Vector3.Angle(hitPoints[j] - base.transform.position, to / to.magnitude) >= 160f))
            {
                Debug.DrawLine(base.transform.position, hitPoints[j], Color.green, 0.02f);
                // Destinations sit 0.3 m off the surface along its normal, and that normal becomes
                // the wanted up direction.
                closerPoints.Add(hitPoints[j] + hitNormals[j] * 0.3f);
                closerNormals.Add(hitNormals[j]);
            }
        }
        if (closerPoints.Count > 0)
        {
            int index = Random.Range(0, closerPoints.Count);
            Debug.DrawLine(closerPoints[index], closerPoints[index] + new Vector3(0f, 1f, 0f), Color.blue, 0.2f);
            targetRot = closerNormals[index];
            return closerPoints[index];
        }
        // If no hit brings the creature closer, any surface hit is taken at random.
        if (hitPoints.Count == 0)
        {
            return Vector3.zero;
        }
        int anyIndex = Random.Range(0, hitPoints.Count);
        targetRot = hitNormals[anyIndex];
        return hitPoints[anyIndex] + hitNormals[anyIndex] * 0.3f;
    }
}
