/*
 * Runs a level's enemy waves in order and ends the level after the last one. WaveLoop waits for
 * the level to go active, then for each wave shows an announcement, plays three one-second
 * countdown beeps, starts SpawnWave alongside itself and polls WaveActive every half second.
 * SpawnWave activates the wave's spawners in three timed phases and then clears waveIsActive. A
 * wave ends once that flag is clear and no AI is alive, and every wave but the last pays a 1500
 * bonus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaveController : MonoBehaviour
{
    public int currentWave;

    /// <summary>
    /// Cleared only at the end of SpawnWave; WaveActive keeps the wave running while this is true
    /// or any AI is alive.
    /// </summary>
    private bool waveIsActive = true;

    public static WaveController main;

    public Sprite waveUi;
    public AudioClip waveUiSound;
    public AudioClip waveCountdownSound;
    public AudioClip waveStartSound;
    public AudioClip waveCompleteSound;
    public AudioClip wavesCompleteSound;

    public Wave[] waves;

    /// <summary>
    /// Per-wave inspector setup with delays in whole seconds: with the defaults, phase 2 starts
    /// about 10 seconds after the last phase 1 spawner and phase 3 about 10 seconds after phase 2.
    /// </summary>
    [System.Serializable]
    public class Wave
    {
        public int delayToPhase2 = 10;
        public int delayToPhase3 = 10;
        public AiSpawner[] phase1;
        public AiSpawner[] phase2;
        public AiSpawner[] phase3;
        public bool requireAllAiDeadPhase3;
        public GameObject[] setActiveOnStart;
    }

    private void Awake()
    {
        main = this;
    }

    private void Start()
    {
        StartCoroutine(WaveLoop());
    }

    private IEnumerator WaveLoop()
    {
        while (!CassetteController.main.levelIsActive)
        {
            yield return null;
        }
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // With three waves, wave 0 waits 3 seconds, wave 1 waits 10 and wave 2, announced as
            // final, waits 15.
            if (currentWave == waves.Length - 1)
            {
                UiController.main.ShowSpecialPickup_RegularAudio("final wave\nspend it or lose it!", waveUi, waveUiSound);
                yield return new WaitForSeconds(15f);
            }
            else
            {
                UiController.main.ShowSpecialPickup_RegularAudio("Wave " + (currentWave + 1) + "... Get Ready!", waveUi, waveUiSound);
                yield return new WaitForSeconds(((currentWave == 0) ? 3 : 10));
            }
            UiController.main.audioSource.PlayOneShot(waveCountdownSound);
            yield return new WaitForSeconds(1f);
            UiController.main.audioSource.PlayOneShot(waveCountdownSound);
            yield return new WaitForSeconds(1f);
            UiController.main.audioSource.PlayOneShot(waveCountdownSound);
            yield return new WaitForSeconds(1f);
            UiController.main.ShowSpecialPickup_RegularAudio("Wave " + (currentWave + 1) + "... BEGIN!", waveUi, waveStartSound);
            yield return new WaitForSeconds(0.5f);
            // SpawnWave sets waveIsActive before its first yield, so the polling below never sees
            // the previous wave's cleared flag.
            StartCoroutine(SpawnWave());
            while (WaveActive())
            {
                yield return new WaitForSeconds(0.5f);
            }
            // This only changes after SpawnWave has finished, so SpawnWave reads the same wave
            // entry throughout.
            currentWave++;
            if (currentWave == waves.Length)
            {
                break;
            }
            UiController.main.ShowSpecialPickup_RegularAudio("Wave Complete Bonus\n$1500 ZHEN", waveUi, waveCompleteSound);
            PlayerController.main.inventory.GiveZhen(1500);
            yield return new WaitForSeconds(3f);
        }
        yield return new WaitForSeconds(3f);
        UiController.main.ShowSpecialPickup_RegularAudio("all waves complete!", waveUi, wavesCompleteSound);
        yield return new WaitForSeconds(3f);
        CassetteController.main.EndLevel();
    }

    private IEnumerator SpawnWave()
    {
        waveIsActive = true;
        foreach (GameObject target in waves[currentWave].setActiveOnStart)
        {
            target.SetActive(true);
        }
        foreach (AiSpawner spawner in waves[currentWave].phase1)
        {
            // Spawners in a phase are activated 0.03 seconds apart rather than all in one frame.
            yield return new WaitForSeconds(0.03f);
            spawner.Activate();
        }
        yield return new WaitForSeconds(waves[currentWave].delayToPhase2);
        foreach (AiSpawner spawner in waves[currentWave].phase2)
        {
            yield return new WaitForSeconds(0.03f);
            spawner.Activate();
        }
        yield return new WaitForSeconds(waves[currentWave].delayToPhase3);
        if (waves[currentWave].requireAllAiDeadPhase3)
        {
            while (AiMaster.main.GetAliveAi() > 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        foreach (AiSpawner spawner in waves[currentWave].phase3)
        {
            yield return new WaitForSeconds(0.03f);
            spawner.Activate();
        }
        // Keeps the wave counted as active for 3 seconds after the last activation, even if no AI
        // is alive yet.
        yield return new WaitForSeconds(3f);
        waveIsActive = false;
    }

    private bool WaveActive()
    {
        return waveIsActive || AiMaster.main.GetAliveAi() > 0;
    }
}
