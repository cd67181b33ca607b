/*
 * Base for objects that carry the player. It tracks whether the player is attached and the last
 * position used to measure movement.
 */
using UnityEngine;

public class MovementAttacher : MonoBehaviour
{
    [HideInInspector] public Vector3 lastPos;
    [HideInInspector] public bool playerUsing = false;

    public virtual void ExitMover()
    {
        playerUsing = false;
        lastPos = Vector3.zero;
    }

    public virtual void EnterMover()
    {
        playerUsing = true;
    }
}
