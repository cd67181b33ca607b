/*
 * Deals radial damage and knockback around this object's position. It detonates on enable, after
 * an optional startDelay coroutine, or when Detonate is called directly; an enable within the
 * level's first 0.5 s is skipped unless ignoreTimeLoad is set. Detonate starts a physics push that
 * runs one frame later and an optional self-deactivation. It then overlaps a layer-masked sphere
 * and scales maxDamage by distance falloff. That damage goes by tag to enemy vitals, corpses, the
 * player or destructables, with senderTarget passed along as the credited source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveDamage : MonoBehaviour
{

	public float range = 9f;
	public float maxDamage = 20f;
	public bool damageEnemies = true;
	public float damageEnemyPercentage = 1f;
	public float damagePlayerPercentage = 1f;
	public bool activateOnEnable = true;
	public bool shakeCamera = true;
	public float playerExplosionForceAmount = 4.5f;
	public AnimationCurve damageApplicationCurve;
	public bool doPhysicsPush = true;
	public bool dealDamageToDestructables = true;
	public bool noDamagePlayer;
	public bool noDamageEnemies;
	public Transform senderTarget;
	public float disableAfterTime = 0f;
	public bool ignoreTimeLoad;
	public float startDelay = 0f;
	public bool dealsElectricDamage;
	
	
	void OnEnable()
	{
		if (!activateOnEnable)
		{
			return;
		}
		// Objects enabled while the level is still loading do not explode unless ignoreTimeLoad is
		// set.
		if (Time.timeSinceLevelLoad < 0.5 && !ignoreTimeLoad)
		{
			return;
		}
		
		if (startDelay > 0f)
		{
			StartCoroutine(DelayedDetonate(senderTarget, -1));
			return;
		}
		Detonate(senderTarget, -1);
	}

	IEnumerator DelayedDetonate(Transform setTarget, int sentFromView)
	{
		yield return new WaitForSeconds(startDelay);
		Detonate(setTarget, sentFromView);
	}

	IEnumerator DelayedDisable()
	{
		yield return new WaitForSeconds(disableAfterTime);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Runs one frame after Detonate, so the push lands after the damage pass. Unlike that pass, it
	/// uses no layer mask and leaves any collider carrying PickupZhen alone.
	/// </summary>
	IEnumerator DelayedPhysicsPush()
	{
		yield return null;
		Collider[] hit = Physics.OverlapSphere(transform.position, range);

		foreach (Collider potentialVictim in hit)
		{
			// Add force to objects with a rigidbody
			if (potentialVictim.GetComponent<Rigidbody>() && !potentialVictim.GetComponent<PickupZhen>())
			{
				// The integer Random.Range excludes its maximum, so the explosion force is 300 to
				// 399 and the extra upward force below is 150 to 199.
				potentialVictim.GetComponent<Rigidbody>().AddExplosionForce(Random.Range(300,400), transform.position, range);
				potentialVictim.GetComponent<Rigidbody>().AddForce(new Vector3(0, Random.Range(150, 200), 0));
			}
		}
		yield break;
	}

	public void Detonate(Transform setTarget, int sentFromView)
	{
		if (doPhysicsPush)
		{
			StartCoroutine(DelayedPhysicsPush());
		}

		if (disableAfterTime != 0)
		{
			StartCoroutine(DelayedDisable());
		}

		// A null or identical argument keeps the current senderTarget, so a direct call with null
		// still credits the inspector-set sender.
		if (setTarget != senderTarget && setTarget != null)
		{
			senderTarget = setTarget;
		}

		if (shakeCamera && PlayerController.main)
		{
			PlayerController.main.CameraShake(3, 0.1f);
		}

		Collider[] hit = Physics.OverlapSphere(transform.position, range, AiMaster.main.maskExplosiveDamage);
		
		for (int i = 0; i < hit.Length; i++)
		{
			if (hit[i].tag == "Projectile")
			{
				continue;
			}
			float consideredDamage = maxDamage;
			
			
			
				
			//explosion dmg falls off with range.
			float damageMultiplier = 1f - Mathf.Clamp( (transform.position - hit[i].transform.position).magnitude / range, 0f, 1f);
			
			
			// An empty curve falls back to the linear closeness; otherwise the curve maps
			// closeness (not distance) to a damage factor.
			if (damageApplicationCurve.keys.Length != 0)
			{
				consideredDamage *= damageApplicationCurve.Evaluate(damageMultiplier);
			}
			else
			{
				consideredDamage *= damageMultiplier;
			}


			// An Enemy-tagged hit with enemy damage turned off matches none of the later branches,
			// so it takes nothing.
			if (damageEnemies && hit[i].tag == "Enemy" && !noDamageEnemies)
			{
				PoolManager.main.Spawn(PoolManager.PoolObject.HitGore, hit[i].transform.position, Quaternion.identity);
				
				
				float dmgToEnemies = consideredDamage * damageEnemyPercentage;
				
				if (hit[i].GetComponent<AiVitals>())
				{
					// The int cast truncates, e.g. 13.3 deals 13.
					hit[i].GetComponent<AiVitals>().TakeExplosiveDamage((int)dmgToEnemies, senderTarget, transform.position, dealsElectricDamage);
				}
				else
				{
					Debug.LogError(hit[i].transform.name + " does not contain a vitals component, not dealing explosive damage");
				}
			}
			else if (hit[i].tag == "EnemyRagdoll")
			{
				
				float dmgToEnemies = consideredDamage * damageEnemyPercentage;
				
				hit[i].transform.GetComponent<AiCorpseResponse>().HitResponseExplosive((int)dmgToEnemies, null, transform.position);
				
			}
			else if (hit[i].tag == "Player")
			{
				// Knockback is applied before the noDamagePlayer check, so the player is pushed
				// even when unharmed. The offset is not normalised, so a player farther out gets a
				// longer push vector.
				PlayerController.main.playerMoveComponent.jumpForce = 4f;
				PlayerController.main.playerMoveComponent.AddExplosionForce((PlayerController.main.transform.position - transform.position) * playerExplosionForceAmount * Time.deltaTime);
				if (noDamagePlayer)
					continue;
				
				float dmgToPlayer = consideredDamage * damagePlayerPercentage;
				
				hit[i].GetComponent<Vitals>().TakeDamage((int)dmgToPlayer, -1, transform);
				
				
				
			}
			else if (hit[i].tag == "Destructable")
			{
				// Barrels chain-explode instead of taking a damage amount. Artifact eyes take half
				// damage through their Destructable component.
				DestructableBarrel barrel = hit[i].GetComponent<DestructableBarrel>();
				if (barrel != null)
				{
					barrel.ExplodeDelayed();
				}
				else if (hit[i].GetComponent<DestructableHoloSign>())
				{
					hit[i].GetComponent<DestructableHoloSign>().TakeDamage((int)consideredDamage, senderTarget);
				}
				else if (hit[i].GetComponent<DestructableArtifactEye>())
				{
					hit[i].GetComponent<Destructable>().TakeDamage((int)(consideredDamage/2), senderTarget);
				}
				else
				{
					hit[i].GetComponent<Destructable>().TakeDamage((int)consideredDamage, senderTarget);
				}
			}
			
		}

		
		
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1, 0.5f, 0f, 0.2f);
		Gizmos.DrawSphere(transform.position, range);
	}
}
