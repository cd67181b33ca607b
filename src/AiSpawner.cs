using System;
using System.Collections;
using UnityEngine;

// Token: 0x020003C8 RID: 968
public class AiSpawner : TriggerAction
{
	// Token: 0x06001422 RID: 5154 RVA: 0x00098616 File Offset: 0x00096816
	public override void Activate()
	{
		if (spawnOnStart)
		{
			if (ai && ai.GetComponent<AiController>())
			{
				ai.GetComponent<AiController>().awareness.SetTarget(PlayerController.main.transform);
				return;
			}
		}
		else
		{
			Spawn();
		}
	}

	// Token: 0x06001423 RID: 5155 RVA: 0x00098656 File Offset: 0x00096856
	private IEnumerator SpawnTimed()
	{
		yield return new WaitForSeconds(1f);
		SpawnFinalized();
		yield break;
	}

	// Token: 0x06001424 RID: 5156 RVA: 0x00098665 File Offset: 0x00096865
	private IEnumerator SpawnDelayed(float spawnDelay)
	{
		spawnRequested = true;
		float extraDelay = 0f;
		if (rndStartDelay != 0f)
		{
			extraDelay = UnityEngine.Random.Range(0f, rndStartDelay);
		}
		yield return new WaitForSeconds(spawnDelay + extraDelay);
		SpawnProceed();
		yield break;
	}

	// Token: 0x06001425 RID: 5157 RVA: 0x0009867B File Offset: 0x0009687B
	private void Spawn()
	{
		hasSpawned = true;
		if (startDelay == 0f && rndStartDelay == 0f)
		{
			SpawnProceed();
			return;
		}
		base.StartCoroutine(SpawnDelayed(startDelay));
	}

	// Token: 0x06001426 RID: 5158 RVA: 0x000986A4 File Offset: 0x000968A4
	private void SpawnProceed()
	{
		if (!LevelInstance.main)
		{
			Debug.LogError("Ai didn't spawn because there was no damn LevelInstance.... duuuur");
			return;
		}
		if (LevelInstance.main.noMonsters)
		{
			return;
		}
		spawnRequested = true;
		if (useTeleportFx)
		{
			if (PoolManager.main)
			{
				PoolManager.main.Spawn(PoolManager.PoolObject.FxTeleport, transform.position, Quaternion.identity);
			}
			base.StartCoroutine(SpawnTimed());
			return;
		}
		SpawnFinalized();
	}

	// Token: 0x06001427 RID: 5159 RVA: 0x00098714 File Offset: 0x00096914
	private int GetSpawnId()
	{
		return Mathf.RoundToInt(transform.position.x * 5000f + transform.position.y * 5000f + transform.position.z * 5000f);
	}

	// Token: 0x06001428 RID: 5160 RVA: 0x00098769 File Offset: 0x00096969
	public override void ActorReloaded()
	{
		base.ActorReloaded();
		hasSpawned = false;
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (GetActorState() != 1 && spawnOnStart)
		{
			SpawnFinalized();
		}
	}

	// Token: 0x06001429 RID: 5161 RVA: 0x00098798 File Offset: 0x00096998
	private void SpawnFinalized()
	{
		hasSpawned = true;
		Transform aiPrefab = ResourceController.main.GetAi(spawnType);
		if(aiPrefab == null)
		{
			Debug.LogError("ERROR: Could not spawn " + spawnType.ToString());
			return;
		}
		if (LevelInstance.main.noMonsters)
		{
			return;
		}
		ai = Instantiate(aiPrefab, this.transform.position, this.transform.rotation);
		ai.GetComponent<AiController>().parentSpawner = this;
		ai.GetComponent<AiController>().spawnId = GetSpawnId();
		if (ai.GetComponent<AiController>().usePredictiveFiringAllowOverride)
		{
			ai.GetComponent<AiController>().usePredictiveFiring = usePredictiveFiring;
		}
		AiController controller = ai.GetComponent<AiController>();
		controller.awareness.wakeUpOnPlayerFire = wakeOnPlayerFire;
		controller.specialTag = specialTag;
		spawnRequested = false;
		if (overrideAlertDistance != 0f)
		{
			controller.awareness.alertDistance = overrideAlertDistance;
		}
		if (overrideSightAlertDistance != 0f)
		{
			controller.awareness.alertDistanceSightOverride = overrideSightAlertDistance;
		}
		if (activator != null && !huntPlayerOnSpawn)
		{
			base.StartCoroutine(DelayedTargetSet(controller));
			return;
		}
		if (huntPlayerOnSpawn)
		{
			base.StartCoroutine(DelayedTargetSetPlayer(controller));
		}
	}

	// Token: 0x0600142A RID: 5162 RVA: 0x00098898 File Offset: 0x00096A98
	private IEnumerator DelayedTargetSetPlayer(AiController cont)
	{
		yield return null;
		cont.awareness.SetTarget(PlayerController.main.transform);
		yield break;
	}

	// Token: 0x0600142B RID: 5163 RVA: 0x000988A7 File Offset: 0x00096AA7
	private IEnumerator DelayedTargetSet(AiController cont)
	{
		yield return null;
		cont.awareness.SetTarget(activator);
		yield break;
	}

	// Token: 0x0600142C RID: 5164 RVA: 0x000988B6 File Offset: 0x00096AB6
	public void CheckpointReloaded()
	{
		if (spawnOnStart)
		{
			Spawn();
		}
	}

