/*
 * Picks a random decal material on every enable and on start, using the second set only while
 * persistent data exists and tech chip 3 is active.
 */
using UnityEngine;

public class DecalRandom : MonoBehaviour
{
    public ThreeEyedGames.Decal decalComp;
    public Material[] useDecals;
    public Material[] useDecalsTechChipFlower;

    private void Awake()
    {
        if (decalComp == null)
        {
            decalComp = GetComponent<ThreeEyedGames.Decal>();
        }
    }

    private void OnEnable()
    {
        Reset();
    }

    private void Start()
    {
        Reset();
    }

    /// <summary>
    /// Both arrays must be non-empty, since Random.Range(0, 0) gives index 0.
    /// </summary>
    public void Reset()
    {
        if (!UserPersistentData.upd || !UserPersistentData.upd.TechChip_IsActive(3))
        {
            decalComp.Material = useDecals[Random.Range(0, useDecals.Length)];
        }
        else
        {
            decalComp.Material = useDecalsTechChipFlower[Random.Range(0, useDecalsTechChipFlower.Length)];
        }
    }
}
