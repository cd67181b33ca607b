/*
 * Trigger zone that disables flame projectiles inside it and deals repeated explosive-style damage
 * to enemies inside it.
 */
using UnityEngine;

public class ElectricDamage : MonoBehaviour
{
    public int electricDamage = 5;
    public float damageTicTime = 0.1f;

    public bool isCheggable;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Projectile" && other.GetComponent<ProjectileFlame>())
        {
            other.gameObject.SetActive(false);
            return;
        }

        if (other.tag == "Enemy")
        {
            if(damageTicTime > 0)
            {
                // One countdown is shared by every enemy in the trigger and drops on each stay
                // callback. The first hit waits the inspector value, and later hits wait 0.3
                // seconds.
                damageTicTime -= Time.deltaTime;
                return;
            }
            else
            {
                damageTicTime = 0.3f;
                other.GetComponent<AiVitals>().TakeExplosiveDamage(electricDamage, PlayerController.main.transform, transform.position, true);
            }
        }
    }
}
