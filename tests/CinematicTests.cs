using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 10, job 7: the story lane of the test level (example/LevelStory.cs, lane x = -40).
public class CinematicTests : GameTest
{
    static void Walk(float seconds)
    {
        Engine.SetKey(KeyCode.W, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(KeyCode.W, false);
        Engine.Step();
    }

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
}
