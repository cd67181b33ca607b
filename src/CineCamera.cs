/*
 * Runs a timed lock-out each time the object is enabled: OnEnable resets the timer, locks player
 * movement and look, and enters UI cinematic mode. Update undoes all three after cinematicDuration
 * seconds and deactivates the object, so a later enable restarts it.
 */
using UnityEngine;

public class CineCamera : MonoBehaviour
{
    public float cinematicDuration = 4.0f;
    float cineTime = 0f;

    void OnEnable()
    {
        cineTime = 0f;
        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();
        UiController.main.EnterCinematic();
    }

    void Update()
    {
        cineTime += Time.deltaTime;
        if (cineTime > cinematicDuration)
        {
            PlayerController.main.playerMoveComponent.FreePlayer();
            PlayerController.main.playerLookComponent.FreePlayer();
            UiController.main.ExitCinematic();
            gameObject.SetActive(false);
        }
    }
}
