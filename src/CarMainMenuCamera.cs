/*
 * Moves the car main-menu camera each frame. Two pivot transforms follow the mouse position. The
 * camera itself eases toward one of two targets. With nothing selected, the target is the origin
 * at a field of view of 80. With an interactable selected, it is that object's lock point at a
 * field of view of 60.
 */
using UnityEngine;

public class CarMainMenuCamera : MonoBehaviour
{
	public Transform rotX;

	public Transform rotY;

	public Transform cameraTransform;

	public Transform cameraOrigin;

	private Vector3 mouseOffset;

	private float mouseInfluenceMultiplier = 1f;

	private void Update()
	{
		// The mouse offset is frozen while an interactable is selected, so the pivots hold still
		// until focus is released.
		if (CarMenuController.main.currentInteractive == null)
		{
			// The offset is measured from the screen's bottom-left corner, not its centre. A mouse
			// at x = 1000 gives 1000 × 0.028 = 28 degrees of yaw.
			mouseOffset = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f) * 0.028f;
		}
		rotX.localEulerAngles = new Vector3(0f, mouseOffset.x * mouseInfluenceMultiplier, 0f);
		rotY.localEulerAngles = new Vector3(mouseOffset.y * mouseInfluenceMultiplier, 0f, 0f);
		SetCamToLockedPosition();
	}

	private void SetCamToLockedPosition()
	{
		// Each frame closes 15 × deltaTime of the remaining gap. At 60 frames per second that is
		// 0.25 of the gap per frame, so the camera approaches its target smoothly without
		// overshooting.
		float lerpSpeed = 15f;
		CarMenuInteractable currentInteractive = CarMenuController.main.currentInteractive;
		if (currentInteractive == null)
		{
			cameraTransform.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraTransform.GetComponent<Camera>().fieldOfView, 80f, lerpSpeed * Time.deltaTime);
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, cameraOrigin.position, lerpSpeed * Time.deltaTime);
			// Each Euler axis uses LerpAngle so the camera turns the short way across the 0/360
			// wrap. For example, going from 350 to 10 degrees passes through 0, not through 180.
			cameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(cameraTransform.eulerAngles.x, cameraOrigin.eulerAngles.x, lerpSpeed * Time.deltaTime), Mathf.LerpAngle(cameraTransform.eulerAngles.y, cameraOrigin.eulerAngles.y, lerpSpeed * Time.deltaTime), Mathf.LerpAngle(cameraTransform.eulerAngles.z, cameraOrigin.eulerAngles.z, lerpSpeed * Time.deltaTime));
			return;
		}
		cameraTransform.GetComponent<Camera>().fieldOfView = Mathf.Lerp(cameraTransform.GetComponent<Camera>().fieldOfView, 60f, lerpSpeed * Time.deltaTime);
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, currentInteractive.cameraLockPosition.position, lerpSpeed * Time.deltaTime);
		cameraTransform.eulerAngles = new Vector3(Mathf.LerpAngle(cameraTransform.eulerAngles.x, currentInteractive.cameraLockPosition.eulerAngles.x, lerpSpeed * Time.deltaTime), Mathf.LerpAngle(cameraTransform.eulerAngles.y, currentInteractive.cameraLockPosition.eulerAngles.y, lerpSpeed * Time.deltaTime), Mathf.LerpAngle(cameraTransform.eulerAngles.z, currentInteractive.cameraLockPosition.eulerAngles.z, lerpSpeed * Time.deltaTime));
	}
}
