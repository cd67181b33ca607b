/*
 * Gives a low-resolution look by rendering each frame through a buffer w pixels wide with point
 * filtering. The buffer's height matches the main camera's aspect ratio.
 */
using UnityEngine;

// http://forum.unity3d.com/threads/152791-Low-Res-Render
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/PixelBoy")]
public class PixelBoy : MonoBehaviour
{
    public int w = 720;
    private int h;

    private void Update()
    {
        float ratio = (float)Camera.main.pixelHeight / (float)Camera.main.pixelWidth;
        // For a 1920x1080 camera the ratio is 0.5625, which gives h = 405 when w is 720.
        h = Mathf.RoundToInt(w * ratio);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        source.filterMode = FilterMode.Point;
        // The temporary buffer is released right after the upscale blit, so none carry over
        // between frames.
        RenderTexture buffer = RenderTexture.GetTemporary(w, h, -1);
        buffer.filterMode = FilterMode.Point;
        Graphics.Blit(source, buffer);
        Graphics.Blit(buffer, destination);
        RenderTexture.ReleaseTemporary(buffer);
    }
}
