/*
 * Runs the augment-fitting screen. On Start it hides the normal HUD, flags the player as in a
 * shop, and fills the five major slots and five arrays of minor slots from the saved augment
 * values and PlayerAugmentController's augment lists. Slot buttons call the OpenAugmentSlot
 * methods, which point the shared UiAugmentSelection menu at a category and slot index and then
 * enable it. That menu writes the choice and, through its CloseWindow, calls PopulateSlots again.
 * Escape or ExitAugmentScreen gives control back to the player, refreshes augments and destroys
 * the whole canvas.
 */
using UnityEngine;

public class UiAugmentMain : MonoBehaviour
{
    //Primary class for the augment upgrade UI.
    public static UiAugmentMain main;
    [Header("== Sub-elements ==")]
    public UiAugmentSelection augmentSelectionMenu;
    public UiAugmentInfoDisplay augmentInfoWindow;
    /// <summary>
    /// Root object that ExitAugmentScreen destroys to close the screen.
    /// </summary>
    public Transform augmentMainCanvas;
    [Header("== Major category slots ==")]
    public UiAugmentSlotButton slotMajorCortex;
    public UiAugmentSlotButton slotMajorLeftArm;
    public UiAugmentSlotButton slotMajorRightArm;
    public UiAugmentSlotButton slotMajorLeftLeg;
    public UiAugmentSlotButton slotMajorRightLeg;
    /// <summary>
    /// In each minor array, position i is minor slot i, which the saved data stores as the value i
    /// + 2.
    /// </summary>
    [Header("== Minor category slots ==")]
    public UiAugmentSlotButton[] slotsCortex;
    public UiAugmentSlotButton[] slotsLeftArm;
    public UiAugmentSlotButton[] slotsRightArm;
    public UiAugmentSlotButton[] slotsLeftLeg;
    public UiAugmentSlotButton[] slotsRightLeg;

    private void Awake()
    {
        //Deletes any previous instances it may have found
        if(main != null)
        {
            // The static main is shared with the slot buttons, so an older instance's whole
            // GameObject is destroyed and main then always refers to the most recently woken
            // screen.
            Destroy(main.gameObject);
        }
        main = this;
    }

    private void Update()
    {
        // Polled every frame while this object exists, and ExitAugmentScreen destroys the canvas,
        // so one Escape press closes the screen.
        if (InputController.main.GetEscape())
        {
            ExitAugmentScreen();
        }
    }

    public void ExitAugmentScreen()
    {
        // Undoes what Start set up: the shop flag is cleared and the HUD is shown again.
        PlayerController.main.isInShop = false;
        UiController.main.baseUi.SetActive(true);
        if (PlayerController.main)
        {
            PlayerController.main.playerMoveComponent.FreePlayer();
            PlayerController.main.playerLookComponent.FreePlayer();
        }
        // Locks and hides the cursor again for gameplay.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // The augment controller is refreshed from the edits made here, then the player controller
        // updates its own augments and stops using its current interactive object.
        PlayerAugmentController.main.SetAugmentsActive();
        PlayerController.main.UpdateAugments();
        PlayerController.main.usingInteractive.StopUsing();

        Destroy(augmentMainCanvas.gameObject); // self-destroy
    }

    public void OpenAugmentSlotCortex(int index)
    {
        //Called from cortex slot buttons.
        augmentInfoWindow.gameObject.SetActive(false);
        // Category and slot index must be written before the menu is enabled, because
        // UiAugmentSelection.OnEnable builds its buttons from them. If the menu is already active,
        // SetActive(true) does not fire OnEnable and the buttons keep their old contents.
        augmentSelectionMenu.currentCategory = Augment.Category.Cortex;
        augmentSelectionMenu.currentSlotIndex = index;
        augmentSelectionMenu.gameObject.SetActive(true);
    }

