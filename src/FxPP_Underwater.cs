/*
 * Camera image effect that copies each frame through swimmingMaterial while the camera is in a
 * swim volume, and through baseMat otherwise.
 */
using UnityEngine;

public class FxPP_Underwater : MonoBehaviour
{
    public Material baseMat;

    public Material swimmingMaterial;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (PlayerController.main.cameraIsInSwimVolume)
        {
            Graphics.Blit(source, destination, swimmingMaterial);
        }
        else
        {
            Graphics.Blit(source, destination, baseMat);
        }
    }
}
