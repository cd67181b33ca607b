/*
 * Switches the music to a configured section, optionally with a sting, when the player walks in or
 * when activated.
 */
using UnityEngine;

public class MusicByte : TriggerAction
{
    public MusicController.MusicSection section;
    public AudioClip playSting;
    bool triggered;

    public bool triggerActive = true;

    private void OnTriggerEnter(Collider c)
    {
        // Saves the trigger for any collider, before the player and triggered checks.
        SaveTrigger();

        if (c.tag == "Player" && !triggered)
        {
            triggered = true;
            if (playSting)
                MusicController.main.PlaySting(playSting);

            if (MusicController.main)
                MusicController.main.PlaySection(section);
        }
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Activate()
    {
        SaveTrigger();
        base.Activate();
        triggered = true;
        if (playSting)
            MusicController.main.PlaySting(playSting);
        MusicController.main.PlaySection(section);
    }

    /// <summary>
    /// Like Activate but without base.Activate; the triggered flag only guards the walk-in path.
    /// </summary>
    public void ForceActivate()
    {
        SaveTrigger();
        triggered = true;

        if (playSting)
            MusicController.main.PlaySting(playSting);
        MusicController.main.PlaySection(section);
    }

    /// <summary>
    /// Plays the section only: no sting, no save, no triggered flag.
    /// </summary>
    public void TriggerForced()
    {
        MusicController.main.PlaySection(section);
    }
}
