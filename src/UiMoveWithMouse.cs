/*
 * Shifts the object against the pointer for a parallax effect while the 3D UI setting is on. It
 * follows an active object tagged ControllerCursor instead of the mouse when one is found.
 */
using UnityEngine;

public class UiMoveWithMouse : MonoBehaviour {
    public float parallaxAmount = 0.015f;
    Vector3 startPos;

    private void Awake() {
        startPos = transform.localPosition;
    }

    void Update()
    {
        if (!GameSettings.main.Get3dUiActive()) {
            return;
        }

        // If we are using a controller, then use that input
        bool useMouse = true;
        var controllerCursor = GameObject.FindGameObjectWithTag("ControllerCursor");
        if (controllerCursor) {
            if (controllerCursor.activeSelf) {
                useMouse = false;
            }
        }

        Vector2 mousePos = useMouse ? (Input.mousePosition) : (controllerCursor.transform.position);
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        mousePos -= screenSize / 2f;
        mousePos *= parallaxAmount;
        // For example, on a 1920x1080 screen with the pointer at the top-right corner, the offset
        // is (960, 540) times 0.015, negated to (-14.4, -8.1) from startPos.
        mousePos = -mousePos;

        transform.localPosition = new Vector3(startPos.x + mousePos.x, startPos.y + mousePos.y, startPos.z);
    }
}
