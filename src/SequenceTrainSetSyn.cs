/*
 * Every time the object is enabled, steps its material's main texture through a screen sequence.
 * It shows black for 4 seconds, then 14 to 17 random standby frames at 0.04 s each, then black for
 * 1 to 2 seconds, then random eye frames for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SequenceTrainSetSyn : MonoBehaviour {

	MeshRenderer mr;

	public Texture2D[] standbyFrames;
	public Texture2D[] eyeFrames;
	public Texture2D blackFrame;

	void Awake () {
		mr = GetComponent<MeshRenderer> ();
	}

	void OnEnable () {
		StartCoroutine (Sequence ());
	}

	IEnumerator Sequence () {
		mr.material.SetTexture ("_MainTex", blackFrame);
		yield return new WaitForSeconds (4.0f);

		int standbyFrameCount = Random.Range (14, 18);
		float blackDelay = Random.Range (1.0f, 2.0f);

		for (int i = 0; i < standbyFrameCount; i++) {
			mr.material.SetTexture ("_MainTex", standbyFrames [Random.Range (0, standbyFrames.Length)]);
			yield return new WaitForSeconds (0.04f);
		}

		mr.material.SetTexture ("_MainTex", blackFrame);
		yield return new WaitForSeconds (blackDelay);

		// The loop never exits on its own, so the coroutine runs until Unity stops it, for example
		// when the object is disabled. The next enable starts the sequence again from black.
		while (true) {
			mr.material.SetTexture ("_MainTex", eyeFrames [Random.Range (0, eyeFrames.Length)]);
			yield return new WaitForSeconds (Random.Range (0.04f, 0.08f));
		}
	}
}
