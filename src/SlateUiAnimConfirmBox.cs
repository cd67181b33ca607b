/*
 * Wipes the image in on each enable: fill rises at 10 per second of unscaled time, so it is full
 * after about 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlateUiAnimConfirmBox : MonoBehaviour {

	Image baseImage;

	void Awake () {
		baseImage = GetComponent<Image> ();
	}

	float animTime;

	void Update () {
		baseImage.fillAmount = animTime;
		animTime += Time.unscaledDeltaTime * 10.0f;
	}

	void OnEnable () {
		baseImage.fillAmount = 0;
		animTime = 0;
	}
}
