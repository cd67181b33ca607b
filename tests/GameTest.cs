using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine with its own data folder.
public abstract class GameTest
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Engine.Reset();
        Scenes.RegisterAll();
    }

    protected static int ActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    protected static void Tap(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
        Engine.Step();
    }
}
