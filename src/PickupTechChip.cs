/*
 * Collectible tech chip identified by index within the current episode and level, both derived
 * from the active scene's build index. A chip already recorded as collected removes itself at
 * start. Taking it records it before running the base pickup, and the banner shows how many of the
 * level's three chips are collected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickupTechChip : Pickup
{
    public int index;

    public override void PostStart()
    {
        if (UserPersistentData.upd.Collectable_GetChipCollected(index, LevelData.GetEpisodeIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex), LevelData.GetLevelIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex)))
            Destroy(gameObject);
    }

    IEnumerator DelayedCheck()
    {
        yield return new WaitForSeconds(0.5f);

    }

    public override void TakePickup()
    {
        int lvl = LevelData.GetLevelIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);
        int episode = LevelData.GetEpisodeIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);

        // Recorded before base.TakePickup so the count in SpecialPickup already includes this
        // chip.
        UserPersistentData.upd.Collectable_SetChipCollected(index, episode, lvl);

        base.TakePickup();
    }

    public override void SpecialPickup()
    {
        if (specialPickupSound == null || specialPickupText == null || specialPickupSprite == null)
            return;

        int lvl = LevelData.GetLevelIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);
        int episode = LevelData.GetEpisodeIndexFromBuildIndex(SceneManager.GetActiveScene().buildIndex);

        int score = 0;

        // Only indices 0 to 2 are counted; e.g. one recorded chip gives the text, a new line and
        // 1/3, while all three give the all-collected line.
        if (UserPersistentData.upd.Collectable_GetChipCollected(0, episode, lvl))
            score++;
        if (UserPersistentData.upd.Collectable_GetChipCollected(1, episode, lvl))
            score++;
        if (UserPersistentData.upd.Collectable_GetChipCollected(2, episode, lvl))
            score++;

        if (score == 3)
        {
            UiController.main.ShowSpecialPickup(specialPickupText + "\nall 3 collected!", specialPickupSprite, specialPickupSound);
        }
        else
        {
            UiController.main.ShowSpecialPickup(specialPickupText + "\n" + score.ToString() + "/3", specialPickupSprite, specialPickupSound);
        }


    }
}
