/*
 * Drives a NavMesh bot that wanders near its spawn point until some Enemy-tagged AiController is
 * dead. It then walks to the nearest dead one it can path to and keeps damaging it while in reach.
 * Decisions happen only when a random replot timer runs out. Two audio sources crossfade between a
 * base loop and a blood loop depending on whether the bot is at a body.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AiCleanerBot : Destructable
{
	public enum State
	{
		Idle,
		CleaningBody,
		AtBody
	}

	State currentState;
	float replotTime = 0f;
	/// <summary>
	/// Spawn point captured in Awake; idle wander targets are picked around it, not around the
	/// current position.
	/// </summary>
	Vector3 startPos;

	public AudioSource audioBase;
	public AudioSource audioBlood;

	public override void PostAwake()
	{
		startPos = transform.position;
	}

	void FixedUpdate()
	{
		// Each step eases a volume toward 0 or 1 by a fraction Time.deltaTime of the remaining
		// gap, so the crossfade is gradual rather than instant.
		audioBase.volume = Mathf.Lerp(audioBase.volume, currentState == State.AtBody ? 0 : 1, Time.deltaTime);
		audioBlood.volume = Mathf.Lerp(audioBlood.volume, currentState == State.AtBody ? 1 : 0, Time.deltaTime);
		replotTime -= Time.deltaTime;
		if (replotTime <= 0)
		{
			if (currentState == State.Idle)
				GetComponent<NavMeshAgent>().SetDestination(startPos + new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5)));
			switch (currentState)
			{
				case State.Idle:
					// Idle waits 4 to 6 s before the next decision, while chasing or cleaning
					// re-checks every 1 to 3 s.
					replotTime = Random.Range(4f, 6f);
					break;
				case State.CleaningBody:
					replotTime = Random.Range(1f, 3f);
					break;
				case State.AtBody:
					replotTime = Random.Range(1f, 3f);
					break;
			}
			// Rebuilt at every decision from all Enemy-tagged objects whose AiController reports
			// not alive.
			List<GameObject> bodys = new List<GameObject>();
			foreach (var t in GameObject.FindGameObjectsWithTag("Enemy"))
			{
				if (t.GetComponent<AiController>())
				{
					if (!t.GetComponent<AiController>().vitals.isAlive)
					{
						bodys.Add(t);
					}
				}
			}
			if (bodys.Count == 0)
			{
				currentState = State.Idle;
			}
			else
			{
				GameObject closestBody = null;
				foreach (var t in bodys)
				{
					// Keeps the nearest body with a complete path; unreachable bodies are skipped,
					// so closestBody can stay null, which leaves the destination unchanged and the
					// state CleaningBody.
					if (closestBody == null || (t.transform.position - transform.position).magnitude < (closestBody.transform.position - transform.position).magnitude)
					{
						if (CanReachPath(t.transform.position)) closestBody = t;
					}
				}

				if (GetComponent<NavMeshAgent>() && closestBody != null)
					GetComponent<NavMeshAgent>().SetDestination(closestBody.transform.position + new Vector3(Random.Range(-2, 2), 0, Random.Range(-2, 2)));

				// Reach is measured from the bot's current position, before it travels to the
				// newly set destination.
				if (closestBody != null && (transform.position - closestBody.transform.position).magnitude < 2.3f)
				{
					currentState = State.AtBody;
					// 15 damage per decision while in reach, so a body is hit once every 1 to 3 s.
					closestBody.GetComponent<AiController>().vitals.TakeDamage(15, transform, transform.position);
				}
				else
				{
					currentState = State.CleaningBody;
				}
			}
		}
	}

	/// <summary>
	/// Plans a throwaway path; only PathComplete counts, so partial or invalid paths are treated as
	/// unreachable.
	/// </summary>
	public bool CanReachPath(Vector3 point)
	{
		NavMeshPath path = new NavMeshPath();
		GetComponent<NavMeshAgent>().CalculatePath(point, path);
		if (path.status == NavMeshPathStatus.PathComplete)
			return true;
		else
			return false;
	}
}
