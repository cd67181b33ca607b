/*
 * Moves the AI over the navmesh toward randomly sampled nearby points, preferring ones that bring
 * it closer to the target. Move picks a waypoint and starts the agent with a timeout.
 * FixedUpdateMotion counts that timeout down and, while this module is current, calls End once the
 * path is nearly done or the time runs out. End stops the agent and reports Moving to AiBehavior,
 * which chooses the next action. Static AIs skip pathing and end after a random wait.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AiMotion : AiModule {
    /// <summary>
    /// Seconds left for the current move, starting at -1. FixedUpdateMotion counts it down, and a
    /// value of zero or below makes CheckPathComplete report the move as done.
    /// </summary>
    private float timeoutMotion = -1;

    private float checkPathCompleteThreshold = 1.8f;
    /// <summary>
    /// Multipliers applied to the agent's first recorded speed, chosen by the player's current
    /// skill from 0 to 3.
    /// </summary>
    private float skill0Speed = 1;
    private float skill1Speed = 1;
    private float skill2Speed = 1;
    private float skill3Speed = 1.5f;
    public bool isStatic;

    private int pathRaysToFire = 4;
    public float randomPathRangeLow = 3.0f;
    public float randomPathRangeHigh = 5.0f;
    private float onMeshThreshold = 3.0f;

    [HideInInspector]
    public Vector3 lastNextWaypoint;
    public float lastRecordedEndPathRange;

    float defaultSpeed;

    public override void Interrupt() {
        base.Interrupt();
        if (cont.agent) {
            cont.agent.isStopped = true;
        }
    }

    /// <summary>
    /// Always returns true, so AiBehavior never times out after a move attempt here. A zero
    /// waypoint means there is no target or no reachable sample, and the agent is then sent to its
    /// own position. No new timeout is set in that case, so a spent timeoutMotion lets End follow
    /// on the next step.
    /// </summary>
    public virtual bool Move() {
        if (isStatic) {
            StartCoroutine(StaticWait());

            if(UnityEngine.Random.Range(0.0f,1.0f) > 0.6f)
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Groan);

            return true;
        }

        Vector3 nextWaypoint = GetNextWaypoint();

        lastNextWaypoint = nextWaypoint;

        cont.vitals.ResetPainTriggers();

        if (nextWaypoint != Vector3.zero) {

            // A roll above 0.6 plays a groan, about 40% of moves.
            if (UnityEngine.Random.Range(0.0f, 1.0f) > 0.6f)
                cont.PlaySoundGroup(AiController.AiSoundGroupType.Groan);

            cont.agent.isStopped = false;
            cont.agent.SetDestination(nextWaypoint);
            // The timeout caps a move at about 1.6 to 2.1 seconds, even if the destination is not
            // reached.
            timeoutMotion = Random.Range(1.6f, 2.1f);
            return true;
        }
        else {
            cont.agent.isStopped = false;
            cont.agent.SetDestination(transform.position);

            return true;
        }
    }
    /// <summary>
    /// Unlike Move, this returns false when no waypoint is found, so AiBehavior leaves
    /// currentModule unchanged for a burning AI.
    /// </summary>
    public virtual bool MoveOnFire() {

        Vector3 nextWaypoint = GetNextWaypoint();

        cont.vitals.ResetPainTriggers();

        if(nextWaypoint != Vector3.zero) {

            cont.agent.isStopped = false;
            cont.agent.SetDestination(nextWaypoint);
            timeoutMotion = Random.Range(1.6f, 2.1f);
            return true;
        }

        return false;
    }
    IEnumerator StaticWait() {
        yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        End();
    }

    public override void End() {
        base.End();

		if(cont.agent != null) {
			cont.agent.isStopped = true;
		}

        cont.behavior.NextState(AiBehavior.AiState.Moving);
    }

    /// <summary>
    /// Only a complete path counts; partial or invalid paths return false.
    /// </summary>
    public bool CanReachPath(Vector3 point) {

        if (!cont.vitals.isAlive) {
            return false;
        }

        NavMeshPath path = new NavMeshPath();
        cont.agent.CalculatePath(point, path);

        if (path.status == NavMeshPathStatus.PathComplete) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Static AIs never report complete here, because StaticWait ends them instead. With no agent,
    /// the move counts as done. remainingDistance reads as Infinity while unknown, which is treated
    /// as not done. A complete or partial path with under 1.8 units left counts as done.
    /// </summary>
    public virtual bool CheckPathComplete() {

        if(isStatic) {
            return false;
        }

        if (!cont.agent) {
            return true;
        }

        if (timeoutMotion <= 0) {
            return true;
        }

        float dis = cont.agent.remainingDistance;
        lastRecordedEndPathRange = dis;

        if (dis != Mathf.Infinity) {
            if (cont.agent.pathStatus == NavMeshPathStatus.PathComplete || cont.agent.pathStatus == NavMeshPathStatus.PathPartial) {
                return cont.agent.remainingDistance < checkPathCompleteThreshold;
            }
        }

        return false;
    }

    private void UpdateAnimation() {
        if (cont.anim && cont.agent) {
            cont.anim.SetFloat("WalkSpeed", cont.agent.velocity.magnitude);
        }
    }

    /// <summary>
    /// defaultSpeed is recorded from the agent the first time this runs, while it is still zero.
    /// Skill values outside 0 to 3 leave the speed unchanged.
    /// </summary>
    public virtual void UpdateSkillSpeed() {
        if (cont.agent == null) {
            return;
        }



        if (defaultSpeed == 0)
            defaultSpeed = cont.agent.speed;

        if (PlayerController.main.currentSkill == 0)
            cont.agent.speed = defaultSpeed * skill0Speed;

        if (PlayerController.main.currentSkill == 1)
            cont.agent.speed = defaultSpeed * skill1Speed;

        if (PlayerController.main.currentSkill == 2)
            cont.agent.speed = defaultSpeed * skill2Speed;

        if (PlayerController.main.currentSkill == 3)
            cont.agent.speed = defaultSpeed * skill3Speed;

    }

    void Start() {
        // Skill level 4 doubles the agent's speed at start. UpdateSkillSpeed records whatever
        // speed the agent has when it first runs.
        if (GameSkill.currentSkill == 4) {

            cont.agent.speed = cont.agent.speed * 2.0f;

        }
    }

    public virtual void FixedUpdateMotion() {

        if (timeoutMotion > 0) {
            timeoutMotion -= Time.deltaTime;
        }

        UpdateAnimation();
        bool pathComplete = CheckPathComplete();

        // The animation and timeout update every step, but only the active module ends its move
        // when the path completes.
        if (cont.behavior.currentModule == this) {

            if (pathComplete) {
                End();
            }
        }
    }








    /// <summary>
    /// X and Z are drawn in the range -1 to 1 and then scaled to the radius. If both draws are
    /// zero, the result is the centre, since normalizing a zero vector gives zero.
    /// </summary>
    public Vector3 RandomPointOnCircleEdge(float radius) {
        float x = Random.Range(0f, 2f) - 1f;
        float y = Random.Range(0f, 2f) - 1f;
        var offset = new Vector2(x, y).normalized * radius;
        return new Vector3(offset.x, 0, offset.y);
    }


    /// <summary>
    /// Samples pathRaysToFire points in a ring around the AI and drops each to the ground. A point
    /// is preferred if it is closer to the target than the AI, reachable, and within 60 degrees of
    /// the direction to the target; otherwise any reachable point is used. It returns zero when
    /// there is no target or nothing is reachable, and the debug lines mark the samples green,
    /// magenta or red.
    /// </summary>
    public Vector3 GetNextWaypoint() {




        if (cont.awareness.currentTarget == null) {
            return Vector3.zero;
        }





        Vector3[] rayOrigins = new Vector3[pathRaysToFire];

        for (int i = 0; i < rayOrigins.Length; i++) {

            // With low 3 and high 5, a roll of 0.5 gives 0.5 × 2 = 1, so the radius is 3 + 1 = 4.
            float rand = Random.Range(0f, 1f) * (randomPathRangeHigh - randomPathRangeLow);

            rayOrigins[i] = transform.position + RandomPointOnCircleEdge(randomPathRangeLow + rand);


            // now project to the ground to get accurate Y pos

            RaycastHit groundHit = new RaycastHit();

            // If no ground is found within 10 units below, the sample keeps the AI's height.
            if (Physics.Raycast(rayOrigins[i], Vector3.down, out groundHit, 10)) {
                rayOrigins[i] = groundHit.point;
            }
        }

        float distToObstruction = (transform.position - cont.awareness.currentTarget.position).magnitude;

        var cachedPathsBasedOnPlayerX = new List<Vector3>();

        var cachedPaths = new List<Vector3>();

        for (int i = 0; i < rayOrigins.Length; i++) {

            Vector3 dirToTarget = cont.awareness.currentTarget.position - transform.position;

            if ((rayOrigins[i] - cont.awareness.currentTarget.position).magnitude < distToObstruction && CanReachPath(rayOrigins[i]) && Vector3.Angle(rayOrigins[i] - transform.position, dirToTarget / dirToTarget.magnitude) < 60 ){
                cachedPathsBasedOnPlayerX.Add(rayOrigins[i]);
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), rayOrigins[i] + new Vector3(0, 1, 0), Color.green, 1);
                
            }
            else if (CanReachPath(rayOrigins[i])) {
                cachedPaths.Add(rayOrigins[i]);
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), rayOrigins[i] + new Vector3(0, 1, 0), Color.magenta, 1);
            }
            else {
                Debug.DrawLine(transform.position + new Vector3(0, 1, 0), rayOrigins[i] + new Vector3(0, 1, 0), Color.red, 1);
            }
        }

        if (cachedPathsBasedOnPlayerX.Count > 0)
        {
            return cachedPathsBasedOnPlayerX[Random.Range(0, cachedPathsBasedOnPlayerX.Count)];
        }

        if (cachedPaths.Count == 0)
        {
            return Vector3.zero;
        }

        return cachedPaths[Random.Range(0, cachedPaths.Count)];
    }





    

    /// <summary>
    /// Returns true only when the nearest navmesh point within 3 units has about the same x and z
    /// as the object and lies at or below it.
    /// </summary>
    public bool IsAgentOnNavMesh(GameObject agentObject) {
        Vector3 agentPosition = agentObject.transform.position;
        NavMeshHit hit;

        // Check for nearest point on navmesh to agent, within onMeshThreshold
        if (NavMesh.SamplePosition(agentPosition, out hit, onMeshThreshold, NavMesh.AllAreas)) {
            // Check if the positions are vertically aligned
            if (Mathf.Approximately(agentPosition.x, hit.position.x)
                && Mathf.Approximately(agentPosition.z, hit.position.z)) {
                // Lastly, check if object is below navmesh
                return agentPosition.y >= hit.position.y;
            }
        }

        return false;
    }
}
