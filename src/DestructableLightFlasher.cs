/*
 * Alternates two emission colours between two material slots and switches a Light between two
 * colours every phaseTime seconds until destroyed. Destruction also turns the light off.
 */
using UnityEngine;

public class DestructableLightFlasher : Destructable
{
    public float phaseTime = 0.2f;
    /// <summary>
    /// Starts far above phaseTime, so the first physics step flips the phase at once instead of
    /// waiting.
    /// </summary>
    private float currentPhaseTime = 999f;
    public MeshRenderer flasherMeshRenderer;
    public int swapMaterialIndex1;
    public int swapMaterialIndex2;
    [ColorUsage(true, true)]
    public Color materialLightColour1;
    [ColorUsage(true, true)]
    public Color materialLightColour2;
    public Light lightSource;
    public Color primaryColour;
    public Color secondaryColour;
    private bool isPhase2;

    public void FixedUpdate()
    {
        if (destroyed)
        {
            return;
        }
        currentPhaseTime += Time.deltaTime;
        if (currentPhaseTime >= phaseTime)
        {
            currentPhaseTime = 0f;
            // In phase 2, colour 1 goes on slot 1 and colour 2 on slot 2; the other phase swaps
            // them. For example, with phaseTime 0.2 each slot changes colour every 0.2 seconds.
            isPhase2 = !isPhase2;
            if (flasherMeshRenderer)
            {
                flasherMeshRenderer.materials[swapMaterialIndex1].SetColor("_EmissionColor", isPhase2 ? materialLightColour1 : materialLightColour2);
                flasherMeshRenderer.materials[swapMaterialIndex2].SetColor("_EmissionColor", isPhase2 ? materialLightColour2 : materialLightColour1);
            }
            if (lightSource)
            {
                lightSource.color = (isPhase2 ? secondaryColour : primaryColour);
            }
        }
    }

    public override void SetDestroyed()
    {
        base.SetDestroyed();
        if (lightSource)
        {
            lightSource.enabled = false;
        }
    }
}
