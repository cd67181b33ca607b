/*
 * Spawns a copy of spawnObject at world position pos with no rotation.
 */
using UnityEngine;

public class TriggerInstantiate : TriggerAction
{
	public Transform spawnObject;
	public Vector3 pos = Vector3.zero;

	public override void Activate()
	{
		Instantiate(spawnObject, pos, Quaternion.identity);
	}
}
