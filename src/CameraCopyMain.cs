/*
 * Renders a second camera, which copies the player's main camera field of view, rotation and
 * position plus offset every frame, into a screen-sized texture shared by the given materials.
 */
using UnityEngine;

public class CameraCopyMain : MonoBehaviour
{
    Camera cam;
    public Material[] renderToTexture;
    public Vector3 offset;
    RenderTexture createdTexture;
    void Awake()
    {
        cam = GetComponent<Camera>();
    }
    void Start()
    {
        Camera cam = GetComponent<Camera>();

        if (cam.targetTexture != null)
        {
            cam.targetTexture.Release();
        }

        // Sized to the screen at start with a 24-bit depth buffer; any earlier target is released
        // first.
        createdTexture = new RenderTexture(Screen.width, Screen.height, 24);
        cam.targetTexture = createdTexture;

        foreach (Material m in renderToTexture)
        {
            m.mainTexture = cam.targetTexture;
        }
    }

    void OnDestroy()
    {
        if (createdTexture != null)
        {
            if (cam != null && cam.targetTexture == createdTexture)
            {
                cam.targetTexture = null;
            }
            createdTexture.Release();
            Destroy(createdTexture);
            createdTexture = null;
        }
    }

    void Update()
    {
        cam.fieldOfView = PlayerController.main.mainCamera.fieldOfView;
        transform.position = PlayerController.main.mainCamera.transform.position + offset;
        transform.rotation = PlayerController.main.mainCamera.transform.rotation;
    }
}
