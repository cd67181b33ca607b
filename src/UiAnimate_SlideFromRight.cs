/*
 * Puts the object 450 units to the side whenever it is enabled, then eases it back to its Awake
 * position each frame.
 */
using UnityEngine;

public class UiAnimate_SlideFromRight : MonoBehaviour
{
    public bool isReversed;
    Vector3 startPos = new Vector3(-1, -1, -1);

    void Awake() {
        startPos = transform.position;
    }

    void OnEnable () {
        Debug.Log("enabled called");
        transform.position = startPos + new Vector3((isReversed ? -450 : 450), 0,0);
    }

	// Update is called once per frame
	void Update () {
        // The (-1,-1,-1) value marks a start position that has not been recorded.
        if(startPos == new Vector3(-1, -1, -1)) {
            return;
        }
        transform.position = Vector3.Lerp(transform.position, startPos, 11f * Time.deltaTime);
	}
}
