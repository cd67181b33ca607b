// The level scenes: one small level, built from the game's own classes, for the level that a new game starts;
// the other build indexes are empty levels.
using UnityEngine;

public static partial class Scenes
{
    public static void Level(int buildIndex)
    {
        new GameObject("LevelInstance").AddComponent<LevelInstance>();
    }
}
