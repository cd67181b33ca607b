using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

// Token: 0x020004F3 RID: 1267
public class PurgeSwitch : Interactive
{
    // Token: 0x06001DE6 RID: 7654 RVA: 0x000E9A64 File Offset: 0x000E7C64
    private void BlinkLight()
    {
        if (this.isAlive)
        {
            return;
        }
        this.blinkTime -= Time.deltaTime;
        if (this.blinkTime <= 0f)
        {
            this.blinkTime = 0.1f;
            this.lightToBlink.enabled = !this.lightToBlink.enabled;
        }
    }

    // Token: 0x06001DE7 RID: 7655 RVA: 0x000E9AB3 File Offset: 0x000E7CB3
    public override void UseInteractive()
    {
        this.PurgeArea();
        this.isAlive = false;
        base.UseInteractive();
    }

    // Token: 0x06001DE8 RID: 7656 RVA: 0x000E9AC7 File Offset: 0x000E7CC7
    private void FixedUpdate()
    {
        this.BlinkLight();
    }

    // Token: 0x06001DE9 RID: 7657 RVA: 0x000E9ACF File Offset: 0x000E7CCF
    private void Awake()
    {
        this.audioSource = base.GetComponent<AudioSource>();
    }

    // Token: 0x06001DEA RID: 7658 RVA: 0x000E9ADD File Offset: 0x000E7CDD
    private IEnumerator RandomDestroy()
    {
        Destructable[] targets = this.destroyOnDeath;
        for (int i = 0; i < targets.Length; i++)
        {
            targets[i].TakeDamage(999, base.transform);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.02f, 0.1f));
        }
        yield break;
    }

    // Token: 0x06001DEB RID: 7659 RVA: 0x000E9AE4 File Offset: 0x000E7CE4
    private void PurgeArea()
    {
        if (CassetteController.main)
        {
            CassetteController.main.levelIsActive = false;
        }
        PlayerController.main.CameraShake(5f, 0.1f);
        PlayerController.main.playerPowerupComponent.EndPowerup(false);
        GameObject[] toActivate = this.activateOnDeath;
        for (int i = 0; i < toActivate.Length; i++)
        {
            toActivate[i].SetActive(true);
        }
        if (JukeboxChunk.lastChunk != null)
        {
            JukeboxChunk.lastChunk.EndChunk();
        }
        if (PaxController.main)
        {
            PaxController.main.StopCountdown();
        }
        this.screenAnimator.maxY = 0;
        this.screenAnimator.startY = 2;
        base.StartCoroutine(this.RandomDestroy());
        this.audioSource.Stop();
        this.audioSource.PlayOneShot(this.deathSound);
        UiController.main.uiPurgePrompt.enabled = false;
        LevelInstance.main.levelIsComplete = true;
        PlayerController.main.playerMoveComponent.LockPlayer();
        PlayerController.main.playerLookComponent.LockPlayer();
        UiController.main.EnterCinematic();
        UserPersistentData.upd.Collectables_SetPartime(LevelInstance.main.secondsPlayed, LevelInstance.main.levelData_episode, LevelInstance.main.levelData_level);
        UserPersistentData.upd.Collectable_SetCollected(0, LevelInstance.main.levelData_episode, LevelInstance.main.levelData_level);
        if (!LevelInstance.main.demoIsLastLevel)
        {
            UserPersistentData.upd.upd_core.upd_lastLevelName = LevelInstance.main.nextLevel;
        }
        base.StartCoroutine(this.DelayedStartEndCinematic());
    }

    // Token: 0x06001DEC RID: 7660 RVA: 0x000E9CA3 File Offset: 0x000E7EA3
    private IEnumerator DelayedStartEndCinematic()
    {
        yield return new WaitForSeconds(0.02f);
        PlayerController.main.CameraShake(1f, 3f);
        yield return new WaitForSeconds(1f);
        UiController.main.fader.FadeElementIn();
        yield return new WaitForSeconds(2f);
        CinematicsManager.main.PlayCinematic("exit");
        if (this.playJukebox)
        {
            UnityEngine.Object.Instantiate<Transform>(this.jukeboxChunk, Vector3.zero, Quaternion.identity);
        }
        yield return new WaitForSeconds(1f);
        UiController.main.uiEndLevelTally.gameObject.SetActive(true);
        yield break;
    }

    // Token: 0x04002431 RID: 9265
    private bool isAlive = true;

    // Token: 0x04002432 RID: 9266
    public Light lightToBlink;

    // Token: 0x04002433 RID: 9267
    private float blinkTime;

    // Token: 0x04002434 RID: 9268
    private bool hasCheated;

    // Token: 0x04002435 RID: 9269
    private AudioSource audioSource;

    // Token: 0x04002436 RID: 9270
    public AudioClip deathSound;

    // Token: 0x04002437 RID: 9271
    public GameObject[] activateOnDeath;

    // Token: 0x04002438 RID: 9272
    public Destructable[] destroyOnDeath;

    // Token: 0x04002439 RID: 9273
    public AnimateScreen screenAnimator;

    // Token: 0x0400243A RID: 9274
    public bool playJukebox = true;

    // Token: 0x0400243B RID: 9275
    public Transform jukeboxChunk;
}
