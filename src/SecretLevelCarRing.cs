/*
 * A trigger ring for a timed vehicle run. The first time the player enters it while in a vehicle,
 * it enables the next ring, shows and hides the linked objects and plays its sound. Then it either
 * adds timeToAdd to the countdown's current time or, when timeToAdd is 0, ends the level.
 */
using UnityEngine;

public class SecretLevelCarRing : MonoBehaviour {

	public int timeToAdd = 8;
	public AudioClip enterSound;

	public GameObject activateOnHit;
	public GameObject[] setInactiveOnHit;

	private bool isActive = true;

	public TextMesh timeToAddText;

	public GameObject nextRing;

	void Start () {
		if (timeToAdd == 0) {
			timeToAddText.text = "finish!";
			return;
		}
		timeToAddText.text = "+" + timeToAdd.ToString ();
	}

	void OnTriggerEnter (Collider other) {
		if (!isActive)
			return;
		
		if (other.tag == "Player") {

			if (PlayerController.main.currentVehicle != null) {
				if (nextRing) {
					nextRing.SetActive (true);
				}
				// Cleared only on a vehicle entry, so entering on foot leaves the ring armed. Once
				// cleared, later entries are ignored.
				isActive = false;

				if (activateOnHit)
					activateOnHit.SetActive (true);

				if (enterSound)
					UiController.main.audioSource.PlayOneShot (enterSound);
				
				foreach (GameObject g in setInactiveOnHit) {
					g.SetActive (false);
				}


				if (timeToAdd == 0) {
					CassetteController.main.EndLevel ();
					return;
				}

				CassetteCountdown.main.currentTime += timeToAdd;
			}
		}
	}
}