    public void OpenAugmentSlotLeftArm(int index)
    {
        //Called from left arm slot buttons.
        augmentInfoWindow.gameObject.SetActive(false);
        // Same order as the cortex handler: info window hidden, fields set, then the menu enabled
        // to trigger its rebuild.
        augmentSelectionMenu.currentCategory = Augment.Category.LeftArm;
        augmentSelectionMenu.currentSlotIndex = index;
        augmentSelectionMenu.gameObject.SetActive(true);
    }

    public void OpenAugmentSlotRightArm(int index)
    {
        //Called from right arm slot buttons.
        augmentInfoWindow.gameObject.SetActive(false);
        augmentSelectionMenu.currentCategory = Augment.Category.RightArm;
        augmentSelectionMenu.currentSlotIndex = index;
        augmentSelectionMenu.gameObject.SetActive(true);
    }

    public void OpenAugmentSlotLeftLeg(int index)
    {
        //Called from left leg slot buttons.
        augmentInfoWindow.gameObject.SetActive(false);
        augmentSelectionMenu.currentCategory = Augment.Category.LeftLeg;
        augmentSelectionMenu.currentSlotIndex = index;
        augmentSelectionMenu.gameObject.SetActive(true);
    }

    public void OpenAugmentSlotRightLeg(int index)
    {
        //Called from right leg slot buttons.
        augmentInfoWindow.gameObject.SetActive(false);
        augmentSelectionMenu.currentCategory = Augment.Category.RightLeg;
        augmentSelectionMenu.currentSlotIndex = index;
        augmentSelectionMenu.gameObject.SetActive(true);
    }
    /// <summary>
    /// Runs after every Awake, so main is already set. It sets up the HUD and shop state that
    /// ExitAugmentScreen reverses, then fills the slots.
    /// </summary>
    public void Start()
    {
        UiController.main.baseUi.SetActive(false);
        PlayerController.main.isInShop = true;
        PopulateSlots();
    }

