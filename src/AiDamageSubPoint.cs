/*
 * Forwards hits on a body part to its owning AiController's vitals as NonSpecific damage, playing
 * an optional hit clip first.
 */
using UnityEngine;

public class AiDamageSubPoint : MonoBehaviour
{
	public AiController cont;
	public AudioClip hitSound;

	public void TakeDamage(int amount, Transform sender, Vector3 hitPoint)
	{
		if (hitSound != null)
		{
			cont.audioSource.PlayOneShot(hitSound);
		}
		cont.vitals.AiTakeDamage(amount, sender, hitPoint, AiVitals.DamageType.NonSpecific);

	}
}
