using UnityEngine;

/// <summary>
/// SpawnSpecialArtifactZero: Do all the things I want as the player walks in the room
/// </summary>
public class SpawnSpecialArtifactZero : PlayerSpawnSpecial
{
    public Transform bossPrefab;

    /// <summary>
    /// UseSpecial: Do all of the things
    /// </summary>
    public override void UseSpecial()
    {
        base.UseSpecial();

        // Find and destroy script that makes cassettes move

        GameObject go = GameObject.FindGameObjectWithTag("LevelSpecial3");
        if (go != null)
        { Destroy(go); }

        // max out ammo
        PlayerController.main.inventory.MaxOutAllAmmo();

        // destroy all enemies - backwards so as they dequeue themselves they don't throw indices
        for (int i = AiMaster.main.allAi.Count - 1; i >= 0; i--)
        {
            Destroy(AiMaster.main.allAi[i].gameObject);
        }

        AiMaster.main.allAi.Clear();

        foreach (AiController ai in AiMaster.main.allAi)
        {
            Destroy(ai.gameObject);
        }

        Instantiate(bossPrefab, Vector3.zero, Quaternion.identity);
    }
}
