// The game's scenes, built in code with the game's own classes and only the objects and inspector values that
// its jobs need (Unity scenes are not part of the project). Scene 0 is the boot scene; scene 1 the main loader.
using UnityEngine;
using UnityEngine.Video;

public static class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene(0, "Init", Boot);
        Engine.RegisterScene(1, "MainLoader", MainLoader);
    }

    // Scene 0: InitGame with the intro video.
    public static void Boot()
    {
        GameObject init = new GameObject("InitGame");
        VideoPlayer video = init.AddComponent<VideoPlayer>();
        video.clip = new VideoClip { name = "intro", length = 3 };
        init.AddComponent<InitGame>().video = video;
    }

    // Scene 1: the main loader.
    public static void MainLoader()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
