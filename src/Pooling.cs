/*
 * Keeps preallocated, inactive copies of prefabs and hands them out in round-robin order instead
 * of instantiating them at runtime. Each component is one of three kinds (fx, projectile, gore).
 * Awake registers the first object of each kind in a static field and builds its pools, and it
 * destroys any later duplicate. The typed Spawn methods find the entry matching the requested enum
 * value and pass it to SpawnGeneral, which reuses the slot at that entry's index and then advances
 * it. The flush methods deactivate the flagged entries and reset their index.
 */
using UnityEngine;

public class Pooling : MonoBehaviour
{
    public enum PoolType
    {
        NotAssigned,
        Fx,
        Projectile,
        Gore
    }

    /// <summary>
    /// Chooses which static slot Awake fills and which Spawn method accepts calls; NotAssigned
    /// matches no case in Awake, so such an object neither registers nor builds its pools.
    /// </summary>
    public PoolType poolType;

    /// <summary>
    /// Stay null until the matching pool object runs Awake, so callers reaching them earlier get
    /// null.
    /// </summary>
    public static Pooling fx;
    public static Pooling projectile;
    public static Pooling gore;

    public enum Fx
    {
        Unassigned,
        FxPotSmash,
        FxHit_Concrete,
        FxHit_Subway,
        FxHit_Wood,
        FxHit_Brick,
        FxDroneExplosion,
        FxExplosiveBarrelExplosion,
        FxWallHitLessSparks,
        FxTeleportInstant,
        FxGrizzlerShotHit,
        HitSpark,
        FxSsgGrenadeExplosion,
        FxLauncherRocketExplode,
        HitShield,
        FxShieldExplode,
        FxDaddyGrenadeExplosion,
        HitWall,
        FxDroneEmp,
        FxBigBoyMissileHit,
        FxBigBoyDetonate,
        DecalBurn,
        FxTeleport
    }

    public enum Gore
    {
        Unassigned,
        Gib1,
        Gib2,
        Gib3,
        Gib4,
        Gib5,
        Gib6,
        Gib7,
        Gib8,
        Gib9,
        DecalBlood_SprayFloor,
        DecalBlood_SprayWall,
        DecalBlood_SprayCeiling,
        FxDeathGoreExplode,
        FxDeathGoreFinisher,
        DecalBlood,
        DeathGoreGiant,
        HitMetalBlood,
        FxNecroExplode,
        DecalBloodSmall,
        HitGore
    }

    public enum Projectile
    {
        Unassigned,
        ProjectileDroneShot,
        ProjectileGrizzlerShotgunShot,
        ProjectileSplicedFireball,
        ProjectileSsgGrenade,
        ProjectileThugShotgunner,
        ProjectileDaddyGrenade,
        ProjectileStreetCleanerChaingun,
        ProjectileGangsterShot,
        ProjectileGangsterShotgunShot,
        ProjectileGangsterMechRocket,
        ProjectileThugBlastHit,
        ProjectileFlamer,
        ProjectileFlamerHit,
        ProjectileLauncherIncind,
        ProjectileGrizzlerShot,
        ProjectileJackedBruteMiniMissile,
        ProjectileRipperBlast,
        ProjectileLauncherRocket,
        WeaponWasterChargedShot1,
        WeaponWasterChargedShot2,
        WeaponWasterChargedShot3,
    }

    [System.Serializable]
    public class PoolClass
    {
        /// <summary>
        /// Only the field for the owning pool's kind is compared by its Spawn method; the other two
        /// are ignored.
        /// </summary>
        public Fx typeFx;
        public Projectile typeProjectile;
        public Gore typeGore;

        public Transform prefab;
        public int maxAmount;
        /// <summary>
        /// Init fills this with maxAmount instances; current is the next slot to hand out, kept in
        /// the range 0 to Length-1 by SpawnGeneral.
        /// </summary>
        public Transform[] spawned;
        public int current;
        public bool settingTiedToMaxDecal;
        public bool settingTiedToMaxParticles;
    }

    public PoolClass[] pools;

    private void Awake()
    {
        // Init runs only for the object that claims the slot, so a duplicate is destroyed without
        // allocating any instances.
        switch (poolType)
        {
            case PoolType.Fx:
                if (fx == null)
                {
                    fx = this;
                    Init();
                }
                else
                {
                    Destroy(gameObject);
                }
                break;
            case PoolType.Projectile:
                if (projectile == null)
                {
                    projectile = this;
                    Init();
                }
                else
                {
                    Destroy(gameObject);
                }
                break;
            case PoolType.Gore:
                if (gore == null)
                {
                    gore = this;
                    Init();
                }
                else
                {
                    Destroy(gameObject);
                }
                break;
        }
    }

