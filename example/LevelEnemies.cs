// The test level's enemies, as inspector data: the AiMaster's masks, the enemy prefabs that the spawners bring through
// the ResourceController, the pool prefabs the enemies spawn (projectiles, hit fx, gibs, blood, zhen coins), a spawner
// at the level's start and one behind a trigger with a tagged group's AiSpecialTagTrigger, a trigger that leads to the
// wave arenas' level (Battle Alley), a legacy Monster, the final boss's arena behind its trigger, and one enemy of each
// family in its own walled cell. The enemy area lies behind the player's start; the enemies face away from where the
// player comes from, so they sleep until the player comes into their view or fires near them.
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
    /// <summary>
    /// Layer index that EnemyBody puts on every body it builds. The AiMaster's wake-on-fire and
    /// explosive-damage masks and the BigBoy's blocking mask are built from it as 1 &lt;&lt; 10 =
    /// 1024, so changing it moves all of those masks with it.
    /// </summary>
    public const int EnemyLayer = 10;
    /// <summary>
    /// Layer that EnemyCover puts on its walls. The AiMaster's see and shoot masks and the Madman's
    /// attack trace mask use 1 &lt;&lt; 12 = 4096, so only boxes on this layer are in those masks.
    /// </summary>
    public const int CoverLayer = 12;
    /// <summary>
    /// One constant ties the grizzler spawner's specialTag to the AiSpecialTagTrigger's tagNum, so
    /// the two can't drift apart. The boss's wave spawners use 88, written out in BossSpawner, not
    /// this constant.
    /// </summary>
    public const int EnemyGroupTag = 7;

    // The enemy area's centre, from the player's start: behind the player, who looks along +z; the enemies face -z.
    public static readonly Vector3 EnemyAreaOffset = new Vector3(0, 0, -40);
    /// <summary>
    /// A 180 degree turn about y points a transform's forward along -z, away from the player's
    /// side. EnemySpawner and AddMadman set it, and AddFamilies replaces it with FamilyFacing on
    /// its spawners.
    /// </summary>
    static readonly Quaternion EnemyFacing = Quaternion.Euler(0, 180, 0);

    /// <summary>
    /// Every placement is relative to the player's position at call time. EnemySetup has to run
    /// before AddFamilies, because AddFamilies reads the grizzler from the ResourceController that
    /// EnemySetup fills.
    /// </summary>
    static partial void AddEnemies(GameObject player)
    {
        Vector3 area = player.transform.position + EnemyAreaOffset;
        // Worked example: a player at (5, 1.5, 0) gives (5, 1.5, -40), and zeroing y makes it (5,
        // 0, -40). Spawners then stand at ground height, and the y of 1 in the trigger offsets is
        // their height above it.
        area.y = 0;

        // The controller is kept for AddFamilies, which reads the grizzler from it and appends the
        // family prefabs to it.
        ResourceController resources = EnemySetup();

        // At the level's start: a thug that shoots and hits.
        EnemySpawner("Spawner_Thug", AiSpawner.Type.ThugUzi, area, true, 0);

        // Behind a trigger: a tagged grizzler; clearing its group drops a barrier.
        AiSpawner grizzler = EnemySpawner("Spawner_Grizzler", AiSpawner.Type.Grizzler, area + new Vector3(-12, 0, 0), false, EnemyGroupTag);
        // The spawner itself is the trigger's action. With spawnOnStart false, it waits until the
        // player steps into the volume 8 m to its +z side, the side the player comes from.
        EnemyTrigger("Trigger_Grizzler", area + new Vector3(-12, 1, 8), grizzler);
        // A bare 4 x 2 x 0.5 collider with no renderer, 8 m past the grizzler on its -z side. It
        // stays until the tagged group is cleared.
        GameObject barrier = new GameObject("GroupBarrier");
        barrier.transform.position = area + new Vector3(-12, 1, -8);
        barrier.AddComponent<BoxCollider>().size = new Vector3(4, 2, 0.5f);
        // Turns nothing on and only the barrier off. Both arrays are filled, the empty one
        // included, rather than left unset.
        TriggerSetActive dropBarrier = new GameObject("GroupBarrier_Drop").AddComponent<TriggerSetActive>();
        dropBarrier.setActive = new GameObject[0];
        dropBarrier.setInactive = new[] { barrier };
        AiSpecialTagTrigger tagTrigger = new GameObject("AiSpecialTagTrigger").AddComponent<AiSpecialTagTrigger>();
        // Must equal the grizzler spawner's specialTag, which is why both read EnemyGroupTag.
        // additiveTagNums is given an empty array.
        tagTrigger.tagNum = EnemyGroupTag;
        tagTrigger.additiveTagNums = new int[0];
        // The TriggerSetActive is the group's only action, so switching the barrier off is the
        // whole response to the group being cleared.
        tagTrigger.trigger = new AiSpecialTagTrigger.AiTagTrigger { triggers = new TriggerAction[] { dropBarrier } };

        // The arenas lie in a level of their own (Battle Alley), where no other enemy keeps their waves from
        // ending.
        TriggerGotoLevel gotoArenas = new GameObject("GotoArenaLevel").AddComponent<TriggerGotoLevel>();
        // The scene to load is the one ArenaLevel reads from LevelData, the level in which
        // WaveArenas builds the arenas.
        gotoArenas.loadScene = ArenaLevel;
        // Mirrors the grizzler's trigger on the other side: 12 m to +x of the area's centre and 8
        // m toward the player.
        EnemyTrigger("Trigger_ArenaLevel", area + new Vector3(12, 1, 8), gotoArenas);

        // The legacy Monster AI, which looks 160 degrees about: walls behind and beside it keep it from seeing the rest of
        // the level.
        Vector3 madman = area + new Vector3(0, 0, -30);
        // The Madman stands 30 m further along -z, facing -z like the spawners.
        AddMadman(madman);
        // With the Madman at m, the back wall runs from x -20 to +20 at z +2, which is behind it
        // since it faces -z. Each side wall is 22 m long and centred at z -9, so it runs from z +2
        // to -20 and meets an end of the back wall. The cell is open only toward -z, and all three
        // walls are on CoverLayer.
        EnemyCover("MadmanBackWall", madman + new Vector3(0, 2, 2), new Vector3(40, 4, 0.5f));
        EnemyCover("MadmanLeftWall", madman + new Vector3(-20, 2, -9), new Vector3(0.5f, 4, 22));
        EnemyCover("MadmanRightWall", madman + new Vector3(20, 2, -9), new Vector3(0.5f, 4, 22));

        // The final boss's arena: off until its trigger turns it on.
        AddBossArena(area + new Vector3(30, 0, -30));

        // The enemy families, asleep, each in its own cell on the far left looking away (-x): those the game spawns by
        // type come from spawners at the level's start, the others stand in the level.
        AddFamilies(resources, new Vector3(-70, 0, -95));
    }

    // The AiMaster's masks, the enemies' pools and the ResourceController with the enemies that spawners bring.
    static ResourceController EnemySetup()
    {
        // The player stands on the Default layer with the ground, so the enemies' cover walls have a layer of their own
        // that blocks sight and shots.
        AiMaster master = levelAi;
        // 1 << 12 = 4096 sets only CoverLayer's bit in the see and shoot masks. The Default ground
        // and the Enemy layer are not in them.
        master.maskCanSeePlayer = 1 << CoverLayer;
        master.maskCanShootPlayer = 1 << CoverLayer;
        // The wake-on-fire and explosive-damage masks both hold only EnemyLayer's bit, 1024, the
        // layer every EnemyBody sets.
        master.maskWakeEnemyOnFire = 1 << EnemyLayer;
        // 1 is the bit of layer 0, Default, where the ground and the player stand.
        master.maskGoreSprayPoints = 1;
        master.maskNavMesh = 1;
        master.maskExplosiveDamage = 1 << EnemyLayer;
        master.ragdollSounds = new[] { new AudioClip { name = "ragdoll" } };
        // The electrocute modifier fx is a prefab holding only a ParticleSystem, built by EnemyFx.
        master.fxModifierElectrocute = EnemyFx("FxElectrocute");
        // WaveArenas calls EnemySetup again in its own level. The Resources.Load check keeps the
        // mixer from being registered a second time once it can already be loaded.
        if (Resources.Load("AM_Master") == null)
            Engine.RegisterResource("AM_Master", new UnityEngine.Audio.AudioMixer { name = "AM_Master" });

        // AddEnemyPools drops any pool type the PoolManager already has, so a repeat call of
        // EnemySetup adds no pool twice.
        AddEnemyPools();

        // An existing ResourceController in the scene is reused, so its items and AI entries stay.
        // Only when none is found is a new one made, with an empty item list.
        ResourceController resources = Object.FindObjectOfType<ResourceController>();
        if (resources == null)
        {
            resources = new GameObject("ResourceController").AddComponent<ResourceController>();
            resources.resourcesItems = new ResourceController.ItemResource[0];
        }
        // Append copes with a null resourcesAi. The Thug is ranged only, with fire trigger "Fire";
        // the Grizzler is melee only, with "Melee".
        resources.resourcesAi = Append(resources.resourcesAi,
            new ResourceController.AiResource { type = AiSpawner.Type.ThugUzi, transform = EnemyPrefab("Thug", false, true) },
            new ResourceController.AiResource { type = AiSpawner.Type.Grizzler, transform = EnemyPrefab("Grizzler", true, false) });

        return resources;
    }

    /// <summary>
    /// The entry at index 2 of LevelData.e1_sceneid, read once when the class initializes.
    /// AddEnemies' level trigger loads this scene.
    /// </summary>
    public static readonly int ArenaLevel = LevelData.e1_sceneid[2];

    // Battle Alley's arenas, each 12 m on from its trigger (the player comes from -z; the enemies face -z): the wave
    // arena ahead of the level's start, the endless arena 24 m to its right; the level's end follows their last wave.
    static void WaveArenas(PlayerController pc, Vector3 area)
    {
        // Called for what it sets up in the arena level: the masks, the pools and the Thug and
        // Grizzler entries that the spawners below need. Its returned controller isn't used here.
        EnemySetup();
        // The wave arena: off until its trigger turns it on, then its waves run.
        GameObject arena = new GameObject("WaveArena");
        arena.transform.position = area;
        // Turned off before any component is added, so in Unity the components' Awake and Start
        // wait until the trigger activates the arena. Spawners parented under it are also inactive
        // in the hierarchy until then.
        arena.SetActive(false);
        CassetteController cassette = arena.AddComponent<CassetteController>();
        cassette.introCinematic = false;
        WaveController waves = arena.AddComponent<WaveController>();
        // Two waves, each with a single grizzler spawner in phase one, empty phases two and three,
        // and no delays between phases.
        waves.waves = new WaveController.Wave[2];
        for (int i = 0; i < waves.waves.Length; i++)
        {
            // Spawner i stands 4 * i m along +z from the arena's centre: wave 1 at the centre,
            // wave 2 at (0, 0, 4). The world position is set first, and setting the parent
            // afterwards keeps it.
            AiSpawner s = EnemySpawner("Spawner_Wave" + (i + 1), AiSpawner.Type.Grizzler, arena.transform.position + new Vector3(0, 0, 4 * i), false, 0);
            s.transform.parent = arena.transform;
            waves.waves[i] = new WaveController.Wave { delayToPhase2 = 0, delayToPhase3 = 0, phase1 = new[] { s }, phase2 = new AiSpawner[0], phase3 = new AiSpawner[0], setActiveOnStart = new GameObject[0] };
        }
        TriggerSetActive openArena = new GameObject("WaveArena_Open").AddComponent<TriggerSetActive>();
        openArena.setActive = new[] { arena };
        openArena.setInactive = new GameObject[0];
        // 12 m toward -z, the side the player comes from in this level, at height 1.
        EnemyTrigger("Trigger_WaveArena", area + new Vector3(0, 1, -12), openArena);

        // The endless arena: off until its trigger turns it on; its spawner repeats until, 5 seconds on, its timed event
        // ends the spawning, and the level ends once every enemy is dead.
        GameObject endless = new GameObject("EndlessArena");
        // 24 m to the +x side of the wave arena's centre, as the trigger below is.
        endless.transform.position = area + new Vector3(24, 0, 0);
        endless.SetActive(false);
        endless.AddComponent<CassetteController>().introCinematic = false;
        WaveEndlessController endlessWaves = endless.AddComponent<WaveEndlessController>();
        AiSpawner endlessSpawner = EnemySpawner("Spawner_Endless", AiSpawner.Type.Grizzler, endless.transform.position, false, 0);
        endlessSpawner.transform.parent = endless.transform;
        endlessWaves.spawners = new[] { endlessSpawner };
        // timeToTrigger is 5, and the action list holds only endlessWaves, so the controller is
        // the action of its own timed event.
        endlessWaves.events = new[] { new WaveEndlessController.TimedEvent { timeToTrigger = 5, triggerActions = new TriggerAction[] { endlessWaves } } };
        TriggerSetActive openEndless = new GameObject("EndlessArena_Open").AddComponent<TriggerSetActive>();
        openEndless.setActive = new[] { endless };
        openEndless.setInactive = new GameObject[0];
        EnemyTrigger("Trigger_EndlessArena", area + new Vector3(24, 1, -12), openEndless);

        // The exit and tally for pc are set up after both arenas are in place.
        LevelExitAndTally(pc);
    }

    /// <summary>
    /// The order fixes each family's cell: index i stands 10 * i m along +z from the row, so Mutton
    /// is first and BigBoy, at index 12, is last. A name with no case in FamilyBody, such as
    /// "Overseer", falls to its default branch and gets the Overseer build.
    /// </summary>
    public static readonly string[] EnemyFamilies = { "Mutton", "Sloth", "Turret", "Drone", "Lassie", "MadmanAi", "Ripper", "RocketJunkie", "Shadow", "StreetCleaner", "Overseer", "SynMech", "BigBoy" };

    static void AddFamilies(ResourceController resources, Vector3 row)
    {
        // Needs the Grizzler entry that EnemySetup appended. The same Transform is registered for
        // the Overseer, kept in grizzlerPrefab for the SynMech, and instantiated as BigBoy's
        // escort.
        Transform grizzler = resources.GetAi(AiSpawner.Type.Grizzler);
        // Set before the loop builds the SynMech, whose case in FamilyBody reads it.
        grizzlerPrefab = grizzler;
        Engine.RegisterResource("GamePlacement/Enemies/Grizzler", grizzler);   // what the Overseer teleports in
        // These five families come from spawners, each keyed to the spawn type its prefab is
        // registered under; Drone maps to SecurityDrone. The other families are instantiated
        // straight into the level.
        var spawned = new System.Collections.Generic.Dictionary<string, AiSpawner.Type>
        {
            { "Mutton", AiSpawner.Type.Mutton }, { "Sloth", AiSpawner.Type.Sloth }, { "Turret", AiSpawner.Type.Turret }, { "Drone", AiSpawner.Type.SecurityDrone }, { "SynMech", AiSpawner.Type.SynMech },
        };
        for (int i = 0; i < EnemyFamilies.Length; i++)
        {
            string name = EnemyFamilies[i];
            // With row (-70, 0, -95), Mutton stands at (-70, 0, -95), Sloth at z -85, and so on up
            // to BigBoy at z 25.
            Vector3 at = row + new Vector3(0, 0, 10 * i);
            // A wall 5 m to -z of each cell's centre, 44 m long and centred 21 m to -x, so it
            // spans x -43 to +1 relative to the enemy. The next cell's wall closes the +z side.
            EnemyCover("Cell" + i, at + new Vector3(-21, 2, -5), new Vector3(44, 4, 0.5f));
            // FamilyBody builds a fresh GameObject on each pass, and MakePrefab turns it into the
            // prefab that both branches below use.
            Transform prefab = Engine.MakePrefab(FamilyBody(name)).transform;
            if (spawned.ContainsKey(name))
            {
                // Appends this prefab under its spawn type so that the spawner made next can find
                // it.
                resources.resourcesAi = Append(resources.resourcesAi, new ResourceController.AiResource { type = spawned[name], transform = prefab });
                // spawnOnStart is true, and the rotation EnemySpawner set is replaced with
                // FamilyFacing.
                EnemySpawner("Spawner_" + name, spawned[name], at, true, 0).transform.rotation = FamilyFacing;
            }
            else
            {
                // The instance is renamed to the bare family name.
                Object.Instantiate(prefab, at, FamilyFacing).name = name;
            }
            // The escort stands 4 m to -x, the way the family faces, so it is in front of the
            // BigBoy.
            if (name == "BigBoy")   // an enemy for its support drone to shield
                Object.Instantiate(grizzler, at + new Vector3(-4, 0, 0), FamilyFacing).name = "BigBoyEscort";
        }
        // Closes the last cell: at z 10 * 13 - 5 = 125 from the row, 5 m past BigBoy's centre.
        EnemyCover("Cell" + EnemyFamilies.Length, row + new Vector3(-21, 2, 10 * EnemyFamilies.Length - 5), new Vector3(44, 4, 0.5f));
        // Centred 0.5 m below the row and 1 m thick, so its top face lies at the row's height.
        Box("FamilyGround", row + new Vector3(-50, -0.5f, 55), new Vector3(40, 1, 130));
    }

    /// <summary>
    /// -90 degrees about y turns forward to -x, the direction the families face.
    /// </summary>
    static readonly Quaternion FamilyFacing = Quaternion.Euler(0, -90, 0);

    // The sweeping beam of the Mutton and the Ripper: its line (off until fired) and its charge, start, end and stop fx.
    static (LineRenderer, ParticleSystem, ParticleSystem, ParticleSystem, ParticleSystem) BeamParts(GameObject go)
    {
        LineRenderer line = EnemyPart(go, "Beam", Vector3.zero).gameObject.AddComponent<LineRenderer>();
        line.enabled = false;
        // The tuple's order (renderer, charge, start, end, stop) must match the deconstruction in
        // the Mutton and Ripper cases.
        return (line, EnemyPart(go, "BeamCharge", Vector3.zero).gameObject.AddComponent<ParticleSystem>(), EnemyPart(go, "BeamStart", Vector3.zero).gameObject.AddComponent<ParticleSystem>(),
            EnemyPart(go, "BeamEnd", Vector3.zero).gameObject.AddComponent<ParticleSystem>(), EnemyPart(go, "BeamStop", Vector3.zero).gameObject.AddComponent<ParticleSystem>());
    }

    // Their beam clip: its events charge, fire and stop the beam.
    static (RuntimeAnimatorController.State, AiBehavior.AiState) BeamClip()
    {
        // A 1.6 s clip: charge at 0.1 s, beam on at 0.6 s and off at 1.1 s, so the beam fires for
        // 0.5 s. Because it belongs to Shooting, Animate sends it back to chase at its end.
        return AnimClip("Beam", 1.6f, AiBehavior.AiState.Shooting, At(0.1f, "EventStartBeamCharge"), At(0.6f, "EventStartBeam"), At(1.1f, "EventStopBeam"));
    }

    static void EnemyCover(string name, Vector3 position, Vector3 size)
    {
        // Putting the box on CoverLayer is what places it in the AiMaster's see and shoot masks
        // and in the Madman's attack trace mask.
        Box(name, position, size).layer = CoverLayer;
    }

    /// <summary>
    /// Written by AddFamilies before its loop and null until then, so the SynMech case depends on
    /// that order.
    /// </summary>
    static Transform grizzlerPrefab;

    /// <summary>
    /// Each case starts from EnemyBody with the family's own module classes, then fills the
    /// family's fields and animator clips. It returns the body, not yet made into a prefab.
    /// </summary>
    static GameObject FamilyBody(string name)
    {
        GameObject go;
        switch (name)
        {
            case "Mutton":
            {
                // Both melee and ranged, so combat starts with "Melee" and "Fire". fireTriggers is
                // replaced below.
                go = EnemyBody<AiBehavior, AiMotion, MuttonCombat, MuttonVitals>(name, true, true);
                MuttonCombat combat = go.GetComponent<MuttonCombat>();
                // Keeps EnemyBody's fire point at index 0 and adds two missile points, 1 m to each
                // side and 2 m up.
                combat.projectileFirePoints = new[] { combat.projectileFirePoints[0], EnemyPart(go, "MissilesLeft", new Vector3(-1, 2, 0)), EnemyPart(go, "MissilesRight", new Vector3(1, 2, 0)) };
                (combat.beamRenderer, combat.beamStartChargeFx, combat.beamStartFx, combat.beamEndFx, combat.beamStopFx) = BeamParts(go);
                combat.beamFireSound = new AudioClip { name = "MuttonBeam" };
                go.GetComponent<MuttonVitals>().spawnMuttonPupPrefab = Engine.MakePrefab(new GameObject("MuttonPup")).transform;
                // Replaces "Fire" in the fire triggers, though Animate still adds the common Fire
                // clip to the controller.
                combat.fireTriggers = new[] { "Beam", "Missiles" };
                // The Missiles clip fires left at 0.3 s and right at 0.6 s of its 1 s.
                Animate(go, BeamClip(),
                    AnimClip("Missiles", 1, AiBehavior.AiState.Shooting, At(0.3f, "MuttonFireMissileLeft"), At(0.6f, "MuttonFireMissileRight")));
                break;
            }
            case "Sloth":
            {
                go = EnemyBody<AiBehavior, AiMotion, AiCombat, SlothVitals>(name, true, false);
                SlothVitals vitals = go.GetComponent<SlothVitals>();
                vitals.delayBeforeDetonate = 1;
                // Detonation spawns from FxDeathGoreExplode, one of the pools AddEnemyPools adds.
                vitals.spawnObjectsOnDetonate = new[] { PoolManager.PoolObject.FxDeathGoreExplode };
                vitals.legsToSpawn = Engine.MakePrefab(new GameObject("SlothLegs")).transform;
                // Its own Melee clip replaces the common one, which Animate skips because the
                // trigger is the same. The stomp and melee events both fall at 0.3 s.
                Animate(go, AnimClip("Melee", 0.6f, AiBehavior.AiState.Melee, At(0.3f, "EventSlothStomp"), At(0.3f, "EventMelee")));
                break;
            }
            case "Turret":
            {
                // Neither melee nor ranged, so both trigger lists start empty.
                go = EnemyBody<AiBehavior, AiMotion, AiCombat, AiVitals>(name, false, false);
                go.GetComponent<AiMotion>().isStatic = true;
                // The gun sits where EnemyBody's fire point does, 1.4 m up and 0.6 m forward, and
                // links back to the body's controller.
                AiTurret turret = EnemyPart(go, "Gun", new Vector3(0, 1.4f, 0.6f)).gameObject.AddComponent<AiTurret>();
                turret.cont = go.GetComponent<AiController>();
                turret.audioOnFireRandom = new AudioClip[0];
                Animate(go);
                break;
            }
            case "Drone":
                go = EnemyBody<AiBehavior, DroneMotion, AiCombat, AiVitals>(name, false, true);
                go.GetComponent<AiController>().special = AiController.AiSpecial.Drone;
                // Its shots come from the ProjectileDroneShot pool, whose prefab is built on
                // ProjectileTrackShot.
                go.GetComponent<AiCombat>().projectilePrefab = PoolManager.PoolObject.ProjectileDroneShot;
                Animate(go);
                break;
            case "Lassie":
            {
                // Without a ragdoll there is no dismember cap and no AutoRagdoll, and
                // setActiveOnDeath is left as the component has it.
                go = EnemyBody<AiBehavior, AiMotion, LassieCombat, LassieVitals>(name, false, true, false);   // dead, it runs at its target
                LassieVitals vitals = go.GetComponent<LassieVitals>();
                // The face is a TextMesh 1.5 m up and 0.3 m forward.
                vitals.lassieFaceDisplay = EnemyPart(go, "Face", new Vector3(0, 1.5f, 0.3f)).gameObject.AddComponent<TextMesh>();
                vitals.suicideRunStartFx = EnemyPart(go, "SuicideStart", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
                vitals.suicideRunLoopFx = EnemyPart(go, "SuicideLoop", Vector3.zero).gameObject;
                vitals.suicideRunLoopFx.SetActive(false);
                vitals.suicideMaterial = new Material(Shader.Find("Standard")) { name = "LassieSuicide" };
                go.GetComponent<LassieCombat>().fireTriggers = new[] { "Jump" };
                // Jump passes 20 as its event's float parameter. SelfDestruct ends in None, so it
                // has no way back to chase and gets no end behaviour.
                Animate(go, AnimClip("Jump", 0.8f, AiBehavior.AiState.Shooting, At(0.2f, "EventLassieJump", 20)), AnimClip("SelfDestruct", 0.6f, AiBehavior.AiState.None, At(0.5f, "EventLassieSuicideRun")));
                break;
            }
            case "MadmanAi":
                go = EnemyBody<AiBehavior, MadmanMotion, AiCombat, MadmanVitals>(name, true, false);
                go.GetComponent<MadmanMotion>().doGroan = true;
                Animate(go);
                break;
            case "Ripper":
            {
                // Ranged, and it shares the drone shot pool with the Drone.
                go = EnemyBody<AiBehavior, AiMotion, RipperCombat, RipperVitals>(name, false, true);
                RipperCombat combat = go.GetComponent<RipperCombat>();
                combat.projectilePrefab = PoolManager.PoolObject.ProjectileDroneShot;
                (combat.beamRenderer, combat.beamStartChargeFx, combat.beamStartFx, combat.beamEndFx, combat.beamStopFx) = BeamParts(go);
                combat.chargeShotFx = EnemyPart(go, "ChargeShot", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
                // Both fire triggers have clips of their own below. The charge shot's attack event
                // falls at 0.5 s, 0.4 s after its charge event.
                combat.fireTriggers = new[] { "Beam", "ChargeShot" };
                Animate(go, BeamClip(),
                    AnimClip("ChargeShot", 0.8f, AiBehavior.AiState.Shooting, At(0.1f, "EventRipperCharge"), At(0.5f, "EventAttack")));
                break;
            }
            case "RocketJunkie":
            {
                go = EnemyBody<AiBehavior, RocketJunkieMotion, RocketJunkieCombat, RocketJunkieVitals>(name, false, true, false);   // dead, it flies on its thrust
                go.GetComponent<RocketJunkieCombat>().fxThrust = EnemyPart(go, "Thrust", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
                go.GetComponent<RocketJunkieCombat>().thrustDelayDecell = 0.5f;
                go.GetComponent<RocketJunkieVitals>().deadSpinFx = EnemyPart(go, "DeadSpin", Vector3.zero).gameObject;
                // The dead spin fx is off at build time.
                go.GetComponent<RocketJunkieVitals>().deadSpinFx.SetActive(false);
                go.GetComponent<RocketJunkieCombat>().fireTriggers = new[] { "Thrust" };
                // Both clips call the thrust event at 0.3 s with parameter 10. Death ends in None,
                // so it stays rather than going back to chase.
                Animate(go, AnimClip("Thrust", 1, AiBehavior.AiState.Shooting, At(0.3f, "EventRocketJunkieThrust", 10)), AnimClip("Death", 1, AiBehavior.AiState.None, At(0.3f, "EventRocketJunkieThrust", 10)));
                break;
            }
            case "Shadow":
            {
                // ShadowBehavior takes AiBehavior's place, and the sniper and star attack are
                // added on top of the generic AiCombat.
                go = EnemyBody<ShadowBehavior, AiMotion, AiCombat, AiVitals>(name, false, true);
                SniperModule sniper = go.AddComponent<SniperModule>();
                sniper.distantFireSource = EnemyPart(go, "DistantFire", Vector3.zero).gameObject.AddComponent<AudioSource>();
                sniper.distantFireSource.clip = new AudioClip { name = "SniperShot" };
                sniper.lineLaserAim = EnemyPart(go, "LaserAim", Vector3.zero).gameObject.AddComponent<LineRenderer>();
                // The aim laser's line is off at build time.
                sniper.lineLaserAim.enabled = false;
                go.GetComponent<ShadowBehavior>().sniperModule = sniper;
                go.AddComponent<ShadowStarAttack>();
                go.GetComponent<AiCombat>().fireTriggers = new[] { "Stars" };
                // Its own Fire clip has no events and replaces the common Fire clip, so the common
                // EventAttack at 0.2 s is absent from this body. Stars fires its event at 0.4 s.
                Animate(go, AnimClip("Stars", 0.8f, AiBehavior.AiState.Shooting, At(0.4f, "EventStarAttack")), AnimClip("Fire", 0.5f, AiBehavior.AiState.Shooting));   // Fire: the sniper's shot
                break;
            }
            case "StreetCleaner":
                go = EnemyBody<AiBehavior, StreetCleanerMotion, AiCombat, AiVitals>(name, false, true);
                // The track sound is an AudioSource on its own part at the body's origin.
                go.GetComponent<StreetCleanerMotion>().tankTracksSound = EnemyPart(go, "Tracks", Vector3.zero).gameObject.AddComponent<AudioSource>();
                Animate(go);
                break;
            case "SynMech":   // the boss: shielded by a generator that two weak points feed, then half way, then dead
            {
                go = EnemyBody<AiBehavior, AiMotion, SynMechCombat, SynMechVitals>(name, false, true);
                SynMechCombat combat = go.GetComponent<SynMechCombat>();
                // Eight fire triggers. Barrage, Slam, Lasers and SpawnBots get clips of their own
                // below.
                combat.fireTriggers = new[] { "Barrage", "Attack1", "Attack2", "Attack3", "Slam", "Attack5", "Lasers", "SpawnBots" };
                // The grizzler from the ResourceController, read through grizzlerPrefab.
                combat.spiderbotPrefab = grizzlerPrefab;
                combat.shieldObject = EnemyPart(go, "Shield", Vector3.zero).gameObject;
                // The slam ground fx lives on the shield object itself.
                combat.shieldSlamGroundFx = combat.shieldObject.AddComponent<ParticleSystem>();
                combat.laserRenderers = new LineRenderer[0];
                combat.laserHit = new GameObject[0];
                combat.headLaser = EnemyPart(go, "HeadLaser", new Vector3(0, 2, 0.5f)).gameObject.AddComponent<LineRenderer>();
                // The head laser and its end point both start off.
                combat.headLaser.gameObject.SetActive(false);
                combat.headLaserEnd = EnemyPart(go, "HeadLaserEnd", Vector3.zero).gameObject;
                combat.headLaserEnd.SetActive(false);
                SynMechVitals vitals = go.GetComponent<SynMechVitals>();
                // 3000 health, against the 40 that EnemyBody sets.
                vitals.health = 3000;
                // The base renderer is the body's main skin; the half-way renderer beside it
                // starts disabled.
                vitals.rendererBase = go.GetComponent<AiController>().mainRenderer;
                vitals.rendererHalfWay = EnemyPart(go, "MeshHalfWay", Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
                vitals.rendererHalfWay.enabled = false;
                vitals.activateOnHalfWay = new GameObject[0];
                vitals.halfWayFire = EnemyPart(go, "HalfWayFire", Vector3.zero).gameObject;
                vitals.halfWayFire.SetActive(false);
                AiController cont = go.GetComponent<AiController>();
                // Turns off the capsule EnemyBody added, so of the colliders built here only the
                // weak points' spheres remain on the mech.
                cont.baseCollider.enabled = false;
                SynMechShieldGenerator generator = EnemyPart(go, "ShieldGenerator", new Vector3(0, 1, -1)).gameObject.AddComponent<SynMechShieldGenerator>();
                // The generator has 800 health and points at the body's controller.
                generator.shieldGenHealth = 800;
                generator.cont = cont;
                for (int i = 0; i < 2; i++)
                {
                    // i = 0 puts WeakPoint1 at x -1 and i = 1 puts WeakPoint2 at x +1, both 2 m up
                    // and 0.5 m forward. Each is a 0.3 m sphere linked to the one generator.
                    SynMechWeakPointShield weak = EnemyPart(go, "WeakPoint" + (i + 1), new Vector3(i * 2 - 1, 2, 0.5f)).gameObject.AddComponent<SynMechWeakPointShield>();
                    weak.gameObject.AddComponent<SphereCollider>().radius = 0.3f;
                    weak.gameObject.tag = "EnemyWeakPoint";   // the tag the player's shots look for
                    weak.generator = generator;
                }
                // The clips of the attacks its GetTrigger picks, and of its half way.
                Animate(go, AnimClip("Barrage", 1, AiBehavior.AiState.Shooting, At(0.3f, "EventAttack"), At(0.5f, "EventAttack"), At(0.7f, "EventAttack")),
                    AnimClip("Slam", 1.2f, AiBehavior.AiState.Shooting, At(0.2f, "EventActivateShield"), At(0.8f, "EventDeactivateShield")),
                    AnimClip("Lasers", 2.5f, AiBehavior.AiState.Shooting, At(0.4f, "EventSynMechFireLaser")),
                    AnimClip("SpawnBots", 1.2f, AiBehavior.AiState.Shooting, At(0.5f, "EventSynMechSpawnBot")),
                    AnimClip("HalfWay", 1.5f, AiBehavior.AiState.Pain));
                break;
            }
            case "BigBoy":   // its support drone shields the enemies about it; its death clip's TimedExplosion event blows the body up
            {
                // No ragdoll, like Lassie and RocketJunkie.
                go = EnemyBody<AiBehavior, AiMotion, BigBoyCombat, BigBoyVitals>(name, false, true, false);
                BigBoyCombat combat = go.GetComponent<BigBoyCombat>();
                combat.shieldBotPosition = EnemyPart(go, "ShieldBot", new Vector3(0, 2, 0));
                // One trail per entry of supportedAi, as the freshly added BigBoyCombat holds it.
                // Each trail is a LineRenderer part at the body's origin.
                combat.supportedAiTrails = new LineRenderer[combat.supportedAi.Length];
                for (int i = 0; i < combat.supportedAiTrails.Length; i++)
                    combat.supportedAiTrails[i] = EnemyPart(go, "SupportTrail" + i, Vector3.zero).gameObject.AddComponent<LineRenderer>();
                // Blocked only by EnemyLayer, the layer of every EnemyBody.
                combat.maskBlockedByEnemies = 1 << EnemyLayer;
                go.GetComponent<BigBoyVitals>().health = 200;
                // Its gib spawns FxBigBoyDetonate, a pool that AddEnemyPools adds.
                go.GetComponent<BigBoyVitals>().spawnOnGib = PoolManager.PoolObject.FxBigBoyDetonate;
                // Death ends in None, so it stays, and its TimedExplosion event falls at 0.1 s.
                Animate(go, AnimClip("SupportDrone", 1, AiBehavior.AiState.Shooting, At(0.4f, "EventTitanSupportDrone")), AnimClip("Death", 1, AiBehavior.AiState.None, At(0.1f, "TimedExplosion")));
                break;
            }
            default:   // Overseer: its health is its tanks
            {
                // Neither melee nor ranged. Any name without a case above lands here.
                go = EnemyBody<AiBehavior, OverseerMotion, OverseerCombat, OverseerVitals>(name, false, false);
                OverseerCombat combat = go.GetComponent<OverseerCombat>();
                // Four tanks at x -1.5, -0.5, 0.5 and 1.5, each 2.5 m up and 0.5 m behind the
                // body.
                combat.tanks = new Destructable[4];
                for (int i = 0; i < combat.tanks.Length; i++)
                {
                    GameObject tank = EnemyPart(go, "Tank" + (i + 1), new Vector3(-1.5f + i, 2.5f, -0.5f)).gameObject;
                    tank.tag = "Destructable";
                    tank.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.8f, 0.8f);
                    combat.tanks[i] = tank.AddComponent<Destructable>();
                    // Each tank has 10 health, a 0.8 m box collider and the "Destructable" tag,
                    // with nothing switched on or off when it is smashed.
                    combat.tanks[i].currentHealth = 10;
                    combat.tanks[i].setActiveOnSmash = new GameObject[0];
                    combat.tanks[i].setInactiveOnSmash = new GameObject[0];
                }
                // "Grizzler" both during the fight and at its end, matching the name under which
                // AddFamilies registers the grizzler.
                combat.spawnableEnemies = new[] { "Grizzler" };
                combat.spawnableEnemiesEnd = new[] { "Grizzler" };
                OverseerVitals vitals = go.GetComponent<OverseerVitals>();
                vitals.deathParticles = EnemyPart(go, "DeathFx", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
                vitals.takesRegularDamage = false;
                break;
            }
        }
        // Every branch assigns go, the default included.
        return go;
    }

    // ArtifactZero under its arena (the end sequence turns the arena off): four eyes that a boss bar adds up, one eye's
    // beam, the main eye for phase two, the rock shields, green wall, kill floor and ascension geometry it moves, and
    // the spawners of its easy and hard waves (tag 88).
    static void AddBossArena(Vector3 at)
    {
        // The arena is off from the start, so it and everything under it wait for Trigger_Boss.
        GameObject arena = new GameObject("BossArena");
        arena.transform.position = at;
        arena.SetActive(false);
        // The boss body floats 6 m above the arena's centre. Most parts hang off the body, while
        // the rock shields, green wall, kill floor, ascension geometry, eyes and bar hang off the
        // arena.
        GameObject go = EnemyPart(arena, "ArtifactZero", new Vector3(0, 6, 0)).gameObject;
        ArtifactZero boss = go.AddComponent<ArtifactZero>();
        boss.audioSource = go.AddComponent<AudioSource>();
        boss.painAudioSource = go.AddComponent<AudioSource>();
        boss.anim = go.AddComponent<Animator>();
        boss.rockShields = EnemyPart(arena, "RockShields", Vector3.zero);
        boss.abilityRockwall1 = EnemyPart(go, "Rockwall1", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
        boss.abilityRockwall2 = EnemyPart(go, "Rockwall2", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
        boss.abilityGreenWall = EnemyPart(arena, "GreenWall", Vector3.zero).gameObject;
        // The green wall, blue beam audio, phase-two fire point, ascension geometry and kill floor
        // all start inactive.
        boss.abilityGreenWall.SetActive(false);
        boss.abilityGreenWallActivationFx = EnemyPart(go, "GreenWallFx", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
        boss.abilitySpawnAi = EnemyPart(go, "SpawnAiFx", Vector3.zero).gameObject.AddComponent<ParticleSystem>();
        boss.blueBeamAudio = EnemyPart(go, "BlueBeamAudio", Vector3.zero).gameObject;
        boss.blueBeamAudio.SetActive(false);
        boss.endgameDetonatePoint = go.transform;
        boss.shieldPhase1 = EnemyPart(go, "ShieldPhase1", Vector3.zero).gameObject;
        // The phase-two fire point is an AiTurret 2 m in front of the boss, with no fire sounds.
        boss.phaseFirePoint2 = EnemyPart(go, "FirePointPhase2", new Vector3(0, 0, 2)).gameObject.AddComponent<AiTurret>();
        boss.phaseFirePoint2.audioOnFireRandom = new AudioClip[0];
        boss.phaseFirePoint2.gameObject.SetActive(false);
        boss.ascensionGeo = EnemyPart(arena, "AscensionGeo", Vector3.zero);
        boss.ascensionGeo.gameObject.SetActive(false);
        boss.abilityKillFloor = EnemyPart(arena, "KillFloor", Vector3.zero);
        boss.abilityKillFloor.gameObject.SetActive(false);
        // No final-wave objects and no final beams.
        boss.activateOnFinalWave = new GameObject[0];
        boss.finalBeams = new ArtifactZeroBeam[0];
        // The easy wave is a grizzler 6 m to -x and the hard wave a thug 6 m to +x, both 6 m
        // toward +z.
        boss.monstersEasy = new[] { BossSpawner(arena, AiSpawner.Type.Grizzler, new Vector3(-6, 0, 6)) };
        boss.monstersHard = new[] { BossSpawner(arena, AiSpawner.Type.ThugUzi, new Vector3(6, 0, 6)) };

        // The eyes stand at x -6, -2, 2 and 6, 3 m up and 6 m toward -z. Each can take damage and
        // has 10 health.
        boss.allPhase1Eyes = new Destructable[4];
        for (int i = 0; i < boss.allPhase1Eyes.Length; i++)
            boss.allPhase1Eyes[i] = BossEye(arena, "Eye" + (i + 1), new Vector3(-6 + 4 * i, 3, -6), true);
        // The main eye sits on the boss body and starts unable to take damage.
        boss.mainEyeDestructable = BossEye(go, "MainEye", Vector3.zero, false);

        // Only the first eye gets a beam.
        GameObject beam = EnemyPart(boss.allPhase1Eyes[0].gameObject, "Beam", Vector3.zero).gameObject;
        beam.tag = "LevelSpecial1";
        beam.transform.rotation = Quaternion.Euler(0, 180, 0);   // it fires along -forward: toward +z, the arena's entry
        ArtifactZeroBeam b = beam.AddComponent<ArtifactZeroBeam>();
        b.audioSource = beam.AddComponent<AudioSource>();
        b.hitFx = EnemyPart(beam, "BeamHit", Vector3.zero);
        b.hitFxPartices = b.hitFx.gameObject.AddComponent<ParticleSystem>();
        b.chargeFx = beam.AddComponent<ParticleSystem>();
        // The beam's base renderer starts disabled.
        b.baseRenderer = beam.AddComponent<MeshRenderer>();
        b.baseRenderer.enabled = false;
        // Ties the beam to the eye it hangs from.
        b.attachedDestructable = boss.allPhase1Eyes[0];

        BossBar bar = EnemyPart(arena, "BossBar", Vector3.zero).gameObject.AddComponent<BossBar>();
        bar.bar = bar.gameObject.AddComponent<UnityEngine.UI.Image>();
        // The bar and the boss hold the same array of four eyes, not copies of it.
        bar.attachedDestructables = boss.allPhase1Eyes;

        TriggerSetActive open = new GameObject("BossArena_Open").AddComponent<TriggerSetActive>();
        open.setActive = new[] { arena };
        open.setInactive = new GameObject[0];
        // The trigger stands 16 m toward +z from the arena's centre, at height 1.
        EnemyTrigger("Trigger_Boss", at + new Vector3(0, 1, 16), open);
    }

    static AiSpawner BossSpawner(GameObject arena, AiSpawner.Type type, Vector3 local)
    {
        // The name ends in the type's enum name, so the grizzler's spawner becomes
        // "Spawner_BossGrizzler". Tag 88 is the boss waves' tag.
        AiSpawner s = EnemySpawner("Spawner_Boss" + type, type, arena.transform.position + local, false, 88);
        // Parented after the world position is set, so the spawner keeps its place and goes
        // inactive along with the arena.
        s.transform.parent = arena.transform;
        // Set only on the boss spawners; no other spawner in the level sets it.
        s.huntPlayerOnSpawn = true;
        return s;
    }

    static Destructable BossEye(GameObject parent, string name, Vector3 local, bool canTakeDamage)
    {
        // A 0.8 m sphere tagged "Destructable" with 10 health, and nothing switched on or off when
        // it is smashed.
        GameObject eye = EnemyPart(parent, name, local).gameObject;
        eye.tag = "Destructable";
        eye.AddComponent<SphereCollider>().radius = 0.8f;
        DestructableArtifactEye d = eye.AddComponent<DestructableArtifactEye>();
        d.currentHealth = 10;
        d.canTakeDamage = canTakeDamage;
        d.setActiveOnSmash = new GameObject[0];
        d.setInactiveOnSmash = new GameObject[0];
        return d;
    }

    static T[] Append<T>(T[] list, params T[] more)
    {
        // A null list counts as empty, and the result is always a new array with the old entries
        // first. Example: 2 entries plus 3 more give 5, with the new ones at indices 2 to 4.
        T[] all = new T[(list == null ? 0 : list.Length) + more.Length];
        if (list != null)
            list.CopyTo(all, 0);
        // Copies more into the last more.Length slots.
        more.CopyTo(all, all.Length - more.Length);
        return all;
    }

    static AiSpawner EnemySpawner(string name, AiSpawner.Type type, Vector3 position, bool onStart, int specialTag)
    {
        // The rotation is EnemyFacing unless the caller changes it. With spawnOnStart false, the
        // spawner is left to be started by something else, such as a trigger or a wave controller.
        AiSpawner spawner = new GameObject(name).AddComponent<AiSpawner>();
        spawner.transform.position = position;
        spawner.transform.rotation = EnemyFacing;
        spawner.spawnType = type;
        spawner.spawnOnStart = onStart;
        spawner.specialTag = specialTag;
        return spawner;
    }

    static void EnemyTrigger(string name, Vector3 position, TriggerAction action)
    {
        // A 4 x 2 x 4 volume that runs the one action and no traps.
        TriggerGeneric trigger = Volume<TriggerGeneric>(name, position, new Vector3(4, 2, 4));
        trigger.triggerActions = new[] { action };
        trigger.triggerTraps = new Trap[0];
    }

    static Transform EnemyPart(GameObject parent, string name, Vector3 localPosition)
    {
        // The parent is set first and the local position second, so the offset is relative to the
        // parent. Example: Head at (0, 0.7, 0) under Hips at (0, 1, 0) ends up 1.7 m above the
        // body root.
        Transform t = new GameObject(name).transform;
        t.parent = parent.transform;
        t.localPosition = localPosition;
        return t;
    }

    // An AiController enemy: body capsule, nav agent, animator, the AI modules, a head, a fire point, a ragdoll and gibs,
    // and the common enemy's animator controller.
    public static Transform EnemyPrefab(string name, bool melee, bool ranged)
    {
        // Uses the generic AI modules. Animate with no clips of its own gives chase plus the
        // common Melee, Fire and Pain.
        GameObject go = EnemyBody<AiBehavior, AiMotion, AiCombat, AiVitals>(name, melee, ranged);
        Animate(go);
        return Engine.MakePrefab(go).transform;
    }

    // The common enemy's clips: melee, fire and pain (their triggers), whose events strike.
    static readonly (RuntimeAnimatorController.State, AiBehavior.AiState)[] EnemyClips =
    {
        AnimClip("Melee", 0.5f, AiBehavior.AiState.Melee, At(0.3f, "EventMelee")),
        AnimClip("Fire", 0.4f, AiBehavior.AiState.Shooting, At(0.2f, "EventAttack")),
        AnimClip("Pain", 0.3f, AiBehavior.AiState.Pain),
    };

    // The enemy's animator controller: the chase state, then its own clips and the common ones it has none of in their
    // place. A clip that belongs to an AI state goes back to chase at its end, where its AiAnimationChangeState (named
    // after it) picks the AI's next state, so the enemy attacks again and again; a death clip stays.
    static void Animate(GameObject go, params (RuntimeAnimatorController.State, AiBehavior.AiState)[] own)
    {
        // The Animator that EnemyBody added; the ChangeState behaviours go onto it.
        Animator anim = go.GetComponent<Animator>();
        // Chase is the first state and has no trigger.
        var states = new System.Collections.Generic.List<RuntimeAnimatorController.State> { new RuntimeAnimatorController.State { name = "chase" } };
        // The family's own clips are walked first, so on a shared trigger its clip wins and the
        // common one is skipped. Shadow's own Fire keeps the common Fire out, while Mutton, which
        // has no Fire of its own, still gets the common one.
        foreach (var (state, ends) in System.Linq.Enumerable.Concat(own, EnemyClips))
        {
            if (states.Exists(s => s.trigger == state.trigger))
                continue;
            states.Add(state);
            // Death clips (None) get no behaviour. Every other clip gets one named after it plus
            // "End", the same name AnimClip put in the state's behaviours; only a Pain end resets
            // all vitals states.
            if (ends != AiBehavior.AiState.None)
                anim.AddBehaviour(ChangeState(state.name + "End", ends, ends == AiBehavior.AiState.Pain));
        }
        // The controller is named after the GameObject.
        anim.runtimeAnimatorController = new RuntimeAnimatorController { name = go.name, states = states.ToArray() };
    }

    // A clip of that length, entered by its trigger; ends: the AI state it belongs to (None for a death clip).
    static (RuntimeAnimatorController.State, AiBehavior.AiState) AnimClip(string trigger, float length, AiBehavior.AiState ends, params AnimationEvent[] events)
    {
        // A clip tied to an AI state leads on to chase and lists its end behaviour. A None clip
        // has no next state and an empty behaviour list.
        bool back = ends != AiBehavior.AiState.None;
        return (new RuntimeAnimatorController.State { name = trigger, trigger = trigger, length = length, events = events,
            next = back ? "chase" : null, behaviours = back ? new[] { trigger + "End" } : new string[0] }, ends);
    }

    static AnimationEvent At(float time, string functionName, float parameter = 0)
    {
        // parameter defaults to 0 for events that pass none.
        return new AnimationEvent { time = time, functionName = functionName, floatParameter = parameter };
    }

    static AiAnimationChangeState ChangeState(string name, AiBehavior.AiState state, bool resetVitals)
    {
        // Made with new, not through AddComponent; Animate hands it to the Animator.
        AiAnimationChangeState s = new AiAnimationChangeState();
        s.name = name;
        s.currentStateType = state;
        // True only when Animate builds it for a Pain clip.
        s.resetAllVitalsStates = resetVitals;
        return s;
    }

    // The body of an enemy with the family's own module classes; the family sets its own fields before MakePrefab.
    static GameObject EnemyBody<TBehavior, TMotion, TCombat, TVitals>(string name, bool melee, bool ranged, bool ragdoll = true)
        where TBehavior : AiBehavior where TMotion : AiMotion where TCombat : AiCombat where TVitals : AiVitals
    {
        GameObject go = new GameObject(name);
        // The "Enemy" tag and EnemyLayer are what the AiMaster's layer masks and the Madman's note
        // about the "Enemy" tag rely on.
        go.tag = "Enemy";
        go.layer = EnemyLayer;
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        // A capsule 2 m tall and centred 1 m up spans y 0 to 2, so it stands on the root.
        body.center = new Vector3(0, 1, 0);
        body.height = 2;
        body.radius = 0.4f;
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = 4;
        go.AddComponent<AudioSource>();
        Animator anim = go.AddComponent<Animator>();

        // Hips sit 1 m up and the head 0.7 m above them, 1.7 m from the root. The fire point is
        // 1.4 m up and 0.6 m forward. The skin's two bones are the hips and the head.
        Transform hips = EnemyPart(go, "Hips", new Vector3(0, 1, 0));
        Transform head = EnemyPart(hips.gameObject, "Head", new Vector3(0, 0.7f, 0));
        Transform firePoint = EnemyPart(go, "FirePoint", new Vector3(0, 1.4f, 0.6f));
        SkinnedMeshRenderer skin = EnemyPart(go, "Mesh", Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
        skin.bones = new[] { hips, head };

        AiController cont = go.AddComponent<AiController>();
        // The controller points at the animator, head, capsule and skin built above; the cull list
        // holds only the skin.
        cont.anim = anim;
        cont.headVector = head;
        cont.bigHeadModeJoint = head;   // the "Size DOES Matter" chip's big heads
        cont.baseCollider = body;
        cont.mainRenderer = skin;
        cont.cullableRenderers = new[] { skin };
        cont.cullableMeshRenderers = new MeshRenderer[0];
        cont.soundGroups = new AiController.AiSoundGroup[0];

        go.AddComponent<AiAwareness>();
        go.AddComponent<TBehavior>().dodgeStates = new string[0];
        go.AddComponent<TMotion>();
        AiCombat combat = go.AddComponent<TCombat>();
        // The default triggers "Melee" and "Fire" are the triggers of the common clips. Families
        // reassign fireTriggers afterwards.
        combat.meleeTriggers = melee ? new[] { "Melee" } : new string[0];
        combat.fireTriggers = ranged ? new[] { "Fire" } : new string[0];
        combat.overrideSoundGroupFire = new AiController.AiSoundGroupType[0];
        combat.overrideSoundGroupMelee = new AiController.AiSoundGroupType[0];
        // 10 melee damage in a 4 m range, with shots from the ProjectileGangsterShot pool out of
        // the single fire point.
        combat.meleeDamage = 10;
        combat.meleeRange = 4;
        combat.projectilePrefab = PoolManager.PoolObject.ProjectileGangsterShot;
        combat.projectilePrefabTriggerOverride = new PoolManager.PoolObject[0];
        combat.projectileFirePoints = new[] { firePoint };
        combat.fireFx = new ParticleSystem[0];
        combat.fireLights = new Light[0];
        combat.attackTriggerChance = new float[0];
        combat.trackTargetOnUse = true;

        GibManager gibs = go.AddComponent<GibManager>();
        gibs.skinnedRenderer = skin;
        // One gib group whose counts name Gib1 and Gib8, the two gib pools that AddEnemyPools
        // adds: two generic gibs and one head gib.
        gibs.gibGroups = new[] { new GibManager.GibGroup { spawnCountGib1_generic = 2, spawnCountGib8_head = 1 } };

        AiVitals vitals = go.AddComponent<TVitals>();
        // 40 health, a pain trigger that matches the common Pain clip, 3 zhen on death from the
        // ZhenCoin pool, and double damage from explosives.
        vitals.health = 40;
        vitals.painTriggers = new[] { "Pain" };
        vitals.deathAnimationTorso = new[] { "Death" };
        vitals.gibManager = gibs;
        vitals.spawnZhen = 3;
        vitals.damageMultiplierExplosive = 2;
        vitals.fireFx = EnemyPart(go, "FireFx", new Vector3(0, 1, 0)).gameObject;
        // The burning fx part starts off.
        vitals.fireFx.SetActive(false);

        // Lassie, RocketJunkie and BigBoy pass false; every other family and EnemyPrefab keep the
        // default of true.
        if (ragdoll)
        {
            // The cap on the torn body shows (and plays its blood) on death.
            GameObject cap = EnemyPart(hips.gameObject, "DismemberCap", Vector3.zero).gameObject;
            cap.AddComponent<DismemberCap>().playOnWake = cap.AddComponent<ParticleSystem>();
            cap.SetActive(false);
            vitals.setActiveOnDeath = new[] { cap };

            AutoRagdoll limbs = go.AddComponent<AutoRagdoll>();
            limbs.skr = skin;
            // The limbs name the same joints as the two bones given to the skin: Hips as the root
            // and Head under it.
            limbs.limbs = new[]
            {
                new AutoRagdoll.Limb { jointName = "Hips", isRoot = true, direction = 1, radius = 0.3f, height = 0.8f, spawnBloodDecalOnHit = true },
                new AutoRagdoll.Limb { jointName = "Head", jointParent = "Hips", direction = 1, radius = 0.2f, height = 0.4f, spawnBloodDecalOnHit = true },
            };
        }

        go.AddComponent<AiEventReceiver>();
        return go;
    }

    // The legacy Monster: a Madman with a projectile fire point and a gib spawner, placed in the level.
    static void AddMadman(Vector3 position)
    {
        // Untagged: the game's weapons and projectiles hurt only "Enemy"-tagged AiVitals; the Monster takes hits through
        // its own TakeDamage.
        GameObject go = new GameObject("Madman");
        // Faces -z like the spawners.
        go.transform.position = position;
        go.transform.rotation = EnemyFacing;
        // Only the capsule's height is set here.
        go.AddComponent<CapsuleCollider>().height = 2;
        go.AddComponent<NavMeshAgent>().speed = 4;
        go.AddComponent<AudioSource>();
        Madman madman = go.AddComponent<Madman>();
        madman.anim = go.AddComponent<Animator>();
        // Its clips: the common enemy's melee, fire and pain clips, whose events strike through MonsterEventReciever,
        // and a death clip that stays.
        var clips = new System.Collections.Generic.List<RuntimeAnimatorController.State> { new RuntimeAnimatorController.State { name = "chase" },
            AnimClip("Death", 1, AiBehavior.AiState.None).Item1 };
        // The three common clips go in as they are, after chase and Death.
        foreach (var (state, _) in EnemyClips)
            clips.Add(state);
        madman.anim.runtimeAnimatorController = new RuntimeAnimatorController { name = "Madman", states = clips.ToArray() };
        madman.laughSource = go.AddComponent<AudioSource>();
        madman.laughSource.playOnAwake = false;
        madman.laughSource.clip = new AudioClip { name = "MadmanLaugh" };
        // The head, 1.7 m up, is also the gib spawner's decal check point and the skin's only
        // bone.
        madman.headVector = EnemyPart(go, "Head", new Vector3(0, 1.7f, 0));
        // Attack traces use only CoverLayer, the layer of the three walls that AddEnemies puts
        // round it.
        madman.attackTraceMask = 1 << CoverLayer;
        // One empty array is shared by all four sound lists.
        madman.soundSee = madman.soundPain = madman.soundDeath = madman.soundGrunt = new AudioClip[0];
        // Fire, Melee, Pain and Death match the names of states in the controller built above.
        madman.statesFire = new[] { "Fire" };
        madman.statesMelee = new[] { "Melee" };
        madman.statesPain = new[] { "Pain" };
        madman.statesSpy = new[] { "Spy" };
        madman.statesDeath = new[] { "Death" };
        // Fires from the ProjectileGangsterShot pool through a point 1.4 m up and 0.6 m forward,
        // the same place as EnemyBody's fire point.
        madman.firePoint = go.AddComponent<MonsterProjectileFire>();
        madman.firePoint.projectilePrefab = PoolManager.PoolObject.ProjectileGangsterShot;
        madman.firePoint.projectileFirePoint = EnemyPart(go, "FirePoint", new Vector3(0, 1.4f, 0.6f));
        madman.firePoint.trackTargetOnUse = true;
        // After death it spawns two generic gibs and blood decals from the DecalBlood pool.
        madman.postDeathGibSpawner = go.AddComponent<GibSpawner>();
        madman.postDeathGibSpawner.decalPrefab = PoolManager.PoolObject.DecalBlood;
        madman.postDeathGibSpawner.spawnCountGib1_generic = 2;
        madman.postDeathGibSpawner.decalSpawnCheckPosition = madman.headVector;
        madman.postDeathGibSpawner.skinnedRenderer = EnemyPart(go, "Mesh", Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer>();
        madman.postDeathGibSpawner.skinnedRenderer.bones = new[] { madman.headVector };
        go.AddComponent<MonsterEventReciever>().monster = madman;
    }

    static Transform EnemyFx(string name)
    {
        // An empty particle system made into a prefab. The AiMaster's electrocute fx and every fx
        // pool below use it.
        GameObject go = new GameObject(name);
        go.AddComponent<ParticleSystem>();
        return Engine.MakePrefab(go).transform;
    }

    // The pools the enemies spawn from, added to the level's PoolManager.
    static void AddEnemyPools()
    {
        // New pools are gathered in a list and appended in one step at the end.
        PoolManager pools = levelPools;

        GameObject shot = new GameObject("ProjectileGangsterShot");
        // The gangster shot is a 0.1 m sphere on a gravity-free rigidbody that deals 8 damage.
        shot.AddComponent<SphereCollider>().radius = 0.1f;
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<Projectile>().projectileDamage = 8;

        var add = new System.Collections.Generic.List<PoolManager.Pool>();
        add.Add(new PoolManager.Pool { type = PoolManager.PoolObject.ProjectileGangsterShot, prefab = Engine.MakePrefab(shot).transform });
        // Drone shots, sniper shots and ninja stars each come from ProjectilePool, built on the
        // projectile class given.
        add.Add(ProjectilePool<ProjectileTrackShot>(PoolManager.PoolObject.ProjectileDroneShot, 30, 6));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileShadowSniperShot, 120, 30));
        add.Add(ProjectilePool<Projectile>(PoolManager.PoolObject.ProjectileNinjaStar, 25, 8));
        PoolManager.Pool missile = ProjectilePool<JackedBruteMiniMissile>(PoolManager.PoolObject.ProjectileJackedBruteMiniMissile, 20, 10);
        // The offset curve is flat at 0 between its keys at times 0 and 10.
        missile.prefab.GetComponent<JackedBruteMiniMissile>().randomOffsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(10, 0));
        missile.prefab.GetComponent<JackedBruteMiniMissile>().homingTrackSpeed = 3;
        add.Add(missile);
        // Each listed type gets a pool of its own particle prefab, named after the type.
        foreach (PoolManager.PoolObject fx in new[] { PoolManager.PoolObject.HitGore, PoolManager.PoolObject.HitShield, PoolManager.PoolObject.FxDeathGoreFinisher, PoolManager.PoolObject.FxTeleport, PoolManager.PoolObject.DecalBlood, PoolManager.PoolObject.FxBigBoyDetonate, PoolManager.PoolObject.FxBigBoyMissileHit, PoolManager.PoolObject.FxSynMechShieldSlam,
            PoolManager.PoolObject.ProjectileSynMechRocketBarrage, PoolManager.PoolObject.ProjectileSynMechRocketBarrageFxSpawn, PoolManager.PoolObject.FxDeathGoreExplode,
            PoolManager.PoolObject.DecalBlood_SprayFloor, PoolManager.PoolObject.DecalBlood_SprayWall, PoolManager.PoolObject.DecalBlood_SprayCeiling, PoolManager.PoolObject.DecalBloodSmall })
            add.Add(new PoolManager.Pool { type = fx, prefab = EnemyFx(fx.ToString()) });
        foreach (PoolManager.PoolObject gib in new[] { PoolManager.PoolObject.Gib1, PoolManager.PoolObject.Gib8 })
        {
            // Each gib is a 0.2 m box on a rigidbody, with a bounce, its particle fx, an audio
            // source and a splat clip.
            GameObject g = new GameObject(gib.ToString());
            g.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
            g.AddComponent<Rigidbody>();
            GibBounce bounce = g.AddComponent<GibBounce>();
            bounce.fx = g.AddComponent<ParticleSystem>();
            g.AddComponent<AudioSource>();
            bounce.bloodSounds = new[] { new AudioClip { name = "GibSplat" } };
            add.Add(new PoolManager.Pool { type = gib, prefab = Engine.MakePrefab(g).transform });
        }

        // The zhen coins that dead enemies drop; the player vacuums them up.
        GameObject coin = new GameObject("ZhenCoin");
        SphereCollider coinTrigger = coin.AddComponent<SphereCollider>();
        // A trigger sphere of 0.3 m.
        coinTrigger.isTrigger = true;
        coinTrigger.radius = 0.3f;
        PickupZhen zhen = coin.AddComponent<PickupZhen>();
        zhen.vacuumPickup = true;
        // Vacuum pickup, with no further actions on pickup.
        zhen.triggerOnPickup = new TriggerAction[0];
        add.Add(new PoolManager.Pool { type = PoolManager.PoolObject.ZhenCoin, prefab = Engine.MakePrefab(coin).transform });

        // Any type the PoolManager already has keeps its existing pool and the new one is dropped,
        // so repeat calls of EnemySetup add no duplicates.
        foreach (PoolManager.Pool p in pools.pools)
            add.RemoveAll(a => a.type == p.type);
        // Append returns a fresh array, with the old pools kept in order ahead of the new ones.
        pools.pools = Append(pools.pools, add.ToArray());
    }
}
