/*
 * Applies a full-screen rain effect. Each frame it eases its own blend toward the rain camera's
 * flag and, every animationSpeed seconds, advances to the next rain texture. At render time it
 * passes the inverse view-projection and camera-to-world matrices and the blend to the material,
 * then blits the image through it. Start enables the depth and depth-normals textures.
 */
using UnityEngine;

public class RainWorldPostProcess : MonoBehaviour
{
    public Material postProcessMaterial;

    public float animationSpeed = 0.02f;

    private float frameCooldown;

    private int currentFrame;

    public Texture2D[] frames;

    private float rainLerp;

    void Start ()
    {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        
        GetComponent<Camera>().depthTextureMode |= DepthTextureMode.DepthNormals;
    }

    void Update ()
    {
        rainLerp = Mathf.Lerp(rainLerp, RainCamera.main.RainActive() ? 1f : 0f, 3f * Time.deltaTime);

        if(frameCooldown > 0)
        {
            frameCooldown -= Time.deltaTime;

            return;
        }

        frameCooldown = animationSpeed;

        // The increment comes before first use, so the first texture set is index 1, or index 0
        // when there is only one frame.
        currentFrame++;

        if(currentFrame > frames.Length - 1)
        {
            currentFrame = 0;
        }

        postProcessMaterial.SetTexture("_RainTex", frames[currentFrame]);
    }

    void OnRenderImage (RenderTexture src, RenderTexture dest)
    {
        Camera cam = GetComponent<Camera>();

        Matrix4x4 m = (cam.projectionMatrix * cam.worldToCameraMatrix).inverse;

        postProcessMaterial.SetMatrix("_ViewProjectInverse", m);

        Matrix4x4 cameraToWorldMat = GetComponent<Camera>().cameraToWorldMatrix;

        postProcessMaterial.SetMatrix("_viewToWorld", cameraToWorldMat);

        postProcessMaterial.SetFloat("_RainBlend", rainLerp);

        Graphics.Blit(src, dest, postProcessMaterial);
    }
}
