/*
 * Runs a combat unit that either fires projectiles aimed ahead of the player or, when no ally is
 * held and enough living allies stand nearby, starts a support animation that links those allies
 * as protected. StartFire chooses between the two paths. ActivateSupportAbility fills the
 * supportedAi slots. Every fixed step, UpdateTrails releases allies that move out of range and
 * draws a line from the shield bot to each held ally. supportedAi and supportedAiTrails share
 * indices, so the trails array needs at least as many entries as there are slots.
 */
using UnityEngine;
public class BigBoyCombat : AiCombat
{
    /// <summary>
    /// Scale applied to the player's velocity to lead the aim: at 10 units per second the aim point
    /// moves 0.2 units ahead.
    /// </summary>
    private float predictionAmount = 0.02f;

    private bool missileAttack;

    public LayerMask maskBlockedByEnemies;

    /// <summary>
    /// Slots for the allies currently protected, where null marks a free slot; slot i is drawn by
    /// supportedAiTrails[i].
    /// </summary>
    public AiController[] supportedAi = new AiController[5];

    public LineRenderer[] supportedAiTrails;

    public Transform shieldBotPosition;

    /// <summary>
    /// Radius used both to find allies and to release a held ally once it moves farther away.
    /// </summary>
    private float supportAbilityRange = 15f;

    /// <summary>
    /// Sphere-casts with radius 0.5 from the head toward the current target and returns true when
    /// anything in maskBlockedByEnemies lies in between.
    /// </summary>
    public bool FiringObstructedByMonsters()
    {
        Vector3 toTarget = cont.awareness.currentTarget.position - cont.headVector.position;
        float magnitude = toTarget.magnitude;
        return Physics.SphereCast(new Ray(cont.headVector.position, toTarget / magnitude), 0.5f, magnitude, maskBlockedByEnemies);
    }

    public override bool StartFire()
    {
        if (!cont.vitals.isAlive)
        {
            return false;
        }

        // A 30% roll for the support ability is checked before the normal fire checks, so this
        // path skips the obstruction and attackChance tests.
        if (Random.Range(0f, 1f) > 0.7f && CanActivateSupportAbility())
        {
            trackingTarget = true;
            cont.anim.SetTrigger("SupportDrone");
            return true;
        }

        // An attackChance of exactly 1 skips the roll; otherwise firing fails whenever the roll
        // comes out above attackChance.
        if (fireTriggers.Length == 0 || IsFiringObstructed() || PowerFistObstruct() || (attackChance != 1.0 && Random.Range(0f, 1f) > attackChance))
        {
            return false;
        }

        if (playFireFxOnState)
        {
            for (int i = 0; i < fireFx.Length; i++)
            {
                fireFx[i].Play(true);
            }
        }

        int trigger = GetTrigger();
        trackingTarget = true;
        // A per-trigger sound override applies only when the chosen trigger index falls inside the
        // override array; otherwise the default Fire group plays.
        if (overrideSoundGroupFire.Length != 0 && trigger < overrideSoundGroupFire.Length)
        {
            cont.PlaySoundGroup(overrideSoundGroupFire[trigger]);
        }
        else
        {
            cont.PlaySoundGroup(AiController.AiSoundGroupType.Fire);
        }

        cont.anim.SetTrigger(fireTriggers[trigger]);
        lastFireTrigger = trigger;
        return true;
    }

    public override void FixedUpdateCombat()
    {
        // Trails are refreshed every fixed step, even when the unit is not tracking a target.
        UpdateTrails();
        if (trackingTarget)
        {
            // The lead always uses the player's movement velocity, whatever the current target is.
            Quaternion to = Quaternion.LookRotation(cont.awareness.currentTarget.position + PlayerController.main.playerMoveComponent.control.velocity * predictionAmount - base.transform.position);
            base.transform.rotation = Quaternion.Slerp(base.transform.rotation, to, Time.deltaTime * trackLookSpeed);
            // Pitch and roll are zeroed so the body only turns around the vertical axis.
            base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
            PostFixedUpdateCombat();
        }
    }

    /// <summary>
    /// Spawns fireCount projectiles at each fire point, aims each one at the lead point, then adds
    /// a random offset in degrees between -spread and spread on every axis.
    /// </summary>
    public override void Fire(Transform target, Transform sender, int fireIndex, int attackInt)
    {
        for (int i = 0; i < fireCount; i++)
        {
            foreach (Transform firePoint in projectileFirePoints)
            {
                Transform projectile = PoolManager.main.Spawn(projectilePrefab, firePoint.position, firePoint.rotation);
                projectile.GetComponent<Projectile>().sender = sender;
                if (target && trackTargetOnUse && target && trackTargetOnUse)
                {
                    Vector3 velocity = PlayerController.main.playerMoveComponent.control.velocity;
                    projectile.LookAt(target.position + velocity * predictionAmount);
                }

                if (spread != 0f)
                {
                    float x = Random.Range(0f - spread, spread);
                    float y = Random.Range(0f - spread, spread);
                    float z = Random.Range(0f - spread, spread);
                    projectile.eulerAngles += new Vector3(x, y, z);
                }
            }
        }
    }

