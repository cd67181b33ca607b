/*
 * Projectile that can be aimed at a target and then turns toward it while flying. It spawns an
 * optional effect when it hits or times out.
 */
using UnityEngine;

public class ProjectileTrackShot : Projectile
{
    public Transform target;
    public float trackSpeed = 3f;
    public PoolManager.PoolObject spawnOnEnd;

    public override void Hit(Transform hitObject)
    {
        if (spawnOnEnd != PoolManager.PoolObject.NONE)
        {
            PoolManager.main.Spawn(spawnOnEnd, transform.position, Quaternion.identity);
        }
        base.Hit(hitObject);
    }

    public override void Timeout()
    {
        if (spawnOnEnd != PoolManager.PoolObject.NONE)
        {
            PoolManager.main.Spawn(spawnOnEnd, transform.position, Quaternion.identity);
        }
        base.Timeout();
    }

    /// <summary>
    /// Snaps to face the target at once; a null target keeps the current heading and turns off this
    /// turning.
    /// </summary>
    public void StartTrack(Transform t)
    {
        target = t;
        if (target == null)
        {
            return;
        }
        var rotation = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = rotation;
    }

    public override void Fly()
    {
        base.Fly();
        if (target == null)
        {
            return;
        }
        // Turns after the base movement, on top of any player homing that the base Fly applies.
        var to = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, to, Time.deltaTime * trackSpeed);
    }
}
