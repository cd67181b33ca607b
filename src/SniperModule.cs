/*
 * Runs a timed sniper shot. SnipeTarget sets an aim time of 1 to 4 seconds and shows the laser.
 * FixedUpdate turns toward the target and counts down only while firing is unobstructed; when it
 * is blocked, the laser hides and the timer pauses. When the timer drops below zero, it fires a
 * shot aimed straight at the target, plays both sounds and stops aiming.
 */
using UnityEngine;
public class SniperModule : AiModule
{
    private bool isSniping;

    private float lineUpTargetTime;

    public AudioSource distantFireSource;

    public LineRenderer lineLaserAim;

    public void SnipeTarget()
    {
        isSniping = true;
        lineUpTargetTime = Random.Range(1f, 4f);
        cont.anim.SetBool("Sniping", true);
        lineLaserAim.enabled = true;
    }

    private void FixedUpdate()
    {
        if (!isSniping)
        {
            return;
        }

        // Because the countdown only runs here, a shot can only come after the target has been in
        // clear view for the whole aim time.
        if (!cont.combat.IsFiringObstructed())
        {
            if (!lineLaserAim.enabled)
            {
                lineLaserAim.enabled = true;
            }

            lineUpTargetTime -= Time.deltaTime;
            Quaternion to = Quaternion.LookRotation(cont.awareness.currentTarget.position - base.transform.position);
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * 8f);
            // Keeps only the yaw so the body does not tilt.
            base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
            lineLaserAim.SetPosition(0, cont.combat.projectileFirePoints[0].position);
            lineLaserAim.SetPosition(1, cont.awareness.currentTarget.transform.position);
        }
        else if (lineLaserAim.enabled)
        {
            lineLaserAim.enabled = false;
        }

        if (lineUpTargetTime < 0f)
        {
            cont.anim.SetTrigger("Fire");
            Transform transform = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileShadowSniperShot, cont.combat.projectileFirePoints[0].position, Quaternion.identity);
            transform.GetComponent<Projectile>().sender = base.transform;
            // The shot aims at the target's position when it fires, with no lead.
            transform.LookAt(cont.awareness.currentTarget);
            cont.PlaySoundGroup(AiController.AiSoundGroupType.Misc1);
            distantFireSource.Play();
            StopAiming();
        }
    }

    private void StopAiming()
    {
        lineLaserAim.enabled = false;
        isSniping = false;
        // Clearing isSniping makes FixedUpdate return early until SnipeTarget runs again.
        cont.anim.SetBool("Sniping", false);
    }

    public override void Interrupt()
    {
        StopAiming();
        base.Interrupt();
    }
}
