/*
 * Builds and runs one stacked menu screen: on Start it lays out buttons from the serialized
 * NewButton list, and the panel then stays linked to a parent and a child panel that it creates
 * through EnterNewMenu. panelOrder counts how far the panel sits behind the front one, and
 * PushBack and PullForward carry each change up the parent chain so every panel slides, darkens
 * and shows or hides its buttons to match. Update drives gamepad navigation, the confirmation
 * dialogue and Escape handling, and eases position and overlay colour every frame. The panel also
 * shows the level info sidebar and hint bar, plays UI sounds and checks for unsaved settings in
 * its child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SlateUiPanel: The parent class for all menus
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SlateUiPanel : MonoBehaviour
{
    public Transform difficultySelectMenu;
    /// <summary>
    /// Camera index handed to MainMenuCamera.SetCamera on every FixedUpdate while this panel is in
    /// front, not only when it is enabled; the post-process field below is applied the same way.
    /// </summary>
    public int setMenuCameraOnEnable;
    public int setMenuCameraPostProcessOnEnable;
    public enum MenuType
    {
        Default,
        DefaultPause,
        Settings,
        LevelSelect,
        PostProfile,
        Photomode
    };

    /// <summary>
    /// Filled by GenerateButtons with non-blank entries only, in order, so an index here equals
    /// that button's buttonIndexInParent and is also the range controllerPosition moves through.
    /// </summary>
    public List<SlateUiButton> allButtons = new List<SlateUiButton>();
    public Transform buttonParent;
    /// <summary>
    /// Serialized button definitions; blank entries make no button but still take up one layout
    /// slot.
    /// </summary>
    public NewButton[] buttons;
    public GameObject levelHintPanel;
    public Text levelChipCount;
    public Text levelTapeCount;
    public Text levelKillCount;
    public Text levelExtraStats;
    public GameObject hintPanel;
    public Text hintText;
    public GameObject confirmDialogue;
    public Image confirmDialogueMask;
    public Text confirmDialogueHeader;
    public Text confirmDialogueInsert;

    public Transform buttonPrefab;
    public Canvas canvasReference;
    public AudioSource audioSource;

    public SlateUiPanel childPanel;
    public SlateUiPanel parentPanel;
    /// <summary>
    /// 0 means this panel is in front and interactive; each menu stacked in front of it adds 1, so
    /// the panel directly behind the front one has 1 and owns the visible return button.
    /// </summary>
    public int panelOrder;

    public AudioClip[] soundHover;
    public AudioClip[] soundSubHover;
    public AudioClip[] soundClick;
    public AudioClip[] soundScroll;
    public SlateUiButton returnButton;

    public MenuType menuType;

    public Image imageBlackOverlay;

    /// <summary>
    /// Local x the panel rests at when in front, recorded in Start before the panel is moved off to
    /// the side.
    /// </summary>
    private float startX;

    public Transform photomodeActor;

    /// <summary>
    /// Index into allButtons of the button the gamepad has highlighted; -1 means nothing is
    /// highlighted yet, and Update picks the first button when it sees -1.
    /// </summary>
    [HideInInspector]
    public int controllerPosition = -1;
    /// <summary>
    /// Index into the highlighted button's toggleButtons for left and right gamepad input; reset to
    /// 0 whenever the vertical selection changes.
    /// </summary>
    private int controllerPositionX;

    public GameObject[] skillHints;

    public GameObject subDisplayGameObject;

    /// <summary>
    /// NewButton: Data for a menu button
    /// </summary>
    [System.Serializable]
    public class NewButton
    {
        public string displayText;
        /// <summary>
        /// When set, GenerateButtons skips this entry but still advances the layout offset, which
        /// leaves an empty row.
        /// </summary>
        public bool isBlank;
        public SlateUiButton.Type buttonType;
        public SlateUiButton.SpecialUtility buttonSpecialUtility;
        /// <summary>
        /// PlayerPrefs key the created button reads and writes; HasUnappliedSettings skips Slider
        /// and ToggleSingle buttons whose key is empty.
        /// </summary>
        public string playerPrefRefInt;
        public int playerPrefRefIntDefault;
        public string settingDescription;
        /// <summary>
        /// Slider bounds copied to the created button, 1 to 10 unless set in the Inspector.
        /// </summary>
        public int settingSliderLow = 1;
        public int settingSliderHigh = 10;
        public string[] toggleSelections;
        /// <summary>
        /// One PlayerPrefs key per option of a ToggleMulti button, compared by index against the
        /// button's toggleMultiValues in HasUnappliedSettings.
        /// </summary>
        public string[] toggleMultiPlayerPrefRefInt;
        public int[] toggleMultiPlayerPrefRefIntDefault;
        public Sprite setIcon;
        public Font overrideFont;
        public Color overrideColor;
        public bool doOverrideColor;

        public string attachedLevelName;
        public Transform newMenuPrefab;

        public int setProfileIndex;
        public int setSkill;
        public int specialUtilityValue;
    }

    /// <summary>
    /// GenerateButtons: Build a menu
    /// </summary>
    void GenerateButtons()
    {
        // Row offset: when the stored value is above 25 the first button starts three rows lower.
        // Rows are 95 units apart from y = 500, so offset 0 puts the first button at 500, and
        // offset 3 puts it at 500 - 285 = 215.
        float layoutOffset = PlayerPrefs.GetInt("display_resolution", 16) > 25 ? 3 : 0;

        // Counts only real buttons, so blank entries don't leave gaps in buttonIndexInParent.
        int realIndex = 0;

        // Treated as a usable profile if collectable (0,0,0) has a nonzero count or the main menu
        // reports all levels unlocked.
        bool usableProfile = UserPersistentData.upd.Collectable_GetCollected(0, 0, 0) > 0 || (MainMenuController.main && MainMenuController.main.allLevelsUnlocked);

        if (MainMenuController.main && MainMenuController.main.allLevelsUnlocked)
        {
            usableProfile = true;
        }

        // A PostProfile menu with no usable profile, or no last level recorded, gets a single "new
        // game" button instead of its list. That button opens difficultySelectMenu for level
        // "syn", and the method returns so no configured buttons are made.
        if (menuType == MenuType.PostProfile && (!usableProfile || string.IsNullOrEmpty(UserPersistentData.upd.upd_core.upd_lastLevelName)))
        {
            // configure the "new game" button that should be here and nowhere else
            Transform sb = (Transform)Instantiate(buttonPrefab, transform.position, Quaternion.identity);
            // worldPositionStays is true here, but the local position and scale set next override
            // whatever the world position gave.
            sb.SetParent(buttonParent, true);
            sb.localPosition = new Vector3(-340, 500 - 95 * layoutOffset, 0);
            sb.localScale = new Vector3(1, 1, 1);
            SlateUiButton sbScript = sb.GetComponent<SlateUiButton>();
            sbScript.buttonText.text = "new game";
            sbScript.buttonType = SlateUiButton.Type.LevelSelect;
            sbScript.attachedLevelName = "syn";
            sbScript.prefabEnterNewMenu = difficultySelectMenu;
            sbScript.buttonIndexInParent = realIndex;
            sbScript.parentPanel = this;
            allButtons.Add(sbScript);
            return;
        }

        // Each non-blank entry is copied field by field onto a new button instance; layoutOffset
        // rises for every entry, blank or not, so entry n sits at y = 500 - 95 * (start + n).
        foreach (NewButton ins in buttons)
        {
            if (ins.isBlank == false)
            {
                Transform t = (Transform)Instantiate(buttonPrefab, transform.position, Quaternion.identity);
                t.SetParent(buttonParent, true);
                t.localPosition = new Vector3(-340, 500 - 95 * layoutOffset, 0);
                t.localScale = new Vector3(1, 1, 1);
                SlateUiButton tScript = t.GetComponent<SlateUiButton>();
                tScript.buttonText.text = ins.displayText;
                tScript.buttonType = ins.buttonType;
                tScript.buttonSpecialUtility = ins.buttonSpecialUtility;
                tScript.playerPrefRefInt = ins.playerPrefRefInt;
                tScript.settingDescription = ins.settingDescription;
                tScript.toggleSelections = ins.toggleSelections;
                tScript.toggleMultiPlayerPrefRefInt = ins.toggleMultiPlayerPrefRefInt;
                tScript.attachedLevelName = ins.attachedLevelName;
                tScript.prefabEnterNewMenu = ins.newMenuPrefab;
                tScript.buttonIndexInParent = realIndex;
                tScript.setProfileIndex = ins.setProfileIndex;
                tScript.setSkill = ins.setSkill;
                tScript.specialUtilityValue = ins.specialUtilityValue;
                tScript.setIcon = ins.setIcon;
                tScript.overrideFont = ins.overrideFont;
                tScript.overrideColor = ins.overrideColor;
                tScript.doOverrideColor = ins.doOverrideColor;
                tScript.settingSliderLow = ins.settingSliderLow;
                tScript.settingSliderHigh = ins.settingSliderHigh;

                // The created button reaches back to this panel through parentPanel, for example
                // to open menus or play sounds.
                tScript.parentPanel = this;

                allButtons.Add(tScript);

                realIndex++;
            }

            // Advanced outside the isBlank check, which is what turns a blank entry into a visible
            // gap.
            layoutOffset++;
        }
    }

    /// <summary>
    /// SetLevelHintPanel: When a level start button is selected, set info about in the left sidebar panel
    /// </summary>
    /// <param name="level"></param>
    public void SetLevelHintPanel(string level)
    {
        // An empty or null name hides the sidebar and clears the thumbnail when a main menu
        // controller exists; EnterNewMenu calls it with "" to close the sidebar before a new menu
        // opens.
        if (string.IsNullOrEmpty(level))
        {
            levelHintPanel.SetActive(false);

            if (MainMenuController.main)
            {
                MainMenuController.main.SetLevelThumbnail(null);
            }

            return;
        }

        // LEVEL NUMBER
        int levelNumber = LevelData.GetLevelNumberFromName(level);
        int episodeIndex = LevelData.GetEpisodeIndexFromName(level);

        // SET IMAGE
        string targetString = level;
        // Loads the thumbnail from Resources by appending the level name to a fixed path; if no
        // asset matches, the result is null and that null is passed on.
        Sprite sp = (Sprite)Resources.Load("Ui/LoadingScreen/T_LoadingScreen_" + targetString, typeof(Sprite));
        MainMenuController.main.SetLevelThumbnail(sp);

        int tempCount;

        // SET CHIPS
        tempCount = 0;
        // Each of three chip slots adds 1 if collected, so the label reads 0/3 to 3/3; tapes below
        // are counted the same way.
        tempCount += UserPersistentData.upd.Collectable_GetChipCollected(0, episodeIndex, levelNumber) ? 1 : 0;
        tempCount += UserPersistentData.upd.Collectable_GetChipCollected(1, episodeIndex, levelNumber) ? 1 : 0;
        tempCount += UserPersistentData.upd.Collectable_GetChipCollected(2, episodeIndex, levelNumber) ? 1 : 0;
        if (levelChipCount) { levelChipCount.text = tempCount.ToString() + "/3"; }

        // SET TAPES
        tempCount = 0;
        tempCount += UserPersistentData.upd.Collectable_GetTapeCollected(0, episodeIndex, levelNumber) ? 1 : 0;
        tempCount += UserPersistentData.upd.Collectable_GetTapeCollected(1, episodeIndex, levelNumber) ? 1 : 0;
        tempCount += UserPersistentData.upd.Collectable_GetTapeCollected(2, episodeIndex, levelNumber) ? 1 : 0;
        if (levelTapeCount) { levelTapeCount.text = tempCount.ToString() + "/3"; }

        // SET KILLS
        tempCount = UserPersistentData.upd.Collectable_GetKills(episodeIndex, levelNumber);
        if (levelKillCount) { levelKillCount.text = tempCount.ToString() + "%"; }

        // SET TOP SKILL AND TIME
        int tempInt = UserPersistentData.upd.Collectable_GetTopSkill(episodeIndex, levelNumber);
        // -1 marks a level never finished; other values index GameSkill.skillName.
        string tempTopSkill = tempInt == -1 ? "unfinished" : GameSkill.skillName[tempInt];

        string tempSpeedrun = "uncomplete";

        int tempSpeedrun_int = UserPersistentData.upd.Collectable_GetPartime(episodeIndex, levelNumber);
        // A par time of -1 shows "incomplete"; otherwise the label shows the top skill and the
        // best time. Both branches do nothing when the label is not assigned.
        if (tempSpeedrun_int != -1 && levelExtraStats)
        {
            tempSpeedrun = LevelInstance.GetLevelTimeAsString(tempSpeedrun_int);
            levelExtraStats.text = "completed on " + tempTopSkill + "\nbest time: " + tempSpeedrun;
        }
        else if (levelExtraStats)
        { levelExtraStats.text = "incomplete"; }

        levelHintPanel.SetActive(true);
    }

    /// <summary>
    /// SetHintText: Set the bottom hint bar
    /// </summary>
    /// <param name="setTo"></param>
    public void SetHintText(string setTo)
    {
        // Null or empty hides the hint bar and blanks its text; anything else shows it.
        if (string.IsNullOrEmpty(setTo))
        {
            hintPanel.SetActive(false);
            hintText.text = "";
            return;
        }

        hintPanel.SetActive(true);
        hintText.text = setTo;
    }

    /// <summary>
    /// ShowConfirmationDialogue: Show a confirmation dialogue
    /// </summary>
    /// <param name="headerText"></param>
    /// <param name="insertText"></param>
    public void ShowConfirmationDialogue(string headerText, string insertText)
    {
        // Only fills in and shows the dialogue; what happens next depends on ConfirmBoxProceed or
        // ConfirmBoxDecline being called.
        confirmDialogueHeader.text = headerText;
        confirmDialogueInsert.text = insertText;
        confirmDialogue.SetActive(true);
    }

    /// <summary>
    /// Awake: Init
    /// </summary>
    void Awake()
    {
        // RequireComponent on the class ensures an AudioSource is present to cache here.
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// PlayHoverSound: Play button hover SFX
    /// </summary>
    public void PlayHoverSound()
    {
        // Random.Range with ints excludes the upper bound, so any clip from index 0 to Length - 1
        // can play; the three sound methods below pick their clips the same way.
        audioSource.PlayOneShot(soundHover[Random.Range(0, soundHover.Length)]);
    }

    /// <summary>
    /// PlaySubHoverSound: Play alt button hover SFX
    /// </summary>
    public void PlaySubHoverSound()
    {
        audioSource.PlayOneShot(soundSubHover[Random.Range(0, soundSubHover.Length)]);
    }

    /// <summary>
    /// PlayClickSound: Play button click SFX
    /// </summary>
    public void PlayClickSound()
    {
        audioSource.PlayOneShot(soundClick[Random.Range(0, soundClick.Length)]);
    }

    /// <summary>
    /// PlayScrollSound: Play button scroll SFX
    /// </summary>
    public void PlayScrollSound()
    {
        audioSource.PlayOneShot(soundScroll[Random.Range(0, soundScroll.Length)]);
    }

    /// <summary>
    /// ApplySettings: Save buttons that are actively showing to setting data
    /// </summary>
    public void ApplySettings()
    {
        Debug.Log("Applying settings");
        // Asks every generated button to store its value, then tells GameSettings that settings
        // were applied.
        foreach (SlateUiButton button in allButtons)
        { button.SaveSetting(); }

        GameSettings.main.SettingHasApplied();
    }

    /// <summary>
    /// PanelActive: Whether this panel is currently active
    /// </summary>
    /// <returns></returns>
    public bool PanelActive()
    {
        // Front panel test used for button visibility, overlay, slide position, camera and
        // controller input.
        return panelOrder == 0;
    }

    /// <summary>
    /// PushBack: When entering a new menu, push the old panels back positionally
    /// </summary>
    public void PushBack()
    {
        // Recursion pushes every ancestor back by one as well. For example, if root has order 1
        // and A has order 0, opening a menu from A gives A order 1 and root order 2, while the new
        // panel keeps order 0.
        panelOrder++;

        if (parentPanel)
        {
            parentPanel.PushBack();
        }

        // Refreshed after the parent chain is updated so this panel's buttons match its new order.
        SetButtonsInteractive();
    }

    /// <summary>
    /// PullForward: When exiting a menu, push panels forwards
    /// </summary>
    public void PullForward()
    {
        // Mirror of PushBack: each ancestor moves one step forward, so the whole stack keeps its
        // relative order.
        panelOrder--;

        if (parentPanel)
        {
            parentPanel.PullForward();
        }
        SetButtonsInteractive();
    }

    /// <summary>
    /// SetButtonsInteractive: If the panel is active, enable its buttons
    /// </summary>
    void SetButtonsInteractive()
    {
        // Only the panel directly behind the front menu shows its return button, because that
        // panel's Return destroys its child, which is the front menu.
        returnButton.gameObject.SetActive(panelOrder == 1);

        foreach (SlateUiButton i in allButtons)
        {
            // Buttons of panels that are not in front are deactivated. Buttons on the front panel
            // are reactivated and reset with Revert.
            i.gameObject.SetActive(PanelActive());

            if (PanelActive())
            {
                i.Revert();
            }
        }
    }

    /// <summary>
    /// ExitMenu: Kill this object
    /// </summary>
    public void ExitMenu()
    {
        // Pulls the parent chain forward before destroying itself, so the panel behind becomes the
        // front one again.
        if (parentPanel)
        {
            parentPanel.PullForward();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// OnEnable: Reinitialize cursor
    /// </summary>
    public void OnEnable()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    /// <summary>
    /// EnterNewMenu: Create a new menu panel
    /// </summary>
    /// <param name="menuPrefab"></param>
    public void EnterNewMenu(Transform menuPrefab)
    {
        // create a new object

        Transform newMenu = Instantiate(menuPrefab, Vector3.zero, Quaternion.identity);

        if (canvasReference == null)
        {
            Debug.LogError("NO CANVAS REFERENCE ON " + transform.name);
        }

        // worldPositionStays false keeps the prefab's own local layout under the canvas. The
        // canvas reference is then copied so the new panel can open menus of its own.
        newMenu.SetParent(canvasReference.transform, false);

        newMenu.GetComponent<SlateUiPanel>().canvasReference = canvasReference;
        newMenu.GetComponent<SlateUiPanel>().parentPanel = this;

        SetLevelHintPanel("");

        // Placing it first among siblings makes the canvas draw it before the existing panels.
        newMenu.SetAsFirstSibling();

        // Stored so Return, ConfirmBoxProceed and HasUnappliedSettings can act on the menu in
        // front of this one.
        childPanel = newMenu.GetComponent<SlateUiPanel>();

        // Called after the child is linked; the child has order 0 while this panel and its
        // ancestors each move back by one.
        PushBack();
    }

    /// <summary>
    /// ConfirmBoxDecline: Dialogue acknowledgements
    /// </summary>
    public void ConfirmBoxDecline()
    {
        confirmDialogue.SetActive(false);
    }

    public void ConfirmBoxProceed()
    {
        // Outside Settings menus, proceeding only closes the dialogue.
        confirmDialogue.SetActive(false);

        // return settings menu without saving

        if (menuType == MenuType.Settings)
        {
            // For Settings, proceeding discards the child's edits without saving by destroying it
            // and pulling the stack forward, the same steps as Return without the check.
            Destroy(childPanel.gameObject);
            PullForward();
            return;
        }
    }

    /// <summary>
    /// HasUnappliedSettings: Check for unapplied visual adjustments
    /// </summary>
    /// <returns></returns>
    public bool HasUnappliedSettings()
    {
        foreach (SlateUiButton supe in allButtons)
        {
            // A button is checked if it has a PlayerPrefs key or is not a Slider or ToggleSingle.
            // A ToggleMulti button is then checked only if it lists keys, so buttons that store
            // nothing are skipped.
            if (!string.IsNullOrEmpty(supe.playerPrefRefInt) || (supe.buttonType != SlateUiButton.Type.Slider && supe.buttonType != SlateUiButton.Type.ToggleSingle))
            {
                if (supe.toggleMultiPlayerPrefRefInt.Length > 0 || supe.buttonType != SlateUiButton.Type.ToggleMulti)
                {
                    switch (supe.buttonType)
                    {
                        case SlateUiButton.Type.Slider:
                            // Compares the stored value with the button's last shown value; the
                            // first mismatch returns true, so later buttons are not checked.
                            if (GameSettings.main.GetPlayerPref(supe.playerPrefRefInt) != supe.lastValueSlider)
                            {
                                Debug.Log(supe.playerPrefRefInt + ", value is: " + supe.lastValueSlider.ToString() + " | compared with: " + PlayerPrefs.GetInt(supe.playerPrefRefInt));
                                return true;
                            }
                            break;
                        case SlateUiButton.Type.ToggleSingle:
                            if (GameSettings.main.GetPlayerPref(supe.playerPrefRefInt) != supe.lastValueToggle)
                            {
                                Debug.Log(supe.playerPrefRefInt + ", value is: " + supe.lastValueToggle.ToString() + " | compared with: " + PlayerPrefs.GetInt(supe.playerPrefRefInt));
                                return true;
                            }
                            break;
                        case SlateUiButton.Type.ToggleMulti:
                            // Loops over toggleMultiValues and reads the key at the same index, so
                            // both arrays must line up.
                            for (int k = 0; k < supe.toggleMultiValues.Length; k++)
                            {
                                if (GameSettings.main.GetPlayerPref(supe.toggleMultiPlayerPrefRefInt[k]) != supe.toggleMultiValues[k])
                                {
                                    Debug.Log(supe.toggleMultiPlayerPrefRefInt[k] + ", value is: " + supe.toggleMultiValues[k].ToString() + " | compared with: " + PlayerPrefs.GetInt(supe.toggleMultiPlayerPrefRefInt[k]));
                                    return true;
                                }

                            }
                            break;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Return: Our return button - exit the current window
    /// </summary>
    public void Return()
    {
        // Clears gamepad selection so the panel that comes back to the front restarts at its first
        // button.
        controllerPosition = -1;

        // Leaving a photomode child shuts down the photomode controller before the child is
        // destroyed.
        if (childPanel && childPanel.menuType == MenuType.Photomode)
        {
            PhotomodeController.main.KillPhotomode();
        }

        Debug.Log("Returning");
        // A Settings panel asks its child for pending changes and, if any, opens the dialogue and
        // stops. The child stays until ConfirmBoxProceed runs.
        if (menuType == MenuType.Settings && childPanel.HasUnappliedSettings())
        {
            ShowConfirmationDialogue("LEAVE WITHOUT APPLYING?", "Are you sure you want to leave with unapplied settings?");
            return;
        }

        if (childPanel)
        {
            Destroy(childPanel.gameObject);
        }
        // Pulls this panel and its ancestors forward one step.
        PullForward();
    }

    /// <summary>
    /// Start: Initialize starting point out of frame
    /// </summary>
    void Start()
    {
        if (menuType == MenuType.Photomode)
        {
            EnterPhotomode();
        }

        // Records the resting local x, then sets the world position to x = -400; Update's easing
        // then slides the panel back toward startX.
        startX = transform.localPosition.x;
        transform.position = new Vector3(-400, 0, 0);
        // Buttons are generated here, after the photomode setup.
        GenerateButtons();
    }

    void EnterPhotomode()
    {
        // Spawns the photomode actor and then has the shared photomode controller refresh its
        // settings.
        Instantiate(photomodeActor, Vector3.zero, Quaternion.identity);
        PhotomodeController.main.UpdateSettings();
    }

    void Update()
    {
        if (subDisplayGameObject)
        {
            // The optional sub display follows the panel's front state every frame.
            subDisplayGameObject.SetActive(PanelActive());
        }

        if (InputController.main.IsUsingController())
        {
            // While the dialogue is open, the navigate click proceeds and JoystickButton1
            // declines. Either one returns so no other input is handled that frame.
            if (confirmDialogue.activeSelf && InputController.main.GetUiNavigateClick())
            {
                ConfirmBoxProceed();
                return;
            }

            if (confirmDialogue.activeSelf && Input.GetKeyDown(KeyCode.JoystickButton1))
            {
                ConfirmBoxDecline();
                return;
            }

            if (PanelActive())
            {
                // The first controller frame on the front panel highlights button 0; this indexes
                // allButtons directly.
                if (controllerPosition == -1)
                {
                    controllerPosition = 0;
                    allButtons[controllerPosition].GetComponent<SlateUiAnimButton>().Hover();
                }

                if (InputController.main.OnXboxPadDown())
                {
                    allButtons[controllerPosition].GetComponent<SlateUiAnimButton>().Unhover();
                    // Down moves to the next button, wrapping from the last to index 0. Horizontal
                    // position resets, and all toggle options of the newly highlighted button are
                    // unhovered.
                    controllerPosition++;
                    if (controllerPosition > allButtons.Count - 1)
                    {
                        controllerPosition = 0;
                    }
                    allButtons[controllerPosition].GetComponent<SlateUiAnimButton>().Hover();
                    controllerPositionX = 0;

                    SlateUiButton s = allButtons[controllerPosition].GetComponent<SlateUiButton>();
                    for (int f = 0; f < s.toggleSelections.Length; f++)
                    {
                        s.toggleButtons[f].GetComponent<SlateUiAnimToggle>().Unhover();
                    }
                }

                if (InputController.main.OnXboxPadUp())
                {
                    allButtons[controllerPosition].GetComponent<SlateUiAnimButton>().Unhover();
                    // Up moves to the previous button, wrapping from 0 to the last.
                    controllerPosition--;
                    if (controllerPosition < 0)
                    {
                        controllerPosition = allButtons.Count - 1;
                    }
                    allButtons[controllerPosition].GetComponent<SlateUiAnimButton>().Hover();
                    controllerPositionX = 0;

                    SlateUiButton s = allButtons[controllerPosition].GetComponent<SlateUiButton>();
                    for (int f = 0; f < s.toggleSelections.Length; f++)
                    {
                        s.toggleButtons[f].GetComponent<SlateUiAnimToggle>().Unhover();
                    }
                }

                if (InputController.main.GetUiNavigateClick())
                {
                    // One press sends every kind of click to the highlighted button: its own
                    // Click, a click on the toggle option at controllerPositionX, MultiClick2 and
                    // ToggleClicked with that index.
                    allButtons[controllerPosition].GetComponent<SlateUiButton>().Click();
                    allButtons[controllerPosition].GetComponent<SlateUiButton>().toggleButtons[controllerPositionX].Click();
                    allButtons[controllerPosition].GetComponent<SlateUiButton>().MultiClick2();
                    allButtons[controllerPosition].GetComponent<SlateUiButton>().ToggleClicked(controllerPositionX);
                }

                if (InputController.main.OnXboxPadRight())
                {
                    SlateUiButton s = allButtons[controllerPosition].GetComponent<SlateUiButton>();
                    if (s.toggleSelections.Length > 0)
                    {
                        s.toggleButtons[controllerPositionX].GetComponent<SlateUiAnimToggle>().Unhover();
                        // Right moves to the previous option index and left to the next, each
                        // wrapping. With three options and X = 0, right gives X = 2.
                        controllerPositionX--;
                        if (controllerPositionX < 0)
                        { controllerPositionX = s.toggleSelections.Length - 1; }
                        s.toggleButtons[controllerPositionX].GetComponent<SlateUiAnimToggle>().Hover();
                    }

                    // The slider is nudged by one step on every right press, whether or not the
                    // button has toggle options; left below subtracts one.
                    s.settingSlider.value += 1;
                }
                if (InputController.main.OnXboxPadLeft())
                {
                    SlateUiButton s = allButtons[controllerPosition].GetComponent<SlateUiButton>();
                    if (s.toggleSelections.Length > 0)
                    {
                        s.toggleButtons[controllerPositionX].GetComponent<SlateUiAnimToggle>().Unhover();
                        controllerPositionX++;
                        if (controllerPositionX > s.toggleSelections.Length - 1)
                        { controllerPositionX = 0; }
                        s.toggleButtons[controllerPositionX].GetComponent<SlateUiAnimToggle>().Hover();
                    }

                    s.settingSlider.value -= 1;
                }


            }
        }

        // Escape or JoystickButton1 is handled by the panel at order 1, whose Return closes the
        // menu in front of it.
        if ((InputController.main.GetEscape() || Input.GetKeyDown(KeyCode.JoystickButton1)) && panelOrder == 1)
        {
            Return();
        }
        else if (InputController.main.GetEscape() && panelOrder == 0 && menuType == MenuType.DefaultPause)
        {
            // Escape on a front DefaultPause panel resumes the game and unpauses the player.
            UiController.main.ResumeGame();
            PlayerController.main.Unpause();
        }

        if (imageBlackOverlay)
        {
            // Panels behind the front one block clicks with the overlay and ease it toward 70%
            // black; the front panel's overlay fades to clear.
            imageBlackOverlay.raycastTarget = !PanelActive();
            // Unscaled delta time keeps the fade running when Time.timeScale is 0. Lerp clamps t
            // to 1, so at 60 fps t = 0.5 and half the remaining gap closes each frame.
            imageBlackOverlay.color = Color.Lerp(imageBlackOverlay.color, PanelActive() ? new Color(0, 0, 0, 0.0f) : new Color(0, 0, 0, 0.7f), 30 * Time.unscaledDeltaTime);
        }

        // Behind panels rest 660 units left of startX, plus 25 more per order step. With startX =
        // 0 and order 2, the target x is -660 - 50 = -710.
        float secondaryPositionX = startX - 660;
        transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(PanelActive() ? startX : secondaryPositionX - 25 * panelOrder, transform.localPosition.y, transform.localPosition.z), 30 * Time.unscaledDeltaTime);

    }

    private void FixedUpdate()
    {
        // Only the front panel sets the menu camera and post-processing, and it does so every
        // physics step while it stays in front.
        if (MainMenuCamera.main != null && PanelActive())
        {
            MainMenuCamera.main.SetCamera(setMenuCameraOnEnable);
            MainMenuCamera.main.SetPostProcessingProfile(setMenuCameraPostProcessOnEnable);
        }
    }

}
