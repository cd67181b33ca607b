/*
 * Starts a cinematic once, when the player stands inside this trigger and presses C or either
 * Control key. OnTriggerStay marks the player as inside and refreshes the prompt, OnTriggerExit
 * clears that flag, and Update polls the keys.
 */
using UnityEngine;

public class ChainsawCinematicTrigger : MonoBehaviour
{
    public CinematicEvent useCinematic;
    private bool cinematicPlayed;
    private bool playerInside;
    private void Update()
    {
        // Key presses are ignored while the game is paused at time scale zero, and after the
        // cinematic has started.
        if (cinematicPlayed || !playerInside || Time.timeScale == 0f)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.C))
        {
            cinematicPlayed = true;
            useCinematic.BeginCinematic();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            playerInside = false;
        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (cinematicPlayed)
        {
            return;
        }
        if (other.tag == "Player")
        {
            UiController.main.uiPrompt.DisplayCenterPromptQuiet("Press C (or CTRL) to chainsaw through wood...", 0.05f);
            playerInside = true;
        }
    }
}
