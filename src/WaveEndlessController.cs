/*
 * Keeps enemy spawners firing every half second while the level is active and alive enemies stay
 * within the cap, and counts whole seconds to fire timed events. When it is itself activated, it
 * stops spawning, waits until every enemy is dead, shows a victory message and ends the level
 * after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveEndlessController : TriggerAction
{

    float currentCooldown;
    float repeatSpawnTime = 0.5f;
    public int maxEnemies = 32;

    int currentTime;
    float currentTimeCooldown = 1;
    bool isActive = true;

    public AiSpawner[] spawners;

    [System.Serializable]
    public class TimedEvent
    {
        public TriggerAction[] triggerActions;
        public int timeToTrigger = 30;
    }
    public TimedEvent[] events;

    private void FixedUpdate()
    {
        if(isActive == false) { return; }
        if(CassetteController.main.levelIsActive == false) { return; }
        if (currentTimeCooldown > 0f)
        {
            currentTimeCooldown -= Time.deltaTime;
        }
        else
        {
            // currentTime only rises by one, so an event with timeToTrigger 30 fires once, on the
            // 30th second counted while active.
            currentTime += 1;
            currentTimeCooldown = 1;
            CheckEvents();
        }
        // Above the cap the spawn timer also pauses. The check uses greater-than, so spawning
        // continues at exactly maxEnemies.
        if (AiMaster.main.GetAliveAi() > maxEnemies) { return; }
        if (currentCooldown > 0f)
        {
            currentCooldown -= Time.deltaTime;
            return;
        }
        currentCooldown = repeatSpawnTime;
        Spawn();
    }

    void Spawn()
    {
        foreach (var spawn in spawners)
        {
            spawn.Activate();
        }
    }

    void CheckEvents()
    {
        foreach (var ev in events)
        {
            if(ev.timeToTrigger == currentTime)
            {
                foreach (var a in ev.triggerActions)
                {
                    a.Activate();
                }
            }
        }
    }

    public Sprite victorySprite;
    public AudioClip victorySound;

    public override void Activate()
    {
        base.Activate();
        isActive = false;
        StartCoroutine(WaitForAllAiDead());
    }

    IEnumerator WaitForAllAiDead()
    {
        // Polls once a second until no AI remain.
        while (AiMaster.main.GetAliveAi() > 0)
        {
            yield return new WaitForSeconds(1);
        }

        UiController.main.ShowSpecialPickup("you survived!", victorySprite, victorySound);

        yield return new WaitForSeconds(5);

        CassetteController.main.EndLevel();
    }
}
