/*
 * Counts down whole seconds while the level is active and ends the level as a failure through
 * CassetteController when time runs out. Each physics step subtracts frame time from a one-second
 * cooldown; when the cooldown drops below zero, the counter ticks down and the UI refreshes. Where
 * a wall object exists, it trails the player by a distance tied to the remaining time, so it
 * closes in as the clock runs out.
 */
using UnityEngine;

public class CassetteCountdown : MonoBehaviour
{
    public static CassetteCountdown main;

    public int currentTime = 20;
    private float cooldown = 1;
    public string countdownDescription = "countdown";
    public bool timeIsHardMode;
    public bool killOnCountdownEnd = true;
    public bool killsAddTime = true;

    public GameObject wallOfDeath;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        UiController.main.CountdownSetTitle("");
        UiController.main.SetCountdown(0);
    }

    void FixedUpdate()
    {
        if(CassetteController.main && !CassetteController.main.levelIsActive)
        {
            if(wallOfDeath)
                wallOfDeath.SetActive(false);
            UiController.main.CountdownSetTitle("");
            UiController.main.SetCountdown(0);
        }
        else
        {
            // make sure this actually exists because some levels don't have it
            if(wallOfDeath)
                UpdateWallOfDeath();

            UiController.main.CountdownSetTitle(countdownDescription);
            
            cooldown -= Time.deltaTime;
            if(cooldown < 0)
            {
                cooldown = 1;
                currentTime--;
                UiController.main.SetCountdown(currentTime);
            }
            // Failure fires only once currentTime goes below zero, one full tick after the display
            // reads 0. EndOnFailure clears levelIsActive, so on the next step the inactive branch
            // takes over.
            if(currentTime < 0 && killOnCountdownEnd && CassetteController.main)
            {
                CassetteController.main.EndOnFailure();
            }
        }
    }

    public void AddTime(int t)
    {
        if(!killsAddTime)
            return;
        
        // Hard mode shrinks the known rewards: 1 becomes 0, 5 becomes 2 and 15 becomes 10. Any
        // other value passes through unchanged.
        if(timeIsHardMode)
        {
            if(t == 1)
                t = 0;
            if(t == 5)
                t = 2;
            if(t == 15)
                t = 10;
        }
        
        currentTime += t;
        UiController.main.SetCountdown(currentTime);
        UiController.main.CountdownAddTime(t);
    }

    public void UpdateWallOfDeath()
    {
        // The wall sits 7 units along -Z per remaining second. For example, 3 seconds plus 0.5 of
        // cooldown puts it 24.5 units behind the player.
        wallOfDeath.transform.position = PlayerController.main.transform.position - new Vector3(0,0,(currentTime+cooldown)*7);
    }
}
