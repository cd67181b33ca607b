/*
 * Draws blue editor gizmo lines joining this object's children in hierarchy order, so a route laid
 * out as child objects shows in the Scene view.
 */
using UnityEngine;

public class CCLines : MonoBehaviour {

	[HideInInspector]
	public Transform[] RoutePoints;
	
	void Awake () {
	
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
			
			if(p != Vector3.zero) {
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(c, p);
			}
			
			p = c;
		}
	}
}
