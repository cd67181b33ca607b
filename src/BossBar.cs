/*
 * Fills a UI bar with the combined remaining health of several destructables as a fraction of
 * their combined health at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossBar : MonoBehaviour
{
    public Destructable[] attachedDestructables;

    int maxHealth = 0;
    public Image bar;

    void Start()
    {
        foreach (Destructable d in attachedDestructables)
        {
            maxHealth += d.currentHealth;
        }
    }

    void FixedUpdate()
    {
        int currentHealth = 0;

        foreach (Destructable d in attachedDestructables)
        {
            currentHealth += d.currentHealth;
        }

        // E.g. parts at 100 and 50 give a maximum of 150; when one falls to 40, the fill is 90/150
        // = 0.6.
        float finalFill = (float)currentHealth / (float)maxHealth;

        bar.fillAmount = finalFill;
    }
}
