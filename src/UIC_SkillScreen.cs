/*
 * Skill selection window: it sets the player's skill index, activates a follow-up object if one is
 * given, then closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIC_SkillScreen : UIC_Window
{
    public Image skillThumbnail;
    public Sprite[] skillSprites;

    public UIC_SettingsMenu settings;

    public GameObject postIntroTrigger;

    public void SetSkillSprinte(int sprite)
    {
        // The index must be within skillSprites. overrideSprite changes the displayed sprite
        // without replacing the base sprite.
        skillThumbnail.overrideSprite = skillSprites[sprite];
    }

    public void GotoSettings()
    {
        settings.ActivateMenu();
        DeactivateMenu();
    }

    public void SetSkill(int skill)
    {
        PlayerController.main.currentSkill = skill;
        if (postIntroTrigger)
        {
            postIntroTrigger.SetActive(true);
        }
        DeactivateMenu();
    }
}
