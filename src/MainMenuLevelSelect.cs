/*
 * Fills the main menu's level list for the current episode and shows the stats, name and preview
 * image of the chosen level. Awake builds the buttons and selects level 0, and OnEnable rebuilds
 * the buttons when the panel is shown again. SetCurrentLevel reads saved collectable data,
 * rebuilds the buttons and brackets the chosen one, and ButtonClicked_StartLevel copies that
 * level's scene id and names into MainMenu.main before asking it to load. Every step indexes the
 * per-episode LevelData arrays with button indices, so those arrays must be at least as long as
 * levelSelectButtons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLevelSelect : MonoBehaviour
{
    public Image levelSelectPreviewImage;
    public Text levelSelectLevelNameDisplay;

    public Button[] levelSelectButtons;

    public Text statChipCount;
    public Text statTapeCount;
    public Text statKillCount;
    public Text statTimeCount;

    /// <summary>
    /// Set by SetCurrentLevel, and also by the episode 0 branch of PopulateLevelSelectButtons,
    /// which leaves it at the highest visible button index.
    /// </summary>
    private int currentlySelectedLevel;

    private void OnEnable()
    {
        PopulateLevelSelectButtons();
    }

    /// <summary>
    /// Rebuilds each button's label from scratch, which removes any brackets added by an earlier
    /// selection.
    /// </summary>
    public void PopulateLevelSelectButtons() {
        // Re-enables every button and its image first, so a level hidden during an earlier pass
        // can reappear once it becomes available.
        for (int i = 0; i < levelSelectButtons.Length; ++i) {
            levelSelectButtons[i].enabled = true;
            levelSelectButtons[i].GetComponent<Image>().enabled = true;
        }

        // An episode value outside 0 to 3 matches no case, so after the reset all buttons stay
        // enabled with their old labels.
        switch (MainMenu.main.currentEpisode) {
            case 0: {
                    for (int i = 0; i < levelSelectButtons.Length; ++i) {
                        //Does it have a name?
                        bool showAsYes = false;
                        // In episode 0 the first level is always open, and level i opens only when
                        // collectable 0 of level i - 1 has a count above zero.
                        if (i == 0)
                        {
                            showAsYes = true;
                        }
                        else {
                            showAsYes = (UserPersistentData.upd.Collectable_GetCollected(0, MainMenu.main.currentEpisode, i - 1) > 0);
                        }

                        // A hidden slot is disabled and loses its image, and its label is set to a
                        // single space.
                        if (string.IsNullOrEmpty(LevelData.e1_names[i]) || !showAsYes) {
                            levelSelectButtons[i].enabled = false;
                            levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = " ";
                            levelSelectButtons[i].GetComponent<Image>().enabled = false;
                            continue;
                        }
                        levelSelectButtons[i].GetComponent<Image>().enabled = true;

                        levelSelectButtons[i].gameObject.SetActive(true);
                        // Labels are numbered from 1, so index 2 with the nice name "docks" shows
                        // as "3. DOCKS".
                        string tex = (i+1).ToString() + ". ";

                        tex += LevelData.e1_nicenames[i].ToUpper();
                        levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = tex;
                        currentlySelectedLevel = i;
                    }
                }
                break;
            case 1: {
                    for (int i = 0; i < levelSelectButtons.Length; ++i)
                    {
                        // Episodes 1 to 3 have no unlock check and hide only slots with an empty
                        // level name; their images stay on because of the reset above.
                        if (string.IsNullOrEmpty(LevelData.e2_names[i])) {
                            levelSelectButtons[i].enabled = false;
                            levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = " ";
                            continue;
                        }
                        levelSelectButtons[i].gameObject.SetActive(true);
                        string tex = (i + 1).ToString() + ". ";
                        tex += LevelData.e2_nicenames[i].ToUpper();
                        levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = tex;
                    }
                }
                break;
            case 2: {
                    for (int i = 0; i < levelSelectButtons.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(LevelData.e3_names[i])) {
                            levelSelectButtons[i].enabled = false;
                            levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = " ";
                            continue;
                        }
                        levelSelectButtons[i].gameObject.SetActive(true);
                        string tex = (i + 1).ToString() + ". ";
                        tex += LevelData.e3_nicenames[i].ToUpper();
                        levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = tex;
                    }
                }
                break;
            case 3: {
                    for (int i = 0; i < levelSelectButtons.Length; ++i)
                    {
                        if (string.IsNullOrEmpty(LevelData.e4_names[i])) {
                            levelSelectButtons[i].enabled = false;
                            levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = " ";
                            continue;
                        }
                        levelSelectButtons[i].gameObject.SetActive(true);
                        string tex = (i + 1).ToString() + ". ";
                        tex += LevelData.e4_nicenames[i].ToUpper();
                        levelSelectButtons[i].transform.GetChild(0).GetComponent<Text>().text = tex;
                    }
                }
                break;
        }
    }

    public void SetCurrentLevel(int level) {
        // Each of the three chip slots adds 1 when collected, so chips 0 and 2 collected give
        // "2/3"; the tape count below works the same way.
        int chipcount = (UserPersistentData.upd.Collectable_GetChipCollected(0, MainMenu.main.currentEpisode, level) ? 1 : 0)
            + (UserPersistentData.upd.Collectable_GetChipCollected(1, MainMenu.main.currentEpisode, level) ? 1 : 0)
            + (UserPersistentData.upd.Collectable_GetChipCollected(2, MainMenu.main.currentEpisode, level) ? 1 : 0);
        statChipCount.text = chipcount.ToString() + "/3";

        int tapecount = (UserPersistentData.upd.Collectable_GetTapeCollected(0, MainMenu.main.currentEpisode, level) ? 1 : 0)
            + (UserPersistentData.upd.Collectable_GetTapeCollected(1, MainMenu.main.currentEpisode, level) ? 1 : 0)
            + (UserPersistentData.upd.Collectable_GetTapeCollected(2, MainMenu.main.currentEpisode, level) ? 1 : 0);

        statTapeCount.text = tapecount.ToString() + "/3";


        int collectablekills = UserPersistentData.upd.Collectable_GetKills(MainMenu.main.currentEpisode, level);
        // The saved kill value is shown as a percentage, so 85 displays as "85%".
        statKillCount.text = (collectablekills).ToString() + "%";
        int partime = UserPersistentData.upd.Collectable_GetPartime(MainMenu.main.currentEpisode, level);
        // A saved par time of -1 means the level has no recorded time.
        if (partime == -1)
        {
            statTimeCount.text = "uncomplete";
        }
        else {
            statTimeCount.text = LevelInstance.GetLevelTimeAsString(partime);
        }

        // Rebuilding before adding the brackets means only the new selection is bracketed, such as
        // "[ 3. DOCKS ]"; without it each call would wrap labels again.
        PopulateLevelSelectButtons();
        levelSelectButtons[level].transform.GetChild(0).GetComponent<Text>().text = "[ " + levelSelectButtons[level].transform.GetChild(0).GetComponent<Text>().text + " ]";

        currentlySelectedLevel = level;

        Debug.Log("Setting level to " + level.ToString());

        string niceName = "";
        // The null stub is the fallback sprite, used whenever no preview exists under the level's
        // internal name.
        Sprite img = (Sprite)Resources.Load("Ui/LevelPreview/T_LevelStub_Null", typeof(Sprite));
        switch (MainMenu.main.currentEpisode) {
            case 0:
                niceName = LevelData.e1_nicenames[level];
                // Resources.Load returns null when no asset is found at the path, so this check
                // keeps the fallback image for levels without a preview.
                if (Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e1_names[level]) != null) {
                    img = (Sprite)Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e1_names[level], typeof(Sprite));
                }
                break;
            case 1:
                niceName = LevelData.e2_nicenames[level];
                if (Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e2_names[level]) != null)
                {
                    img = (Sprite)Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e2_names[level], typeof(Sprite));
                }
                break;
            case 2:
                niceName = LevelData.e3_nicenames[level];
                if (Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e3_names[level]) != null)
                {
                    img = (Sprite)Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e3_names[level], typeof(Sprite));
                }
                break;
            case 3:
                niceName = LevelData.e4_nicenames[level];
                if (Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e4_names[level]) != null)
                {
                    img = (Sprite)Resources.Load("Ui/LevelPreview/T_LevelStub_" + LevelData.e4_names[level], typeof(Sprite));
                }
                break;
            
        }
        levelSelectPreviewImage.sprite = img;
        levelSelectLevelNameDisplay.text = niceName;
    }

    /// <summary>
    /// Uses the level last stored in currentlySelectedLevel; for an episode outside 0 to 3 the
    /// MainMenu fields keep their previous values before loading starts.
    /// </summary>
    public void ButtonClicked_StartLevel() {
        switch (MainMenu.main.currentEpisode) {
            case 0:
                MainMenu.main.currentLevel = LevelData.e1_sceneid[currentlySelectedLevel];
                MainMenu.main.loadingLevelName = LevelData.e1_nicenames[currentlySelectedLevel];
                MainMenu.main.loadingLevelScreenName = LevelData.e1_names[currentlySelectedLevel];
                break;

            case 1:
                MainMenu.main.currentLevel = LevelData.e2_sceneid[currentlySelectedLevel];
                MainMenu.main.loadingLevelName = LevelData.e2_nicenames[currentlySelectedLevel];
                MainMenu.main.loadingLevelScreenName = LevelData.e2_names[currentlySelectedLevel];
                break;

            case 2:
                MainMenu.main.currentLevel = LevelData.e3_sceneid[currentlySelectedLevel];
                MainMenu.main.loadingLevelName = LevelData.e3_nicenames[currentlySelectedLevel];
                MainMenu.main.loadingLevelScreenName = LevelData.e3_names[currentlySelectedLevel];
                break;

            case 3:
                MainMenu.main.currentLevel = LevelData.e4_sceneid[currentlySelectedLevel];
                MainMenu.main.loadingLevelName = LevelData.e4_nicenames[currentlySelectedLevel];
                MainMenu.main.loadingLevelScreenName = LevelData.e4_names[currentlySelectedLevel];
                break;
        }

        MainMenu.main.ButtonStartLevel();

    }

    /// <summary>
    /// Selecting level 0 here fills the stats and preview before the panel is first shown.
    /// </summary>
    private void Awake()
    {
        PopulateLevelSelectButtons();
        SetCurrentLevel(0);
    }
}
