/*
 * Replaces the standard death with a boss death. It flashes the UI red, shakes the camera, plays
 * particles and the death sound, disables navigation, marks the boss dead and moves it to layer
 * 11. Three seconds later it shows a follow-up object, spawns a detonation effect and destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverseerVitals : AiVitals
{
    public ParticleSystem deathParticles;

    public GameObject setActivePostDeath;

    public override void Death()
    {
        UiController.main.uiVitals.Flash(UiVitals.FlashType.Red);
        PlayerController.main.CameraShake(3f, 6f);
        deathParticles.Play(withChildren: true);
        if (cont.audioSource)
        {
            cont.audioSource.Stop();
        }
        PlayerController.main.CameraShake(3.5f, 0.01f);
        ScreenGore();
        cont.PlaySoundGroup(AiController.AiSoundGroupType.Death);
        if (cont.agent)
        {
            cont.agent.enabled = false;
        }
        isAlive = false;
        base.gameObject.layer = 11;
        // Interrupts the running behaviour module and makes this component the current module.
        if (cont.behavior != null && cont.behavior.currentModule != null)
        {
            cont.behavior.currentModule.Interrupt();
            cont.behavior.currentModule = this;
        }
        StartCoroutine(OverseerDeath());
    }

    private IEnumerator OverseerDeath()
    {
        yield return new WaitForSeconds(3f);
        if (setActivePostDeath)
        {
            setActivePostDeath.SetActive(value: true);
        }
        PoolManager.main.Spawn(PoolManager.PoolObject.FxBigBoyDetonate, base.transform.position, Quaternion.identity);
        Object.Destroy(base.gameObject);
    }
}
