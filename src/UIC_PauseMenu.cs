#pragma warning disable
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIC_PauseMenu : UIC_Window
{
    public UIC_Window settings;
    public GameObject uiSettings;

    public UIC_Window restartPrompt;
    public UIC_Window exitPrompt;

    public UIC_Window restartLoading;

    private void OnEnable()
    {
    }

    private void Start()
    {
    }

    public void ResumeGame()
    {
        PlayerController.main.Unpause();
    }

    public void GotoSettings()
    {
        settings.ActivateMenu();
        DeactivateMenu_KeepOverlay();
    }

    public void RestartPrompt()
    {
        restartPrompt.ActivateMenu();
    }

    public void ExitPrompt()
    {
        exitPrompt.ActivateMenu();
    }

    public void GotoMainMenu()
    {
        if (JukeboxChunk.lastChunk != null)
            JukeboxChunk.lastChunk.EndChunk();

        Time.timeScale = 1;
        ResumeGame();

        LoadingScreenManager.main.LoadScene(1, "null", "Main Menu", false);
    }

    public void LoadCheckpoint()
    {
        StartCoroutine(TimedRestart());
    }

    public void ConfirmReload()
    {
        CheckpointController.main.ClearCheckpoints();
        MusicController.main.EndSectionNoAmbience();

        restartPrompt.DeactivateMenu();
        StartCoroutine(TimedRestart());
    }

    IEnumerator TimedRestart()
    {
        if (JukeboxChunk.lastChunk != null)
            JukeboxChunk.lastChunk.EndChunk();

        Time.timeScale = PlayerController.main.timescaleOverride;

        yield return null;

        CheckpointController.main.LoadLastCheckpoint();

        PlayerController.main.Unpause();
    }

    public void ExitGame()
    {
#if UNITY_EDITOR
        UnityEditor.EditorApplication.isPlaying = false;
#else
            Application.Quit();
#endif
    }
}
