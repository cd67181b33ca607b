/*
 * Loads intro, loop and outro clips one after another as Ogg Vorbis from local paths typed into
 * input fields, then builds a new object carrying a JukeboxChunk set up with those clips and with
 * four timing values parsed from other fields. PlayJukebox first destroys every existing
 * JukeboxChunk and clears the static lastChunk, so EndChunk can only reach the chunk built
 * afterwards. The chunk is created only after all three loads have finished, and not at all when a
 * load fails or a timing field holds no number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class JukeboxEditor : MonoBehaviour
{
     public InputField inputTrackIntro;
     public InputField inputTrackLoop;
     public InputField inputTrackOutro;

     public InputField inputProperties_OutroCutoff;
     public InputField inputProperties_LoopFadeOff;
     public InputField inputProperties_OutroFadeOff;
     public InputField inputProperties_FadeLoopTrack;

     public AudioSource sourceTest;
     public AudioSource testSource;

     public AudioClip intro;
     public AudioClip loop;
     public AudioClip outro;

     public void PlayJukebox()
     {
         GoNuclear();
         StartCoroutine(CollectTrack());
     }

     public void EndChunk()
     {
         if(JukeboxChunk.lastChunk != null)
         {
              JukeboxChunk.lastChunk.EndChunk();
         }
     }

     public void GoNuclear()
     {
         var chunks = FindObjectsOfType<JukeboxChunk>();
         foreach(var chunk in chunks)
         {
              Destroy(chunk.gameObject);
         }
         // Destroy takes effect only at the end of the frame, so lastChunk is cleared here to stop
         // EndChunk from reaching a chunk that is about to go.
         JukeboxChunk.lastChunk = null;
     }

     IEnumerator CollectTrack()
     {
          // The field text is appended unchanged to the file URL prefix, so it must be a full path
          // on disk.
          UnityWebRequest req = UnityWebRequestMultimedia.GetAudioClip("file:///" + inputTrackIntro.text, AudioType.OGGVORBIS);
          yield return req.SendWebRequest();

          if (req.error != null)
          {
               req.Dispose();
               yield break;
          }
          intro = DownloadHandlerAudioClip.GetContent(req);
          req.Dispose();

          UnityWebRequest req2 = UnityWebRequestMultimedia.GetAudioClip("file:///" + inputTrackLoop.text, AudioType.OGGVORBIS);
          yield return req2.SendWebRequest();

          if (req2.error != null)
          {
               req2.Dispose();
               yield break;
          }
          loop = DownloadHandlerAudioClip.GetContent(req2);
          req2.Dispose();

          UnityWebRequest req3 = UnityWebRequestMultimedia.GetAudioClip("file:///" + inputTrackOutro.text, AudioType.OGGVORBIS);
          yield return req3.SendWebRequest();

          if (req3.error != null)
          {
               req3.Dispose();
               yield break;
          }
          outro = DownloadHandlerAudioClip.GetContent(req3);
          req3.Dispose();



          float outroCutoff, loopFadeOff, outroFadeOff, fadeLoopTrack;
          if (!float.TryParse(inputProperties_OutroCutoff.text, out outroCutoff)
              || !float.TryParse(inputProperties_LoopFadeOff.text, out loopFadeOff)
              || !float.TryParse(inputProperties_OutroFadeOff.text, out outroFadeOff)
              || !float.TryParse(inputProperties_FadeLoopTrack.text, out fadeLoopTrack))
          {
               yield break;
          }

          GameObject chunkObject = new GameObject();
          chunkObject.AddComponent<JukeboxChunk>();

          chunkObject.GetComponent<JukeboxChunk>().clipIntro = intro;
          chunkObject.GetComponent<JukeboxChunk>().clipLoop = loop;
          chunkObject.GetComponent<JukeboxChunk>().clipOutro = outro;
          // Each timing field is read from its own input field; the OutroFadeOff field feeds
          // outroFadeInSpeed.
          chunkObject.GetComponent<JukeboxChunk>().outroCutoffTime = outroCutoff;
          chunkObject.GetComponent<JukeboxChunk>().loopFadeOffSpeed = loopFadeOff;
          chunkObject.GetComponent<JukeboxChunk>().outroFadeInSpeed = outroFadeOff;
          chunkObject.GetComponent<JukeboxChunk>().fadeLoopTrackOnSpeed = fadeLoopTrack;


     }


}
