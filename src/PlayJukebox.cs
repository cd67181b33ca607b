/*
 * Starts a jukebox chunk by instantiating the jukeboxChunk prefab at the origin, either when the
 * player first touches the trigger or when activated.
 */
using UnityEngine;

public class PlayJukebox : TriggerAction
{
    public Transform jukeboxChunk;
    bool triggered;

    public bool triggerActive = true;
    public bool triggerOnTouch = true;

    public override void Activate()
    {
        base.Activate();
        Debug.Log($"Playing jukebox {transform.name}");
        // Skips activation when this prefab's chunkName matches that of JukeboxChunk.lastChunk, so
        // that chunk is not instantiated again.
        if (JukeboxChunk.lastChunk != null && jukeboxChunk.GetComponent<JukeboxChunk>().chunkName == JukeboxChunk.lastChunk.chunkName)
            return;

        PlayChunk();
    }

    private void OnTriggerEnter(Collider c)
    {
        if (!triggerOnTouch)
            return;

        if (c.tag == "Player" && !triggered)
        {
            PlayChunk();
        }
    }

    public void PlayChunk()
    {
        SaveTrigger();
        triggered = true;
        Instantiate(jukeboxChunk, Vector3.zero, Quaternion.identity);
    }

    public override void Start()
    {
        base.Start();
    }

}
