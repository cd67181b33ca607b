/*
 * Startup screen: after a one-second wait it looks for the checkpoint save in the persistent data
 * folder. If the save exists, it swaps the loading object for a start button; if not, it loads
 * scene 1 straight away. Pressing the button fades the music out over about a second and then
 * loads scene 1. The music object survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class PregameLoading : MonoBehaviour
{
    public GameObject loadingActor;
    public GameObject startButton;
    public GameObject musicActor;

    /// <summary>
    /// The leading slash matters because this is joined to Application.persistentDataPath by plain
    /// string concatenation.
    /// </summary>
    string saveName = "/gamesave_checkpoint.dat";

    private void Start()
    {
        StartCoroutine(LoadGame());
        DontDestroyOnLoad(musicActor.gameObject);
    }

    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(1);

        if(File.Exists(Application.persistentDataPath + this.saveName))
        {
            loadingActor.SetActive(false);
            startButton.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
    }

    #region public

    public void StartGameButton()
    {
        StartCoroutine(StartGameTimed());
    }

    IEnumerator StartGameTimed()
    {
        loadingActor.SetActive(true);
        startButton.SetActive(false);

        float t = 1;
        // t runs from 1 down to 0 by elapsed time, so the fade lasts about one second at any frame
        // rate.
        while(t > 0)
        {
            t -= Time.deltaTime;
            musicActor.GetComponent<AudioSource>().volume = t;
            yield return null;
        }

        yield return null;

        SceneManager.LoadScene(1);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    #endregion
}
