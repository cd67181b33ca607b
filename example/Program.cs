// The start: does the Unity player's part and no more. It registers the game's scenes, loads scene 0 and runs
// frames, reading the player's input from standard input, one command a line:
//   press KEY | release KEY | tap KEY     a key (Unity KeyCode name; Mouse0 is the left button) down, up,
//                                         or down for one frame and up again
//   click NAME                            click the active UI button of that GameObject name or label
//   frames N | seconds S                  run N frames, or frames for S seconds
//   texts                                 print the active UI texts
//   quit                                  stop (as does the end of input or Application.Quit)
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main()
    {
        Scenes.RegisterAll();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Step();
        ReportScene();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            Run(words);
            ReportScene();
        }
        return 0;
    }

    static void Run(string[] words)
    {
        string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : "";
        switch (words[0])
        {
            case "press": Engine.SetKey(Key(arg), true); Engine.Step(); break;
            case "release": Engine.SetKey(Key(arg), false); Engine.Step(); break;
            case "tap":
                Engine.SetKey(Key(arg), true); Engine.Step();
                Engine.SetKey(Key(arg), false); Engine.Step();
                break;
            case "click": Click(arg); Engine.Step(); break;
            case "frames": Engine.RunFrames(int.Parse(arg)); break;
            case "seconds": Engine.RunSeconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "texts":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (!string.IsNullOrWhiteSpace(text.text)) Console.WriteLine("[" + text.name + "] " + text.text);
                break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    static int shownScene = -1;

    // The player sees a new scene; the console says which.
    static void ReportScene()
    {
        UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        if (scene.buildIndex == shownScene) return;
        shownScene = scene.buildIndex;
        Console.WriteLine("[scene " + scene.buildIndex + "] " + scene.name);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    // A button by its GameObject's name, or else by the label it shows (menus name generated buttons alike).
    static void Click(string name)
    {
        Button found = null;
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            Text label = button.GetComponentInChildren<Text>();
            if (button.name == name) { found = button; break; }
            if (found == null && label != null && string.Equals(label.text.Trim(), name, StringComparison.OrdinalIgnoreCase)) found = button;
        }
        if (found == null) Console.WriteLine("no active button named " + name);
        else found.onClick.Invoke();
    }
}
