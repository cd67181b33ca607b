/*
 * Shows a pickup banner that wipes in, holds, wipes out and then deactivates itself. Enabling the
 * object or calling Activate resets the timer, and Update advances it and drives the fill amounts
 * and text position from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSpecialPickup : MonoBehaviour
{
    public Image baseImage;
    public Image iconImage;
    public Text baseText;
    float startY;
    float animateTime;
    Transition currentTransition;
    enum Transition {
        On, 
        Off
    }

    private void Awake() {
        startY = baseText.transform.localPosition.y;
    }

    private void OnEnable() {
        currentTransition = Transition.On;
        animateTime = 0;
    }

    private void Update() {
        // At 9 per second the fill completes after about 0.11 s. Past 10, about 1.1 s in, the
        // timer reverses, so the banner stays full for about 2 s before it empties and goes
        // inactive below 0.
        animateTime += (currentTransition == Transition.On) ?  9f * Time.deltaTime : -9f * Time.deltaTime;
        if (animateTime > 10) {
            currentTransition = Transition.Off;
        }

        baseImage.fillAmount = Mathf.Clamp(animateTime, 0f, 1f);
        iconImage.fillAmount = Mathf.Clamp(animateTime, 0f, 1f);

        // The text slides from y 50 to its starting y as the fill grows; x and z are set to 0.
        baseText.transform.localPosition = new Vector3(0, 
            Mathf.Lerp(50f, startY, Mathf.Clamp(animateTime, 0f, 1f)),
        0);

        if (animateTime < 0) {
            gameObject.SetActive(false);
        }
    }

    public void Activate(string text, Sprite setIcon) {
        iconImage.sprite = setIcon;
        baseText.text = text;
        gameObject.SetActive(true);
        currentTransition = Transition.On;
        animateTime = 0;
    }
}
