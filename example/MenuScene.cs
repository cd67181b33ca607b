// Scene 1, the main loader: the main menu and the managers that live across scenes.
using UnityEngine;

public static partial class Scenes
{
    public static void MainLoader()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
