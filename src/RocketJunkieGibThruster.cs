/*
 * Each physics step, pushes a gib's rigidbody along its local right axis and adds a random spin on
 * every axis. Both are scaled by delta time.
 */
using UnityEngine;

public class RocketJunkieGibThruster : MonoBehaviour
{
	private Rigidbody rb;

	private void Start()
	{
		rb = GetComponent<Rigidbody>();
	}

	private void FixedUpdate()
	{
		if (!rb)
		{
			return;
		}
		float maxTorque = 1500f;
		rb.AddForce(base.transform.right * 900f * Time.deltaTime);
		// Each torque axis is drawn from the range -1500 to 1500, so the spin changes randomly
		// every step.
		rb.AddTorque(new Vector3(Random.Range(0f - maxTorque, maxTorque), Random.Range(0f - maxTorque, maxTorque), Random.Range(0f - maxTorque, maxTorque)) * Time.deltaTime);
	}
}
