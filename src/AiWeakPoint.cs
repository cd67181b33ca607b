/*
 * Takes damage until its health reaches 0; that hit notifies the player controller and calls the
 * overridable DestroyWeakPoint, and later hits do nothing.
 */
using UnityEngine;

public class AiWeakPoint : MonoBehaviour
{
	public int health = 100;
	public ParticleSystem hitFx;

	public virtual void TakeDamage(int amount)
	{
		if (health <= 0)
			return;

		health -= amount;
		if (health <= 0)
		{
			PlayerController.main.HitResponseWeakPointDestroyed();
			DestroyWeakPoint();
		}
		else
		{
			if (hitFx)
				hitFx.Play();
		}
	}

	public virtual void DestroyWeakPoint()
	{

	}
}
