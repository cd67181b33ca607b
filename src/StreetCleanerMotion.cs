/*
 * Sets the track sound's volume to the agent's speed, reaching full volume at speeds of 1 or more,
 * before running the base motion update.
 */
using UnityEngine;
public class StreetCleanerMotion : AiMotion
{
    public AudioSource tankTracksSound;

    public override void FixedUpdateMotion()
    {
        tankTracksSound.volume = Mathf.Clamp(cont.agent.velocity.magnitude, 0f, 1f);
        base.FixedUpdateMotion();
    }
}
