// The test level's world (issue 10): trigger volumes with their TriggerActions, doors and a keyed door, hazards,
// a destructible, a checkpoint, a level exit, ... as inspector data, each job in its own lane beside the player's
// start (the player stands at the origin looking along +z).
using UnityEngine;

public static partial class Scenes
{
    static partial void AddWorld(GameObject player)
    {
        levelHud.uiLoadingScreen = Child("LoadingScreen", levelHud.transform);
        levelHud.uiLoadingScreen.SetActive(false);
        WorldScripting();
        WorldDoors();
        WorldHazards();
        WorldDestructible();
        WorldCheckpoints();
    }

    static T Volume<T>(string name, Vector3 position, Vector3 size) where T : Component
    {
        GameObject volume = Box(name, position, size);
        volume.GetComponent<BoxCollider>().isTrigger = true;
        return volume.AddComponent<T>();
    }

    // Job 1, lane x = 10: walking into a one-shot trigger raises a lift, closes a gate and shows a message; a switch
    // further on teleports the player ahead, where a last trigger loads the next level.
    static void WorldScripting()
    {
        TriggerGeneric trigger = Volume<TriggerGeneric>("ScriptTrigger", new Vector3(10, 1, 5), new Vector3(4, 3, 1));
        TriggerMover lift = Box("Lift", new Vector3(10, 0, 12), new Vector3(3, 0.2f, 3)).AddComponent<TriggerMover>();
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
    }

    // Job 2, lane x = -10: a plain door, then a door that needs the blue key.
    static void WorldDoors()
    {
        WorldDoor("Door", new Vector3(-10, 1, 5), Inventory.KeyType.NotSet);
        WorldDoor("BlueDoor", new Vector3(-10, 1, 12), Inventory.KeyType.Blue);
    }

    static Door WorldDoor(string name, Vector3 position, Inventory.KeyType key)
    {
        Door door = Volume<Door>(name, position, new Vector3(4, 3, 3));
        door.needsKey = key;
        door.audioSource = door.gameObject.AddComponent<AudioSource>();
        door.leftSlider = Child(name + "Left", door.transform).transform;
        door.rightSlider = Child(name + "Right", door.transform).transform;
        door.baseRenderers = new Renderer[0];
        door.automapDoor = Child<MeshRenderer>(name + "Automap", door.transform);
        door.keyIndicatorRed = Child(name + "KeyRed", door.transform);
        door.keyIndicatorGreen = Child(name + "KeyGreen", door.transform);
        door.keyIndicatorBlue = Child(name + "KeyBlue", door.transform);
        foreach (GameObject indicator in new[] { door.keyIndicatorRed, door.keyIndicatorGreen, door.keyIndicatorBlue })
            indicator.SetActive(false);
        return door;
    }

    // Job 3, lane x = 20: a pain zone, then a kill wall.
    static void WorldHazards()
    {
        Volume<TriggerPlayerPain>("PainZone", new Vector3(20, 1, 5), new Vector3(4, 3, 3));
        Volume<TriggerKillWall>("KillWall", new Vector3(20, 1, 15), new Vector3(4, 3, 1));
    }

    // Job 4, lane x = -20: a crate in the player's line of fire; broken, it shows its broken state and opens a
    // hatch through its destructable sequence.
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
        DestructableSequencer sequencer = new GameObject("DestructableSequencer").AddComponent<DestructableSequencer>();
        sequencer.seq = new[] { new DestructableSequencer.Sequence { seqName = "crates", triggerActions = new TriggerAction[] { hatch } } };
    }

    // Job 5, lane x = 30: the level's spawns (0 at the start, 1 at the checkpoint) and the checkpoint volume.
    static void WorldCheckpoints()
    {
        new GameObject("CheckpointController").AddComponent<CheckpointController>();
        WorldSpawn(0, new Vector3(0, 0.1f, 0));
        WorldSpawn(1, new Vector3(30, 0.1f, 5));
        Volume<TriggerCheckpoint>("Checkpoint", new Vector3(30, 1, 5), new Vector3(4, 3, 1)).actorWorldIndex = 1;
    }

    static void WorldSpawn(int id, Vector3 position)
    {
        GameObject spawn = new GameObject("PlayerSpawn" + id);
        spawn.tag = "PlayerSpawn";
        spawn.transform.position = position;
        spawn.AddComponent<PlayerSpawn>().spawnId = id;
    }
}
