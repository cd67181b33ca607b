using System;
using System.IO;
using System.Linq;
using OggVorbisEncoder;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The music of the test level (example/LevelStory.cs, lane x = 40).
public class MusicTests : GameTest
{
    public MusicTests()
    {
        SceneManager.LoadScene(LevelData.e1_sceneid[0]);
        Engine.RunFrames(3);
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

    // The jukebox editor loads its three tracks from disk as Ogg Vorbis: the chunk's clips have each file's length,
    // channels and frequency; it plays intro then loop, and on End its outro, going when the outro is over.
    [Fact]
    public void TheJukeboxEditorLoadsOggFilesIntoTheChunk()
    {
        var tracks = new[] { ("TrackIntro", 2, 44100, 0.5f), ("TrackLoop", 1, 22050, 0.25f), ("TrackOutro", 2, 44100, 1f) };
        Directory.CreateDirectory(dataPath);
        foreach (var (field, channels, rate, seconds) in tracks)
            GameObject.Find(field).GetComponent<InputField>().text = WriteOgg(field + ".ogg", channels, rate, seconds);
        GameObject.Find("JukeboxPlay").GetComponent<Button>().onClick.Invoke();
        Engine.RunFrames(10);
        JukeboxChunk chunk = JukeboxChunk.lastChunk;
        AudioClip[] clips = { chunk.clipIntro, chunk.clipLoop, chunk.clipOutro };
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal((tracks[i].Item2, tracks[i].Item3), (clips[i].channels, clips[i].frequency));
            Assert.Equal(tracks[i].Item4, clips[i].length, 0.03f);   // the encoder drops the last half block
        }
        Assert.Equal(2f, chunk.outroFadeInSpeed);
        AudioSource[] sources = chunk.GetComponents<AudioSource>();   // intro, loop, outro
        Assert.True(chunk.currentState == JukeboxChunk.State.Intro && sources[0].isPlaying && sources[0].clip == clips[0]);
        Engine.RunSeconds(0.6f);
        Assert.True(chunk.currentState == JukeboxChunk.State.Loop && sources[1].isPlaying && sources[1].clip == clips[1]);

        GameObject.Find("JukeboxEnd").GetComponent<Button>().onClick.Invoke();
        Assert.True(sources[2].isPlaying && sources[2].clip == clips[2]);
        Engine.RunSeconds(0.8f);
        Assert.True(chunk != null);
        Engine.RunSeconds(0.4f);
        Assert.True(chunk == null);
    }

    // A sine wave of the given length, encoded with OggVorbisEncoder; returns the file's full path.
    string WriteOgg(string name, int channels, int rate, float seconds)
    {
        VorbisInfo info = VorbisInfo.InitVariableBitRate(channels, rate, 0.5f);
        OggStream ogg = new OggStream(1);
        ogg.PacketIn(HeaderPacketBuilder.BuildInfoPacket(info));
        ogg.PacketIn(HeaderPacketBuilder.BuildCommentsPacket(new Comments()));
        ogg.PacketIn(HeaderPacketBuilder.BuildBooksPacket(info));
        float[][] pcm = new float[channels][];
        for (int c = 0; c < channels; c++)
            pcm[c] = Enumerable.Range(0, (int)(rate * seconds)).Select(i => 0.5f * MathF.Sin(i * 0.06f)).ToArray();
        ProcessingState state = ProcessingState.Create(info);
        state.WriteData(pcm, pcm[0].Length, 0);
        state.WriteEndOfStream();
        for (OggPacket packet; state.PacketOut(out packet);) ogg.PacketIn(packet);
        string path = Path.Combine(dataPath, name);
        using (FileStream file = File.Create(path))
            for (OggPage page; ogg.PageOut(out page, true);) { file.Write(page.Header); file.Write(page.Body); }
        return path;
    }
}
