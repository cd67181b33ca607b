/*
 * A crate that opens with a Teratek key. Using it with the key plays a sound, uses up the key,
 * saves state 1 and raises the lid. 2.5 s later it hides the chip, shows the pickup banner and
 * grants the contained augment. ActorReloaded rebuilds the visuals from the saved state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class TeratekCrate : Interactive
{
    public ShopItem containsChip;

    public Animation anim;
    public GameObject chip;

    public Sprite augmentPickupIcon;
    public AudioClip augmentGetSound;

    public override string GetInteractPrompt()
    {
        // The "open" prompt appears only when the player holds the key. Otherwise the base prompt
        // is shown.
        if (PlayerController.main.inventory.CheckKey(Inventory.KeyType.Teratek))
        {
            return "open";
        }
        return base.GetInteractPrompt();
    }


    public override void UseInteractive()
    {
        if (PlayerController.main.inventory.CheckKey(Inventory.KeyType.Teratek))
        {
            base.UseInteractive();
            Open();
        }
    }

    void Open()
    {
        GetComponent<AudioSource>().Play();
        PlayerController.main.inventory.hasTeratekKey = false;
        UiController.main.uiVitals.ResetKeyUi();
        // State 1 marks the crate as opened, and ActorReloaded depends on that value.
        SetState(1);
        anim.Play("raise");

        StartCoroutine(PickupChip());
    }

    IEnumerator PickupChip()
    {
        yield return new WaitForSeconds(2.5f);
        chip.SetActive(false);
        UiController.main.ShowSpecialPickup("augment acquired\n" + containsChip.GetTitle(), augmentPickupIcon, augmentGetSound);
        UserPersistentData.upd.Augments_BuyAugment(containsChip.grantAugmentCategory, containsChip.grantAugmentIndex);
    }

    /// <summary>
    /// State 1 restores the raised, empty crate without granting the augment again. State 0 puts
    /// the chip back, closes the lid and ends use.
    /// </summary>
    public override void ActorReloaded()
    {
        base.ActorReloaded();
        if (GetActorState() == 1)
        {
            chip.SetActive(false);
            anim.Play("raise");
        }
        if (GetActorState() == 0)
        {
            chip.SetActive(true);
            anim.Play("closed");
            StopUsing();
        }
    }
}
