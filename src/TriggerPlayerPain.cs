/*
 * Damages the player over and over while it stays inside the trigger, at most once per
 * painCooldownSet seconds; FixedUpdate counts the cooldown down.
 */
using UnityEngine;

public class TriggerPlayerPain : MonoBehaviour
{
    public float painCooldownSet = 0.1f;
    public int damage = 12;
    float painCooldown;

    void FixedUpdate()
    {
        if (painCooldown > 0)
            painCooldown -= Time.deltaTime;
    }

    void OnTriggerStay(Collider other)
    {
        if (other.tag != "Player")
            return;

        if (painCooldown > 0)
            return;

        // With the default 0.1 s cooldown and 12 damage, the player takes roughly 120 damage per
        // second of contact.
        painCooldown = painCooldownSet;
        PlayerController.main.vitalsComponent.TakeDamage(damage, 0, transform);
    }
}
