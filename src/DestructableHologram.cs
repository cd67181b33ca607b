/*
 * Before the normal smash, tells each linked HologramFlicker display to break.
 */
using UnityEngine;

public class DestructableHologram : Destructable
{
    public HologramFlicker[] flickerDisplays;

    public override void SetDestroyed()
    {
        foreach(HologramFlicker hologramFlicker in flickerDisplays)
        {
            hologramFlicker.BreakHologram();
        }
        base.SetDestroyed();
    }
}
