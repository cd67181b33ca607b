/*
 * Ends the current music section when the player walks in (if triggerByWalkingInto is set) or when
 * activated; with no MusicController it ends the last jukebox chunk instead.
 */
using UnityEngine;

public class MusicEndSection : TriggerAction
{
    bool triggered;

    public AudioClip playSting;
    public bool triggerActive = true;
    public bool triggerByWalkingInto = true;

    /// <summary>
    /// Left empty, so the base Start does not run for this action.
    /// </summary>
    public override void Start()
    {
    }

    private void OnTriggerEnter(Collider c)
    {
        if (!triggerByWalkingInto)
            return;

        if (c.tag == "Player" && !triggered)
        {
            SaveTrigger();
            triggered = true;
            // Without a music controller the last jukebox chunk, if any, is ended and no sting
            // plays.
            if (MusicController.main == null)
            {
                if (JukeboxChunk.lastChunk != null)
                    JukeboxChunk.lastChunk.EndChunk();

                return;
            }


            if (playSting)
                MusicController.main.PlaySting(playSting);

            MusicController.main.EndSection();
        }
    }

    public override void Activate()
    {
        SaveTrigger();
        base.Activate();
        triggered = true;
        if (MusicController.main == null)
        {
            if (JukeboxChunk.lastChunk != null)
                JukeboxChunk.lastChunk.EndChunk();

            return;
        }

        if (playSting)
            MusicController.main.PlaySting(playSting);

        MusicController.main.EndSection();
    }
}
