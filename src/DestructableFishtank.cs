/*
 * Fires the animator's Break trigger after the base destruction.
 */
using UnityEngine;

public class DestructableFishtank : Destructable
{
    public Animator anim;

    public override void SetDestroyed()
    {
        base.SetDestroyed();
        anim.SetTrigger("Break");
    }
}
