// Stand-in for the Unity engine: video (plain: nothing is shown; a playing clip runs for its length in frame time,
// then raises loopPointReached).
using System.Collections.Generic;

namespace UnityEngine.Video
{
    // A clip's length in seconds, set by the host. A placeholder clip (missing art) has length 0, so a player
    // reaches its end on the first frame after Play.
    public class VideoClip : UnityEngine.Object
    {
        public double length { get; set; }
    }

    public class VideoPlayer : UnityEngine.Behaviour
    {
        public delegate void EventHandler(UnityEngine.Video.VideoPlayer source);

        // The players that are playing; Tick runs once a frame (Engine.FrameHooks).
        private static List<VideoPlayer> playing = new List<VideoPlayer>();

#pragma warning disable CA2255 // a module initializer in a library is what registers the frame hook
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void RegisterHook()
        {
            Engine.FrameHooks += Tick;
        }

        internal static void ResetAll() { playing.Clear(); }

        private bool _isPlaying;

        public UnityEngine.Video.VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return _isPlaying; } }

        // Seconds played of the clip.
        public double time { get; set; }

        public event UnityEngine.Video.VideoPlayer.EventHandler loopPointReached;

        // Nothing plays without a clip or while the player is disabled.
        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            if (_isPlaying) return;
            _isPlaying = true;
            if (!playing.Contains(this)) playing.Add(this);
        }

        public void Stop()
        {
            _isPlaying = false;
            time = 0;
            playing.RemoveAll(p => ReferenceEquals(p, this));
        }

        // As in Unity, a player set to play on awake starts when it is enabled, and stops when disabled.
        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private static void Tick()
        {
            foreach (VideoPlayer vp in playing.ToArray())
            {
                if (vp == null) { playing.RemoveAll(p => ReferenceEquals(p, vp)); continue; }
                if (!vp._isPlaying) continue;
                if (!vp.enabled || !vp.gameObject.activeInHierarchy || vp.clip == null) { vp.Stop(); continue; }
                vp.time += Time.deltaTime;
                if (vp.time + 1e-6 < vp.clip.length) continue;
                if (vp.isLooping)
                {
                    vp.time = vp.clip.length > 0 ? vp.time - vp.clip.length : 0;
                }
                else
                {
                    vp.Stop();
                }
                vp.loopPointReached?.Invoke(vp);
            }
        }
    }
}
