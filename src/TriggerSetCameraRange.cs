/*
 * Sets the main camera's far and near clip planes, which default to 6000 and 0.01.
 */
using UnityEngine;

public class TriggerSetCameraRange : TriggerAction
{
	public float near = 0.01f;
	public float far = 6000;

	public override void Activate()
	{
		PlayerController.main.mainCamera.farClipPlane = far;
		PlayerController.main.mainCamera.nearClipPlane = near;
	}
}