    /// <summary>
    /// Spawns three mini missiles at random points within 1 unit horizontally and 1 unit above the
    /// body, each homing on the awareness target rather than on the target parameter.
    /// </summary>
    public void MissileFire(Transform target, Transform sender, int fireIndex)
    {
        for (int i = 0; i < 3; i++)
        {
            float x = Random.Range(-1f, 1f);
            float z = Random.Range(-1f, 1f);
            Transform missile = PoolManager.main.Spawn(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, base.transform.position + new Vector3(x, 1f, z), Quaternion.identity);
            missile.GetComponent<Projectile>().sender = sender;
            missile.GetComponent<JackedBruteMiniMissile>().SetTarget(cont.awareness.currentTarget);
        }
    }

    public override void End()
    {
        cont.vitals.ResetPainTriggers();
        base.End();
    }

    /// <summary>
    /// The first loop clears slots whose ally has died and returns false as soon as a slot still
    /// holds a living ally, so the ability only fires when nothing is held. It then counts
    /// colliders in range that belong to living AiControllers, skipping itself and other
    /// BigBoyCombat units, and needs at least three.
    /// </summary>
    public bool CanActivateSupportAbility()
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] != null && !supportedAi[i].vitals.isAlive)
            {
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                return false;
            }
        }

        Collider[] colliders = Physics.OverlapSphere(base.transform.position, supportAbilityRange);
        int index = 0;
        int supportableCount = 0;
        while (index < colliders.Length)
        {
            AiController ai = colliders[index].GetComponent<AiController>();
            if (!ai || !ai.vitals.isAlive || ai == cont || ai.combat.GetComponent<BigBoyCombat>())
            {
                index++;
                continue;
            }

            supportableCount++;
            index++;
        }

        return supportableCount > 2;
    }

    /// <summary>
    /// Uses the same guard as CanActivateSupportAbility, then assigns qualifying allies to free
    /// slots in collider order. Once every slot is full, the inner loop finds no null slot, so any
    /// remaining allies are skipped.
    /// </summary>
    public void ActivateSupportAbility()
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] != null && !supportedAi[i].vitals.isAlive)
            {
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                return;
            }
        }

        Collider[] colliders = Physics.OverlapSphere(base.transform.position, supportAbilityRange);
        int index = 0;
        while (index < colliders.Length)
        {
            AiController ai = colliders[index].GetComponent<AiController>();
            if (!ai || !ai.vitals.isAlive || ai == cont || ai.combat.GetComponent<BigBoyCombat>())
            {
                index++;
                continue;
            }

            for (int j = 0; j < supportedAi.Length; j++)
            {
                if (supportedAi[j] == null)
                {
                    AiController ally = colliders[index].GetComponent<AiController>();
                    supportedAi[j] = ally;
                    ally.vitals.SetProtected(cont);
                    break;
                }
            }

            index++;
        }
    }

    /// <summary>
    /// Clears only the first slot matching c and does not call SetProtected on it.
    /// </summary>
    public void RemoveProtected(AiController c)
    {
        for (int i = 0; i < supportedAi.Length; i++)
        {
            if (supportedAi[i] == c)
            {
                supportedAi[i] = null;
                break;
            }
        }
    }

    private void UpdateTrails()
    {
        bool anySupported = false;
        for (int i = 0; i < supportedAi.Length; i++)
        {
            // An ally beyond supportAbilityRange loses its protection and frees its slot in the
            // same step.
            if (supportedAi[i] != null && Vector3.Distance(base.transform.position, supportedAi[i].transform.position) > supportAbilityRange)
            {
                supportedAi[i].vitals.SetProtected(null);
                supportedAi[i] = null;
            }

            if (supportedAi[i] != null)
            {
                anySupported = true;
                supportedAiTrails[i].SetPosition(0, shieldBotPosition.position);
                supportedAiTrails[i].SetPosition(1, supportedAi[i].headVector.position);
            }
            else
            {
                // Free slots collapse the line to a single point at the unit's own position, which
                // hides it.
                supportedAiTrails[i].SetPosition(0, base.transform.position);
                supportedAiTrails[i].SetPosition(1, base.transform.position);
            }
        }

        // While any ally is held, the shield bot rises to a local height of 3.757 and scales to 1;
        // otherwise it sinks to 2 and shrinks to 0. With a frame time of 0.02, each step covers 4%
        // of the remaining gap.
        shieldBotPosition.localPosition = Vector3.Lerp(shieldBotPosition.localPosition, new Vector3(0f, anySupported ? 3.757f : 2f, 0f), 2f * Time.deltaTime);
        float scale = (anySupported ? 1f : 0f);
        shieldBotPosition.localScale = Vector3.Lerp(shieldBotPosition.localScale, new Vector3(scale, scale, scale), 2f * Time.deltaTime);
    }
}
