/*
 * Menu callbacks for the level picker. Hover plays a sound. Each Goto method plays a click, writes
 * a fixed starting loadout into the persistent core data, saves it, and then asks
 * LoadingScreenManager to load a level. The three levels unlock gear in increasing amounts. Battle
 * Alley gives only waster and uzis. Open Season adds boomer and the left-leg augment. Dead Plaza
 * unlocks every weapon listed and both augments. All three get the same ammo and 5000 zhen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PaxLevelSelector : MonoBehaviour
{
    public AudioSource asource;

    public AudioClip soundHover;
    public AudioClip soundClick;

    public void Hover()
    {
        asource.PlayOneShot(soundHover);
    }

    public void GotoBattleAlley()
    {
        asource.PlayOneShot(soundClick);

        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer = 0;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper = 0;

        // Only the first slot of each augment array is set.
        UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 0;
        UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 0;

        UserPersistentData.upd.upd_core.upd_ammo_bullets = 100;
        UserPersistentData.upd.upd_core.upd_ammo_shells = 60;
        UserPersistentData.upd.upd_core.upd_ammo_heavybullets = 300;
        // This overwrites the 1 set above, so waster ends at 2. The same happens in all three
        // methods.
        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 2;

        UserPersistentData.upd.upd_core.upd_vitals_zhen = 5000;

        // The loadout is saved before the scene load is requested.
        UserPersistentData.upd.SaveAll_Core();

        LoadingScreenManager.main.LoadScene(7, "pax3", "battle alley", true);
    }

    public void GotoOpenSeason()
    {
        asource.PlayOneShot(soundClick);

        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper = 0;

        // The left-leg augment is the only one switched on here, and reaper stays locked.
        UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 1;
        UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 0;

        UserPersistentData.upd.upd_core.upd_ammo_bullets = 100;
        UserPersistentData.upd.upd_core.upd_ammo_shells = 60;
        UserPersistentData.upd.upd_core.upd_ammo_heavybullets = 300;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 2;

        UserPersistentData.upd.upd_core.upd_vitals_zhen = 5000;

        UserPersistentData.upd.SaveAll_Core();

        LoadingScreenManager.main.LoadScene(3, "pax2", "open season", true);
    }

    public void GotoDeadPlaza()
    {
        asource.PlayOneShot(soundClick);

        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1;
        // Boomer and reaper are both unlocked, the only level where reaper is.
        UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper = 1;

        UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 1;
        UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 1;

        UserPersistentData.upd.upd_core.upd_ammo_bullets = 100;
        UserPersistentData.upd.upd_core.upd_ammo_shells = 60;
        UserPersistentData.upd.upd_core.upd_ammo_heavybullets = 300;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 2;

        UserPersistentData.upd.upd_core.upd_vitals_zhen = 5000;

        UserPersistentData.upd.SaveAll_Core();

        LoadingScreenManager.main.LoadScene(6, "pax", "dead plaza", true);
    }
}
