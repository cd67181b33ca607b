/*
 * Waits for a video to finish, then hides it and its canvas and shows an end screen, once. Exit
 * writes a fixed set of weapon, augment, ammo and vitals values into the core save data, saves it,
 * and loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.Video;

// Token: 0x020000A6 RID: 166
public class ReviewBuildEnd : MonoBehaviour
{
    // Token: 0x060004E3 RID: 1251 RVA: 0x0002C964 File Offset: 0x0002AB64
    private void FixedUpdate()
    {
        this.actiTime += Time.deltaTime;
        // isPlaying is false before playback has begun, so the one-second wait keeps the screen
        // from switching before the video starts; endScreenActive makes the switch happen only
        // once.
        if (this.actiTime > 1f && !this.endScreenActive && !this.waitOnVideo.isPlaying)
        {
            this.waitOnVideo.gameObject.SetActive(false);
            this.videoCanvasDeactivate.SetActive(false);
            this.endScreenActive = true;
            this.endScreen.SetActive(true);
        }
    }

    // Token: 0x060004E4 RID: 1252 RVA: 0x0002C9DC File Offset: 0x0002ABDC
    public void Exit()
    {
        // Ends any jukebox chunk still playing before the scene changes.
        if (JukeboxChunk.lastChunk)
        {
            JukeboxChunk.lastChunk.EndChunk();
        }
        // These values replace whatever the save held. The waster level is written twice, and the
        // later value, 2, is the one saved.
        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_boomer = 0;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_reaper = 0;
        UserPersistentData.upd.upd_core.upd_augments_leftLeg[0] = 0;
        UserPersistentData.upd.upd_core.upd_augments_leftArm[0] = 0;
        UserPersistentData.upd.upd_core.upd_ammo_bullets = 100;
        UserPersistentData.upd.upd_core.upd_ammo_shells = 60;
        UserPersistentData.upd.upd_core.upd_ammo_heavybullets = 300;
        UserPersistentData.upd.upd_core.upd_weapons_levelState_waster = 2;
        UserPersistentData.upd.upd_core.upd_vitals_zhen = 5000;
        // Saving has to come before the scene load so the written values are persisted when the
        // menu opens.
        UserPersistentData.upd.SaveAll_Core();
        LoadingScreenManager.main.LoadScene(1, "null", "Main Menu", false);
    }

    // Token: 0x04001134 RID: 4404
    private bool endScreenActive;

    // Token: 0x04001135 RID: 4405
    public VideoPlayer waitOnVideo;

    // Token: 0x04001136 RID: 4406
    public GameObject videoCanvasDeactivate;

    // Token: 0x04001137 RID: 4407
    public GameObject endScreen;

    // Token: 0x04001138 RID: 4408
    private float actiTime;
}
