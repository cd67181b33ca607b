/*
 * Runs a one-time timed lockdown scene the first time a collider tagged "Player" enters this
 * trigger. OnTriggerEnter sets a flag and starts one coroutine. The coroutine cuts the light,
 * activates every laser grid and trap door, and flashes the light red in an uneven pattern. It
 * then restores white light, plays the lockdown voice and activates the primary and secondary
 * teleport spawners in two staggered waves. Last, it switches off each laser grid's
 * InteractiveLaserGrid and shows the spires with the objective voice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerLockdownSequence : MonoBehaviour
{
    bool triggered;
    public MonsterTeleportSpawn[] teleportSpawner;
    public MonsterTeleportSpawn[] teleportSpawnerSecondary;
    public TrapDoor[] trapDoors;
    public TriggerAction[] laserGrids;

    public AudioClip lockdownVoice;
    public AudioClip lockdownVoiceObjective;
    public AudioClip lockdownVoiceComplete;

    public GameObject spires;

    public AudioSource audioSource;
    public Light lightSource;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag != "Player")
            return;

        // The flag makes the sequence run once; another entry would otherwise start a second,
        // overlapping coroutine.
        if (triggered)
            return;

        triggered = true;

        StartCoroutine(StartSequence());
    }

    IEnumerator StartSequence()
    {
        audioSource.Play();
        
        lightSource.intensity = 0;
        // Waits one frame so the blackout shows before the grids and doors activate.
        yield return null;

        for (int i = 0; i < laserGrids.Length; i++)
            laserGrids[i].Activate();
        
        for (int i = 0; i < trapDoors.Length; i++)
            trapDoors[i].Activate();
        
        // Together the two waits give 1.4 seconds of darkness before the red flashes.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(0.9f);

        lightSource.color = Color.red;
        lightSource.intensity = 2.25f;
        yield return new WaitForSeconds(0.9f);
        lightSource.intensity = 0;
        yield return new WaitForSeconds(0.2f);
        lightSource.intensity = 1.25f;
        yield return new WaitForSeconds(0.5f);
        lightSource.intensity = 0;
        yield return new WaitForSeconds(0.2f);
        lightSource.intensity = 3.25f;
        yield return new WaitForSeconds(0.3f);
        lightSource.intensity = 0;
        yield return new WaitForSeconds(0.2f);
        lightSource.intensity = 2.25f;
        yield return new WaitForSeconds(0.2f);
        lightSource.intensity = 0;


        yield return new WaitForSeconds(3.2f);

        lightSource.color = Color.white;
        lightSource.intensity = 2.25f;


        audioSource.Stop();
        audioSource.PlayOneShot(lockdownVoice);

        yield return new WaitForSeconds(4);

        // Each spawner starts 0.1 s after the one before, so 5 spawners take 0.5 s in all.
        for (int i = 0; i < teleportSpawner.Length; i++)
        {
            teleportSpawner[i].Activate();
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(6);

        for (int i = 0; i < teleportSpawnerSecondary.Length; i++)
        {
            teleportSpawnerSecondary[i].Activate();
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(12);

        // Every laser grid entry must also carry an InteractiveLaserGrid component, which is
        // fetched here to switch the grid off after the 12-second wait.
        for (int i = 0; i < laserGrids.Length; i++)
            laserGrids[i].GetComponent<InteractiveLaserGrid>().Disable();

        audioSource.PlayOneShot(lockdownVoiceObjective);
        spires.SetActive(true);
    }
}
