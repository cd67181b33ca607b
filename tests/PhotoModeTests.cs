/*
 * Drives the level at LevelData.e1_sceneid[0] into photo mode through the pause panel with
 * simulated keys and clicks, then checks each photo tool and the return to play. SlateButton finds
 * a UI button by its shown label, and Click invokes that button's onClick and steps one frame so
 * the handler's effects land before the next assertion. The steps must run in this order: photo
 * mode has to be open before its camera, pose, light and depth-of-field controls can be used, and
 * the final Escape is checked against the eye position saved before entering.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Photo mode, entered from the level's pause panel (Escape) through its "photo mode" submenu and left with Escape.
public class PhotoModeTests : GameTest
{
    static SlateUiButton SlateButton(string text)
    {
        // Returns the first match in FindObjectsOfType's order whose label text equals the string
        // exactly, skipping buttons with no label; if none matches it returns null, and Click then
        // throws, failing the test.
        foreach (SlateUiButton b in Object.FindObjectsOfType<SlateUiButton>())
            if (b.buttonText != null && b.buttonText.text == text) return b;
        return null;
    }

    static void Click(string text)
    {
        SlateButton(text).GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }

    [Fact]
    public void PhotoModeMovesTheFreeCameraChangesPoseLightsAndDofThenEscapeRestoresTheGame()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        PlayerController player = PlayerController.main;
        Vector3 eye = player.mainCamera.transform.position;
        Tap(KeyCode.Escape);
        Click("photo mode");
        Engine.Step();
        PhotomodeController photo = PhotomodeController.main;
        // Unity's overloaded equality makes a destroyed controller compare equal to null, and the
        // check after the final Escape relies on that.
        Assert.True(photo != null);
        Assert.True(player.photomodeHelper.activeSelf);
        Assert.False(player.weaponCamera.gameObject.activeSelf);

        // Holding space frees the camera; W flies it forward.
        Engine.SetKey(KeyCode.Space, true);
        Engine.SetKey(KeyCode.W, true);
        Engine.RunFrames(30);
        Engine.SetKey(KeyCode.W, false);
        Assert.False(player.pauseCanvas.enabled);
        // Thirty frames of W with space held must move the camera between 1.1 and 1.4 units along
        // z from the saved eye, with the pause canvas hidden meanwhile.
        Assert.InRange(player.mainCamera.transform.position.z - eye.z, 1.1f, 1.4f);
        Engine.SetKey(KeyCode.Space, false);
        Engine.Step();

        Click("pose 1");
        Click("lights");
        // Each click must move the pose and the light rig from index 0 to index 1, turning the old
        // one off.
        Assert.True(photo.johnnyPoses0[1].activeSelf);
        Assert.False(photo.johnnyPoses0[0].activeSelf);
        Assert.True(photo.lightRigs[1].activeSelf);
        Assert.False(photo.lightRigs[0].activeSelf);

        // The depth of field slider saves photomode_dof_aperture and sets the photo volume's aperture.
        SlateButton("depth of field").settingSlider.value = 15;
        DepthOfField dof;
        photo.vol.profile.TryGetSettings(out dof);
        Assert.Equal(15, PlayerPrefs.GetInt("photomode_dof_aperture"));
        Assert.Equal(0.5f, dof.aperture.value, 3);

        Tap(KeyCode.Escape);
        Assert.True(photo == null);
        Assert.False(player.photomodeHelper.activeSelf);
        Assert.True(player.weaponCamera.gameObject.activeSelf);
        // Leaving must put the camera back exactly at the saved eye with field of view 90, and the
        // pause panel's order back to 0.
        Assert.Equal(eye, player.mainCamera.transform.position);
        Assert.Equal(90f, player.mainCamera.fieldOfView);
        Assert.Equal(0, GameObject.Find("PausePanel").GetComponent<SlateUiPanel>().panelOrder);
    }
}
