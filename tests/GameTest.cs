using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine with its own data folder, removed afterwards.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Engine.Reset();
        // The game's own statics that menus set and nothing resets, at the value a fresh start of the program has:
        // a skill of 2 or more left by an earlier test hides the shop's ammunition and vitals items and changes
        // damage; the level chosen in the slate menus is read when a later one starts a level.
        GameSkill.currentSkill = 0;
        LevelData.selectedLevelBuildIndex = -1;
        Scenes.RegisterAll();
    }

    public void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static int ActiveScene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
    }

    // Puts the player at a spot of the level, then walks forward (+z) with the W key for the given time.
    protected static void WalkTo(Vector3 from, float seconds)
    {
        PlayerController.main.SetPosition(from, 0f, false);
        Engine.Step();
        Walk(seconds);
    }

    // Walks forward (+z) with the W key for the given time.
    protected static void Walk(float seconds)
    {
        Engine.SetKey(KeyCode.W, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(KeyCode.W, false);
        Engine.Step();
    }

    protected static void Tap(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
        Engine.Step();
    }
}
