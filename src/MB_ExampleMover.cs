/*
 * Swings the coordinate with index axis (0–2) between -5 and 5; the others stay at 5.
 */
using UnityEngine;

public class MB_ExampleMover : MonoBehaviour {
	public int axis;
	
	void Update () {
		Vector3 loc = new Vector3(5f, 5f, 5f);
		loc[axis] *= Mathf.Sin(Time.time);
		transform.position = loc;
	}
}
