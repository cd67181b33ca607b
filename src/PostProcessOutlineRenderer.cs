/*
 * Renders an outline post-process pass. Each frame it copies the PostProcessOutline settings into
 * the hidden outline shader's properties, then blits source to destination through the shader's
 * pass 0.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public sealed class PostProcessOutlineRenderer : PostProcessEffectRenderer<PostProcessOutline>
{
    public override void Render(PostProcessRenderContext context)
    {
        PropertySheet sheet = context.propertySheets.Get(Shader.Find("Hidden/PostProcessOutline"));
        sheet.properties.SetFloat("_Scale", settings.scale.value);
        sheet.properties.SetColor("_Color", settings.color.value);
        sheet.properties.SetFloat("_DepthThreshold", settings.depthThreshold.value);
        sheet.properties.SetFloat("_DepthNormalThreshold", settings.depthNormalThreshold.value);
        sheet.properties.SetFloat("_DepthNormalThresholdScale", settings.depthNormalThresholdScale.value);
        sheet.properties.SetFloat("_NormalThreshold", settings.normalThreshold.value);
        // The inverse projection matrix lets the shader turn clip-space positions back into view
        // space.
        sheet.properties.SetMatrix("_ClipToView", context.camera.projectionMatrix.inverse);
        context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);
    }
}
