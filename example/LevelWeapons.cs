// The test level's weapons and HUD, as inspector data: the player's held weapons (HudWeapon subclasses as children
// of the weapon manager, each with the WeaponEventReciever that its animation clips' events call, and a draw clip
// whose event readies it), the pool prefabs they spawn (projectiles and hit effects on the level's PoolManager), the
// HUD's parts on the UiController, the weapon wheel, and a shooting range away from the other parts' objects: a
// target enemy (the enemies' own prefab, asleep: it faces away), a destructable crate, a ladder, a red key, an
// objective for the compass and four weapons' pickups. The held weapons start hidden but the magnums, as the game's
// weapon manager expects.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
    // The shooting range, away from the other parts' objects: the player stands at WeaponRange facing WeaponRangeYaw
    // (away from the level's start, which the target enemy must not see); offsets are as the player faces there:
    // the target enemy stands ahead, the crate to the right, the ladder behind, the red key to the left, the
    // objective the compass points to far ahead on the left, and behind on the left a row of weapon pickups.
    public static readonly Vector3 WeaponRange = new Vector3(-40, 0, -40);
    public const float WeaponRangeYaw = 180;
    public static readonly Vector3 WeaponTargetOffset = new Vector3(0, 0, 10);
    public static readonly Vector3 WeaponCrateOffset = new Vector3(6, 0, 0);
    public static readonly Vector3 WeaponLadderOffset = new Vector3(0, 0, -4);
    public static readonly Vector3 WeaponKeyOffset = new Vector3(-4, 0, 0);
    public static readonly Vector3 WeaponObjectiveOffset = new Vector3(-30, 0, 30);
    public static readonly Vector3 WeaponPickupsOffset = new Vector3(-6, 0, -15);   // the nailer's; 3 m apart toward the range

    static Vector3 RangePoint(Vector3 offset)
    {
        return WeaponRange + Quaternion.Euler(0, WeaponRangeYaw, 0) * offset;
    }

    static partial void AddWeapons(GameObject player)
    {
        PlayerController pc = player.GetComponent<PlayerController>();
        AddWeaponPools();
        BuildWeaponManager(pc);
        BuildHud();

        Transform target = Object.Instantiate(EnemyPrefab("RangeTarget", false, false), RangePoint(WeaponTargetOffset), Quaternion.Euler(0, WeaponRangeYaw, 0));
        target.name = "RangeTarget";

        GameObject crate = new GameObject("RangeCrate");
        crate.tag = "Destructable";
        crate.transform.position = RangePoint(WeaponCrateOffset) + new Vector3(0, 1, 0);
        crate.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        crate.AddComponent<AudioSource>();
        Destructable d = crate.AddComponent<Destructable>();
        d.currentHealth = 30;
        d.canSpawnDecals = true;
        d.setActiveOnSmash = new GameObject[0];
        d.setInactiveOnSmash = new GameObject[0];

        // Behind the player, a ladder (the weapons are put away on it, and the last one comes back off it).
        GameObject ladder = new GameObject("RangeLadder");
        ladder.transform.position = RangePoint(WeaponLadderOffset) + new Vector3(0, 2, 0);
        BoxCollider rungs = ladder.AddComponent<BoxCollider>();
        rungs.isTrigger = true;
        rungs.size = new Vector3(1, 4, 1);
        ladder.AddComponent<Climbable>().ladderClimbSounds = new[] { Clip("ladder") };

        // To the player's left, the red key: the HUD shows it, with its pickup banner.
        GameObject key = new GameObject("RangeKeyRed");
        key.transform.position = RangePoint(WeaponKeyOffset) + new Vector3(0, 1, 0);
        SphereCollider reach = key.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 0.5f;
        key.AddComponent<AudioSource>();
        PickupKey pickup = key.AddComponent<PickupKey>();
        pickup.keyType = Inventory.KeyType.Red;
        pickup.pickupType = Pickup.Type.KeyRed;
        pickup.pickupMessage = "red key";
        pickup.specialPickupText = "red keycard";
        pickup.specialPickupSprite = Sprite("key_red");
        pickup.specialPickupSound = pickup.pickupSound = Clip("key");
        pickup.triggerOnPickup = new TriggerAction[0];

        // Far ahead on the left, the objective the compass points to.
        GameObject objective = new GameObject("RangeObjective");
        objective.transform.position = RangePoint(WeaponObjectiveOffset);
        objective.AddComponent<BoxCollider>().isTrigger = true;
        ObjectiveMarker marker = objective.AddComponent<ObjectiveMarker>();
        marker.objectiveText = "reach the exit";
        marker.disableOnTrigger = true;
        marker.renderer = objective.AddComponent<MeshRenderer>();

        // Behind on the left, the pickups of the weapons that the console's giveall leaves out, each with some ammo.
        string[] names = { "Nailer", "Telefragger", "Decimator", "Ion" };
        Inventory.WeaponType[] types = { Inventory.WeaponType.Nailgun, Inventory.WeaponType.Telefragger, Inventory.WeaponType.Decimator, Inventory.WeaponType.Ion };
        int[] ammo = { 50, 20, 40, 3 };
        for (int i = 0; i < names.Length; i++)
        {
            PickupWeapon weapon = PickupBox<PickupWeapon>(names[i] + "Pickup", RangePoint(WeaponPickupsOffset + new Vector3(0, 0, 3 * i)) + new Vector3(0, 1, 0));
            weapon.unlockWeapon = types[i];
            weapon.giveAmmo = ammo[i];
        }
    }

    // ---------------------------------------------------------------- the held weapons

    static void BuildWeaponManager(PlayerController pc)
    {
        HudWeaponManager wm = pc.weaponManager;
        pc.layerMaskTracers = 1 | 1 << EnemyLayer;   // hitscan shots hit the level's geometry and the enemies
        pc.playerLookComponent.screenGoreFxDrips ??= Fx(pc.cameraTransform.gameObject, "ScreenGoreDrips");   // a close kill's gore on screen
        wm.tracersBullets = new HudWeaponManager.TracerBullet[0];
        wm.cooldownCompleteSound_Waster = Clip("cooldown_waster");
        wm.cooldownCompleteSound_Magnums = Clip("cooldown_magnums");
        wm.cooldownCompleteSound_Boomer = Clip("cooldown_boomer");
        wm.cooldownNotCompleteErrorSound = Clip("cooldown_error");

        // Magnums (the level's): pistols (hitscan) whose held alt-fire turns them into a smart gun that locks on
        // and fires on release.
        HudWeaponBlaster magnums = wm.magnums.GetComponent<HudWeaponBlaster>();
        magnums.useAmmo = Inventory.AmmoType.Bullets;   // as their smart-gun check, the weapon wheel and a new game's 150 bullets have it
        Fill(magnums, "Magnums");
        Tracer(magnums, 10, 1, 0.005f);
        magnums.pistolFormTracerDamage = 12;
        magnums.smartBulletMaterial ??= new Material(Shader.Find("Unlit/Color"));
        magnums.uziMuzzleFlashes ??= new[] { Fx(magnums.gameObject, "UziFlashL"), Fx(magnums.gameObject, "UziFlashR") };
        magnums.uziFireSounds ??= new[] { Clip("uzi_fire") };
        magnums.chargeSound ??= magnums.chargeSoundHold = magnums.soundOutOfAmmo = magnums.soundChargeEndPremature = Clip("magnum_charge");
        magnums.soundTrackerTargetDestroyed ??= magnums.soundTrackerRemoveTargets = magnums.soundBlow = magnums.soundFireUltra = Clip("magnum_alt");
        if (magnums.trackerLineRenderer == null || magnums.trackerLineRenderer.Length < 5)
            magnums.trackerLineRenderer = new LineRenderer[5];
        if (magnums.uiTargetDisplays == null || magnums.uiTargetDisplays.Length < 5)
        {
            magnums.uiTargetDisplays = new MagnumTarget[5];
            for (int i = 0; i < 5; i++)
                magnums.uiTargetDisplays[i] = Part<MagnumTarget>(magnums.gameObject, "Target" + i);
        }
        magnums.fireFx ??= Fx(magnums.gameObject, "FireFx");
        magnums.fxChargeShotMax ??= Fx(magnums.gameObject, "ChargeMax");
        magnums.fxSmokeEndBlow ??= Fx(magnums.gameObject, "SmokeEnd");
        magnums.offsetCurve ??= new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        magnums.chargeShotBarrelBurn ??= new Light[0];

        HudWeaponUzis uzis = Weapon<HudWeaponUzis>(wm, "Uzis", Inventory.WeaponType.Uzis, Inventory.AmmoType.HeavyBullets, 0.08f);
        Tracer(uzis, 6, 1, 0.005f);
        uzis.fxMuzzleLights = new[] { Part<Light>(uzis.gameObject, "LightL"), Part<Light>(uzis.gameObject, "LightR") };
        uzis.soundsSingleFire = uzis.soundTailShot = new[] { Clip("uzi_single") };
        uzis.soundFirstShot = uzis.soundGotoSingle = uzis.soundGotoDouble = Clip("uzi_mode");
        uzis.uziRotatorJoints = new Transform[0];
        uzis.uziSpoolAudio = Part<AudioSource>(uzis.gameObject, "Spool");
        wm.uzis = uzis.gameObject;

        // Waster: a shotgun (hitscan pellets) whose held alt-fire loads up to three shells for one charged shot.
        HudWeaponWaster waster = Weapon<HudWeaponWaster>(wm, "Waster", Inventory.WeaponType.Waster, Inventory.AmmoType.Shells, 0.8f);
        Tracer(waster, 5, 6, 0.01f);
        waster.chargedFireSound1 = waster.chargedFireSound2 = waster.chargedFireSound3 = Clip("waster_charged");
        waster.soundMultiload1 = waster.soundMultiload2 = waster.soundMultiload3 = Clip("waster_load");
        waster.wasterChargedSource = Part<AudioSource>(waster.gameObject, "Charged");
        waster.fullyChargedLight = Part<Light>(waster.gameObject, "ChargedLight").gameObject;
        waster.fullyChargedLight.SetActive(false);
        waster.fullyChargedFx = Fx(waster.gameObject, "ChargedFx");
        waster.loadShellFx = Fx(waster.gameObject, "LoadShellFx");
        waster.fxSteamCooldown = new[] { Fx(waster.gameObject, "Steam0"), Fx(waster.gameObject, "Steam1") };
        wm.waster = waster.gameObject;

        HudWeaponSsg boomer = Weapon<HudWeaponSsg>(wm, "Boomer", Inventory.WeaponType.Boomer, Inventory.AmmoType.Shells, 0.9f);
        Tracer(boomer, 8, 8, 0.01f);
        boomer.grenadeSight = Part<Transform>(boomer.gameObject, "GrenadeSight").gameObject;
        boomer.grenadeSight.SetActive(false);
        boomer.loadGrenadeSound = boomer.soundGotoLauncher = boomer.soundGotoBase = Clip("boomer_mode");
        boomer.fireGrenadeSound = boomer.reloadSounds = new[] { Clip("boomer_grenade") };
        wm.boomer = boomer.gameObject;

        HudWeaponReaper reaper = Weapon<HudWeaponReaper>(wm, "Reaper", Inventory.WeaponType.Reaper, Inventory.AmmoType.HeavyBullets, 0.1f);
        Tracer(reaper, 6, 1, 0.005f);
        reaper.ammoDisplay = Part<TextMesh>(reaper.gameObject, "AmmoDisplay");
        reaper.soundEject = Part<AudioSource>(reaper.gameObject, "Eject");
        reaper.soundBarrel = Part<AudioSource>(reaper.gameObject, "Barrel");
        reaper.alarmSoundSource = Part<AudioSource>(reaper.gameObject, "Alarm");
        reaper.podSpoolSource = Part<AudioSource>(reaper.gameObject, "PodSpool");
        reaper.flamethrowerSource = Part<AudioSource>(reaper.gameObject, "Flamer");
        reaper.spoolCooldown = Fx(reaper.gameObject, "SpoolCooldown");
        reaper.flameFx = Fx(reaper.gameObject, "FlameFx");
        reaper.flameFxMesh = Part<Transform>(reaper.gameObject, "FlameMesh").gameObject;
        reaper.microMissileFireSound = new[] { Clip("reaper_pod") };
        reaper.barrels = new Transform[0];
        reaper.bulletFeeds = new MeshRenderer[0];
        reaper.skinnedBulletFeeds = new SkinnedMeshRenderer[0];
        reaper.soundBarrelRelease = reaper.soundFlameStart = reaper.soundFlameEnd = reaper.transformFlameOnSound = reaper.transformFlameOffSound = Clip("reaper_mode");
        reaper.soundBarrelSpinStart = reaper.soundBarrelSpinLoop = reaper.soundBarrelSpinEnd = reaper.soundMinigunEnd = Clip("reaper_spin");
        reaper.fireSoundPhase2 = reaper.fireSoundPhase3 = reaper.fireSoundUpgrade = reaper.firstFireSound = Clip("reaper_fire");
        wm.reaper = reaper.gameObject;

        // Launcher: rockets (projectiles) from the pool; a short alt-fire tap detonates the last one.
        HudWeaponLauncher launcher = Weapon<HudWeaponLauncher>(wm, "Launcher", Inventory.WeaponType.Launcher, Inventory.AmmoType.Rockets, 0.8f);
        launcher.fxMuzzleFlash = Fx(launcher.gameObject, "Muzzle");
        launcher.fxMuzzleFlash.transform.localPosition = new Vector3(0, -0.2f, 0.9f);   // the barrel's end, clear of the player's body
        launcher.trackDisplay = Part<TextMesh>(launcher.gameObject, "TrackDisplay");
        launcher.audioScanTargetSource = Part<AudioSource>(launcher.gameObject, "Scan");
        launcher.soundFireMulti = launcher.soundTargetAquired = launcher.soundTargetMaxReached = launcher.audioScanTargetError = Clip("launcher_alt");
        launcher.laserRenderers = new LineRenderer[0];
        wm.launcher = launcher.gameObject;

        // Nailer: nails (projectiles); alt-fire switches to the blade form.
        HudWeaponNailer nailer = Weapon<HudWeaponNailer>(wm, "Nailer", Inventory.WeaponType.Nailgun, Inventory.AmmoType.Nails, 0.1f);
        nailer.fxMuzzleFlash = new[] { Fx(nailer.gameObject, "MuzzleL"), Fx(nailer.gameObject, "MuzzleR") };
        nailer.soundTransformBlade = nailer.soundTransformBasic = nailer.soundFireBlade = Clip("nailer_blade");
        wm.nailer = nailer.gameObject;

        HudWeaponTelefragger telefragger = Weapon<HudWeaponTelefragger>(wm, "Telefragger", Inventory.WeaponType.Telefragger, Inventory.AmmoType.Plasma, 0.6f);
        Tracer(telefragger, 20, 1, 0f);
        telefragger.renderers = new SkinnedMeshRenderer[0];
        telefragger.audioSourceCharge = Part<AudioSource>(telefragger.gameObject, "Charge");
        telefragger.soundTelefragStart = telefragger.soundTelefragEnd = telefragger.soundTelefragFail = Clip("telefrag");
        telefragger.soundTelefragChargeUp = telefragger.soundTelefragChargeUpHold = Clip("telefrag_charge");
        wm.telefragger = telefragger.gameObject;

        // Decimator: three-round bursts of projectiles; held alt-fire shoots trackers.
        HudWeaponRaptor decimator = Weapon<HudWeaponRaptor>(wm, "Decimator", Inventory.WeaponType.Decimator, Inventory.AmmoType.Plasma, 0.5f);
        decimator.fxMuzzleLight = Part<Light>(decimator.gameObject, "MuzzleLight");
        decimator.fxTracer = Part<LineRenderer>(decimator.gameObject, "Tracer");
        decimator.fxMuzzleFlash = Fx(decimator.gameObject, "Muzzle");
        decimator.altFireSounds = new[] { Clip("decimator_tracker") };
        decimator.altFireEnd = decimator.altFireOpen = decimator.altFireClose = decimator.fireSoundTail = Clip("decimator_mode");
        decimator.modeDisplayBore = Part<Transform>(decimator.gameObject, "ModeBore").gameObject;
        decimator.modeDisplayBullet = Part<Transform>(decimator.gameObject, "ModeBullet").gameObject;
        wm.decimator = decimator.gameObject;

        HudWeaponSonicRepeater ion = Weapon<HudWeaponSonicRepeater>(wm, "Ion", Inventory.WeaponType.Ion, Inventory.AmmoType.Tickets, 0.1f);
        ion.muzzleFlashes = new[] { Fx(ion.gameObject, "MuzzleL"), Fx(ion.gameObject, "MuzzleR") };
        wm.ion = ion.gameObject;

        HudWeaponHandMissile missiles = Weapon<HudWeaponHandMissile>(wm, "MicroMissiles", Inventory.WeaponType.MicroMissileLauncher, Inventory.AmmoType.NotSet, 0.1f);
        missiles.rocketSpawnPoints = new[] { Part<Transform>(missiles.gameObject, "RocketPoint") };
        missiles.rocketVisualDisplays = new Transform[0];
        missiles.uiTargetDisplays = new MagnumTarget[missiles.altTargeting.Length];
        for (int i = 0; i < missiles.uiTargetDisplays.Length; i++)
        {
            missiles.uiTargetDisplays[i] = Part<MagnumTarget>(missiles.gameObject, "Target" + i);
            missiles.uiTargetDisplays[i].gameObject.SetActive(false);
        }
        missiles.projectilePrefab = Engine.MakePrefab(new GameObject("MicroMissile")).transform;
        // After the draw clip, the hand's lowering clip, once its IsActive goes off: its end selects the last weapon again.
        missiles.anim.runtimeAnimatorController.states = Append(missiles.anim.runtimeAnimatorController.states, new RuntimeAnimatorController.State {
            name = "Lower", trigger = "IsActive=false", length = 0.8f, events = new[] { At(0.8f, "SelectLastWeapon") } });
        missiles.trackerStartPos = missiles.rocketSpawnPoints[0];
        missiles.trackerLineMaterial = new Material(Shader.Find("Unlit/Color"));
        missiles.soundComplete = missiles.targetingSound = Clip("micromissiles");
        missiles.offsetCurve = magnums.offsetCurve;
        wm.microMissileLauncher = missiles.gameObject;

        wm.grappleHook = Weapon<HudWeapon>(wm, "GrappleHook", Inventory.WeaponType.GrappleHook, Inventory.AmmoType.NotSet, 0.1f).gameObject;

        HudWeaponDrone drone = Weapon<HudWeaponDrone>(wm, "Drone", Inventory.WeaponType.None, Inventory.AmmoType.NotSet, 0.1f);
        Tracer(drone, 5, 1, 0f);
        drone.firePoints = new Transform[0];
        drone.muzzleFlash = new ParticleSystem[0];
        wm.specialDrone = drone.gameObject;

        // The power fist (a powerup's melee weapon): punches land by its punch clips' events, 2.8 units ahead at most.
        HudWeaponPowerfist fist = Weapon<HudWeaponPowerfist>(wm, "PowerFist", Inventory.WeaponType.PowerFist, Inventory.AmmoType.NotSet, 0.4f);
        fist.thrustLeftFx = Fx(fist.gameObject, "ThrustL");
        fist.thrustRightFx = Fx(fist.gameObject, "ThrustR");
        fist.thrustMegaFx = Fx(fist.gameObject, "ThrustMega");
        fist.megaPunchSound = Clip("megapunch");
        fist.powerFistPunch = new[] { Clip("punch") };
        fist.anim.runtimeAnimatorController.states = Append(fist.anim.runtimeAnimatorController.states,
            new RuntimeAnimatorController.State { name = "Punch1", trigger = "Punch1", length = 0.4f, events = new[] { At(0.2f, "EventPowerPunch") } },
            new RuntimeAnimatorController.State { name = "Punch2", trigger = "Punch2", length = 0.4f, events = new[] { At(0.2f, "EventPowerPunch") } });
        wm.specialPowerFist = fist.gameObject;

    }

    static T Weapon<T>(HudWeaponManager wm, string name, Inventory.WeaponType type, Inventory.AmmoType ammo, float cooldown) where T : HudWeapon
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(wm.transform, false);
        go.SetActive(false);
        T w = go.AddComponent<T>();
        w.assignedWeaponType = type;
        w.useAmmo = ammo;
        w.fireCooldown = cooldown;
        Fill(w, name);
        return w;
    }

    // What every held weapon's code reads, where the level left it unset; the clips' events land on the receiver.
    static void Fill(HudWeapon w, string name)
    {
        GameObject go = w.gameObject;
        w.anim ??= go.AddComponent<Animator>();
        w.anim.runtimeAnimatorController ??= DrawController();
        w.audioSource ??= go.AddComponent<AudioSource>();
        w.fireSounds ??= new[] { Clip(name + "_fire") };
        w.fireDrySounds ??= new[] { Clip(name + "_dry") };
        w.fireCasingSounds ??= new AudioClip[0];
        w.idleFidgetAnims ??= new string[0];
        w.idleFidgetSounds ??= new AudioClip[0];
        w.meshRenderers ??= new SkinnedMeshRenderer[0];
        w.upgradeRenderers_level1 ??= new SkinnedMeshRenderer[0];
        w.upgradeRenderers_level2 ??= new SkinnedMeshRenderer[0];
        w.upgradeRenderers_level3 ??= new SkinnedMeshRenderer[0];
        w.upgradeRenderers_level1_meshRenderer ??= new MeshRenderer[0];
        w.upgradeRenderers_level2_meshRenderer ??= new MeshRenderer[0];
        w.upgradeRenderers_level3_meshRenderer ??= new MeshRenderer[0];
        w.fxSmoke ??= Fx(go, "Smoke");
        if (go.GetComponent<WeaponEventReciever>() == null)
            go.AddComponent<WeaponEventReciever>().weapon = w;
    }

    // The held weapons' animator controller: its default state, entered whenever a weapon is drawn, is the draw clip
    // whose event at its end readies the weapon (through the WeaponEventReciever beside the animator).
    static RuntimeAnimatorController DrawController()
    {
        RuntimeAnimatorController c = new RuntimeAnimatorController { name = "WeaponDraw" };
        c.states = new[] { new RuntimeAnimatorController.State { name = "Draw", length = 0.3f,
            events = new[] { new AnimationEvent { time = 0.3f, functionName = "WeaponReady" } } } };
        return c;
    }

    static void Tracer(HudWeaponTracer w, int damage, int count, float spread)
    {
        w.tracerDamage = damage;
        w.fireCount = count;
        w.tracerSpread = spread;
        w.fxTracers ??= new LineRenderer[0];
        if (w.fxMuzzleFlash == null || w.fxMuzzleFlash.Length < 2)
            w.fxMuzzleFlash = new[] { Fx(w.gameObject, "MuzzleL"), Fx(w.gameObject, "MuzzleR") };
        w.tempSpawnFx = PoolManager.PoolObject.HitWall;
        w.tempSpawnFxBlood = PoolManager.PoolObject.HitGore;
    }

    static T Part<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
    }

    static ParticleSystem Fx(GameObject parent, string name)
    {
        return Part<ParticleSystem>(parent, name);
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    // ---------------------------------------------------------------- the pools the weapons spawn from

    static void AddWeaponPools()
    {
        PoolManager pools = levelPools;
        var add = new System.Collections.Generic.List<PoolManager.Pool>();
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileNailerBasic, 60, 8));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileNailerBlade, 40, 30));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileRaptor, 80, 15));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileRaptorTracker, 80, 5));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileSonicRepeater, 50, 6));
        add.Add(ProjectilePool<ProjectileLauncherRocket>(PoolManager.PoolObject.ProjectileLauncherRocket, 40, 60));
        foreach (PoolManager.PoolObject fx in new[] { PoolManager.PoolObject.HitWall, PoolManager.PoolObject.HitGore, PoolManager.PoolObject.HitShield,
            PoolManager.PoolObject.FxHit_Concrete, PoolManager.PoolObject.FxHit_Subway, PoolManager.PoolObject.FxHit_Wood, PoolManager.PoolObject.DecalBurn,
            PoolManager.PoolObject.WeaponWasterChargedShot1, PoolManager.PoolObject.WeaponWasterChargedShot2, PoolManager.PoolObject.WeaponWasterChargedShot3,
            PoolManager.PoolObject.FxLauncherRocketExplode, PoolManager.PoolObject.FxTeleportInstant, PoolManager.PoolObject.FxMicroMissileExplosion })
        {
            GameObject go = new GameObject(fx.ToString());
            go.AddComponent<ParticleSystem>();
            if (fx == PoolManager.PoolObject.FxLauncherRocketExplode)
            {
                // The rocket's blast hurts what stands within 3 m of it, the more the nearer.
                ExplosiveDamage blast = go.AddComponent<ExplosiveDamage>();
                blast.range = 3;
                blast.maxDamage = 60;
                blast.damageApplicationCurve = new AnimationCurve();
                blast.disableAfterTime = 1;
            }
            add.Add(new PoolManager.Pool { type = fx, prefab = Engine.MakePrefab(go).transform });
        }

        foreach (PoolManager.Pool p in pools.pools)
            add.RemoveAll(a => a.type == p.type);
        pools.pools = Append(pools.pools, add.ToArray());
    }

    // A projectile: a small moving body that its Update flies forward and whose collisions hit.
    static PoolManager.Pool ProjectilePool<T>(PoolManager.PoolObject type, int speed, int damage) where T : Projectile
    {
        GameObject go = new GameObject(type.ToString());
        go.AddComponent<SphereCollider>().radius = 0.1f;
        go.AddComponent<Rigidbody>().useGravity = false;
        T p = go.AddComponent<T>();
        p.speed = speed;
        p.projectileDamage = damage;
        p.lifespan = 5;
        return new PoolManager.Pool { type = type, prefab = Engine.MakePrefab(go).transform };
    }

    // ---------------------------------------------------------------- the HUD

    // The HUD parts the level built get the sprites, faces and sounds their code shows; the compass is added here.
    static void BuildHud()
    {
        UiController ui = levelHud;
        GameObject hud = ui.baseObject;

        UiCrosshair c = ui.uiCrosshair;
        c.crosshairSniperScope ??= Part<Image>(c.gameObject, "Scope");
        c.crosshairBase ??= Sprite("crosshair_base");
        c.crosshairSpreadReduction ??= Sprite("crosshair_spread");
        c.crosshairPowerup ??= Sprite("crosshair_powerup");
        c.crosshairBlaster = new[] { Sprite("crosshair_blaster"), Sprite("crosshair_blaster_smart") };
        c.crosshairWaster = new[] { Sprite("crosshair_waster0"), Sprite("crosshair_waster1"), Sprite("crosshair_waster2"), Sprite("crosshair_waster3") };
        c.crosshairReaper = new[] { Sprite("crosshair_reaper"), Sprite("crosshair_reaper_flame") };
        c.crosshairRaptor = new[] { Sprite("crosshair_raptor"), Sprite("crosshair_raptor_tracker") };
        c.crosshairSsg = new[] { Sprite("crosshair_ssg"), Sprite("crosshair_ssg_grenade") };
        c.crosshairLauncher = new[] { Sprite("crosshair_launcher"), Sprite("crosshair_launcher_fired") };

        UiPrompt p = ui.uiPrompt;
        foreach (GameObject g in new[] { p.promptLowAmmo, p.promptNoAmmo, p.promptNoMod, p.noSecondaryFirePrompt })
            g.SetActive(false);
        p.centerPromptSound ??= p.lowAmmoSound = p.noAmmoSound = p.soundInteractPromptOn = p.soundInteractPromptOff = p.noSecondaryFirePromptSound = Clip("prompt");

        if (ui.uiCompass == null)
        {
            UiCompass compass = Part<UiCompass>(hud, "Compass");
            compass.uiCompass = Part<Transform>(compass.gameObject, "Strip").gameObject;
            compass.compassImage = Part<RawImage>(compass.uiCompass, "Image");
            compass.compassMarkers = new[] { Part<Image>(compass.uiCompass, "Marker0"), Part<Image>(compass.uiCompass, "Marker1") };
            compass.compassObjectiveText = Part<Text>(compass.uiCompass, "Objective");
            compass.automapText = Part<Text>(ui.automapObject, "AutomapObjective");
            ui.uiCompass = compass;
        }

        UiMugshot m = ui.uiMugshot;
        m.faceStates = new UiMugshot.FaceState[5];
        for (int i = 0; i < 5; i++)
            m.faceStates[i] = Face("face" + i);
        m.godModeFace = Face("face_god");

        UiWeaponWheel wheel = ui.uiWeaponWheel;
        wheel.soundSlowTime ??= wheel.soundStartTime = wheel.soundWeaponSelect = Clip("wheel");
    }

    static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    static UiMugshot.FaceState Face(string name)
    {
        return new UiMugshot.FaceState
        {
            faceBase = Sprite(name), faceEyeLeft = Sprite(name + "_left"), faceEyeRight = Sprite(name + "_right"),
            faceDamageLeft = Sprite(name + "_hurt_left"), faceDamageRight = Sprite(name + "_hurt_right"), faceDamageFront = Sprite(name + "_hurt"),
        };
    }
}
