/*
 * Each Activate flips fieldOn and enables or disables the collider and mesh together. PostStart
 * applies the inspector value of fieldOn to both, so they start in agreement.
 */
using UnityEngine;

public class TriggerForceField : TriggerAction
{
    public Collider baseCollider;
    public MeshRenderer meshRenderer;

    public bool fieldOn;

    public override void Activate()
    {
        base.Activate();
        fieldOn = !fieldOn;
        if (fieldOn)
        {
            baseCollider.enabled = true;
            meshRenderer.enabled = true;
        }
        else
        {
            baseCollider.enabled = false;
            meshRenderer.enabled = false;
        }
    }

    public override void PostStart()
    {
        baseCollider.enabled = fieldOn;
        meshRenderer.enabled = fieldOn;
    }
}
