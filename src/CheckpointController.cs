/*
 * Saves and restores checkpoint progress through UserPersistentData.upd. CheckpointReached copies
 * level, player, weapon, actor and automap state into the checkpoint record and saves it.
 * LoadLastCheckpoint clears the scene, respawns the player and reads that state back in roughly
 * the same order. Awake keeps the first instance and indexes the tagged spawn points by spawnId,
 * and one frame after Start the scene either resumes the saved checkpoint or uses spawn 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckpointController : MonoBehaviour
{
    public PlayerSpawn[] checkpointSpawns = new PlayerSpawn[0];
    public static CheckpointController main;
    public bool verboseDebugging = false;
    [HideInInspector]
    public bool isReloadingCheckpoint;
    
    void Awake()
    {
        // The existing instance is kept and the newcomer destroys itself, so it never rebuilds the
        // spawn list.
        if(main != null)
        {
            Destroy(gameObject);
            return;
        }
        main = this;
        PopulateSpawns();
    }

    /// <summary>
    /// Sizes the array by the number of objects tagged PlayerSpawn and puts each object in the slot
    /// that matches its spawnId. An id outside 0 to count−1 is never placed and leaves a slot null,
    /// e.g. spawns with ids 0, 1 and 5 give three slots, and slot 2 stays null.
    /// </summary>
    void PopulateSpawns()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("PlayerSpawn");
        checkpointSpawns = new PlayerSpawn[objs.Length];
        for(int i = 0; i < checkpointSpawns.Length; i++)
        {   
            for(int x = 0; x < objs.Length; x++)
            {
                if(objs[x].GetComponent<PlayerSpawn>().spawnId == i)
                {
                    checkpointSpawns[i] = objs[x].GetComponent<PlayerSpawn>();
                    break;
                }
            }
        }
    }

    void Start()
    {
        StartCoroutine(DelayStarting());
    }

    IEnumerator DelayStarting()
    {
        // Waits one frame before it reads the saved checkpoint id. An id of 0 counts as no
        // checkpoint, and the player starts from spawn 0.
        yield return null;
        if(UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId > 0)
            LoadLastCheckpoint();
        else
            checkpointSpawns[0].UseSpawn();
    }

    public void ClearCheckpoints()
    {
        UserPersistentData.upd.ClearCheckpointSave();
    }
    void Update()
    {
        // Holding Left Shift, N and S while pressing F wipes every save and reloads the current
        // scene.
        if(Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.N) && Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.F))
        {
            UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("DEBUG: Nuking profile saves!!", 2.5f);
            UserPersistentData.upd.ClearAllSaves();
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }

    // DO NOT USE OFTEN!!
    public void PurgeCommonObjects() // (all within the entire scene, doesn't stop to see if their parents matter)
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject g in enemies)
        {
            // Each enemy is removed from AiMaster before its object is destroyed.
            AiMaster.main.RemoveAi(g.GetComponent<AiController>());
            Destroy(g);
        }
        GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
        foreach(GameObject g in items)
        {
            Destroy(g);
        }
    }

    void VerboseLog(string log)
    {
        if(verboseDebugging)
            Debug.Log("CHECKPOINT: " + log);
    }
    public void LoadLastCheckpoint()
    {
        // Check if the countdown expired, to go to the ending scene instead
        if(PaxController.main && PaxController.main.CountdownExpired())
        {
            if(JukeboxChunk.lastChunk)
                JukeboxChunk.lastChunk.EndChunk();
            PaxController.main.ResetCountdown();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            SceneManager.LoadScene(19);
            return;
        }

        // The current vehicle is told about the load before anything in the scene is purged.
        if(PlayerController.main.currentVehicle != null)
            PlayerController.main.currentVehicle.LoadingCheckpoint();

        // Set before any teardown, and cleared by ResetIsLoadingCheckpoint 0.75 s after the fade
        // begins.
        isReloadingCheckpoint = true;

        VerboseLog("Purging");
        PurgeCommonObjects();
        PoolManager.main.Purge();
        VerboseLog("Purging complete");
        // Part of the reset: the player's capsule radius goes back to 0.5.
        PlayerController.main.GetComponent<CapsuleCollider>().radius = 0.5f;

        VerboseLog("Checking UPD");
        // An id above the spawn count ends the load here, after the purge but before any state is
        // restored. An id equal to the count passes this check but uses no spawn.
        if(UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId > checkpointSpawns.Length)
            return;
        if(UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId < checkpointSpawns.Length)
            checkpointSpawns[UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId].UseSpawn();
        LevelInstance.main.secondsPlayed = UserPersistentData.upd.upd_checkpoint.secondsPlayed;
        

        VerboseLog("Loading from UPD");
        // Checkpoint data loads before core data, the reverse of the save order in
        // CheckpointReached.
        UserPersistentData.upd.LoadAll_Checkpoint();
        UserPersistentData.upd.LoadAll_Core();
        if(AutomapGeometry.main)
            AutomapGeometry.main.LoadFromCheckpoint();

        VerboseLog("Loading actor states");
        LoadActorStates();

        VerboseLog("Setting Skill");
        GameSkill.currentSkill = UserPersistentData.upd.upd_checkpoint.upd_checkpoint_currentSkill;

        VerboseLog("Player Controller reset");
        // Powerups are reset rather than restored, while vitals and inventory come back from save
        // data.
        PlayerController.main.playerPowerupComponent.Reset();
        VerboseLog("Player Controller loading from save data");
        PlayerController.main.vitalsComponent.LoadFromSaveData();
        PlayerController.main.inventory.LoadFromSaveData();
        VerboseLog("Setting killcount");
        LevelInstance.main.killedEnemies = UserPersistentData.upd.upd_checkpoint.killcount;

        VerboseLog("Setting weapon");
        Inventory.WeaponType checkpointLoadWeapon = (Inventory.WeaponType)UserPersistentData.upd.upd_checkpoint.upd_checkpoint_currentWeapon;
        // A saved weapon of None or MicroMissileLauncher is replaced with Magnums before the
        // forced equip.
        if(checkpointLoadWeapon == Inventory.WeaponType.None || checkpointLoadWeapon == Inventory.WeaponType.MicroMissileLauncher)
            checkpointLoadWeapon = Inventory.WeaponType.Magnums;
        PlayerController.main.weaponManager.EquipWeaponForced(checkpointLoadWeapon);

        VerboseLog("Preparing fadeout");
        UiController.main.fader.FadeElementOut();
        StartCoroutine(ResetIsLoadingCheckpoint());
    }

    IEnumerator ResetIsLoadingCheckpoint()
    {
        yield return new WaitForSeconds(0.75f);
        isReloadingCheckpoint = false;
    }

    /// <summary>
    /// Writes play time, scene build index, skill, checkpoint id, kill count and the current weapon
    /// as an int into the checkpoint record. Vitals, inventory and actors then store their own
    /// state, and the automap results are copied when an automap exists. Core data is saved before
    /// checkpoint data, and verbose only controls the on-screen prompt.
    /// </summary>
    public void CheckpointReached(bool verbose, int checkpointId)
    {
        // From current PD, access global level data

        UserPersistentData.upd.upd_checkpoint.secondsPlayed = LevelInstance.main.secondsPlayed;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_currentLevelBuildIndex = SceneManager.GetActiveScene().buildIndex;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_currentSkill = GameSkill.currentSkill;
        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId = checkpointId;
        UserPersistentData.upd.upd_checkpoint.killcount = LevelInstance.main.killedEnemies;

        UserPersistentData.upd.upd_checkpoint.upd_checkpoint_currentWeapon = (int)PlayerController.main.weaponManager.currentWeaponType;

        PlayerController.main.vitalsComponent.SetSaveData();
        PlayerController.main.inventory.SetSaveData();

        SaveActorStates();

        if(AutomapGeometry.main)
            UserPersistentData.upd.upd_checkpoint.upd_checkpoint_automapFilled = AutomapGeometry.main.results;

        UserPersistentData.upd.SaveAll_Core();
        UserPersistentData.upd.SaveAll_Checkpoint();

        if(verbose)
            UiController.main.uiPrompt.AddToUpperStackWithDisplayTime("Checkpoint!", 1.5f);
    }

    /// <summary>
    /// Includes inactive actors. The inner loop stores an actor's state at the slot equal to its
    /// actorWorldIndex, so only indices 0 to 4095 are saved. When two actors share an index, the
    /// one enumerated later overwrites the other.
    /// </summary>
    public void SaveActorStates()
    {
        foreach(Actor persistentActor in FindObjectsOfType<Actor>(true))
        {
            for(int i = 0; i < 4096; i++)
            {
                if(persistentActor.actorWorldIndex == i)
                {
                    UserPersistentData.upd.upd_checkpoint.upd_checkpoint_actorState[i] = persistentActor.GetActorState();
                }
            }
        }
    }

    /// <summary>
    /// Mirrors SaveActorStates: each actor, active or not, with an index from 0 to 4095 receives
    /// that slot's stored state, and then ActorReloaded runs for it.
    /// </summary>
    public void LoadActorStates()
    {
        foreach(Actor persistentActor in FindObjectsOfType<Actor>(true))
        {
            for(int i = 0; i < 4096; i++)
            {
                if(persistentActor.actorWorldIndex == i)
                {
                    VerboseLog("ActorStates: [RELOADING] " + persistentActor.name);
                    persistentActor.SetState(UserPersistentData.upd.upd_checkpoint.upd_checkpoint_actorState[i]);
                    // If actors have custom code, make sure it runs here
                    persistentActor.ActorReloaded();
                }
            }
        }
    }
}
