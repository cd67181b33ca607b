/*
 * Collects this object's children, in hierarchy order, into RoutePoints when the object awakes,
 * and draws yellow gizmo lines between consecutive children so the route is visible while editing.
 */
using UnityEngine;

public class CCRoute : MonoBehaviour {

	[Header("[simple, rough system of route]")]
	[Header("USAGE:")]
	[Header("A. ROUTE")]
	[Header("1. create new GameObject;")]
	[Header("2. add 'CCRoute' script on it;")]
	[Header("3. make children GameObjects = route points.")]
	[Space(10)]
	[Header("B. VEHICLE")]
	[Header("1. add your vehicle to scene (+rigidbody);")]
	[Header("2. add 'CCVehicle' script on it;")]
	[Header("3. add your route (see A.1.) to 'Route' slot;")]
	[Header("4. adjust intuitive params;")]
	[Header("5. DONE.")]
	[Space(10)]

	public Transform[] RoutePoints;
	
	void Awake () {
		
		// With no children the array keeps whatever was serialized and only a warning is logged.
		if(transform.childCount != 0) {
			RoutePoints = new Transform[transform.childCount];
		} else {
			Debug.Log (" <color=yellow> no route points! </color>");
			return;
		}
		
		for(int i=0; i < transform.childCount; i++) {
			RoutePoints[i] = transform.GetChild(i).transform;
		}
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	void OnDrawGizmos() {
		
		Vector3 c = Vector3.zero;
		Vector3 p = Vector3.zero;
		
		for(int i=0; i < transform.childCount; i++) 
		{
			c = transform.GetChild(i).transform.position;
			
			// A zero previous position means no earlier child yet, so the first child starts no
			// line; a child placed exactly at the world origin also gets no segment to the next
			// child.
			if(p != Vector3.zero) {
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(c, p);
			}
			
			p = c;
		}
	}
}
