using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The story lane of the test level (example/LevelStory.cs, lane x = -40).
public class CinematicTests : GameTest
{
    // Walking in plays the shot: the camera moves along it with the player locked and the depth of field on the
    // statue, then camera and player are restored; further on a call shows its subtitle, and when it ends the
    // tutorial prompt pauses the game until its button is clicked.
    [Fact]
    public void AShotLocksThePlayerThenACallAndATutorialPromptPauseAndResume()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        PlayerController pc = PlayerController.main;
        PostProcessProfile baseProfile = pc.postProcessVolume1.profile;
        pc.SetPosition(Scenes.StoryLane + new Vector3(0, 1.1f, 3), 0f, false);
        Engine.Step();
        Walk(0.25f);
        Engine.RunSeconds(2f);
        Transform shotCamera = GameObject.Find("StoryCamera").transform;
        Transform statue = GameObject.Find("Statue").transform;
        Assert.Same(shotCamera, pc.cameraTransform.parent);
        Assert.True(UiController.main.inCinematic && !UiController.main.baseUi.activeSelf);
        Assert.NotSame(baseProfile, pc.postProcessVolume1.profile);
        Vector3 standing = pc.transform.position;
        Walk(0.5f);
        Assert.Equal(standing, pc.transform.position);
        Assert.True(shotCamera.position.z > 20.5f);
        GameObject.Find("StoryDof").GetComponent<PostProcessVolume>().profile.TryGetSettings(out DepthOfField dof);
        Assert.Equal((shotCamera.position - statue.position).magnitude, dof.focusDistance.value, 0.1);   // set before the shot moves this frame

        Engine.RunSeconds(2f);
        Assert.Same(pc.cameraParent, pc.cameraTransform.parent);
        Assert.False(UiController.main.inCinematic);
        Assert.Same(baseProfile, pc.postProcessVolume1.profile);
        Walk(0.5f);
        Assert.True(pc.transform.position.z > standing.z + 2f);

        Engine.RunSeconds(1f);
        Text subtitle = GameObject.Find("CallSubtitle").GetComponent<Text>();
        Assert.Equal("Keep moving, the gate is open.", subtitle.text);
        Assert.True(subtitle.enabled);
        Engine.RunSeconds(2.5f);
        Assert.False(subtitle.enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("DASH", GameObject.Find("TutorialTitle").GetComponent<Text>().text);
        Assert.Equal("Press <color=yellow>(LeftShift)</color> to dash.", GameObject.Find("TutorialText").GetComponent<Text>().text);
        Assert.False(UiController.main.baseUi.activeSelf);

        GameObject.Find("TutorialContinue").GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(UiController.main.baseUi.activeSelf);
        Assert.Null(GameObject.Find("TutorialPrompt(Clone)"));
    }

    // The level cinematic scripts run their sequences once a walk-in switches them on: the locked-camera cinematic
    // hides the weapons and ends when its animation is done, switching off its props; the intro panel shows its
    // texts in turn, then starts its lift shot and removes itself; the episode's end holds the camera on its
    // placement and shows its end card, and the outro cracks the glass, collapses and hides the tower, stops the
    // rain, shows its card, fades out and goes back to the boot scene; the chainsaw key in its volume parks the
    // camera for the saw cinematic, whose saw stops and restarts, the thug's mesh takes its cut texture and is
    // swapped to its cut bodies, while a tracer burst chips at a crate.
    [Fact]
    public void LevelCinematicScriptsRunTheirSequencesWhenSwitchedOn()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        PlayerController pc = PlayerController.main;
        void Enter(float z)
        {
            pc.SetPosition(Scenes.StoryLane + new Vector3(0, 1.1f, z - 1f), 0f, false);
            Engine.Step();
            Walk(0.3f);
        }

        Enter(40);
        Assert.False(GameObject.Find("CineController") == null);
        Assert.Null(GameObject.Find("CineControllerProp"));
        Assert.Null(pc.usingCinematic);
        Assert.False(UiController.main.inCinematic);

        Enter(55);
        Engine.RunSeconds(0.2f);
        Assert.NotNull(GameObject.Find("IntroText1"));
        Engine.RunSeconds(4.5f);
        Assert.Null(GameObject.Find("IntroText1"));
        Assert.NotNull(GameObject.Find("IntroText3"));
        Engine.RunSeconds(2.5f);
        Assert.NotNull(GameObject.Find("IntroText4"));
        Assert.NotNull(GameObject.Find("IntroBlocker"));
        Engine.RunSeconds(3f);
        Assert.Null(GameObject.Find("IntroBlocker"));
        Assert.Same(GameObject.Find("IntroLiftCamera").transform, pc.cameraTransform.parent);
        Assert.Null(GameObject.Find("IntroPanel"));
        Engine.RunSeconds(6f);
        Assert.Same(pc.cameraParent, pc.cameraTransform.parent);

