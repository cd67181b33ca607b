/*
 * A spire target that plays a random pain animation on each hit and shows its hint object once the
 * player comes within 16 units. On destruction it hides the hint, plays the level's spire death
 * sound and activates its trigger. One second later it reports its location to the level and marks
 * checkpointIndex as reached. When destroyOnDeath removes it, a Death animation plays and the
 * object is deactivated three seconds later rather than destroyed.
 */
using System;
using System.Collections;
using UnityEngine;

public class DestructableSpire : Destructable
{
    public TriggerSpireDestroyed spireDestroyedTrigger;
    public Level_OpenSeason_Spires.SpireLocation location;
    private bool hintActive;
    public GameObject hintObject;
    public Animator anim;
    public int checkpointIndex = 7;
    
    public override void SetDestroyed()
    {
        base.SetDestroyed();
        if (hintObject)
        {
            hintObject.GetComponent<ObjectiveMarker>().DisableMarker();
            hintObject.SetActive(false);
        }
        if (Level_OpenSeason_Spires.main)
        {
            Level_OpenSeason_Spires.main.SpireDeathSound();
        }
        if (spireDestroyedTrigger)
        {
            spireDestroyedTrigger.Activate();
        }
        StartCoroutine(DelayedMessage());
    }

    private IEnumerator DelayedMessage()
    {
        yield return new WaitForSeconds(1f);
        if (Level_OpenSeason_Spires.main)
        {
            Level_OpenSeason_Spires.main.SpireDestroyed(location);
        }
        if (CheckpointController.main)
        {
            CheckpointController.main.CheckpointReached(false, checkpointIndex);
        }
        yield break;
    }

    /// <summary>
    /// Relies on SetDestroyed recording actor state 1.
    /// </summary>
    public bool IsSpireDestroyed()
    {
        return GetActorState() == 1;
    }

    private void PainAnim()
    {
        // Pain1 has a 50% chance, and Pain2 and Pain3 about 25% each.
        if(UnityEngine.Random.Range(0f, 1f) > 0.5f)
        {
            anim.SetTrigger("Pain1");
            return;
        }
        anim.SetTrigger(UnityEngine.Random.Range(0f, 1f) > 0.5f ? "Pain2" : "Pain3");
    }

    public override void TakeDamage(int amount, Transform sender)
    {
        // No pain animation plays once health is used up; base TakeDamage still applies its own
        // key and state checks.
        if(currentHealth <= 0)
        {
            return;
        }
        PainAnim();
        base.TakeDamage(amount, sender);
    }

    public void FixedUpdate()
    {
        if(destroyed)
        {
            return;
        }
        if(hintObject && !hintActive)
        {
            if ((transform.position - PlayerController.main.transform.position).magnitude < 16f)
            {
                hintObject.SetActive(true);
            }
        }
    }

    public override void DestroyDestructable()
    {
        anim.SetTrigger("Death");
        StartCoroutine(RemoveObject());
    }

    private IEnumerator RemoveObject()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
        yield break;
    }
}
