/*
 * Holds the shield generator's health. When it drops to zero or below, the controller's base
 * collider is enabled and this object hides itself, and any later damage is ignored. With the
 * default 800 health, two GeneratorDestroyed calls of 400 each finish it.
 */
using UnityEngine;

public class SynMechShieldGenerator : MonoBehaviour
{
    public int shieldGenHealth = 800;
    public AiController cont;

    public void GeneratorDestroyed()
    {
        Damage(400);
    }

    public void Damage(int amount)
    {
        if (shieldGenHealth <= 0) return;
        shieldGenHealth -= amount;
        if (shieldGenHealth <= 0)
        {
            cont.baseCollider.enabled = true;
            gameObject.SetActive(false);
        }
    }
}