        pc.SetPosition(Scenes.StoryLane + new Vector3(0, 1.1f, 86), 0f, false);
        Engine.Step();
        Transform sawCamera = GameObject.Find("ChainsawCamera").transform;
        for (int i = 0; i < 4 && pc.cameraTransform.parent != sawCamera; i++)
        {
            Engine.SetKey(KeyCode.C, true);
            Engine.Step();
            Engine.SetKey(KeyCode.C, false);
            Engine.Step();
        }
        Assert.Same(sawCamera, pc.cameraTransform.parent);
        Assert.NotNull(GameObject.Find("ThugBodyBase"));
        Engine.RunSeconds(0.5f);
        Assert.True(GameObject.Find("ChainsawCrate").GetComponent<Destructable>().currentHealth < 100000);
        Engine.RunSeconds(3f);
        Assert.Same(pc.cameraParent, pc.cameraTransform.parent);
        Assert.Null(GameObject.Find("ChainsawCinematic"));
        SkinnedMeshRenderer saw = GameObject.Find("ChainsawSaw").GetComponent<SkinnedMeshRenderer>();
        Assert.Equal(0f, saw.materials[2].GetFloat("_SawSpeed"));
        Engine.RunSeconds(7.5f);
        Assert.Equal(3f, saw.materials[2].GetFloat("_SawSpeed"));
        Engine.RunSeconds(9f);
        Assert.Equal("ThugCut", GameObject.Find("ChainsawThugMesh").GetComponent<SkinnedMeshRenderer>().materials[0].GetTexture("_MainTex").name);
        Assert.Null(GameObject.Find("ThugChestGore"));
        Engine.RunSeconds(6.5f);
        Assert.Null(GameObject.Find("ThugBodyChestCut"));
        Assert.NotNull(GameObject.Find("ThugBodyCompleteCut"));
        Assert.NotNull(GameObject.Find("ThugChestGore"));
        Assert.NotNull(GameObject.Find("ThugFullGore"));

        Enter(70);
        Assert.Same(GameObject.Find("EpisodeEndCamera").transform, pc.cameraTransform.parent);
        Engine.RunSeconds(10f);
        Assert.NotNull(GameObject.Find("EpisodeEndCanvas"));
        Assert.NotNull(GameObject.Find("OutroGlassCrack"));
        Engine.RunSeconds(10f);
        Assert.Null(GameObject.Find("OutroTower"));
        Assert.NotNull(GameObject.Find("OutroBlast2"));
        Engine.RunSeconds(7f);
        Assert.NotNull(GameObject.Find("OutroEndingCard"));
        Assert.False(RainController.main.isActive);
        Engine.RunSeconds(13.5f);
        Assert.Equal(1f, GameObject.Find("OutroFadeImage").GetComponent<UnityEngine.UI.Image>().color.a, 1);
        Engine.RunSeconds(2.5f);
        Assert.Equal(0, ActiveScene());
    }

    // Walking in switches on the Open Season intro, whose clip's events bring in the thugs, trip the explosions in
    // turn, gib the listed thug (the other stays) and show the blood splatters one by one.
    [Fact]
    public void TheOpenSeasonIntroBringsInThugsTripsExplosionsGibsTheListedThugAndSplatters()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
        PlayerController.main.SetPosition(Scenes.StoryLane + new Vector3(0, 1.1f, 76), 0f, false);
        Engine.Step();
        Assert.NotNull(GameObject.Find("OpenSeasonIntro"));
        Assert.Null(GameObject.Find("OpenSeasonThug1"));
        Engine.RunSeconds(0.3f);
        Assert.NotNull(GameObject.Find("OpenSeasonThug1"));
        Assert.NotNull(GameObject.Find("OpenSeasonThug2"));
        Engine.RunSeconds(0.3f);
        Assert.True(GameObject.Find("OpenSeasonBlast1").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("OpenSeasonBlast2").GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(GameObject.Find("OpenSeasonThug1"));
        Assert.Contains(PoolManager.main.GetComponentsInChildren<Transform>(), t => t.name.StartsWith("Gib"));
        Assert.True(GameObject.Find("OpenSeasonThug2").GetComponent<AiVitals>().isAlive);
        Assert.Null(GameObject.Find("OpenSeasonSplat1"));
        Engine.RunSeconds(0.2f);
        Assert.NotNull(GameObject.Find("OpenSeasonSplat1"));
        Assert.Null(GameObject.Find("OpenSeasonSplat2"));
        Engine.RunSeconds(0.2f);
        Assert.NotNull(GameObject.Find("OpenSeasonSplat2"));
    }
}
