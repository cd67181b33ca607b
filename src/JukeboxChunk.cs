/*
 * Plays one music piece as intro, loop and outro on three added audio sources that survive scene
 * loads. A coroutine registers the chunk as the static current chunk, plays the intro and then
 * starts the loop. FixedUpdate runs the volume fades on unscaled time, so pausing does not affect
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class JukeboxChunk : MonoBehaviour
{
    public enum State
    {
        Intro,
        Loop,
        Outro
    }

    public string chunkName = "unnamed";

    public static JukeboxChunk lastChunk;

    AudioSource sourceIntro;
    AudioSource sourceLoop;
    AudioSource sourceOutro;

    public AudioMixer mixer;

    public AudioClip clipIntro;

    public AudioClip clipLoop;
    public float loopFadeOffSpeed = 1.25f;

    public AudioClip clipOutro;

    public float outroCutoffTime;
    public float outroFadeInSpeed = 2f;

    public float fadeLoopTrackOnSpeed;

    [HideInInspector]
    public State currentState;

    public bool debugMode;

    float introTime;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        sourceIntro = gameObject.AddComponent<AudioSource>();
        sourceLoop = gameObject.AddComponent<AudioSource>();
        sourceOutro = gameObject.AddComponent<AudioSource>();

        if(mixer != null)
        {
            sourceIntro.outputAudioMixerGroup = mixer.FindMatchingGroups("Music")[0]; ;
            sourceLoop.outputAudioMixerGroup = mixer.FindMatchingGroups("Music")[0]; ;
            sourceOutro.outputAudioMixerGroup = mixer.FindMatchingGroups("Music")[0]; ;
        }
    }

    public void Start()
    {
        StartChunk();
    }

    public void StartChunk()
    {
        // When the current chunk has the same name, the newcomer removes itself and the running
        // track keeps playing uninterrupted.
        if (lastChunk != null && chunkName == lastChunk.chunkName)
        {
            Destroy(gameObject);

            return;
        }

        if (lastChunk != null)
        {
            lastChunk.EndChunk();
        }

        StartCoroutine(ChunkActivate());

        sourceOutro.volume = 0f;

        // A nonzero fade speed starts the loop silent so the Loop case in FixedUpdate fades it in.
        // A zero speed plays it at full volume at once.
        if(fadeLoopTrackOnSpeed != 0)
        {
            sourceLoop.volume = 0f;
        }
    }

    public void EndChunk()
    {
        currentState = State.Outro;

        // The object lives for the outro's length and then destroys itself with its sources.
        // Without an outro it stays 5 s while the loop fades out.
        if (clipOutro != null)
        {
            sourceOutro.clip = clipOutro;
            sourceOutro.volume = 0f;
            sourceOutro.Play();

            if(lastChunk == this)
            {
                lastChunk = null;
            }

            Destroy(gameObject, clipOutro.length);
        }
        else
        {
            if(lastChunk == this)
            {
                lastChunk = null;
            }

            Destroy(gameObject, 5f);
        }
    }

    void FixedUpdate()
    {
        switch(currentState)
        {
            case State.Outro:

                sourceOutro.volume = Mathf.Lerp(sourceOutro.volume, 1f, outroFadeInSpeed * Time.unscaledDeltaTime);

                // With a cutoff time and an outro clip, the loop is not faded here. Instead the
                // coroutine stops it outright after the cutoff.
                if(outroCutoffTime == 0f || clipOutro == null)
                {
                    sourceLoop.volume = Mathf.Lerp(sourceLoop.volume, 0, loopFadeOffSpeed * Time.unscaledDeltaTime);
                }

                break;

            case State.Loop:

                if(fadeLoopTrackOnSpeed != 0)
                {
                    sourceLoop.volume = Mathf.Lerp(sourceLoop.volume, 1f, fadeLoopTrackOnSpeed * Time.unscaledDeltaTime);
                }

                break;
        }
    }

    System.Collections.IEnumerator ChunkActivate()
    {
        // lastChunk is set only a frame after StartChunk, so another chunk starting within that
        // frame still sees the previous one.
        yield return null;

        lastChunk = this;

        if(clipIntro != null)
        {
            sourceIntro.clip = clipIntro;
            sourceIntro.Play();

            // Ending the chunk during the intro breaks this wait and skips starting the loop.
            while(introTime < clipIntro.length && currentState == State.Intro)
            {
                introTime += Time.unscaledDeltaTime;

                yield return null;
            }
        }

        if (currentState == State.Intro)
        {
            currentState = State.Loop;

            sourceLoop.clip = clipLoop;
            sourceLoop.loop = true;
            sourceLoop.Play();
        }

        if (outroCutoffTime != 0f && clipOutro != null)
        {
            // Waits until EndChunk switches to Outro. The loop then plays on for outroCutoffTime
            // real seconds before the intro and loop sources are stopped.
            while (currentState == State.Loop)
            {
                yield return null;
            }

            Debug.Log("JukeboxChunk: Ending chunk after time " + transform.name);

            yield return new WaitForSecondsRealtime(outroCutoffTime);

            sourceLoop.Stop();
            sourceIntro.Stop();
        }
    }
}
