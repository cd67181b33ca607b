using System;
using System.IO;
using System.Linq;
using ChromaSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start's own commands (Program.Run, one input line each) as the player gives them.
public class StartTests : GameTest
{
    static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Run(line);
    }

    static void OpenMenu()
    {
        SceneManager.LoadScene(1);
        Play("frames 1", "seconds 1.2", "tap Space");
    }

    static void StartLevel()
    {
        SceneManager.LoadScene(5);
        Play("frames 5");
    }

    // Begun in the level its argument names (after the main loader, as from the boot), the console opens with C held
    // and BackQuote and takes the typed command, which Return runs (noclip).
    [Fact]
    public void TheConsoleRunsACommandTypedIntoIt()
    {
        Console.SetIn(new StringReader("frames 5\npress C\ntap BackQuote\nrelease C\ntype noclip\ntap Return\n"));
        Program.Main(new[] { "syn" });
        Assert.Equal(5, ActiveScene());
        Assert.Equal(1000000f, PlayerController.main.GetComponent<CharacterController>().center.y);
        Assert.True(LoadingScreenManager.main != null);   // the boot's managers, which the way back to the menu needs
    }

    // At the default sensitivity 6 pixels of mouse turn the player one degree.
    [Fact]
    public void TheMouseTurnsThePlayer()
    {
        StartLevel();
        Transform body = PlayerController.main.playerLookComponent.rotateTransX;
        float yaw = body.eulerAngles.y;
        Play("mouse 540 0");
        Assert.Equal(Mathf.Repeat(yaw + 90f, 360f), body.eulerAngles.y, 2);
        Play("frames 2");
        Assert.Equal(Mathf.Repeat(yaw + 90f, 360f), body.eulerAngles.y, 2);
    }

    [Fact]
    public void TheMouseWheelSwitchesWeapons()
    {
        StartLevel();
        PlayerController.main.inventory.weaponUnlocked_Uzis = true;
        HudWeaponManager weapons = PlayerController.main.weaponManager;
        Inventory.WeaponType held = weapons.currentWeaponType;
        Play("scroll 1", "frames 2");
        Assert.NotEqual(held, weapons.currentWeaponType);
    }

    // The settings' field of view slider, found by the label of its row, shows the value it is dragged to; then the
    // window's back button.
    [Fact]
    public void TheFieldOfViewSliderTakesTheValueAndTheSettingsGoBackToTheMenu()
    {
        OpenMenu();
        Play("click settings", "click video", "frames 2", "slide field of view 100");
        SlateUiButton row = UnityEngine.Object.FindObjectsOfType<SlateUiButton>().First(b => b.buttonText.text.EndsWith("field of view"));
        Assert.Equal("100", row.settingText.text);
        Play("click back");
        Assert.Null(GameObject.Find("SettingsWindow"));
        Assert.NotNull(GameObject.Find("MainButtons"));
    }

    // A locked level's button is disabled: the click misses it, and start begins the first level.
    [Fact]
    public void AClickMissesADisabledButton()
    {
        OpenMenu();
        Play("click level select", "click episode 1", "click Level3Button", "click start");
        Assert.Equal(LevelData.e1_sceneid[0], MainMenu.main.currentLevel);
    }

    [Fact]
    public void ChromaStartsWithTheMainLoaderAndQuitClosesIt()
    {
        ChromaAnimationAPI.Uninit();   // the device as a fresh start finds it
        SceneManager.LoadScene(1);
        Play("frames 2");
        Assert.True(ChromaAnimationAPI.IsInitialized());
        Play("quit");
        Assert.True(Engine.QuitRequested);
        Assert.False(ChromaAnimationAPI.IsInitialized());
    }
}
