/*
 * Animates the player's face portrait. UpdateFace, which UiController calls every physics step,
 * stores health and counts down a timer that swaps in a random idle or glance sprite every 0.3 to
 * 0.7 seconds. TakeDamage shows a directional pain sprite and holds it for 0.4 seconds. Health
 * picks one of five face states in 20-point bands, and the god-mode powerup replaces all of them
 * with its own face.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMugshot : MonoBehaviour
{
    public Image mugshotDisplay;

    [System.Serializable]
    public class FaceState
    {
        public Sprite faceBase;
        public Sprite faceEyeLeft;
        public Sprite faceEyeRight;
        public Sprite faceDamageLeft;
        public Sprite faceDamageRight;
        public Sprite faceDamageFront;
    }

    public FaceState[] faceStates;
    public FaceState godModeFace;

    float animateTime = 0.0f;

    int hp;

    public void Hide()
    {
        mugshotDisplay.gameObject.SetActive(false);
    }

    void NewFaceSlide()
    {
        switch(Random.Range(0, 3))
        {
            case 0: mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceBase; break;
            case 1: mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceEyeLeft; break;
            case 2: mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceEyeRight; break;
            default:
                break;
        }
    }

    public void UpdateFace(int health)
    {
        hp = health;
        // The timer runs down even under god mode, so a new slide starts at once when it ends.
        animateTime -= Time.deltaTime;

        if (PlayerController.main.playerPowerupComponent.powerupGodmode == true)
        {
            mugshotDisplay.sprite = godModeFace.faceBase;
            return;
        }

        if(animateTime <= 0.0f)
        {
            animateTime = Random.Range(0.3f, 0.7f);
            NewFaceSlide();
        }
    }

    /// <summary>
    /// Angles above 45 pick the left damage sprite, angles below −45 the right, and anything
    /// between the front. Resetting animateTime stops UpdateFace from replacing the sprite for 0.4
    /// s.
    /// </summary>
    public void TakeDamage(float angle)
    {
        animateTime = 0.4f;
        if (angle > 45.0f)
        {
            mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceDamageLeft;
            return;
        }
        else if(angle < -45.0f)
        {
            mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceDamageRight;
            return;
        }

        mugshotDisplay.sprite = faceStates[GetCurrentFace()].faceDamageFront;
    }

    /// <summary>
    /// Below 20 gives 4, below 40 gives 3, and so on, with 80 or more giving 0; hp 55 gives 2. hp
    /// is 0 until UpdateFace first runs, and faceStates needs at least five entries.
    /// </summary>
    int GetCurrentFace()
    {
        if (hp < 20)
            return 4;
        else if(hp < 40)
            return 3;
        else if(hp < 60)
            return 2;
        else if(hp < 80)
            return 1;

        return 0;
    }
}
