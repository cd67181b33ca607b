/*
 * The save system. One instance lives across scenes (the main loader scene holds it; a level
 * started on its own spawns it from Resources). upd_core is the profile's save: last level,
 * zhen, ammo, weapon levels, augments, tech chips and the collectables of every level.
 * upd_checkpoint is the checkpoint save of the level being played. Both are written as JSON to
 * persistentDataPath: the core save per profile, the checkpoint save in one file.
 */
using UnityEngine;
using System.IO;

public class UserPersistentData : MonoBehaviour
{
    /// <summary>
    /// Claimed by the first Awake. Later copies destroy themselves, and this instance survives
    /// scene loads.
    /// </summary>
    public static UserPersistentData upd;

    /// <summary>
    /// Selects the core save file. The checkpoint file is shared by all profiles. Assigning this
    /// directly reloads nothing; SetProfile both assigns and reloads.
    /// </summary>
    public int profileIndex = 0;

    // Episodes 0-3 with 8 levels each, 3 chips and 3 tapes in each level.
    const int levelsPerEpisode = 8;
    /// <summary>
    /// 4 x 8 = 32 level slots, so each collectable array holds 32 x 3 = 96 entries.
    /// </summary>
    const int levelSlots = 4 * levelsPerEpisode;
    const int collectablesPerLevel = 3;

    [System.Serializable]
    public class UpdCore
    {
        /// <summary>
        /// Empty on a new game.
        /// </summary>
        public string upd_lastLevelName = "";

        public int upd_vitals_zhen = 0;

        public int upd_ammo_bullets = 150;
        public int upd_ammo_shells = 0;
        public int upd_ammo_heavybullets = 0;
        public int upd_ammo_rockets = 0;
        public int upd_ammo_plasma = 0;
        public int upd_ammo_nails = 0;
        public int upd_ammo_tickets = 0;
        public int upd_ammo_herotime = 4;   // a new game starts with PlayerHeroTime's four

        // 0 = not owned, 1 and up = weapon level
        public int upd_weapons_levelState_magnums = 1;
        /// <summary>
        /// Only the magnums start owned, at level 1.
        /// </summary>
        public int upd_weapons_levelState_uzis = 0;
        public int upd_weapons_levelState_waster = 0;
        public int upd_weapons_levelState_boomer = 0;
        public int upd_weapons_levelState_reaper = 0;
        public int upd_weapons_levelState_launcher = 0;
        public int upd_weapons_levelState_nailgun = 0;
        public int upd_weapons_levelState_telefragger = 0;
        public int upd_weapons_levelState_decimator = 0;
        public int upd_weapons_levelState_ion = 0;

        // by augment index: 0 = not bought, 1 = bought, 2 and up = in slot (value - 2)
        public int[] upd_augments_head = new int[18];
        /// <summary>
        /// Each augment array has 18 entries, and the Augments_ methods index them with no check of
        /// their own, so an index of 18 or more throws.
        /// </summary>
        public int[] upd_augments_leftArm = new int[18];
        public int[] upd_augments_rightArm = new int[18];
        public int[] upd_augments_leftLeg = new int[18];
        public int[] upd_augments_rightLeg = new int[18];

        // by chip index (TechChipData): 1 = active
        public int[] upd_techChips_active = new int[24];

        // by (episode * 8 + level) * 3 + index
        public int[] upd_collectables_collected = new int[levelSlots * collectablesPerLevel];
        /// <summary>
        /// Example: episode 1, level 2, index 0 lands at (1 * 8 + 2) * 3 + 0 = 30.
        /// </summary>
        public int[] upd_collectables_chips = new int[levelSlots * collectablesPerLevel];
        public int[] upd_collectables_tapes = new int[levelSlots * collectablesPerLevel];

        // by episode * 8 + level; -1 = never finished
        public int[] upd_collectables_kills = new int[levelSlots];
        /// <summary>
        /// Only partime and topSkill start at -1. The kills array is left at 0.
        /// </summary>
        public int[] upd_collectables_partime = new int[levelSlots];
        public int[] upd_collectables_topSkill = new int[levelSlots];

