/*
 * A trigger action that runs the base activation and then ends the latest jukebox chunk, if one
 * exists.
 */
using UnityEngine;

public class JukeboxEndChunk : TriggerAction
{
    public override void Activate()
    {
        base.Activate();

        if(JukeboxChunk.lastChunk != null)
        {
            JukeboxChunk.lastChunk.EndChunk();
        }
    }
}
