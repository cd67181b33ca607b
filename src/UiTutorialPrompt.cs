/*
 * Tutorial popup that shows a video clip with a title and a description, hides the main HUD, frees
 * the cursor and can pause time. Configure sets it up, and RemovePrompt undoes those changes and
 * destroys the popup.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class UiTutorialPrompt : MonoBehaviour
{
    public bool pauseGameOnAppear = true;

    public RawImage videoImage;
    public Image fillImage;
    public Text title;
    public Text desc;

    public VideoPlayer player;
    
    public AudioClip hoverSound;
    public AudioClip clickSound;

    public void RemovePrompt()
    {
        player.clip = null;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Time scale goes back to 1 even when pauseGameOnAppear was off.
        Time.timeScale = 1;

        // The HUD stays hidden while the player is in a vehicle.
        if (!PlayerController.main.currentVehicle)
            UiController.main.baseUi.SetActive(true);

        Destroy(gameObject);
    }

    public void HoverSound()
    {
        UiController.main.audioSource.PlayOneShot(hoverSound);
    }

    public void ClickSound()
    {
        UiController.main.audioSource.PlayOneShot(clickSound);
    }

    void Update()
    {
        // Unscaled time keeps the fill moving while time is paused. A rate of 16 per second eases
        // fillAmount toward full.
        fillImage.fillAmount = Mathf.Lerp(fillImage.fillAmount, 1, 16f * Time.unscaledDeltaTime);
    }

    public void Configure(VideoClip clipToPlay, string tutorialTitle, string tutorialText)
    {
        UiController.main.baseUi.SetActive(false);
        PlayerController.main.weaponManager.timeSinceUiInteraction = 0.5f;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        player.clip = clipToPlay;

        title.text = tutorialTitle;
        desc.text = tutorialText;
        desc.GetComponent<StringSanitiser>().Sanitize();

        if (pauseGameOnAppear)
            Time.timeScale = 0;
    }
}
