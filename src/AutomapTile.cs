/*
 * Shows an automap tile once the player comes near. Tiles start hidden. A tile becomes a
 * half-transparent edge within 25 units of the player's position raised 5000 units. It becomes
 * fully found within 20 units, or at once when the automap is revealed. Found tiles never change
 * state again.
 */
using UnityEngine;

public class AutomapTile : MonoBehaviour
{
	public enum State
	{
		Unfound,
		Edge,
		Found
	}

	public State currentState;

	private MeshRenderer rend;

	/// <summary>
	/// Counts down the time until the next proximity test.
	/// </summary>
	private float rndCheck;

	private void Awake()
	{
		rend = GetComponent<MeshRenderer>();
	}

	private void Start()
	{
		rend.enabled = false;
	}

	private void FixedUpdate()
	{
		if (currentState == State.Found)
		{
			return;
		}
		rndCheck -= Time.deltaTime;
		if (rndCheck > 0f)
		{
			return;
		}
		// Each test schedules the next one a random 0.1 to 0.8 seconds later. This spreads the
		// checks of many tiles across different steps.
		rndCheck = Random.Range(0.1f, 0.8f);
		if (PlayerController.main.automapRevealed || (currentState != State.Found && (base.transform.position - (PlayerController.main.transform.position + new Vector3(0f, 5000f, 0f))).magnitude < 20f))
		{
			currentState = State.Found;
			rend.enabled = true;
			rend.material.SetFloat("_Alpha", 1f);
		}
		else if (currentState == State.Unfound && (base.transform.position - (PlayerController.main.transform.position + new Vector3(0f, 5000f, 0f))).magnitude < 25f)
		{
			currentState = State.Edge;
			rend.enabled = true;
			rend.material.SetFloat("_Alpha", 0.6f);
		}
	}
}
