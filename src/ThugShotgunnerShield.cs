/*
 * Tracks an enemy shield's health. The shield's tint shifts from white toward red as damage
 * accumulates. At zero health, it swaps in a broken texture, plays a sound and turns off its
 * collider. The shield object deactivates once its owner's controller is missing or the owner is
 * dead.
 */
using UnityEngine;

public class ThugShotgunnerShield : MonoBehaviour
{
	public AiController cont;

	public MeshRenderer rend;

	public Texture2D brokenShieldTexture;

	public AudioSource playAudioOnSource;

	public AudioClip breakSound;

	private float shieldHealth = 500f;

	public bool canBeBroken = true;

	/// <summary>
	/// Disables the owner's navigation agent and spawns a shield explosion effect. It does not
	/// change the shield's health or visibility.
	/// </summary>
	public void SelfDestruct()
	{
		if (canBeBroken)
		{
			cont.agent.enabled = false;
			PoolManager.main.Spawn(PoolManager.PoolObject.FxShieldExplode, base.transform.position, Quaternion.identity);
		}
	}

	private void FixedUpdate()
	{
		// The shield stays active only while an owner is assigned and alive.
		if (cont && cont.vitals.isAlive)
		{
			return;
		}
		base.gameObject.SetActive(value: false);
	}

	public void TakeDamage(float amount)
	{
		if (canBeBroken)
		{
			shieldHealth -= amount;
			// The tint runs from white at 500 health toward red as health falls. At 250 health it
			// is halfway, and Color.Lerp clamps the factor so it stays red below zero.
			rend.material.SetColor("_Color", Color.Lerp(Color.red, Color.white, shieldHealth / 500f));
			if (shieldHealth <= 0f)
			{
				BreakShield();
			}
		}
	}

	/// <summary>
	/// Breaking the shield leaves the object visible with the broken texture. Disabling the
	/// collider means later hits no longer reach it.
	/// </summary>
	public void BreakShield()
	{
		rend.material.SetTexture("_MainTex", brokenShieldTexture);
		playAudioOnSource.PlayOneShot(breakSound);
		GetComponent<BoxCollider>().enabled = false;
	}
}
