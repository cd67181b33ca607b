/*
 * Drives one entry of a GameMenuSystem menu, configured from a MenuButton description by Instance,
 * which must run before any press or slider change. Toggle and slider buttons read their starting
 * value from PlayerPrefs when a preference key is attached. They write the value back on every
 * change and show it through toggleText or the slider label. Other button types pass presses to
 * the master menu for navigation or spawning a submenu, or load the main loader scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GmsButton : MonoBehaviour
{
    public Text baseText;
    public Text toggleText;
    public Slider slider;
    public Text sliderText;

    public GameMenuSystem.MenuButton buttonInfo;
    public GameMenuSystem master;

    float currentSlider = 0;
    int currentSliderInt = 0;
    int currentToggle = 0;

    public void Instance(GameMenuSystem.MenuButton info, GameMenuSystem setMaster)
    {
        master = setMaster;
        buttonInfo = info;

        baseText.text = buttonInfo.text.ToUpper();
        // Without an attached preference, the cached values keep their zero defaults, so toggles
        // start on the first name and sliders at zero.
        if (!string.IsNullOrEmpty(buttonInfo.attachedPref))
        {
            switch (buttonInfo.type)
            {
                case GameMenuSystem.ButtonType.Toggle:
                    // GetInt returns 0 for a missing key, so an unsaved toggle also starts on its
                    // first name.
                    currentToggle = PlayerPrefs.GetInt(buttonInfo.attachedPref);
                    break;
                case GameMenuSystem.ButtonType.IntSlider:
                    currentSliderInt = PlayerPrefs.GetInt(buttonInfo.attachedPref);
                    break;
                case GameMenuSystem.ButtonType.Slider:
                    currentSlider = PlayerPrefs.GetFloat(buttonInfo.attachedPref);
                    break;
            }
        }

        if (buttonInfo.type == GameMenuSystem.ButtonType.Toggle)
        {
            SetToggle();
        }
        else if(buttonInfo.type == GameMenuSystem.ButtonType.Slider || buttonInfo.type == GameMenuSystem.ButtonType.IntSlider)
        {
            // Passing false pushes the loaded value into the slider instead of only refreshing its
            // label.
            SetSlider(false);
        }

        if(buttonInfo.type == GameMenuSystem.ButtonType.ReturnToMain)
        {
            baseText.color = new Color(1, 0.6f, 0.6f);
        }
    }

    public void MakeFat()
    {
        transform.position -= new Vector3(300, 0, 0);
    }

    /// <summary>
    /// Slider types do nothing here, because their changes arrive through SliderChange.
    /// </summary>
    public void ButtonPress()
    {
        if(buttonInfo.type == GameMenuSystem.ButtonType.Navigate)
        {
            master.Navigate(master.ReturnButtonIndex(buttonInfo.navigateOnPress));
        }
        else if(buttonInfo.type == GameMenuSystem.ButtonType.Toggle)
        {
            currentToggle++;

            // Cycles through toggleNames: with three names the index goes 0, 1, 2, then back to 0.
            if (currentToggle > buttonInfo.toggleNames.Length - 1)
            {
                currentToggle = 0;
            }

            if (!string.IsNullOrEmpty(buttonInfo.attachedPref))
            {
                PlayerPrefs.SetInt(buttonInfo.attachedPref, currentToggle);
                PlayerPrefs.Save();
            }

            SetToggle();
        }
        else if(buttonInfo.type == GameMenuSystem.ButtonType.SpawnMenu)
        {
            master.SpawnMenu(buttonInfo.spawnMenu);
        }
        else if(buttonInfo.type == GameMenuSystem.ButtonType.ReturnToMain)
        {
            SceneManager.LoadScene(1); //at index 1 is the 'main loader' scene. This handles all our game logic and scene transitions.
        }
    }

    /// <summary>
    /// Slider callback: it stores the value as an int or a float depending on the button type,
    /// saves it when a preference is attached, then refreshes only the label.
    /// </summary>
    public void SliderChange(float value)
    {
        if(buttonInfo.type == GameMenuSystem.ButtonType.IntSlider)
        {
            // The cast truncates, but IntSlider sliders are set to whole numbers in SetSlider, so
            // the value is already integral.
            currentSliderInt = (int)value;
        }
        else
        {
            currentSlider = value;
        }

        if (!string.IsNullOrEmpty(buttonInfo.attachedPref))
        {
            
            if(buttonInfo.type == GameMenuSystem.ButtonType.IntSlider)
            {
                PlayerPrefs.SetInt(buttonInfo.attachedPref, currentSliderInt);
            }
            else
            {
                PlayerPrefs.SetFloat(buttonInfo.attachedPref, currentSlider);
            }
            PlayerPrefs.Save();
        }

        // Passing true avoids writing the value back into the slider that just reported it.
        SetSlider(true);
    }

    void SetToggle()
    {
        toggleText.text = buttonInfo.toggleNames[currentToggle].ToUpper();
    }

    /// <summary>
    /// An inactive slider is first switched on and given its whole-number mode and maximum. When
    /// onlySetText is false, the cached value is also copied into the slider.
    /// </summary>
    void SetSlider(bool onlySetText)
    {
        if (!slider.gameObject.activeSelf)
        {
            slider.gameObject.SetActive(true);
            slider.wholeNumbers = (buttonInfo.type == GameMenuSystem.ButtonType.IntSlider) ? true : false;
            slider.maxValue = buttonInfo.sliderMax;
        }
        if (!onlySetText)
        {
            slider.value = (buttonInfo.type == GameMenuSystem.ButtonType.IntSlider) ? currentSliderInt : currentSlider;
        }

        // For an IntSlider with names, an in-range value shows its name. With two names, value 1
        // shows the second name, while value 2 falls through to the number.
        if(buttonInfo.type == GameMenuSystem.ButtonType.IntSlider && (buttonInfo.toggleNames.Length > 0 && slider.value < buttonInfo.toggleNames.Length))
        {
            sliderText.text = buttonInfo.toggleNames[(int)slider.value].ToUpper();
        }
        else
        {
            // Plain sliders, and IntSlider values past the names, show two decimals, so 0.5 shows
            // as 0.50.
            sliderText.text = slider.value.ToString("F2");
        }
    }
}
