/*
 * Developer console that reads a typed line when either Enter key is pressed, echoes it into a log
 * Text, and dispatches it to cheat and debug commands. Single-word lines and lines containing
 * "cine " or "spawnai " go to RunCommand. Other multi-word lines are split into a command name and
 * a float argument for RunCommandFloat. A command that succeeds closes the console through
 * UiController; one that fails leaves it open and refocuses the input. Awake publishes the
 * instance through the static main field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiConsole : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; the Awake of a later console replaces it.
    /// </summary>
    public static UiConsole main;
    public Text consoleLog;
    public InputField consoleInput;
    /// <summary>
    /// Raw text of the last submitted line, even one that failed; the up arrow copies it back into
    /// the input.
    /// </summary>
    string lastCommand;

    private void Awake() {
        main = this;
    }

    private void OnEnable() {
        StartCoroutine(FocusDelayed());
    }

    /// <summary>
    /// Waits one frame after enabling before focusing, so selection happens after the enable has
    /// finished.
    /// </summary>
    IEnumerator FocusDelayed() {
        yield return null;
        Focus();
    }

    void Focus() {
        if (!consoleInput) { return; }
        consoleInput.Select();
        consoleInput.ActivateInputField();
    }

    private void Update() {
        // Either Enter key submits the field's text and then empties the field, whether or not the
        // command succeeded.
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return)) {
            if (consoleInput) {
                InputConsole(consoleInput.text);
                consoleInput.text = "";
            }
        }

        // Recalls only the single most recent line; there is no deeper history.
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            consoleInput.text = lastCommand;
        }
    }

    public void Log(string text) {
        // Each entry is prefixed with a newline, so the log is one string that only grows and is
        // never trimmed.
        consoleLog.text += "\n" + text;
    }

    public void LogError(string text) {
        consoleLog.text += "\n--------ERROR!!!: " + text;
    }
    /// <summary>
    /// The line is echoed to the log, then routed by its shape. For example, "noclip" has one token
    /// and goes to RunCommand. "slomo 0.5" has two, so "slomo" and 0.5 go to RunCommandFloat.
    /// "spawnai X" contains "spawnai " and goes to RunCommand whole, so its name is never parsed as
    /// a number.
    /// </summary>
    void InputConsole(string input) {
        lastCommand = input;
        consoleLog.text += "\n" + input;
        if (input.Contains("cine ") || input.Contains("spawnai ") || input.Split(' ').Length == 0 || input.Split(' ').Length == 1) {
            // On success the console is closed and not refocused; on failure an error line is
            // logged and the input is refocused for another try.
            if (!RunCommand(input)) {
                Log("Invalid command...");
                Focus();
            } else {
                UiController.main.ToggleConsole();
            }
            return;
        } else {
            // Further tokenize
            string strA = input.Split(' ')[0];
            // Only the first two tokens are used, so anything after the second space is ignored. A
            // line like "a  b" with two spaces yields an empty second token, which then fails to
            // parse.
            string strB = input.Split(' ')[1];
            // Try and make B a number
            float numB = 0;
            // If this succeeds, then we go though another logic branch
            if (float.TryParse(strB, out numB)) {
                // A false result here logs nothing; control falls through to Focus below and the
                // console stays open.
                if (RunCommandFloat(strA, numB)) { 
                    UiController.main.ToggleConsole();
                }
            } else {
                Log("Unable to parse command...");
            }
        }
        
        // Reached after a float command that did not close the console, or after a parse failure,
        // so the input is ready for the next line.
        Focus();
    }

    /// <summary>
    /// Matches the command name exactly and applies the number; returns true for the branches that
    /// should close the console.
    /// </summary>
    public bool RunCommandFloat(string query, float value) {
        if (query == "slomo") {
            // Writes both the player's override and Time.timeScale; for example "slomo 0.25" runs
            // the game at a quarter of normal speed.
            PlayerController.main.timescaleOverride = value;
            Time.timeScale = value;
            return true;
        }
        if (query == "setskill") {
            Log("Current skill was " + GameSkill.currentSkill.ToString());
            // The value is rounded, so "setskill 1.6" stores 2; this branch has no return and ends
            // at the final return false.
            GameSkill.currentSkill = Mathf.RoundToInt(value);
            Log("Skill now is " + Mathf.RoundToInt(value).ToString());
        }
        if (query == "leveltrigger") {
            int intVal = Mathf.RoundToInt(value);
            // Forces every trigger whose tagNum equals the rounded value, and returns true even
            // when no trigger matches.
            foreach (AiSpecialTagTrigger obj in LevelInstance.main.aiSpecialTagTriggers) {
                if (obj.tagNum == intVal) {
                    obj.ForceTrigger();
                }
            }
            return true;
        }
        if (query == "tmaccell") {
            PlayerController.main.playerLookComponent.trailerModeLook1_Accell = value;
            return true;
        }
        if (query == "tmdecell") {
            PlayerController.main.playerLookComponent.trailerModeLook1_Decell = value;
            return true;
        }

        if (query == "zhenme") {
            // Replaces the player's currentZhen with the rounded value rather than adding to it.
            PlayerController.main.inventory.currentZhen = Mathf.RoundToInt(value);
            return true;
        }
        return false;
    }



    /// <summary>
    /// Matches the whole line against fixed names, then tries the "spawnai " and "cine " forms;
    /// returns false for unmatched input so InputConsole can report it.
    /// </summary>
    public bool RunCommand(string query) {
        if (query == "debug") {
            UiController.main.ToggleDebugger();
            return true;
        }
        if (query == "reload") {
            if (JukeboxChunk.lastChunk) { JukeboxChunk.lastChunk.EndChunk(); }
            LoadingScreenManager.main.ReloadLastScene();
            return true;
        }
        if (query == "sas") {
            // Both inner commands toggle, so running sas twice puts the trailer camera and noclip
            // back as they were.
            RunCommand("cinecam");
            RunCommand("noclip");
            return true;
        }
        if (query == "hitreg") {
            PlayerController.main.weaponManager.debugPrintHitInfo = !PlayerController.main.weaponManager.debugPrintHitInfo;
            Log("Toggling hitreg info");
            return true;
        }
        if (query == "notrigger") {
            PlayerController.main.ignoreTriggers = true;
            Log("Not triggering anything...");
            return true;
        }
        if (query == "kill") {
            PlayerController.main.vitalsComponent.TakeDamage(8888, 0, PlayerController.main.transform);
            Log("Oh he ded");
            return true;
        }

        if (query == "trailermouse") {
            PlayerController.main.playerLookComponent.useTrailerMode = !PlayerController.main.playerLookComponent.useTrailerMode;
            Log("Trailer mouse set");
            return true;
        }

        if (query == "noclip") {
            PlayerController.main.ToggleNoClip();
            Log("Toggling noclip");
            return true;
        }
        if (query == "tornado") {
            Log("I AM THE LAW!");
            // The message is chosen before the flag flips, so it names the state after toggling:
            // "activated" is logged when godMode was false.
            Log("God mode " + (PlayerController.main.vitalsComponent.godMode ?  "disabled" : "activated"));
            PlayerController.main.vitalsComponent.godMode = !PlayerController.main.vitalsComponent.godMode;
            return true;
        }
        if (query == "skill") {
            Log("Current skill was " + GameSkill.currentSkill.ToString());
            // Only reports the skill; the false result makes InputConsole also log "Invalid
            // command..." and keep the console open.
            return false;
        }
        if (query == "hidehud") {
            Log("Hiding heads up display");
            UiController.main.EnterCinematic();
            return true;
        }
        if (query == "showhud") {
            Log("Showing heads up display");
            UiController.main.ExitCinematic();
            return true;
        }
        if (query == "giveall") {
            Log("All weapons given...");
            PlayerController.main.inventory.MaxOutAllAmmo();
            PlayerController.main.inventory.weaponUnlocked_Boomer = true;
            PlayerController.main.inventory.weaponUnlocked_Magnums = true;
            PlayerController.main.inventory.weaponUnlocked_Waster = true;
            PlayerController.main.inventory.weaponUnlocked_Uzis = true;
            PlayerController.main.inventory.weaponUnlocked_Reaper = true;
            PlayerController.main.inventory.weaponUnlocked_Launcher = true;
            return true;
        }
        if (query == "givekeys") {
            // Does everything giveall does, plus grants the three keys.
            Log("All weapons and keys given...");
            PlayerController.main.inventory.MaxOutAllAmmo();
            PlayerController.main.inventory.weaponUnlocked_Boomer = true;
            PlayerController.main.inventory.weaponUnlocked_Magnums = true;
            PlayerController.main.inventory.weaponUnlocked_Waster = true;
            PlayerController.main.inventory.weaponUnlocked_Uzis = true;
            PlayerController.main.inventory.weaponUnlocked_Reaper = true;
            PlayerController.main.inventory.weaponUnlocked_Launcher = true;

            PlayerController.main.inventory.hasBlueKey = true;
            PlayerController.main.inventory.hasGreenKey = true;
            PlayerController.main.inventory.hasRedKey = true;
            return true;
        }
        if (query == "neverrunout") {
            // As with tornado, the message is built from the value before it is flipped.
            Log("Bottomless handbag mode " + (PlayerController.main.cheatUnlimitedAmmo ? "disabled" : "activated"));
            PlayerController.main.cheatUnlimitedAmmo = !PlayerController.main.cheatUnlimitedAmmo;
            return true;
        }
        if (query == "cinecam") {
            Log("Toggling trailer mode... hello Sam :)");
            // An active trailer camera has EndFly run on its flythrough before the object is
            // deactivated; an inactive one is simply switched on.
            if (PlayerController.main.trailerModeCamera.activeSelf) {
                PlayerController.main.trailerModeCamera.GetComponent<TrailerCameraFlythrough>().EndFly();
            }
            PlayerController.main.trailerModeCamera.SetActive(!PlayerController.main.trailerModeCamera.activeSelf);
            return true;
        }
        if (query == "notarget") {
            AiMaster.main.debugNoTarget = !AiMaster.main.debugNoTarget;
            Log("No target " + (AiMaster.main.debugNoTarget ? "enabled" : "disabled"));
            return true;
        }
        // Special case
        if (query.Contains("spawnai ")) {
            string[] Arr = query.Split(' ');
            if (Arr.Length != 0) {
                var typeToLoad = typeof(Transform);
                // The second token names a prefab under the Resources path GamePlacement/Enemies;
                // for example "spawnai X" loads GamePlacement/Enemies/X.
                Transform prefab = (Transform)Resources.Load("GamePlacement/Enemies/" + Arr[1], typeToLoad);
                if (prefab) {
                    // Spawns two units in front of the player, facing the same way. If no prefab
                    // is found, the later checks run and the method ends by returning false.
                    Instantiate(prefab, PlayerController.main.transform.position + (PlayerController.main.transform.forward * 2f) , PlayerController.main.transform.rotation);
                    return true;
                }
            }
        }
        // Special case
        if (query.Contains("cine ")) {
            string[] Arr = query.Split(' ');
            if (Arr.Length != 0) {
                // Plays the cinematic named by the second token; for example "cine X" passes "X".
                CinematicsManager.main.PlayCinematic(Arr[1]);
                return true;
            }
        }
        // Both train commands match only while a TrainController exists; otherwise they fall
        // through to false.
        if (query == "atrain" && TrainController.main) {
            TrainController.main.AdvancePhase();
            Log("Advancing Train Phase");
            return true;
        }
        if (query == "btrain" && TrainController.main) {
            TrainController.main.DevancePhase();
            Log("Advancing Train Phase");
            return true;
        }
        return false;
    }
}
