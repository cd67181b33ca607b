using UnityEngine;

public class ChainsawCinematicTrigger : MonoBehaviour
{
    public CinematicEvent useCinematic;
    private bool cinematicPlayed;
    private void OnTriggerStay(Collider other)
    {
        if (cinematicPlayed)
        {
            return;
        }
        if (other.tag == "Player")
        {
            UiController.main.uiPrompt.DisplayCenterPromptQuiet("Press C (or CTRL) to chainsaw through wood...", 0.05f);
        }
        if (other.tag == "Player" && (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl) || Input.GetKeyDown(KeyCode.C)))
        {
            cinematicPlayed = true;
            useCinematic.BeginCinematic();
        }
    }
}
