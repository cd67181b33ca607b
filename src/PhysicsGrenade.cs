/*
 * Moves a thrown object with its own ballistics. FixedUpdate advances a hidden position under
 * gravity, raycasts each step and bounces off hits, while Update eases the visible transform
 * toward that position. OnEnable relaunches it along its forward axis, and StopFlying freezes both
 * loops.
 */
using UnityEngine;

public class PhysicsGrenade : MonoBehaviour {
    public float gravity = 15;
    public float ejectionForce = 35f;
    public float bounciness = 0.7f;

    Vector3 velocity;
    public float ejectionForceAdditiveRandom;
    public LayerMask hitMask;
    Vector3 realPos;
    Vector3 previousPosition;
    bool isActive;

    public Projectile collisionResponder;

    void OnEnable() {
        Reset();
    }

    void Reset()
    {
        isActive = true;
        realPos = transform.position;
        previousPosition = transform.position;
        velocity = transform.forward * (ejectionForce + Random.Range(0, ejectionForceAdditiveRandom));
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }
        // Lerp clamps t at 1, so at 60 fps (80/60 > 1) the transform snaps to the position; easing
        // only shows when frames are shorter than 1/80 s.
        transform.position = Vector3.Lerp(transform.position, realPos, 80 * Time.deltaTime);
    }

    // This is where the physics are handled
    void FixedUpdate() { 
        if (!isActive) {
            return;
        }
        realPos += velocity * Time.deltaTime;
        velocity = new Vector3(velocity.x, velocity.y - gravity * Time.deltaTime, velocity.z);
        Vector3 direction = (realPos - previousPosition).normalized;
        RaycastHit hit = new RaycastHit();
        // The ray covers only this step's travel. On a hit the object returns to its previous spot
        // and its reflected velocity is scaled by bounciness, e.g. 10 becomes 7; anything under
        // 0.5 is zeroed.
        if (velocity.magnitude > 0) {
            //Collide with raycast
            if (Physics.Raycast(previousPosition, direction, out hit, (realPos - previousPosition).magnitude, hitMask)) {
                realPos = previousPosition;
                var normal = hit.normal;
                velocity = Vector3.Reflect(velocity, normal);
                velocity *= bounciness;
                if (velocity.magnitude < 0.5f) {
                    velocity = Vector3.zero;
                }
                if (collisionResponder) {
                    collisionResponder.ConfirmHit(hit.transform, hit.point, hit.normal);
                }
            }
        }
        previousPosition = realPos;
    }

    public void StopFlying() {
        isActive = false;
    }
}
