/*
 * Base class for objects the player can use. While the player is inside its trigger and the object
 * is not in use, it shows a prompt built from the "use" key binding. Pressing use while in range
 * calls UseInteractive, which registers the object as the player's current interactive; StopUsing
 * clears it. The prompt is also cleared during cinematics, and when the in-range flag is still set
 * while the player is more than 10 units away.
 */
using UnityEngine;

public class Interactive : Actor
{
    public bool isInUse;
    public float interactLookAngle = 70f;
    public string interactPrompt;
    bool isInRange = false;


    public virtual void UseInteractive()
    {

        PlayerController.main.usingInteractive = this;
        isInUse = true;
    }

    public virtual void StopUsing()
    {
        PlayerController.main.usingInteractive = null;
        isInUse = false;
    }

    public virtual string GetInteractPrompt()
    {
        return "<color=yellow>"+GameSettings.main.GetBindAsString("use")+"</color> " + interactPrompt;
    }

    void OnTriggerStay(Collider other)
    {
        // Any actor state above 0 suppresses the prompt.
        if (GetActorState() > 0)
            return;

        if (other.tag == "Player" && !isInUse)
        {
            {

                UiController.main.uiPrompt.SetInteractPrompt(GetInteractPrompt());
                isInRange = true;
            }

        }
    }

    void OnTriggerExit(Collider other)
    {
        // Runs for any collider that leaves, not only the player.
        UiController.main.uiPrompt.SetInteractPrompt("");
        isInRange = false;
    }

    void CheckRangeBug()
    {
        // Works independently of trigger events: beyond 10 units the in-range flag and the prompt
        // are cleared.
        if ((PlayerController.main.transform.position - transform.position).magnitude > 10f && isInRange == true)
        {
            isInRange = false;
            UiController.main.uiPrompt.SetInteractPrompt("");
        }
    }

    void Update()
    {
        // Runs before the cinematic and state checks, so the range reset happens every frame.
        CheckRangeBug();
        if (UiController.main.inCinematic)
        {
            UiController.main.uiPrompt.SetInteractPrompt("");
            return;
        }

        if (GetActorState() > 0)
            return;

        if (isInRange && InputController.main.GetInputUse() && !isInUse)
        {
            UseInteractive();
            UiController.main.uiPrompt.SetInteractPrompt("");
        }
    }
}