    /// <summary>
    /// Rebuilds every slot from scratch, so it can be called again after each change, as
    /// UiAugmentSelection.CloseWindow does. Each category repeats the same major step and minor
    /// step.
    /// </summary>
    public void PopulateSlots()
    {
        //Major Cortex category.
        //Populate major slots.
        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.Cortex, 0) == 1)
        {
            // Entry 0 of augmentsCortex is the augment shown in the major slot.
            slotMajorCortex.AssignAugment(PlayerAugmentController.main.augmentsCortex[0]);
        }
        else
        {
            slotMajorCortex.DisableSlot();
        }
        //Populate minor slots.
        for (int i = 0; i < slotsCortex.Length; i++)
        {
            // Cleared first so that a slot with no matching saved value ends up empty instead of
            // keeping an old icon.
            slotsCortex[i].DisableSlot();
            for (int e = 0; e < UserPersistentData.upd.upd_core.upd_augments_head.Length; e++)
            {
                // Saved value i + 2 means the augment at saved index e sits in minor slot i.
                // Example: upd_augments_head[3] == 4 puts the augment whose persistantDataIndex is
                // 3 into slotsCortex[2].
                if (UserPersistentData.upd.upd_core.upd_augments_head[e] == i + 2)
                {
                    foreach (PlayerAugmentController.Augment a in PlayerAugmentController.main.augmentsCortex) {
                        // Augments are matched by persistantDataIndex, not by array position. If
                        // more than one match is found, each is assigned in turn and the last one
                        // stays.
                        if (a.persistantDataIndex == e)
                        {
                            slotsCortex[i].AssignAugment(a);
                        }
                    }
                }
            }
        }
        //Major LeftArm category.
        //Populate major slots.
        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.LeftArm, 0) == 1) {
            slotMajorLeftArm.AssignAugment(PlayerAugmentController.main.augmentsLeftArm[0]);
        }
        else
        {
            slotMajorLeftArm.DisableSlot();
        }
        //Populate minor slots.
        for (int i = 0; i < slotsLeftArm.Length; i++)
        {
            // Same clear-then-match as the cortex minor slots, using upd_augments_leftArm and
            // augmentsLeftArm.
            slotsLeftArm[i].DisableSlot();
            for (int e = 0; e < UserPersistentData.upd.upd_core.upd_augments_leftArm.Length; e++)
            {
                if (UserPersistentData.upd.upd_core.upd_augments_leftArm[e] == i + 2)
                {
                    foreach (PlayerAugmentController.Augment a in PlayerAugmentController.main.augmentsLeftArm)
                    {
                        if (a.persistantDataIndex == e)
                        {
                            slotsLeftArm[i].AssignAugment(a);
                        }
                    }
                }
            }
        }
        //Major RightArm category.
        //Populate major slots.
        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightArm, 0) == 1)
        {
            slotMajorRightArm.AssignAugment(PlayerAugmentController.main.augmentsRightArm[0]);
        }
        else
        {
            slotMajorRightArm.DisableSlot();
        }
        //Populate minor slots.
        for (int i = 0; i < slotsRightArm.Length; i++)
        {
            // Same clear-then-match, using the right-arm saved list and augment array.
            slotsRightArm[i].DisableSlot();
            for (int e = 0; e < UserPersistentData.upd.upd_core.upd_augments_rightArm.Length; e++)
            {
                if (UserPersistentData.upd.upd_core.upd_augments_rightArm[e] == i + 2)
                {
                    foreach (PlayerAugmentController.Augment a in PlayerAugmentController.main.augmentsRightArm)
                    {
                        if (a.persistantDataIndex == e)
                        {
                            slotsRightArm[i].AssignAugment(a);
                        }
                    }
                }
            }
        }
        //Major LeftLeg category.
        //Populate major slots.
        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.LeftLeg, 0) == 1)
        {
            slotMajorLeftLeg.AssignAugment(PlayerAugmentController.main.augmentsLeftLeg[0]);
        }
        else
        {
            slotMajorLeftLeg.DisableSlot();
        }
        //Populate minor slots.
        for (int i = 0; i < slotsLeftLeg.Length; i++)
        {
            // Same clear-then-match, using the left-leg saved list and augment array.
            slotsLeftLeg[i].DisableSlot();
            for (int e = 0; e < UserPersistentData.upd.upd_core.upd_augments_leftLeg.Length; e++)
            {
                if (UserPersistentData.upd.upd_core.upd_augments_leftLeg[e] == i + 2)
                {
                    foreach (PlayerAugmentController.Augment a in PlayerAugmentController.main.augmentsLeftLeg)
                    {
                        if (a.persistantDataIndex == e)
                        {
                            slotsLeftLeg[i].AssignAugment(a);
                        }
                    }
                }
            }
        }
        //Major RightLeg category.
        //Populate major slots.
        if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightLeg, 0) == 1)
        {
            slotMajorRightLeg.AssignAugment(PlayerAugmentController.main.augmentsRightLeg[0]);
        }
        else
        {
            slotMajorRightLeg.DisableSlot();
        }
        //Populate minor slots.
        for (int i = 0; i < slotsRightLeg.Length; i++)
        {
            // Same clear-then-match, using the right-leg saved list and augment array.
            slotsRightLeg[i].DisableSlot();
            for (int e = 0; e < UserPersistentData.upd.upd_core.upd_augments_rightLeg.Length; e++)
            {
                if (UserPersistentData.upd.upd_core.upd_augments_rightLeg[e] == i + 2)
                {
                    foreach (PlayerAugmentController.Augment a in PlayerAugmentController.main.augmentsRightLeg)
                    {
                        if (a.persistantDataIndex == e)
                        {
                            slotsRightLeg[i].AssignAugment(a);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by UiAugmentSlotButton.Highlight with the hovered slot's augment. Hiding the window
    /// is done directly by Unhighlight and by the Open methods.
    /// </summary>
    public void UpdateAugmentInfoWindow(PlayerAugmentController.Augment augment)
    {
        augmentInfoWindow.UpdateInformation(augment);
    }
}
