using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudWeaponHandMissile : HudWeapon
{
	public AiController[] altTargeting = new AiController[8];
	private bool weaponActive;

	public Transform[] rocketSpawnPoints;

	public Transform[] rocketVisualDisplays;

	public AudioClip soundComplete;

	public AudioClip targetingSound;

	private float targetingTick;

	public Material trackerLineMaterial;

	public MagnumTarget[] uiTargetDisplays;

	public Transform trackerStartPos;

	public LineRenderer[] trackerLineRenderer = new LineRenderer[8];

	public AnimationCurve offsetCurve;
	public Transform projectilePrefab;

	public override void PostOnEnable()
	{
		base.PostOnEnable();
		weaponActive = true;
		anim.SetBool("IsActive", true);
		Transform[] array = rocketVisualDisplays;
		foreach (Transform transform in array)
		{
			if ((bool)transform && (bool)transform.gameObject)
			{
				transform.gameObject.SetActive(value: true);
			}
		}
		weaponIsLocked = true;
	}

	public void Complete()
	{
		weaponActive = false;
		StartCoroutine(FireAll());
		altTargeting = new AiController[8];
		ClearTargetRenderers();
		MagnumTarget[] array = uiTargetDisplays;
		foreach (MagnumTarget magnumTarget in array)
		{
			magnumTarget.gameObject.SetActive(value: false);
		}
	}

	private IEnumerator FireAll()
	{
		while (weaponIsLocked)
		{
			yield return null;
		}
		int num = 0;
		AiController[] array = altTargeting;
		foreach (AiController aiController in array)
		{
			if (!(aiController == null))
			{
				num++;
			}
		}
		if (num > 0)
		{
			PlayerController.main.microMissileLoadAmount = 0f;
			PlayerController.main.microMissilesReady = false;
		}
		AiController[] array2 = altTargeting;
		foreach (AiController aiController2 in array2)
		{
			if (!(aiController2 == null))
			{
				anim.SetTrigger("Fire");
				audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)], 3f);
				PlayerController.main.CameraShake(0.3f, 0.2f);
				StartCoroutine(FireSingleMissile(aiController2.transform, Mathf.RoundToInt((float)GetMissileMaxDamage() / (float)num)));
				yield return new WaitForSeconds(0.04f);
			}
		}
		if (num > 0)
		{
			yield return new WaitForSeconds(0.4f);
		}
		anim.SetBool("IsActive", false);
		audioSource.PlayOneShot(soundComplete);
	}

	private void Update()
	{
		TrackTarget();
		TargetMarkerLineTrack();
	}

	public override void FixedUpdatePost()
	{
		base.FixedUpdatePost();
		if (weaponActive)
		{
			targetingTick -= Time.deltaTime;
			if (!(targetingTick > 0f))
			{
				TraceFindTargets();
				targetingTick = 0.06f;
				audioSource.PlayOneShot(targetingSound);
			}
		}
	}

	private void Awake()
	{
		int i = 0;
		for (int num = trackerLineRenderer.Length; i < num; i++)
		{
			GameObject gameObject = new GameObject("magnumTrackerLine");
			LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
			lineRenderer.textureMode = LineTextureMode.Tile;
			lineRenderer.SetPosition(0, Vector3.zero);
			lineRenderer.SetPosition(1, Vector3.zero);
			lineRenderer.widthMultiplier = 0.05f;
			lineRenderer.material = trackerLineMaterial;
			trackerLineRenderer[i] = lineRenderer;
			trackerLineRenderer[i].material.SetFloat("_IsTargeting", 1f);
		}
	}

	public void TraceFindTargets()
	{
		RaycastHit hitInfo = default(RaycastHit);
		if (Physics.SphereCast(PlayerController.main.cameraTransform.position, 1f, PlayerController.main.cameraTransform.forward, out hitInfo, 1000f, PlayerController.main.layerMaskTracers) && hitInfo.transform.tag == "Enemy" && hitInfo.transform.GetComponent<AiController>().vitals.isAlive && hitInfo.transform.GetComponent<AiController>().vitals.takesRegularDamage)
		{
			SetNewTarget(hitInfo.transform.GetComponent<AiController>());
		}
	}

	public void SetNewTarget(AiController aic)
	{
		for (int i = 0; i < altTargeting.Length; i++)
		{
			if (!(altTargeting[i] == null) && altTargeting[i].transform == aic.transform)
			{
				return;
			}
		}
		for (int j = 0; j < altTargeting.Length; j++)
		{
			if (altTargeting[j] == null)
			{
				altTargeting[j] = aic;
				uiTargetDisplays[j].gameObject.SetActive(value: true);
				break;
			}
		}
	}

	public void TrackTarget()
	{
		for (int i = 0; i < altTargeting.Length; i++)
		{
			if (altTargeting[i] != null)
			{
				if (!altTargeting[i].vitals.isAlive)
				{
					ClearTargetRenderers();
					altTargeting[i] = null;
					uiTargetDisplays[i].gameObject.SetActive(value: false);
				}
				else
				{
					uiTargetDisplays[i].transform.position = altTargeting[i].transform.position + new Vector3(0f, 1f, 0f);
				}
			}
		}
	}

	private void ClearTargetRenderers()
	{
		for (int i = 0; i < 8; i++)
		{
			if ((bool)trackerLineRenderer[i])
			{
				for (int j = 0; j < trackerLineRenderer[i].positionCount; j++)
				{
					trackerLineRenderer[i].SetPosition(j, Vector3.zero);
				}
			}
		}
	}

	private void TargetMarkerLineTrack()
	{
		for (int i = 0; i < altTargeting.Length; i++)
		{
			if (altTargeting[i] != null)
			{
				Vector3 vector = trackerStartPos.position - trackerStartPos.up * 0.2f;
				Vector3 position = uiTargetDisplays[i].transform.position;
				float num = Mathf.PerlinNoise(vector.x / 3f + (float)i * 3.53234f, position.x / 3f + (float)i * 3.53234f);
				float num2 = Mathf.PerlinNoise(vector.y / 3f + (float)i * 3.53234f, position.y / 3f + (float)i * 3.53234f);
				_ = Mathf.PerlinNoise(vector.z / 3f + (float)i * 3.53234f, position.z / 3f + (float)i * 3.53234f);
				Vector3 a = new Vector3(0f, 0f, 0f);
				a += PlayerController.main.cameraTransform.right * num;
				a += PlayerController.main.cameraTransform.up * num2;
				trackerLineRenderer[i].positionCount = 30;
				for (int j = 0; j < 30; j++)
				{
					Vector3 vector2 = Vector3.Lerp(vector, position, (float)j / 30f);
					trackerLineRenderer[i].SetPosition(j, vector2 + a * offsetCurve.Evaluate((float)j / 30f));
				}
			}
		}
	}

	public int GetMissileMaxDamage()
	{
		if (PlayerAugmentController.main.AugmentActive("micromissiles_targettedtrack"))
		{
			return 3000;
		}
		return 1700;
	}

	private IEnumerator FireSingleMissile(Transform target, int damage)
	{
		Vector3[] points = new Vector3[30];
		float x = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		float num = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		float z = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		num = Mathf.Abs(num);
		Vector3 oldVector = new Vector3(x, num, z);
		if (Random.Range(0f, 1f) > 0.5f)
		{
			oldVector = new Vector3(oldVector.x * -1f, oldVector.y, oldVector.z);
		}
		Vector3 vector2 = trackerStartPos.position - trackerStartPos.up * 0.2f;
		if (target != null)
		{
			Vector3 position = target.position;
			for (int i = 0; i < 30; i++)
			{
				Vector3 vector3 = Vector3.Lerp(vector2, position, (float)i / 30f);
				Vector3 vector4 = oldVector * offsetCurve.Evaluate((float)i / 30f) * 1f;
				points[i] = vector3 + PlayerController.main.cameraTransform.right * vector4.x;
				points[i] += PlayerController.main.cameraTransform.up * vector4.y;
			}
			Transform miss = Object.Instantiate(projectilePrefab, points[0], Quaternion.identity);
			int cp = 1;
			float t = 0f;
			while (cp < 30)
			{
				t = 0f;
				while (t < 1f)
				{
					if (target == null)
					{
						PoolManager.main.Spawn(PoolManager.PoolObject.FxMicroMissileExplosion, points[points.Length - 1], Quaternion.identity);
						Object.Destroy(miss.gameObject);
						miss = null;
						break;
					}
					vector2 = trackerStartPos.position - trackerStartPos.up * 0.2f;
					position = target.position;
					for (int j = 0; j < 30; j++)
					{
						Vector3 vector5 = Vector3.Lerp(vector2, position, (float)j / 30f);
						Vector3 vector6 = oldVector * offsetCurve.Evaluate((float)j / 30f) * 1f;
						points[j] = vector5 + PlayerController.main.cameraTransform.right * vector6.x;
						points[j] += PlayerController.main.cameraTransform.up * vector6.y;
					}
					miss.transform.position = Vector3.Lerp(points[cp - 1], points[cp], t);
					miss.transform.LookAt(points[cp]);
					t += 75f * Time.deltaTime;
					yield return null;
				}
				if (miss == null)
				{
					break;
				}
				int num2 = cp;
				cp = num2 + 1;
				yield return null;
			}
			if (!(miss != null))
			{
				yield break;
			}
			Collider[] array = Physics.OverlapSphere(points[points.Length - 1], 4f, AiMaster.main.maskExplosiveDamage);
			for (int k = 0; k < array.Length; k++)
			{
				if (array[k].tag == "Enemy" && (bool)array[k] && (bool)array[k].GetComponent<AiController>())
				{
					array[k].GetComponent<AiController>().vitals.TakeExplosiveDamage((array[k].transform == target) ? damage : (damage / 2), PlayerController.main.transform, points[points.Length - 1], false);
				}
			}
			if (PlayerAugmentController.main.AugmentActive("micromissiles_targettedtrack"))
			{
				PoolManager.main.Spawn(PoolManager.PoolObject.FxMicroMissileExplosionUpgraded, points[points.Length - 1], Quaternion.identity);
			}
			else
			{
				PoolManager.main.Spawn(PoolManager.PoolObject.FxMicroMissileExplosion, points[points.Length - 1], Quaternion.identity);
			}
			if (PlayerAugmentController.main.AugmentActive("micromissiles_cluster"))
			{
				PoolManager.main.Spawn(PoolManager.PoolObject.FxFlusterCuckProjectileGrenades, (target != null) ? target.position : points[points.Length - 1], Quaternion.identity);
			}
			Object.Destroy(miss.gameObject);
		}
	}
}
