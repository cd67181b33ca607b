/*
 * Handles this unit's death and its two effect spawns. Death stops audio, shows the death effect,
 * clears pain triggers, disables navigation, moves the object to layer 11, takes over the
 * behavior's running module and starts the Death animation. Explode spawns a blast and destroys
 * the object; Pop spawns gore at popPosition.
 */
using UnityEngine;
public class GangsterMechVitals : AiVitals
{
    public GameObject fxDeath;

    public Transform popPosition;

    public override void Death()
    {
        // Returns at once if the unit is already dead, so repeated calls do nothing.
        if (!isAlive)
        {
            return;
        }

        if (cont.audioSource)
        {
            cont.audioSource.Stop();
        }

        fxDeath.SetActive(true);
        ResetPainTriggers();
        ScreenGore();
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Death);
        cont.agent.enabled = false;
        isAlive = false;
        base.gameObject.layer = 11;
        // The running module is interrupted, and this vitals component then becomes the current
        // module so no other module keeps running.
        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            cont.behavior.currentModule = this;
        }

        cont.anim.SetTrigger("Death");
    }

    public void Explode()
    {
        // The blast spawns 1.5 units above the origin, and the whole object is destroyed right
        // after.
        PoolManager.main.Spawn(PoolManager.PoolObject.FxBigBoyDetonate, base.transform.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
        Object.Destroy(base.gameObject);
    }

    public void Pop()
    {
        PoolManager.main.Spawn(PoolManager.PoolObject.FxDeathGoreExplode, popPosition.position, Quaternion.identity);
    }
}
