/*
 * Shows a tutorial prompt with a video clip, title and text. Activation is ignored once the state
 * is above 0 or while the weapon wheel is in use. Otherwise the base activation runs, and the
 * prompt is spawned only if tutorial prompts are turned on in the game settings.
 */
using UnityEngine;
using UnityEngine.Video;

public class TriggerTutorial : TriggerAction
{   
    public VideoClip clipToPlay;

    public string tutorialTitle;
    [TextArea(3, 10)]
    public string tutorialText;

    public Transform tutorialPrefab;

    public override void Activate()
    {
        if (GetActorState() > 0 || PlayerController.main.usingWeaponWheel)
            return;

        // The base activation runs before the settings check, so it happens even when prompts are
        // turned off.
        base.Activate();

        if (!GameSettings.main.GetTutorialPrompts())
            return;

        Instantiate(tutorialPrefab, Vector3.zero, Quaternion.identity).GetComponent<UiTutorialPrompt>().Configure(clipToPlay, tutorialTitle, tutorialText);
    }
}
