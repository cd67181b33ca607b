/*
 * A component whose Start and Update bodies are empty, so it does nothing.
 */
using UnityEngine;

public class PlayerVehicleDamageReciever : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
