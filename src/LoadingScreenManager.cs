/*
 * A persistent singleton that shows a loading overlay, waits three seconds, then loads a scene
 * asynchronously by build index. LoadScene stores the index, image name and display name, fades
 * the menu music, can clear the checkpoint save, and moves to the loading mixer snapshot.
 * LoadsceneRoutine picks a random tip, loads a background sprite by name from Resources, and once
 * the scene is done returns to the base snapshot and hides the overlay. Spinner turns the icon
 * while isLoading is true. ReloadLastScene reuses whatever the previous LoadScene call stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    public static LoadingScreenManager main;

    public GameObject loadingScene;

    public string[] tooltips;
    
    private int requestedScene = -1;
    private string requestedLoadingImageName;
    private string requestedLoadingSceneName;

    public UnityEngine.Audio.AudioMixerSnapshot mixerBase;
    public UnityEngine.Audio.AudioMixerSnapshot mixerLoading;

    public Image loadingScreenBackground;
    public Text niceName;
    public Text tooltip;

    public Transform animSpinner;

    float loadTime;
    
    [HideInInspector] public bool isLoading;

    void Awake()
    {
        // A newer instance replaces the old one by destroying the earlier object.
        if (main != null)
            Destroy(main.gameObject);

        main = this;

        DontDestroyOnLoad(gameObject);
    }

    public void ReloadLastScene()
    {
        isLoading = true;
        StartCoroutine(Spinner());
        StartCoroutine(LoadsceneRoutine());
    }

    public void LoadScene(int index, string loadingImageName, string sceneNiceName, bool nukeCheckpoint)
    {
        if(MainMenuController.main != null)
        {
            MainMenuController.main.FadeMusicOut();
        }

        // Passing the literal string "null" skips recording the last level name.
        if (loadingImageName != "null")
        {
            UserPersistentData.upd.upd_core.upd_lastLevelName = loadingImageName;
        }

        
        if (nukeCheckpoint)
        {
            UserPersistentData.upd.ClearCheckpointSave();
        }

        requestedScene = index;
        requestedLoadingImageName = loadingImageName;
        requestedLoadingSceneName = sceneNiceName;

        mixerLoading.TransitionTo(2.8f);

        isLoading = true;

        // Time scale is reset because the three-second wait runs on scaled deltaTime and would
        // never end while paused.
        Time.timeScale = 1;

        StartCoroutine(Spinner());
        StartCoroutine(LoadsceneRoutine());

    }



    IEnumerator LoadsceneRoutine()
    {
        loadingScene.SetActive(true);

        int randomTip = Random.Range(0, tooltips.Length);

        // The shown number is one-based: with 5 tips it ranges from "Tip 1/5" to "Tip
        // 5/5".
        tooltip.text = "Tip " + (randomTip + 1).ToString() + "/" + tooltips.Length.ToString() + ": " + tooltips[randomTip];

        // The image name completes a Resources path; if no sprite is found there, the background
        // gets null.
        Sprite sprite = Resources.Load("Ui/LoadingScreen/T_LoadingScreen_" + requestedLoadingImageName, typeof(Sprite)) as Sprite;
        loadingScreenBackground.sprite = sprite;
        niceName.text = requestedLoadingSceneName;

        Time.timeScale = 1;

        loadTime = 0;

        while(loadTime < 3)
        {
            loadTime += Time.deltaTime;
            yield return null;
        }

        Time.timeScale = 1;

         var op = SceneManager.LoadSceneAsync(requestedScene);
        while (!op.isDone)
        {
            yield return null;
        }        
        
        mixerBase.TransitionTo(1.5f);


        loadingScene.SetActive(false);

        isLoading = false;
    }


    IEnumerator Spinner()
    {
        while(isLoading)
        {
            // Turns the icon by 2 degrees per frame, so its speed depends on frame rate.
            animSpinner.Rotate(0, 0, -2.0f);
            yield return null;
        }
    }
    
}
