/*
 * Runs a two-phase boss fight. In phase one, each fixed step counts surviving eye Destructables,
 * ticks two cooldowns, and either spawns easy or hard AI waves or starts a timed coroutine attack,
 * while Update eases the rock shields up or down. When all eyes are destroyed it clears the AI,
 * starts the final-wave setup and switches to phase two, which shows the second-phase geometry,
 * raises a kill floor and lets the main eye take damage. Destroying the main eye runs the
 * explosion and ending sequence and deactivates the boss.
 */
using System.Collections;
using UnityEngine;

public class ArtifactZero : MonoBehaviour
{
    public enum AttackType
    {
        GreenWall,
        RockBarrier,
        ThrowDebris,
        FireBeams
    }

    /// <summary>
    /// Single active boss; Awake replaces any earlier one.
    /// </summary>
    public static ArtifactZero main;
    public AudioSource painAudioSource;
    public AudioSource audioSource;
    public AudioClip sfxAbilityRockCharge;
    public AudioClip sfxAbilityRockThrow;
    public AudioClip sfxAbilityBeamCharge;
    float abilityCooldownTrashUnits = 15f;
    /// <summary>
    /// Seconds before the next attack or spawn decision; while positive, phase one makes no choice.
    /// </summary>
    float abilityCooldown;
    /// <summary>
    /// Seconds before another AI wave may spawn; it counts down even while abilityCooldown is
    /// running.
    /// </summary>
    float abilityCooldownSpawnables;
    /// <summary>
    /// Starts at GreenWall, the enum's default value, so a first roll of GreenWall is skipped.
    /// </summary>
    AttackType lastAttackType;
    public LayerMask rockBarrierLayerMask;
    /// <summary>
    /// Read by Update to raise the rock shields while a rock barrier attack is under way.
    /// </summary>
    bool rockShieldsActivated;
    public Transform rockShields;
    bool bossActive = true;
    public bool canSpawnAi = true;
    float multiplyAudio = 1f;
    public AiSpawner[] monstersEasy;
    public AiSpawner[] monstersHard;
    public ParticleSystem abilityRockwall1;
    public ParticleSystem abilityRockwall2;
    public GameObject abilityGreenWall;
    public ParticleSystem abilityGreenWallActivationFx;
    public Destructable[] allPhase1Eyes;
    /// <summary>
    /// Lets the first drop below four eyes force a hard wave even when 8 or more tag-88 units are
    /// alive.
    /// </summary>
    bool hasSpawnedHardAiBefore;
    public Transform endgameDetonatePoint;
    public AudioClip blueBeamEndClip;

    public GameObject shieldPhase1;
    public Destructable mainEyeDestructable;
    public AiTurret phaseFirePoint2;
    public Transform ascensionGeo;
    public Animator anim;
    public bool isInPhase2;
    public GameObject blueBeamAudio;
    public AudioClip greenWallActivationSound;
    public AudioClip greenWallDeactivationSound;
    public AudioClip spawnAiSound;
    public ParticleSystem abilitySpawnAi;
    public Transform abilityKillFloor;
    public AudioClip finalWaveSound;
    public GameObject[] activateOnFinalWave;
    public ArtifactZeroBeam[] finalBeams;
    void Awake()
    {
        // Destroys the previous boss's parent object, so the newest instance wins and the old one
        // must sit under a parent.
        if (main != null)
        {
            Destroy(main.transform.parent.gameObject);
        }

        main = this;
    }

    /// <summary>
    /// Timeline: shields up and a 4 s charge, the throw, 0.2 s later a single line test, 1 s later
    /// shields down, about 5.2 s in all, inside the 7 s cooldown set by the caller.
    /// </summary>
    IEnumerator RockBarrierAttack()
    {
        PlayerController.main.CameraShake(2f, 6f);
        audioSource.PlayOneShot(sfxAbilityRockCharge, 2);
        rockShieldsActivated = true;
        abilityRockwall1.gameObject.SetActive(true);
        abilityRockwall1.Play(true);
        yield return new WaitForSeconds(4f);
        PlayerController.main.CameraShake(5f, 0.5f);
        audioSource.PlayOneShot(sfxAbilityRockThrow, 2);
        abilityRockwall1.Stop(true);
        abilityRockwall1.gameObject.SetActive(false);
        abilityRockwall2.Play(true);
        yield return new WaitForSeconds(0.2f);

        // Anything on rockBarrierLayerMask between boss and player blocks the throw; otherwise the
        // player takes 80 damage once.
        if (Physics.Linecast(transform.position, PlayerController.main.transform.position, rockBarrierLayerMask))
        {
            Debug.Log("Hit obstacle");
        }
        else
        {
            Debug.Log("Hit player");
            PlayerController.main.vitalsComponent.TakeDamage(80, 0, transform);
        }

        yield return new WaitForSeconds(1f);

        rockShieldsActivated = false;
    }