        /// <summary>
        /// Runs for every new UpdCore, so ClearAllSaves and SetProfile also start from these -1
        /// markers.
        /// </summary>
        public UpdCore()
        {
            for (int i = 0; i < levelSlots; i++)
            {
                upd_collectables_partime[i] = -1;
                upd_collectables_topSkill[i] = -1;
            }
        }
    }

    /// <summary>
    /// Checkpoint state of the level in progress. ClearCheckpointSave resets it to these initial
    /// values.
    /// </summary>
    [System.Serializable]
    public class UpdCheckpoint
    {
        public int upd_checkpoint_checkpointId = 0;
        public int upd_checkpoint_currentLevelBuildIndex = 0;
        public int upd_checkpoint_currentSkill = 0;
        public int upd_checkpoint_currentWeapon = 0;
        public int secondsPlayed = 0;
        public int killcount = 0;

        /// <summary>
        /// A fresh checkpoint starts at 100 health and 0 armor.
        /// </summary>
        public int upd_checkpoint_health = 100;
        public int upd_checkpoint_armor = 0;

        public int upd_checkpoint_redKeyClaimed = 0;
        public int upd_checkpoint_greenKeyClaimed = 0;
        public int upd_checkpoint_blueKeyClaimed = 0;
        public int upd_checkpoint_teratekKeyClaimed = 0;

        // by Actor.actorWorldIndex
        public int[] upd_checkpoint_actorState = new int[4096];
        /// <summary>
        /// Starts empty, unlike actorState's fixed 4096 entries.
        /// </summary>
        public int[] upd_checkpoint_automapFilled = new int[0];
    }

    public UpdCore upd_core = new UpdCore();
    public UpdCheckpoint upd_checkpoint = new UpdCheckpoint();

    /// <summary>
    /// upd is assigned before loading, and both saves are read in Awake, before any Start.
    /// </summary>
    void Awake()
    {
        if (upd != null)
        {
            Destroy(gameObject);
            return;
        }
        upd = this;
        DontDestroyOnLoad(gameObject);

        // The core save loads for whatever profileIndex the object was set up with, before
        // SetProfile can change it.
        LoadAll_Core();
        LoadAll_Checkpoint();
    }

    string GetCoreSavePath()
    {
        // A profileIndex of 2 gives gamesave_core2.dat inside persistentDataPath.
        return Application.persistentDataPath + "/gamesave_core" + profileIndex + ".dat";
    }

    string GetCheckpointSavePath()
    {
        return Application.persistentDataPath + "/gamesave_checkpoint.dat";
    }

    #region saving

