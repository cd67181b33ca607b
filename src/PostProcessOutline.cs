/*
 * Settings for an edge outline effect in the post-processing stack. Its parameters control the
 * spacing between samples, the edge colour, and thresholds on depth, on how steeply a surface
 * faces the camera, and on differences in normals. These decide where edges are drawn. The drawing
 * itself is done by PostProcessOutlineRenderer, which reads these values.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Ties these settings to PostProcessOutlineRenderer, runs the effect before the built-in stack,
/// lists it under the given menu name, and allows it in the scene view.
/// </summary>
[Serializable]
[PostProcess(typeof(PostProcessOutlineRenderer), PostProcessEvent.BeforeStack, "Kestrel/Post Process Outline", true)]
public sealed class PostProcessOutline : PostProcessEffectSettings
{
    [Tooltip("Number of pixels between samples that are tested for an edge. When this value is 1, tested samples are adjacent.")]
    public IntParameter scale = new IntParameter { value = 1 };
    /// <summary>
    /// Colour that the detected edges are drawn in. It defaults to white.
    /// </summary>
    public ColorParameter color = new ColorParameter { value = UnityEngine.Color.white };

    [Tooltip("Difference between depth values, scaled by the current depth, required to draw an edge.")]
    public FloatParameter depthThreshold = new FloatParameter { value = 1.5f };

    [Range(0f, 1f), Tooltip("The value at which the dot product between the surface normal and the view direction will affect the depth threshold. This ensures that surfaces at right angles to the camera require a larger depth threshold to draw an edge, avoiding edges being drawn along slopes.")]
    public FloatParameter depthNormalThreshold = new FloatParameter { value = 0.5f };
    

    [Tooltip("Scale the strength of how much the depthNormalThreshold affects the depth threshold.")]
    public FloatParameter depthNormalThresholdScale = new FloatParameter { value = 7f };
    
    [Range(0f, 1f), Tooltip("Larger values will require the difference between normals to be greater to draw an edge.")]
    public FloatParameter normalThreshold = new FloatParameter { value = 0.4f };

}