    public Transform SpawnGore(Gore goreType, Vector3 position, Quaternion rotation)
    {
        if (poolType != PoolType.Gore)
        {
            Debug.LogError("Errr...... wrong pool buddy...");
            return null;
        }

        // The first entry whose typeGore matches wins; when none matches, the method returns null
        // without logging, unlike the wrong-pool case.
        foreach (PoolClass c in pools)
        {
            if (c.typeGore == goreType)
            {
                return SpawnGeneral(c, position, rotation);
            }
        }
        return null;
    }

    public Transform SpawnProjectile(Projectile projectileType, Vector3 position, Quaternion rotation)
    {
        if (poolType != PoolType.Projectile)
        {
            Debug.LogError("Errr...... wrong pool buddy...");
            return null;
        }

        foreach (PoolClass c in pools)
        {
            if (c.typeProjectile == projectileType)
            {
                return SpawnGeneral(c, position, rotation);
            }
        }
        return null;
    }

    public Transform SpawnFx(Fx fxType, Vector3 position, Quaternion rotation)
    {
        if (poolType != PoolType.Fx)
        {
            Debug.LogError("Errr...... wrong pool buddy...");
            return null;
        }

        foreach (PoolClass c in pools)
        {
            if (c.typeFx == fxType)
            {
                return SpawnGeneral(c, position, rotation);
            }
        }
        return null;
    }

    public Transform SpawnGeneral(PoolClass c, Vector3 position, Quaternion rotation)
    {
        // Covers entries that hold no instances, for example those left unfilled by Init because
        // their prefab was null; the caller gets null.
        if (c.maxAmount == 0 || c.spawned == null || c.spawned.Length == 0)
        {
            Debug.LogError("Pool has ZERO spawned instances!");
            return null;
        }

        // Captured before current advances, so the method returns the instance it just placed.
        Transform t = c.spawned[c.current].transform;

        //See if it's active. If it is, turn it off first to do a full reset.
        if (c.spawned[c.current].gameObject.activeSelf)
        {
            // Reusing the slot even while it is still active recycles the oldest object once all
            // are in use, and toggling it off and on makes Unity rerun its OnDisable and OnEnable
            // so its components restart.
            c.spawned[c.current].gameObject.SetActive(false);
        }

        //Set the position and rotation for the object
        c.spawned[c.current].position = position;
        c.spawned[c.current].rotation = rotation;

        //Make sure it's turned on
        c.spawned[c.current].gameObject.SetActive(true);

        //Advance the counter
        c.current += 1;

        // Wraps the index around the array: with Length 4, current goes from 3 to 4, which is
        // greater than 3, so it resets to 0.
        if (c.current > c.spawned.Length - 1)
        {
            c.current = 0;
        }

        return t;
    }

    /// <summary>
    /// This will hide all the current decals, and reset the index
    /// </summary>
    public void FlushDecals()
    {
        // Only entries flagged settingTiedToMaxDecal are cleared; after a flush, their next spawn
        // starts again at slot 0.
        foreach (PoolClass c in pools)
        {
            if (c.settingTiedToMaxDecal)
            {
                c.current = 0;

                foreach (Transform t in c.spawned)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Same as FlushDecals, but selects entries by settingTiedToMaxParticles.
    /// </summary>
    public void FlushParticles()
    {
        foreach (PoolClass c in pools)
        {
            if (c.settingTiedToMaxParticles)
            {
                c.current = 0;

                foreach (Transform t in c.spawned)
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }

    private void Init()
    {
        Debug.Log("Spawning pools...");

        foreach (PoolClass c in pools)
        {
            if (c.prefab == null)
            {
                continue;
            }

            // Replaces whatever the array held before with maxAmount new instances.
            c.spawned = new Transform[c.maxAmount];
            for (int i = 0; i < c.maxAmount; i += 1)
            {
                Transform t = Instantiate(c.prefab, Vector3.zero, Quaternion.identity);
                c.spawned[i] = t;
                // Parenting under the pool keeps the instances together in the hierarchy; they
                // start inactive at the origin until SpawnGeneral places and enables them.
                t.parent = transform;
                t.gameObject.SetActive(false);
            }
        }
        Debug.Log("Spawning pools... [COMPLETE]... type of: " + poolType.ToString());
    }
}
