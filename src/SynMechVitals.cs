/*
 * Adds a one-way half-way state to the AI vitals, entered when health falls below
 * healthWeakThreshold. SynMechCombat reads this state to choose attacks. After every hit
 * PostDamage hides the shield below the threshold and lights fire below 2200 health. The first
 * time health crosses the threshold it swaps to the damaged look, gibs the bots, starts the head
 * laser, changes movement and plays the HalfWay animation.
 */
using UnityEngine;
using UnityEngine.AI;

public class SynMechVitals : AiVitals
{
    public int healthWeakThreshold = 600;

    private bool halfWayDead;

    public SkinnedMeshRenderer rendererBase;
    public SkinnedMeshRenderer rendererHalfWay;
    public GameObject[] activateOnHalfWay;

    public GameObject halfWayFire;

    public bool IsHalfWayDead()
    {
        return halfWayDead;
    }

    public override void PostDamage()
    {
        // This check runs before base.PostDamage and hides the shield directly, without the slam
        // effect.
        if (health < healthWeakThreshold && cont.combat.GetComponent<SynMechCombat>().shieldObject.activeSelf)
        {
            cont.combat.GetComponent<SynMechCombat>().shieldObject.SetActive(false);
        }
        base.PostDamage();
        if (health < 2200 && !halfWayFire.activeSelf)
        {
            halfWayFire.SetActive(true);
        }

        // halfWayDead latches, so this block runs only once. Pending fire triggers are reset so no
        // queued attack competes with the HalfWay trigger.
        if (health < healthWeakThreshold && !halfWayDead)
        {
            foreach (var trigger in cont.combat.fireTriggers)
            {
                cont.anim.ResetTrigger(trigger);
            }

            cont.combat.GetComponent<SynMechCombat>().KillAllBots();
            rendererHalfWay.enabled = true;
            rendererBase.enabled = false;
            cont.combat.GetComponent<SynMechCombat>().EventDeactivateShieldForced();
            foreach (var go in activateOnHalfWay)
            {
                go.SetActive(true);
            }

            halfWayDead = true;
            // Gives a 5 s pause before the next attack, and stops the agent while the transition
            // animation plays.
            cont.combat.SetFireCooldown(5f);
            cont.combat.GetComponent<SynMechCombat>().ActivateHeadLaser();
            cont.agent.speed = 8f;
            cont.agent.isStopped = true;
            cont.anim.SetFloat("WalkSpeedMultiplier", 1.6f);
            cont.anim.SetTrigger("HalfWay");
        }
    }

    /// <summary>
    /// After the half-way point every hit does half damage.
    /// </summary>
    public override float GetGlobalDamageMultiplier()
    {
        if (!halfWayDead)
        {
            return 1f;
        }

        return 0.5f;
    }
}
