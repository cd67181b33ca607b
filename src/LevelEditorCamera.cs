using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class LevelEditorCamera : MonoBehaviour {
	public static LevelEditorCamera main;

	void Awake () {
		main = this;
	}

	float rotX = 180;

	public AudioSource audioSource;
	public AudioClip soundCarve;
	public AudioClip soundUncarve;

	public float lookAccellX;
	public float lookAccellY;
	
	float rotY;

	public Transform gameplayTester;

	public void ActivateGameplayTester () {
		gameplayTester.gameObject.SetActive (true);
		this.gameObject.SetActive (false);
	}

	void Update () {
		if (!Input.GetMouseButton (1))
			return;
		
		transform.Translate (Vector3.forward * Input.GetAxis ("Vertical") * 15.0f * Time.deltaTime);
		transform.Translate (Vector3.right * Input.GetAxis ("Horizontal") * 15.0f * Time.deltaTime);

		CollectInputs ();
		RotateView ();

	}

	void CollectInputs () { 
		lookAccellX = Input.GetAxis ("Mouse X");
		lookAccellY = Input.GetAxis ("Mouse Y");
	}

	void RotateView () {
		rotX += lookAccellX * 100.0f * Time.deltaTime;

		transform.rotation = Quaternion.Euler (0, rotX, 0);

		rotY += lookAccellY * 100.0f * Time.deltaTime;
		rotY = Mathf.Clamp (rotY, -80, 80);

		transform.localEulerAngles = new Vector3 (-rotY, transform.localEulerAngles.y, transform.localEulerAngles.z);
	}
}
