/*
 * Holds slider references for the options screen, grouped by header, and forwards its actions to
 * singletons. Load and revert go to GameSettings, apply also goes to GameSettings, and close goes
 * to UiController. No slider is read or written in this class.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptions : MonoBehaviour
{
    #region Sliders

    [Header("Gameplay - Crosshair")]
    public Slider gameplay_crosshairIndex;
    public Slider gameplay_crosshairR;
    public Slider gameplay_crosshairG;
    public Slider gameplay_crosshairB;

    [Header("Gameplay - Camera Sensitivity")]
    public Slider gameplay_mouseSensX;
    public Slider gameplay_mouseSensY;
    public Slider gameplay_cameraSway;
    public Slider gameplay_godMode;

    [Header("Video")]
    public Slider video_ambientOcclusion;
    public Slider video_bloom;
    public Slider video_shadows;
    public Slider video_textureQuality;
    public Slider video_fov;
    public Slider video_fovw;

    [Header("Accessibility")]
    public Slider a_blockiness;
    public Slider a_ca;
    public Slider a_vinette;
    public Slider a_textureStyle;
    public Slider a_visualStyle;

    [Header("Audio")]
    public Slider audio_master;
    public Slider audio_sfx;
    public Slider audio_music;
    public Slider audio_gore;

    #endregion



    /// <summary>
    /// SceneManager.LoadScene finishes on the next frame, so the time scale set after it still
    /// applies to the menu scene.
    /// </summary>
    public void ExitToMainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Settings are reloaded on start; RevertAll reuses the same reload to throw away unapplied
    /// edits.
    /// </summary>
    private void Start()
    {
        SetFromSettings();
    }

    void SetFromSettings()
    {
        GameSettings.main.ReloadAllPrefs();
    }

    public void ApplySettings()
    {
        GameSettings.main.SettingHasApplied();
    }

    /// <summary>
    /// Resumes only when PlayerController.main exists, which is the case inside a level. From the
    /// title menu this does nothing.
    /// </summary>
    public void CloseOptions()
    {
        if (PlayerController.main != null)
            UiController.main.ResumeGame();
    }

    public void RevertAll()
    {
        SetFromSettings();
    }

}
