/*
 * Tests drive enemies in the level at build index 5 (and the arena level it leads to) by stepping
 * the engine frame by frame and then checking spawns, awareness, attacks, damage, deaths and level
 * outcomes. StartLevel loads the scene, StepTo moves the player and lets time pass, Spawned finds
 * a spawner's enemy, and Until polls an outcome each frame up to a time limit. The family tests
 * start with WakeFamily, which sends console output into the log field, and they must end with
 * AssertNoErrors, which puts the console back and fails on any logged error line. Every check
 * reads the shared singletons (PlayerController.main, AiMaster.main, PoolManager.main,
 * LevelInstance.main) at the moment it runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The enemies' jobs in the test level (example/LevelEnemies.cs): the enemy area lies behind the player's start.
public class EnemyTests : GameTest
{
    /// <summary>
    /// The five frames after the load let the scene's objects run their start-up before a test
    /// looks them up; the first test expects the thug to stand at its spawner by then.
    /// </summary>
    static void StartLevel()
    {
        SceneManager.LoadScene(5);
        Engine.RunFrames(5);
    }

    /// <summary>
    /// Reads PlayerController.main on each use rather than keeping a transform, so after the arena
    /// level loads it gives whatever player main holds then.
    /// </summary>
    static Transform Player { get { return PlayerController.main.transform; } }

    // The player steps to a place (as walking there would end), and the frames run on.
    static void StepTo(Vector3 position, float seconds = 0.2f)
    {
        Player.position = position;
        // The default 0.2 seconds is enough for the test that steps onto a spawn trigger and
        // expects its enemy right after.
        Engine.RunSeconds(seconds);
    }

    static AiController Spawned(string spawner)
    {
        // Returns the first match in allAi order, or null when none exists. Destroyed entries
        // (Unity null) and scene-placed enemies without a spawner are skipped, which is why
        // WakeFamily finds those by object name instead.
        return AiMaster.main.allAi.FirstOrDefault(c => c != null && c.parentSpawner != null && c.parentSpawner.name == spawner);
    }

    [Fact]
    public void LevelStartAndTriggerSpawnEnemies_ClearedTagGroupFiresItsTrigger()
    {
        StartLevel();
        AiController thug = Spawned("Spawner_Thug");
        Assert.NotNull(thug);
        Assert.Equal(GameObject.Find("Spawner_Thug").transform.position, thug.transform.position);
        // The grizzler's spawner waits for its trigger, so only the thug exists at the start.
        Assert.Null(Spawned("Spawner_Grizzler"));

        StepTo(GameObject.Find("Trigger_Grizzler").transform.position);
        AiController grizzler = Spawned("Spawner_Grizzler");
        Assert.NotNull(grizzler);
        Assert.Equal(Scenes.EnemyGroupTag, grizzler.specialTag);
        // GameObject.Find only returns active objects, so the barrier must be looked up now,
        // before the kill deactivates it.
        GameObject barrier = GameObject.Find("GroupBarrier");

        // 100 damage kills the group's only tagged enemy, and clearing the group deactivates the
        // barrier at once, without running any frames.
        grizzler.vitals.TakeDamage(100, Player, grizzler.transform.position);
        Assert.False(grizzler.vitals.isAlive);
        Assert.False(barrier.activeSelf);
        Assert.Equal(1, LevelInstance.main.killedEnemies);
        // A spawner whose enemy has died reports state 1; the damage test checks the same value on
        // the thug's spawner.
        Assert.Equal(1, GameObject.Find("Spawner_Grizzler").GetComponent<AiSpawner>().GetActorState());
    }

    // The small level's arena trigger leads to the arenas' level (Battle Alley), which holds no other enemies.
    static void StartArenaLevel()
    {
        StartLevel();
        // Three seconds give the scene change time to finish; the next assert confirms that the
        // arena level is active.
        StepTo(GameObject.Find("Trigger_ArenaLevel").transform.position, 3);
        Assert.Equal(Scenes.ArenaLevel, SceneManager.GetActiveScene().buildIndex);
        // The extra frames let the new scene's objects start, as StartLevel does.
        Engine.RunFrames(5);
    }

    [Fact]
    public void WaveEndsWhenItsEnemiesAreDead_ThenTheNextBegins_ThenTheLevelEnds()
    {
        StartArenaLevel();
        StepTo(GameObject.Find("Trigger_WaveArena").transform.position);
        WaveController waves = WaveController.main;
        Assert.NotNull(waves);
        // The first wave's spawner produces its enemy within nine seconds of the trigger; the
        // second wave's spawner must still be empty.
        Engine.RunSeconds(9);
        AiController first = Spawned("Spawner_Wave1");
        Assert.NotNull(first);
        Assert.Null(Spawned("Spawner_Wave2"));

        Engine.RunSeconds(5);
        // Waves count from 0, so the first wave is still running while its enemy lives.
        Assert.Equal(0, waves.currentWave);
        int zhen = PlayerController.main.inventory.currentZhen;
        // Death kills directly, without going through damage.
        first.vitals.Death();
        Engine.RunSeconds(0.6f);
        // 0.6 seconds after the last enemy of wave 0 dies, the controller has moved on to wave 1.
        Assert.Equal(1, waves.currentWave);
        // For example, with 200 zhen before the kill the player must hold 1700 to 1800 after it.
        Assert.InRange(PlayerController.main.inventory.currentZhen, zhen + 1500, zhen + 1600);   // the bonus, and the coins dropped near the player
        // The next wave's spawner needs about 24 seconds before its enemy appears.
        Engine.RunSeconds(24);
        AiController second = Spawned("Spawner_Wave2");
        Assert.NotNull(second);
        Engine.RunSeconds(3);
        second.vitals.Death();
        Engine.RunSeconds(4);
        // Four seconds after the last wave's enemy dies, the pickup text announces the end; three
        // seconds later the level is no longer active.
        Assert.Equal("all waves complete!", UiController.main.uiSpecialPickup.baseText.text);
        Engine.RunSeconds(3);
        Assert.False(CassetteController.main.levelIsActive);
    }

    [Fact]
    public void EndlessArenaSpawnsUntilItsTimedEvent_ThenTheLevelEndsWhenAllAreDead()
    {
        StartArenaLevel();
        StepTo(GameObject.Find("Trigger_EndlessArena").transform.position);
        Engine.RunSeconds(3);
        int spawned = AiMaster.main.allAi.Count(c => c.parentSpawner != null && c.parentSpawner.name == "Spawner_Endless");
        // Three seconds after the trigger the endless spawner must have produced at least four
        // enemies.
        Assert.True(spawned >= 4);
        Engine.RunSeconds(3);
        int all = AiMaster.main.allAi.Count(c => c.parentSpawner != null && c.parentSpawner.name == "Spawner_Endless");
        Engine.RunSeconds(2);
        // The count taken at six seconds stays the same two seconds later, which shows that
        // spawning has stopped.
        Assert.Equal(all, AiMaster.main.allAi.Count(c => c.parentSpawner != null && c.parentSpawner.name == "Spawner_Endless"));
        // ToArray loops over a copy, so the loop is unaffected if Death changes allAi. It kills
        // every enemy in the arena level, not only the endless ones.
        foreach (AiController c in AiMaster.main.allAi.ToArray())
            c.vitals.Death();
        Engine.RunSeconds(1.5f);
        Assert.Equal("you survived!", UiController.main.uiSpecialPickup.baseText.text);
        // The survival message shows while the level stays active, and the level ends about five
        // seconds later.
        Assert.True(CassetteController.main.levelIsActive);
        Engine.RunSeconds(5);
        Assert.False(CassetteController.main.levelIsActive);
    }

    [Fact]
    public void EnemyWakesOnSight_ChasesWithItsAgent_MeleeHurtsThePlayer()
    {
        StartLevel();
        // Deactivating the thug also keeps it from seeing the player during this test.
        Spawned("Spawner_Thug").gameObject.SetActive(false);   // its shots would hurt the player too
        StepTo(GameObject.Find("Trigger_Grizzler").transform.position);
        AiController grizzler = Spawned("Spawner_Grizzler");
        Engine.RunSeconds(1);
        // At the trigger the player is outside the grizzler's view, so a second passes without it
        // waking.
        Assert.Null(grizzler.awareness.currentTarget);

        // A point twelve units along the enemy's facing, lifted 1.1 units (the same lift used by
        // every step in front of an enemy), puts the player in plain view.
        Vector3 front = grizzler.transform.position + grizzler.transform.forward * 12 + new Vector3(0, 1.1f, 0);
        StepTo(front, 0.5f);
        Assert.Equal(Player, grizzler.awareness.currentTarget);
        Assert.True(grizzler.agent.enabled);

        float distance = Vector3.Distance(grizzler.transform.position, Player.position);
        // The limit of 400 * FrameTime seconds allows at most 400 frames for the chase to reach
        // melee range.
        Assert.True(Until(() => grizzler.anim.GetBool("Melee"), 400 * Engine.FrameTime));
        // Of the roughly twelve units between them, the agent must have closed more than six
        // before the melee started.
        Assert.True(Vector3.Distance(grizzler.transform.position, Player.position) < distance - 6);

        // The melee clip's event strikes; the clip's end picks the next state, so the enemy strikes again.
        int health = PlayerController.main.vitalsComponent.currentHealth;
        Engine.RunSeconds(0.4f);
        // After 0.4 seconds exactly one strike has landed, for the enemy's meleeDamage.
        Assert.Equal(health - grizzler.combat.meleeDamage, PlayerController.main.vitalsComponent.currentHealth);
        Engine.RunSeconds(1);
        // Within another second a second strike has cost more health.
        Assert.True(PlayerController.main.vitalsComponent.currentHealth < health - grizzler.combat.meleeDamage);
    }

    [Fact]
    public void EnemyWakesOnHearingAShot_RangedAttackSpawnsItsProjectileFromThePool()
    {
        StartLevel();
        AiController thug = Spawned("Spawner_Thug");
        // Ten units behind the thug, outside its view, so a second passes without it waking.
        StepTo(thug.transform.position - thug.transform.forward * 10 + new Vector3(0, 1.1f, 0), 1);
        Assert.Null(thug.awareness.currentTarget);

        PlayerController.main.inventory.ammoHeavyBullets = 5;
        // Ammunition and WeaponReady make the current weapon ready to fire without waiting for its
        // own clip's event.
        PlayerController.main.weaponManager.currentWeapon.GetComponent<WeaponEventReciever>().WeaponReady();
        Engine.SetMouseButton(0, true);
        // The left mouse button is held for a single frame, which is enough for one shot.
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.RunSeconds(0.5f);
        // The shot's noise wakes the thug and sets the player as its target.
        Assert.Equal(Player, thug.awareness.currentTarget);

        Assert.True(Until(() => thug.anim.GetBool("Fire"), 400 * Engine.FrameTime));

        // The fire clip's event.
        Engine.RunSeconds(0.25f);
        // Single throws unless exactly one pooled projectile belongs to the thug, so only one shot
        // has been fired so far.
        Projectile shot = PoolManager.main.GetComponentsInChildren<Projectile>().Single(p => p.sender == thug.transform);
        Assert.Equal("ProjectileGangsterShot(Clone)", shot.name);
        float distance = Vector3.Distance(shot.transform.position, Player.position);
        Engine.Step();
        // One frame later the shot is nearer the player, so it flies toward its target.
        Assert.True(Vector3.Distance(shot.transform.position, Player.position) < distance);
    }

    [Fact]
    public void DamageLowersHealthWithMultipliers_DeathRagdollsCountsTheKill_CorpseGibs()
    {
        StartLevel();
        AiController thug = Spawned("Spawner_Thug");
        // GetAliveAi is read before any damage so the kill can be checked as a drop of exactly
        // one.
        int alive = AiMaster.main.GetAliveAi();
        Vector3 hit = thug.transform.position + new Vector3(0, 1, 0);
        thug.vitals.TakeDamage(10, Player, hit);
        // The thug starts at 40, so 10 damage leaves 30.
        Assert.Equal(30, thug.vitals.health);
        // Exactly one damage number must sit at the hit point, showing the amount dealt.
        FxDamageNumber number = Object.FindObjectsOfType<FxDamageNumber>().Single(n => n.transform.position == hit);
        Assert.Equal("10", number.GetComponent<TextMesh>().text);
        // Taking damage makes the attacker the enemy's target.
        Assert.Equal(Player, thug.awareness.currentTarget);
        thug.vitals.TakeExplosiveDamage(10, Player, hit, false);
        // Explosive damage of 10 takes 20: 30 - 20 = 10.
        Assert.Equal(10, thug.vitals.health);
        Engine.RunSeconds(0.2f);

        int coins = PoolManager.main.GetComponentsInChildren<PickupZhen>().Length;
        // 15 damage against the 10 health left kills the thug.
        thug.vitals.TakeDamage(15, Player, hit);
        Assert.False(thug.vitals.isAlive);
        Assert.Equal(1, LevelInstance.main.killedEnemies);
        Assert.Equal(1, thug.parentSpawner.GetActorState());
        Assert.False(thug.agent.enabled);
        Assert.False(thug.anim.enabled);
        // The animator is disabled, but its Death parameter stays readable and set.
        Assert.True(thug.anim.GetBool("Death"));
        Assert.Equal(alive - 1, AiMaster.main.GetAliveAi());
        // A kill drops three coin pickups into the pool.
        Assert.Equal(coins + 3, PoolManager.main.GetComponentsInChildren<PickupZhen>().Length);
        Transform limb = thug.transform.Find("Hips");
        Assert.NotNull(limb.GetComponent<Rigidbody>());
        // The ragdoll limb gets a Rigidbody and a corpse response that points back at its
        // controller.
        Assert.Equal(thug, limb.GetComponent<AiCorpseResponse>().cont);
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(), t => t.name == "DecalBlood_SprayFloor(Clone)");
        Assert.True(limb.Find("DismemberCap").GetComponent<ParticleSystem>().isPlaying);

        // The corpse takes hits on its limbs until it bursts into gibs.
        limb.GetComponent<AiCorpseResponse>().HitResponse(30, Player, limb.position);
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(), t => t.name == "Gib8(Clone)");
        // Gibbing removes the enemy from allAi, and the next frame the object is destroyed, since
        // Unity destroys objects at the end of a frame.
        Assert.DoesNotContain(thug, AiMaster.main.allAi);
        Engine.Step();
        Assert.True(thug == null);
        // The gibbing does not count the kill a second time.
        Assert.Equal(1, LevelInstance.main.killedEnemies);
        Engine.RunSeconds(2);   // the gibs land and splat
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(), t => t.name == "DecalBloodSmall(Clone)");
        Assert.True(number == null);   // the number shrinks away in its second
    }

    [Fact]
    public void FireBurnsTheEnemyUntilItDies()
    {
        StartLevel();
        AiController thug = Spawned("Spawner_Thug");
        // A fire hit of 4 sets the enemy burning and turns on its fire effect.
        thug.vitals.TakeDamageFire(4, Player, thug.transform.position);
        Assert.True(thug.vitals.isOnFire);
        Assert.True(thug.vitals.fireFx.activeSelf);
        Engine.RunSeconds(1);
        // From 40 health, the fire must have cost at least ten within a second without killing.
        Assert.InRange(thug.vitals.health, 1, 30);
        Engine.RunSeconds(4);
        // Five seconds in all are enough for the burn to kill.
        Assert.False(thug.vitals.isAlive);
        Assert.Equal(1, LevelInstance.main.killedEnemies);
    }

    [Fact]
    public void ElectricBlastElectrocutesTheEnemy_DamageOverTimeUntilTheClipEnds()
    {
        StartLevel();
        AiController thug = Spawned("Spawner_Thug");
        // The last argument true makes the blast electric.
        thug.vitals.TakeExplosiveDamage(4, Player, thug.transform.position, true);
        Assert.True(thug.vitals.beingElectrocuted);
        Assert.True(thug.anim.GetBool("Electrocuted"));
        Engine.RunSeconds(1);
        int health = thug.vitals.health;
        // At most 31 means it has lost at least 9 of its 40 within the second.
        Assert.InRange(health, 1, 31);
        // SendMessage calls EventStopElectro the way the clip's event would; after it, health
        // stays the same for a full second.
        thug.SendMessage("EventStopElectro");   // the electrocuted clip's event
        Engine.RunSeconds(1);
        Assert.Equal(health, thug.vitals.health);
        // A second blast with nothing to stop it goes on until the enemy is dead.
        thug.vitals.TakeExplosiveDamage(4, Player, thug.transform.position, true);
        Engine.RunSeconds(5);
        Assert.False(thug.vitals.isAlive);
    }

    [Fact]
    public void LegacyMonsterSeesChasesShootsAndHits_TakesDamageDiesAndGibs()
    {
        StartLevel();
        // The madman is placed in the scene rather than spawned, so it is found by its type.
        Madman madman = Object.FindObjectOfType<Madman>();
        Engine.RunSeconds(0.5f);
        Assert.Null(madman.currentTarget);

        // Fifteen units straight ahead wakes it at once, with its wake-up animation and laugh.
        StepTo(madman.transform.position + madman.transform.forward * 15 + new Vector3(0, 1.1f, 0));
        Assert.Equal(Player, madman.currentTarget);
        Assert.True(madman.anim.GetBool("WakeUp"));
        Assert.True(madman.laughSource.isPlaying);

        // Within ten seconds it fires at least one pooled projectile.
        Assert.True(Until(() => PoolManager.main.GetComponentsInChildren<Projectile>().Any(p => p.sender == madman.transform), 10));   // the fire clip's event

        float distance = Vector3.Distance(madman.transform.position, Player.position);
        Assert.True(Until(() => madman.anim.GetBool("Melee"), 15));
        // It closed more than ten of the fifteen units before its melee started.
        Assert.True(Vector3.Distance(madman.transform.position, Player.position) < distance - 10);
        // The melee clip's event (a fire clip may cut a melee clip short): a frame in which the player loses the melee
        // damage.
        int health = PlayerHealth;
        bool struck = false;
        // The per-frame health drop is compared with meleeDamage, and health is re-read every
        // frame so drops from separate frames are never added up; once one frame matches, struck
        // stays true. For example, with health at 1000 and a meleeDamage of 20, a frame that
        // lowers it to 980 sets struck.
        Assert.True(Until(() => { struck |= health - PlayerHealth == madman.meleeDamage; health = PlayerHealth; return struck; }, 3));

        // Damage equal to its starting health kills it and silences the laugh.
        madman.TakeDamage(madman.startingHealth, Player);
        Assert.True(madman.isDead);
        Assert.True(madman.anim.GetBool("Death"));
        Assert.False(madman.laughSource.isPlaying);
        // Any further damage to the dead body bursts it into gibs, and the object is gone the next
        // frame.
        madman.TakeDamage(12, Player);
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(), t => t.name == "Gib1(Clone)");
        Engine.Step();
        Assert.True(madman == null);
    }

    [Fact]
    public void ArtifactZeroSpawnsAndAttacks_EyesFillTheBossBar_PhaseTwo_EndSequence()
    {
        StartLevel();
        StepTo(GameObject.Find("Trigger_Boss").transform.position, 1);
        ArtifactZero boss = ArtifactZero.main;
        Assert.NotNull(boss);
        // Entering the trigger creates the boss and a single enemy tagged 88.
        Assert.Equal(1, AiMaster.main.GetControllerCountByTag(88));   // the easy wave

        // Within a few seconds it starts an attack: a rock barrier, a green wall or the eyes' beams.
        ArtifactZeroBeam beam = Object.FindObjectOfType<ArtifactZeroBeam>();
        bool attacked = false;
        for (int i = 0; i < 40 && !attacked; i++)
        {
            Engine.RunSeconds(0.5f);
            attacked = boss.abilityRockwall1.isPlaying || boss.abilityGreenWall.activeSelf || beam.chargeFx.isPlaying;
        }
        Assert.True(attacked);

        UnityEngine.UI.Image bar = Object.FindObjectOfType<BossBar>().bar;
        Assert.Equal(1f, bar.fillAmount);
        boss.allPhase1Eyes[0].TakeDamage(5, Player);
        Engine.RunSeconds(0.1f);
        // The bar shows the eyes' remaining health over their total: 5 damage on one eye leaves 35
        // of 40, checked to three decimals.
        Assert.Equal(35f / 40f, bar.fillAmount, 3);

        // The main eye can't be hurt while phase-1 eyes remain.
        Assert.False(boss.mainEyeDestructable.canTakeDamage);
        foreach (Destructable eye in boss.allPhase1Eyes)
            eye.TakeDamage(10, Player);
        Engine.RunSeconds(0.5f);
        Assert.True(boss.isInPhase2);
        Assert.False(boss.shieldPhase1.activeSelf);
        Assert.True(boss.phaseFirePoint2.gameObject.activeSelf);
        Assert.True(boss.mainEyeDestructable.canTakeDamage);
        // Phase 2 drops the shield, enables the second fire point, makes the main eye vulnerable
        // and leaves no active enemy tagged 88.
        Assert.Equal(0, AiMaster.main.allAi.Count(c => c.gameObject.activeSelf && c.specialTag == 88));

        boss.mainEyeDestructable.TakeDamage(10, Player);
        // The arena is found right after the killing hit and before any frame runs, while it is
        // still active, because Find skips inactive objects.
        GameObject arena = GameObject.Find("BossArena");
        Engine.RunSeconds(4);
        Assert.False(arena.activeSelf);
        // GetComponentsInChildren(true) includes inactive pool children, so the explosion counts
        // even if it has already been deactivated.
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(true), t => t.name == "FxLauncherRocketExplode(Clone)");
    }

    // ---------------------------------------------------------------- the enemy families

    // The family's enemy, woken by the player stepping into its view at that distance; the log is kept from here on.
    // stands: it does not walk (as a static one), so it keeps that distance.
    AiController WakeFamily(string family, float distance, float seconds = 1, bool stands = false)
    {
        StartLevel();
        // These five families come from spawners named "Spawner_" plus the family; every other
        // family is a scene object with the family's name.
        AiController c = family == "Mutton" || family == "Sloth" || family == "Turret" || family == "Drone" || family == "SynMech"
            ? Spawned("Spawner_" + family) : GameObject.Find(family).GetComponent<AiController>();
        log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        // With 1000 health the player survives the attacks for as long as the test watches.
        PlayerController.main.vitalsComponent.currentHealth = 1000;   // the player stands the attacks while the test watches
        // The |= keeps an enemy that is already static static; stands can only turn the flag on.
        c.motion.isStatic |= stands;
        StepTo(c.transform.position + c.transform.forward * distance + new Vector3(0, 1.1f, 0), seconds);
        // Every family test needs its enemy awake, so the wake is checked here, before the test's
        // own checks.
        Assert.Equal(Player, c.awareness.currentTarget);
        return c;
    }

    /// <summary>
    /// xUnit makes a new test object for each test, so each family test has its own log, set by
    /// WakeFamily.
    /// </summary>
    System.IO.StringWriter log;

    void AssertNoErrors()
    {
        // The real standard output is restored, with AutoFlush, before the assert, so a failure
        // does not leave the console writing into the log.
        System.Console.SetOut(new System.IO.StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        // Each distinct line that starts with "Error:" goes into the compared string, so any
        // logged error fails the test and appears in the failure message.
        Assert.Equal("", string.Join("\n", log.ToString().Split('\n').Where(l => l.StartsWith("Error:")).Distinct()));
    }

    static int PlayerHealth { get { return PlayerController.main.vitalsComponent.currentHealth; } }

    // Runs frames until the outcome shows, for at most that many seconds; whether it showed.
    static bool Until(System.Func<bool> outcome, float seconds)
    {
        // The outcome is checked before every step, for at most seconds / FrameTime steps, and
        // once more on return, so a stateful lambda such as the madman's strike check gets one
        // extra call.
        for (int i = 0; i < seconds / Engine.FrameTime && !outcome(); i++)
            Engine.Step();
        return outcome();
    }

    static int Spawns(string pooled, Transform sender = null)
    {
        // Inactive pool children count too. With a sender given, only clones whose Projectile was
        // sent by it are counted.
        return PoolManager.main.GetComponentsInChildren<Transform>(true).Count(t => t.name == pooled + "(Clone)" && (sender == null || t.GetComponent<Projectile>().sender == sender));
    }

    [Fact]
    public void Family_Mutton_BeamBurnsThePlayer_MissileVolleys_DeathLeavesItsPup()
    {
        AiController mutton = WakeFamily("Mutton", 12, stands: true);   // up close it would strike
        // Within 30 seconds at least three of its mini missiles are out.
        Assert.True(Until(() => Spawns("ProjectileJackedBruteMiniMissile", mutton.transform) >= 3, 30));   // its missile clip's volley
        MuttonCombat combat = mutton.GetComponent<MuttonCombat>();
        Assert.True(Until(() => combat.beamRenderer.enabled, 30));   // its beam clip's events
        int health = PlayerHealth;
        Engine.RunSeconds(0.4f);
        // With the beam on, 0.4 seconds lower the player's health.
        Assert.True(PlayerHealth < health);
        mutton.vitals.TakeDamage(100, Player, mutton.transform.position);
        // Killing the mutton leaves its pup, and the extra half second lets any errors from the
        // death reach the log.
        Assert.NotNull(GameObject.Find("MuttonPup(Clone)"));
        Engine.RunSeconds(0.5f);
        AssertNoErrors();
    }

    [Fact]
    public void Family_Sloth_DetonatesAfterItsDelay_LeavingItsLegs()
    {
        AiController sloth = WakeFamily("Sloth", 12);
        sloth.vitals.TakeDamage(45, Player, sloth.transform.position);
        Engine.RunSeconds(0.5f);
        Assert.True(sloth != null);
        Engine.RunSeconds(1);
        // After 45 damage the sloth still exists half a second later but is gone a second after
        // that, leaving its legs and one gore explosion.
        Assert.True(sloth == null);
        Assert.NotNull(GameObject.Find("SlothLegs(Clone)"));
        Assert.Equal(1, Spawns("FxDeathGoreExplode"));
        AssertNoErrors();
    }

    [Fact]
    public void Family_Turret_FiresVolleysAtItsTarget()
    {
        AiController turret = WakeFamily("Turret", 12);
        Engine.RunSeconds(3);
        Assert.True(Spawns("ProjectileGangsterShot", turret.transform) >= 6);
        // In three seconds it fires at least six shots and never leaves its spawner's position.
        Assert.Equal(turret.transform.position, GameObject.Find("Spawner_Turret").transform.position);
        AssertNoErrors();
    }

    [Fact]
    public void Family_Drone_TurnsToItsTargetAndShoots()
    {
        AiController drone = WakeFamily("Drone", 12);
        int health = PlayerHealth;
        Assert.True(Until(() => Spawns("ProjectileDroneShot", drone.transform) == 1, 10));   // its fire clip's event
        // After its first shot the player must lose at least 12 health within ten seconds, which
        // takes repeated attacks.
        Assert.True(Until(() => PlayerHealth <= health - 12, 10));   // the clip's end starts the next attack: shot again and again
        AssertNoErrors();
    }

    [Fact]
    public void Family_Lassie_JumpsForward_DiesIntoASuicideRunThatDetonates()
    {
        AiController lassie = WakeFamily("Lassie", 12);
        LassieCombat combat = lassie.GetComponent<LassieCombat>();
        // The result is ignored: this only waits up to a second for a jump started by the wake to
        // end, so the next check sees a new jump start.
        Until(() => !combat.isThrusting, 1);   // a jump from the wake ends; the next one starts
        Assert.True(Until(() => combat.isThrusting, 10));   // its jump clip's event
        Vector3 before = lassie.transform.position;
        Engine.RunSeconds(0.5f);
        // Half a second of jumping moves it more than three units.
        Assert.True(Vector3.Distance(before, lassie.transform.position) > 3);
        lassie.vitals.TakeDamage(45, Player, lassie.transform.position);
        // Lethal damage starts its self-destruct animation instead of a plain death; three seconds
        // later it is destroyed with one detonation effect.
        Assert.True(lassie.anim.GetBool("SelfDestruct"));
        Engine.RunSeconds(3);   // its self-destruct clip's event starts the run
        Assert.True(lassie == null);
        Assert.Equal(1, Spawns("FxBigBoyDetonate"));
        AssertNoErrors();
    }

    [Fact]
    public void Family_MadmanAi_RunsStraightAtItsTarget()
    {
        AiController madman = WakeFamily("MadmanAi", 20);
        Engine.RunSeconds(2);
        // Starting twenty units away, two seconds later it is within fourteen.
        Assert.True(Vector3.Distance(madman.transform.position, Player.position) < 14);
        AssertNoErrors();
    }

    [Fact]
    public void Family_Ripper_BeamBurnsThePlayer_ShotsTrackTheTarget()
    {
        AiController ripper = WakeFamily("Ripper", 12, stands: true);   // up close its beam would start inside the player
        Assert.True(Until(() => Spawns("ProjectileDroneShot", ripper.transform) == 1, 30));   // its charged shot clip's event
        // Its tracking shot is aimed at the player.
        Assert.Equal(Player, PoolManager.main.GetComponentsInChildren<ProjectileTrackShot>().Single(p => p.sender == ripper.transform).target);
        RipperCombat combat = ripper.GetComponent<RipperCombat>();
        Assert.True(Until(() => combat.beamRenderer.enabled, 30));   // its beam clip's events
        int health = PlayerHealth;
        Engine.RunSeconds(0.4f);
        Assert.True(PlayerHealth < health);
        AssertNoErrors();
    }

    [Fact]
    public void Family_RocketJunkie_ThrustsForward_DeadItSpinsAway()
    {
        AiController junkie = WakeFamily("RocketJunkie", 12);
        RocketJunkieCombat combat = junkie.GetComponent<RocketJunkieCombat>();
        // As with the lassie, this waits out a thrust started by the wake.
        Until(() => !combat.isThrusting, 1);   // a thrust from the wake ends; the next one starts
        Assert.True(Until(() => combat.isThrusting, 10));   // its thrust clip's event
        Vector3 before = junkie.transform.position;
        Engine.RunSeconds(0.5f);
        Assert.True(Vector3.Distance(before, junkie.transform.position) > 2);
        junkie.vitals.TakeDamage(45, Player, junkie.transform.position);
        before = junkie.transform.position;
        Engine.RunSeconds(0.6f);   // its death clip's thrust
        // After lethal damage its death clip moves it more than five units in 0.6 seconds.
        Assert.True(Vector3.Distance(before, junkie.transform.position) > 5);
        AssertNoErrors();
    }

    [Fact]
    public void Family_Shadow_SnipesFromAfar_ThrowsStarsUpClose()
    {
        AiController shadow = WakeFamily("Shadow", 35);
        // At 35 units it snipes; stepping to twelve units makes it throw stars, and seven must
        // come out.
        Assert.True(Until(() => Spawns("ProjectileShadowSniperShot", shadow.transform) == 1, 6));
        StepTo(shadow.transform.position + shadow.transform.forward * 12 + new Vector3(0, 1.1f, 0));
        Assert.True(Until(() => Spawns("ProjectileNinjaStar", shadow.transform) == 7, 10));   // its star clip's event
        AssertNoErrors();
    }

    [Fact]
    public void Family_StreetCleaner_TracksSoundWithItsSpeed()
    {
        AiController cleaner = WakeFamily("StreetCleaner", 20, 0.4f);
        AudioSource tracks = cleaner.GetComponent<StreetCleanerMotion>().tankTracksSound;
        // The tracks' volume must rise above zero within 40 frames of its moving off.
        Assert.True(Until(() => tracks.volume > 0, 40 * Engine.FrameTime));
        AssertNoErrors();
    }

    [Fact]
    public void Family_Overseer_TeleportsInEnemies_FiresMissiles_DiesWithItsTanks()
    {
        AiController overseer = WakeFamily("Overseer", 15);
        Engine.RunSeconds(5);
        Assert.NotEmpty(overseer.GetComponent<OverseerCombat>().spawnedEnemies);
        Assert.True(Spawns("ProjectileJackedBruteMiniMissile", overseer.transform) >= 3);
        overseer.vitals.TakeDamage(100, Player, overseer.transform.position);
        // 100 damage does not kill the overseer while its tanks stand; breaking every tank kills
        // it within 0.1 seconds and clears the enemies it brought in.
        Assert.True(overseer.vitals.isAlive);
        foreach (Destructable tank in overseer.GetComponent<OverseerCombat>().tanks)
            tank.TakeDamage(10, Player);
        Engine.RunSeconds(0.1f);
        Assert.False(overseer.vitals.isAlive);
        Assert.Empty(overseer.GetComponent<OverseerCombat>().spawnedEnemies);
        Engine.RunSeconds(3.5f);
        // About 3.5 seconds after death it is destroyed with one detonation effect.
        Assert.True(overseer == null);
        Assert.Equal(1, Spawns("FxBigBoyDetonate"));
        AssertNoErrors();
    }

    [Fact]
    public void BigBoy_ShootsShieldsItsEscort_DeadItsDeathClipBlowsItUp()
    {
        AiController bigBoy = WakeFamily("BigBoy", 12);
        Assert.True(Until(() => Spawns("ProjectileGangsterShot", bigBoy.transform) == 1, 10));   // its fire clip's event

        // Its support clip, which it picks with three enemies about it (the level has one), sends its event.
        AiController escort = GameObject.Find("BigBoyEscort").GetComponent<AiController>();
        // With only one escort in the level it would not pick this clip itself, so the trigger is
        // set directly.
        bigBoy.anim.SetTrigger("SupportDrone");
        Engine.RunSeconds(0.5f);
        int health = escort.vitals.health;
        escort.vitals.TakeDamage(10, Player, escort.transform.position);
        Assert.Equal(health, escort.vitals.health);
        // While shielded, the escort loses no health and shows the shield hit effect.
        Assert.Equal(PoolManager.PoolObject.HitShield, escort.vitals.GetHitFxObject());

        bigBoy.vitals.TakeDamage(200, Player, bigBoy.transform.position);
        Assert.False(bigBoy.vitals.isAlive);
        Assert.True(bigBoy.anim.GetBool("Death"));
        escort.vitals.TakeDamage(10, Player, escort.transform.position);
        // With the big boy dead the shield is gone and the escort's 10 damage lands.
        Assert.Equal(health - 10, escort.vitals.health);
        Engine.RunSeconds(1.5f);   // its death clip's event starts the timed explosion
        Assert.True(bigBoy != null);
        Engine.RunSeconds(1);
        // Still present 1.5 seconds after death, it is destroyed a second later with one
        // detonation.
        Assert.True(bigBoy == null);
        Assert.Equal(1, Spawns("FxBigBoyDetonate"));
        AssertNoErrors();
    }

    [Fact]
    public void SynMech_WeakPointsBreakItsShield_AttacksAndBots_HalfWayPhase_Dies()
    {
        AiController mech = WakeFamily("SynMech", 35, stands: true);   // far off it calls its bots most
        Assert.True(Until(() => mech.GetComponent<SynMechCombat>().aliveBots.Count > 0, 30));   // its spawn clip's event
        // Single throws unless exactly one bot is alive.
        AiController bot = mech.GetComponent<SynMechCombat>().aliveBots.Single();
        Engine.RunSeconds(0.2f);
        Assert.Equal(Player, bot.awareness.currentTarget);

        // Its body can't be hit until both weak points have brought the shield generator down.
        Assert.False(mech.baseCollider.enabled);
        // The player's magnums shoot each weak point from in front of it.
        SynMechWeakPointShield[] weak = mech.GetComponentsInChildren<SynMechWeakPointShield>();
        foreach (SynMechWeakPointShield w in weak)
        {
            Assert.False(mech.baseCollider.enabled);
            // The player is placed ten units in front of the weak point along the mech's facing,
            // 0.7 units lower, turned 180 degrees from the mech's yaw so the shots head back at
            // it.
            PlayerController.main.SetPosition(w.transform.position + mech.transform.forward * 10 - new Vector3(0, 0.7f, 0), mech.transform.eulerAngles.y + 180, false);
            Engine.SetMouseButton(0, true);
            // Fire is held until the weak point is destroyed (Unity null) or four seconds pass.
            Until(() => w == null, 4);
            Engine.SetMouseButton(0, false);
        }
        // Only once both weak points are gone is the body's collider enabled.
        Assert.True(mech.baseCollider.enabled);

        SynMechVitals vitals = (SynMechVitals)mech.vitals;
        vitals.TakeDamage(1000, Player, mech.transform.position);
        Assert.True(vitals.halfWayFire.activeSelf);
        // 1000 damage lights the half-way fire, but the mech is not yet half-way dead.
        Assert.False(vitals.IsHalfWayDead());
        vitals.TakeDamage(1500, Player, mech.transform.position);
        Assert.True(vitals.IsHalfWayDead());
        Assert.True(mech.anim.GetBool("HalfWay"));
        // Becoming half-way dead sets its HalfWay animation and kills its bot.
        Assert.False(bot.vitals.isAlive);
        vitals.TakeDamage(800, Player, mech.transform.position);
        // 800 damage at half rate takes 400, so the mech had 500 left after the first 2500.
        Assert.Equal(100, vitals.health);   // half way it takes half damage
        vitals.TakeDamage(200, Player, mech.transform.position);
        // 200 at half rate takes the last 100, which kills it and counts one kill.
        Assert.False(vitals.isAlive);
        Assert.Equal(1, LevelInstance.main.killedEnemies);
        AssertNoErrors();
    }
}
