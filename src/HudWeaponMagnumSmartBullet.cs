/*
 * Holds a start and end position; Activate does nothing.
 */
using UnityEngine;

public class HudWeaponMagnumSmartBullet : MonoBehaviour
{
	public Vector3 startPos;

	public Vector3 endPos;

	public void Activate()
	{
	}
}