	// Token: 0x0600142D RID: 5165 RVA: 0x000988C6 File Offset: 0x00096AC6
	public override void PostStart()
	{
		if (spawnOnStart)
		{
			Spawn();
		}
	}

	// Token: 0x0600142E RID: 5166 RVA: 0x000988D8 File Offset: 0x00096AD8
	private string GetAiAssetName()
	{
		switch (spawnType)
		{
		case Type.Grizzler:
			return "Grizzler";
		case Type.TechnoJunkie:
			return "TechnoJunkie";
		case Type.ThugShotgunner:
			return "ThugShotgunner";
		case Type.ThugUzi:
			return "ThugTrashMob";
		case Type.Split:
			return "Split";
		case Type.HeavyGrizzler:
			return "HeavyGrizzler";
		case Type.Turret:
			return "Turret";
		case Type.SecurityDrone:
			return "SecurityDrone";
		case Type.Spiderbot:
			return "Spiderbot";
		case Type.SynMech:
			return "SynMech";
		case Type.Leaper:
			return "Leaper";
		case Type.Mutton:
			return "Mutton";
		case Type.Daddy:
			return "Daddy";
		case Type.Sloth:
			return "Sloth";
		case Type.ThugShotgunnerShield:
			return "ThugShotgunnerShield";
		case Type.BarrelJunkie:
			return "BarrelJunkie";
		default:
			return "None";
		}
	}

	// Token: 0x0600142F RID: 5167 RVA: 0x000989C4 File Offset: 0x00096BC4
	private void OnDrawGizmos()
	{
		if (spawnOnStart)
		{
			Gizmos.color = Color.white;
			Gizmos.DrawWireSphere(transform.position, 3f);
		}
		else
		{
			Gizmos.color = Color.blue;
		}
		Gizmos.DrawCube(transform.position, new Vector3(1f, 0.02f, 1f));
	}

	// Token: 0x06001430 RID: 5168 RVA: 0x00098A24 File Offset: 0x00096C24
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0f, 2f, 0f));
		Gizmos.DrawIcon(transform.position + new Vector3(0f, 2f, 0f), "T_Gizmos_Ai_" + GetAiAssetName() + ".png", true);
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * 2f);
		Gizmos.DrawCube(transform.position + transform.forward * 2f, new Vector3(0.2f, 0.02f, 0.2f));
		if (!spawnOnStart)
		{
			Gizmos.DrawIcon(transform.position + new Vector3(0f, 1f, 0f), "T_Gizmos_Utility_NoStartSpawned.png", true);
		}
	}

	// Token: 0x06001431 RID: 5169 RVA: 0x00008884 File Offset: 0x00006A84
	public Type UtilityToggleThug()
	{
		return Type.None;
	}

	// Token: 0x06001432 RID: 5170 RVA: 0x00008884 File Offset: 0x00006A84
	public Type UtilityToggleSplice()
	{
		return Type.None;
	}

	// Token: 0x06001433 RID: 5171 RVA: 0x00008884 File Offset: 0x00006A84
	public Type UtilityToggleMiscEp1()
	{
		return Type.None;
	}

	// Token: 0x0400142F RID: 5167
	public bool spawnOnStart = true;

	// Token: 0x04001430 RID: 5168
	public bool onEnableOverride;

	// Token: 0x04001431 RID: 5169
	public bool wakeOnPlayerFire = true;

	// Token: 0x04001432 RID: 5170
	public bool usePredictiveFiring = true;

	// Token: 0x04001433 RID: 5171
	public AiSpawner.Type spawnType;

	// Token: 0x04001434 RID: 5172
	public bool useTeleportFx;

	// Token: 0x04001435 RID: 5173
	public float overrideAlertDistance;

	// Token: 0x04001436 RID: 5174
	public float overrideSightAlertDistance;

	// Token: 0x04001437 RID: 5175
	public bool huntPlayerOnSpawn;

	// Token: 0x04001438 RID: 5176
	public int specialTag;

	// Token: 0x04001439 RID: 5177
	public bool spawnRequested;

	// Token: 0x0400143A RID: 5178
	public float startDelay;

	// Token: 0x0400143B RID: 5179
	public float rndStartDelay;

	// Token: 0x0400143C RID: 5180
	private Transform ai;

	// Token: 0x0400143D RID: 5181
	private bool hasSpawned;

	// Token: 0x020003C9 RID: 969
	public enum Type
	{
		// Token: 0x0400143F RID: 5183
		None,
		// Token: 0x04001440 RID: 5184
		Grizzler,
		// Token: 0x04001441 RID: 5185
		TechnoJunkie,
		// Token: 0x04001442 RID: 5186
		ThugShotgunner,
		// Token: 0x04001443 RID: 5187
		ThugUzi,
		// Token: 0x04001444 RID: 5188
		Split,
		// Token: 0x04001445 RID: 5189
		HeavyGrizzler,
		// Token: 0x04001446 RID: 5190
		Turret,
		// Token: 0x04001447 RID: 5191
        SecurityDrone,
		// Token: 0x04001448 RID: 5192
		Spiderbot,
		// Token: 0x04001449 RID: 5193
		SynMech,
		// Token: 0x0400144A RID: 5194
		BarrelJunkie,
		Thug2,
		// Token: 0x0400144C RID: 5196
		Leaper,
		// Token: 0x0400144D RID: 5197
		Mutton,
		// Token: 0x0400144E RID: 5198
		Daddy,
		Reserved,
		// Token: 0x04001450 RID: 5200
		Sloth,
		// Token: 0x04001451 RID: 5201
		ThugShotgunnerShield
	}
}
