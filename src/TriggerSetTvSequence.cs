/*
 * After the base activation, calls Activate on each SynTv in synTv, in array order.
 */
using UnityEngine;

public class TriggerSetTvSequence : TriggerAction
{
    public SynTv[] synTv;

    public override void Activate()
    {
        base.Activate();

        foreach (var a in synTv)
        {
            a.Activate();
        }
    }
}
