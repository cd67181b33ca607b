/*
 * Holds inspector-editable tuning for an AI unit as nested serializable sections: awareness,
 * ranged and melee combat, and vitals with gore, fire, item-drop, death-animation and
 * damage-multiplier subsections. It has no behaviour of its own, and every section is created
 * inline so none is null before deserialization fills it.
 */
using System;
using UnityEngine;

public class AiValues : MonoBehaviour
{
    public Awareness awareness = new Awareness();
    public Combat combat = new Combat();
    public Vitals vitals = new Vitals();

    /// <summary>
    /// Defaults: wakeOnPlayerFire on, all other flags off, both distances 0.
    /// </summary>
    [Serializable]
    public class Awareness
    {
        public int distance;
        public int distanceSightOverride;
        public bool canSeeAllAround;
        public bool startWokenUp;
        public bool wakeOnPlayerFire = true;
    }

    /// <summary>
    /// Defaults: attackChance 1, one shot per attack fired from all points, no spread and no
    /// cooldown; the arrays have no default contents.
    /// </summary>
    [Serializable]
    public class CombatAttack
    {
        public string[] attackTriggers;
        public AiController.AiSoundGroupType[] overrideSoundGroupAttack;
        public float attackCooldown;
        public PoolManager.PoolObject projectilePrefab;
        public PoolManager.PoolObject[] projectilePrefabTriggerOverride;
        public Transform[] projectileFirePoints;
        public ParticleSystem[] fireFx;
        public Light[] fireLights;
        public bool playFireFxOnState;
        public float spread;
        public float attackChance = 1;
        public float[] attackTriggerChance;
        public int fireCount = 1;
        public bool fireOnAllPoints = true;
    }

    /// <summary>
    /// Defaults: melee range 2.3, damage 4, chance 1, meleeRangeTriggerRange 8, no screen shake and
    /// the range override off.
    /// </summary>
    [Serializable]
    public class CombatMelee
    {
        public string[] meleeTriggers;
        public AiController.AiSoundGroupType[] overrideSoundGroupMelee;
        public ParticleSystem fxMelee;
        public bool meleeRangeTriggerOverride;
        public float shakeAmountOnMelee;
        public float meleeChance = 1;
        public float meleeRange = 2.3f;
        public int meleeDamage = 4;
        public float meleeRangeTriggerRange = 8;
    }

    /// <summary>
    /// Nests the ranged and melee sections; trackLookSpeed defaults to 8 and target tracking is
    /// off.
    /// </summary>
    [Serializable]
    public class Combat
    {
        public bool trackTargetOnUse;
        public CombatAttack attack = new CombatAttack();
        public CombatMelee melee = new CombatMelee();
        public float trackLookSpeed = 8;
    }

    /// <summary>
    /// Three matching groups for torso, head and legs, each with a mesh, a material and objects to
    /// activate; doSwitchMeshes defaults to true.
    /// </summary>
    [Serializable]
    public class VitalsGoreMeshSwitch
    {
        public bool doSwitchMeshes = true;
        public Mesh goreMeshTorso;
        public Material goreMaterialTorso;
		public GameObject[] goreActivateTorso;

		public Mesh goreMeshHead;
        public Material goreMaterialHead;
        public GameObject[] goreActivateHead;

        public Mesh goreMeshLegs;
        public Material goreMaterialLegs;
		public GameObject[] goreActivateLegs;
	}

    /// <summary>
    /// Defaults: gore spawners, death gore, finisher effects and chainsaw damage to dead bodies all
    /// on, instantGib off, gibThreshold -30, postDeathGibIndex 0.
    /// </summary>
    [Serializable]
    public class VitalsGore
    {
        public bool useGoreSpawners = true;
        public GibManager gibManager;
        public bool instantGib;
        public AudioSource sourceHeadshotSound;
        public bool deadBodyTakesChainsawDamage = true;
        public int postDeathGibIndex;
        public PoolManager.PoolObject spawnOnGib;
        public Transform spawnOnGibTransformOverride;
        public bool canGoreOnDeath = true;
        public int gibThreshold = -30;
        public bool fxFinisherOnGib = true;
        public WeaponFootSawEffects.GoreStuckType footSawGibType;
    }

    /// <summary>
    /// Defaults: spawnZhen 8, zhenReduceWaitOnKill 1, zhenIgnoreGameRules off, no drop transform.
    /// </summary>
    [Serializable]
    public class VitalsItemDrop
    {
        public Transform dropItemOnDeath;
        public bool zhenIgnoreGameRules;
        public int zhenReduceWaitOnKill = 1;
        public int spawnZhen = 8;
    }

    /// <summary>
    /// No fire effect and no instant death on fire by default.
    /// </summary>
    [Serializable]
    public class VitalsFire
    {
        public GameObject fireFx;
        public bool instantDeathOnFire;
    }

    /// <summary>
    /// Neutral by default: chainsaw pain multiplier 1 and headshots allowed.
    /// </summary>
    [Serializable]
    public class VitalsDamageMultipliers
    {
        public float chainsawPainMultiplier = 1;
        public bool allowHeadshots = true;
    }

    /// <summary>
    /// Animation-name lists by body part; onlyUseTorso defaults to off.
    /// </summary>
    [Serializable]
    public class VitalsDeathAnimations
    {
        public bool onlyUseTorso;
        public string[] deathAnimationHead;
        public string[] deathAnimationTorso;
        public string[] deathAnimationLegs;
    }

    /// <summary>
    /// Top-level vitals: 40 health, 0.5 pain chance, HitGore as the default hit effect, plus
    /// objects to toggle and actions to trigger on death.
    /// </summary>
    [Serializable]
    public class Vitals
    {
        public int health = 40;
        public float painChance = 0.5f;
        public string[] painTriggers;
        public PoolManager.PoolObject fxHit = PoolManager.PoolObject.HitGore;
        public GameObject[] setActiveOnDeath;
        public GameObject[] setInactiveOnDeath;
        public TriggerAction[] triggerOnDeath;
        public VitalsGoreMeshSwitch goreMeshSwitch = new VitalsGoreMeshSwitch();
        public VitalsFire fire = new VitalsFire();
        public VitalsGore gore = new VitalsGore();
        public VitalsItemDrop itemDrop = new VitalsItemDrop();
        public VitalsDeathAnimations deathAnimations = new VitalsDeathAnimations();
        public VitalsDamageMultipliers damageMultipliers = new VitalsDamageMultipliers();
    }
}
