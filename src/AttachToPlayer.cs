/*
 * Keeps this object on the player's position, and optionally rotation, updating in LateUpdate
 * after the player has moved that frame.
 */
using UnityEngine;

public class AttachToPlayer : MonoBehaviour
{
    public bool doRotation = false;
    void LateUpdate ()
    {
        transform.position = PlayerController.main.transform.position;
        
        if(doRotation)
            transform.eulerAngles = PlayerController.main.transform.eulerAngles;
    }
}
