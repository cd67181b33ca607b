/*
 * Reuses spawned prefab copies per PoolObject type instead of instantiating each time. Spawn finds
 * the pool whose type matches and drops destroyed entries. It then reactivates the first inactive
 * copy at the requested pose, and instantiates a new child of this manager only when every copy is
 * active. A copy goes back into the pool by being deactivated; Purge and PurgeSpecific deactivate
 * copies in bulk. While another instance is held in main, a newly awakened manager destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public static PoolManager main;

    /// <summary>
    /// Values count up from NONE = 0 in declaration order, and Unity serializes enum fields such as
    /// Pool.type as numbers. Inserting a name therefore shifts every later value that scenes have
    /// stored.
    /// </summary>
    public enum PoolObject
    {
        NONE = 0,
        AbilityLeaperElectricRing,
        AugmentThumperExplosion,
        DecalBlood,
        DecalBloodSmall,
        DecalBlood_SprayCeiling,
        DecalBlood_SprayFloor,
        DecalBlood_SprayWall,
        DecalBurn,
        FxBigBoyDetonate,
        FxBigBoyMissileHit,
        FxDeathGoreExplode,
        FxDeathGoreFinisher,
        FxDroneExplosion,
        FxExplosiveBarrelExplosion,
        FxFlusterCuckProjectileGrenades,
        FxHit_Concrete,
        FxHit_Subway,
        FxHit_Wood,
        FxLauncherRocketExplode,
        FxMicroMissileExplosion,
        FxMicroMissileExplosionUpgraded,
        FxNeonExplosion,
        FxShieldExplode,
        FxSsgGrenadeExplosion,
        FxSynMechShieldSlam,
        FxTeleport,
        FxTeleportInstant,
        Gib1,
        Gib2,
        Gib3,
        Gib4,
        Gib5,
        Gib6,
        Gib7,
        Gib8,
        Gib9,
        GibIntestines,
        HitGore,
        HitShield,
        HitWall,
        ProjectileDaddyGrenade,
        ProjectileDroneShot,
        ProjectileDroneShotPlayer,
        ProjectileFlamer,
        ProjectileGangsterShot,
        ProjectileJackedBruteMiniMissile,
        ProjectileLauncherRocket,
        ProjectileNailerBasic,
        ProjectileNailerBlade,
        ProjectileNinjaStar,
        ProjectileRaptor,
        ProjectileRaptorTracker,
        ProjectileShadowSniperShot,
        ProjectileSonicRepeater,
        ProjectileSsgGrenade,
        ProjectileSynMechRocketBarrage,
        ProjectileSynMechRocketBarrageFxSpawn,
        WeaponWasterChargedShot1,
        WeaponWasterChargedShot2,
        WeaponWasterChargedShot3,
        ZhenCoin
    }

    [System.Serializable]
    public class Pool
    {
        public PoolObject type;
        public Transform prefab;
        /// <summary>
        /// Every copy ever made for this pool, active or not. It grows by one each time Spawn finds
        /// no inactive copy.
        /// </summary>
        [HideInInspector]
        public List<Transform> spawned = new List<Transform>();
    }

    /// <summary>
    /// GetPool searches this linearly. A type listed twice uses its first entry, and an unlisted
    /// type makes Spawn log an error and return null.
    /// </summary>
    public Pool[] pools = new Pool[0];

    void Awake()
    {
        if (main != null)
        {
            Destroy(gameObject);
            return;
        }
        main = this;
    }

    Pool GetPool(PoolObject obj)
    {
        foreach (Pool p in pools)
        {
            if (p.type == obj)
                return p;
        }
        return null;
    }

    public Transform Spawn(PoolObject obj, Vector3 position)
    {
        return Spawn(obj, position, Quaternion.identity);
    }

    public Transform Spawn(PoolObject obj, Vector3 position, Quaternion rotation)
    {
        Pool p = GetPool(obj);
        // Callers receive null here and must handle it.
        if (p == null || p.prefab == null)
        {
            Debug.LogError("PoolManager: no prefab set for " + obj.ToString());
            return null;
        }

        // Copies destroyed by their own scripts drop out of the pool
        p.spawned.RemoveAll(s => s == null);

        // The first inactive copy wins. activeSelf checks the object's own flag, not its parents'.
        foreach (Transform t in p.spawned)
        {
            if (!t.gameObject.activeSelf)
            {
                t.position = position;
                t.rotation = rotation;
                t.gameObject.SetActive(true);
                return t;
            }
        }

        // Grows the pool only when no inactive copy exists. Assigning parent keeps the world
        // position and rotation just given.
        Transform newT = Instantiate(p.prefab, position, rotation);
        newT.parent = transform;
        p.spawned.Add(newT);
        return newT;
    }

    public void Purge()
    {
        foreach (Pool p in pools)
        {
            PurgePool(p);
        }
    }

    public void PurgeSpecific(PoolObject obj)
    {
        Pool p = GetPool(obj);
        if (p != null)
            PurgePool(p);
    }

    void PurgePool(Pool p)
    {
        // Copies are only deactivated, so the next Spawn reuses them. Null entries are skipped
        // here but removed only by Spawn.
        foreach (Transform t in p.spawned)
        {
            if (t != null)
                t.gameObject.SetActive(false);
        }
    }
}
