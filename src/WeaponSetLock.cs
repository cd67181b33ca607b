using UnityEngine;

public class WeaponSetLock : StateMachineBehaviour
{

    public HudWeapon weapon;
    public bool setLockedPost = false;
    public bool setLockedPostTo;

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!setLockedPost)
            return;
        weapon.SetWeaponLocked(setLockedPostTo);
    }
}
