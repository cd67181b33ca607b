/*
 * Marks a checkpoint the player can respawn at; UseSpawn replays that checkpoint's setup and then
 * moves the player there. The setup runs in a fixed order: optional countdown, on-screen prompt,
 * vehicle replacement, trigger actions, objects switched on then off, the PlayerSpawnSpecial hook
 * and an optional jukebox. The player is then placed one unit above the marker, facing its yaw,
 * and any cinematic plays once. OnDrawGizmos draws the marker, its facing and its spawnId in the
 * editor.
 */
using UnityEngine;

public class PlayerSpawn : MonoBehaviour
{
	/// <summary>
	/// Shown as a number above the marker in the editor; only values 0 to 19 get a number drawn.
	/// </summary>
	public int spawnId;

	public PlayerSpawnSpecial useSpecial;

	public Transform setJukebox;

	/// <summary>
	/// Played on the first UseSpawn only, since it is cleared after playing; empty or null plays
	/// nothing.
	/// </summary>
	public string playCinematic;

	/// <summary>
	/// These arrays start empty rather than null, so the loops in UseSpawn run zero times when
	/// nothing is assigned.
	/// </summary>
	public GameObject[] setActiveOnSpawn = new GameObject[0];

	public GameObject[] setInactiveOnSpawn = new GameObject[0];

	public TriggerAction[] triggerOnSpawn = new TriggerAction[0];

	/// <summary>
	/// When this is set, spawnVehiclePrefab must be set too, because UseSpawn instantiates it here.
	/// </summary>
	public Transform spawnVehicleAtPosition;

	public Transform spawnVehiclePrefab;

	/// <summary>
	/// An empty Start still makes Unity show the enabled checkbox for this component in the
	/// inspector.
	/// </summary>
	private void Start()
	{
	}

	public void UseSpawn()
	{
		if (PaxController.main)
		{
			PaxController.main.StartCountdown();
		}
		UiController.main.uiPrompt.AddToUpperStack("Reloading Checkpoint...");
		if (spawnVehicleAtPosition != null)
		{
			// The tag search runs before Instantiate, so the new car is never among those
			// destroyed. Destroy takes effect at the end of the frame, so the old cars still exist
			// for the rest of this call.
			foreach (GameObject playerCar in GameObject.FindGameObjectsWithTag("PlayerCar"))
			{
				Object.Destroy(playerCar);
			}
			Object.Instantiate(spawnVehiclePrefab, spawnVehicleAtPosition.position, spawnVehicleAtPosition.rotation);
		}
		foreach (TriggerAction triggerAction in triggerOnSpawn)
		{
			triggerAction.Activate();
		}
		// Activation runs before deactivation, so an object listed in both arrays ends up
		// inactive.
		foreach (GameObject activeObject in setActiveOnSpawn)
		{
			activeObject.SetActive(value: true);
		}
		foreach (GameObject inactiveObject in setInactiveOnSpawn)
		{
			inactiveObject.SetActive(value: false);
		}
		// The hook runs after the triggers and object toggles but before the player is moved.
		if (useSpecial != null)
		{
			useSpecial.UseSpecial();
		}
		if (setJukebox)
		{
			// A new copy is instantiated at the world origin on every use of this spawn.
			Object.Instantiate(setJukebox, Vector3.zero, Quaternion.identity);
		}
		// A marker at y 4 puts the player at y 5, facing the marker's y rotation; its pitch and
		// roll are ignored.
		PlayerController.main.SetPosition(base.transform.position + new Vector3(0f, 1f, 0f), base.transform.eulerAngles.y, true);
		if (!string.IsNullOrEmpty(playCinematic))
		{
			CinematicsManager.main.PlayCinematic(playCinematic);
			// Cleared so that later respawns at this checkpoint skip the cinematic.
			playCinematic = "";
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		// A flat blue pad at the marker, plus a two-unit upright line topped by the spawn icon.
		Gizmos.DrawCube(base.transform.position, new Vector3(0.5f, 0.02f, 0.5f));
		Gizmos.DrawLine(base.transform.position, base.transform.position + new Vector3(0f, 2f, 0f));
		Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 2f, 0f), "T_Gizmos_PlayerSpawn.png");
		Gizmos.color = Color.white;
		// A white line and small pad one unit along the marker's forward show which way the player
		// will face.
		Gizmos.DrawLine(base.transform.position, base.transform.position + base.transform.forward * 1f);
		Gizmos.DrawCube(base.transform.position + base.transform.forward * 1f, new Vector3(0.2f, 0.02f, 0.2f));
		// Each digit is a separate icon. Ids 10 to 19 add a 1 at height 3.9 above the units digit
		// at 3, so 14 shows 1 over 4. Icon file names are resolved from the project's Gizmos
		// folder, and ids outside 0 to 19 show no number.
		switch (spawnId)
		{
		case 0:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number0.png");
			break;
		case 1:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number1.png");
			break;
		case 2:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number2.png");
			break;
		case 3:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number3.png");
			break;
		case 4:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number4.png");
			break;
		case 5:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number5.png");
			break;
		case 6:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number6.png");
			break;
		case 7:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number7.png");
			break;
		case 8:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number8.png");
			break;
		case 9:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number9.png");
			break;
		case 10:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number0.png");
			break;
		case 11:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number1.png");
			break;
		case 12:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number2.png");
			break;
		case 13:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number3.png");
			break;
		case 14:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number4.png");
			break;
		case 15:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number5.png");
			break;
		case 16:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number6.png");
			break;
		case 17:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number7.png");
			break;
		case 18:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number8.png");
			break;
		case 19:
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3.9f, 0f), "T_Gizmos_Number1.png");
			Gizmos.DrawIcon(base.transform.position + new Vector3(0f, 3f, 0f), "T_Gizmos_Number9.png");
			break;
		}
	}
}
