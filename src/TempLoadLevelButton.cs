/*
 * A button handler that asks the loading screen manager to load scene 2 with its name and display
 * title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempLoadLevelButton : MonoBehaviour
{
    public void LoadOpenSeason()
    {
        LoadingScreenManager.main.LoadScene(2, "openseason", "Open Season", true);
    }
}
