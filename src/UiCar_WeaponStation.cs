/*
 * Runs the weapon upgrade screen against PlayerProgression.main. Hover methods fill the title,
 * state and description texts for one weapon's upgrade level. UpdateElements shows only owned
 * weapons' trees, the chip count and which level buttons can be clicked. Upgrade methods go
 * through ConfigureUpgradePrompt, which checks chips and order and records the weapon index;
 * ConfirmPurchase then applies that upgrade and refreshes, while DiscardUpgradePrompt clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCar_WeaponStation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static UiCar_WeaponStation main;
    
    private string promptAquired = "-- UPGRADE AQUIRED --";
    private string promptAlreadyHas = "-- YOU HAS THIS --";
    private string promptLocked = ":: LOCKED ::";

    /// <summary>
    /// Indexed by weapon: 0 Blaster, 1 Waster, 2 Ssg, 3 Raptor, 4 Reaper, 5 Launcher, matching the
    /// indices the Hover and Upgrade methods use.
    /// </summary>
    public string[] weaponNames;
    
    public GameObject upgradePrompt;
    public Text uiUpgradePromptPurchase;
    public Text uiUpgradePromptContext;

    public Text uiTitle;
    public Text uiUpgradeState;
    public Text uiUpgradeDescription;
    
    public Text uiChipCount;

    public GameObject upgradeTreeBlaster;
    public GameObject upgradeTreeWaster;
    public GameObject upgradeTreeSsg;
    public GameObject upgradeTreeRaptor;
    public GameObject upgradeTreeReaper;
    public GameObject upgradeTreeLauncher;

    public TurboUi_Button[] buttonsBlaster;
    public TurboUi_Button[] buttonsWaster;
    public TurboUi_Button[] buttonsSsg;
    public TurboUi_Button[] buttonsRaptor;
    public TurboUi_Button[] buttonsReaper;
    public TurboUi_Button[] buttonsLauncher;
    
    /// <summary>
    /// Each descriptions array is indexed by upgrade level, so it needs an entry for every level
    /// its Hover method is called with.
    /// </summary>
    [TextArea(3, 10)]
    public string[] descriptionsBlaster;
    [TextArea(3, 10)]
    public string[] descriptionsWaster;
    [TextArea(3, 10)]
    public string[] descriptionsSsg;
    [TextArea(3, 10)]
    public string[] descriptionsRaptor;
    [TextArea(3, 10)]
    public string[] descriptionsReaper;
    [TextArea(3, 10)]
    public string[] descriptionsLauncher;

    [TextArea(3, 10)]
    public string[] descriptionsTelefragger;
    [TextArea(3, 10)]
    public string[] descriptionsSonic;
    [TextArea(3, 10)]
    public string[] descriptionsIon;

    public string secFireBlaster;
    public string secFireWaster;
    public string secFireSsg;
    public string secFireRaptor;
    public string secFireReaper;
    public string secFireLauncher;
    public string secFireTelefragger;
    public string secFireSonic;
    public string secFireIon;

    public AudioClip promptErrorSound;
    public AudioClip promptPurchaseUpgradeSound;

    /// <summary>
    /// Weapon index awaiting confirmation; it is 0 after a discard, and ConfirmPurchase does
    /// nothing with that value.
    /// </summary>
    private int purchaseUpgradeWeaponIndex = 0;
    
    void Awake()
    {
        main = this;
    }

    /// <summary>
    /// Refreshes every time the screen is enabled, so it shows current progression.
    /// </summary>
    void OnEnable()
    {
        UpdateElements();
    }

    public void ClearDescription()
    {
        uiTitle.text = " "; // unfortunately this should be a space to retain its height
        uiUpgradeState.text = " ";
        uiUpgradeDescription.text = " ";
    }

    // UPGRADE POPUPS
    public void HoverBlaster(int level)
    {
        // The price shown equals the level number: 1 chip for level 1 and 2 for level 2, matching
        // the check in ConfigureUpgradePrompt.
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        // The title numbers levels from one, so level 0 shows as V01 and level 2 as V03.
        uiTitle.text = "-- " + weaponNames[0] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        // Level 0 always reads as owned. Otherwise the progression level decides: above the
        // hovered level means acquired, below means locked, and equal means the purchase offer.
        // With weaponLevel_Blaster at 1, level 1 offers a purchase and level 2 is locked.
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Blaster > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Blaster < level ? promptLocked : 
            promptUpgradePurchase;
        // Level 2 gets the "DUEL WIELDED" header before the upper-cased description.
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsBlaster[level].ToUpper();
    }

    public void HoverWaster(int level)
    {
        // This and the other Hover methods below follow the same rules as HoverBlaster, using
        // their own progression level, weaponNames index and descriptions array.
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        uiTitle.text = "-- " + weaponNames[1] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Waster > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Waster < level ? promptLocked : 
            promptUpgradePurchase;
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsWaster[level].ToUpper();
    }

    public void HoverSsg(int level)
    {
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        uiTitle.text = "-- " + weaponNames[2] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Ssg > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Ssg < level ? promptLocked : 
            promptUpgradePurchase;
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsSsg[level].ToUpper();
    }

    public void HoverRaptor(int level)
    {
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        uiTitle.text = "-- " + weaponNames[3] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Raptor > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Raptor < level ? promptLocked : 
            promptUpgradePurchase;
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsRaptor[level].ToUpper();
    }

    public void HoverReaper(int level)
    {
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        uiTitle.text = "-- " + weaponNames[4] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Reaper > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Reaper < level ? promptLocked : 
            promptUpgradePurchase;
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsReaper[level].ToUpper();
    }

    public void HoverLauncher(int level)
    {
        string promptUpgradePurchase = "-- AQUIRE FOR " + level.ToString() + " TER0RCHIP[S] --";

        uiTitle.text = "-- " + weaponNames[5] + " --\n" + "V0" + (level + 1).ToString() + " UPGRADE";
        uiUpgradeState.text =
            level == 0 ? promptAlreadyHas :
            PlayerProgression.main.weaponLevel_Launcher > level ? promptAquired :
            PlayerProgression.main.weaponLevel_Launcher < level ? promptLocked : 
            promptUpgradePurchase;
        uiUpgradeDescription.text = (level == 2 ? "DUEL WIELDED\n\n" : "") + descriptionsLauncher[level].ToUpper();
    }

    /// <summary>
    /// Rebuilds visibility and interactivity from PlayerProgression. A weapon's tree appears only
    /// when that weapon's level is above 0.
    /// </summary>
    public void UpdateElements()
    {
        // state of specific upgrade trees
        upgradeTreeBlaster.SetActive(PlayerProgression.main.weaponLevel_Blaster > 0);
        upgradeTreeWaster.SetActive(PlayerProgression.main.weaponLevel_Waster > 0);
        upgradeTreeSsg.SetActive(PlayerProgression.main.weaponLevel_Ssg > 0);
        upgradeTreeRaptor.SetActive(PlayerProgression.main.weaponLevel_Raptor > 0);
        upgradeTreeReaper.SetActive(PlayerProgression.main.weaponLevel_Reaper > 0);
        upgradeTreeLauncher.SetActive(PlayerProgression.main.weaponLevel_Launcher > 0);

        uiChipCount.text = PlayerProgression.main.chips.ToString();

        // buttons interactibility
        for (int i = 0; i < buttonsBlaster.Length; i++)
        {
            // Button i is clickable only from the current level upward; with weaponLevel_Blaster
            // at 2, buttons 0 and 1 are disabled and button 2 stays enabled.
            buttonsBlaster[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Blaster;
        }
        for (int i = 0; i < buttonsWaster.Length; i++)
        {
            buttonsWaster[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Waster;
        }
        for (int i = 0; i < buttonsSsg.Length; i++)
        {
            buttonsSsg[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Ssg;
        }
        for (int i = 0; i < buttonsRaptor.Length; i++)
        {
            buttonsRaptor[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Raptor;
        }
        for (int i = 0; i < buttonsReaper.Length; i++)
        {
            buttonsReaper[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Reaper;
        }
        for (int i = 0; i < buttonsLauncher.Length; i++)
        {
            buttonsLauncher[i].GetComponent<Button>().interactable = i >= PlayerProgression.main.weaponLevel_Launcher;
        }
    }

    public void DiscardUpgradePrompt()
    {
        // Resetting to 0 leaves no weapon pending, so a later ConfirmPurchase applies no upgrade.
        purchaseUpgradeWeaponIndex = 0;
        upgradePrompt.SetActive(false);
    }

    // Waster
    public void UpgradeWaster(int level)
    {
        // Each Upgrade wrapper passes the clicked level, the weapon's current progression level,
        // its weaponNames index and its secondary-fire text.
        ConfigureUpgradePrompt(level, PlayerProgression.main.weaponLevel_Waster, 1, secFireWaster);
    }
    // Ssg
    public void UpgradeSsg(int level)
    {
        ConfigureUpgradePrompt(level, PlayerProgression.main.weaponLevel_Ssg, 2, secFireSsg);
    }
    // Raptor
    public void UpgradeRaptor(int level)
    {
        ConfigureUpgradePrompt(level, PlayerProgression.main.weaponLevel_Raptor, 3, secFireRaptor);
    }
    // Reaper
    public void UpgradeReaper(int level)
    {
        ConfigureUpgradePrompt(level, PlayerProgression.main.weaponLevel_Reaper, 4, secFireReaper);
    }
    // Launcher
    public void UpgradeLauncher(int level)
    {
        ConfigureUpgradePrompt(level, PlayerProgression.main.weaponLevel_Launcher, 5, secFireLauncher);
    }
    
    /// <summary>
    /// Plays the error sound and returns when chips fall short of the price (1 for level 1,
    /// otherwise 2), or when level 2 is asked for while the weapon is still at level 1. Since
    /// &amp;&amp; binds tighter than ||, the two tests are separate reasons. For example, 1 chip
    /// with level 2 fails, and 3 chips with level 2 and inputWeaponLevel 1 also fails.
    /// </summary>
    public void ConfigureUpgradePrompt(int level, int inputWeaponLevel, int inputWeaponIndex, string secondaryFireDescription)
    {
        // can afford?
        if (PlayerProgression.main.chips < (level == 1 ? 1 : 2) || level == 2 && inputWeaponLevel == 1)
        {
            CarMenuController.main.PlaySoundOnMain(promptErrorSound); // play error sound
            return;
        }
        
        // ConfirmPurchase reads this index. The prompt stays open until ConfirmPurchase or
        // DiscardUpgradePrompt hides it.
        purchaseUpgradeWeaponIndex = inputWeaponIndex;
        upgradePrompt.SetActive(true);
        uiUpgradePromptPurchase.text = "PURCHASE UPGRADE FOR " + level.ToString() + " TER0RCHIP[S]?";
        // Level 1 shows the weapon's secondary-fire text and any other level shows "DUEL
        // WIELDING"; for example, Raptor level 1 reads weaponNames[3], then " V02 - ", then
        // secFireRaptor upper-cased.
        uiUpgradePromptContext.text = weaponNames[inputWeaponIndex] + " V0" + (level + 1).ToString() +
                                      " - " + (level == 1 ? secondaryFireDescription.ToUpper() : "DUEL WIELDING");
    }
    
    /// <summary>
    /// Applies the upgrade for the index saved by ConfigureUpgradePrompt; chips are not changed
    /// here. An index of 0 matches no case, so no upgrade is applied, yet the success sound, hiding
    /// and refresh still run.
    /// </summary>
    public void ConfirmPurchase()
    {
        switch (purchaseUpgradeWeaponIndex)
        {
                case 1: // Waster
                    PlayerProgression.main.UpgradeWaster();
                    break;
                case 2: // Ssg
                    PlayerProgression.main.UpgradeSsg();
                    break;
                case 3: // Raptor
                    PlayerProgression.main.UpgradeRaptor();
                    break;
                case 4: // Reaper
                    PlayerProgression.main.UpgradeReaper();
                    break;
                case 5: // Launcher
                    PlayerProgression.main.UpgradeLauncher();
                    break;
        }

        // play upgraded success sound!
        CarMenuController.main.PlaySoundOnMain(promptPurchaseUpgradeSound);
        
        upgradePrompt.SetActive(false);
        // Refreshes the screen so the trees, chip count and button states reflect the upgrade.
        UpdateElements();
    }
}
