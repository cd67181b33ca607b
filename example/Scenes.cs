// The game's scenes, built in code with the game's own classes and only the objects and inspector values that
// its jobs need (Unity scenes are not part of the project). Scene 0 is the boot scene, scene 1 the main loader
// with the main menu (MenuScene.cs), 20 the PAX kiosk's level selector (ShopScenes.cs), and the level scenes by LevelData's build indexes (LevelScene.cs).
using UnityEngine;
using UnityEngine.Video;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene(0, "Init", Boot);
        Engine.RegisterScene(1, "MainLoader", MainLoader);
        Engine.RegisterScene(20, "paxselect", PaxKiosk);
        foreach (int[] indexes in new[] { LevelData.e1_sceneid, LevelData.e1_cassette_sceneid })
            foreach (int index in indexes)
                Engine.RegisterScene(index, LevelData.GetLevelNameFromIndex(index), () => Level(index));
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
