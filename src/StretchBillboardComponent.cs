/*
 * Scrolls a billboard's texture in ten steps of 0.1 on a fixed timer. When the object has more
 * than one material, it also gives the first material an attached texture and a scroll speed at
 * start.
 */
using UnityEngine;

public class StretchBillboardComponent : Destructable
{
    private MeshRenderer mrend;

    private float frameTic = 0.02f;

    public float scrollSpeed = 0.1f;

    private int frame = 0;

    public Texture2D attachedTexture;

    public override void SetDestroyed()
    {

    }

    public override void PostAwake()
    {
        mrend = GetComponent<MeshRenderer>();
    }

    private void Start()
    {
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null || meshRenderer.materials.Length == 1) return;
        meshRenderer.material.SetTexture("_MainTex", attachedTexture);
        meshRenderer.material.SetFloat("_ScrollSpeed", scrollSpeed);
    }

    private void FixedUpdate()
    {
        frameTic -= Time.deltaTime;
        if (frameTic > 0)
        {
            return;
        }

        // The first step happens after 0.02 s, and every later step 0.055 s after the previous
        // one.
        frameTic = 0.055f;

        frame++;

        if (frame > 9)
        {
            frame = 0;
        }

        // Written to sharedMaterial, so every renderer that uses this material scrolls together.
        // For example, frame 3 gives an offset of -0.3.
        mrend.sharedMaterial.SetFloat("_UvOffsetA", -(float)frame / 10);
    }
}