    void Start()
    {
        // Refills all player ammo when the fight begins.
        PlayerController.main.inventory.MaxOutAllAmmo();
    }

    void Update()
    {
        // Eases the shield height toward 0 when raised or -8 when lowered, covering a fraction
        // 5*deltaTime of the gap per frame; x and z are always pinned to 0.
        float rockDestYPos = Mathf.Lerp(rockShields.position.y, (rockShieldsActivated ? 0f : (-8f)), 5 * Time.deltaTime);
        rockShields.position = new Vector3(0, rockDestYPos, 0);
    }

    void FixedUpdate()
    {
        // Cleared once the ending starts, which also stops the main-eye damage flag from being
        // updated at the end of this method.
        if (!bossActive) return;

        if (!isInPhase2)
        {
            int eyesLeft = 0;
            foreach (var t in allPhase1Eyes)
            {
                if (!t.destroyed) eyesLeft += 1;
            }

            // Runs once, because setting isInPhase2 sends every later step to the phase-two
            // branch.
            if (eyesLeft == 0)
            {
                StartCoroutine(KillAi());
                StartCoroutine(FinalPhasePrep());
                isInPhase2 = true;
                return;
            }

            if (abilityCooldownSpawnables > 0f)
                abilityCooldownSpawnables -= Time.deltaTime;

            if (abilityCooldown > 0f)
            {
                abilityCooldown -= Time.deltaTime;
                return;
            }
            else
            {
                // && binds tighter than ||, so this reads as (spawn ready and fewer than 8 tag-88
                // units) or (spawn ready, fewer than 4 eyes and no hard wave yet); both halves
                // need the spawn cooldown expired.
                if (abilityCooldownSpawnables <= 0f && AiMaster.main.GetControllerCountByTag(88) < 8 || (abilityCooldownSpawnables <= 0f && eyesLeft < 4 && !hasSpawnedHardAiBefore))
                {
                    abilityCooldownSpawnables = 15;
                    abilityCooldown = 5;

                    // With four or more eyes the wave is easy; otherwise it is hard, and every
                    // later wave while under four eyes is hard as well.
                    if (eyesLeft >= 4)
                    {
                        StartCoroutine(SpawnAiEasy());
                    }
                    else
                    {
                        hasSpawnedHardAiBefore = true;
                        StartCoroutine(SpawnAiHard());
                    }
                    return;
                }

                // Integer Random.Range gives 0 to 3; rolling the previous attack returns with
                // abilityCooldown still at or below 0, so a new roll happens next step.
                AttackType nextAttack = (AttackType)(Random.Range(0, 4));
                if (nextAttack == lastAttackType) return;
                lastAttackType = nextAttack;

                switch (nextAttack)
                {
                    // ThrowDebris has no case: rolling it only records lastAttackType and leaves
                    // the cooldown at 0, so another roll follows next step.
                    default: break;
                    case AttackType.RockBarrier:
                        StartCoroutine(RockBarrierAttack());
                        abilityCooldown = 7;
                        break;

                    case AttackType.FireBeams:
                        // Every object tagged LevelSpecial1 is expected to carry an
                        // ArtifactZeroBeam; each beam fires only if its Destructable still has
                        // health.
                        var laserMines = GameObject.FindGameObjectsWithTag("LevelSpecial1");
                        audioSource.PlayOneShot(sfxAbilityBeamCharge, multiplyAudio);
                        foreach (GameObject t in laserMines)
                        {
                            t.GetComponent<ArtifactZeroBeam>().ActivateBeam();
                        }
                        // The audio timing mirrors a beam's 2 s charge and 8 s firing window.
                        StartCoroutine(BlueBeamAudio());
                        abilityCooldown = 13;
                        break;
                    case AttackType.GreenWall:
                        StartCoroutine(GreenWallAttack());
                        abilityCooldown = 10f;
                        break;
                }
            }
        }
        else
        {
            // Phase two re-asserts these objects every fixed step; each SetActive call happens
            // only while the object is still in the wrong state.
            if (shieldPhase1.activeSelf)
            {
                shieldPhase1.SetActive(false);
            }

            anim.SetBool("Phase2", isInPhase2);

            if (!phaseFirePoint2.gameObject.activeSelf)
            {
                phaseFirePoint2.gameObject.SetActive(true);
            }

            if (!abilityKillFloor.gameObject.activeSelf)
            {
                abilityKillFloor.gameObject.SetActive(true);
            }
            // The kill floor rises toward y = -158 at a fixed x and z, covering 0.5*deltaTime of
            // the gap per step, so it approaches that height without exactly reaching it.
            abilityKillFloor.position = new Vector3(-1130, Mathf.Lerp(abilityKillFloor.position.y, -158f, 0.5f * Time.deltaTime), -404f);

            if (!ascensionGeo.gameObject.activeSelf)
            {
                ascensionGeo.gameObject.SetActive(true);

            }
            // Same easing for the ascension geometry toward y = -139.5, at the full deltaTime
            // rate.
            ascensionGeo.position = new Vector3(-13, Mathf.Lerp(ascensionGeo.position.y, -139.5f, Time.deltaTime), 135f);

            // Clearing bossActive makes the early return at the top of the method stop EndGame
            // from starting twice.
            if (mainEyeDestructable.destroyed)
            {
                StartCoroutine(EndGame());
                bossActive = false;
            }
        }

        // The main eye can be damaged only in phase two.
        mainEyeDestructable.canTakeDamage = isInPhase2;
    }

