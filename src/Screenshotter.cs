using UnityEngine;
using System.IO;

public class Screenshotter : MonoBehaviour
{
    public RenderTexture renderTexture; // Optional, set a custom resolution

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            TakeScreenshot();
        }
    }

    public void TakeScreenshot()
    {
        // Set the render texture
        Camera.main.targetTexture = renderTexture;
        Camera.main.Render();

        // Save the current render texture
        RenderTexture prevRenderTexture = RenderTexture.active;

        // Create a Texture2D and read pixels
        RenderTexture.active = renderTexture;
        int width = renderTexture != null ? renderTexture.width : Screen.width;
        int height = renderTexture != null ? renderTexture.height : Screen.height;
        Texture2D screenshot = new Texture2D(width, height);
        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenshot.Apply();

        // Save the screenshot as a PNG
        File.WriteAllBytes("screenshot.png", screenshot.EncodeToPNG());
        Destroy(screenshot);

        // Unset render texture and restore previous one
        Camera.main.targetTexture = null;
        RenderTexture.active = prevRenderTexture;

        Debug.Log("Screenshot saved.");
    }
}
