/*
 * Shows a centre-screen prompt once, the first time a "Player"-tagged collider enters, and saves
 * the trigger's state at that moment. With waitTime 0 the message shows at once; otherwise a
 * coroutine waits waitTime seconds first. isQuiet picks the quiet form of the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerMessage : TriggerMaster
{
    [TextArea(3, 10)]
    public string message = "";
    public float displayTime = 3;
    public float waitTime;
    bool triggered;
    public bool isQuiet;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        if (triggered)
            return;

        triggered = true;
        // The state is saved on entry, before any delay, so the save happens even while a delayed
        // message is still waiting.
        SaveTrigger();

        if (waitTime == 0)
        {
            if (!isQuiet)
                UiController.main.uiPrompt.DisplayCenterPrompt(message, displayTime);
            else
                UiController.main.uiPrompt.DisplayCenterPromptQuiet(message, displayTime);
        }
        else
            StartCoroutine(DelayedMessage());
    }

    IEnumerator DelayedMessage()
    {
        yield return new WaitForSeconds(waitTime);
        if (!isQuiet)
            UiController.main.uiPrompt.DisplayCenterPrompt(message, displayTime);
        else
            UiController.main.uiPrompt.DisplayCenterPromptQuiet(message, displayTime);
    }
}