    /// <summary>
    /// Turns the beam audio object on for 8 s after a 2 s charge, then plays the end clip.
    /// </summary>
    IEnumerator BlueBeamAudio()
    {
        yield return new WaitForSeconds(2f);
        blueBeamAudio.SetActive(true);
        yield return new WaitForSeconds(8f);
        blueBeamAudio.SetActive(false);
        audioSource.PlayOneShot(blueBeamEndClip);
    }

    IEnumerator EndGame()
    {
        // 30 explosions 0.1 s apart, about 3 s in all, each at a random integer offset of -8 to 7
        // per axis around the detonate point.
        int exp = 30;
        while (exp > 0)
        {
            PoolManager.main.Spawn(PoolManager.PoolObject.FxLauncherRocketExplode, endgameDetonatePoint.position + new Vector3(Random.Range(-8, 8),Random.Range(-8, 8),Random.Range(-8, 8)), Quaternion.identity);
            exp--;
            yield return new WaitForSeconds(0.1f);
        }
        // Hides all Enemy-tagged objects, plays the end cinematic, removes the train and the boss
        // hazards, then deactivates the boss's parent, which also ends this coroutine.
        foreach (var t in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            t.SetActive(false);
        }
        CinematicsManager.main.PlayCinematic("end");
        GameObject tr = GameObject.FindGameObjectWithTag("LevelSpecial3"); // train
        if (tr != null)
            Destroy(tr);
        abilityGreenWall.SetActive(false);
        abilityKillFloor.gameObject.SetActive(false);
        transform.parent.gameObject.SetActive(false);
    }

    IEnumerator GreenWallAttack()
    {
        // A 2 s warning effect, then the wall stays on for 7 s; the caller's 10 s cooldown
        // outlasts it.
        audioSource.PlayOneShot(greenWallActivationSound, multiplyAudio);
        abilityGreenWallActivationFx.Play(true);
        yield return new WaitForSeconds(2f);
        abilityGreenWall.SetActive(true);
        yield return new WaitForSeconds(7f);
        audioSource.PlayOneShot(greenWallDeactivationSound, multiplyAudio);
        abilityGreenWall.SetActive(false);
    }

    IEnumerator SpawnAiEasy()
    {
        audioSource.PlayOneShot(spawnAiSound, multiplyAudio);
        abilitySpawnAi.Play(true);
        // Spawners activate 0.1 s apart, and canSpawnAi is checked per spawner, so clearing it
        // mid-wave skips the rest.
        foreach (var t in monstersEasy)
        {
            if (canSpawnAi)
                t.Activate();
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator SpawnAiHard()
    {
        // Same as the easy wave but over monstersHard and after a 0.5 s lead-in.
        yield return new WaitForSeconds(0.5f);
        audioSource.PlayOneShot(spawnAiSound, multiplyAudio);
        abilitySpawnAi.Play(true);
        foreach (var t in monstersHard)
        {
            if (canSpawnAi)
                t.Activate();
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator KillAi()
    {
        // Waits one frame, then deactivates every controller in AiMaster.allAi.
        yield return null;
        foreach (var t in AiMaster.main.allAi)
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Started once when the last eye falls: plays the wave sound, enables the final-wave objects
    /// and changes the player's jump and dash values, then after 14 s fires every final beam.
    /// </summary>
    public IEnumerator FinalPhasePrep()
    {
        audioSource.PlayOneShot(finalWaveSound, 2f);
        PlayerController.main.CameraShake(5f, 8f);
        foreach (var t in activateOnFinalWave)
        {
            t.SetActive(true);
        }

        PlayerController.main.playerMoveComponent.jumpForce = 40;
        PlayerController.main.playerMoveComponent.jumpCount = 0;
        PlayerController.main.playerMoveComponent.dashPercent = 1f;

        yield return new WaitForSeconds(14f);

        audioSource.PlayOneShot(sfxAbilityBeamCharge, 2f);
        foreach (var t in finalBeams)
        {
            t.ActivateBeam();
        }
    }
}
