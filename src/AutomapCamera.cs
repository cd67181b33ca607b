/*
 * Drives a free-flying automap camera. When animateTime is zero, it first plays a quarter-second
 * intro that lifts the camera and tilts it 45 degrees down. After the intro, mouse look and
 * keyboard movement take over. All motion uses unscaled delta time, so it keeps working while
 * Time.timeScale is zero. A separate physics step plays a blip sound every time the camera has
 * travelled more than 3 units.
 */
using UnityEngine;

public class AutomapCamera : MonoBehaviour
{
	public AudioSource audioSource;

	public AudioClip blipSound;

	/// <summary>
	/// Vector3.zero marks this as not yet set, and FixedUpdate fills it with the current position
	/// on the first step.
	/// </summary>
	private Vector3 lastBlipPosition;

	private float rotationX;

	private float rotationY;

	private float cameraSensitivity = 190f;

	public float climbSpeed = 4f;

	private float normalMoveSpeed = 20f;

	public float slowMoveFactor = 0.25f;

	public float fastMoveFactor = 3f;

	public AnimationCurve animationCurve;

	public float animateTime;

	private Vector3 startv;

	private Vector3 endv;

	private void FixedUpdate()
	{
		if (lastBlipPosition == Vector3.zero)
		{
			lastBlipPosition = base.transform.position;
		}
		// The blip anchor moves only when a blip plays. A slow drift therefore still triggers a
		// blip once it adds up to more than 3 units.
		if ((base.transform.position - lastBlipPosition).magnitude > 3f)
		{
			lastBlipPosition = base.transform.position;
			audioSource.PlayOneShot(blipSound);
		}
	}

	private void Update()
	{
		// Setting animateTime back to 0 restarts the intro from wherever the camera is now. The
		// end point is 12 units up and 12 units back from that spot.
		if (animateTime == 0f)
		{
			startv = base.transform.localPosition;
			endv = startv + new Vector3(0f, 12f, -12f);
			base.transform.localEulerAngles = Vector3.zero;
		}
		// Dividing by 0.25 makes the intro last a quarter of a real second. At 60 frames per
		// second, animateTime reaches 1 after 15 frames.
		animateTime += Time.unscaledDeltaTime / 0.25f;
		if (animateTime < 1f)
		{
			base.transform.localPosition = Vector3.Lerp(startv, endv, animationCurve.Evaluate(animateTime));
			base.transform.localEulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(45f, 0f, 0f), animationCurve.Evaluate(animateTime));
			// Holding these values during the intro means mouse look starts at yaw 0 and a pitch
			// of 45 degrees down. This matches the tilt the intro ends on, so there is no jump.
			rotationX = 0f;
			rotationY = -45f;
			return;
		}
		rotationX += Input.GetAxis("Mouse X") * cameraSensitivity * Time.unscaledDeltaTime;
		rotationY += Input.GetAxis("Mouse Y") * cameraSensitivity * Time.unscaledDeltaTime;
		// Clamping the pitch to between -90 and 90 degrees stops the camera from flipping over the
		// vertical.
		rotationY = Mathf.Clamp(rotationY, -90f, 90f);
		// Yaw is applied around world up first, then pitch around the local left axis, so vertical
		// mouse movement never rolls the camera.
		base.transform.localRotation = Quaternion.AngleAxis(rotationX, Vector3.up);
		base.transform.localRotation *= Quaternion.AngleAxis(rotationY, Vector3.left);
		if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
		{
			// The base speed is 20 × 2 = 40 units per second. With the default factors, Shift
			// gives 40 × 3 = 120 units per second and Control gives 40 × 0.25 = 10 units per
			// second.
			base.transform.position += base.transform.forward * (normalMoveSpeed * 2f * fastMoveFactor) * Input.GetAxis("Vertical") * Time.unscaledDeltaTime;
			base.transform.position += base.transform.right * (normalMoveSpeed * 2f * fastMoveFactor) * Input.GetAxis("Horizontal") * Time.unscaledDeltaTime;
		}
		else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
		{
			base.transform.position += base.transform.forward * (normalMoveSpeed * 2f * slowMoveFactor) * Input.GetAxis("Vertical") * Time.unscaledDeltaTime;
			base.transform.position += base.transform.right * (normalMoveSpeed * 2f * slowMoveFactor) * Input.GetAxis("Horizontal") * Time.unscaledDeltaTime;
		}
		else
		{
			base.transform.position += base.transform.forward * normalMoveSpeed * 2f * Input.GetAxis("Vertical") * Time.unscaledDeltaTime;
			base.transform.position += base.transform.right * normalMoveSpeed * 2f * Input.GetAxis("Horizontal") * Time.unscaledDeltaTime;
		}
		// Q climbs and E descends along the camera's own up axis at climbSpeed, which defaults to
		// 4 units per second. Holding both keys cancels out.
		if (Input.GetKey(KeyCode.Q))
		{
			base.transform.position += base.transform.up * climbSpeed * Time.unscaledDeltaTime;
		}
		if (Input.GetKey(KeyCode.E))
		{
			base.transform.position -= base.transform.up * climbSpeed * Time.unscaledDeltaTime;
		}
		if (Input.GetKeyDown(KeyCode.End))
		{
			// The End key toggles the cursor between locked and free. Any lock state other than
			// Locked becomes Locked.
			Cursor.lockState = ((Cursor.lockState == CursorLockMode.Locked) ? CursorLockMode.None : CursorLockMode.Locked);
		}
	}
}
