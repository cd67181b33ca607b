/*
 * Once health falls below healthGlitchThreshold, the sign glitches from then on. Every physics
 * step it writes a random _GlitchAmount between 0.5 and 1 and a random _TimeDisplacement between
 * 0.5 and 6 into the chosen material.
 */
using System;
using UnityEngine;

public class DestructableHoloSign : Destructable
{
    public int healthGlitchThreshold = 15;

    bool isGlitching;
    public int glitchMaterialIndex;

    public override void TakeDamage(int amount, Transform sender)
    {
        base.TakeDamage(amount, sender);

        if (currentHealth < healthGlitchThreshold)
            isGlitching = true;
    }

    void FixedUpdate()
    {
        if (!isGlitching)
            return;

        // The materials property returns this renderer's own instances, so the glitch affects only
        // this sign.
        if (meshRenderer && meshRenderer.materials.Length != 0)
        {
            meshRenderer.materials[glitchMaterialIndex].SetFloat("_GlitchAmount", UnityEngine.Random.Range(0.5f,1));
            meshRenderer.materials[glitchMaterialIndex].SetFloat("_TimeDisplacement", UnityEngine.Random.Range(0.5f,6));
        }

    }
}
