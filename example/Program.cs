// The start: does the Unity player's part and no more. It registers the game's scenes, loads scene 0 (or the scene
// its argument names) and runs frames, reading the player's input from standard input, one command a line:
//   press KEY | release KEY | tap KEY     a key (Unity KeyCode name; Mouse0 is the left button) down, up,
//                                         or down for one frame and up again
//   click NAME                            click the active, enabled, interactable UI button of that GameObject
//                                         name or label
//   type TEXT                             type into the focused InputField; a first word naming an active
//                                         InputField (its GameObject name) focuses that one first, as a click would
//   mouse DX DY                           move the pointer by DX,DY pixels; "Mouse X"/"Mouse Y" read the move
//                                         (0.1 a pixel, as Unity's default input manager) for one frame
//   scroll N                              the mouse wheel turned N notches up (minus: down), for one frame
//   slide NAME VALUE                      drag the active Slider of that GameObject name, or of that row's label
//   frames N | seconds S                  run N frames, or frames for S seconds
//   texts                                 print the UI texts that are shown (active and enabled)
//   quit                                  close the window (as does the end of input or Application.Quit)
// A command's clicks and drags run the game's code as the frame loop does: an exception is logged and play goes on.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        if (args.Length > 0 && args[0] != "carmenu" && args[0] != "mapeditor")
        {
            // A scene of the game begun by name gets what the boot would have left it: the main loader's managers,
            // which live across scenes (the car menu and the map editor are builds of their own).
            UnityEngine.SceneManagement.SceneManager.LoadScene(1);
            Engine.Step();
        }
        if (args.Length > 0) UnityEngine.SceneManagement.SceneManager.LoadScene(args[0]);
        else UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Step();
        ReportScene();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
        Application.Quit(); // the player's window closes: OnApplicationQuit, as Unity sends it
        return 0;
    }

    // One line of the player's input.
    public static void Run(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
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
            case "type": Type(words); Engine.Step(); break;
            case "mouse":
                float dx = Number(words[1]), dy = Number(words[2]);
                Engine.SetMousePosition(Input.mousePosition + new Vector3(dx, dy, 0f));
                Engine.SetAxis("Mouse X", dx * 0.1f);
                Engine.SetAxis("Mouse Y", dy * 0.1f);
                Engine.Step();
                Engine.SetAxis("Mouse X", 0f);
                Engine.SetAxis("Mouse Y", 0f);
                break;
            case "scroll":
                Engine.SetMouseScroll(new Vector2(0f, Number(arg)));
                Engine.Step();
                Engine.SetMouseScroll(Vector2.zero);
                break;
            case "slide": Slide(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1])); Engine.Step(); break;
            case "frames": Engine.RunFrames(int.Parse(arg)); break;
            case "seconds": Engine.RunSeconds(Number(arg)); break;
            case "texts":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (text.enabled && text.gameObject.activeInHierarchy && !string.IsNullOrWhiteSpace(text.text)) Console.WriteLine("[" + text.name + "] " + text.text);
                break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        ReportScene();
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

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // A button by its GameObject's name, or else by the label it shows (menus name generated buttons alike); only
    // one that the player can press.
    static void Click(string name)
    {
        Button found = null;
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (!button.enabled || !button.interactable) continue;
            if (button.name == name) { found = button; break; }
            if (found == null && Shows(button.transform, name)) found = button;
        }
        if (found == null) Console.WriteLine("no active button named " + name);
        else Send(found, "onClick", () => found.onClick.Invoke());
    }

    // A slider by its GameObject's name, or else by the label of the button or row that holds it.
    static void Slide(string name, float value)
    {
        Slider found = null;
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            if (!slider.enabled || !slider.interactable) continue;
            if (slider.name == name) { found = slider; break; }
            if (found == null && slider.transform.parent != null && Shows(slider.transform.parent, name)) found = slider;
        }
        if (found == null) Console.WriteLine("no active slider named " + name);
        else Send(found, "onValueChanged", () => found.value = value);
    }

    // The keys typed into the focused field, one character at a time; a field named first takes the focus and,
    // as Unity selects a field's text when it gets the focus, the typing replaces its text.
    static void Type(string[] words)
    {
        InputField field = null;
        int first = 1;
        foreach (InputField f in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            if (!f.enabled || !f.interactable) continue;
            if (words.Length > 2 && f.name == words[1]) { field = f; first = 2; f.Select(); f.ActivateInputField(); break; }
            if (f.isFocused) field = f;
        }
        if (field == null) { Console.WriteLine("no focused input field"); return; }
        string text = first == 2 ? "" : field.text;
        foreach (char c in string.Join(" ", words, first, words.Length - first))
        {
            text += c;
            Send(field, "onValueChanged", () => field.text = text);
        }
    }

    // The label that a button or row shows: its first text.
    static bool Shows(Transform holder, string name)
    {
        Text label = holder.GetComponentInChildren<Text>();
        return label != null && string.Equals(label.text.Trim(), name, StringComparison.OrdinalIgnoreCase);
    }

    // The game's code under a click or a drag: an exception is logged and play goes on, as in the frame loop.
    static void Send(Component target, string what, Action call)
    {
        try { call(); }
        catch (Exception e) { Engine.LogException(e is System.Reflection.TargetInvocationException ? e.InnerException : e, target, what); }
    }
}
