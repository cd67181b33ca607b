/*
 * Sets e1m8_trainSectionEnded, stores meshToSet as the level's custom rain mesh and puts it on the
 * rain effect's MeshFilter.
 */
using UnityEngine;

public class TriggerSetRainMesh : TriggerAction
{
	public Mesh meshToSet;

	public override void Activate()
	{
		PlayerController.main.e1m8_trainSectionEnded = true;

		LevelInstance.main.customRainMesh = meshToSet;

		RainCamera.main.rainFxTrans.GetComponent<MeshFilter>().mesh = LevelInstance.main.customRainMesh;
	}
}
