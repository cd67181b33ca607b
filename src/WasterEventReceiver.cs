using UnityEngine;

public class WasterEventReceiver : MonoBehaviour
{

    // Use this for initialization
    void Start ()
    {
	    	
	}
	
	// Update is called once per frame
	void Update ()
    {
	   	
	}
}
