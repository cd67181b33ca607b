/*
 * While playerUsing is set, moves the player's character controller by however far this object
 * moved since the previous frame, carrying the rider along.
 */
using UnityEngine;

public class HovercarParentPlayer : MovementAttacher
{
    public void Update()
    {
        if (!playerUsing)
            return;

        // Vector3.zero marks "no previous position", so the first frame moves the player by zero.
        if (lastPos == Vector3.zero)
        {
            lastPos = transform.position;
        }

        Vector3 moveDir = transform.position - lastPos;

        PlayerController.main.playerMoveComponent.attachedTo = this;
        PlayerController.main.playerMoveComponent.control.Move(moveDir);

        lastPos = transform.position;
    }
}
