// The game's scenes, built in code with the game's own classes and only the objects and inspector values that
// its jobs need (Unity scenes are not part of the project). Scene 0 is the boot scene, scene 1 the main loader
// with the main menu (MenuScene.cs), 19 the end message and 20 the PAX kiosk's level selector (ShopScenes.cs), the
// level scenes by LevelData's build indexes (LevelScene.cs) with the cassette levels (LevelSetPieces.cs), and the
// first scenes of builds of their own: the car menu (ShopScenes.cs) and the map editor (MapEditorScene.cs).
using UnityEngine;
using UnityEngine.Video;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene(0, "Init", Boot);
        Engine.RegisterScene(1, "MainLoader", MainLoader);
        Engine.RegisterScene(19, "endmessage", EndMessage);
        Engine.RegisterScene(20, "paxselect", PaxKiosk);
        Engine.RegisterScene(21, "carmenu", CarMenu);
        Engine.RegisterScene(22, "mapeditor", MapEditorScene);
        foreach (int index in LevelData.e1_sceneid)
            Engine.RegisterScene(index, LevelData.GetLevelNameFromIndex(index), () => Level(index));
        for (int i = 0; i < LevelData.e1_cassette_sceneid.Length; i++)
        {
            int index = LevelData.e1_cassette_sceneid[i];
            Engine.RegisterScene(index, "secret_" + LevelData.e1_names[i], () => CassetteLevel(index));
        }
    }

    // Scene 0: InitGame with the intro video.
    public static void Boot()
    {
        GameObject init = new GameObject("InitGame");
        VideoPlayer video = init.AddComponent<VideoPlayer>();
        video.clip = new VideoClip { name = "intro", length = 3 };
        init.AddComponent<InitGame>().video = video;
    }
}
