/*
 * Shows health, armor and key-card state on the HUD and fades short coloured screen flashes.
 * UpdateHealth and UpdateArmor write the counter text and bar fill, then may call Flash, which
 * sets one of four alpha values to 0.5. FixedUpdate then lowers each positive alpha and recolours
 * its image until the alpha reaches zero. ResetKeyUi sets the key icons from
 * PlayerController.main.inventory, and KeyFoundUi switches them on one at a time. HideAll and
 * RevertFromDeath disable and restore the counters, key images and background images as a set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiVitals : MonoBehaviour
{
    #region PROPERTIES
    public Text healthCounter;
    public Text armorCounter;
    public Image healthBar;
    public Image armorBar;
    public Image flashDamageImage;
    float flashDamageAlpha;
    public Image flashGainHealthImage;
    float flashGainHealthAlpha;
    public Image flashPickupImage;
    float flashPickupAlpha;
    public Image flashDashImage;
    public float flashDashAlpha;

    public GameObject lowHealthWarning;
    bool isDead;

    // key UI
    public GameObject uiKeyRed;
    public GameObject uiKeyGreen;
    public GameObject uiKeyBlue;
    public GameObject uiTeratekKey;
    public Image[] vitalsBackgroundImages;
    #endregion

    #region FUNCTIONS

    public void ResetKeyUi()
    {
        // Sets every key icon from the inventory and hides the ones the player does not hold,
        // whereas KeyFoundUi only turns icons on.
        uiKeyRed.SetActive(PlayerController.main.inventory.hasRedKey);
        uiKeyBlue.SetActive(PlayerController.main.inventory.hasBlueKey);
        uiKeyGreen.SetActive(PlayerController.main.inventory.hasGreenKey);
        uiTeratekKey.SetActive(PlayerController.main.inventory.hasTeratekKey);
    }

    public void KeyFoundUi(Inventory.KeyType type)
    {
        Debug.Log("KEY FOUND");
        switch (type)
        {
            case Inventory.KeyType.Red:
                uiKeyRed.SetActive(true);
                break;
            case Inventory.KeyType.Green:
                uiKeyGreen.SetActive(true);
                break;
            case Inventory.KeyType.Blue:
                uiKeyBlue.SetActive(true);
                break;
            case Inventory.KeyType.Teratek:
                uiTeratekKey.SetActive(true);
                break;
        }
    }


    public void HideAll()
    {
        // Only the Image components are disabled, so the key GameObjects keep their active state
        // and RevertFromDeath can show them again as they were.
        uiKeyRed.GetComponent<Image>().enabled = false;
        uiKeyGreen.GetComponent<Image>().enabled = false;
        uiKeyBlue.GetComponent<Image>().enabled = false;
        uiTeratekKey.GetComponent<Image>().enabled = false;
        healthCounter.enabled = false;
        armorCounter.enabled = false;

        foreach (Image i in vitalsBackgroundImages)
        {
            i.enabled = false;
        }
    }
    public enum FlashType
    {
        None,
        Red,
        Blue,
        Green,
        Dash
    }

    public void UpdateHealth(int amount, FlashType doFlash)
    {
        healthCounter.text = amount.ToString();
        // Health fills the bar against 100, so 75 gives 0.75. Values above 100 or below 0 give a
        // full or empty bar, while the counter still shows the raw number.
        healthBar.fillAmount = Mathf.Clamp(amount / 100.0f, 0.0f, 1.0f);
        if (doFlash != FlashType.None) Flash(doFlash);
    }

    public void RevertFromDeath()
    {
        healthCounter.enabled = true;
        armorCounter.enabled = true;
        uiKeyRed.GetComponent<Image>().enabled = true;
        uiKeyGreen.GetComponent<Image>().enabled = true;
        uiKeyBlue.GetComponent<Image>().enabled = true;
        uiTeratekKey.GetComponent<Image>().enabled = true;

        foreach (Image i in vitalsBackgroundImages)
        {
            i.enabled = true;
        }
    }

    public void UpdateArmor(int amount, FlashType doFlash)
    {
        // Armor is clamped to 0..200 before display, so the text never exceeds 200, and 150 fills
        // the bar to 0.75.
        amount = Mathf.Clamp(amount, 0, 200);
        armorCounter.text = amount.ToString();
        armorBar.fillAmount = Mathf.Clamp(amount / 200.0f, 0.0f, 1.0f);

        if (doFlash != FlashType.None) Flash(doFlash);
    }

    public void Flash(FlashType doFlash)
    {
        switch (doFlash)
        {
            // None returns without touching any alpha.
            default:
                return;
            case FlashType.Red:
                flashDamageAlpha = 0.5f;
                break;
            case FlashType.Blue:
                flashGainHealthAlpha = 0.5f;
                break;
            case FlashType.Green:
                flashPickupAlpha = 0.5f;
                break;
            case FlashType.Dash:
                flashDashAlpha = 0.5f;
                break;
        }
    }

    // Fades out colours
    private void FixedUpdate()
    {
        if (flashDamageAlpha > 0.0f && !isDead)
        {
            // At 2 alpha per second, a 0.5 flash fades out in about 0.25 s. It ends at or just
            // below zero, and after that the image is no longer updated.
            flashDamageAlpha -= Time.deltaTime * 2.0f;
            flashDamageImage.color = new Color(1, 0, 0, flashDamageAlpha);
        }

        if (flashGainHealthAlpha > 0.0f)
        {
            flashGainHealthAlpha -= Time.deltaTime * 2.0f;
            flashGainHealthImage.color = new Color(0, 0, 1, flashGainHealthAlpha);
        }

        if (flashPickupAlpha > 0.0f)
        {
            flashPickupAlpha -= Time.deltaTime * 2.0f;
            flashPickupImage.color = new Color(0.5f, 1, 0.5f, flashPickupAlpha);
        }

        if (flashDashAlpha > 0.0f)
        {
            flashDashAlpha -= Time.deltaTime * 2.0f;
            flashDashImage.color = new Color(1, 1, 1, flashDashAlpha);
        }
    }

    public void LowHealthWarning()
    {
        lowHealthWarning.SetActive(true);
    }
    #endregion
}
