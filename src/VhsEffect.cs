/*
 * Blits each rendered image through material as a full-screen effect, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VhsEffect : MonoBehaviour
{
    public Material material;
    void OnRenderImage (RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
