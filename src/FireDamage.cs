/*
 * Damage area that disables flame projectiles inside it and burns Enemy-tagged colliders at fixed
 * intervals. Damage is only applied to enemies that are not already on fire, and it is credited to
 * the player.
 */
using UnityEngine;

public class FireDamage : MonoBehaviour
{
	public int burnDamage = 1;

	public float damageTicTime = 0.2f;
	
	public bool isCheggable = false;

	private void OnTriggerStay(Collider other)
	{
		if(other.tag == "Projectile" && other.GetComponent<ProjectileFlame>())
		{
			other.gameObject.SetActive(false);
		}

		if (other.tag == "Enemy")
		{
			// One countdown is shared by every enemy collider inside the area, and each one's stay
			// callback lowers it. The first hit comes after 0.2 s, and the next ones come every
			// 0.3 s.
			if (damageTicTime > 0)
			{
				damageTicTime -= Time.deltaTime;
			}
			else
			{
				damageTicTime = 0.3f;
				if(other.GetComponent<AiVitals>().isOnFire == false)
                    other.GetComponent<AiVitals>().TakeDamageFire(burnDamage, PlayerController.main.transform, transform.position);
			}
		}
	}
}
