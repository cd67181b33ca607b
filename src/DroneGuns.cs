/*
 * Runs a drone's gun turret each physics step: it alternates between a silent pause and a burst of
 * pooled projectiles, and it sets an animator flag and a looping fire sound to match whichever
 * phase is active. The pause counter (timeToNextFire) only runs down while a sphere cast from the
 * head to the target is clear. Within 3 units of the target, a separate EMP cooldown can start a
 * coroutine. That coroutine checks the range again before it charges up and spawns the blast.
 * Nothing fires or aims when the controller has no current target.
 */
using System.Collections;
using UnityEngine;

public class DroneGuns : MonoBehaviour
{
    public AiController controller;

    public Transform[] gunTransforms;

    public Transform[] gunFirePoints;

    public ParticleSystem[] muzzleFlash;

    public string fireBool = "";

    /// <summary>
    /// Seconds left before the next shot in a burst; it only counts down once the pause has run
    /// out.
    /// </summary>
    private float fireCooldown = 0.2f;

    /// <summary>
    /// Shots left in the current burst; the first burst has 32, and later bursts are rolled from
    /// fireAmountRandomLow/High.
    /// </summary>
    private int fireAmount = 32;

    /// <summary>
    /// Pause before the next burst starts; while it is above zero the guns neither fire nor turn.
    /// </summary>
    private float timeToNextFire = 1.5f;

    public bool canEmpBlast = true;

    public float distanceStopFiringThreshold = 3.0f;
    public int fireAmountRandomLow = 12;
    public int fireAmountRandomHigh = 25;
    public float fireCooldownBetweenShots = 0.1f;
    
    public float fireCooldownRandomTimeLow = 2.0f;
    public float fireCooldownRandomTimeHigh = 4.0f;

    /// <summary>
    /// EMP cooldown in seconds; FixedUpdate counts it down while the drone is alive, even when
    /// there is no target.
    /// </summary>
    private float timeSinceLastEmp;

    public AudioClip soundEmpPrepare;

    public AudioClip soundEmpBlast;
    public PoolManager.PoolObject spawnEmp;

    public PoolManager.PoolObject projectile = PoolManager.PoolObject.ProjectileDroneShot;
    public ParticleSystem empPrepare;
    public AudioSource empSoundSource;
    public AudioSource fireLoopSource;
    public AudioClip fireTailClip;

    public bool trackTargetOnFire = false;

    /// <summary>
    /// The cooldown is rolled (3–5 s) before the coroutine starts, so the cooldown is spent even if
    /// the range check inside EmpBlast then fails.
    /// </summary>
    private void CheckEmp()
    {
        if (canEmpBlast == false)
        { 
            return;
        }

        if (timeSinceLastEmp > 0)
        {
            return;
        }

        timeSinceLastEmp = Random.Range(3.0f, 5.0f);
        StartCoroutine(EmpBlast());
    }
    
    private IEnumerator EmpBlast()
    {
        yield return new WaitForSeconds(1.0f);

        // The target may have left during the one-second delay, so distance is checked again;
        // beyond 4 units no effect or blast happens.
        if (controller.awareness.currentTarget && (transform.position - controller.awareness.currentTarget.position).magnitude < 4)
        {
            empPrepare.Play(true);
            empSoundSource.PlayOneShot(soundEmpPrepare);
            
            yield return new WaitForSeconds(1.0f);

            empSoundSource.PlayOneShot(soundEmpBlast);
            // Spawns at the drone's position after the second wait, not where it was when the
            // blast was triggered.
            PoolManager.main.Spawn(spawnEmp, transform.position);
        }
    }

