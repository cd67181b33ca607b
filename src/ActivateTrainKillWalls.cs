/*
 * Any collider entering this trigger calls ActivateKillWalls on every LevelSpecial3-tagged object
 * that has a TrainGeoRebound.
 */
using UnityEngine;

public class ActivateTrainKillWalls : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		foreach (var t in GameObject.FindGameObjectsWithTag("LevelSpecial3"))
		{
			if (t.GetComponent<TrainGeoRebound>())
			{
				t.GetComponent<TrainGeoRebound>().ActivateKillWalls();
				continue;
			}
		}
		return;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 1f, 0f, 0.3f);
		// The editor box is drawn at the transform's position with its local scale, ignoring
		// rotation.
		Gizmos.DrawCube(transform.position, transform.localScale);
	}
}
