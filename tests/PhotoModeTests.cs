using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

// Photo mode, entered from the Slate pause panel's "photo mode" submenu and left with Escape.
public class PhotoModeTests : GameTest
{
    PlayerController player;
    SlateUiPanel pause;
    DepthOfField dof;

    public PhotoModeTests()
    {
        Engine.Build(() =>
        {
            GameObject globals = new GameObject("UserGlobals");
            globals.AddComponent<GameSettings>();
            globals.AddComponent<InputController>();
            globals.AddComponent<UserPersistentData>();

            // The paused player: its camera rig and the objects photo mode swaps.
            GameObject p = new GameObject("Player");
            player = p.AddComponent<PlayerController>();
            player.enabled = false;
            player.mainCamera = Child<Camera>(p, "Main Camera");
            player.mainCamera.transform.position = new Vector3(0, 2, 0);
            player.cameraTransform = player.mainCamera.transform;
            player.weaponCamera = Child<Camera>(p, "Weapon Camera");
            player.pauseCanvas = Child<Canvas>(p, "PauseCanvas");
            player.photomodeHelper = new GameObject("PhotomodeHelper");
            player.photomodeHelper.SetActive(false);

            pause = Panel("PausePanel", SlateUiPanel.MenuType.DefaultPause, player.pauseCanvas.gameObject);
            pause.canvasReference = player.pauseCanvas;
            pause.buttons = new[] { new SlateUiPanel.NewButton { displayText = "photo mode", buttonType = SlateUiButton.Type.RegularEnterSubmenu, newMenuPrefab = PhotoPanelPrefab() } };
            pause.returnButton = Child<SlateUiButton>(pause.gameObject, "Return");
            pause.returnButton.buttonType = SlateUiButton.Type.RegularReturn;
            pause.returnButton.parentPanel = pause;
        });
        Engine.Step();
    }

    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    static SlateUiPanel Panel(string name, SlateUiPanel.MenuType type, GameObject parent)
    {
        SlateUiPanel panel = Child<SlateUiPanel>(parent, name);
        panel.menuType = type;
        panel.buttonParent = panel.transform;
        panel.buttonPrefab = Engine.MakePrefab(ButtonPrefab()).transform;
        panel.soundClick = panel.soundHover = panel.soundScroll = new[] { new AudioClip() };
        panel.hintPanel = Child<Transform>(panel.gameObject, "Hint").gameObject;
        panel.hintText = Child<Text>(panel.hintPanel, "HintText");
        panel.levelHintPanel = Child<Transform>(panel.gameObject, "LevelHint").gameObject;
        panel.confirmDialogue = Child<Transform>(panel.gameObject, "Confirm").gameObject;
        return panel;
    }

    static GameObject ButtonPrefab()
    {
        GameObject go = new GameObject("SlateButton");
        SlateUiButton b = go.AddComponent<SlateUiButton>();
        SlateUiAnimButton anim = go.AddComponent<SlateUiAnimButton>();
        anim.baseButton = b;
        anim.imageBase = go.AddComponent<Image>();
        b.buttonText = Child<Text>(go, "Label");
        b.settingText = Child<Text>(go, "Value");
        b.settingSlider = Child<Slider>(go, "Slider");
        UnityEventTools.AddPersistentListener(b.settingSlider.onValueChanged, b.SliderValueChanged);
        go.AddComponent<Button>().onClick.AddListener(b.Click);
        return go;
    }

