/*
 * A session timer that persists across scene loads and is reached through the static main. Once
 * StartCountdown has been called, FixedUpdate removes one from countdown for each second that
 * passes. CheckCountdown switches on warning objects at 300, 180, 60 and 0. Holding RightShift and
 * U while pressing T pauses or resumes the timer. ResetCountdown returns it to 600, hides the
 * warnings and clears all saves.
 */
using UnityEngine;

public class PaxController : MonoBehaviour
{
    public static PaxController main;

    public int countdown = 600;

    public GameObject warning5min;
    public GameObject warning3min;
    public GameObject warning1min;
    public GameObject overtime;

    public UnityEngine.UI.Text debugDisplayClock;

    bool canCountdown;

    bool overrideTime;

    private void Awake()
    {
        // Whichever instance wakes last becomes main.
        main = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void ResetCountdown()
    {
        StopCountdown();
        // 600 ticks of one second each, which is ten minutes.
        countdown = 600;

        overtime.SetActive(false);
        warning1min.SetActive(false);
        warning5min.SetActive(false);
        warning3min.SetActive(false);

        UserPersistentData.upd.ClearAllSaves();
    }

    public void StartCountdown()
    {
        canCountdown = true;
    }

    public void StopCountdown()
    {
        canCountdown = false;
    }

    private void Update()
    {
        if(Input.GetKey(KeyCode.RightShift) && Input.GetKey(KeyCode.U) && Input.GetKeyDown(KeyCode.T))
        {
            overrideTime = !overrideTime;
        }
    }

    float cd = 1;

    private void FixedUpdate()
    {
        if (canCountdown && !overrideTime)
        {
            cd -= Time.deltaTime;
            if(cd < 0)
            {
                // The display shows the value from before this tick's decrement.
                if (debugDisplayClock)
                {
                    debugDisplayClock.text = countdown.ToString();
                }
                countdown--;
                CheckCountdown();
                // The counter is reset to 1 instead of having 1 added, so any overshoot is dropped
                // and each tick lasts at least one second.
                cd = 1;
            }
        }
    }

    private void CheckCountdown()
    {
        // Exact matches fire once per value. Warnings stay on until ResetCountdown. Countdown
        // keeps falling below zero, and CountdownExpired stays true.
        if(countdown == 300)
        {
            warning5min.SetActive(true);
        }
        else if (countdown == 180)
        {
            warning3min.SetActive(true);
        }
        else if (countdown == 60)
        {
            warning1min.SetActive(true);
        }
        else if (countdown == 0)
        {
            overtime.SetActive(true);
        }
    }

    public bool CountdownExpired()
    {
        return countdown <= 0;
    }
}
