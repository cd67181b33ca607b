using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 10: the world of the test level (example/LevelWorld.cs), run from the player in the level.
public class WorldTests : GameTest
{
    readonly GameObject player;

    public WorldTests()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        player = PlayerController.main.gameObject;
    }

    // Puts the player at a spot of the level, then walks forward (+z) with the W key for the given time.
    void WalkTo(Vector3 from, float seconds)
    {
        PlayerController.main.SetPosition(from, 0f, false);
        Engine.Step();
        Engine.SetKey(KeyCode.W, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(KeyCode.W, false);
        Engine.Step();
    }

    static string CenterPrompt()
    {
        return GameObject.Find("CenterPrompt").GetComponent<Text>().text;
    }

    // Job 1: walking in fires the one-shot trigger's actions (lift moved, gate shown, message) once; a switch
    // teleports the player; the last trigger loads the next level.
    [Fact]
    public void WalkingIntoTriggersFiresTheirActionsOnceTeleportsAndLoadsTheNextLevel()
    {
        WalkTo(new Vector3(10, 1.1f, 2), 1.5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(3f, GameObject.Find("Lift").transform.position.y, 2);
        Assert.NotNull(GameObject.Find("Gate"));
        Assert.Equal("THE LIFT RISES", CenterPrompt());

        GameObject.Find("Lift").transform.position = new Vector3(10, 0, 12);
        WalkTo(new Vector3(10, 1.1f, 2), 1.5f);
        Engine.RunSeconds(1.5f);
        Assert.Equal(0f, GameObject.Find("Lift").transform.position.y, 2);

        WalkTo(new Vector3(10, 1.1f, 17), 1.5f);
        Assert.True(player.transform.position.z >= 40f);
        WalkTo(player.transform.position, 2f);
        Engine.RunSeconds(3f);
        Assert.Equal(LevelData.e1_sceneid[1], ActiveScene());
    }

    // Job 2: a plain door slides open while the player stands in it and shuts after; the blue door says which key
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

        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Blue);
        WalkTo(new Vector3(-10, 1.1f, 8.5f), 1f);
        Engine.RunSeconds(2f);
        Assert.Equal(1.5f, blueDoor.localPosition.x, 1);
        Assert.False(blue.keyIndicatorBlue.activeSelf);
    }

    // Job 3: the pain zone hurts the player while inside; the kill wall kills.
    [Fact]
    public void APainZoneHurtsThePlayerAndAKillWallKills()
    {
        Vitals vitals = PlayerController.main.vitalsComponent;
        int health = vitals.currentHealth;
        WalkTo(new Vector3(20, 1.1f, 3), 0.3f);
        Assert.True(vitals.currentHealth < health);
        WalkTo(new Vector3(20, 1.1f, 12), 1.5f);
        Assert.False(vitals.IsAlive());
    }

    // Job 4: shots lower the crate's health; at zero it shows its broken state and its sequence opens the hatch.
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
        Assert.NotNull(GameObject.Find("CrateBroken"));
        Assert.Null(GameObject.Find("CrateWhole"));
        Assert.Null(GameObject.Find("Hatch"));
    }

    // Job 5: reaching the checkpoint saves health, inventory and time; dying reloads them there.
    [Fact]
    public void ACheckpointSavesThePlayerAndDyingReloadsThere()
    {
        Vitals vitals = PlayerController.main.vitalsComponent;
        PlayerController.main.inventory.UnlockKey(Inventory.KeyType.Red);
        WalkTo(new Vector3(30, 1.1f, 3), 1f);
        Assert.Equal(1, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        int health = vitals.currentHealth;

        PlayerController.main.inventory.hasRedKey = false;
        vitals.TakeDamage(500, 0, null);
        Engine.RunSeconds(1f);
        Assert.False(vitals.IsAlive());
        CheckpointController.main.LoadLastCheckpoint(); // what the death screen's reload button calls
        Engine.RunSeconds(1f);
        Assert.True(vitals.IsAlive());
        Assert.Equal(health, vitals.currentHealth);
        Assert.True(PlayerController.main.inventory.hasRedKey);
        Assert.Equal(30f, player.transform.position.x, 1);
    }
}
