/*
 * Does nothing while the player has a current vehicle. Otherwise it destroys every object tagged
 * PlayerCar and spawns spawnVehiclePrefab at spawnVehicleAtPosition's position and rotation.
 */
using UnityEngine;

public class TriggerRespawnVehicle : TriggerAction
{
	public Transform spawnVehicleAtPosition;    
		
	public Transform spawnVehiclePrefab;

	public override void Activate()
	{
		if (PlayerController.main.currentVehicle != null)
		{
			return;
		}

		// destroy any lingering cars
		GameObject[] foundVehicles = GameObject.FindGameObjectsWithTag("PlayerCar");
		foreach (GameObject g in foundVehicles)
		{
			Destroy(g);
		}

		Instantiate(spawnVehiclePrefab, spawnVehicleAtPosition.position, spawnVehicleAtPosition.rotation);
	}
}
