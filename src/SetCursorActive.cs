/*
 * Unlocks and shows the mouse cursor once, when the object starts.
 */
using UnityEngine;

public class SetCursorActive : MonoBehaviour {

    void Start () {
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
    }

}
