/*
 * Declares a component whose Start and Update methods are empty, so it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCar_EpisodeSelectionOne : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
