/*
 * Spins the object around its local z axis at a random rate, chosen on enable and applied each
 * physics step.
 */
using UnityEngine;

public class ProjectileRandomRotation : MonoBehaviour
{
    public float randomVelocity = 100f;
    private float setVelocity;
    private void OnEnable()
    {
        setVelocity = Random.Range(-randomVelocity, randomVelocity);
    }
    private void FixedUpdate()
    {
        transform.Rotate(Vector3.forward * setVelocity);
    }
}
