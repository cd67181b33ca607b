/*
 * Static table of five skill names and the selected skill's index.
 */
using UnityEngine;

public class GameSkill : MonoBehaviour
{
    public static string[] skillName = new string[5] { "Virgin Blood", "Regular Joe", "Street Cleaner", "Serve Me Pain", "Murder Machine" };

    public static int currentSkill;

    public static class Difficulty { public const int IoAntidote = 5; }
}
