/*
 * Loads the mapeditor scene and checks the editor by counting MapEditorTile objects and by reading
 * MapEditor.main's voxel manager after simulated clicks. The mouse stays at the screen's centre
 * for the clicks that add and paint, and is moved up only for the erasing click. The last part
 * holds the right mouse button and W for 30 frames, then measures how far each camera moved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The voxel map editor's scene: tool buttons, the geo browser's brushes, clicks on the tile under the pointer, the
// fly cameras.
public class MapEditorTests : GameTest
{
    /// <summary>
    /// The tiles are looked up afresh on each call, so a count reflects any tiles added or removed
    /// since.
    /// </summary>
    static MapEditorTile[] Tiles() { return Object.FindObjectsOfType<MapEditorTile>(); }

    static void ClickButton(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        // Two frames after the click let the editor react before anything is asserted.
        Engine.RunFrames(2);
    }

    [Fact]
    public void VoxelToolAddsAndErasesPaintToolPaintsWithTheBrushAndTheCamerasFly()
    {
        SceneManager.LoadScene("mapeditor");
        Engine.RunFrames(2);
        MapEditor editor = MapEditor.main;
        // One voxel with six tiles to start; a left click at the centre adds a second voxel at (0,
        // 4, 0) and the tile count rises to 10.
        Assert.Equal(6, Tiles().Length);
        Engine.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));

        Tap(KeyCode.Mouse0);
        Assert.Equal(2, editor.voxelManager.voxels.Count);
        Assert.Equal(new Vector3(0, 4, 0), editor.voxelManager.voxels[1].position);
        Assert.Equal(10, Tiles().Length);

        // The pointer goes up onto the new voxel's front tile; the middle button erases that voxel.
        Engine.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f + 340, 0));
        Tap(KeyCode.Mouse2);
        Assert.Single(editor.voxelManager.voxels);
        Assert.Equal(6, Tiles().Length);

        Engine.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        ClickButton("ToolGeoPaint");
        Assert.True(editor.toolGeoPaintToolbar.activeSelf);
        Assert.Equal(Color.white, editor.toolGeoPaint.GetComponent<Image>().color);
        Assert.Equal(Color.grey, editor.toolVoxel.GetComponent<Image>().color);
        Object.FindObjectsOfType<MapEditorGeoBrush>().Single(g => g.GetComponentInChildren<Text>().text == "Brick").GetComponent<Button>().onClick.Invoke();
        Tap(KeyCode.Mouse0);
        // Painting the first voxel with Brick sets its first tile index to 1, renames the tile at
        // (0, 2, 0) and leaves five Floor tiles.
        Assert.Equal(1, editor.voxelManager.voxels[0].tileIndex[0]);
        Assert.Equal("Brick", Tiles().Single(t => t.transform.position == new Vector3(0, 2, 0)).editorName);
        Assert.Equal(5, Tiles().Count(t => t.editorName == "Floor"));

        Vector3 fly = Camera.main.transform.position;
        Vector3 level = LevelEditorCamera.main.transform.position;
        Engine.SetKey(KeyCode.Mouse1, true);
        Engine.SetKey(KeyCode.W, true);
        Engine.RunFrames(30);
        // Over 30 frames the main camera moves about +10 in z and the level camera about -7, with
        // half a unit allowed either way.
        Assert.InRange(Camera.main.transform.position.z - fly.z, 9.5f, 10.5f);
        Assert.InRange(LevelEditorCamera.main.transform.position.z - level.z, -7.5f, -6.5f);
    }
}
