/*
 * Moves the object in a random wander around its starting position, with each axis running its own
 * independent cycle. On every cycle an axis picks a new target within movementRange of the start
 * and a duration of 0.5 to 1.3 seconds. It then eases from where it currently is to that target
 * along lerpCurve. Because the three axes keep separate timers and durations, they rarely start or
 * finish a leg together, which keeps the motion from looking regular.
 */
using UnityEngine;

public class MovingVehicle : MonoBehaviour
{
    private Vector3 startPos;
    /// <summary>
    /// Progress of each axis through its current leg, from 0 to 1; reaching 1 starts a new leg.
    /// </summary>
    private float tx;
    private float ty;
    private float tz;

    private Vector3 targetPos;
    private Vector3 originPos;

    /// <summary>
    /// Leg durations in seconds, one per axis. They start at zero, so the first step divides by
    /// zero, the progress becomes infinite, and the next frame picks a real target.
    /// </summary>
    private Vector3 targetTime;

    public AnimationCurve lerpCurve;

    public float movementRange = 1.0f;

    private void Awake()
    {
        startPos = transform.position;
        originPos = startPos;
    }

    private void Update()
    {
        if (tx < 1)
        {
            float tc = lerpCurve.Evaluate(tx);
            transform.position = new Vector3(Mathf.Lerp(originPos.x, targetPos.x, tc), transform.position.y, transform.position.z);
            // Progress grows by elapsed time over duration. With targetTime.x = 0.8, tx reaches 1
            // after about 0.8 seconds.
            tx += Time.deltaTime / targetTime.x;
        }
        else
        {
            targetTime = new Vector3(Random.Range(0.5f, 1.3f), targetTime.y, targetTime.z);
            tx = 0;
            // Targets are drawn around startPos and not around the current position, so the object
            // never drifts further than movementRange from where it spawned. For example, with a
            // start x of 10 and a range of 1, the target falls in [9, 11].
            targetPos = new Vector3(startPos.x + Random.Range(-movementRange, movementRange), targetPos.y, targetPos.z);
            // The new leg begins from the current x, so the motion stays continuous and does not
            // jump back.
            originPos = new Vector3(transform.position.x, originPos.y, originPos.z);
        }

        if (ty < 1)
        {
            float tc = lerpCurve.Evaluate(ty);
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(originPos.y, targetPos.y, tc), transform.position.z);
            ty += Time.deltaTime / targetTime.y;
        }
        else
        {
            targetTime = new Vector3(targetTime.x, Random.Range(0.5f, 1.3f), targetTime.z);
            ty = 0;
            targetPos = new Vector3(targetPos.x, startPos.y + Random.Range(-movementRange, movementRange), targetPos.z);
            originPos = new Vector3(originPos.x, transform.position.y, originPos.z);
        }

        if (tz < 1)
        {
            float tc = lerpCurve.Evaluate(tz);
            transform.position = new Vector3(transform.position.x,transform.position.y, Mathf.Lerp(originPos.z, targetPos.z, tc));
            tz += Time.deltaTime / targetTime.z;
        }
        else
        {
            targetTime = new Vector3(targetTime.x, targetTime.y, Random.Range(0.5f, 1.3f));
            tz = 0;
            targetPos = new Vector3(targetPos.x, targetPos.y, startPos.z + Random.Range(-movementRange, movementRange));
            originPos = new Vector3(originPos.x, originPos.y, transform.position.z);
        }
    }
}
