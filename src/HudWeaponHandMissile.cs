/*
 * Drives a lock-on micro-missile hand weapon. While active, FixedUpdatePost sphere-casts from the
 * camera at a fixed interval and adds live enemies to up to eight target slots. Each frame Update
 * moves a marker over each locked enemy and draws a bowed tracker line to it. Complete stops
 * targeting and starts FireAll, which splits one damage budget across the locked targets. FireAll
 * then launches one FireSingleMissile coroutine per target, and each missile follows a curved path
 * to its target and deals area damage when it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HudWeaponHandMissile : HudWeapon
{
	/// <summary>
	/// Target slots; index i pairs with uiTargetDisplays[i] and trackerLineRenderer[i], so those
	/// arrays need at least as many entries.
	/// </summary>
	public AiController[] altTargeting = new AiController[8];
	/// <summary>
	/// Gates the periodic target trace in FixedUpdatePost; it is set in PostOnEnable and cleared in
	/// Complete.
	/// </summary>
	private bool weaponActive;

	public Transform[] rocketSpawnPoints;

	public Transform[] rocketVisualDisplays;

	public AudioClip soundComplete;

	public AudioClip targetingSound;

	/// <summary>
	/// Countdown to the next target trace; it is reset to 0.06 after each trace.
	/// </summary>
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
		foreach (Transform display in rocketVisualDisplays)
		{
			if (display && display.gameObject)
			{
				display.gameObject.SetActive(value: true);
			}
		}
		weaponIsLocked = true;
	}

	/// <summary>
	/// StartCoroutine runs FireAll synchronously up to its first yield, and only then is
	/// altTargeting replaced with an empty array on the following lines.
	/// </summary>
	public void Complete()
	{
		weaponActive = false;
		StartCoroutine(FireAll());
		altTargeting = new AiController[8];
		ClearTargetRenderers();
		foreach (MagnumTarget magnumTarget in uiTargetDisplays)
		{
			magnumTarget.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// The wait on weaponIsLocked holds the launch until the base weapon releases the lock. It is
	/// set true in PostOnEnable.
	/// </summary>
	private IEnumerator FireAll()
	{
		while (weaponIsLocked)
		{
			yield return null;
		}
		int targetCount = 0;
		foreach (AiController target in altTargeting)
		{
			if (!(target == null))
			{
				targetCount++;
			}
		}
		if (targetCount > 0)
		{
			PlayerController.main.microMissileLoadAmount = 0f;
			PlayerController.main.microMissilesReady = false;
		}
		foreach (AiController target in altTargeting)
		{
			if (!(target == null))
			{
				anim.SetTrigger("Fire");
				audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)], 3f);
				PlayerController.main.CameraShake(0.3f, 0.2f);
				StartCoroutine(FireSingleMissile(target.transform, Mathf.RoundToInt((float)GetMissileMaxDamage() / (float)targetCount)));
				// Staggers launches by 0.04 s so the missiles leave one after another.
				yield return new WaitForSeconds(0.04f);
			}
		}
		if (targetCount > 0)
		{
			yield return new WaitForSeconds(0.4f);
		}
		anim.SetBool("IsActive", false);
		audioSource.PlayOneShot(soundComplete);
	}

	/// <summary>
	/// TrackTarget runs first, and it can clear every line when a target dies.
	/// TargetMarkerLineTrack then redraws the lines for the surviving slots in the same frame.
	/// </summary>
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
			// Time.deltaTime inside the fixed step yields the fixed timestep, so a trace runs
			// roughly every 0.06 s of game time.
			targetingTick -= Time.deltaTime;
			if (!(targetingTick > 0f))
			{
				TraceFindTargets();
				targetingTick = 0.06f;
				audioSource.PlayOneShot(targetingSound);
			}
		}
	}

	/// <summary>
	/// Creates one LineRenderer object per tracker slot, with both ends at the origin so nothing
	/// shows until a target is tracked.
	/// </summary>
	private void Awake()
	{
		int i = 0;
		for (int count = trackerLineRenderer.Length; i < count; i++)
		{
			GameObject lineObject = new GameObject("magnumTrackerLine");
			LineRenderer lineRenderer = lineObject.AddComponent<LineRenderer>();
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
		// Uses a 1-unit-radius sphere cast out to 1000 units so aiming does not have to be
		// pixel-exact. A hit is accepted only if it is tagged Enemy, is alive and takes regular
		// damage.
		if (Physics.SphereCast(PlayerController.main.cameraTransform.position, 1f, PlayerController.main.cameraTransform.forward, out hitInfo, 1000f, PlayerController.main.layerMaskTracers) && hitInfo.transform.tag == "Enemy" && hitInfo.transform.GetComponent<AiController>().vitals.isAlive && hitInfo.transform.GetComponent<AiController>().vitals.takesRegularDamage)
		{
			SetNewTarget(hitInfo.transform.GetComponent<AiController>());
		}
	}

	/// <summary>
	/// Ignores an enemy that is already locked, then fills the first empty slot. When all slots are
	/// full, the new enemy is silently dropped.
	/// </summary>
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
				// A dead target frees its slot and hides its marker, so later traces can refill
				// that slot.
				if (!altTargeting[i].vitals.isAlive)
				{
					ClearTargetRenderers();
					altTargeting[i] = null;
					uiTargetDisplays[i].gameObject.SetActive(value: false);
				}
				else
				{
					// The marker floats 1 unit above the enemy's pivot, and the tracker line ends
					// at the marker.
					uiTargetDisplays[i].transform.position = altTargeting[i].transform.position + new Vector3(0f, 1f, 0f);
				}
			}
		}
	}

	private void ClearTargetRenderers()
	{
		// Loops over a fixed 8 entries rather than the array length.
		for (int i = 0; i < 8; i++)
		{
			if (trackerLineRenderer[i])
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
				Vector3 startPosition = trackerStartPos.position - trackerStartPos.up * 0.2f;
				Vector3 targetPosition = uiTargetDisplays[i].transform.position;
				// The Perlin inputs mix both endpoints, divided by 3, with a per-slot shift of
				// i*3.53234. Each line therefore bows differently and drifts smoothly as the
				// player or target moves. The z sample is computed but discarded.
				float offsetX = Mathf.PerlinNoise(startPosition.x / 3f + (float)i * 3.53234f, targetPosition.x / 3f + (float)i * 3.53234f);
				float offsetY = Mathf.PerlinNoise(startPosition.y / 3f + (float)i * 3.53234f, targetPosition.y / 3f + (float)i * 3.53234f);
				_ = Mathf.PerlinNoise(startPosition.z / 3f + (float)i * 3.53234f, targetPosition.z / 3f + (float)i * 3.53234f);
				Vector3 offset = new Vector3(0f, 0f, 0f);
				offset += PlayerController.main.cameraTransform.right * offsetX;
				offset += PlayerController.main.cameraTransform.up * offsetY;
				trackerLineRenderer[i].positionCount = 30;
				// Lays 30 points evenly from start to the marker and pushes each sideways by the
				// offset scaled by offsetCurve at that fraction. The curve's shape sets where
				// along the line the bow appears.
				for (int j = 0; j < 30; j++)
				{
					Vector3 linePoint = Vector3.Lerp(startPosition, targetPosition, (float)j / 30f);
					trackerLineRenderer[i].SetPosition(j, linePoint + offset * offsetCurve.Evaluate((float)j / 30f));
				}
			}
		}
	}

	/// <summary>
	/// Total damage shared by one volley. The targeted-track augment raises it from 1700 to 3000.
	/// </summary>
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
		// Perlin output stays roughly in 0 to 1, and the sign of x is flipped half the time. The
		// missile therefore arcs upward and to a random side, in camera space.
		float x = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		float y = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		float z = Mathf.PerlinNoise(Random.Range(-55f, 55f), Random.Range(-55f, 55f));
		y = Mathf.Abs(y);
		Vector3 oldVector = new Vector3(x, y, z);
		if (Random.Range(0f, 1f) > 0.5f)
		{
			oldVector = new Vector3(oldVector.x * -1f, oldVector.y, oldVector.z);
		}
		Vector3 startPosition = trackerStartPos.position - trackerStartPos.up * 0.2f;
		if (target != null)
		{
			Vector3 targetPosition = target.position;
			for (int i = 0; i < 30; i++)
			{
				Vector3 linePoint = Vector3.Lerp(startPosition, targetPosition, (float)i / 30f);
				Vector3 offset = oldVector * offsetCurve.Evaluate((float)i / 30f) * 1f;
				points[i] = linePoint + PlayerController.main.cameraTransform.right * offset.x;
				points[i] += PlayerController.main.cameraTransform.up * offset.y;
			}
			Transform miss = Object.Instantiate(projectilePrefab, points[0], Quaternion.identity);
			int cp = 1;
			float t = 0f;
			// The path is rebuilt every frame because both the spawn point and the target move.
			// The missile lerps along segment cp-1 to cp as t rises by 75*deltaTime. At 60 fps t
			// gains 1.25 per frame, so each of the 29 segments takes one frame plus the extra
			// yield after it.
			while (cp < 30)
			{
				t = 0f;
				while (t < 1f)
				{
					if (target == null)
					{
						// When the target disappears mid-flight, the missile explodes at its last
						// path point and deals no damage.
						PoolManager.main.Spawn(PoolManager.PoolObject.FxMicroMissileExplosion, points[points.Length - 1], Quaternion.identity);
						Object.Destroy(miss.gameObject);
						miss = null;
						break;
					}
					startPosition = trackerStartPos.position - trackerStartPos.up * 0.2f;
					targetPosition = target.position;
					for (int j = 0; j < 30; j++)
					{
						Vector3 linePoint = Vector3.Lerp(startPosition, targetPosition, (float)j / 30f);
						Vector3 offset = oldVector * offsetCurve.Evaluate((float)j / 30f) * 1f;
						points[j] = linePoint + PlayerController.main.cameraTransform.right * offset.x;
						points[j] += PlayerController.main.cameraTransform.up * offset.y;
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
				cp++;
				yield return null;
			}
			if (!(miss != null))
			{
				yield break;
			}
			// Applies splash within 4 units of the final path point. The locked target takes the
			// full share and other enemies take half through integer division; for example, 567
			// becomes 283.
			Collider[] hits = Physics.OverlapSphere(points[points.Length - 1], 4f, AiMaster.main.maskExplosiveDamage);
			for (int k = 0; k < hits.Length; k++)
			{
				if (hits[k].tag == "Enemy" && hits[k] && hits[k].GetComponent<AiController>())
				{
					hits[k].GetComponent<AiController>().vitals.TakeExplosiveDamage((hits[k].transform == target) ? damage : (damage / 2), PlayerController.main.transform, points[points.Length - 1], false);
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
				// The cluster augment drops grenades on the target if it still exists, and
				// otherwise at the impact point.
				PoolManager.main.Spawn(PoolManager.PoolObject.FxFlusterCuckProjectileGrenades, (target != null) ? target.position : points[points.Length - 1], Quaternion.identity);
			}
			Object.Destroy(miss.gameObject);
		}
	}
}