    /// <summary>
    /// With no file, returns current unchanged, so the in-memory values stand. Otherwise the whole
    /// object is replaced by the parsed file, and read or parse errors propagate to the caller.
    /// </summary>
    static T Load<T>(string path, T current)
    {
        if (!File.Exists(path))
            return current;
        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    /// <summary>
    /// Writes the whole core save synchronously. The collectable setters, TechChip_Toggle and
    /// Augments_SetAugmentInSlot call it themselves. Ammo_Set, Weapons_Upgrade and
    /// Augments_BuyAugment change only memory until the next save.
    /// </summary>
    public void SaveAll_Core()
    {
        File.WriteAllText(GetCoreSavePath(), JsonUtility.ToJson(upd_core));
    }

    public void LoadAll_Core()
    {
        upd_core = Load(GetCoreSavePath(), upd_core);
    }

    /// <summary>
    /// Nothing in this class calls it; checkpoint data reaches disk only when another script asks.
    /// </summary>
    public void SaveAll_Checkpoint()
    {
        File.WriteAllText(GetCheckpointSavePath(), JsonUtility.ToJson(upd_checkpoint));
    }

    public void LoadAll_Checkpoint()
    {
        upd_checkpoint = Load(GetCheckpointSavePath(), upd_checkpoint);
    }

    public void ClearCheckpointSave()
    {
        // File.Delete does nothing when the file is absent. The in-memory checkpoint is then reset
        // to fresh values.
        File.Delete(GetCheckpointSavePath());
        upd_checkpoint = new UpdCheckpoint();
    }

    public void ClearAllSaves()
    {
        // Deletes only the current profile's core file. Other profiles' files stay on disk.
        File.Delete(GetCoreSavePath());
        upd_core = new UpdCore();
        ClearCheckpointSave();
    }

    public void SetProfile(int profile)
    {
        profileIndex = profile;
        // Resetting before the load means a profile with no file starts from fresh defaults rather
        // than keeping the previous profile's data.
        upd_core = new UpdCore();
        LoadAll_Core();
    }

    #endregion

    #region skill

    public void SetSkill(int skill)
    {
        // Only sets GameSkill's shared value; nothing here saves it.
        GameSkill.currentSkill = skill;
    }

    public string GetSkillInString()
    {
        // currentSkill is used directly as the index into skillName.
        return GameSkill.skillName[GameSkill.currentSkill];
    }

    #endregion

    #region tech chips

    public bool TechChip_IsActive(int chipIndex)
    {
        // No range check, so chipIndex must be in 0..23, the size of upd_techChips_active.
        return upd_core.upd_techChips_active[chipIndex] > 0;
    }

    public bool TechChip_IsActive(TechChip.TechChips chip)
    {
        // The enum value is the index, so Gunslinger reads slot 7.
        return TechChip_IsActive((int)chip);
    }

    public bool TechChip_IsActive(BootKitUiFlowController.BootKitChip chip)
    {
        // Techchip_InfiniteAmmo reads slot 6.
        return TechChip_IsActive((int)chip);
    }

    public void TechChip_Toggle(int chipIndex)
    {
        // Any positive value counts as active and toggles to 0, and 0 becomes 1. The change is
        // saved immediately.
        upd_core.upd_techChips_active[chipIndex] = upd_core.upd_techChips_active[chipIndex] > 0 ? 0 : 1;
        SaveAll_Core();
    }

    // A level's chip is unlocked once all 3 tech-chips of that level are found.
    public bool TechChip_Unlocked(string level)
    {
        // Both lookups go to LevelData, and their results feed CollectableSlot unchecked.
        int episode = LevelData.GetEpisodeIndexFromName(level);
        int levelNumber = LevelData.GetLevelNumberFromName(level);
        // Stops at the first missing chip, so all three must be found.
        for (int i = 0; i < collectablesPerLevel; i++)
        {
            if (!Collectable_GetChipCollected(i, episode, levelNumber))
                return false;
        }
        return true;
    }

    #endregion

    #region weapons and ammo

    // The third value is unused (both callers pass 0); hero time is kept apart.
    public void Ammo_Set(int bullets, int heavyBullets, int unused, int nails, int plasma, int rockets, int shells, int tickets)
    {
        // Changes memory only; SaveAll_Core must follow for the values to persist.
        upd_core.upd_ammo_bullets = bullets;
        upd_core.upd_ammo_heavybullets = heavyBullets;
        upd_core.upd_ammo_nails = nails;
        upd_core.upd_ammo_plasma = plasma;
        upd_core.upd_ammo_rockets = rockets;
        upd_core.upd_ammo_shells = shells;
        upd_core.upd_ammo_tickets = tickets;
    }

    public int Weapons_GetAmmo(Inventory.AmmoType type)
    {
        switch (type)
        {
            case Inventory.AmmoType.Bullets:
                return upd_core.upd_ammo_bullets;
            case Inventory.AmmoType.Shells:
                return upd_core.upd_ammo_shells;
            case Inventory.AmmoType.HeavyBullets:
                return upd_core.upd_ammo_heavybullets;
            case Inventory.AmmoType.Rockets:
                return upd_core.upd_ammo_rockets;
            case Inventory.AmmoType.Plasma:
                return upd_core.upd_ammo_plasma;
            case Inventory.AmmoType.Nails:
                return upd_core.upd_ammo_nails;
            case Inventory.AmmoType.Tickets:
                return upd_core.upd_ammo_tickets;
            // Hero time can be read here even though Ammo_Set never writes it.
            case Inventory.AmmoType.HeroTime:
                return upd_core.upd_ammo_herotime;
        }
        // A type with no case reads as 0.
        return 0;
    }

    public int Weapons_GetWeaponState(Inventory.WeaponType type)
    {
        switch (type)
        {
            case Inventory.WeaponType.Magnums:
                return upd_core.upd_weapons_levelState_magnums;
            case Inventory.WeaponType.Uzis:
                return upd_core.upd_weapons_levelState_uzis;
            case Inventory.WeaponType.Waster:
                return upd_core.upd_weapons_levelState_waster;
            case Inventory.WeaponType.Boomer:
                return upd_core.upd_weapons_levelState_boomer;
            case Inventory.WeaponType.Reaper:
                return upd_core.upd_weapons_levelState_reaper;
            case Inventory.WeaponType.Launcher:
                return upd_core.upd_weapons_levelState_launcher;
            case Inventory.WeaponType.Nailgun:
                return upd_core.upd_weapons_levelState_nailgun;
            case Inventory.WeaponType.Telefragger:
                return upd_core.upd_weapons_levelState_telefragger;
            case Inventory.WeaponType.Decimator:
                return upd_core.upd_weapons_levelState_decimator;
            case Inventory.WeaponType.Ion:
                return upd_core.upd_weapons_levelState_ion;
        }
        // A weapon type with no case reads as 0, the same as not owned.
        return 0;
    }

    /// <summary>
    /// Assigns the given level outright rather than adding to it, so passing 0 marks the weapon not
    /// owned. Not saved here.
    /// </summary>
    public void Weapons_Upgrade(Inventory.WeaponType type, int level)
    {
        switch (type)
        {
            case Inventory.WeaponType.Magnums:
                upd_core.upd_weapons_levelState_magnums = level;
                break;
            case Inventory.WeaponType.Uzis:
                upd_core.upd_weapons_levelState_uzis = level;
                break;
            case Inventory.WeaponType.Waster:
                upd_core.upd_weapons_levelState_waster = level;
                break;
            case Inventory.WeaponType.Boomer:
                upd_core.upd_weapons_levelState_boomer = level;
                break;
            case Inventory.WeaponType.Reaper:
                upd_core.upd_weapons_levelState_reaper = level;
                break;
            case Inventory.WeaponType.Launcher:
                upd_core.upd_weapons_levelState_launcher = level;
                break;
            case Inventory.WeaponType.Nailgun:
                upd_core.upd_weapons_levelState_nailgun = level;
                break;
            case Inventory.WeaponType.Telefragger:
                upd_core.upd_weapons_levelState_telefragger = level;
                break;
            case Inventory.WeaponType.Decimator:
                upd_core.upd_weapons_levelState_decimator = level;
                break;
            case Inventory.WeaponType.Ion:
                upd_core.upd_weapons_levelState_ion = level;
                break;
        }
    }

    #endregion

    #region augments

    int[] GetAugments(Augment.Category category)
    {
        switch (category)
        {
            case Augment.Category.Cortex:
                return upd_core.upd_augments_head;
            case Augment.Category.LeftArm:
                return upd_core.upd_augments_leftArm;
            case Augment.Category.RightArm:
                return upd_core.upd_augments_rightArm;
            case Augment.Category.LeftLeg:
                return upd_core.upd_augments_leftLeg;
            case Augment.Category.RightLeg:
                return upd_core.upd_augments_rightLeg;
        }
        // An unknown category returns null, and each caller below then throws when indexing it.
        return null;
    }

    public int Augments_GetAugment(Augment.Category category, int index)
    {
        return GetAugments(category)[index];
    }

    public void Augments_BuyAugment(Augment.Category category, int index)
    {
        // Only a 0 becomes 1, so buying again never pulls a slotted augment out of its slot. Not
        // saved here.
        if (GetAugments(category)[index] == 0)
            GetAugments(category)[index] = 1;
    }

    // Puts a bought augment in a slot; whatever was in that slot goes back to bought.
    public void Augments_SetAugmentInSlot(Augment.Category category, int index, int slot)
    {
        // Example with slot 1: every entry equal to 3 drops back to 1, then index is set to 3.
        // Each slot therefore holds at most one augment.
        int[] augments = GetAugments(category);
        for (int i = 0; i < augments.Length; i++)
        {
            if (augments[i] == slot + 2)
                augments[i] = 1;
        }
        augments[index] = slot + 2;
        SaveAll_Core();
    }

    #endregion

    #region collectables

    int LevelSlot(int episode, int level)
    {
        // Episode 2, level 5 gives 2 * 8 + 5 = 21. Levels above 7 spill into the next episode's
        // slots.
        return episode * levelsPerEpisode + level;
    }

    int CollectableSlot(int index, int episode, int level)
    {
        // Level slot 21 with index 2 gives 21 * 3 + 2 = 65.
        return LevelSlot(episode, level) * collectablesPerLevel + index;
    }

    public int Collectable_GetCollected(int index, int episode, int level)
    {
        // Returns the raw int, whereas the chip and tape getters turn theirs into bool.
        return upd_core.upd_collectables_collected[CollectableSlot(index, episode, level)];
    }

    public void Collectable_SetCollected(int index, int episode, int level)
    {
        // Marks the entry and saves at once, so every pickup rewrites the core file.
        upd_core.upd_collectables_collected[CollectableSlot(index, episode, level)] = 1;
        SaveAll_Core();
    }

    public bool Collectable_GetChipCollected(int index, int episode, int level)
    {
        return upd_core.upd_collectables_chips[CollectableSlot(index, episode, level)] > 0;
    }

    public void Collectable_SetChipCollected(int index, int episode, int level)
    {
        upd_core.upd_collectables_chips[CollectableSlot(index, episode, level)] = 1;
        // Marked as 1 and saved at once. TechChip_Unlocked reads these flags.
        SaveAll_Core();
    }

    public bool Collectable_GetTapeCollected(int index, int episode, int level)
    {
        return upd_core.upd_collectables_tapes[CollectableSlot(index, episode, level)] > 0;
    }

    public void Collectable_SetTapeCollected(int index, int episode, int level)
    {
        // LevelInstance counts these per level through Collectable_GetTapeCollected.
        upd_core.upd_collectables_tapes[CollectableSlot(index, episode, level)] = 1;
        SaveAll_Core();
    }

    public int Collectable_GetKills(int episode, int level)
    {
        return upd_core.upd_collectables_kills[LevelSlot(episode, level)];
    }

    public void Collectable_SetKillPercentage(int percent, int episode, int level)
    {
        // Overwrites whatever was stored, even a higher percentage.
        upd_core.upd_collectables_kills[LevelSlot(episode, level)] = percent;
        SaveAll_Core();
    }

    public int Collectable_GetPartime(int episode, int level)
    {
        return upd_core.upd_collectables_partime[LevelSlot(episode, level)];
    }

    public void Collectables_SetPartime(int seconds, int episode, int level)
    {
        // Also overwrites unconditionally; -1 remains only until the first write.
        upd_core.upd_collectables_partime[LevelSlot(episode, level)] = seconds;
        SaveAll_Core();
    }

    public int Collectable_GetTopSkill(int episode, int level)
    {
        return upd_core.upd_collectables_topSkill[LevelSlot(episode, level)];
    }

    public void Collectable_SetTopSkill(int skill, int episode, int level)
    {
        // Overwrites the stored skill, whatever it was.
        upd_core.upd_collectables_topSkill[LevelSlot(episode, level)] = skill;
        SaveAll_Core();
    }

    #endregion
}
