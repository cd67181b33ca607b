/*
 * Moves the object each frame, in Update or LateUpdate as useLateUpdate chooses, once startDelay
 * seconds have passed. The movement combines a world-space velocity of translation plus a random
 * offset chosen once at Start with forwardSpeed, upSpeed and rightSpeed along the object's own
 * axes.
 */
using UnityEngine;

public class CommonTranslate : MonoBehaviour
{
	public Vector3 translation;
	public float forwardSpeed;
	public float upSpeed;
	public float rightSpeed;

	public Vector3 translationRandom;
	Vector3 translationRandomSelect;

	public float startDelay;
	float ct;

	public bool useLateUpdate;

	void Start()
	{
		// Each axis gets a value between 0 and the matching translationRandom component, fixed for
		// the object's lifetime.
		translationRandomSelect = new Vector3(
			Random.Range(0f, translationRandom.x),
			Random.Range(0f, translationRandom.y),
			Random.Range(0f, translationRandom.z)
		);
	}

	void Update()
	{
		if (useLateUpdate)
		{
			return;
		}
		MoveTic();
	}

	void LateUpdate()
	{
		if (!useLateUpdate)
		{
			return;
		}
		MoveTic();
	}

	void MoveTic()
	{
		ct += Time.deltaTime;
		if (ct < startDelay)
		{
			return;
		}

		transform.position += (translation + translationRandomSelect) * Time.deltaTime;
		// Translate defaults to the object's own space, so these moves follow its rotation, while
		// the translation above moves in world space.
		if (forwardSpeed != 0f) { transform.Translate(Vector3.forward * forwardSpeed * Time.deltaTime); }
		if (upSpeed != 0f) { transform.Translate(Vector3.up * upSpeed * Time.deltaTime); }
		if (rightSpeed != 0f) { transform.Translate(Vector3.right * rightSpeed * Time.deltaTime); }
	}
}
