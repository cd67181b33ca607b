using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The voxel map editor: tool buttons, the geo browser's brushes, clicks on tiles, the fly cameras.
public class MapEditorTests : GameTest
{
    MapEditor editor;
    MapEditorCamera flyCamera;
    LevelEditorCamera levelCamera;

    public MapEditorTests()
    {
        Engine.Build(() =>
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject root = new GameObject("MapEditor");
            editor = root.AddComponent<MapEditor>();
            editor.voxelManager = root.AddComponent<MapEditVoxelManager>();
            editor.voxelManager.tileManifest = new[] { TilePrefab("Floor"), TilePrefab("Brick") };
            editor.voxelManager.voxels.Add(new MapEditVoxelManager.Voxel { position = Vector3.zero, tileIndex = new int[6] });
            editor.toolVoxel = ToolButton(0);
            editor.toolGeoPaint = ToolButton(1);
            editor.toolAiSpawn = ToolButton(2);
            editor.toolItemSpawn = ToolButton(3);
            editor.toolGeo = ToolButton(4);
            editor.toolGeoPaintToolbar = new GameObject("GeoPaintToolbar");

            MapEditorGeoBrowser browser = editor.toolGeoPaintToolbar.AddComponent<MapEditorGeoBrowser>();
            browser.categoryDropdown = new GameObject("Category").AddComponent<Dropdown>();
            browser.scroll = new GameObject("Scroll").AddComponent<RectTransform>();
            GameObject brush = new GameObject("GeoBrush");
            MapEditorGeoBrush b = brush.AddComponent<MapEditorGeoBrush>();
            b.thumbnail = brush.AddComponent<Image>();
            brush.AddComponent<Button>().onClick.AddListener(b.SetBrush);
            new GameObject("Label").AddComponent<Text>().transform.SetParent(brush.transform);
            browser.geoBrushPrefab = Engine.MakePrefab(brush).transform;

            GameObject cam = new GameObject("EditorCamera");
            cam.AddComponent<Camera>();
            flyCamera = cam.AddComponent<MapEditorCamera>();
            levelCamera = new GameObject("LevelEditorCamera").AddComponent<LevelEditorCamera>();
        });
        Engine.Step();
    }

    Button ToolButton(int tool)
    {
        GameObject go = new GameObject("Tool" + tool);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        UnityEventTools.AddIntPersistentListener(button.onClick, editor.UiSetTool, tool);
        return button;
    }

    static Transform TilePrefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<MapEditorTile>().editorName = name;
        return Engine.MakePrefab(go).transform;
    }

    static MapEditorTile[] Tiles() { return Object.FindObjectsOfType<MapEditorTile>(); }

    static MapEditorTile TopTile(float y)
    {
        return Tiles().First(t => t.transform.position == new Vector3(0, y, 0));
    }

    // The mouse button goes down while the pointer is over the tile: Unity sends the tile OnMouseOver that frame.
    static void ClickTile(MapEditorTile tile, int button)
    {
        Engine.SetMouseButton(button, true);
        Engine.Step();
        tile.SendMessage("OnMouseOver");
        Engine.SetMouseButton(button, false);
        Engine.Step();
    }

    [Fact]
    public void VoxelToolAddsAndErasesPaintToolPaintsWithTheBrushAndTheCamerasFly()
    {
        Assert.Equal(6, Tiles().Length);

        ClickTile(TopTile(2), 0);
        Assert.Equal(2, editor.voxelManager.voxels.Count);
        Assert.Equal(new Vector3(0, 4, 0), editor.voxelManager.voxels[1].position);
        Assert.Equal(10, Tiles().Length);

        ClickTile(TopTile(6), 2);
        Assert.Single(editor.voxelManager.voxels);
        Assert.Equal(6, Tiles().Length);

        editor.toolGeoPaint.onClick.Invoke();
        Engine.RunFrames(2);
        Assert.True(editor.toolGeoPaintToolbar.activeSelf);
        Assert.Equal(Color.white, editor.toolGeoPaint.GetComponent<Image>().color);
        Assert.Equal(Color.grey, editor.toolVoxel.GetComponent<Image>().color);
        MapEditorGeoBrush brick = Object.FindObjectsOfType<MapEditorGeoBrush>().Single(g => g.GetComponentInChildren<Text>().text == "Brick");
        brick.GetComponent<Button>().onClick.Invoke();
        ClickTile(TopTile(2), 0);
        Assert.Equal(1, editor.voxelManager.voxels[0].tileIndex[0]);
        Assert.Equal("Brick", TopTile(2).editorName);
        Assert.Equal(5, Tiles().Count(t => t.editorName == "Floor"));

        Engine.SetMouseButton(1, true);
        Engine.SetKey(KeyCode.W, true);
        Engine.RunFrames(30);
        Assert.InRange(flyCamera.transform.position.z, 9.5f, 10.5f);
        Assert.InRange(levelCamera.transform.position.z, -7.5f, -6.5f);
    }
}
