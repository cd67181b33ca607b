/*
 * Faces the player camera every frame, using world right as up, then flips 180 degrees about X.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        transform.LookAt((PlayerController.main.mainCamera.transform.position), Vector3.right);
        transform.eulerAngles += new Vector3(180, 0, 0);
    }
}
