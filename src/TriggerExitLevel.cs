/*
 * Ends the level once: the first Player-tagged entry latches and calls PlayerHasEndedLevel(false),
 * and later entries are ignored.
 */
using UnityEngine;

public class TriggerExitLevel : MonoBehaviour
{

    bool triggered = false;

    public void OnTriggerEnter(Collider other)
    {
        if(triggered) { return; }

        if(other.tag == "Player")
        {
            triggered = true;
            PlayerController.main.PlayerHasEndedLevel(false);
        }
    }
}
