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
        
    }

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
    }

    public void Back()
    {
        if (CacheFromUserSelection())
            areYouSurePrompt.GetComponent<UIC_Window>().ActivateMenu();
        else
        {
            settingsMenu.ActivateMenu();
            DeactivateMenu();
        }
    }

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

    public void RestoreDefaultSettings()
    {
        restoreAreYouSurePrompt.GetComponent<UIC_Window>().DeactivateMenu();
        foreach (GameOption option in options)
        {
            option.currentValue = option.defaultSetting;
            option.newValue = option.defaultSetting;
        }
        LoadSettingsFromConfig();
        CacheFromUserSelection();
    }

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
