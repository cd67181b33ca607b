/*
 * Plays an intro video and then loads scene index 1. The scene loads either when the video ends or
 * when any key is pressed after the first second. The key path unsubscribes the end callback
 * first, so the video ending can't load the scene a second time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using UnityEngine.Rendering;

public class InitGame : MonoBehaviour
{

    public VideoPlayer    video;
    // Start is called before the first frame update
    void Start()
    {
        video.loopPointReached += EndReached;
        video.Play();
    }

    void EndReached(VideoPlayer vp)
    {
        LoadMenu();
    }

    private void Update()
    {
        if(Input.anyKeyDown && Time.timeSinceLevelLoad > 1f)
        {

            video.loopPointReached -= EndReached;
            LoadMenu();
        }
    }

    void LoadMenu()
    {
        Debug.Log("Loading main scene");
        SceneManager.LoadScene(1);

    }
}
