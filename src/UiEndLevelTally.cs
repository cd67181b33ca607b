/*
 * Runs the end-of-level screen. On enable it marks the level complete and starts a timed reveal.
 * For a normal level it also updates this profile's records: par time when beaten or unset (-1),
 * kill percentage when higher, and top skill when higher. The cassette variant skips the records
 * and shows only the header, time and one button. Both exit paths end the jukebox chunk, hide the
 * tally, wait a frame and hand off to LoadingScreenManager. When a PAX controller exists, the menu
 * exit instead loads scene 19 directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiEndLevelTally : MonoBehaviour
{
    public GameObject header;
    public GameObject badgeTapes;
    public GameObject badgeChips;
    public GameObject badgeKills;

    public Text textTapes;
    public Text textChips;
    public Text textKills;
    public Text textTime;

    public GameObject[] endButtons;

    public AudioClip soundHeaderAppear;
    public AudioClip soundBadgeAppear;
    public AudioClip soundBadgeAppearMax;


    /// <summary>
    /// OnEnable runs on every activation, so re-enabling the tally compares and writes the records
    /// again.
    /// </summary>
    public void OnEnable()
    {
        // If this level ends on a cassette, perform a shorter tally instead
        if (CassetteController.main != null)
        {
            // A level that ends on a cassette never reaches the record updates below.
            StartCoroutine(TimedSequenceCassette());
            LevelInstance.main.levelIsComplete = true;
        }
        else
        {
            StartCoroutine(TimedSequence());

            LevelInstance.main.levelIsComplete = true;

            //find the level index in the episode
            int thisLevelIndex = LevelData.GetLevelIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);
            // Episode and level index both come from the active scene's build index and key all
            // three record lookups.
            int thisEpisodeIndex = LevelData.GetEpisodeIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);

            //check New Par Time
            if (LevelInstance.main.GetLevelTimeInSeconds() < UserPersistentData.upd.Collectable_GetPartime(thisEpisodeIndex, thisLevelIndex) || UserPersistentData.upd.Collectable_GetPartime(thisEpisodeIndex, thisLevelIndex) == -1)
            {
                //set par time
                UserPersistentData.upd.Collectables_SetPartime(LevelInstance.main.GetLevelTimeInSeconds(), thisEpisodeIndex, thisLevelIndex);
            }

            //check New Kill Percentage
            if (LevelInstance.main.GetKillPercentage() > UserPersistentData.upd.Collectable_GetKills(thisEpisodeIndex, thisLevelIndex))
            {
                //set kill percentage
                UserPersistentData.upd.Collectable_SetKillPercentage(
                    LevelInstance.main.GetKillPercentage(),
                    thisEpisodeIndex,
                    thisLevelIndex);
            }

            // Skill is compared as an int, so finishing on skill 2 over a stored 1 stores 2.
            if ((int)GameSkill.currentSkill > UserPersistentData.upd.Collectable_GetTopSkill(thisEpisodeIndex, thisLevelIndex))
            {
                UserPersistentData.upd.Collectable_SetTopSkill(
                    (int)GameSkill.currentSkill,
                    thisEpisodeIndex,
                    thisLevelIndex
                    );
            }


        }
    }

    /// <summary>
    /// Frees the cursor, then reveals items at 0.5 s steps with a sound each. The buttons appear
    /// after a final 2 s, about 4 s in total.
    /// </summary>
    IEnumerator TimedSequence()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        UiController.main.audioSource.PlayOneShot(soundHeaderAppear);
        header.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        // The denominator is fixed at 3 for both tapes and chips.
        textTapes.text = LevelInstance.main.CollectableTapesFound().ToString() + "/3";
        badgeTapes.SetActive(true);
        UiController.main.audioSource.PlayOneShot(soundBadgeAppear);
        yield return new WaitForSeconds(0.5f);


        textChips.text = LevelInstance.main.CollectableChipsFound().ToString() + "/3";
        badgeChips.SetActive(true);
        UiController.main.audioSource.PlayOneShot(soundBadgeAppear);
        yield return new WaitForSeconds(0.5f);


        textKills.text = LevelInstance.main.GetKillPercentage().ToString() + "%";
        badgeKills.SetActive(true);
        UiController.main.audioSource.PlayOneShot(soundBadgeAppear);
        yield return new WaitForSeconds(0.5f);

        textTime.text = "TIME: " + LevelInstance.main.GetLevelTime();
        textTime.gameObject.SetActive(true);

        yield return new WaitForSeconds(2);

        foreach (GameObject button in endButtons)
            button.SetActive(true);
    }

    IEnumerator TimedSequenceCassette()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        UiController.main.audioSource.PlayOneShot(soundHeaderAppear);
        header.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        textTime.text = "TIME: " + LevelInstance.main.GetLevelTime();
        textTime.gameObject.SetActive(true);

        yield return new WaitForSeconds(2);

        // Only the second end button is shown, so endButtons needs at least two entries.
        endButtons[1].SetActive(true);
    }

    public void ProceedToNextLevel()
    {
        StartCoroutine(NextLevel());
    }

    /// <summary>
    /// Ends any playing jukebox chunk, clears checkpoints, hides the tally and waits a frame before
    /// choosing the next scene.
    /// </summary>
    IEnumerator NextLevel()
    {
        if (JukeboxChunk.lastChunk != null)
            JukeboxChunk.lastChunk.EndChunk();

        // Clear checkpoints
        CheckpointController.main.ClearCheckpoints();

        header.SetActive(false);
        badgeChips.SetActive(false);
        badgeKills.SetActive(false);
        badgeTapes.SetActive(false);
        textTime.gameObject.SetActive(false);
        foreach (GameObject button in endButtons)
            button.SetActive(false);
        yield return null;

        // The name "endEarlyAccess" routes to build index 19 with the "end message" label instead
        // of a level lookup.
        if (LevelInstance.main.nextLevel == "endEarlyAccess")
            LoadingScreenManager.main.LoadScene(19, "null", "end message", true);
        else
        {
            int lev = LevelData.GetLevelNumber(LevelInstance.main.nextLevel);
            yield return null;
            // A lookup result of -1 means the name wasn't found, and then nothing is loaded.
            if (lev != -1)
                LoadingScreenManager.main.LoadScene(lev, LevelData.GetLevelNameFromIndex(lev), LevelData.GetLevelNiceNameFromIndex(lev), true);
        }
    }

    public void ProceedToMainMenu()
    {
        if (PaxController.main)
            PaxController.main.ResetCountdown();

        // With a PAX controller, the chunk ends and scene 19 loads at once without the loading
        // screen. Otherwise the coroutine takes the normal route.
        if (PaxController.main)
        {
            if (JukeboxChunk.lastChunk)
                JukeboxChunk.lastChunk.EndChunk();

            PaxController.main.ResetCountdown();

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

            SceneManager.LoadScene(19);
        }
        else
        {
            StartCoroutine(GotoMainMenu());

        }
    }

    /// <summary>
    /// Same teardown as NextLevel, then loads build index 1 labelled "Main Menu".
    /// </summary>
    IEnumerator GotoMainMenu()
    {
        if (JukeboxChunk.lastChunk != null)
            JukeboxChunk.lastChunk.EndChunk();

        header.SetActive(false);
        badgeChips.SetActive(false);
        badgeKills.SetActive(false);
        badgeTapes.SetActive(false);
        textTime.gameObject.SetActive(false);
        foreach (GameObject button in endButtons)
            button.SetActive(false);
        yield return null;

        LoadingScreenManager.main.LoadScene(1, "null", "Main Menu", true);
    }

}
