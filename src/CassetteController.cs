/*
 * Runs a level's lifecycle through a single static instance. Start either plays the intro
 * cinematic and opens the level after a fixed eight-second wait, or opens it at once.
 * levelIsActive is the shared flag that the countdown polls, and EndLevel and EndOnFailure both
 * clear it. Success stops the music and runs a timed chain of camera shake, fade, exit cinematic
 * and tally screen. Failure kills the player's vehicle or the player directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CassetteController : MonoBehaviour
{
    public static CassetteController main;
    [TextArea(3, 10)]
    public string levelDescription = "";
    public int levelDataEpisode;
    public int levelDataIndex;

    public bool introCinematic = true;

    public bool levelIsActive;


    void Awake()
    {
        main = this;

        // Resets the skill level to 1 every time a level loads.
        GameSkill.currentSkill = 1;
    }


    public void EndLevel()
    {
        if(JukeboxChunk.lastChunk)
            JukeboxChunk.lastChunk.EndChunk();

        levelIsActive = false;
        StartCoroutine(DelayedStartEndCinematic());
    }

    public void EndOnFailure()
    {
        Debug.Log("dead");
        if(JukeboxChunk.lastChunk)
            JukeboxChunk.lastChunk.EndChunk();        

        // A player in a vehicle dies with it; otherwise the wall-of-death kill is applied to the
        // player.
        if(PlayerController.main.currentVehicle != null)
        	PlayerController.main.currentVehicle.KillVehicle();
        else
        	PlayerController.main.vitalsComponent.KillWall();
        
        levelIsActive = false;
    }

    IEnumerator DelayedStartEndCinematic()
    {
        if (JukeboxChunk.lastChunk)
            JukeboxChunk.lastChunk.EndChunk();
        yield return new WaitForSeconds(0.02f);
        PlayerController.main.CameraShake(1, 3);
        yield return new WaitForSeconds(1);
        UiController.main.fader.FadeElementIn();
        yield return new WaitForSeconds(2);
        if (PlayerController.main.currentVehicle)
            PlayerController.main.currentVehicle.ExitCompletely();
        CinematicsManager.main.PlayCinematic("exit");
        yield return new WaitForSeconds(1);
        UiController.main.uiEndLevelTally.gameObject.SetActive(true);

    }

    void Start()
    {
    	if(introCinematic)
        {
			CinematicsManager.main.PlayCinematic("intro");
			StartCoroutine(DelayedStart());
        }
		else
			levelIsActive = true;
    }

    IEnumerator DelayedStart() // hardcoded delay
    {
        yield return new WaitForSeconds(8);
        levelIsActive = true;
    }

}
