/*
 * On each state step it initializes the sniper module. Beyond sniperThresholdDistance it starts
 * sniping and makes the sniper the current module; otherwise the base behavior continues.
 */
using UnityEngine;
public class ShadowBehavior : AiBehavior
{
    public float sniperThresholdDistance = 30f;

    public AiModule sniperModule;

    public override void ProceedWithState(AiState lastState)
    {
        sniperModule.GetComponent<SniperModule>().Init(cont);

        if (cont.awareness.GetTargetDistance() > sniperThresholdDistance)
        {
            sniperModule.GetComponent<SniperModule>().SnipeTarget();
            currentModule = sniperModule;
        }
        else
        {
            base.ProceedWithState(lastState);
        }
    }
}
