/*
 * One augment slot on the fitting screen. UiAugmentMain fills it or clears it, and hovering it
 * shows the fitted augment in UiAugmentMain's info window. While the slot is empty, it polls the
 * saved data each frame and pulses an overlay if its category has any augment waiting to be
 * fitted.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAugmentSlotButton : MonoBehaviour
{
    public PlayerAugmentController.Augment assignedAugment;
    public Image slotIcon;
    /// <summary>
    /// Category that HasAvailableAugment counts spare augments in.
    /// </summary>
    public Augment.Category augmentType;
    /// <summary>
    /// Phase of the flash pulse; it only advances while the flash is shown.
    /// </summary>
    float flashTime = 0f;
    public Image availableAugmentFlasher;

    bool HasAvailableAugment()
    {
        // A filled slot never flashes. Otherwise the saved indices 1 to 17 of the category are
        // counted where the value is 1; index 0, which PopulateSlots reads for the major slot, is
        // skipped. Example: one left-arm augment at index 5 with value 1 gives a count of 1, so
        // the method returns true.
        if(assignedAugment != null)
        {
            return false;
        }
        int count = 0;
        switch (augmentType)
        {
            case Augment.Category.Cortex:
                for (int i = 1; i < 18; i++)
                {
                    if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.Cortex, i) == 1)
                    {
                        count++;
                    }
                }
                break;
            case Augment.Category.LeftArm:
                for (int i = 1; i < 18; i++)
                {
                    if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.LeftArm, i) == 1)
                    {
                        count++;
                    }
                }
                break;
            case Augment.Category.RightArm:
                for (int i = 1; i < 18; i++)
                {
                    if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightArm, i) == 1)
                    {
                        count++;
                    }
                }
                break;
            case Augment.Category.LeftLeg:
                for (int i = 1; i < 18; i++)
                {
                    if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.LeftLeg, i) == 1)
                    {
                        count++;
                    }
                }
                break;
            case Augment.Category.RightLeg:
                for (int i = 1; i < 18; i++)
                {
                    if (UserPersistentData.upd.Augments_GetAugment(Augment.Category.RightLeg, i) == 1)
                    {
                        count++;
                    }
                }
                break;
            default:
                break;
        }
        return (count > 0);
    }

    public void AssignAugment(PlayerAugmentController.Augment augment)
    {
        assignedAugment = augment;
        SetSlotIcon(augment.icon);
    }

    public void SetSlotIcon(Sprite setTo)
    {
        slotIcon.sprite = setTo;
        slotIcon.enabled = true;
    }

    public void DisableSlot()
    {
        // Clearing assignedAugment lets HasAvailableAugment start the flash again if spare
        // augments exist.
        assignedAugment = null;
        slotIcon.enabled = false;
        slotIcon.sprite = null;
    }
    
    private void Update()
    {
        if (HasAvailableAugment())
        {
            // Alpha = (sin(flashTime) + 1) / 2 swings between 0 and 1. flashTime rises by 30 per
            // second, so one pulse takes about 2π/30 ≈ 0.21 s.
            flashTime += 30 * Time.deltaTime;
            availableAugmentFlasher.color = new Color(availableAugmentFlasher.color.r, availableAugmentFlasher.color.g, availableAugmentFlasher.color.b, (Mathf.Sin(flashTime) + 1) / 2f);
            availableAugmentFlasher.enabled = true;
        }
        else
        {
            if(availableAugmentFlasher != null)
            {
                availableAugmentFlasher.enabled = false;
            }
        }
    }
    public void Highlight()
    {
        // A slot with no augment, or one whose name is empty, leaves the info window unchanged.
        if(assignedAugment != null && !string.IsNullOrEmpty(assignedAugment.augmentName))
        {
            UiAugmentMain.main.UpdateAugmentInfoWindow(assignedAugment);
        }
    }
    public void Unhighlight()
    {
        UiAugmentMain.main.augmentInfoWindow.gameObject.SetActive(false);
    }
}
