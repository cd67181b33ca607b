/*
 * The first time a "Player"-tagged collider enters, moves the player's respawn point to this
 * object's position and announces it in the centre prompt for 1.5 s and in the upper stack for 3
 * s.
 */
using UnityEngine;

public class TriggerSetRespawnPoint : MonoBehaviour
{
    bool triggered;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        if (triggered)
            return;

        triggered = true;
        PlayerController.main.vitalsComponent.respawnPoint = this.transform.position;

        UiController.main.uiPrompt.DisplayCenterPrompt("DEVELOPER CHECKPOINT...", 1.5f);
        UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("DEVELOPER CHECKPOINT...", 3);
    }
}
