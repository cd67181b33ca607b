/*
 * While the player is attached, passes the moving transform's per-frame displacement to the
 * player's movement component.
 */
using UnityEngine;

public class MoverAttachPlayer : MovementAttacher
{
    public Mover mover;

    public void Update()
    {
        if (!playerUsing)
            return;

        // A zero lastPos marks a fresh attach, so the first frame reports no movement.
        if (lastPos == Vector3.zero)
            lastPos = mover.GetCurrentMovingTransform().position;

        Vector3 amountMoved = mover.GetCurrentMovingTransform().position - lastPos;

        PlayerController.main.playerMoveComponent.MoveFromAttacher(this, amountMoved);

        lastPos = mover.GetCurrentMovingTransform().position;
    }
}
