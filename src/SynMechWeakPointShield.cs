/*
 * When destroyed, this weak point deals 400 damage to its linked shield generator and then removes
 * its own object.
 */
using UnityEngine;

public class SynMechWeakPointShield : AiWeakPoint
{
    public SynMechShieldGenerator generator;

    public override void DestroyWeakPoint()
    {
        base.DestroyWeakPoint();
        generator.GeneratorDestroyed();
        Destroy(gameObject);
    }
}