    // The photo mode panel and the actor it spawns: the free camera with its volume, the posed character, two light rigs.
    Transform PhotoPanelPrefab()
    {
        GameObject actor = new GameObject("PhotomodeActor");
        PhotomodeController pc = actor.AddComponent<PhotomodeController>();
        pc.vol = actor.AddComponent<PostProcessVolume>();
        dof = pc.vol.profile.AddSettings<DepthOfField>();
        pc.vol.profile.AddSettings<ColorGrading>();
        pc.johnnySpawned = Child<Transform>(actor, "Johnny");
        pc.johnnyPoses0 = new[] { Child<Transform>(pc.johnnySpawned.gameObject, "Pose0").gameObject, Child<Transform>(pc.johnnySpawned.gameObject, "Pose1").gameObject };
        pc.johnnyPoses0[1].SetActive(false);
        pc.lightRigsAllLights = new[] { Child<Light>(actor, "Rig0"), Child<Light>(actor, "Rig1") };
        pc.lightRigs = new[] { pc.lightRigsAllLights[0].gameObject, pc.lightRigsAllLights[1].gameObject };
        pc.lightRigs[1].SetActive(false);
        Engine.MakePrefab(actor);

        SlateUiPanel panel = Panel("PhotomodePanel", SlateUiPanel.MenuType.Photomode, null);
        panel.photomodeActor = actor.transform;
        panel.buttons = new[]
        {
            new SlateUiPanel.NewButton { displayText = "aperture", buttonType = SlateUiButton.Type.Slider, playerPrefRefInt = "photomode_dof_aperture", settingSliderHigh = 30 },
            new SlateUiPanel.NewButton { displayText = "pose", buttonType = SlateUiButton.Type.RegularSpecialUtility, buttonSpecialUtility = SlateUiButton.SpecialUtility.PhotomodeCyclePose1 },
            new SlateUiPanel.NewButton { displayText = "lights", buttonType = SlateUiButton.Type.RegularSpecialUtility, buttonSpecialUtility = SlateUiButton.SpecialUtility.PhotomodeCycleLightrig },
        };
        return Engine.MakePrefab(panel.gameObject).transform;
    }

    static SlateUiButton Button(string text)
    {
        foreach (SlateUiButton b in Object.FindObjectsOfType<SlateUiButton>())
            if (b.buttonText != null && b.buttonText.text == text) return b;
        return null;
    }

    [Fact]
    public void PhotoModeMovesTheFreeCameraChangesPoseLightsAndDofThenEscapeRestoresTheGame()
    {
        Button("photo mode").GetComponent<Button>().onClick.Invoke();
        Engine.RunFrames(2);
        PhotomodeController photo = PhotomodeController.main;
        Assert.True(photo != null);
        Assert.True(player.photomodeHelper.activeSelf);
        Assert.False(player.weaponCamera.gameObject.activeSelf);

        // Holding space frees the camera; W flies it forward.
        Engine.SetKey(KeyCode.Space, true);
        Engine.SetKey(KeyCode.W, true);
        Engine.RunFrames(30);
        Engine.SetKey(KeyCode.W, false);
        Assert.False(player.pauseCanvas.enabled);
        Assert.InRange(player.mainCamera.transform.position.z, 1.1f, 1.4f);
        Engine.SetKey(KeyCode.Space, false);
        Engine.Step();

        Button("pose").GetComponent<Button>().onClick.Invoke();
        Button("lights").GetComponent<Button>().onClick.Invoke();
        Assert.True(photo.johnnyPoses0[1].activeSelf);
        Assert.False(photo.johnnyPoses0[0].activeSelf);
        Assert.True(photo.lightRigs[1].activeSelf);
        Assert.False(photo.lightRigs[0].activeSelf);

        // The aperture slider saves photomode_dof_aperture and sets the DOF.
        Button("aperture").settingSlider.value = 15;
        Assert.Equal(15, PlayerPrefs.GetInt("photomode_dof_aperture"));
        Assert.Equal(0.5f, dof.aperture.value, 3);

        Tap(KeyCode.Escape);
        Engine.Step();
        Assert.True(photo == null);
        Assert.False(player.photomodeHelper.activeSelf);
        Assert.True(player.weaponCamera.gameObject.activeSelf);
        Assert.Equal(new Vector3(0, 2, 0), player.mainCamera.transform.position);
        Assert.Equal(90f, player.mainCamera.fieldOfView);
        Assert.Equal(0, pause.panelOrder);
    }
}
