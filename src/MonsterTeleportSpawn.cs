/*
 * Spawns an enemy at this object's pose when the trap fires. Unless silent, a random clip and the
 * particles play first and the enemy appears a second later. A player standing within 1 m of the
 * spot takes 999999 damage, and the new enemy is then pointed at the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterTeleportSpawn : Trap
{
    public ParticleSystem particles;

    public AudioSource sound;

    public AudioClip[] clips;

    public Transform spawnOnUse;

    public bool silent;

    public override void Activate()
    {
        StartCoroutine(TimedTeleport());
        if (!silent)
        {
            sound.PlayOneShot(clips[Random.Range(0, clips.Length)]);
            particles.Play();
        }
    }

    private IEnumerator TimedTeleport()
    {
        if (!silent)
        {
            // The delay applies only when the sound and particles played, so they lead the enemy's
            // appearance.
            yield return new WaitForSeconds(1f);
        }
        CheckTelefrag();
        Transform tmp = Object.Instantiate(spawnOnUse, base.transform.position, base.transform.rotation);
        // Waits one frame before the new enemy's AiAwareness gets its target.
        yield return null;
        tmp.GetComponent<AiAwareness>().SetTarget(PlayerController.main.transform);
    }

    private void CheckTelefrag()
    {
        if ((PlayerController.main.transform.position - base.transform.position).magnitude < 1f)
        {
            PlayerController.main.vitalsComponent.TakeDamage(999999, -1, base.transform);
        }
    }
}
