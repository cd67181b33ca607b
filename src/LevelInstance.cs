using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// LevelInstance: One in each level scene. Holds the running level's data and counts its time and kills.
/// </summary>
public class LevelInstance : MonoBehaviour
{
    public static LevelInstance main;

    [Header("Level")]
    public string nextLevel;
    public bool demoIsLastLevel;
    public bool noMonsters;
    public int zhenMultiplier = 1;

    [Header("Rain")]
    public bool levelHasRain;
    public Mesh customRainMesh;

    [Header("Keys")]
    public bool overrideKeyNames;
    public string overrideKeyNameRed;
    public string overrideKeyNameGreen;
    public string overrideKeyNameBlue;

    [Header("Sequences")]
    public TriggerSequencedActivator[] sequenceTriggers = new TriggerSequencedActivator[0];

    [HideInInspector]
    public AiSpecialTagTrigger[] aiSpecialTagTriggers = new AiSpecialTagTrigger[0];

    // Episode and level index of this scene in LevelData, as the collectables are saved under
    [HideInInspector]
    public int levelData_episode;
    [HideInInspector]
    public int levelData_level;

    [HideInInspector]
    public bool levelIsComplete;
    [HideInInspector]
    public int secondsPlayed;
    [HideInInspector]
    public int killedEnemies;
    [HideInInspector]
    public int totalEnemies;

    void Awake()
    {
        main = this;
    }

    void Start()
    {
        int buildIndex = SceneManager.GetActiveScene().buildIndex;
        levelData_episode = LevelData.GetEpisodeIndexFromBuildIndex(buildIndex);
        levelData_level = LevelData.GetLevelIndexFromBuildIndex(buildIndex);

        aiSpecialTagTriggers = FindObjectsOfType<AiSpecialTagTrigger>(true);

        // Every spawner in the level brings one enemy
        totalEnemies = FindObjectsOfType<AiSpawner>(true).Length;

        StartCoroutine(CountLevelTime());
    }

    /// <summary>
    /// CountLevelTime: Level timer in game time, so it stands still while paused; stops once the level is complete
    /// </summary>
    IEnumerator CountLevelTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (!levelIsComplete)
            {
                secondsPlayed++;
            }
        }
    }

    /// <summary>
    /// ActivateSequenceTrigger: Move the level's sequence at this index on to its next event
    /// </summary>
    public void ActivateSequenceTrigger(int index)
    {
        sequenceTriggers[index].Activate();
    }

    public int GetLevelTimeInSeconds()
    {
        return secondsPlayed;
    }

    public string GetLevelTime()
    {
        return GetLevelTimeAsString(secondsPlayed);
    }

    /// <summary>
    /// GetLevelTimeAsString: Seconds as minutes:seconds, for example 125 is "02:05"
    /// </summary>
    public static string GetLevelTimeAsString(int seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }

    public int GetKillPercentage()
    {
        if (totalEnemies <= 0)
        {
            return 0;
        }

        return Mathf.RoundToInt(((float)killedEnemies / (float)totalEnemies) * 100.0f);
    }

    public int CollectableTapesFound()
    {
        // A scene that is not in LevelData has no collectables
        if (levelData_episode < 0)
        {
            return 0;
        }

        int found = 0;
        for (int i = 0; i < 3; i++)
        {
            if (UserPersistentData.upd.Collectable_GetTapeCollected(i, levelData_episode, levelData_level))
            {
                found++;
            }
        }
        return found;
    }

    public int CollectableChipsFound()
    {
        if (levelData_episode < 0)
        {
            return 0;
        }

        int found = 0;
        for (int i = 0; i < 3; i++)
        {
            if (UserPersistentData.upd.Collectable_GetChipCollected(i, levelData_episode, levelData_level))
            {
                found++;
            }
        }
        return found;
    }
}
