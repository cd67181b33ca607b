/*
 * Checkpoint zone that fires when a player-tagged collider enters and either no key is required or
 * the matching coloured key is held. It then calls SaveTrigger, latches, reports to
 * CheckpointController.main with verbose and the spawn id, and calls DisableTrigger. On reload its
 * collider is enabled only when the saved actor state is 0, so a used checkpoint stays closed.
 */
using UnityEngine;

public class TriggerCheckpoint : TriggerMaster {

    #region public variables
    public Inventory.KeyType requiresKey;
    public bool verbose = true;
    /// <summary>
    /// Passed unchanged to CheckpointReached together with verbose.
    /// </summary>
    public int attachedToSpawnId = 1;
    public Transform playJukeboxOnLoad;
    public GameObject[] forceSetActive;
    public GameObject[] forceSetInactive;
    public TriggerGeneric[] triggerOnSpawn;
    #endregion

    #region private variables
    bool triggered = false;
    #endregion

    #region private methods
    private void OnTriggerEnter(Collider other)
    {
        //Make sure it was the player that triggered
        if (other.tag != "Player") { return; }

        if (requiresKey == Inventory.KeyType.NotSet || HasKey())
        {
            //Set the checkpoint to active
            SaveTrigger();

            //Start the triggered flag
            triggered = true;

            //Save checkpoint data
            CheckpointController.main.CheckpointReached(verbose, attachedToSpawnId);

            //Destroy the trigger
            DisableTrigger();
        }
    }

    public override void ActorReloaded()
    {
        base.ActorReloaded();
        GetComponent<Collider>().enabled = (GetActorState() == 0);
    }

    /// <summary>
    /// Maps requiresKey to the matching inventory flag. None and any unlisted key type fall through
    /// to false, which is why the caller tests for None first.
    /// </summary>
    bool HasKey()
    {
        switch (requiresKey)
        {
            case Inventory.KeyType.Green:
                if (PlayerController.main.inventory.hasGreenKey)
                {
                    return true;
                }
                break;
            case Inventory.KeyType.Red:
                if (PlayerController.main.inventory.hasRedKey)
                {
                    return true;
                }
                break;
            case Inventory.KeyType.Blue:
                if (PlayerController.main.inventory.hasBlueKey)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    #endregion
}
