/*
 * Drives the test level with engine frames and held or tapped keys. It checks the automap's tile
 * state, the geometry's reveal array and the map UI as the player walks. It then reloads the level
 * at a checkpoint and compares the restored array and mesh colours with a snapshot taken before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The automap of the test level (example/LevelSetPieces.cs).
public class AutomapTests : GameTest
{
    // Walking reveals the map's tiles and geometry near the player (far ones stay hidden); the map key shows and
    // hides the map; the geometry revealed at a checkpoint comes back when the level is reloaded there.
    [Fact]
    public void WalkingRevealsTheMapTheKeyShowsItAndACheckpointKeepsIt()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        // A scene load completes only at the end of a frame, so frames must run before the level's
        // objects can be found.
        Engine.RunFrames(3);
        AutomapTile near = GameObject.Find("AutomapTile0").GetComponent<AutomapTile>();
        AutomapTile far = GameObject.Find("AutomapTile80").GetComponent<AutomapTile>();
        PlayerController pc = PlayerController.main;
        // The start point is 40 units back along the lane; after a second standing there, the near
        // tile must still be unfound and its renderer off.
        pc.SetPosition(Scenes.AutomapLane + new Vector3(0, 1.1f, -40), 0f, false);
        Engine.RunSeconds(1f);
        Assert.Equal(AutomapTile.State.Unfound, near.currentState);
        Assert.False(near.GetComponent<MeshRenderer>().enabled);

        // W is held for 4 seconds and then released. The extra second lets the reveal settle
        // before the states are read.
        Engine.SetKey(KeyCode.W, true);
        Engine.RunSeconds(4f);
        Engine.SetKey(KeyCode.W, false);
        Engine.RunSeconds(1f);
        Assert.Equal(AutomapTile.State.Found, near.currentState);
        Assert.True(near.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(AutomapTile.State.Unfound, far.currentState);
        // This is copied because results is an array that changes in place; the copy is the
        // snapshot the reload is compared against.
        int[] revealed = (int[])AutomapGeometry.main.results.Clone();
        // The first four geometry entries must be revealed (1) while entry 6, further away, stays
        // 0.
        Assert.Equal(new[] { 1, 1, 1, 1 }, revealed[..4]);
        Assert.Equal(0, revealed[6]);

        Tap(KeyCode.M);
        Engine.RunSeconds(0.5f);
        Assert.True(UiController.main.automapObject.activeSelf);
        Assert.False(UiController.main.baseObject.activeSelf);
        Assert.True(pc.automapCamera.activeSelf && pc.automapCamera.transform.position.y > 5010f);
        Assert.StartsWith("00:", UiController.main.uiAutomapStats.text);
        // This is read straight after the second tap with no frames run, so hiding the map must
        // take effect within the tap itself.
        Tap(KeyCode.M);
        Assert.False(UiController.main.automapObject.activeSelf);
        Assert.True(UiController.main.baseObject.activeSelf);

        pc.SetPosition(new Vector3(30, 1.1f, 3), 0f, false);   // the level's checkpoint, just ahead
        Walk(0.3f);
        // Walking 0.3 seconds onto the checkpoint must record its id 1 before the reload.
        Assert.Equal(1, UserPersistentData.upd.upd_checkpoint.upd_checkpoint_checkpointId);
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(5);
        Assert.Equal(30f, PlayerController.main.transform.position.x, 1);
        Assert.Equal(revealed, AutomapGeometry.main.results);
        // The mesh colours line up index for index with results: a 1 gives white and a 0 gives
        // black.
        Color[] colours = AutomapGeometry.main.automapGeo.mesh.colors;
        for (int i = 0; i < revealed.Length; i++)
            Assert.Equal(revealed[i] == 1 ? Color.white : Color.black, colours[i]);
    }
}
