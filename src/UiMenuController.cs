/*
 * Singleton for the splash and title flow and for menu sounds. Awake sets main and caches the
 * AudioSource. Update waits for any key while both gameActive and isInSplash are true, then
 * ExitSplash hides the press-any-key overlay and shows the pause overlays and first menu.
 * GotoSplash reverses the overlay state. The Play methods share one AudioSource through
 * PlayOneShot, so clips can overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UiMenuController : MonoBehaviour
{
    /// <summary>
    /// Overwritten on every Awake, so the most recently woken instance wins.
    /// </summary>
    public static UiMenuController main;

    AudioSource audioSource;

    public AudioClip selectMove;
    public AudioClip selectActivate;
    public AudioClip selectBack;
    public AudioClip selectInvalid;

    public GameObject loadingUi;
    public GameObject disclaimer;
    public GameObject pressAnyKeyOverlay;
    public GameObject[] pauseOverlays;
    /// <summary>
    /// Update listens for the splash key only while both of these are true.
    /// </summary>
    bool gameActive = true;
    bool isInSplash = true;

    public GameObject firstMenu;
    public GameObject menuOptions;

    void Awake()
    {
        main = this;
        // An AudioSource on the same GameObject is required by every Play method.
        audioSource = GetComponent<AudioSource>();
        
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void PlaySelectInvalidSound()
    {
        audioSource.PlayOneShot(selectInvalid);
    }

    public void PlaySelectMoveSound()
    {
        audioSource.PlayOneShot(selectMove);
    }

    public void PlaySelectActivateSound()
    {
        audioSource.PlayOneShot(selectActivate);
    }

    public void PlaySelectBackSound()
    {
        audioSource.PlayOneShot(selectBack);
    }

    public void SetLoading()
    {
        loadingUi.SetActive(true);
        firstMenu.SetActive(false);
        menuOptions.SetActive(false);
    }

    /// <summary>
    /// Swaps the disclaimer for the press-any-key overlay.
    /// </summary>
    public void AllowPassage()
    {
        gameActive = true;
        pressAnyKeyOverlay.SetActive(true);
        disclaimer.SetActive(false);
    }

    void Update()
    {
        if (!gameActive)
            return;

        if (!isInSplash)
            return;

        if (Input.anyKeyDown)
        {
            ExitSplash();
        }
    }

    public void GotoSplash()
    {
        isInSplash = true;

        // The null check lets the overlay be left unassigned.
        if (pressAnyKeyOverlay)
            pressAnyKeyOverlay.SetActive(true);

        foreach (GameObject t in pauseOverlays)
            t.SetActive(false);
    }

    public void GotoOptions()
    {
        PlaySelectActivateSound();
        menuOptions.SetActive(true);
        firstMenu.SetActive(false);
    }

    public void ReturnToMain()
    {
        PlaySelectActivateSound();
        firstMenu.SetActive(true);
        menuOptions.SetActive(false);
    }

    public void ExitSplash()
    {
        isInSplash = false;

        if (pressAnyKeyOverlay)
            pressAnyKeyOverlay.SetActive(false);

        // Pause overlays are shown only outside the splash.
        foreach (GameObject t in pauseOverlays)
            t.SetActive(true);

        firstMenu.SetActive(true);
    }


}
