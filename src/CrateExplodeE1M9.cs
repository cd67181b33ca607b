/*
 * Spawns the effect prefab at the crate's position, then destroys the crate.
 */
using UnityEngine;

public class CrateExplodeE1M9 : MonoBehaviour
{
    public Transform spawnFx;

    public void Explode()
    {
        Instantiate(spawnFx, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
