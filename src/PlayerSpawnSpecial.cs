/*
 * Empty base for extra respawn behaviour; PlayerSpawn calls the virtual UseSpecial, which
 * subclasses override.
 */
using UnityEngine;

public class PlayerSpawnSpecial : MonoBehaviour
{
	public virtual void UseSpecial()
	{
	}
}
