/*
 * Settings hub that switches to one of several category windows while keeping the shared overlay
 * visible, and returns to the screen that fits its setup.
 */
#pragma warning disable
using UnityEngine;

public class UIC_SettingsMenu : UIC_Window
{
    public UIC_Window graphics;
    public UIC_Window video;
    public UIC_Window gameplay;
    public UIC_Window audioMenu;
    public UIC_Window controls;
    public UIC_Window hud;

    public UIC_Window activateOnExit;
    public GameObject revertMenu;

    public UIC_SkillScreen useSkillScreen;

    public void GotoGraphics()
    {
        graphics.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void GotoVideo()
    {
        video.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void GotoGameplay()
    {
        gameplay.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void GotoAudio()
    {
        audioMenu.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void GotoControls()
    {
        controls.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void GotoHud()
    {
        hud.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    /// <summary>
    /// When revertMenu is set, this goes back to the main menu and shows revertMenu. Otherwise it
    /// reopens the skill screen and the activateOnExit window, each only if assigned, then closes
    /// this window.
    /// </summary>
    public void ReturnToMain()
    {
        if (revertMenu)
        {
            if (MainMenu.main)
            {
                MainMenu.main.GotoMain();
            }

            revertMenu.SetActive(true);
            DeactivateMenu();
        }
        else
        {
            if (useSkillScreen)
                useSkillScreen.ActivateMenu();
            if (activateOnExit)
                activateOnExit.ActivateMenu();
            DeactivateMenu();
        }
    }

    /// <summary>
    /// Resets tapes 0 to 4 by writing 0 to the keys TapeCollected_0 through TapeCollected_4.
    /// </summary>
    public void ClearAllTapeCollections()
    {
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt("TapeCollected_" + i, 0);
        }
        PlayerPrefs.Save();
    }
}
