/*
 * Drives one tech-chip slot in the chip selection menu. Awake caches the slot's starting sprite.
 * CheckUnlocked, called by UiTechChipSelect, reads persistent data to decide whether the chip is
 * revealed and swaps the sprite to match. Hover and Click pass this slot to UiTechChipSelect.main,
 * which shows its name, description and sprite. Click also toggles the chip's active state when
 * the chip is unlocked, and Update eases brightness and scale toward their hover targets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTechChipButton : MonoBehaviour
{
    private float lerpScale = 1f;
    /// <summary>
    /// Kept so that a chip reported as locked falls back to its placeholder art instead of keeping
    /// a loaded chip sprite.
    /// </summary>
    private Sprite baseImage_originalSprite;
    bool isHovered = false;
    public bool isValidButton = false;
    public int chipIndex = 0;
    public AudioClip[] soundHover;
    public AudioClip soundActivate;
    public AudioClip soundDeactivate;
    public Image highlightImage;
    public Image baseImage;
    bool chipUnlocked = false;
    private void Awake()
    {
        baseImage_originalSprite = baseImage.sprite;
    }
    public void Hover()
    {
        isHovered = true;
        if (UiTechChipSelect.main.audioSource)
        {
            UiTechChipSelect.main.audioSource.PlayOneShot(soundHover[Random.Range(0, soundHover.Length)]);
        }
        UiTechChipSelect.main.ChipSelected(this);
    }

    public string GetName()
    {
        if (chipUnlocked)
        {
            // Adds " (active)" when the chip is switched on, so the panel shows the toggled state
            // after a click.
            return TechChipData.tchip_name[chipIndex] + (UserPersistentData.upd.TechChip_IsActive(chipIndex) ? " (active)" : "");
        }
        return "Undiscovered";
    }

    public string GetDescription()
    {
        if (chipUnlocked)
        {
            return TechChipData.tchip_desc[chipIndex];
        }
        return "Find all 3 Tech-Chips in a level to unlock!";
    }

    public void Click()
    {
        if (!isValidButton)
            return;
        if (chipUnlocked)
        {
            UserPersistentData.upd.TechChip_Toggle(chipIndex);
            bool isActive = UserPersistentData.upd.TechChip_IsActive(chipIndex);
            UiTechChipSelect.main.audioSource.PlayOneShot(isActive ? soundActivate : soundDeactivate);
        }
        UpdateDisplay();
        UiTechChipSelect.main.ChipSelected(this);
    }
    public void Unhover()
    {
        isHovered = false;
    }

    void Update()
    {
        // The lerp factor is 44 times the frame time. At 60 fps that is about 0.73, so roughly 73%
        // of the remaining gap closes each frame; slower than about 1/44 s per frame, the factor
        // reaches 1 and the value snaps.
        baseImage.color = Color.Lerp(baseImage.color, new Color(1f, 1f, 1f, isHovered ? 1f : 0.7f), 22 * 2f * Time.deltaTime);

        lerpScale = Mathf.Lerp(lerpScale, isHovered ? 1.1f : 1f, 22 * 2f * Time.deltaTime);
        baseImage.transform.localScale = new Vector3(lerpScale, lerpScale, lerpScale);
    }

    void UpdateDisplay()
    {
        highlightImage.enabled = UserPersistentData.upd.TechChip_IsActive(chipIndex);
    }

    public void CheckUnlocked()
    {
        // Whether a chip is unlocked is looked up by the chip's level, not by its index.
        chipUnlocked = UserPersistentData.upd.TechChip_Unlocked(TechChipData.tchip_level[chipIndex]);
        if (chipUnlocked)
        {
            // The path is built from the index, so chip 3 loads "Ui/TechChips/T_Ui_TechChip_3".
            Sprite loadSprite = (Sprite)Resources.Load("Ui/TechChips/T_Ui_TechChip_" + chipIndex, typeof(Sprite));
            baseImage.sprite = loadSprite;
        }
        else if (baseImage_originalSprite != null)
        {
            baseImage.sprite = baseImage_originalSprite;
        }
        UpdateDisplay();
    }
}
