/*
 * Launches a rigidbody with a random force and spin each time it is enabled, and can first restore
 * its recorded local position and rotation. Each collision plays a random clip.
 */
using UnityEngine;

public class RigidBodyShoot : MonoBehaviour
{
    public float linearVelocityRnd = 10000f;
    public float angularVelocityRnd = 10000f;
    public Vector3 fixedVector;
    public bool setRandomRotationOnStart;
    public bool linearPositiveY;

    public bool resetOnEnable;
    Vector3 startPos;
    Vector3 startRot;

    public AudioSource audioSource;
    public AudioClip[] collisionSound;

    void OnEnable()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if(resetOnEnable)
        {
            if(setRandomRotationOnStart)
                transform.eulerAngles = new Vector3(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360));
            // A non-zero fixedVector replaces the random launch. It adds that force once, scaled
            // by the step time, and returns before the velocity reset.
            if(fixedVector != Vector3.zero)
            {
                rb.AddForce(fixedVector * Time.deltaTime);
                return;
            } else
            {
                // A zero position or rotation counts as not yet recorded, so an object that really
                // starts at zero is recaptured rather than restored.
                if(startPos == Vector3.zero)
                    startPos = transform.localPosition;
                else
                    transform.localPosition = startPos;
                if(startRot == Vector3.zero)
                    startRot = transform.localEulerAngles;
                else
                    transform.localEulerAngles = startRot;
            }
        }
        // Only linear velocity is cleared. Each axis then gets a force within ±linearVelocityRnd,
        // or 0 to twice that on Y when linearPositiveY is set, plus a random torque in local
        // space.
        rb.velocity = Vector3.zero;
        rb.AddForce(new Vector3(Random.Range(-linearVelocityRnd, linearVelocityRnd), linearPositiveY ? Random.Range(0f, linearVelocityRnd * 2) : Random.Range(-linearVelocityRnd, linearVelocityRnd), Random.Range(-linearVelocityRnd, linearVelocityRnd)));
        rb.AddRelativeTorque(new Vector3(Random.Range(-angularVelocityRnd, angularVelocityRnd), Random.Range(-angularVelocityRnd, angularVelocityRnd), Random.Range(-angularVelocityRnd, angularVelocityRnd)));
    }

    public void OnCollisionEnter(Collision collision)
    {
        // With no clips assigned, collisions stay silent.
        if(collisionSound.Length == 0)
            return;
        audioSource.PlayOneShot(collisionSound[Random.Range(0, collisionSound.Length)]);
    }
}
