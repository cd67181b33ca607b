/*
 * Each time the object is enabled, gives the sibling AudioSource a new random pitch between 0.7
 * and 1.3.
 */
using UnityEngine;

public class AudioSourceRandomPitch : MonoBehaviour
{
	private void OnEnable()
	{
		GetComponent<AudioSource>().pitch = Random.Range(0.7f, 1.3f);
	}
}
