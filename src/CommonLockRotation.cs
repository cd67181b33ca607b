/*
 * Each LateUpdate sets this object's yaw to the player's, zeroes its pitch and keeps its own roll.
 */
using UnityEngine;

public class CommonLockRotation : MonoBehaviour {
	public void LateUpdate()
	{
		transform.eulerAngles = new Vector3(0f, PlayerController.main.transform.eulerAngles.y, transform.eulerAngles.z);
	}
}
