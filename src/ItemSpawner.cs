/*
 * Creates a pickup from a Resources prefab named after spawnType, placed at this transform. It
 * spawns on PostStart when spawnOnStart is set, on every Activate, and on ActorReloaded unless the
 * actor state is 1. Each pickup is linked back to this spawner with a position-derived spawnId and
 * optional trigger actions. On the IoAntidote difficulty, health and armor items are not spawned
 * and Spawn returns null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : TriggerAction
{
	public ItemSpawner.Type spawnType;
	public bool useTeleportFx;
	public Transform setParent;
	public TriggerAction[] setTriggerActions;
	public bool spawnOnStart = true;

	
	
	
	/// <summary>
	/// Member names are used as prefab paths and gizmo icon names, so a rename needs matching
	/// assets. Unity stores enum fields as integers, so inserting or reordering members changes the
	/// item in existing placements.
	/// </summary>
	public enum Type
	{
		HealthBottle,
		HealthStimpack,
		HealthMedkit,
		ArmorShard,
		ArmorSmall,
		ArmorBig,
		AmmoBulletsLight,
		AmmoBulletsHeavy,
		AmmoShells,
		AmmoRockets,
		AmmoNailbox,
		AmmoPlasma,
		AmmoTicket,
		WeaponReserved,
		WeaponUzi,
		WeaponWaster,
		WeaponBoomer,
		WeaponReaper,
		WeaponLauncher,
		WeaponNailgun,
		WeaponTelefragger,
		WeaponDecimator,
		WeaponIon,
		Reserved1,
		Reserved2,
		Reserved3,
		Reserved4,
		PowerupFury,
		PowerupGod,
		PowerupPowerFist,
		PowerupFullAutomap,
		PowerupTripleDamage,
		PowerupMushroom,
		PowerupHealthSuper,
		PowerupSpreadReduce,
		PowerupReserved4,
		KeyGreen,
		KeyBlue,
		KeyRed,
		KeyTeratek,
		KeyReserved2,
		KeyReserved3,
		KeyReserved4,
		KeyReserved5,
	}

	public override void Activate()
	{
		Spawn();
	}

	public override void ActorReloaded()
	{
		base.ActorReloaded();
		
		// State 1 skips the respawn; any other value spawns again on reload.
		if (GetActorState() != 1)
		{
			Spawn();
		}
	}

	int GetSpawnId()
	{
		//probably wont be any amount bigger than 500 in an svel
		return Mathf.RoundToInt((transform.position.x * 5000) + (transform.position.y * 5000) + (transform.position.z * 5000));
	}
	
	
	public Transform spawnedItem;
	
	public Transform Spawn()
	{
		// On this skill the method returns before spawning, and spawnedItem keeps whatever it held
		// before.
		if (GameSkill.currentSkill == GameSkill.Difficulty.IoAntidote)
		{
			switch (spawnType)
			{
				case Type.HealthBottle:
				case Type.HealthMedkit:
				case Type.HealthStimpack:
				case Type.PowerupHealthSuper:
				case Type.ArmorBig:
				case Type.ArmorShard:
				case Type.ArmorSmall:
					return null;
			}
		}


		if (useTeleportFx)
		{
			PoolManager.main.Spawn(PoolManager.PoolObject.FxTeleport, transform.position, Quaternion.identity);
		}
		
		
		// The prefab must exist at GamePlacement/Items/<enum name> and carry a Pickup component,
		// which the lines below rely on.
		spawnedItem = Instantiate((Transform)Resources.Load("GamePlacement/Items/" + GetItemAssetName(), typeof(Transform)), transform.position, transform.rotation) as Transform;
        
		if (setParent != null)
		{
			spawnedItem.parent = setParent;
		}
        
		
		spawnedItem.GetComponent<Pickup>().parentItemSpawner = this;
		spawnedItem.GetComponent<Pickup>().spawnId = GetSpawnId();
		// An empty array leaves the pickup's own triggerOnPickup untouched.
		if (setTriggerActions.Length != 0)
		{
			spawnedItem.GetComponent<Pickup>().triggerOnPickup = setTriggerActions;
		}

		return (spawnedItem);
	}

	private IEnumerator DelayedTargetSet(AiController cont)
	{
		yield return null;
		cont.awareness.SetTarget(activator);
		yield break;
	}

	public override void PostStart()
	{
		if (spawnOnStart)
			Spawn();
	}

	string GetItemAssetName()
	{
		return spawnType.ToString();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawCube(transform.position, new Vector3(0.5f, 0.02f, 0.5f));
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 2, 0));
		Gizmos.DrawIcon(transform.position + new Vector3(0, 2, 0), "T_Gizmos_Item_" + GetItemAssetName() + ".png",true);
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward * 1f);
		Gizmos.DrawCube(transform.position + transform.forward * 1, new Vector3(0.2f, 0.02f, 0.2f));


		if (!spawnOnStart)
		{
			Gizmos.DrawIcon(transform.position + new Vector3(0, 1, 0), "T_Gizmos_Utility_NoStartSpawned.png",true);
		}
	}
}
