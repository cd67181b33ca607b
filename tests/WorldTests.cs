using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The world of the test level (example/LevelWorld.cs), run from the player in the level.
public class WorldTests : GameTest
{
    readonly GameObject player;

    public WorldTests()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.Step();
        UserPersistentData.upd.upd_core.upd_weapons_levelState_uzis = 1; // a second weapon to hold at a checkpoint
        Engine.RunFrames(2);
        player = PlayerController.main.gameObject;
    }

    static string CenterPrompt()
    {
        return GameObject.Find("CenterPrompt").GetComponent<Text>().text;
    }

    // Walking in fires the one-shot trigger's actions (lift moved, gate shown, message) once; a switch
    // teleports the player; the last trigger loads the next level.
    [Fact]
    public void WalkingIntoTriggersFiresTheirActionsOnceTeleportsAndLoadsTheNextLevel()
    {
        WalkTo(new Vector3(10, 1.1f, 2), 1.5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(3f, GameObject.Find("ScriptLift").transform.position.y, 2);
        Assert.NotNull(GameObject.Find("Gate"));
        Assert.Equal("THE LIFT RISES", CenterPrompt());

        GameObject.Find("ScriptLift").transform.position = new Vector3(10, 0, 12);
        WalkTo(new Vector3(10, 1.1f, 2), 1.5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(0f, GameObject.Find("ScriptLift").transform.position.y, 2);

        // The player's shot presses the switch; reusable, it re-arms, and walking in presses it again.
        PlayerController.main.SetPosition(new Vector3(10, 1.1f, 15), 0f, false);
        PlayerController.main.inventory.ammoHeavyBullets = 1;
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.Step();
        Assert.True(player.transform.position.z >= 40f);
        Engine.RunSeconds(1f);
        WalkTo(new Vector3(10, 1.1f, 17), 1.5f);
        Assert.True(player.transform.position.z >= 40f);
        WalkTo(player.transform.position, 2f);
        Engine.RunSeconds(3f);
        Assert.Equal(LevelData.e1_sceneid[1], ActiveScene());
    }

    // A message trigger shows its message once; a multi-use trigger drops its trap door and raises its pillar
    // on each entry, the pillar only to its two heights; a teleporter pad moves the player to its destination.
    [Fact]
    public void WalkInsShowAMessageOnceSpringTrapsAndTeleport()
    {
        WalkTo(new Vector3(4, 1.1f, 20.5f), 0.2f);
        Assert.Equal("MIND THE GAP", CenterPrompt());
        Engine.RunSeconds(4f);
        WalkTo(new Vector3(4, 1.1f, 20.5f), 0.2f);
        Assert.Null(GameObject.Find("CenterPrompt"));

        Transform door = GameObject.Find("TrapDoorPanel").transform;
        Transform pillar = GameObject.Find("Pillar").transform;
        float[] doorHeights = { -2f, -5f, -8f };
        float[] pillarHeights = { 2f, 4f, 4f };
        for (int i = 0; i < 3; i++)
        {
            WalkTo(new Vector3(4, 1.1f, 25.8f), 0.4f);
            Engine.RunSeconds(1.5f);
            Assert.Equal(doorHeights[i], door.position.y, 1);
            Assert.Equal(pillarHeights[i], pillar.position.y, 1);
        }

        WalkTo(new Vector3(4, 1.1f, 32.5f), 0.4f);
        Assert.True(player.transform.position.z >= 55f);
    }

    // A plain door slides open while the player stands in it and shuts after; the blue door says which key
    // it needs and stays shut until the key is held, then opens for good.
    [Fact]
    public void ADoorOpensForThePlayerAndAKeyDoorNamesItsKeyUntilTheKeyIsHeld()
    {
        Transform door = GameObject.Find("DoorLeft").transform;
        WalkTo(new Vector3(-10, 1.1f, 1), 0.2f);
        Engine.RunSeconds(1f);
        Assert.Equal(1.5f, door.localPosition.x, 1);
        WalkTo(player.transform.position, 0.3f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(0f, door.localPosition.x, 1);

        Door blue = GameObject.Find("BlueDoor").GetComponent<Door>();
        Transform blueDoor = blue.leftSlider;
        Assert.True(blue.keyIndicatorBlue.activeSelf);
        WalkTo(new Vector3(-10, 1.1f, 8.5f), 0.2f);
        Engine.RunSeconds(1f);
        Assert.Equal("Needs BLUE Key", CenterPrompt());
        Assert.Equal(0f, blueDoor.localPosition.x, 2);
        Walk(1f);
        Assert.True(player.transform.position.z < 11.5f);   // the shut door's panels stop the player

        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Blue);
        WalkTo(new Vector3(-10, 1.1f, 8.5f), 1f);
        Engine.RunSeconds(2f);
        Assert.Equal(1.5f, blueDoor.localPosition.x, 1);
        Assert.False(blue.keyIndicatorBlue.activeSelf);
        Walk(0.5f);
        Assert.True(player.transform.position.z > 13f);

        // The big door that needs the green key blocks the way and names its key; held, it lets the player through and
        // shuts behind.
        BigDoor big = GameObject.Find("BigDoor").GetComponent<BigDoor>();
        WalkTo(new Vector3(-10, 1.1f, 18), 0.5f);
        Assert.Equal("Requires GREEN Key...", CenterPrompt());
        Assert.True(player.transform.position.z < 22f);
        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Green);
        WalkTo(new Vector3(-10, 1.1f, 18), 0.5f);
        Assert.True(player.transform.position.z > 23.5f);
        Assert.True(big.colliderBox.activeSelf);
        Assert.False(big.anim.GetBool("IsOpen"));
    }

    // The pain zone and the fire hurt the player while inside, the fire sets the enemy in it alight, the
    // electric zone electrocutes the enemy in it and wears its health down; the kill wall kills the player and the
    // enemy standing in it.
    [Fact]
    public void APainZoneHurtsThePlayerAndAKillWallKills()
    {
        Vitals vitals = PlayerController.main.vitalsComponent;
        int health = vitals.currentHealth;
        WalkTo(new Vector3(20, 1.1f, 3), 0.3f);
        Assert.True(vitals.currentHealth < health);
        Assert.False(GameObject.Find("EnemyInKillWall").GetComponent<AiVitals>().isAlive);
        Assert.True(GameObject.Find("EnemyInFire").GetComponent<AiVitals>().isOnFire);
        AiVitals shocked = GameObject.Find("EnemyInShock").GetComponent<AiVitals>();
        Assert.True(shocked.beingElectrocuted);
        int shockedHealth = shocked.health;
        health = vitals.currentHealth;
        WalkTo(new Vector3(20, 1.1f, 7.5f), 0.3f);
        Assert.True(vitals.currentHealth < health);
        Assert.True(shocked.health < shockedHealth);
        WalkTo(new Vector3(20, 1.1f, 12), 1.5f);
        Assert.False(vitals.IsAlive());
    }

    // A trigger's sequence of explosions hurts the enemy near them; standing in the highway trap turns its red
    // wall green and sends the car, whose trigger kills the player.
    [Fact]
    public void ABlastSequenceHurtsWhatIsNearAndTheHighwayCarKillsThePlayerInItsTrap()
    {
        AiVitals enemy = GameObject.Find("EnemyInBlasts").GetComponent<AiVitals>();
        Vitals vitals = PlayerController.main.vitalsComponent;
        WalkTo(new Vector3(-25, 1.1f, 20), 0.5f);
        Engine.RunSeconds(1.5f);
        Assert.True(enemy.health < 40);

        WalkTo(new Vector3(-15, 1.1f, 22), 0.4f);
        Engine.RunSeconds(4.5f);
        Assert.NotNull(GameObject.Find("HighwayWallGreen"));
        Assert.Null(GameObject.Find("HighwayWallRed"));
        Assert.True(vitals.IsAlive());
        Engine.RunSeconds(2.5f);
        Assert.False(vitals.IsAlive());
    }

    // Walking under the crusher lowers it; on the grounded player it ends the section, locks the player and puts
    // its cinematic actor on the floor under them in its place, and the crate it lands on bursts.
    [Fact]
    public void TheCrusherCrushesTheGroundedPlayerAndBreaksACrate()
    {
        WalkTo(new Vector3(20, 1.1f, 28), 0.2f);
        Engine.RunSeconds(1.5f);
        GameObject actor = GameObject.Find("CrusherCinematic");
        Assert.NotNull(actor);
        Assert.Equal(0f, actor.transform.position.y, 1);
        Assert.Null(GameObject.Find("Crusher"));
        Assert.True(PlayerController.main.playerMoveComponent.movementLocked);
        Assert.Null(GameObject.Find("CrusherCrate"));
        Assert.NotNull(GameObject.Find("CrateBurst(Clone)"));
    }

    // A shot barrel explodes; the explosion hurts the player and the enemy near it, not the enemy out of range.
    [Fact]
    public void AnExplosionDamagesWhatIsNearIt()
    {
        PlayerController.main.SetPosition(new Vector3(26, 1.1f, 20), 0f, false);
        Engine.RunSeconds(0.5f);
        AiVitals near = GameObject.Find("EnemyNearBarrel").GetComponent<AiVitals>();
        AiVitals far = GameObject.Find("EnemyFarFromBarrel").GetComponent<AiVitals>();
        GameObject barrel = GameObject.Find("HazardBarrel");
        Vitals vitals = PlayerController.main.vitalsComponent;
        int health = vitals.currentHealth;
        PlayerController.main.weaponManager.currentWeapon.GetComponent<WeaponEventReciever>().WeaponReady(); // its equip clip's event
        PlayerController.main.inventory.ammoHeavyBullets = 1;
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.RunSeconds(0.5f);
        Assert.False(barrel.activeSelf);
        Assert.True(vitals.currentHealth < health);
        Assert.True(near.health < 40);
        Assert.Equal(40, far.health);
    }

    // The fire key's shots lower the crate's health; at zero it shows its broken state, plays its effect and its
    // sequence opens the hatch.
    [Fact]
    public void ShootingACrateBreaksItAndFiresItsSequence()
    {
        PlayerController.main.SetPosition(new Vector3(-20, 1.1f, 0), 0f, false);
        Engine.RunFrames(2);
        Destructable crate = GameObject.Find("Crate").GetComponent<Destructable>();
        PlayerController.main.weaponManager.currentWeapon.GetComponent<WeaponEventReciever>().WeaponReady(); // its equip clip's event
        PlayerController.main.inventory.ammoHeavyBullets = 20;
        Engine.SetMouseButton(0, true);
        Engine.Step();
        Engine.SetMouseButton(0, false);
        Engine.Step();
        Assert.Equal(30 - 12, crate.currentHealth);
        Assert.False(crate.destroyed);
        Engine.SetMouseButton(0, true);
        Engine.RunSeconds(3f);
        Engine.SetMouseButton(0, false);
        Engine.Step();
        Assert.True(crate.destroyed);
        Assert.True(crate.fxOnSmash.isPlaying);
        Assert.NotNull(GameObject.Find("CrateBroken"));
        Assert.Null(GameObject.Find("CrateWhole"));
        Assert.Null(GameObject.Find("Hatch"));
    }

    // Reaching the checkpoint saves health, inventory, time and the actors' states; the death screen's reload
    // button restores them there.
    [Fact]
    public void ACheckpointSavesThePlayerAndDyingReloadsThere()
    {
        Vitals vitals = PlayerController.main.vitalsComponent;
        Destructable crate = GameObject.Find("CheckpointCrate").GetComponent<Destructable>();
        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Red);
        Tap(KeyCode.Alpha2);
        Engine.RunSeconds(1.2f);
        WalkTo(new Vector3(30, 1.1f, 3), 0.5f);
        Assert.Equal(1, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        Tap(KeyCode.Alpha1);
        Engine.RunSeconds(0.5f);
        Assert.Equal(Inventory.WeaponType.Magnums, PlayerController.main.weaponManager.currentWeaponType);
        int health = vitals.currentHealth;
        int seconds = LevelInstance.main.secondsPlayed;
        Assert.True(seconds > 0);

        crate.TakeDamage(999, player.transform);
        PlayerController.main.inventory.hasRedKey = false;
        Engine.RunSeconds(1f);
        vitals.TakeDamage(500, 0, null);
        Engine.RunSeconds(1f);
        Assert.False(vitals.IsAlive());
        Assert.True(crate.destroyed);
        GameObject.Find("ReloadCheckpoint").GetComponent<Button>().onClick.Invoke();
        Engine.RunSeconds(2f);
        Assert.True(vitals.IsAlive());
        Assert.Equal(health, vitals.currentHealth);
        Assert.True(PlayerController.main.inventory.hasRedKey);
        Assert.Equal(30f, player.transform.position.x, 1);
        Assert.False(crate.destroyed);
        Assert.InRange(LevelInstance.main.secondsPlayed, seconds, seconds + 2);
        Assert.Equal(Inventory.WeaponType.Uzis, PlayerController.main.weaponManager.currentWeaponType);
    }

    // Walking in, a developer respawn point sets the player's respawn point and says so; a trigger's manual
    // checkpoint saves at its spawn, closes, and a reload puts the player there.
    [Fact]
    public void ARespawnPointAndAManualCheckpointAreSetByWalkingIn()
    {
        WalkTo(new Vector3(30, 1.1f, -33), 0.8f);
        Assert.Equal(new Vector3(30, 1, -32), PlayerController.main.vitalsComponent.respawnPoint);
        Assert.Equal("DEVELOPER CHECKPOINT...", CenterPrompt());
        Assert.Equal(2, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        Assert.False(GameObject.Find("ManualCheckpointTrigger").GetComponent<Collider>().enabled);

        PlayerController.main.SetPosition(new Vector3(0, 1.1f, 0), 0f, true);
        CheckpointController.main.LoadLastCheckpoint();
        Engine.RunSeconds(1f);
        Assert.Equal(-24f, player.transform.position.z, 0);
    }
}

// The level's end, in a new game started from the main menu (the level's next level and the menu load through
// the main loader's loading screen).
public class LevelEndTests : GameTest
{
    public LevelEndTests()
    {
        SceneManager.LoadScene(1);
        Engine.Step();
        Engine.RunSeconds(1.2f);
        Tap(KeyCode.Space);
        Click("NewGameButton");
        Click("Skill3Button");
        Engine.RunSeconds(3.5f);
    }

    static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    // Walking into the exit shows the tally (time, kills, secrets), saves par time, kill percentage and top skill,
    // and its next-level button loads the next level.
    [Fact]
    public void TheLevelExitShowsTheTallySavesTheRecordsAndLoadsTheNextLevel()
    {
        Assert.Equal(LevelData.e1_sceneid[0], ActiveScene());
        AiController enemy = AiMaster.main.allAi.First(c => c != null && c.parentSpawner != null);
        enemy.vitals.TakeDamage(999, PlayerController.main.transform, enemy.transform.position);
        int kills = LevelInstance.main.GetKillPercentage();
        Assert.True(kills > 0);
        Engine.RunSeconds(1f);

        WalkTo(new Vector3(35, 1.1f, 2), 0.5f);
        Assert.False(UiController.main.baseObject.activeSelf);
        Assert.True(PlayerController.main.endLevelDisplay.activeSelf);
        Engine.RunSeconds(4.5f);
        int seconds = LevelInstance.main.secondsPlayed;
        Assert.True(seconds > 0);
        Assert.Equal("TIME: " + LevelInstance.GetLevelTimeAsString(seconds), Text("TallyTime"));
        Assert.Equal(kills + "%", Text("TallyKillsText"));
        Assert.Equal("0/3", Text("TallyTapesText"));
        Assert.Equal(seconds, UserPersistentData.upd.Collectable_GetPartime(0, 0));
        Assert.Equal(kills, UserPersistentData.upd.Collectable_GetKills(0, 0));
        Assert.Equal(3, UserPersistentData.upd.Collectable_GetTopSkill(0, 0));

        Click("TallyNextLevel");
        Engine.RunSeconds(4f);
        Assert.Equal(LevelData.e1_sceneid[1], ActiveScene());
    }

    // The purge switch, used with the use key, marks the level collected, saves its time and the next level as the
    // one to resume, then shows the tally, whose menu button goes back to the main menu.
    [Fact]
    public void ThePurgeSwitchMarksTheLevelCollectedAndTheTallyReturnsToTheMenu()
    {
        WalkTo(new Vector3(-30, 1.1f, 0), 0.1f);
        Engine.RunSeconds(0.5f);
        Tap(KeyCode.F);
        Assert.Equal(1, UserPersistentData.upd.Collectable_GetCollected(0, 0, 0));
        Assert.Equal(LevelData.e1_names[1], UserPersistentData.upd.upd_core.upd_lastLevelName);
        Assert.Equal(LevelInstance.main.secondsPlayed, UserPersistentData.upd.Collectable_GetPartime(0, 0));
        Assert.True(LevelInstance.main.levelIsComplete);

        Engine.RunSeconds(4.5f);
        Assert.True(UiController.main.uiEndLevelTally.gameObject.activeSelf);
        Engine.RunSeconds(4f);
        Click("TallyMainMenu");
        Engine.RunSeconds(4f);
        Assert.Equal(1, ActiveScene());
    }
}
