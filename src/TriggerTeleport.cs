/*
 * Moves the player either to goToTransform's position or by positionOffset from where the player
 * stands, after playing an optional sound. With doFadeFx, a coroutine does a rapid fade, waits 0.5
 * seconds, moves the player and fades back. Otherwise the move happens at once. The yaw passed is
 * rotationX, or the current look rotX when useCurrentRotation is set, and resetMovement is passed
 * through to SetPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerTeleport : TriggerAction
{
	public Vector3 positionOffset;

	// use this transform for world location and rotation
	public Transform goToTransform;

	// use this rotation if no transform is used
	public float rotationX;

	public AudioClip playSound;

	public bool useCurrentRotation;

	public bool resetMovement;

	public bool doFadeFx = true;

	public override void Activate()
	{
		base.Activate();

		// play sound
		if (playSound)
		{
			UiController.main.audioSource.PlayOneShot(playSound);
		}

		if (doFadeFx)
		{
			StartCoroutine(FadeTime());
		}
		else
		{
			if (goToTransform != null)
			{
				// goToTransform takes precedence over positionOffset, and only its position is
				// read. The yaw never comes from the transform.
				PlayerController.main.SetPosition(goToTransform.position, !useCurrentRotation ? rotationX : PlayerController.main.playerLookComponent.rotX, resetMovement);
			}
			else
			{
				PlayerController.main.SetPosition(PlayerController.main.transform.position + positionOffset, !useCurrentRotation ? rotationX : PlayerController.main.playerLookComponent.rotX, resetMovement);
			}
		}

	}

	private IEnumerator FadeTime()
	{
		UiController.main.fader.FadeElementInRapid();

		yield return new WaitForSeconds(0.5f);

		if (goToTransform != null)
		{
			PlayerController.main.SetPosition(goToTransform.position, !useCurrentRotation ? rotationX : PlayerController.main.playerLookComponent.rotX, resetMovement);
		}
		else
		{
			// The offset is added to the player position as it stands after the 0.5 second wait,
			// not at activation.
			PlayerController.main.SetPosition(PlayerController.main.transform.position + positionOffset, !useCurrentRotation ? rotationX : PlayerController.main.playerLookComponent.rotX, resetMovement);
		}

		UiController.main.fader.FadeElementOutRapid();
	}

	/// <summary>
	/// Draws a blue line from this trigger to the destination and a sphere of radius 2 there.
	/// </summary>
	public void OnDrawGizmos()
	{
		if (goToTransform == null)
		{
			return;
		}

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, goToTransform.position);
		Gizmos.DrawSphere(goToTransform.position, 2f);
	}
}
