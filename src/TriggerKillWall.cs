/*
 * Kill zone that, each behind its own flag, kills a living player who is not in a vehicle, kills a
 * living enemy by gib, fire death or plain death, or deals 99999 damage to a destructable. A
 * nonzero activationDelay starts it inactive. FixedUpdate then opens a window from activationDelay
 * to lifespan seconds of counted time, but only when both values are nonzero.
 */
using UnityEngine;

public class TriggerKillWall : MonoBehaviour
{
    public bool killsPlayers = true;
    public bool killsEnemies = true;
    public float activationDelay = 0;
    public float lifespan = 0;
    public bool killsDestructables = false;

    public bool isFireDeath = false;
    public bool deathIsGib = false;

    bool isActive = true;

    float currentLifespan = 0;

    private void OnEnable()
    {
        if(activationDelay != 0)
        {
            isActive = false;
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        
    }

    private void FixedUpdate()
    {
        if(lifespan == 0 || activationDelay == 0) { return; }
        currentLifespan += Time.deltaTime;

        // For example, activationDelay 1 and lifespan 5 make the wall active from just past 1 s
        // until 5 s, after which it stays inactive.
        if(currentLifespan < lifespan && currentLifespan > activationDelay && activationDelay != 0 && !isActive)
        {
            isActive = true;
        }

        if (currentLifespan > lifespan && isActive)
        {
            isActive = false;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        if(!isActive) { return; }

        if(killsPlayers && c.tag == "Player" && PlayerController.main.vitalsComponent.IsAlive() && PlayerController.main.currentVehicle == null)
        {
            Debug.Log("kill wall killed me at " + transform.name + " by hitting " + c.transform.name);
            PlayerController.main.vitalsComponent.KillWall();
            PlayerController.main.vitalsComponent.currentHealth = -100;
        }
        else if (c.tag == "Enemy" && killsEnemies)
        {
            if(c.GetComponent<AiVitals>().isAlive)
            {
                // Gib wins over fire death when both flags are set.
                if(this.deathIsGib)
                {
                    c.GetComponent<AiVitals>().Gib();
                }else if(!isFireDeath)
                {
                    c.GetComponent<AiVitals>().Death();
                }
                else
                {
                    c.GetComponent<AiVitals>().FireDeath();
                }
            }

        }else if(c.tag == "Destructable" && killsDestructables)
        {
            c.transform.GetComponent<Destructable>().TakeDamage(99999, PlayerController.main.transform);
        }
    }
}
