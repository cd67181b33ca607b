/*
 * Calls LockPlayer on the player's move and look components, enters cinematic UI, starts a fade
 * and shows the loading screen. After 2.5 seconds it loads the scene whose build index is
 * loadScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TriggerGotoLevel : TriggerAction
{
	public int loadScene;

	public override void Activate()
	{
		base.Activate();

		PlayerController.main.playerMoveComponent.LockPlayer();
		PlayerController.main.playerLookComponent.LockPlayer();

		UiController.main.EnterCinematic();

		UiController.main.fader.FadeElementIn();
		UiController.main.uiLoadingScreen.SetActive(true);

		StartCoroutine(DelayedLoadLevel());
	}

	private IEnumerator DelayedLoadLevel()
	{
		yield return new WaitForSeconds(2.5f);

		SceneManager.LoadScene(loadScene);
	}
}
