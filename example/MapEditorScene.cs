// The voxel map editor's scene (the first scene of a build of its own): MapEditor with its voxel manager and two
// tiles, the tool buttons, the geo paint toolbar with its browser of brushes, and the fly cameras. The editor camera
// stands 8 m before the first voxel at the height of its top tile, so the pointer in the middle of the screen is
// over that tile.
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void MapEditorScene()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject root = new GameObject("MapEditor");
        MapEditor editor = root.AddComponent<MapEditor>();
        editor.voxelManager = root.AddComponent<MapEditVoxelManager>();
        editor.voxelManager.tileManifest = new[] { EditorTile("Floor"), EditorTile("Brick") };
        editor.voxelManager.voxels.Add(new MapEditVoxelManager.Voxel { position = Vector3.zero, tileIndex = new int[6] });
        GameObject toolbar = new GameObject("Tools");
        editor.toolVoxel = EditorTool(editor, toolbar, "voxel", MapEditor.Tool.Voxel);
        editor.toolGeoPaint = EditorTool(editor, toolbar, "paint", MapEditor.Tool.GeoPaint);
        editor.toolAiSpawn = EditorTool(editor, toolbar, "ai", MapEditor.Tool.AiSpawn);
        editor.toolItemSpawn = EditorTool(editor, toolbar, "items", MapEditor.Tool.ItemSpawn);
        editor.toolGeo = EditorTool(editor, toolbar, "geo", MapEditor.Tool.GeoCreate);
        editor.toolGeoPaintToolbar = new GameObject("GeoPaintToolbar");

        MapEditorGeoBrowser browser = editor.toolGeoPaintToolbar.AddComponent<MapEditorGeoBrowser>();
        browser.categoryDropdown = ShopChild("Category", editor.toolGeoPaintToolbar).AddComponent<Dropdown>();
        browser.scroll = ShopChild("Scroll", editor.toolGeoPaintToolbar).AddComponent<RectTransform>();
        GameObject brush = new GameObject("GeoBrush");
        MapEditorGeoBrush b = brush.AddComponent<MapEditorGeoBrush>();
        b.thumbnail = brush.AddComponent<Image>();
        UnityEventTools.AddPersistentListener(brush.AddComponent<Button>().onClick, b.SetBrush);
        ShopText("Label", brush);
        browser.geoBrushPrefab = Engine.MakePrefab(brush).transform;
        editor.toolGeoPaintToolbar.SetActive(false);

        GameObject cam = new GameObject("EditorCamera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 2, -8);
        cam.AddComponent<Camera>();
        cam.AddComponent<MapEditorCamera>();
        new GameObject("LevelEditorCamera").AddComponent<LevelEditorCamera>();
    }

    static Button EditorTool(MapEditor editor, GameObject toolbar, string label, MapEditor.Tool tool)
    {
        GameObject go = ShopChild("Tool" + tool, toolbar);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        ShopText("Label", go).text = label;
        UnityEventTools.AddIntPersistentListener(button.onClick, editor.UiSetTool, (int)tool);
        return button;
    }

    static Transform EditorTile(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        go.AddComponent<MapEditorTile>().editorName = name;
        return Engine.MakePrefab(go).transform;
    }
}
