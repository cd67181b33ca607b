/*
 * Camera image effect that passes the game's gamma setting to a shader as _Brightness and redraws
 * the whole frame through it, in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Brightness : MonoBehaviour
{
    public Shader shaderDerp;
    private Material m_Material;

    void Start()
    {
        // Disable if we don't support image effects
        if (!shaderDerp || !shaderDerp.isSupported)
            enabled = false;
    }

    /// <summary>
    /// Created on first use with HideAndDontSave, so it is neither shown nor saved with the scene;
    /// OnDisable destroys it and the next access makes a fresh one.
    /// </summary>
    Material material
    {
        get
        {
            if (m_Material == null)
            {
                m_Material = new Material(shaderDerp);
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Brightness", GameSettings.main.GetGamma());
        Graphics.Blit(source, destination, material);
    }
}
