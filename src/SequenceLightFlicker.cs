/*
 * When activated, waits 1.8 seconds and then blinks the light off and on four times, each blink
 * with a random flicker sound and a small camera shake. It finishes by turning the light red,
 * playing the break sound, showing the sparks and shaking the camera harder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequenceLightFlicker : TriggerAction {

	public AudioSource audioSource;
	public AudioClip[] flickerSfx;
	public AudioClip breakSfx;
	public Light lightRef;
	public GameObject sparkFx;

	public override void Activate () {
		base.Activate ();

		StartCoroutine (FlickerSeq ());
	}

	IEnumerator FlickerSeq () {
		yield return new WaitForSeconds (1.8f);
		int flickerCount = 4;

		while (flickerCount > 0) {
			lightRef.enabled = false;
			audioSource.PlayOneShot (flickerSfx [UnityEngine.Random.Range (0, flickerSfx.Length)]);
			PlayerController.main.CameraShake (0.3f, 0.3f);

			// The light stays off for 0.08 to 0.25 s and then on for 0.08 to 0.9 s. The four
			// flickers therefore take roughly 0.6 to 4.6 seconds in total.
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.08f, 0.25f));
			lightRef.enabled = true;

			flickerCount--;
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.08f, 0.9f));
		}

		PlayerController.main.CameraShake (3.0f, 0.3f);
		lightRef.color = Color.red;
		audioSource.PlayOneShot (breakSfx);
		sparkFx.SetActive (true);

		yield return new WaitForSeconds (0.8f);		
	}
}
