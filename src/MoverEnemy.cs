/*
 * Switches the linked AI controller on once the mover's phases have ended.
 */
using UnityEngine;

public class MoverEnemy : Mover
{
    public AiController controller;

    public override void PhasesEnded()
    {
        base.PhasesEnded();
        controller.SetActivated(true);
    }
}
