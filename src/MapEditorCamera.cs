/*
 * A free-fly editor camera that moves and turns only while the right mouse button is held. Mouse
 * motion builds up yaw and clamped pitch. The movement axes push it along its own forward and
 * right, faster with Shift and slower with Control. Q and E move it up and down.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapEditorCamera : MonoBehaviour
{
	public float cameraSensitivity = 90f;
	public float climbSpeed = 4f;
	public float normalMoveSpeed = 10f;
	public float slowMoveFactor = 0.25f;
	public float fastMoveFactor = 3f;

	private float rotationX = 0.0f;
	private float rotationY = 0.0f;

	private void Update()
	{
		if (Input.GetMouseButton(1))
		{
			rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.deltaTime;
			rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.deltaTime;
			// Pitch is clamped to straight up or down so the view cannot flip over.
			rotationY = Mathf.Clamp(rotationY, -90, 90);

			// Rotation is rebuilt from the stored angles each frame: yaw first, then pitch about
			// the turned axis.
			transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
			transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);

			if((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)))
			{
				// With the default speed of 10, the doubling gives 20 per second, 60 with Shift
				// and 5 with Control.
				transform.position += transform.forward * (normalMoveSpeed * 2f * fastMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
				transform.position += transform.right * (normalMoveSpeed * 2f * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
			}
			else if ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
			{
				transform.position += transform.forward * (normalMoveSpeed * 2f * slowMoveFactor) * Input.GetAxis("Vertical") * Time.deltaTime;
				transform.position += transform.right * (normalMoveSpeed * 2f * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.deltaTime;
			}
			else
			{
				transform.position += transform.forward * normalMoveSpeed * 2f * Input.GetAxis("Vertical") * Time.deltaTime;
				transform.position += transform.right * normalMoveSpeed * 2f * Input.GetAxis("Horizontal") * Time.deltaTime;
			}

			if (Input.GetKey(KeyCode.Q)) { transform.position += transform.up * climbSpeed * Time.deltaTime; }
			if (Input.GetKey(KeyCode.E)) { transform.position -= transform.up * climbSpeed * Time.deltaTime; }

			// The End key toggles cursor lock, but only while the right button is held.
			if (Input.GetKeyDown(KeyCode.End))
			{
				Cursor.lockState = Cursor.lockState == CursorLockMode.Locked ? CursorLockMode.None : CursorLockMode.Locked;
			}
		}
	}
}
