/*
 * On death, leaves the spawnMuttonPupPrefab object at the boss's pose and shuts off its beam
 * before the normal death runs.
 */
using UnityEngine;

public class MuttonVitals : AiVitals
{
    public Transform spawnMuttonPupPrefab;

    public override void Death()
    {
        Object.Instantiate(spawnMuttonPupPrefab, base.transform.position, base.transform.rotation);
        cont.combat.GetComponent<MuttonCombat>().StopBeam();
        base.Death();
    }
}
