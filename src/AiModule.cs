/*
 * Base for AI components: it holds the controller link set by Init, plus Interrupt and End hooks
 * that subclasses override.
 */
using UnityEngine;

public class AiModule : MonoBehaviour {
    public string debugName;

    public bool canDodgeInBehavior;

    public AiController cont;

    public virtual void Interrupt()
    {

    }
    public virtual void End()
    {

    }

    public void Init(AiController aic)
    {
        cont = aic;
    }
}
