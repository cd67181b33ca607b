/*
 * Handles one option inside a SlateUiButton group. A click first reports to the owning button
 * through ToggleClicked and then acts by type. Level start options open the owning button's next
 * menu only while its toggleSecretButton is active. Secret options set a cassette texture and
 * scene from the button's index in its panel. The other types only report the click, and isToggled
 * is a flag changed by SetToggle or Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SlateUiToggleButton: A button within a group that can toggle between options
/// </summary>
public class SlateUiToggleButton : MonoBehaviour
{
    public SlateUiButton buttonBase;
    public Text textDisplay;
    public GameObject tempLockedLevel;

    public enum ToggleButtonType
    {
        RegularToggle,
        LevelSelectBegin,
        LevelSelectBeginSecret,
        DoNothing
    };

    public ToggleButtonType type;
    public bool isToggled;
    public Transform secretMenu;

    /// <summary>
    /// Configure: Set display string
    /// </summary>
    /// <param name="buttonName"></param>
    public void Configure(string buttonName)
    {
        textDisplay.text = buttonName;

        // Only the exact text "locked" shows the lock overlay; other names leave it as it is.
        if (buttonName == "locked")
        {
            tempLockedLevel.SetActive(true);
        }
    }

    /// <summary>
    /// SetToggle: Set toggle
    /// </summary>
    /// <param name="setTo"></param>
    public void SetToggle(bool setTo)
    {
        isToggled = setTo;
    }

    /// <summary>
    /// Toggle: Toggle the button
    /// </summary>
    public void Toggle()
    {
        isToggled = !isToggled;
    }

    /// <summary>
    /// Click
    /// </summary>
    public void Click()
    {
        Debug.Log("Toggle clicked " + textDisplay.text);
        // Reported before the type switch, so every type, DoNothing included, notifies the owning
        // button.
        buttonBase.ToggleClicked();

        switch (type)
        {
            default:
                break;
            case ToggleButtonType.LevelSelectBegin:
                // Without the owning button's secret toggle object active, the level is not
                // started.
                if (!buttonBase.toggleSecretButton.gameObject.activeSelf)
                { return; }

                LevelData.selectedLevelBuildIndex = LevelData.GetLevelIndexFromName(buttonBase.attachedLevelName);
                buttonBase.parentPanel.EnterNewMenu(buttonBase.prefabEnterNewMenu);
                break;
            case ToggleButtonType.LevelSelectBeginSecret:
                // buttonIndexInParent counts only non-blank buttons, so cassetteTextures and
                // e1_cassette_sceneid must follow that order.
                MainMenuController.main.cassetteRenderer.material.SetTexture("_MainTex", MainMenuController.main.cassetteTextures[buttonBase.buttonIndexInParent]);
                LevelData.selectedLevelBuildIndex = LevelData.e1_cassette_sceneid[buttonBase.buttonIndexInParent];
                buttonBase.parentPanel.EnterNewMenu(secretMenu);
                break;
        }

    }
}
