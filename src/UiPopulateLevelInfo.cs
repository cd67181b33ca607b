/*
 * Rewrites a Text every frame with the level name, the difficulty, and the tapes and chips found
 * out of 3, but only once a LevelInstance exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiPopulateLevelInfo : MonoBehaviour
{
    public Text tex;
    private void Update() {
        if (!LevelInstance.main) { return; }


        string levelName = LevelData.GetLevelNiceNameFromIndex(SceneManager.GetActiveScene().buildIndex);
        // GameSkill.currentSkill is used directly as an index into skillName.
        string difficultyName = "Difficulty: " + GameSkill.skillName[GameSkill.currentSkill];

        string tapesFound = "Cassette Tapes: " + LevelInstance.main.CollectableTapesFound().ToString() + "/3";
        string techCHipsFound = "Tech-Chips: " + LevelInstance.main.CollectableChipsFound().ToString() + "/3";
        string testEnemiesKilled = "Kills: " + LevelInstance.main.killedEnemies.ToString()  + "/" + LevelInstance.main.totalEnemies.ToString() + " (" + LevelInstance.main.GetKillPercentage().ToString() + "%)";

        tex.text = levelName + "\n\n" + difficultyName + "\n" + tapesFound + "\n" + techCHipsFound;

    }
}