    private void FixedUpdate()
    {
        // A dead drone only mutes the fire loop and skips the rest, which freezes all of its
        // timers.
        if (controller.vitals.isAlive == false)
        {
            if (fireLoopSource != null)
            {
                if (fireLoopSource.volume != 0)
                {
                    fireLoopSource.volume = 0;
                }
            }

            return;
        }

        if (string.IsNullOrEmpty(fireBool) == false)
        {
            // Flag is true exactly while a burst is active, that is, while timeToNextFire has
            // reached zero.
            controller.anim.SetBool(fireBool, timeToNextFire <= 0);
        }

        if (fireLoopSource != null)
        {
            if (fireLoopSource)
            {
                fireLoopSource.volume = timeToNextFire <= 0 ? 1 : 0;
            }
        }

        if (timeSinceLastEmp > 0)
        {
            timeSinceLastEmp -= Time.deltaTime;
        }

        if (!controller.awareness.currentTarget)
        {
            return;
        }
        
        var fireObstructed = IsFiringObstructed();

        var distanceToTarget = (transform.position - controller.awareness.currentTarget.position).magnitude;

        if (distanceToTarget < 3)
        {
            CheckEmp();
        }

        if (timeToNextFire > 0)
        {
            if (fireObstructed == false)
            {
                // While the player is in a vehicle, the pause runs four times faster: a 1.5 s
                // pause then ends after 0.375 s of clear line of fire.
                timeToNextFire -= (PlayerController.main.currentVehicle == null ? 1 : 4) * Time.deltaTime;
            }
            
            // Returning here also skips the gun-aiming loop at the end, so the guns hold still
            // during pauses.
            return;
        }

        if (fireCooldown > 0)
        {
            fireCooldown -= Time.deltaTime;
        }

        if (!controller.awareness.currentTarget)
        {
            return;
        }

        // Shots stop while the target is within distanceStopFiringThreshold, though the guns keep
        // aiming.
        if (fireCooldown <= 0 && distanceToTarget > distanceStopFiringThreshold)
        {
            fireCooldown = fireCooldownBetweenShots;
            fireAmount -= 1;

            controller.PlaySoundGroup(AiController.AiSoundGroupType.Fire);

            // The burst's last shot still spawns below in this same step. Random.Range on ints
            // excludes the high end, so the defaults 12 and 25 give 12–24 shots.
            if (fireAmount <= 0)
            {
                fireAmount = Random.Range(fireAmountRandomLow, fireAmountRandomHigh);
                timeToNextFire = Random.Range(fireCooldownRandomTimeLow, fireCooldownRandomTimeHigh);

                controller.PlaySoundGroup(AiController.AiSoundGroupType.Misc1);

                if (fireTailClip)
                {
                    controller.audioSource.PlayOneShot(fireTailClip);
                }
            }

            foreach (var mf in muzzleFlash)
            {
                mf.Play(true);
            }

            foreach (var t in gunFirePoints)
            {
                var newProj = PoolManager.main.Spawn(projectile, t.position, t.rotation);
                newProj.GetComponent<Projectile>().sender = transform;
                
                // Projectiles face the player's transform rather than the current target when
                // tracking is on or the player is in a vehicle.
                if (trackTargetOnFire || (PlayerController.main.currentVehicle != null))
                {
                    newProj.LookAt(PlayerController.main.transform);
                }

                var forceDev = 2.3f;
                if (PlayerController.main.currentVehicle == null)
                {
                    // Adds up to ±2.3 degrees on each axis, but only while the player is on foot.
                    newProj.localEulerAngles += new Vector3(
                        Random.Range(-forceDev, forceDev), 
                        Random.Range(-forceDev, forceDev), 
                        Random.Range(-forceDev, forceDev));
                }
            }
        }

        foreach (var t in gunTransforms)
        {
            var direction = controller.awareness.currentTarget.position - t.position;
            var rotation = Quaternion.LookRotation(direction);
            // Slerps toward the target at a rate of 4 per second; the next lines then keep only
            // the pitch from this result, take the body's yaw, and zero the roll.
            t.rotation = Quaternion.Slerp(t.rotation, rotation, Time.deltaTime * 4);

            var localEulerAngles = transform.eulerAngles;
            t.eulerAngles = new Vector3(t.eulerAngles.x, localEulerAngles.y, 0);
        }
    }

    public bool IsFiringObstructed()
    {
        if (controller.awareness.currentTarget == null)
        {
            return true;
        }

        var headPos = controller.headVector.position;
        var dir = controller.awareness.currentTarget.position - headPos;
        var mag = dir.magnitude;
        
        // Returns true if a sphere of radius 0.5, swept the full distance from the head to the
        // target, hits anything in maskCanShootPlayer; with no target it returns true.
        return Physics.SphereCast(
            new Ray(headPos, dir / mag),
            .5f,
            mag, AiMaster.main.maskCanShootPlayer);
    }
}
