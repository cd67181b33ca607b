/*
 * Lists the augments that can go into one minor slot and writes the player's choice to the saved
 * data. UiAugmentMain sets currentCategory and currentSlotIndex and enables this object. OnEnable
 * then fills up to eight buttons and records in buttonAugmentIndex which entry of the category's
 * augment array each button stands for. Hover handlers read that map to preview an augment's name,
 * description and video, SetAugmentActive fits the chosen augment, and EmptySlot resets whatever
 * occupies the slot. Both end in CloseWindow, which has UiAugmentMain rebuild its slot icons and
 * then hides this menu, so the next open rebuilds the list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UiAugmentSelection : MonoBehaviour
{
    public UiAugmentMain uiAugmentMain;
    public Text augmentNameDisplay;
    public Text augmentDescriptionDisplay;
    /// <summary>
    /// Set by UiAugmentMain before enabling. It selects which of PlayerAugmentController's five
    /// augment arrays and which saved list every method here uses.
    /// </summary>
    public Augment.Category currentCategory;
    /// <summary>
    /// Zero-based minor slot, which the saved data stores as currentSlotIndex + 2. The initial 2 is
    /// replaced by every OpenAugmentSlot call.
    /// </summary>
    public int currentSlotIndex = 2;
    public Button[] augmentButtons;
    public Image[] augmentButtonIcons;
    public Image[] augmentCurrentIndicator;
    public VideoPlayer displayPlayer;
    public VideoClip defaultVideo;
    /// <summary>
    /// Maps a button position to an index in the current category's augment array. Its eight
    /// entries match the eight buttons that PopulateButtons walks.
    /// </summary>
    public int[] buttonAugmentIndex = new int[8];
    /// <summary>
    /// Raised when an augment already occupies the current slot; it decides whether the empty-slot
    /// button works.
    /// </summary>
    private bool hasEquipped;
    /// <summary>
    /// Next unused button during population, reset to 0 by PopulateButtons.
    /// </summary>
    private int currentButton = 0;
    public GameObject emptySlotButton;


    private void Start()
    {
        // On first activation Unity runs OnEnable before Start, so the list is built twice.
        // PopulateButtons resets its counters, so the second pass gives the same result.
        PopulateButtons();
    }

    private void OnEnable()
    {
        PopulateButtons();
        // Also resets the preview panel, so text and video from a previous hover do not carry over
        // into a fresh open.
        ButtonUnhighlighed();
    }

    private void PopulateButtonGeneric()
    {
        // Defaults to the cortex count; the switch replaces it for the other four categories.
        int totalItems = PlayerAugmentController.main.augmentsCortex.Length;
        switch (currentCategory)
        {
            case Augment.Category.LeftArm:
                totalItems = PlayerAugmentController.main.augmentsLeftArm.Length;
                break;
            case Augment.Category.RightArm:
                totalItems = PlayerAugmentController.main.augmentsRightArm.Length;
                break;
            case Augment.Category.LeftLeg:
                totalItems = PlayerAugmentController.main.augmentsLeftLeg.Length;
                break;
            case Augment.Category.RightLeg:
                totalItems = PlayerAugmentController.main.augmentsRightLeg.Length;
                break;
        }
        for (int i = 0; i < totalItems; i++)
        {
            PlayerAugmentController.Augment augment = null;
            switch (currentCategory) {
                case Augment.Category.Cortex:
                    augment = PlayerAugmentController.main.augmentsCortex[i];
                    break;
                case Augment.Category.LeftArm:
                    augment = PlayerAugmentController.main.augmentsLeftArm[i];
                    break;
                case Augment.Category.RightArm:
                    augment = PlayerAugmentController.main.augmentsRightArm[i];
                    break;
                case Augment.Category.LeftLeg:
                    augment = PlayerAugmentController.main.augmentsLeftLeg[i];
                    break;
                case Augment.Category.RightLeg:
                    augment = PlayerAugmentController.main.augmentsRightLeg[i];
                    break;
                default:
                    break;
            }
            //Don't let major augments be equipped in this menu.
            if (!augment.isMajorAugment)
            {
                // Only augments that are unfitted (value 1) or already in this slot (value
                // currentSlotIndex + 2) are listed. Example: for slot 0, values 1 and 2 are shown,
                // while an augment with value 3, fitted in slot 1, is left out.
                if(UserPersistentData.upd.Augments_GetAugment(currentCategory, augment.persistantDataIndex) == 1 || UserPersistentData.upd.Augments_GetAugment(currentCategory, augment.persistantDataIndex) == currentSlotIndex + 2)
                {
                    augmentButtons[currentButton].gameObject.SetActive(true);
                    augmentButtonIcons[currentButton].sprite = augment.icon;
                    // The indicator marks the augment fitted here, and hasEquipped is raised for
                    // the empty-slot button.
                    if(UserPersistentData.upd.Augments_GetAugment(currentCategory, augment.persistantDataIndex) == currentSlotIndex + 2)
                    {
                        hasEquipped = true;
                        augmentCurrentIndicator[currentButton].enabled = true;
                    }
                    else
                    {
                        augmentCurrentIndicator[currentButton].enabled = false;
                    }
                    // Buttons are filled in order, so button n shows the n-th listed augment, and
                    // the map keeps its array index for the hover and select handlers.
                    buttonAugmentIndex[currentButton] = i;
                    currentButton++;
                }
            }
        }
    }

    public void PopulateButtons()
    {
        // Counters are reset before each rebuild. The loop below hides every button from the first
        // unused one up to position 7, so augmentButtons needs at least eight entries.
        currentButton = 0;
        hasEquipped = false;
        PopulateButtonGeneric();
        //Disable other buttons.
        while (currentButton < 8)
        {
            augmentButtons[currentButton].gameObject.SetActive(false);
            currentButton++;
        }
        //Set the auto empty slot button.
        emptySlotButton.GetComponent<Button>().interactable = hasEquipped;
        // Both this and interactable follow hasEquipped, so the empty-slot button only responds
        // when this slot is occupied.
        emptySlotButton.GetComponent<Button>().enabled = hasEquipped;
    }

    public void ButtonIsHighlighted(int index)
    {
        //Called from augment slot buttons.
        PlayerAugmentController.Augment augment = null;

        // index is the button position; buttonAugmentIndex turns it into an array index for the
        // current category.
        switch (currentCategory)
        {
            case Augment.Category.Cortex:
                augment = PlayerAugmentController.main.augmentsCortex[buttonAugmentIndex[index]];
                break;
            case Augment.Category.LeftArm:
                augment = PlayerAugmentController.main.augmentsLeftArm[buttonAugmentIndex[index]];
                break;
            case Augment.Category.RightArm:
                augment = PlayerAugmentController.main.augmentsRightArm[buttonAugmentIndex[index]];
                break;
            case Augment.Category.LeftLeg:
                augment = PlayerAugmentController.main.augmentsLeftLeg[buttonAugmentIndex[index]];
                break;
            case Augment.Category.RightLeg:
                augment = PlayerAugmentController.main.augmentsRightLeg[buttonAugmentIndex[index]];
                break;
            default:
                break;
        }
        augmentNameDisplay.text = augment.augmentDisplayName;
        augmentDescriptionDisplay.text = augment.augmentDescription;
        // Playback is stopped before the clip is swapped so that the new clip restarts.
        displayPlayer.Stop();
        displayPlayer.clip = augment.tutorialVideo;
        displayPlayer.Play();
    }

    public void ButtonUnhighlighed()
    {
        // Restores the default preview; it runs on pointer exit and whenever the menu is enabled.
        displayPlayer.Stop();
        displayPlayer.clip = defaultVideo;
        displayPlayer.Play();
        augmentNameDisplay.text = "--";
        augmentDescriptionDisplay.text = " ";
    }

    public void SetAugmentActive(int index)
    {
        PlayerAugmentController.Augment augment = null;
        switch (currentCategory)
        {
            case Augment.Category.Cortex:
                augment = PlayerAugmentController.main.augmentsCortex[buttonAugmentIndex[index]];
                break;
            case Augment.Category.LeftArm:
                augment = PlayerAugmentController.main.augmentsLeftArm[buttonAugmentIndex[index]];
                break;
            case Augment.Category.RightArm:
                augment = PlayerAugmentController.main.augmentsRightArm[buttonAugmentIndex[index]];
                break;
            case Augment.Category.LeftLeg:
                augment = PlayerAugmentController.main.augmentsLeftLeg[buttonAugmentIndex[index]];
                break;
            case Augment.Category.RightLeg:
                augment = PlayerAugmentController.main.augmentsRightLeg[buttonAugmentIndex[index]];
                break;
            default:
                break;
        }

        // Passes the augment's saved index and the zero-based slot to the saved data, then closes
        // so the slot icons and active augments are refreshed.
        UserPersistentData.upd.Augments_SetAugmentInSlot(currentCategory, augment.persistantDataIndex, currentSlotIndex);
        CloseWindow();
    }

    public void EmptySlot()
    {
        //Assigns all augments in the appropriate list to 1, which is empty.
        switch (currentCategory)
        {
            case Augment.Category.Cortex:
                for (int i = 0; i < UserPersistentData.upd.upd_core.upd_augments_head.Length; i++)
                {
                    // Saved value minus 2 is matched against the slot. Example: currentSlotIndex 1
                    // resets every entry holding 3 back to 1. Every match is cleared, not only the
                    // first.
                    if (UserPersistentData.upd.upd_core.upd_augments_head[i] - 2 == currentSlotIndex)
                    {
                        UserPersistentData.upd.upd_core.upd_augments_head[i] = 1;
                    }
                }
                break;
            case Augment.Category.LeftArm:
                for (int i = 0; i < UserPersistentData.upd.upd_core.upd_augments_leftArm.Length; i++)
                {
                    if (UserPersistentData.upd.upd_core.upd_augments_leftArm[i] - 2 == currentSlotIndex)
                    {
                        UserPersistentData.upd.upd_core.upd_augments_leftArm[i] = 1;
                    }
                }
                break;
            case Augment.Category.RightArm:
                for (int i = 0; i < UserPersistentData.upd.upd_core.upd_augments_rightArm.Length; i++)
                {
                    if (UserPersistentData.upd.upd_core.upd_augments_rightArm[i] - 2 == currentSlotIndex)
                    {
                        UserPersistentData.upd.upd_core.upd_augments_rightArm[i] = 1;
                    }
                }
                break;
            case Augment.Category.LeftLeg:
                for (int i = 0; i < UserPersistentData.upd.upd_core.upd_augments_leftLeg.Length; i++)
                {
                    if (UserPersistentData.upd.upd_core.upd_augments_leftLeg[i] - 2 == currentSlotIndex)
                    {
                        UserPersistentData.upd.upd_core.upd_augments_leftLeg[i] = 1;
                    }
                }
                break;
            case Augment.Category.RightLeg:
                for (int i = 0; i < UserPersistentData.upd.upd_core.upd_augments_rightLeg.Length; i++)
                {
                    if (UserPersistentData.upd.upd_core.upd_augments_rightLeg[i] - 2 == currentSlotIndex)
                    {
                        UserPersistentData.upd.upd_core.upd_augments_rightLeg[i] = 1;
                    }
                }
                break;
            default:
                break;
        }
        // The core data is saved after the reset and before the slots are rebuilt from it.
        UserPersistentData.upd.SaveAll_Core();
        CloseWindow();
    }

    public void CloseWindow()
    {
        // Rebuilds UiAugmentMain's slot icons from the updated values, refreshes the active
        // augments and then hides this menu. Hiding it lets the next SetActive(true) fire OnEnable
        // and rebuild the list.
        uiAugmentMain.PopulateSlots();
        PlayerAugmentController.main.SetAugmentsActive();
        gameObject.SetActive(false);
    }
}
