/*
 * After the base activation, calls SetCorrupted on the player when setTo is true, or FixCorruption
 * when it is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerSetCorruption : TriggerAction
{
	public bool setTo = true;

	public override void Activate()
	{
		base.Activate();

		if (setTo)
		{
			PlayerController.main.SetCorrupted();
		}
		else
		{
			PlayerController.main.FixCorruption();
		}
	}
}
