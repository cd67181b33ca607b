/*
 * Drives an enemy's attack choices and attack effects. GetTrigger turns a random roll, the
 * distance to the player and the SynMechVitals half-way flag into a trigger index, and one branch
 * also starts a timed rocket barrage. Spawned spider bots are tracked in aliveBots; CanSpawnBots
 * prunes that list and KillAllBots gibs whatever it holds when the vitals enter the half-way
 * state. Public event methods switch the shield, side lasers and head laser on, and Update re-aims
 * whichever lasers are active by raycasting each frame, turning the side lasers off when their
 * two-second timer runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SynMechCombat : AiCombat
{
    public Transform spiderbotPrefab;
    public GameObject shieldObject;
    public ParticleSystem shieldSlamGroundFx;

    private bool lasersActive;
    public LineRenderer[] laserRenderers;
    public GameObject[] laserHit;
    private float laserTime;

    public LineRenderer headLaser;
    public GameObject headLaserEnd;
    private Vector3 targetLerp;

    /// <summary>
    /// Filled by SpawnSpiderbot. It can hold destroyed or dead entries until CanSpawnBots removes
    /// them.
    /// </summary>
    public List<AiController> aliveBots = new List<AiController>();

    /// <summary>
    /// Draws each axis from -1 to 1, normalizes the pair and scales it by radius to give an XZ
    /// offset on the circle's edge. Example: rX 1.5 and rZ 1 give (0.5, 0), which normalizes to (1,
    /// 0); times 4 that is (4, 0, 0).
    /// </summary>
    public Vector3 RandomPointOnCircleEdge(float radius)
    {
        var rX = Random.Range(0f, 2f);
        var rZ = Random.Range(0f, 2f);

        var rXMin = rX - 1;
        var rZMin = rZ - 1;
        var offset = new Vector2(rXMin, rZMin).normalized * radius;
        return new Vector3(offset.x, 0f, offset.y);

    }

    public void SpawnSpiderbot()
    {
        // Places the bot 4 units from this object and aims it at the player at once. It is then
        // registered so the cap check and KillAllBots both see it.
        var spiderBot = Instantiate(spiderbotPrefab, transform.position + RandomPointOnCircleEdge(4f),
            Quaternion.identity).GetComponent<AiController>();
        spiderBot.awareness.SetTarget(PlayerController.main.transform);
        aliveBots.Add(spiderBot);
    }

    public void KillAllBots()
    {
        foreach (var bot in aliveBots)
        {
            bot.vitals.Gib();
        }
    }

    public bool CanSpawnTurrets()
    {
        return false;
    }

    public bool CanSpawnBots()
    {
        // Loops over a copy because removing from a List while enumerating it throws. The null
        // test also catches bot objects that Unity has destroyed.
        foreach (var turret in aliveBots.ToArray())
        {
            if (turret == null || !turret.vitals.isAlive) aliveBots.Remove(turret);
        }

        // Caps living bots at 9.
        return aliveBots.Count < 9;
    }

    /// <summary>
    /// After a 0.5 s wind-up it fires 16 rockets 0.07 s apart. Each rocket drops onto the ground
    /// under a random point in an 18 by 18 square around the player's predicted position.
    /// </summary>
    IEnumerator SpawnRocketBarrage()
    {
        yield return new WaitForSeconds(0.5f);
        for (var i = 0; i < 16; i++)
        {
            PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileSynMechRocketBarrageFxSpawn, transform.position,
               transform.rotation);

            var horRadius = 9f;
            var randomXZ = new Vector3(Random.Range(-horRadius, horRadius), 2f,
                Random.Range(-horRadius, horRadius));
            RaycastHit raycastHit = default;
            Ray ray = default;
            var velocity = PlayerController.main.playerMoveComponent.control.velocity;
            // Half the horizontal velocity is the distance the player covers in half a second. At
            // 10 units/s along x the aim leads by 5 units.
            velocity = new Vector3(velocity.x / 2f, 0f, velocity.z / 2f);
            ray.origin = PlayerController.main.transform.position + velocity + randomXZ;
            ray.direction = Vector3.down;
            // The ray starts 2 units above the offset point and looks down. If there is no ground
            // within 1000 units, that rocket is skipped, but its launch effect has already
            // spawned.
            if (Physics.Raycast(ray, out raycastHit, 1000f))
            {
                PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileSynMechRocketBarrage,
                    raycastHit.point + new Vector3(0, 0.5f, 0), Quaternion.identity);
            }

            yield return new WaitForSeconds(0.07f);
        }
    }

    public void EventActivateShield()
    {
        shieldObject.SetActive(true);
    }

    public void EventDeactivateShield()
    {
        shieldSlamGroundFx.Play();
        PoolManager.main.Spawn(PoolManager.PoolObject.FxSynMechShieldSlam, shieldObject.transform.position,
            Quaternion.identity);
        shieldObject.SetActive(false);
    }

    public void EventDeactivateShieldForced()
    {
        shieldObject.SetActive(false);
    }

    private int triesUntilSupport = 2;

    /// <summary>
    /// The roll is split into bands. Below 0.2 gives 7, or 6 once half-way. 0.2 to 0.5 gives 0. 0.5
    /// to 0.75 starts the barrage and gives 6. Any other roll, including the exact boundary values,
    /// is decided by distance to the player.
    /// </summary>
    public override int GetTrigger()
    {
        var isHalfWayDead = cont.vitals.GetComponent<SynMechVitals>()
            .IsHalfWayDead();

        var random = Random.Range(0f, 1f);
        if (random > 0f && random < 0.2f)
        {
            if (!isHalfWayDead)
            {
                return 7;
            }

            return 6;
        }
        if (random > 0.2f && random < 0.5f)
        {
            return 0;
        }

        if (random > 0.5f && random < 0.75f)
        {
            StartCoroutine(SpawnRocketBarrage());
            return 6;
        }

        // Within 25 units the result is 4 before half-way and 0 after. Farther away it falls
        // through to 7 or 6.
        if ((transform.position - PlayerController.main.transform.position).magnitude < 25f)
        {
            if (!cont.vitals.GetComponent<SynMechVitals>().IsHalfWayDead())
            {
                return 4;
            }

            return 0;
        }

        if (!isHalfWayDead)
        {
            return 7;
        }

        return 6;
    }

    /// <summary>
    /// Shows every side laser and hit marker for 2 seconds. Update counts the timer down and hides
    /// them again.
    /// </summary>
    public void FireLaser()
    {
        lasersActive = true;
        foreach (var laser in laserRenderers)
        {
            laser.gameObject.SetActive(true);
        }

        foreach (var hitFx in laserHit)
        {
            hitFx.SetActive(true);
        }

        laserTime = 2f;
    }

    /// <summary>
    /// laserHit[i] belongs to laserRenderers[i], so both arrays need the same length. When a ray
    /// hits nothing, that beam and its marker keep their previous positions.
    /// </summary>
    private void TrackLasers()
    {
        for (var i = 0; i < laserRenderers.Length; i++)
        {
            var laserRenderer = laserRenderers[i];

            RaycastHit raycastHit = default;
            if (Physics.Raycast(laserRenderer.gameObject.transform.position,
                    laserRenderer.gameObject.transform.forward, out raycastHit, 1000f))
            {
                laserHit[i].transform.position = raycastHit.point;
                laserRenderer.SetPosition(0, laserRenderer.gameObject.transform.position);
                laserRenderer.SetPosition(1, raycastHit.point);
            }
        }
    }

    public void ActivateHeadLaser()
    {
        StartCoroutine(HeadLaserDelay());
    }

    /// <summary>
    /// The head laser appears 2.5 s after the request. From then on Update steers it.
    /// </summary>
    IEnumerator HeadLaserDelay()
    {
        yield return new WaitForSeconds(2.5f);
        headLaser.gameObject.SetActive(true);
        headLaserEnd.SetActive(true);
    }

    private void Update()
    {
        if (headLaser.gameObject.activeSelf)
        {
            if (cont.vitals.isAlive)
            {
                // Eases the aim point toward the current target at 2.25 per second, so the beam
                // sweeps behind a moving target. At 60 fps each frame covers about 3.75% of the
                // remaining gap.
                targetLerp = Vector3.Lerp(targetLerp, cont.awareness.currentTarget.position, 2.25f * Time.deltaTime);
                var forward = targetLerp - headLaser.gameObject.transform.position;
                var magnitude = forward.magnitude;
                // Dividing by the length gives the unit direction that Raycast needs.
                var normalized = forward / magnitude;
                RaycastHit raycastHit = default;
                if (Physics.Raycast(headLaser.gameObject.transform.position, normalized, out raycastHit, 800f))
                {
                    headLaserEnd.transform.position = raycastHit.point;
                    headLaser.SetPosition(0, headLaser.gameObject.transform.position);
                    headLaser.SetPosition(1, raycastHit.point);
                }
            }
            else
            {
                // A dead enemy's head laser is hidden rather than left frozen.
                headLaser.gameObject.SetActive(false);
                headLaserEnd.SetActive(false);
            }
        }

        if (laserTime > 0f)
        {
            laserTime -= Time.deltaTime;
            TrackLasers();
        }
        else
        {
            // lasersActive makes the shutdown run only once after each FireLaser.
            if (lasersActive)
            {
                lasersActive = false;
                foreach (var laser in laserRenderers)
                {
                    laser.gameObject.SetActive(false);
                }

                foreach (var hitFx in laserHit)
                {
                    hitFx.SetActive(false);
                }
            }
        }
    }
}
