/*
 * Camera post-process that turns on depth texture rendering and draws every frame through the
 * assigned material.
 */
using UnityEngine;

public class PP_Blit : MonoBehaviour
{
    [SerializeField]
    private Material postprocessMaterial;

    private Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();
        // The bitwise OR keeps any depth modes already requested.
        cam.depthTextureMode = cam.depthTextureMode | DepthTextureMode.Depth;
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, postprocessMaterial);
    }
}
