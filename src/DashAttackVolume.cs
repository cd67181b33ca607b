/*
 * Deals a fixed amount of damage, 350 by default, to any live enemy collider that enters the
 * trigger, crediting the player.
 */
using UnityEngine;

public class DashAttackVolume : MonoBehaviour
{
    public int tuningDamageAmount = 350;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Enemy" && c.GetComponent<AiVitals>().isAlive)
        {
            c.GetComponent<AiVitals>().TakeDamage(tuningDamageAmount, PlayerController.main.transform, transform.position);
        }
    }
}
