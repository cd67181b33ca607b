/*
 * Drives the on-screen crosshair. Each physics step it eases the crosshair's scale back toward 2
 * after ThumpCrosshair enlarges it, then picks a sprite from the HUD style setting, the
 * spread-reduction powerup or the current weapon's mode. Hide and Reveal set isHidden, which the
 * thump, the hit and death indicators and the dash meter check before drawing. Hit and death
 * feedback briefly swap the crosshair image for an indicator in coroutines, and
 * SpawnTemporaryIndicator parents a fading image to the crosshair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiCrosshair : MonoBehaviour
{
    public Image crosshairDeathIndicator;
    public Image crosshairHitIndicator;
    public Image crosshairImage;
    public Image crosshairWallJumpUsed;
    public AudioSource audioSourceImportant;
    public Image crosshairSniperScope;

    /// <summary>
    /// Set by Hide and cleared by Reveal. Reveal re-enables only the crosshair image; the dash
    /// parts come back through UpdateDashIndicator.
    /// </summary>
    private bool isHidden = false;

    public Sprite crosshairBase;
    public Sprite crosshairSpreadReduction;
    public Sprite[] crosshairBlaster;
    public Sprite[] crosshairWaster;
    public Sprite[] crosshairReaper;
    public Sprite[] crosshairRaptor;
    public Sprite[] crosshairSsg;
    public Sprite[] crosshairLauncher;
    public Sprite crosshairPowerup;

    public Image dashIndicator1;
    public Image dashIndicator2;
    public GameObject dashIndicatorBg;

    /// <summary>
    /// The resting scale the crosshair eases back to; ThumpCrosshair jumps to 1.6 times this, which
    /// is 3.2.
    /// </summary>
    Vector3 targetScale = new Vector3(2, 2, 2);

    public void Hide()
    {
        isHidden = true;
        crosshairImage.enabled = false;
        dashIndicator1.enabled = false;
        dashIndicator2.enabled = false;
        dashIndicatorBg.SetActive(false);
    }

    public void Reveal()
    {
        isHidden = false;
        crosshairImage.enabled = true;
    }

    public void ThumpCrosshair()
    {
        if (isHidden == true)
            return;

        crosshairImage.transform.localScale = targetScale * 1.6f;
    }

    /// <summary>
    /// Each step closes 15·deltaTime of the gap to targetScale, which is 30% at a 0.02 s step. A
    /// thump at 3.2 falls to 2.84, then about 2.59, and settles within a fraction of a second.
    /// </summary>
    private void FixedUpdate()
    {
        crosshairImage.transform.localScale = Vector3.Lerp(crosshairImage.transform.localScale, targetScale, 15.0f * Time.deltaTime);
        UpdateCrosshair();
    }

    public void ConfigureCrosshair()
    {
        if (crosshairImage == null)
            return;

        if (GameSettings.main == null)
            return;
    }

    /// <summary>
    /// Priority order: style 3 hides the crosshair, styles 1 and 2 force a fixed sprite, then the
    /// spread-reduction powerup wins, then the weapon switch. Any other style falls through to the
    /// weapon. GameSettings.main and PlayerController.main must both exist every step.
    /// </summary>
    void UpdateCrosshair()
    {
        if (GameSettings.main.HudGetCrosshairStyle() == 3)
        {
            crosshairImage.enabled = false;
            return;
        }
        else
        {
            crosshairImage.enabled = isHidden == false;
        }

        if (GameSettings.main.HudGetCrosshairStyle() == 1)
        {
            crosshairImage.sprite = crosshairSpreadReduction;
            return;
        }

        if (GameSettings.main.HudGetCrosshairStyle() == 2)
        {
            crosshairImage.sprite = crosshairBlaster[0];
            return;
        }

        if (PlayerController.main.playerPowerupComponent.powerupSpreadReduction == true)
        {
            crosshairImage.sprite = crosshairSpreadReduction;
            return;
        }

        switch (PlayerController.main.weaponManager.currentWeaponType)
        {
            case Inventory.WeaponType.None:
                crosshairImage.sprite = crosshairBase;
                break;

            case Inventory.WeaponType.Magnums:
                // Index 0 is used in pistol form and index 1 otherwise.
                crosshairImage.sprite = (PlayerController.main.weaponManager.magnums.GetComponent<HudWeaponBlaster>().isPistolForm == true) ? crosshairBlaster[0] : crosshairBlaster[1];
                break;

            case Inventory.WeaponType.Uzis:
                crosshairImage.sprite = crosshairBlaster[1];
                break;

            case Inventory.WeaponType.Waster:
                int s = PlayerController.main.weaponManager.waster.GetComponent<HudWeaponWaster>().loadedShells;
                // loadedShells indexes crosshairWaster directly, so the array needs a sprite for
                // every shell count from 0 up.
                crosshairImage.sprite = crosshairWaster[s];
                break;

            case Inventory.WeaponType.Boomer:
                crosshairImage.sprite = (PlayerController.main.weaponManager.boomer.GetComponent<HudWeaponSsg>().grenadeLoaded == true) ? crosshairSsg[1] : crosshairSsg[0];
                break;

            case Inventory.WeaponType.Reaper:
                crosshairImage.sprite = PlayerController.main.weaponManager.reaper.GetComponent<HudWeaponReaper>().flameMode == true ? crosshairReaper[1] : crosshairReaper[0];
                break;

            case Inventory.WeaponType.Launcher:
                crosshairImage.sprite = (PlayerController.main.weaponManager.launcher.GetComponent<HudWeaponLauncher>().lastFired == true) ? crosshairLauncher[1] : crosshairLauncher[0];
                break;

            case Inventory.WeaponType.Nailgun:
                crosshairImage.sprite = crosshairBase;
                break;

            case Inventory.WeaponType.Telefragger:
                crosshairImage.sprite = crosshairSpreadReduction;
                break;

            case Inventory.WeaponType.Decimator:
                crosshairImage.sprite = PlayerController.main.weaponManager.decimator.GetComponent<HudWeaponRaptor>().trackerMode == true ? crosshairRaptor[1] : crosshairRaptor[0];
                break;

            case Inventory.WeaponType.Ion:
                crosshairImage.sprite = crosshairBase;
                break;
        }
    }

    /// <summary>
    /// The meter is hidden at dashAmount 1 or more, or while the crosshair is hidden. The first bar
    /// fills over 0 to 0.5 and the second over 0.5 to 1; for example, 0.75 gives scales 1 and 0.5,
    /// and 0.3 gives 0.6 and 0.
    /// </summary>
    public void UpdateDashIndicator(float dashAmount)
    {
        dashIndicator1.enabled = dashAmount < 1.0f && isHidden == false;
        dashIndicator2.enabled = dashAmount < 1.0f && isHidden == false;
        dashIndicatorBg.SetActive(dashAmount < 1.0f && isHidden == false);

        float d = Mathf.Clamp(dashAmount * 2.0f, 0.0f, 1.0f);
        float d2 = Mathf.Clamp((dashAmount - 0.5f) * 2.0f, 0.0f, 1.0f);

        dashIndicator1.transform.localScale = new Vector3(d, 1.0f, 1.0f);
        dashIndicator2.transform.localScale = new Vector3(d2, 1.0f, 1.0f);
    }

    public void DisplayHitIndicator()
    {
        if (isHidden == true)
            return;

        StartCoroutine(HitIndicatorAnimate());
    }

    /// <summary>
    /// Shows the hit indicator in place of the crosshair for two frames. isHidden is checked only
    /// when the coroutine starts.
    /// </summary>
    IEnumerator HitIndicatorAnimate()
    {
        crosshairImage.enabled = false;
        crosshairHitIndicator.enabled = true;
        yield return null;
        yield return null;
        crosshairImage.enabled = true;
        crosshairHitIndicator.enabled = false;
    }

    public void DisplayDeathIndicator()
    {
        if (isHidden == true)
            return;

        StartCoroutine(DeathIndicatorAnimate());
    }

    /// <summary>
    /// Makes the same swap as the hit indicator but holds it for 0.2 s of scaled time.
    /// </summary>
    IEnumerator DeathIndicatorAnimate()
    {
        crosshairImage.enabled = false;
        crosshairDeathIndicator.enabled = true;
        yield return new WaitForSeconds(0.2f);
        crosshairDeathIndicator.enabled = false;
        crosshairImage.enabled = true;
    }

    /// <summary>
    /// Creates an Image under the crosshair at local position pos and quarter scale. Its FadeUi is
    /// set to start after 0.25 s at speed 3 with destroyOnFadeComplete on, and the Destroy call
    /// removes it after 5 s in any case.
    /// </summary>
    public void SpawnTemporaryIndicator(Sprite image, Vector3 pos)
    {
        GameObject newIndicator = new GameObject();
        newIndicator.AddComponent<Image>();
        newIndicator.GetComponent<Image>().sprite = image;
        newIndicator.AddComponent<FadeUi>();
        newIndicator.GetComponent<FadeUi>().destroyOnFadeComplete = true;
        newIndicator.GetComponent<FadeUi>().fadeStartDelay = 0.25f;
        newIndicator.GetComponent<FadeUi>().baseColor = Color.white;
        newIndicator.GetComponent<FadeUi>().fadeSpeed = 3.0f;

        newIndicator.transform.SetParent(crosshairImage.transform, false);
        newIndicator.transform.localPosition = pos;
        newIndicator.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);

        Destroy(newIndicator.gameObject, 5.0f);
    }
}
