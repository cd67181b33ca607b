using System;
using System.Collections;
using UnityEngine;

// Token: 0x020003CB RID: 971
public class AiTurret : MonoBehaviour
{
	// Token: 0x0600143B RID: 5179 RVA: 0x00098D9C File Offset: 0x00096F9C
	private void Update()
	{
		if (isFiring || PlayerController.main.cameraUndocked)
		{
			return;
		}
		if (cont != null)
		{
			if (cont.vitals.isFlinching || cont.vitals.beingElectrocuted)
			{
				return;
			}
			if (cont.awareness.currentTarget == null || !cont.vitals.isAlive)
			{
				return;
			}
		}
		if (currentFireTime > 0f)
		{
			currentFireTime -= Time.deltaTime;
			return;
		}
		isFiring = true;
		base.StartCoroutine(FirePattern());
	}

	// Token: 0x0600143C RID: 5180 RVA: 0x00098E2D File Offset: 0x0009702D
	private IEnumerator FirePattern()
	{
		yield return null;
		int fc = UnityEngine.Random.Range(randomFireCountLow, randomFireCountHigh);
		for (int i = 0; i < fc; i++)
		{
			Transform transform = PoolManager.main.Spawn(projectileToFire, base.transform.position, base.transform.rotation);
			transform.GetComponent<Projectile>().sender = ((cont != null) ? cont.transform : base.transform);
			if (cont != null)
			{
				transform.LookAt(cont.awareness.currentTarget);
			}
			else
			{
				transform.LookAt(PlayerController.main.transform);
			}
			if (fxOnFire)
			{
				fxOnFire.Play(true);
			}
			if (audioOnFire && cont != null)
			{
				if (audioOnFireRandom.Length != 0)
				{
					AudioClip clip = audioOnFireRandom[UnityEngine.Random.Range(0, audioOnFireRandom.Length)];
					if (overrideAudioSource)
					{
						overrideAudioSource.PlayOneShot(clip);
					}
					else
					{
						cont.audioSource.PlayOneShot(clip);
					}
				}
				else if (overrideAudioSource)
				{
					overrideAudioSource.PlayOneShot(audioOnFire);
				}
				else
				{
					cont.audioSource.PlayOneShot(audioOnFire);
				}
			}
			if (lightFlashOnFire)
			{
				lightFlashOnFire.enabled = true;
				yield return null;
				lightFlashOnFire.enabled = false;
			}
			yield return new WaitForSeconds(delayBetweenShots);
		}
		currentFireTime = UnityEngine.Random.Range(randomFireWaitLow, randomFireWaitHigh);
		isFiring = false;
		yield break;
	}

	// Token: 0x0400145B RID: 5211
	public AiController cont;

	// Token: 0x0400145C RID: 5212
	public AudioSource overrideAudioSource;

	// Token: 0x0400145D RID: 5213
	public int randomFireCountLow = 6;

	// Token: 0x0400145E RID: 5214
	public int randomFireCountHigh = 9;

	// Token: 0x0400145F RID: 5215
	public float randomFireWaitLow = 0.6f;

	// Token: 0x04001460 RID: 5216
	public float randomFireWaitHigh = 1.5f;

	// Token: 0x04001461 RID: 5217
	public float delayBetweenShots = 0.1f;

	// Token: 0x04001462 RID: 5218
	public PoolManager.PoolObject projectileToFire = PoolManager.PoolObject.ProjectileGangsterShot;

	// Token: 0x04001463 RID: 5219
	public ParticleSystem fxOnFire;

	// Token: 0x04001464 RID: 5220
	public AudioClip audioOnFire;

	// Token: 0x04001465 RID: 5221
	public AudioClip[] audioOnFireRandom;

	// Token: 0x04001466 RID: 5222
	public Light lightFlashOnFire;

	// Token: 0x04001467 RID: 5223
	private bool isFiring;

	// Token: 0x04001468 RID: 5224
	public float currentFireTime = 2f;
}
