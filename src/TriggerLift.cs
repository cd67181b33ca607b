/*
 * Lift button that calls lift.Activate with itself when the player walks in or, if shootableButton
 * is set, on any damage amount. Each press clears isEnabled, and CallbackEnable sets it back
 * unless singleUse is set. A singleUse button ignores walk-ins entirely but can still be shot.
 */
using UnityEngine;

public class TriggerLift : Destructable {

    public bool isEnabled = true;
    public InteractiveLift lift;
    public bool singleUse = false;
    public bool shootableButton = false;

    #region Public Methods
    public void LiftActivate()
    {
        lift.Activate(this);
    }

    #endregion

    private void OnTriggerEnter(Collider c)
    {
        if(singleUse) { return; }

        if(c.tag == "Player")
        {
            ActivateButton();
        }
    }

    public void ActivateButton()
    {
        LiftActivate();
        isEnabled = false;
    }

    public void CallbackEnable()
    {
        if(singleUse)
        {
            return;
        }
        isEnabled = true;
    }

    public override void TakeDamage(int amount, Transform sender)
    {
        if(!shootableButton) { return; }
        ActivateButton();
    }
}
