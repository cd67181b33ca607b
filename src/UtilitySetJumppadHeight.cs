/*
 * On Start, copies setForce into the linked jump pad's force.
 */
using UnityEngine;

public class UtilitySetJumppadHeight : MonoBehaviour
{
    public Jumppad trigger;

    void Start()
    {
        trigger.force = setForce;
    }

    public float setForce = 20;
}
