/*
 * Plays a timed sequence. Each frame Update adds elapsed time, shows it in the debug text and
 * fires every CinematicEvent whose triggerTime has passed by switching its listed objects on or
 * off. After 20 s it reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TrailerEyeCrush : MonoBehaviour
{
    [System.Serializable]
    public class CinematicEvent
    {
        /// <summary>
        /// A latch that stops the event from firing twice. The scene reload creates fresh copies.
        /// </summary>
        public bool eventTriggered = false;
        public GameObject[] setObjectsActive;
        public GameObject[] setObjectsInactive;
        public float triggerTime = 5f;
    }
    public CinematicEvent[] checkEvents = new CinematicEvent[0];

    private float gameTime;

    public Text textDebug;

    bool reloadLevelCalled;

    void CheckEvents(float cineTime)
    {
        foreach (CinematicEvent ce in checkEvents)
        {
            // The comparison is strict, so an event at 5 fires on the first frame where the
            // accumulated time is above 5. Events are checked in array order within a frame.
            if (!ce.eventTriggered && cineTime > ce.triggerTime)
            {
                ce.eventTriggered = true;
                foreach (GameObject go in ce.setObjectsActive)
                {
                    go.SetActive(true);
                }
                foreach(GameObject go in ce.setObjectsInactive)
                {
                    go.SetActive(false);
                }
            }
        }
    }

    void Update()
    {
        gameTime += Time.deltaTime;
        textDebug.text = gameTime.ToString();
        CheckEvents(gameTime);
        if (gameTime > 20f && !reloadLevelCalled)
        {
            // The flag prevents repeated LoadScene calls in the frames before the reload takes
            // effect.
            reloadLevelCalled = true;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}
