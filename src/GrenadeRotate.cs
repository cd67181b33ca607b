/*
 * Spins the object every frame around a random axis chosen on each enable, at up to 1500 degrees
 * per second per axis.
 */
using UnityEngine;

public class GrenadeRotate : MonoBehaviour
{
    Vector3 randomVec;

    void OnEnable()
    {
        randomVec = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }

    void Update()
    {
        transform.Rotate(randomVec * 1500 * Time.deltaTime);
    }
}
