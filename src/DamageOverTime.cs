/*
 * Damages the player by amount every damageTic seconds while they stay in the trigger, optionally
 * sparing crouching players, and plays a random damage sound through the UI audio source.
 */
using System;
using UnityEngine;

public class DamageOverTime : MonoBehaviour
{
    public AudioClip[] damageSound;
    public float damageTic = 0.1f;
    public int amount = 5;
    public bool unaffectedIfChainsaw;

    private float lastDamageTic;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (unaffectedIfChainsaw && PlayerController.main.playerMoveComponent.isCrouching)
                return;

            if (lastDamageTic <= 0)
            {
                lastDamageTic = damageTic;
                PlayerController.main.vitalsComponent.TakeDamage(amount, 0, transform);

                if (damageSound.Length != 0)
                    UiController.main.audioSource.PlayOneShot(damageSound[UnityEngine.Random.Range(0, damageSound.Length)]);
            }

            // The timer runs down only while the player is inside, so leaving and re-entering
            // resumes the remaining wait instead of resetting it.
            lastDamageTic -= Time.deltaTime;
        }
    }
}
