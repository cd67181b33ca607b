// The test level's world: trigger volumes with their TriggerActions, doors and a keyed door, hazards,
// a destructible, a checkpoint, a level exit, ... as inspector data, each job in its own lane beside the player's
// start (the player stands at the origin looking along +z).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void AddWorld(GameObject player)
    {
        levelHud.uiLoadingScreen = Child("LevelLoadingScreen", levelHud.transform);
        levelHud.uiLoadingScreen.SetActive(false);
        WorldScripting();
        WorldDoors();
        WorldHazards(player);
        WorldDestructible();
        WorldCheckpoints();
        WorldLevelEnd(player.GetComponent<PlayerController>());
    }

    // Lane x = 10: walking into a one-shot trigger raises a lift, closes a gate and shows a message; a switch
    // further on teleports the player ahead, where a last trigger loads the next level.
    static void WorldScripting()
    {
        TriggerGeneric trigger = Volume<TriggerGeneric>("ScriptTrigger", new Vector3(10, 1, 5), new Vector3(4, 3, 1));
        TriggerMover lift = Box("ScriptLift", new Vector3(10, 0, 12), new Vector3(3, 0.2f, 3)).AddComponent<TriggerMover>();
        lift.gameObject.AddComponent<AudioSource>();
        lift.deltaTranslate = new Vector3(0, 3, 0);
        lift.setActiveOnActivation = new GameObject[0];
        lift.postTrigger = new TriggerAction[0];
        TriggerSetActive gate = new GameObject("GateControl").AddComponent<TriggerSetActive>();
        gate.setActive = new[] { Box("Gate", new Vector3(10, 1, 8), new Vector3(4, 3, 0.2f)) };
        gate.setActive[0].SetActive(false);
        gate.setInactive = new GameObject[0];
        TriggerMessageActivated message = new GameObject("ScriptMessage").AddComponent<TriggerMessageActivated>();
        message.message = "THE LIFT RISES";
        trigger.triggerActions = new TriggerAction[] { lift, gate, message };
        trigger.triggerTraps = new Trap[0];

        TriggerGenericSwitch button = Volume<TriggerGenericSwitch>("TeleportSwitch", new Vector3(10, 1, 20), new Vector3(2, 3, 1));
        button.tag = "Interactive";
        button.gameObject.AddComponent<AudioSource>();
        button.switchModelTeratek = Child("Teratek", button.transform);
        button.switchModelIndustrial = Child("Industrial", button.transform);
        button.switchModelHightek = Child("Hightek", button.transform);
        button.switchModelSewer = Child("Sewer", button.transform);
        button.switchModelAnimations = new Animation[0];
        button.meshRenderers = new SkinnedMeshRenderer[0];
        button.singleUse = false;
        TriggerTeleport teleport = new GameObject("Teleport").AddComponent<TriggerTeleport>();
        teleport.doFadeFx = false;
        teleport.resetMovement = true;
        teleport.goToTransform = new GameObject("TeleportTarget").transform;
        teleport.goToTransform.position = new Vector3(10, 1.1f, 40);
        button.triggerActions = new TriggerAction[] { teleport };

        TriggerGeneric exit = Volume<TriggerGeneric>("NextLevelTrigger", new Vector3(10, 1, 45), new Vector3(4, 3, 1));
        TriggerGotoLevel gotoLevel = new GameObject("GotoNextLevel").AddComponent<TriggerGotoLevel>();
        gotoLevel.loadScene = LevelData.e1_sceneid[1];
        exit.triggerActions = new TriggerAction[] { gotoLevel };
        exit.triggerTraps = new Trap[0];

        WorldScriptingWalkIns();
    }

    // Walk-ins, lane x = 4, z = 20..40: a message trigger; a multi-use trigger that drops a trap door and
    // raises a pillar (twice at most); a teleporter pad sending the player to z = 55.
    static void WorldScriptingWalkIns()
    {
        Volume<TriggerMessage>("WalkInMessage", new Vector3(4, 1, 22), new Vector3(3, 3, 1)).message = "MIND THE GAP";

        TriggerGeneric traps = Volume<TriggerGeneric>("TrapTrigger", new Vector3(4, 1, 27), new Vector3(3, 3, 1));
        traps.isMultiUse = true;
        TrapDoor trapDoor = Box("TrapDoorPanel", new Vector3(6.5f, 1, 30), new Vector3(1, 2, 0.2f)).AddComponent<TrapDoor>();
        trapDoor.gameObject.AddComponent<AudioSource>();
        trapDoor.offset = new Vector3(0, -3, 0);
        traps.triggerTraps = new Trap[] { trapDoor };
        TrapPillarMover pillar = Box("Pillar", new Vector3(7, 0, 27), new Vector3(1, 1, 1)).AddComponent<TrapPillarMover>();
        pillar.gameObject.AddComponent<AudioSource>();
        pillar.firstStateHeight = 2;
        pillar.secondaryStateHeight = 4;
        pillar.moverSoundStart = pillar.moverSoundLoop = pillar.moverSoundEnd = new AudioClip { name = "pillar" };
        traps.triggerActions = new TriggerAction[] { pillar };

        Teleporter pad = Volume<Teleporter>("TeleporterPad", new Vector3(4, 1, 34), new Vector3(3, 3, 1));
        pad.destination = new GameObject("TeleporterDestination").transform;
        pad.destination.position = new Vector3(4, 1.1f, 55);
        pad.teleportSource = pad.gameObject.AddComponent<AudioSource>();
        pad.teleportSound = new AudioClip { name = "teleport" };
    }

    // Lane x = -10: a plain door, then a door that needs the blue key.
    static void WorldDoors()
    {
        WorldDoor("Door", new Vector3(-10, 1, 5), Inventory.KeyType.NotSet);
        WorldDoor("BlueDoor", new Vector3(-10, 1, 12), Inventory.KeyType.Blue);

        // Further on (z = 22) a big door that needs the green key; its collider box blocks the way while it is shut.
        BigDoor big = Volume<BigDoor>("BigDoor", new Vector3(-10, 1, 22), new Vector3(4, 3, 3));
        big.needsKey = Inventory.KeyType.Green;
        big.audioSource = big.gameObject.AddComponent<AudioSource>();
        big.anim = big.gameObject.AddComponent<Animator>();
        big.colliderBox = Child("BigDoorBlock", big.transform);
        big.colliderBox.AddComponent<BoxCollider>().size = new Vector3(4, 3, 0.5f);
        big.keyIndicatorRed = Child("BigDoorKeyRed", big.transform);
        big.keyIndicatorGreen = Child("BigDoorKeyGreen", big.transform);
        big.keyIndicatorBlue = Child("BigDoorKeyBlue", big.transform);
    }

    static Door WorldDoor(string name, Vector3 position, Inventory.KeyType key)
    {
        Door door = Volume<Door>(name, position, new Vector3(4, 3, 3));
        door.needsKey = key;
        door.audioSource = door.gameObject.AddComponent<AudioSource>();
        door.leftSlider = Child(name + "Left", door.transform).transform;
        door.rightSlider = Child(name + "Right", door.transform).transform;
        // Each slider's panel fills its half of the doorway and blocks it until the slider has moved aside.
        BoxCollider panel = door.leftSlider.gameObject.AddComponent<BoxCollider>();
        panel.center = new Vector3(1, 0, 0);
        panel.size = new Vector3(2, 3, 0.5f);
        panel = door.rightSlider.gameObject.AddComponent<BoxCollider>();
        panel.center = new Vector3(-1, 0, 0);
        panel.size = new Vector3(2, 3, 0.5f);
        door.baseRenderers = new Renderer[0];
        door.automapDoor = Child<MeshRenderer>(name + "Automap", door.transform);
        door.keyIndicatorRed = Child(name + "KeyRed", door.transform);
        door.keyIndicatorGreen = Child(name + "KeyGreen", door.transform);
        door.keyIndicatorBlue = Child(name + "KeyBlue", door.transform);
        foreach (GameObject indicator in new[] { door.keyIndicatorRed, door.keyIndicatorGreen, door.keyIndicatorBlue })
            indicator.SetActive(false);
        return door;
    }

    // Lane x = 20: a pain zone, a fire and an electric zone, then a kill wall with an enemy standing in it.
    // Beside it (x = 26) a barrel that the player can shoot: its explosion reaches the player and an enemy near it,
    // not one further off.
    static void WorldHazards(GameObject player)
    {
        Volume<TriggerPlayerPain>("PainZone", new Vector3(20, 1, 5), new Vector3(4, 3, 3));
        Volume<TriggerKillWall>("KillWall", new Vector3(20, 1, 15), new Vector3(4, 3, 1));
        Transform enemy = Object.Instantiate(EnemyPrefab("EnemyInKillWall", false, false), new Vector3(21.5f, 0, 15), Quaternion.identity);
        enemy.name = "EnemyInKillWall";
        enemy.gameObject.AddComponent<Rigidbody>().isKinematic = true; // trigger volumes meet only bodies

        // Between them a fire: it burns the player over time and sets an enemy standing in it alight.
        GameObject fire = Volume<DamageOverTime>("FireZone", new Vector3(20, 1, 9.5f), new Vector3(4, 3, 2)).gameObject;
        fire.GetComponent<DamageOverTime>().damageSound = new AudioClip[0];
        fire.AddComponent<FireDamage>();
        Transform burning = Object.Instantiate(EnemyPrefab("EnemyInFire", false, false), new Vector3(21.5f, 0, 9.5f), Quaternion.identity);
        burning.name = "EnemyInFire";
        burning.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        // Past the fire an electric zone, shocking an enemy standing in it.
        Volume<ElectricDamage>("ElectricZone", new Vector3(20, 1, 12), new Vector3(4, 3, 2));
        Transform shocked = Object.Instantiate(EnemyPrefab("EnemyInShock", false, false), new Vector3(21.5f, 0, 12), Quaternion.identity);
        shocked.name = "EnemyInShock";
        shocked.gameObject.AddComponent<Rigidbody>().isKinematic = true;

        DestructableBarrel barrel = Box("HazardBarrel", new Vector3(26, 1.8f, 24), new Vector3(1, 1, 1)).AddComponent<DestructableBarrel>();
        barrel.tag = "Destructable";
        barrel.audioSource = barrel.gameObject.AddComponent<AudioSource>();
        barrel.detonationFx = Child<ParticleSystem>("BarrelFx", barrel.transform);
        barrel.setActiveOnSmash = new GameObject[0];
        barrel.setInactiveOnSmash = new GameObject[0];
        Object.Instantiate(EnemyPrefab("EnemyNearBarrel", false, false), new Vector3(28, 0, 25), Quaternion.identity).name = "EnemyNearBarrel";
        Object.Instantiate(EnemyPrefab("EnemyFarFromBarrel", false, false), new Vector3(28, 0, 36), Quaternion.identity).name = "EnemyFarFromBarrel";

        GameObject explosion = new GameObject("FxExplosiveBarrelExplosion");
        ExplosiveDamage damage = explosion.AddComponent<ExplosiveDamage>();
        damage.damageApplicationCurve = new AnimationCurve();
        damage.disableAfterTime = 1f;
        levelPools.pools = Append(levelPools.pools, new PoolManager.Pool { type = PoolManager.PoolObject.FxExplosiveBarrelExplosion, prefab = Engine.MakePrefab(explosion).transform });
        // Explosions hurt the player as well as the enemies.
        levelAi.maskExplosiveDamage = levelAi.maskExplosiveDamage | (1 << player.layer);

        WorldScriptedHazards();
        WorldCrusher();
    }

    // The crusher, lane x = 20, z = 28..32: walking under it starts its music section and lowers it (a mover);
    // its moving block is a Rigidbody (the engine sends collision messages only with one), so coming down on the
    // grounded player ends it into its cinematic actor; a taller crate beside the player, met first, bursts.
    static void WorldCrusher()
    {
        TriggerGeneric under = Volume<TriggerGeneric>("CrusherTrigger", new Vector3(20, 1, 29.5f), new Vector3(4, 3, 1));
        MusicByte music = new GameObject("CrusherMusic").AddComponent<MusicByte>();
        music.section = new MusicController.MusicSection { intro = new AudioClip { name = "crusher_intro" }, loop = new AudioClip { name = "crusher_loop" },
            end = new AudioClip { name = "crusher_end" } };
        CrusherE1M9 crusher = Box("Crusher", new Vector3(20, 4.5f, 31), new Vector3(4, 1, 4)).AddComponent<CrusherE1M9>();
        Rigidbody body = crusher.gameObject.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.constraints = RigidbodyConstraints.FreezeAll;
        TriggerMover press = crusher.gameObject.AddComponent<TriggerMover>();
        press.gameObject.AddComponent<AudioSource>();
        press.deltaTranslate = new Vector3(0, -2.8f, 0);
        press.setActiveOnActivation = new GameObject[0];
        press.postTrigger = new TriggerAction[0];
        crusher.cinematicActor = new GameObject("CrusherCinematic");
        crusher.cinematicActor.SetActive(false);
        under.triggerActions = new TriggerAction[] { music, press };
        under.triggerTraps = new Trap[0];

        CrateExplodeE1M9 crate = Box("CrusherCrate", new Vector3(21.5f, 1.5f, 31), new Vector3(0.8f, 3, 0.8f)).AddComponent<CrateExplodeE1M9>();
        crate.spawnFx = Engine.MakePrefab(new GameObject("CrateBurst")).transform;
    }

    // The scripted hazards, in the free space at x = -15..-25, z = 20..40: a trigger at x = -25 sets off a
    // sequence of explosions around an enemy further on; at x = -15 a highway trap whose red wall gives way to a
    // passing car while the player stands in it, and the car's trigger kills the player.
    static void WorldScriptedHazards()
    {
        TriggerGeneric blasts = Volume<TriggerGeneric>("BlastTrigger", new Vector3(-25, 1, 22), new Vector3(4, 3, 1));
        TriggerSequenceExplode sequence = new GameObject("BlastSequence").AddComponent<TriggerSequenceExplode>();
        sequence.explosionActor = PoolManager.PoolObject.FxExplosiveBarrelExplosion;
        sequence.spawnPoints = new[] { new GameObject("BlastPoint").transform };
        sequence.spawnPoints[0].position = new Vector3(-25, 1, 36);
        sequence.explosionDuration = 1f;
        sequence.timeBetweenBooms = 0.4f;
        blasts.triggerActions = new TriggerAction[] { sequence };
        blasts.triggerTraps = new Trap[0];
        Object.Instantiate(EnemyPrefab("EnemyInBlasts", false, false), new Vector3(-25, 0, 37), Quaternion.identity).name = "EnemyInBlasts";

        TrapHighwayCars highway = Volume<TrapHighwayCars>("HighwayTrap", new Vector3(-15, 1, 26), new Vector3(4, 3, 8));
        highway.wallNoPass = new[] { Child("HighwayWallRed", highway.transform) };
        highway.wallPass = new[] { Child("HighwayWallGreen", highway.transform) };
        highway.wallPass[0].SetActive(false);
        highway.startPos = new Vector3(-12, 0, 0);
        highway.endPos = new Vector3(12, 0, 0);
        highway.carObject = Child("HighwayCar", highway.transform).transform;
        highway.carObject.localPosition = highway.startPos;
        highway.carRenderers = Child("HighwayCarBody", highway.carObject);
        highway.carRenderers.SetActive(false);
        highway.flybySound = highway.carObject.gameObject.AddComponent<AudioSource>();
        BoxCollider carBox = highway.carObject.gameObject.AddComponent<BoxCollider>();
        carBox.size = new Vector3(2, 2, 8);
        carBox.isTrigger = true;
        TriggerGeneric car = highway.carObject.gameObject.AddComponent<TriggerGeneric>();
        car.triggerActions = new TriggerAction[] { highway.carObject.gameObject.AddComponent<TriggerKillPlayer>() };
        car.triggerTraps = new Trap[0];
    }

    // Lane x = -20: a crate in the player's line of fire; broken, it shows its broken state and opens a
    // hatch through its destructable sequence. The car's barricade stands here too, as the level's one sequencer
    // holds its sequence.
    static void WorldDestructible()
    {
        Destructable crate = Box("Crate", new Vector3(-20, 1.8f, 6), new Vector3(1, 1, 1)).AddComponent<Destructable>();
        crate.tag = "Destructable";
        crate.currentHealth = 30;
        crate.audioSource = crate.gameObject.AddComponent<AudioSource>();
        crate.playOnSmash = new[] { new AudioClip { name = "smash" } };
        crate.fxOnSmash = Child<ParticleSystem>("CrateFx", crate.transform);
        GameObject broken = Child("CrateBroken", crate.transform);
        broken.SetActive(false);
        crate.setActiveOnSmash = new[] { broken };
        crate.setInactiveOnSmash = new[] { Child("CrateWhole", crate.transform) };
        crate.useDestructableSequence = "crates";
        TriggerSetActive hatch = new GameObject("HatchControl").AddComponent<TriggerSetActive>();
        hatch.setActive = new GameObject[0];
        hatch.setInactive = new[] { Box("Hatch", new Vector3(-20, 1, 12), new Vector3(3, 3, 0.2f)) };

        // In the car's way, 30 m ahead of it, a barricade that only the car's chainguns break; a message says so.
        Destructable barricade = Box("CarBarricade", StationVehicle + new Vector3(-30, 1, 3), new Vector3(1, 3, 4)).AddComponent<Destructable>();
        barricade.tag = "Destructable";
        barricade.currentHealth = 100;
        barricade.onlyTakesDamageFromCar = true;
        barricade.takeDamageFromEnemyProjecitles = false;
        barricade.setActiveOnSmash = barricade.setInactiveOnSmash = new GameObject[0];
        barricade.useDestructableSequence = "barricade";
        TriggerMessageActivated down = new GameObject("BarricadeDown").AddComponent<TriggerMessageActivated>();
        down.message = "barricade down";

        DestructableSequencer sequencer = new GameObject("DestructableSequencer").AddComponent<DestructableSequencer>();
        sequencer.seq = new[] { new DestructableSequencer.Sequence { seqName = "crates", triggerActions = new TriggerAction[] { hatch } },
            new DestructableSequencer.Sequence { seqName = "barricade", triggerActions = new TriggerAction[] { down } } };
    }

    // Lane x = 30: the level's spawns (0 at the start, 1 at the checkpoint), the checkpoint volume and a crate
    // beyond it (an actor whose state the checkpoint keeps).
    static void WorldCheckpoints()
    {
        new GameObject("CheckpointController").AddComponent<CheckpointController>();
        WorldSpawn(0, new Vector3(0, 0.1f, 0));
        WorldSpawn(1, new Vector3(30, 0.1f, 5));
        Volume<TriggerCheckpoint>("Checkpoint", new Vector3(30, 1, 5), new Vector3(4, 3, 1)).actorWorldIndex = 1;
        Destructable crate = Box("CheckpointCrate", new Vector3(30, 0.5f, 25), new Vector3(1, 1, 1)).AddComponent<Destructable>();
        crate.tag = "Destructable";
        crate.actorWorldIndex = 2;
        crate.audioSource = crate.gameObject.AddComponent<AudioSource>();
        crate.setActiveOnSmash = new GameObject[0];
        crate.setInactiveOnSmash = new[] { Child("CheckpointCrateWhole", crate.transform) };

        // Further lane x = 30, z = -20..-40 (walked along +z): a developer respawn point, then a trigger whose action is
        // a manual checkpoint at spawn 2.
        Volume<TriggerSetRespawnPoint>("RespawnPoint", new Vector3(30, 1, -32), new Vector3(4, 3, 1));
        WorldSpawn(2, new Vector3(30, 0.1f, -24));
        TriggerGeneric manual = Volume<TriggerGeneric>("ManualCheckpointTrigger", new Vector3(30, 1, -25), new Vector3(4, 3, 1));
        TriggerManualCheckpoint checkpoint = manual.gameObject.AddComponent<TriggerManualCheckpoint>();
        checkpoint.attachedToSpawnId = 2;
        checkpoint.actorWorldIndex = 3;
        manual.triggerActions = new TriggerAction[] { checkpoint };
        manual.triggerTraps = new Trap[0];
    }

    static void WorldSpawn(int id, Vector3 position)
    {
        GameObject spawn = new GameObject("PlayerSpawn" + id);
        spawn.tag = "PlayerSpawn";
        spawn.transform.position = position;
        spawn.AddComponent<PlayerSpawn>().spawnId = id;
    }

    // The level's next level; the end tally; a level exit ahead in lane
    // x = 35 and a purge switch (used with the use key) in lane x = -30.
    static void WorldLevelEnd(PlayerController pc)
    {
        Object.FindObjectOfType<LevelInstance>().nextLevel = LevelData.e1_names[1];

        EndTally(pc);

        Volume<TriggerExitLevel>("LevelExit", new Vector3(35, 1, 5), new Vector3(4, 3, 1));

        PurgeSwitch purge = Volume<PurgeSwitch>("PurgeSwitch", new Vector3(-30, 1, 3), new Vector3(4, 3, 3));
        purge.gameObject.AddComponent<AudioSource>();
        purge.interactPrompt = "PURGE";
        purge.lightToBlink = Child<Light>("PurgeLight", purge.transform);
        purge.deathSound = new AudioClip { name = "purge" };
        purge.activateOnDeath = new GameObject[0];
        purge.destroyOnDeath = new Destructable[0];
        purge.screenAnimator = Child<MeshRenderer>("PurgeScreen", purge.transform).gameObject.AddComponent<AnimateScreen>();
        purge.screenAnimator.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "PurgeScreen" };
        purge.playJukebox = false;
    }

    // The end tally, which is the HUD's end-level display: its header, badges and time, and the next-level and
    // main-menu buttons.
    static void EndTally(PlayerController pc)
    {
        UiEndLevelTally tally = pc.endLevelDisplay.AddComponent<UiEndLevelTally>();
        Transform t = tally.transform;
        tally.header = Child("TallyHeader", t);
        tally.badgeTapes = Child("TallyTapes", t);
        tally.badgeChips = Child("TallyChips", t);
        tally.badgeKills = Child("TallyKills", t);
        tally.textTapes = Label("TallyTapesText", tally.badgeTapes.transform);
        tally.textChips = Label("TallyChipsText", tally.badgeChips.transform);
        tally.textKills = Label("TallyKillsText", tally.badgeKills.transform);
        tally.textTime = Label("TallyTime", t);
        Button next = Child<Button>("TallyNextLevel", t);
        next.onClick.AddListener(tally.ProceedToNextLevel);
        Button menu = Child<Button>("TallyMainMenu", t);
        menu.onClick.AddListener(tally.ProceedToMainMenu);
        tally.endButtons = new[] { next.gameObject, menu.gameObject };
        foreach (GameObject part in new[] { tally.header, tally.badgeTapes, tally.badgeChips, tally.badgeKills, tally.textTime.gameObject, next.gameObject, menu.gameObject })
            part.SetActive(false);
        tally.soundHeaderAppear = new AudioClip { name = "tally_header" };
        tally.soundBadgeAppear = new AudioClip { name = "tally_badge" };
        levelHud.uiEndLevelTally = tally;
    }
}
