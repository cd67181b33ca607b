// Stand-in for the Unity engine: audio sources and clips (plain: keep state, make no sound).
namespace UnityEngine
{
    // A clip's length, channels and frequency; a placeholder clip (missing art) has length 0 unless set.
    public class AudioClip : UnityEngine.Object
    {
        public float length { get; set; }
        public int channels { get; set; }
        public int frequency { get; set; }
        public int samples { get; set; }
    }

    // Play/PlayOneShot/Stop set isPlaying, clip and time; nothing is heard and nothing ends by itself.
    public class AudioSource : UnityEngine.Behaviour
    {
        private bool _isPlaying;

        public UnityEngine.AudioClip clip { get; set; }
        public bool isPlaying { get { return _isPlaying; } }
        public float time { get; set; }
        public bool loop { get; set; }
        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float volume { get; set; } = 1f;

        public void Play()
        {
            if (clip == null) return;
            time = 0f;
            _isPlaying = true;
        }

        public void PlayOneShot(UnityEngine.AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(UnityEngine.AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
            time = 0f;
        }

        // As in Unity, a source set to play on awake starts its clip when it is enabled, and stops when disabled.
        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public enum AudioType
    {
        OGGVORBIS = 14,
    }
}
