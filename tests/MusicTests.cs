using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Issue 10, job 8: the music of the test level (example/LevelStory.cs, lane x = 40).
public class MusicTests : GameTest
{
    public MusicTests()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
    }

    static void WalkTo(Vector3 from, float seconds)
    {
        PlayerController.main.SetPosition(from, 0f, false);
        Engine.Step();
        Engine.SetKey(KeyCode.W, true);
        Engine.RunSeconds(seconds);
        Engine.SetKey(KeyCode.W, false);
        Engine.Step();
    }

    // Walking in starts the section (intro, then its loop), the end trigger fades it into its ambience; a jukebox
    // chunk plays intro then loop, and the next chunk crossfades it out (its outro up, its loop down) and removes it.
    [Fact]
    public void TriggersChangeTheMusicSectionAndChunksCrossfade()
    {
        MusicController music = MusicController.main;
        WalkTo(Scenes.MusicLane + new Vector3(0, 1.1f, 3), 0.25f);
        Assert.Equal(1f, music.musicCore.volume);
        Engine.RunSeconds(2.5f);
        Assert.Equal("section_loop", music.musicCore.clip.name);
        Assert.True(music.musicCore.isPlaying);

        WalkTo(Scenes.MusicLane + new Vector3(0, 1.1f, 8), 0.25f);
        Engine.RunSeconds(2f);
        Assert.True(music.musicAmbient.isPlaying && music.musicAmbient.clip.name == "section_ambience");
        Assert.True(music.musicCore.volume < 0.01f && music.musicAmbient.volume > 0.4f);

        WalkTo(Scenes.MusicLane + new Vector3(0, 1.1f, 13), 0.25f);
        Engine.RunSeconds(2f);
        JukeboxChunk a = JukeboxChunk.lastChunk;
        Assert.Equal("ChunkA", a.chunkName);
        AudioSource[] aSources = a.GetComponents<AudioSource>();   // intro, loop, outro
        Assert.Equal(JukeboxChunk.State.Loop, a.currentState);
        Assert.True(aSources[1].isPlaying && aSources[1].clip.name == "ChunkA_loop" && aSources[1].volume > 0.5f);

        WalkTo(Scenes.MusicLane + new Vector3(0, 1.1f, 18), 0.25f);
        Engine.RunSeconds(0.5f);
        Assert.Equal(JukeboxChunk.State.Outro, a.currentState);
        Assert.True(aSources[2].isPlaying && aSources[2].volume > 0.3f && aSources[1].volume < 0.6f);
        Assert.Equal("ChunkB", JukeboxChunk.lastChunk.chunkName);
        Engine.RunSeconds(4f);
        Assert.True(a == null);
        Assert.Equal(JukeboxChunk.State.Loop, JukeboxChunk.lastChunk.currentState);
    }

    // The jukebox editor loads its three tracks from disk; a path with no file gives the chunk no clips, and the
    // chunk still runs on to its loop and ends when asked.
    [Fact]
    public void TheJukeboxEditorBuildsAChunkFromMissingFilesWithNoClips()
    {
        string missing = Path.Combine(dataPath, "missing.ogg");
        foreach (string field in new[] { "TrackIntro", "TrackLoop", "TrackOutro" })
            GameObject.Find(field).GetComponent<InputField>().text = missing;
        GameObject.Find("JukeboxPlay").GetComponent<Button>().onClick.Invoke();
        Engine.RunFrames(10);
        JukeboxChunk chunk = JukeboxChunk.lastChunk;
        Assert.NotNull(chunk);
        Assert.True(chunk.clipIntro == null && chunk.clipLoop == null && chunk.clipOutro == null);
        Assert.Equal(JukeboxChunk.State.Loop, chunk.currentState);
        Assert.Equal(2f, chunk.outroFadeInSpeed);

        GameObject.Find("JukeboxEnd").GetComponent<Button>().onClick.Invoke();
        Assert.Null(JukeboxChunk.lastChunk);
        Engine.RunSeconds(5.5f);
        Assert.True(chunk == null);
    }
}
