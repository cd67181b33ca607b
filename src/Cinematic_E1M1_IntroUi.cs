/*
 * Drives the level intro when enabled. OnEnable destroys any object named "__GAME_INTRO_MUSIC",
 * hides and locks the cursor, and starts coroutines that reveal four text objects at 0.1, 2, 4.5
 * and 7 seconds. After 10 seconds DelayedStart deactivates disableOnPlay and begins liftCinematic,
 * then hides removePanel one tenth of a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cinematic_E1M1_IntroUi : MonoBehaviour
{
    public GameObject removePanel;
    public GameObject textDisplay1;
    public GameObject textDisplay2;
    public GameObject textDisplay3;
    public GameObject textDisplay4;

    public GameObject[] disableOnPlay;
    public CinematicCamera liftCinematic;
    
    void OnEnable()
    {
        GameObject findAmbienceObject = GameObject.Find("__GAME_INTRO_MUSIC");
        if (findAmbienceObject != null)
        {
            Destroy(findAmbienceObject);
        }
        
        StartCoroutine(DelayedStart());
        StartCoroutine(TextActivate(0.1f, textDisplay1, false));
        StartCoroutine(TextActivate(2f, textDisplay2, false));
        StartCoroutine(TextActivate(4.5f, textDisplay3, true));
        StartCoroutine(TextActivate(7f, textDisplay4, false));
        
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Only the 4.5 s call sets disableFirstHalf, so the third text replaces the first two, while
    /// the fourth text appears alongside the third.
    /// </summary>
    IEnumerator TextActivate(float waitTime, GameObject obj, bool disableFirstHalf)
    {
        yield return new WaitForSeconds(waitTime);

        if (disableFirstHalf)
        {
            textDisplay1.SetActive(false);
            textDisplay2.SetActive(false);
        }
        
        obj.SetActive(true);
    }
    
    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(10f);

        foreach (GameObject go in disableOnPlay)
        {
            go.SetActive(false);
        }

        liftCinematic.BeginCinematic();

        // removePanel stays visible for 0.1 s after liftCinematic begins.
        yield return new WaitForSeconds(0.1f);

        removePanel.SetActive(false);
    }
}
