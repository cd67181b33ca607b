/*
 * Options window that binds each GameOption to a slider or dropdown and to an int PlayerPrefs
 * entry keyed by prefix plus option. Values are loaded into the controls on start and on enable,
 * and read back into newValue when checking or applying. currentValue holds the last saved value
 * for comparison. Back asks for confirmation when the controls differ from the saved values, and
 * restore deletes the stored keys so that defaults load.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIC_OptionsMenu : UIC_Window
{
    public GameOption[] options;
    public GameObject areYouSurePrompt;
    public GameObject restoreAreYouSurePrompt;
    public UIC_SettingsMenu settingsMenu;

    private void Start()
    {
        LoadSettingsFromConfig();
    }

    private void OnEnable()
    {
        LoadSettingsFromConfig();
    }

    public void ClearAllSaveData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void LoadSettingsFromConfig()
    {
        foreach (GameOption option in options)
        {
            // The default applies when no key is stored, and a slider takes priority over a
            // dropdown when both are set.
            option.currentValue = option.newValue = PlayerPrefs.GetInt(option.prefix + option.option, option.defaultSetting);
            if (option.useSlider != null)
                option.useSlider.value = option.currentValue;
            else if (option.useDropdown != null)
                option.useDropdown.value = option.currentValue;
        }
    }

    /// <summary>
    /// Copies control values into newValue and reports whether any differ from currentValue. Slider
    /// values are truncated to int.
    /// </summary>
    public bool CacheFromUserSelection()
    {
        int changedOptions = 0;
        foreach (GameOption option in options)
        {
            if (option.useSlider != null)
                option.newValue = (int)option.useSlider.value;
            else if (option.useDropdown != null)
                option.newValue = option.useDropdown.value;
            if (option.currentValue != option.newValue)
                changedOptions++;
        }
        
        if (changedOptions > 0)
            return true;
        else
            return false;
    }

    public void ApplySettings()
    {
        // Refreshes newValue from the controls first, so the saved values match what the controls
        // show now.
        CacheFromUserSelection();
        foreach (GameOption option in options)
        {
            PlayerPrefs.SetInt(option.prefix + option.option, option.newValue);
            option.currentValue = option.newValue;
        }
        PlayerPrefs.Save();
        GameSettings.main.SettingHasApplied();
    }

    public void Back()
    {
        // Unsaved edits open the confirmation prompt. Otherwise this returns straight to the
        // settings menu.
        if (CacheFromUserSelection())
            areYouSurePrompt.GetComponent<UIC_Window>().ActivateMenu();
        else
        {
            settingsMenu.ActivateMenu();
            DeactivateMenu();
        }
    }

    /// <summary>
    /// Leaves without saving, so the edited values are never written to PlayerPrefs.
    /// </summary>
    public void BackConfirmed()
    {
        areYouSurePrompt.GetComponent<UIC_Window>().DeactivateMenu();
        settingsMenu.ActivateMenu();
        DeactivateMenu();
    }

    public void RestoreSettings()
    {
        restoreAreYouSurePrompt.GetComponent<UIC_Window>().ActivateMenu();
    }

    /// <summary>
    /// With the keys deleted, loading falls back to defaultSetting. The controls show the defaults,
    /// and the following cache finds no changes.
    /// </summary>
    public void RestoreDefaultSettings()
    {
        restoreAreYouSurePrompt.GetComponent<UIC_Window>().DeactivateMenu();
        foreach (GameOption option in options)
        {
            option.currentValue = option.defaultSetting;
            option.newValue = option.defaultSetting;
            PlayerPrefs.DeleteKey(option.prefix + option.option);
        }
        LoadSettingsFromConfig();
        CacheFromUserSelection();
    }

    /// <summary>
    /// Inspector-editable option: prefix plus option forms the PlayerPrefs key, and the slider is
    /// read in preference to the dropdown.
    /// </summary>
    [System.Serializable]
    public class GameOption
    {
        public string prefix;
        public string option;
        public int currentValue;
        public int newValue;
        public int defaultSetting;
        public Slider useSlider;
        public Dropdown useDropdown;
    }
}
