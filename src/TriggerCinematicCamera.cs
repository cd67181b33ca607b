/*
 * Runs a scripted camera shot. Activate calls LockPlayer on the player's move and look components
 * and starts a fade, and after 1.3 seconds ActivateCinematic parents the player camera to
 * cameraTrans and marks the shot InMotion. While InMotion, Update reads the skip input, fires
 * timed CinematicEvents, aims at lookAtTarget, lerps the camera from its start position by endLoc
 * over cinematicDuration, and fades near the end. When time runs out or a skip is held, it either
 * hands off to nextShot, which calls ActivateCinematic without the fade delay, or calls
 * RestorePlayer to return control. Depth of field focus follows dofActor on every frame, whatever
 * the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class TriggerCinematicCamera : TriggerAction
{
	public Transform cameraTrans;

	/// <summary>
	/// Length of the shot in seconds. It is also the divisor of the lerp, so it must be above zero
	/// to give a usable position.
	/// </summary>
	public float cinematicDuration = 5f;

	/// <summary>
	/// Offset added to the camera's start position, not a world location. A zero offset leaves the
	/// camera where it is.
	/// </summary>
	public Vector3 endLoc = new Vector3(0, 0, 0);

	public bool fadeFromBlackAtStart = true;

	public bool fadeToBlackAtEnd = true;

	public bool startRainAfterCinematic;

	public bool disableRainOnCinematic;

	/// <summary>
	/// -1 means leave the look rotation alone. Any other value is written to rotX both when the
	/// shot is prepared and on exit.
	/// </summary>
	public float setPlayerRotOnExit = -1f;

	public bool cullCorpsesOnLoad;

	public Transform dofActor;

	public Transform dofPostProcess;

	public Transform lookAtTarget;

	/// <summary>
	/// When set, and the shot was not skipped, the end of this shot activates nextShot instead of
	/// restoring the player, which chains shots.
	/// </summary>
	public TriggerCinematicCamera nextShot;

	public State currentState;

	/// <summary>
	/// Each event fires once, on the first frame its triggerTime in seconds is passed.
	/// eventTriggered records that it has fired.
	/// </summary>
	public CinematicEvent[] checkEvents = new CinematicEvent[0];

	public TriggerAction[] triggerOnSkip = new TriggerAction[0];

	public GameObject[] setInactiveOnSkipAndEnd = new GameObject[0];

	/// <summary>
	/// Camera position captured when ActivateCinematic runs. endLoc is added to it.
	/// </summary>
	private Vector3 startPos;

	public TriggerAction[] triggerDuringCutscene;

	public TriggerAction[] triggerAfterCutscene;

	// overrides world camera post process settings
	public PostProcessProfile overridePostProcessProfile;

	public Inventory.WeaponType setWeaponPostCinematic;

	public Transform playJukeboxPostCinematic;

	/// <summary>
	/// Seconds since this shot went InMotion. It drives the lerp, the end fade and the end check.
	/// </summary>
	private float moveTime;

	private bool fadeAtEndCalled;

	// player
	public float targetFov = 70f;
	/// <summary>
	/// Weapon camera field of view from before the shot, which RestorePlayer puts back. It is
	/// passed on to nextShot so that the end of a chain restores the original value.
	/// </summary>
	private float preWeaponFov = 70f;
	public bool restoreCameraDockLerp = true; // sets lerp to move back to normal relationship with weapons and overlays

	// skip
	public bool canSkipCutscene = true;
	/// <summary>
	/// Seconds the skip input has been held without a break. Releasing the input resets it to 0.
	/// </summary>
	private float skipHoldDuration;
	private bool skipRequested;

	/// <summary>
	/// Advances only while events are being checked, and is compared against each event's
	/// triggerTime.
	/// </summary>
	private float cineTime;
	public bool logCinematicTime;

	[System.Serializable]
	public class CinematicEvent
	{
		public bool eventTriggered;
		public string description = "";
		public float triggerTime = 5f;

		public GameObject[] setObjectsActive;
		public GameObject[] setObjectsInactive;

		public TriggerAction[] triggerActions;
	}

	public enum State
	{
		Untriggered = 0,
		InMotion = 1,
		Ended = 2,
		ForceEnd = 3,
	}

	public override void Activate()
	{
		// purge bodies for memory
		if (cullCorpsesOnLoad)
		{
            PoolManager.main.PurgeSpecific(PoolManager.PoolObject.ZhenCoin);

            foreach (AiController a in AiMaster.main.allAi)
			{
				if (a.vitals.isAlive == false)
				{
					a.gameObject.SetActive(false);
				}
			}
		}

		// base.Activate runs at once, while the shot itself starts only after the coroutine's 1.3
		// second wait.
		StartCoroutine(ActivateCinematicFadeOut());

		base.Activate();
	}

	private IEnumerator ActivateCinematicFadeOut()
	{
		// The input lock happens only here, not in ActivateCinematic, so chained shots keep
		// whatever lock the first shot applied.
		PlayerController.main.playerMoveComponent.LockPlayer();
		PlayerController.main.playerLookComponent.LockPlayer();

		UiController.main.fader.FadeElementIn();

		yield return new WaitForSeconds(1.3f);

		ActivateCinematic();
	}

	/// <summary>
	/// Public entry that starts the shot without the lock or the fade delay. Chained shots are
	/// started through it.
	/// </summary>
	public void ActivateCinematic()
	{
		if (disableRainOnCinematic)
		{
			PlayerController.main.DisableLevelRain();
		}

        PoolManager.main.PurgeSpecific(PoolManager.PoolObject.ZhenCoin);

        PreparePlayer();

		if (PaxController.main)
			PaxController.main.StopCountdown();


		// Must be read before Update starts lerping, because the lerp moves cameraTrans itself.
		startPos = cameraTrans.position;

		currentState = State.InMotion;

		if (overridePostProcessProfile != null)
		{
			PostProcessingManager.main.OverridePostProcess_MainCamera(overridePostProcessProfile);
		}

		foreach (TriggerAction trigger in triggerDuringCutscene)
		{
			trigger.Activate();
		}

		// Pairs with the FadeElementIn issued by the activation coroutine.
		if (fadeFromBlackAtStart)
		{
			UiController.main.fader.FadeElementOut();
		}
	}

	void PreparePlayer()
	{
		PlayerController.main.weaponManager.HideAllWeapons();

		UiController.main.EnterCinematic();

		PlayerController.main.UndockCamera();

		// Both the player and weapon cameras get targetFov, but only the weapon camera's previous
		// value is kept for the restore.
		PlayerController.main.cameraTransform.GetComponent<Camera>().fieldOfView = targetFov;
		preWeaponFov = PlayerController.main.weaponCamera.GetComponent<Camera>().fieldOfView;
		PlayerController.main.weaponCamera.GetComponent<Camera>().fieldOfView = targetFov;

		// setting our look is handled by camera shot, and the player look controller is locked
		PlayerController.main.cameraTransform.parent = cameraTrans;
		// Zeroing the local pose after parenting puts the player camera exactly on the shot
		// transform, so it follows every move and LookAt of cameraTrans.
		PlayerController.main.cameraTransform.localPosition = Vector3.zero;
		PlayerController.main.cameraTransform.localEulerAngles = Vector3.zero;

		PlayerController.main.playerMoveComponent.EndCrouch();

		if (setPlayerRotOnExit != -1f)
		{
			PlayerController.main.playerLookComponent.rotX = setPlayerRotOnExit;
		}

		Time.timeScale = 1f;
	}

	// restore
	void RestorePlayer()
	{
		// is ending level move
		if (endLevelPostCinematic)
		{
			// With endLevelPostCinematic, nothing is restored (countdown, weapons, camera dock,
			// fade). Update activates the end level tally instead.
			return;
		}

		if (PaxController.main)
		{
			PaxController.main.StartCountdown();
		}

		if (startRainAfterCinematic)
		{
			PlayerController.main.ActivateLevelRain();
		}

		// disable skip prompt
		UiController.main.SetSkipCinematicPrompt(0f);

		// play jukebox post cinematic
		if (playJukeboxPostCinematic != null)
		{
			// If the prefab has the same chunkName as the last played chunk, the music is left
			// alone. Otherwise the last chunk is ended and the prefab is spawned at the origin.
			if (JukeboxChunk.lastChunk != null && playJukeboxPostCinematic.GetComponent<JukeboxChunk>().chunkName == JukeboxChunk.lastChunk.chunkName)
			{
				// do not trigger if chunk is the same
			}
			else
			{
				if (JukeboxChunk.lastChunk != null)
				{
					JukeboxChunk.lastChunk.EndChunk();
				}

				Instantiate(playJukeboxPostCinematic, Vector3.zero, Quaternion.identity);
			}
		}

		// triggerOnSkip runs only when the shot ended through the held skip input.
		if (skipRequested && triggerOnSkip.Length > 0)
		{
			foreach (TriggerAction prompt in triggerOnSkip)
			{
				prompt.Activate();
			}
		}

		// disable objects if cutscene is completed or skipped
		if (setInactiveOnSkipAndEnd.Length > 0)
		{
			foreach (GameObject g in setInactiveOnSkipAndEnd)
			{
				if (g)
				{
					g.SetActive(false);
				}
			}
		}

		// set our rot manually on cinematic exit
		if (setPlayerRotOnExit != -1f)
		{
			PlayerController.main.playerLookComponent.rotX = setPlayerRotOnExit;
		}

		// set camera back under player rot transform
		if (restoreCameraDockLerp)
		{
			PlayerController.main.RestoreCameraDock();
		}
		else
		{
			PlayerController.main.RestoreCameraDockNoLerp();
		}

		// update ui
		UiController.main.ExitCinematic();

		// WeaponType.None re-equips the last weapon, and any other value equips that weapon.
		if (setWeaponPostCinematic == Inventory.WeaponType.None)
		{
			PlayerController.main.weaponManager.EquipLastForced();
		}

		if (setWeaponPostCinematic != Inventory.WeaponType.None)
		{
			PlayerController.main.weaponManager.EquipWeaponForced(setWeaponPostCinematic);
		}

		// set fov
		PlayerController.main.weaponCamera.GetComponent<Camera>().fieldOfView = preWeaponFov;



		// Follows the FadeElementIn that Update issued 1.1 seconds before the end.
		if (fadeToBlackAtEnd)
		{
			UiController.main.fader.FadeElementOut();
		}
	}

	void CheckEvents()
	{
		// Example: with triggerTime 2 at 60 fps, an event fires on the first frame cineTime
		// exceeds 2, about 2.016 seconds in.
		cineTime += Time.deltaTime;

		foreach (CinematicEvent e in checkEvents)
		{
			if (!e.eventTriggered && cineTime > e.triggerTime)
			{
				Debug.Log("CINEMATIC EVENT: Running event on " + transform.name);

				e.eventTriggered = true;

				// Null entries in these arrays are not skipped, so every slot must be assigned.
				foreach (GameObject g in e.setObjectsActive)
				{
					g.SetActive(true);
				}


				foreach (GameObject g in e.setObjectsInactive)
				{
					g.SetActive(false);
				}

				foreach (TriggerAction t in e.triggerActions)
				{
					t.Activate();
				}
			}
		}
	}

	/// <summary>
	/// Focus distance is the camera-to-actor distance. For example, a camera at (0,0,0) and an
	/// actor at (3,4,0) give a focus distance of 5.
	/// </summary>
	public void ManageDOF()
	{
		if (dofActor == null || dofPostProcess == null)
		{
			return;
		}

		float camDist = (cameraTrans.position - dofActor.position).magnitude;

		DepthOfField dof;
		dofPostProcess.GetComponent<PostProcessVolume>().profile.TryGetSettings(out dof);

		dof.focusDistance.value = camDist;
	}

	private void Update()
	{
		ManageDOF();

		// Everything below runs only while the shot is InMotion.
		if (currentState != State.InMotion)
		{
			return;
		}

		// used to skip cutscene
		// hold interact or jump for 1 second to skip
		if (canSkipCutscene)
		{
			if (!skipRequested)
			{
				// Holding interact, Space, or either mouse button all count as holding skip.
				if (InputController.main.GetInputUseHeld() || Input.GetKey(KeyCode.Space) || Input.GetMouseButton(0) || Input.GetMouseButton(1))
				{
					skipHoldDuration += Time.deltaTime;

					UiController.main.SetSkipCinematicPrompt(skipHoldDuration);
				}
				else
				{
					skipHoldDuration = 0;
					UiController.main.SetSkipCinematicPrompt(0f);
				}

				// Holding for more than 1 second sets ForceEnd. The rest of this frame still runs,
				// and the end check below picks up the new state.
				if (skipHoldDuration > 1.0f)
				{
					skipRequested = true;

					currentState = State.ForceEnd;

					UiController.main.SetSkipCinematicPrompt(0f);
				}
			}
		}

		// remote event system for cinematics, set objects to active at certain times
		if (checkEvents.Length > 0)
		{
			CheckEvents();
		}

		if (lookAtTarget != null)
			cameraTrans.LookAt(lookAtTarget);

		// move the cinematic camera    
		if (endLoc != Vector3.zero)
			cameraTrans.position = Vector3.Lerp(startPos, startPos + endLoc, moveTime / cinematicDuration);

		// moveTime grows after the lerp, so the first frame leaves the camera at startPos. Lerp
		// clamps t, so with duration 5 and moveTime 2.5 the camera is at startPos plus half of
		// endLoc.
		moveTime += Time.deltaTime;


		// call fade slightly before end
		if (fadeToBlackAtEnd)
			if (!fadeAtEndCalled)
				if (moveTime > (cinematicDuration - 1.1f))
				{
					// Example: in a 5 second shot the fade starts once moveTime passes 3.9, and
					// only once per shot.
					fadeAtEndCalled = true;

					UiController.main.fader.FadeElementIn();
				}

		// watch for end
		if (moveTime > cinematicDuration && currentState == State.InMotion || currentState == State.ForceEnd)
		{
			// The end test reads as (timed out and InMotion) or ForceEnd, because && binds tighter
			// than ||.
			if (overridePostProcessProfile != null)
			{
				PostProcessingManager.main.RestorePostProcess_MainCamera();
			}

			currentState = State.Ended;

			foreach (TriggerAction trigger in triggerAfterCutscene)
			{
				trigger.Activate();
			}

			// used for multi paths cinematics
			if (nextShot == null || skipRequested)
			{
				// A skip always ends the whole chain here, even when nextShot is set.
				RestorePlayer();
			}
			else
			{
				nextShot.gameObject.SetActive(true);
				nextShot.ActivateCinematic();
				// Assigned after ActivateCinematic because its PreparePlayer stores the current
				// weapon camera FOV, which this shot already set to targetFov. This assignment
				// carries the pre-shot value forward instead.
				nextShot.preWeaponFov = preWeaponFov;
			}

			if (endLevelPostCinematic)
			{
				UiController.main.uiEndLevelTally.gameObject.SetActive(true);
			}

			// On the Untriggered path, moveTime and skipRequested keep their values until
			// FullReset.
			if (disablePostCinematic && !endLevelPostCinematic)
			{
				gameObject.SetActive(false);
			}
			else
			{
				currentState = State.Untriggered;
			}
		}
	}

	/// <summary>
	/// Clears moveTime, the state and skipRequested, and hides the skip prompt. Event flags,
	/// cineTime and fadeAtEndCalled are left as they are.
	/// </summary>
	public void FullReset()
	{
		moveTime = 0;
		currentState = State.Untriggered;
		skipRequested = false;

		UiController.main.SetSkipCinematicPrompt(0);
	}

	/// <summary>
	/// The path is drawn from the camera's current position, so during play the drawn end point
	/// moves along with the camera.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (cameraTrans == null)
		{
			return;
		}

		Gizmos.color = Color.green;
		Gizmos.DrawCube(cameraTrans.position, new Vector3(1, 1, 1));

		Gizmos.DrawCube(cameraTrans.position + endLoc, new Vector3(1, 1, 1));

		Gizmos.DrawLine(cameraTrans.position, cameraTrans.position + endLoc);

		if (lookAtTarget != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawCube(lookAtTarget.position, new Vector3(0.5f, 0.5f, 0.5f));
		}
	}

	public bool endLevelPostCinematic;
	public bool disablePostCinematic;
}
