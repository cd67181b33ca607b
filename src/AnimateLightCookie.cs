/*
 * Swaps a light's cookie texture, waiting a random rndFrequencyLow to rndFrequencyHigh seconds
 * between changes. It either picks a random frame or steps through frames in order, wrapping to
 * the start.
 */
using UnityEngine;

public class AnimateLightCookie : MonoBehaviour
{
	public float rndFrequencyLow = 0.2f;
	public float rndFrequencyHigh = 0.8f;
	public bool playInSequence = false;

	float		current;
	Light		source;
	public Light lightSource = null;
	public Texture2D[] frames;
	int			currentFrame = 0;

	void Awake()
	{
		// Uses lightSource when it is assigned, otherwise the Light on this same object.
		source = lightSource == null ? GetComponent<Light>() : lightSource;
	}

	void FixedUpdate()
	{
		current -= Time.deltaTime;
		if (current > 0)
		{
			return;
		}

		current = UnityEngine.Random.Range(rndFrequencyLow, rndFrequencyHigh);

		if (!playInSequence)
		{
			source.cookie = frames[UnityEngine.Random.Range(0, frames.Length)];
			return;
		}

		// play in sequence
		currentFrame++;
		// The index advances before it is used, so sequence mode starts at frame 1; with three
		// frames the order is 1, 2, 0, 1.
		if (currentFrame > (frames.Length - 1))
		{
			currentFrame = 0;
		}

		source.cookie = frames[currentFrame];
	}
}
