/*
 * Pushes the chosen texture and scroll speed into the renderer's material once at start, then runs
 * a ten-frame counter that shifts the material's _UvOffsetA in tenths.
 */
using UnityEngine;

// Script to control a scrolling texture.

public class AdBot : MonoBehaviour
{
    public MeshRenderer mrend;
    int frame;
    float frameTic = 0.02f;
    public Texture2D attachedTexture;
    public float scrollSpeed = 0.1f;

    void Start()
    {
        if (mrend == null)
        {
            return;
        }
        mrend.material.SetTexture("_MainTex", attachedTexture);
        mrend.material.SetFloat("_ScrollSpeed", scrollSpeed);
    }

    void FixedUpdate()
    {
        frameTic -= Time.deltaTime;
        if (frameTic <= 0f)
        {
            // The first frame comes after 0.02 s and every later one after 0.055 s; offsets run 0,
            // -0.1 up to -0.9, then wrap back to 0.
            frameTic = 0.055f;
            frame++; if (frame > 9) { frame = 0; }
            if (mrend != null)
            {
                mrend.sharedMaterial.SetFloat("_UvOffsetA", -frame / 10f);
            }
        }
    }
}
