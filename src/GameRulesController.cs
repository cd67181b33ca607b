/*
 * Counts down to special spawns through a static instance. Requests only subtract from the counter
 * while it is above zero. The next request succeeds and resets the counter to 12–17.
 */
using UnityEngine;

public class GameRulesController : MonoBehaviour
{
    public int killsUntilZhen = 0;

    public static GameRulesController main;

    void Awake()
    {
        main = this;
    }

    public bool RequestZhenSpawn(int reduce)
    {
        if(killsUntilZhen > 0)
        {
            killsUntilZhen -= reduce;

            return false;
        }
        else
        {
            killsUntilZhen = Random.Range(12, 18);

            return true;
        }
    }
}
