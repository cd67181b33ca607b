/*
 * Holds the player's weapon unlocks, ammo counts, keys and zhen, and copies them to and from
 * UserPersistentData. Start refreshes the health and armor UI, loads saved state, and then fills
 * all ammo if the infinite-ammo tech chip is active. Pickups go through GiveWeapon, which adds
 * ammo through AddAmmo before it checks for and performs a first-time unlock and equip. Spending
 * goes through ConsumeAmmo, which skips deduction entirely for the cheat or the chip. Per-type
 * warning flags make the low-ammo prompt appear once when a count falls below its threshold and
 * re-arm only after AddAmmo lifts the count back above it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Magnums start unlocked, and Reset and LoadFromSaveData both set this flag back to true.
    /// </summary>
    public bool weaponUnlocked_Magnums = true;
    public bool weaponUnlocked_Uzis;
    public bool weaponUnlocked_Waster;
    public bool weaponUnlocked_Boomer;
    public bool weaponUnlocked_Reaper;
    public bool weaponUnlocked_Launcher;
    public bool weaponUnlocked_Nailgun;
    public bool weaponUnlocked_Telefragger;
    public bool weaponUnlocked_Decimator;
    public bool weaponUnlocked_Ion;

    /// <summary>
    /// Ability flags: Reset clears both, while LoadFromSaveData leaves them untouched.
    /// </summary>
    public bool abilityUnlocked_WallRunning;
    public bool abilityUnlocked_MicroMissiles;

    /// <summary>
    /// Current count per ammo type. AddAmmo and ConsumeAmmo clamp each count to the range from 0 to
    /// its static cap, while Reset and LoadFromSaveData assign the counts directly.
    /// </summary>
    public int ammoBullets;
    public int ammoShells;
    public int ammoHeavyBullets;
    public int ammoRockets;
    public int ammoPlasma;
    public int ammoNails;
    public int ammoTickets;

    /// <summary>
    /// The caps are static, so every Inventory instance shares them. MaxOutAllAmmo, AddAmmo,
    /// ConsumeAmmo and GetMaxAmmoFromType all read them.
    /// </summary>
    [HideInInspector]
    public static int maxAmmoBullets = 300;
    [HideInInspector]
    public static int maxAmmoShells = 60;
    [HideInInspector]
    public static int maxAmmoHeavyBullets = 600;
    [HideInInspector]
    public static int maxAmmoRockets = 28;
    [HideInInspector]
    public static int maxAmmoPlasma = 300;
    [HideInInspector]
    public static int maxAmmoNails = 250;
    [HideInInspector]
    public static int maxAmmoTickets = 6;

    /// <summary>
    /// Each flag is true while its warning is armed. ConsumeAmmo clears the flag and shows the
    /// prompt when the count drops strictly below the threshold, and AddAmmo sets it again once the
    /// count rises strictly above. For bullets, 26 minus 2 gives 24, which is below 25, so the
    /// prompt shows once. Further shots stay silent until a pickup lifts the count past 25, and a
    /// count equal to the threshold neither triggers nor re-arms.
    /// </summary>
    bool lowAmmoWarning_Bullets = true;
    int lowAmmoWarning_Bullets_Threshold = 25;

    bool lowAmmoWarning_Shells = true;
    int lowAmmoWarning_Shells_Threshold = 4;

    bool lowAmmoWarning_HeavyBullets = true;
    int lowAmmoWarning_HeavyBullets_Threshold = 30;

    bool lowAmmoWarning_Rockets = true;
    int lowAmmoWarning_Rockets_Threshold = 3;

    bool lowAmmoWarning_Plasma = true;
    int lowAmmoWarning_Plasma_Threshold = 40;

    bool lowAmmoWarning_Nails = true;
    int lowAmmoWarning_Nails_Threshold = 30;

    bool lowAmmoWarning_Tickets = true;
    int lowAmmoWarning_Tickets_Threshold = 1;

    /// <summary>
    /// Within this class HeroTime is read only in LoadFromSaveData. The ammo methods have no case
    /// for it, so GetAmmo returns 0 and AddAmmo and ConsumeAmmo change no count for it.
    /// </summary>
    public enum AmmoType
    {
        NotSet = 0,
        Bullets = 1,
        Shells = 2,
        HeavyBullets = 3,
        Rockets = 4,
        Plasma = 5,
        Nails = 6,
        Tickets = 7,

        HeroTime = 8
    }

    /// <summary>
    /// Only Red, Green, Blue and Teratek have backing flags. UnlockKey ignores the other values,
    /// and CheckKey returns false for them.
    /// </summary>
    public enum KeyType
    {
        NotSet = 0,
        Red = 1,
        Green = 2,
        Blue = 3,
        Extra1 = 4,
        Extra2 = 5,
        Extra3 = 6,
        Extra4 = 7,
        Extra5 = 8,
        Extra6 = 9,
        Extra7 = 10,
        Teratek = 11
    }

    public enum WeaponType
    {
        None = 0,
        Magnums = 1,
        Uzis = 2,
        Waster = 3,
        Boomer = 4,
        Reaper = 5,
        Launcher = 6,
        Nailgun = 7,
        Telefragger = 8,
        Decimator = 9,
        Ion = 10,
        MicroMissileLauncher = 11,
        GrappleHook = 12,
        PowerFist = 13
    }

    /// <summary>
    /// Sets each count to its static cap. Start calls this after loading, so saved values cannot
    /// overwrite the full counts that the infinite-ammo chip grants.
    /// </summary>
    public void MaxOutAllAmmo()
    {
        ammoBullets = maxAmmoBullets;
        ammoShells = maxAmmoShells;
        ammoHeavyBullets = maxAmmoHeavyBullets;
        ammoRockets = maxAmmoRockets;
        ammoPlasma = maxAmmoPlasma;
        ammoNails = maxAmmoNails;
        ammoTickets = maxAmmoTickets;
    }

    public void UnlockKey(KeyType type)
    {
        // Only ever sets a flag to true. In this class a key flag goes back to false only when
        // LoadFromSaveData reads a zero from the save.
        switch (type)
        {
            case KeyType.Blue:
                hasBlueKey = true;
                break;
            case KeyType.Red:
                hasRedKey = true;
                break;
            case KeyType.Green:
                hasGreenKey = true;
                break;
            case KeyType.Teratek:
                hasTeratekKey = true;
                break;
        }
    }

    /// <summary>
    /// Returns false only when the count already sat at its cap before the add, and the clamp still
    /// runs in that case. For example, bullets at 290 plus 20 clamp to 300 and return true, while a
    /// later add at 300 returns false and changes nothing. Types without a case return true.
    /// </summary>
    public bool AddAmmo(AmmoType type, int amount)
    {
        bool success = true;

        switch (type)
        {
            case AmmoType.Bullets:
                if (ammoBullets == maxAmmoBullets)
                {
                    success = false;
                }
                // The clamp also floors the count at 0, so a negative amount can lower the count
                // but never below zero.
                ammoBullets = Mathf.Clamp(ammoBullets + amount, 0, maxAmmoBullets);
                // The warning re-arms only once the count is strictly above the threshold, so a
                // pickup that leaves the count exactly at the threshold keeps the prompt silenced.
                if (lowAmmoWarning_Bullets == false)
                {
                    if (ammoBullets > lowAmmoWarning_Bullets_Threshold)
                    {
                        lowAmmoWarning_Bullets = true;
                    }
                }
                break;

            case AmmoType.Shells:
                if (ammoShells == maxAmmoShells)
                {
                    success = false;
                }
                ammoShells = Mathf.Clamp(ammoShells + amount, 0, maxAmmoShells);
                if (lowAmmoWarning_Shells == false)
                {
                    if (ammoShells > lowAmmoWarning_Shells_Threshold)
                    {
                        lowAmmoWarning_Shells = true;
                    }
                }
                break;

            case AmmoType.HeavyBullets:
                if (ammoHeavyBullets == maxAmmoHeavyBullets)
                {
                    success = false;
                }
                ammoHeavyBullets = Mathf.Clamp(ammoHeavyBullets + amount, 0, maxAmmoHeavyBullets);
                if (lowAmmoWarning_HeavyBullets == false)
                {
                    if (ammoHeavyBullets > lowAmmoWarning_HeavyBullets_Threshold)
                    {
                        lowAmmoWarning_HeavyBullets = true;
                    }
                }
                break;

            case AmmoType.Rockets:
                if (ammoRockets == maxAmmoRockets)
                {
                    success = false;
                }
                ammoRockets = Mathf.Clamp(ammoRockets + amount, 0, maxAmmoRockets);
                if (lowAmmoWarning_Rockets == false)
                {
                    if (ammoRockets > lowAmmoWarning_Rockets_Threshold)
                    {
                        lowAmmoWarning_Rockets = true;
                    }
                }
                break;

            case AmmoType.Plasma:
                if (ammoPlasma == maxAmmoPlasma)
                {
                    success = false;
                }
                ammoPlasma = Mathf.Clamp(ammoPlasma + amount, 0, maxAmmoPlasma);
                if (lowAmmoWarning_Plasma == false)
                {
                    if (ammoPlasma > lowAmmoWarning_Plasma_Threshold)
                    {
                        lowAmmoWarning_Plasma = true;
                    }
                }
                break;

            case AmmoType.Nails:
                if (ammoNails == maxAmmoNails)
                {
                    success = false;
                }
                ammoNails = Mathf.Clamp(ammoNails + amount, 0, maxAmmoNails);
                if (lowAmmoWarning_Nails == false)
                {
                    if (ammoNails > lowAmmoWarning_Nails_Threshold)
                    {
                        lowAmmoWarning_Nails = true;
                    }
                }
                break;

            case AmmoType.Tickets:
                if (ammoTickets == maxAmmoTickets)
                {
                    success = false;
                }
                ammoTickets = Mathf.Clamp(ammoTickets + amount, 0, maxAmmoTickets);
                if (lowAmmoWarning_Tickets == false)
                {
                    if (ammoTickets > lowAmmoWarning_Tickets_Threshold)
                    {
                        lowAmmoWarning_Tickets = true;
                    }
                }
                break;
        }

        return success;
    }

    /// <summary>
    /// Returns the same counts as GetCurrentAmmoFromType; NotSet and HeroTime give 0.
    /// </summary>
    public int GetAmmo(AmmoType type)
    {
        switch (type)
        {
            case AmmoType.Bullets:
                return ammoBullets;

            case AmmoType.Shells:
                return ammoShells;

            case AmmoType.HeavyBullets:
                return ammoHeavyBullets;

            case AmmoType.Nails:
                return ammoNails;

            case AmmoType.Plasma:
                return ammoPlasma;

            case AmmoType.Tickets:
                return ammoTickets;

            case AmmoType.Rockets:
                return ammoRockets;

            default:
                return 0;
        }
    }

    public int GetCurrentAmmoFromType(AmmoType type)
    {
        switch (type)
        {
            case AmmoType.Bullets:
                return ammoBullets;

            case AmmoType.HeavyBullets:
                return ammoHeavyBullets;

            case AmmoType.Shells:
                return ammoShells;

            case AmmoType.Rockets:
                return ammoRockets;

            case AmmoType.Plasma:
                return ammoPlasma;

            case AmmoType.Nails:
                return ammoNails;

            case AmmoType.Tickets:
                return ammoTickets;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns the static cap for the type, or 0 for NotSet and HeroTime.
    /// </summary>
    public int GetMaxAmmoFromType(AmmoType type)
    {
        switch (type)
        {
            case AmmoType.Bullets:
                return maxAmmoBullets;

            case AmmoType.HeavyBullets:
                return maxAmmoHeavyBullets;

            case AmmoType.Shells:
                return maxAmmoShells;

            case AmmoType.Rockets:
                return maxAmmoRockets;

            case AmmoType.Plasma:
                return maxAmmoPlasma;

            case AmmoType.Nails:
                return maxAmmoNails;

            case AmmoType.Tickets:
                return maxAmmoTickets;

            default:
                return 0;
        }
    }

    public bool ConsumeAmmo(AmmoType type, int amount)
    {
        // With the unlimited-ammo cheat or the infinite-ammo tech chip active, reports success
        // without touching any count or warning flag.
        if (PlayerController.main.cheatUnlimitedAmmo || UserPersistentData.upd.TechChip_IsActive(BootKitUiFlowController.BootKitChip.Techchip_InfiniteAmmo))
        {
            return true;
        }

        switch (type)
        {
            case AmmoType.Bullets:
                // An amount larger than the count fails with nothing spent. Needing 2 with 1 left
                // returns false, and the count stays at 1.
                if (ammoBullets < amount)
                {
                    return false;
                }
                ammoBullets = Mathf.Clamp(ammoBullets - amount, 0, maxAmmoBullets);
                // Warns once when the count crosses below the threshold. The cleared flag then
                // blocks repeat prompts until AddAmmo re-arms it.
                if (lowAmmoWarning_Bullets == true)
                {
                    if (ammoBullets < lowAmmoWarning_Bullets_Threshold)
                    {
                        lowAmmoWarning_Bullets = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.Shells:
                if (ammoShells < amount)
                {
                    return false;
                }
                ammoShells = Mathf.Clamp(ammoShells - amount, 0, maxAmmoShells);
                if (lowAmmoWarning_Shells == true)
                {
                    if (ammoShells < lowAmmoWarning_Shells_Threshold)
                    {
                        lowAmmoWarning_Shells = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.HeavyBullets:
                if (ammoHeavyBullets < amount)
                {
                    return false;
                }

                ammoHeavyBullets = Mathf.Clamp(ammoHeavyBullets - amount, 0, maxAmmoHeavyBullets);
                if (lowAmmoWarning_HeavyBullets == true)
                {
                    if (ammoHeavyBullets < lowAmmoWarning_HeavyBullets_Threshold)
                    {
                        lowAmmoWarning_HeavyBullets = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.Rockets:
                if (ammoRockets < amount)
                {
                    return false;
                }
                ammoRockets = Mathf.Clamp(ammoRockets - amount, 0, maxAmmoRockets);
                // Rockets at 4 minus one shot leave 3, which is not below the threshold of 3, so
                // no prompt appears; the next shot, down to 2, shows it.
                if (lowAmmoWarning_Rockets == true)
                {
                    if (ammoRockets < lowAmmoWarning_Rockets_Threshold)
                    {
                        lowAmmoWarning_Rockets = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.Plasma:
                if (ammoPlasma < amount)
                {
                    return false;
                }
                ammoPlasma = Mathf.Clamp(ammoPlasma - amount, 0, maxAmmoPlasma);
                if (lowAmmoWarning_Plasma == true)
                {
                    if (ammoPlasma < lowAmmoWarning_Plasma_Threshold)
                    {
                        lowAmmoWarning_Plasma = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.Nails:
                if (ammoNails < amount)
                {
                    return false;
                }
                ammoNails = Mathf.Clamp(ammoNails - amount, 0, maxAmmoNails);
                if (lowAmmoWarning_Nails == true)
                {
                    if (ammoNails < lowAmmoWarning_Nails_Threshold)
                    {
                        lowAmmoWarning_Nails = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;

            case AmmoType.Tickets:
                if (ammoTickets < amount)
                {
                    return false;
                }

                ammoTickets = Mathf.Clamp(ammoTickets - amount, 0, maxAmmoTickets);
                // The ticket threshold is 1, so this prompt appears when the count reaches 0.
                if (lowAmmoWarning_Tickets == true)
                {
                    if (ammoTickets < lowAmmoWarning_Tickets_Threshold)
                    {
                        lowAmmoWarning_Tickets = false;
                        UiController.main.uiPrompt.PromptLowAmmo();
                    }
                }
                break;
        }
        // Types without a case also reach this line and report success without spending anything.
        return true;
    }

    /// <summary>
    /// Reads the four key flags; any other key type reports false.
    /// </summary>
    public bool CheckKey(KeyType key)
    {
        switch (key)
        {
            case KeyType.Blue:
                return hasBlueKey;

            case KeyType.Red:
                return hasRedKey;

            case KeyType.Green:
                return hasGreenKey;

            case KeyType.Teratek:
                return hasTeratekKey;

            default:
                return false;
        }

    }

    /// <summary>
    /// Returns true when the pickup unlocked the weapon or AddAmmo found room for its ammo. A
    /// repeat pickup of a weapon whose ammo is already full therefore returns false.
    /// </summary>
    public bool GiveWeapon(WeaponType type, int giveAmmo)
    {
        AmmoType ammoType = AmmoType.NotSet;
        // Maps each weapon to the ammo it uses. Both shotguns share Shells, Uzis and Reaper share
        // HeavyBullets, and Decimator and Telefragger share Plasma.
        switch (type)
        {
            case WeaponType.Magnums:
                ammoType = AmmoType.Bullets;
                break;

            case WeaponType.Uzis:
                ammoType = AmmoType.HeavyBullets;
                break;

            case WeaponType.Waster:
                ammoType = AmmoType.Shells;
                break;

            case WeaponType.Boomer:
                ammoType = AmmoType.Shells;
                break;

            case WeaponType.Reaper:
                ammoType = AmmoType.HeavyBullets;
                break;

            case WeaponType.Launcher:
                ammoType = AmmoType.Rockets;
                break;

            case WeaponType.Nailgun:
                ammoType = AmmoType.Nails;
                break;

            case WeaponType.Decimator:
                ammoType = AmmoType.Plasma;
                break;

            case WeaponType.Telefragger:
                ammoType = AmmoType.Plasma;
                break;

            case WeaponType.Ion:
                ammoType = AmmoType.Tickets;
                break;
        }

        // Ammo is added before the unlock check, so a first pickup both unlocks the weapon and
        // adds giveAmmo. AddAmmo returns false only when that ammo type was already full.
        bool ammoPickedUp = PlayerController.main.inventory.AddAmmo(ammoType, giveAmmo);
        bool equippedWeapon = false;
        bool checkpointSave = false;

        switch (type)
        {
            // equippedWeapon is read before the unlock flag is set, so it is true only on the
            // first pickup. A first pickup equips the weapon, names it in the prompt and sets its
            // saved level state to 1, which LoadFromSaveData later reads as unlocked. A repeat
            // pickup shows only an ammo message, and only if ammo was added.
            case WeaponType.Magnums:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Magnums);
                PlayerController.main.inventory.weaponUnlocked_Magnums = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP MAGNUMS");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_magnums = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " BULLETS");
                }
                break;

            case WeaponType.Uzis:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Uzis);
                PlayerController.main.inventory.weaponUnlocked_Uzis = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP UZIS");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " HEAVY BULLETS");
                }
                break;

            case WeaponType.Waster:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Waster);
                PlayerController.main.inventory.weaponUnlocked_Waster = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A WASTER SHOTGUN");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " SHELLS");
                }
                break;

            case WeaponType.Boomer:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Boomer);
                PlayerController.main.inventory.weaponUnlocked_Boomer = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A BOOMER SHOTGUN");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " SHELLS");
                }
                break;

            case WeaponType.Reaper:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Reaper);
                PlayerController.main.inventory.weaponUnlocked_Reaper = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A TWINCENDIARY MINIGUN");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " HEAVY BULLETS");
                }
                break;

            case WeaponType.Launcher:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Launcher);
                PlayerController.main.inventory.weaponUnlocked_Launcher = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A LAUNCHER");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_launcher = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " ROCKETS");
                }
                break;

            case WeaponType.Nailgun:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Nailgun);
                PlayerController.main.inventory.weaponUnlocked_Nailgun = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A NAILER");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_nailgun = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " NAILS");
                }
                break;

            case WeaponType.Telefragger:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Telefragger);
                PlayerController.main.inventory.weaponUnlocked_Telefragger = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A TELEFRAGGER");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_telefragger = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " PLASMA ROUNDS");
                }
                break;

            case WeaponType.Decimator:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Decimator);
                PlayerController.main.inventory.weaponUnlocked_Decimator = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP A DECIMATOR");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_decimator = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " PLASMA ROUNDS");
                }
                break;

            case WeaponType.Ion:
                equippedWeapon = !(PlayerController.main.inventory.weaponUnlocked_Ion);
                PlayerController.main.inventory.weaponUnlocked_Ion = true;
                if (equippedWeapon)
                {
                    if (checkpointSave == false)
                    {
                        PlayerController.main.weaponManager.EquipWeapon(type);
                    }
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP AN ION BLASTER... GLASS'EM!");
                    UserPersistentData.upd.upd_core.upd_weapons_levelState_ion = 1;
                }
                else if (ammoPickedUp)
                {
                    UiController.main.uiPrompt.AddToUpperStack("PICKED UP " + giveAmmo.ToString() + " ION TICKETS");
                }
                break;
            default:
                break;
        }

        if (equippedWeapon || ammoPickedUp)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores a starting loadout: only magnums unlocked, both abilities cleared, 150 bullets and
    /// no other ammo. Keys and zhen keep their current values.
    /// </summary>
    public void Reset()
    {
        weaponUnlocked_Magnums = true;
        weaponUnlocked_Uzis = false;
        weaponUnlocked_Waster = false;
        weaponUnlocked_Boomer = false;
        weaponUnlocked_Reaper = false;
        weaponUnlocked_Launcher = false;
        weaponUnlocked_Nailgun = false;
        weaponUnlocked_Telefragger = false;
        weaponUnlocked_Decimator = false;
        weaponUnlocked_Ion = false;
        abilityUnlocked_WallRunning = false;
        abilityUnlocked_MicroMissiles = false;
        ammoBullets = 150;
        ammoShells = 0;
        ammoHeavyBullets = 0;
        ammoRockets = 0;
        ammoPlasma = 0;
        ammoNails = 0;
        ammoTickets = 0;
        // Sets the weapon manager's current weapon to the magnums' HudWeapon, the only weapon left
        // unlocked.
        PlayerController.main.weaponManager.currentWeapon = PlayerController.main.weaponManager.magnums.GetComponent<HudWeapon>();
    }

    /// <summary>
    /// Key flags are written by UnlockKey and LoadFromSaveData and saved as 1 or 0 by SetSaveData.
    /// </summary>
    public bool hasRedKey;
    public bool hasGreenKey;
    public bool hasBlueKey;
    public bool hasTeratekKey;

    /// <summary>
    /// Currency balance: GiveZhen adds to it without a cap, and SubtractZhen refuses any amount
    /// that would take it below zero.
    /// </summary>
    public int currentZhen;

    public void Start()
    {
        //Display current values to UI.
        UiController.main.uiVitals.UpdateHealth(PlayerController.main.vitalsComponent.currentHealth, UiVitals.FlashType.None);
        UiController.main.uiVitals.UpdateArmor(PlayerController.main.vitalsComponent.currentArmor, UiVitals.FlashType.None);

        // A zero bullet count is raised to 150 before the save data is applied.
        if (ammoBullets == 0)
        {
            ammoBullets = 150;
        }

        // Loads the saved state before the chip check below, so MaxOutAllAmmo acts on the loaded
        // counts instead of being overwritten by them.
        LoadFromSaveData();

        if (UserPersistentData.upd.TechChip_IsActive(BootKitUiFlowController.BootKitChip.Techchip_InfiniteAmmo))
        {
            MaxOutAllAmmo();
        }
    }

    /// <summary>
    /// Shows "+amount" in the zhen increase label in opaque white, then adds the amount to the
    /// balance. For example, 25 shows "+25" and raises a balance of 100 to 125.
    /// </summary>
    public void GiveZhen(int amount)
    {
        UiController.main.uiZhenIncrease.text = "+" + amount.ToString();
        UiController.main.uiZhenIncrease.color = new Color(1, 1, 1, 1);
        currentZhen += amount;
    }

    /// <summary>
    /// Spending exactly the balance is allowed: 50 of 50 leaves 0 and returns true, while 60 of 50
    /// returns false and leaves 50.
    /// </summary>
    public bool SubtractZhen(int amount)
    {
        if (amount > currentZhen)
        {
            return false;
        }
        currentZhen -= amount;
        return true;
    }

    /// <summary>
    /// Writes zhen, ammo and keys into UserPersistentData. Weapon unlocks are not written here;
    /// GiveWeapon saves them as level states.
    /// </summary>
    public void SetSaveData()
    {
        UserPersistentData.upd.upd_core.upd_vitals_zhen = currentZhen;

        // Ammo_Set takes its counts in this order: bullets, heavy bullets, a zero, nails, plasma,
        // rockets, shells, tickets.
        UserPersistentData.upd.Ammo_Set(ammoBullets, ammoHeavyBullets, 0, ammoNails, ammoPlasma, ammoRockets, ammoShells, ammoTickets);
        // Keys are stored as 1 or 0, and LoadFromSaveData reads any value above 0 as held.
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_redKeyClaimed = hasRedKey ? 1 : 0;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_greenKeyClaimed = hasGreenKey ? 1 : 0;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_blueKeyClaimed = hasBlueKey ? 1 : 0;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_teratekKeyClaimed = hasTeratekKey ? 1 : 0;
    }

    /// <summary>
    /// Counterpart of SetSaveData that also reads the weapon level states and the hero time count.
    /// </summary>
    public void LoadFromSaveData()
    {
        currentZhen = UserPersistentData.upd.upd_core.upd_vitals_zhen;
        hasBlueKey = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_blueKeyClaimed > 0;
        hasRedKey = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_redKeyClaimed > 0;
        hasGreenKey = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_greenKeyClaimed > 0;
        hasTeratekKey = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_teratekKeyClaimed > 0;
        // Resets the key UI once all four key flags have been set from the save.
        UiController.main.uiVitals.ResetKeyUi();

        // Magnums are unlocked whatever the save holds. Each other weapon unlocks when its saved
        // level state is above 0, which GiveWeapon sets to 1.
        weaponUnlocked_Magnums = true;
        weaponUnlocked_Uzis = UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis > 0;
        weaponUnlocked_Waster = UserPersistentData.upd.upd_core.upd_weapons_levelState_waster > 0;
        weaponUnlocked_Boomer = UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer > 0;
        weaponUnlocked_Reaper = UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper > 0;
        weaponUnlocked_Launcher = UserPersistentData.upd.upd_core.upd_weapons_levelState_launcher > 0;
        weaponUnlocked_Nailgun = UserPersistentData.upd.upd_core.upd_weapons_levelState_nailgun > 0;
        weaponUnlocked_Telefragger = UserPersistentData.upd.upd_core.upd_weapons_levelState_telefragger > 0;
        weaponUnlocked_Decimator = UserPersistentData.upd.upd_core.upd_weapons_levelState_decimator > 0;
        weaponUnlocked_Ion = UserPersistentData.upd.upd_core.upd_weapons_levelState_ion > 0;

        ammoBullets = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Bullets);
        ammoHeavyBullets = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.HeavyBullets);
        ammoNails = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Nails);
        ammoPlasma = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Plasma);
        ammoRockets = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Rockets);
        ammoShells = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Shells);
        ammoTickets = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.Tickets);
        // The hero time count is read through the HeroTime ammo type but stored on the player's
        // hero time component rather than in this class.
        PlayerController.main.playerHeroTimeComponent.heroTimeCount = UserPersistentData.upd.Weapons_GetAmmo(AmmoType.HeroTime);
    }
}
