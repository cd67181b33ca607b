// Stand-in for the Unity engine: audio mixers (plain: keep values, mix nothing).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object
    {
        private AudioMixerGroup[] _groups = new AudioMixerGroup[0];

        // The snapshot that was transitioned to last.
        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        // Groups whose path contains subPath. The mixer asset is missing art, so a group asked for that
        // it does not have yet is made (named subPath) and kept.
        public UnityEngine.Audio.AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            List<AudioMixerGroup> found = new List<AudioMixerGroup>();
            foreach (AudioMixerGroup g in _groups)
            {
                if (subPath == null || (g.name != null && g.name.Contains(subPath))) found.Add(g);
            }
            if (found.Count == 0 && subPath != null)
            {
                AudioMixerGroup g = new AudioMixerGroup();
                g.name = subPath;
                g.audioMixer = this;
                AudioMixerGroup[] n = new AudioMixerGroup[_groups.Length + 1];
                _groups.CopyTo(n, 0);
                n[_groups.Length] = g;
                _groups = n;
                found.Add(g);
            }
            return found.ToArray();
        }
    }

    public class AudioMixerGroup : UnityEngine.Object
    {
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : UnityEngine.Object
    {
        public AudioMixer audioMixer { get; set; }

        // The time asked for by the last TransitionTo, and how many were asked for.
        internal float lastTransitionTime;
        internal int transitionCount;

        public void TransitionTo(float timeToReach)
        {
            lastTransitionTime = timeToReach;
            transitionCount++;
            if (audioMixer != null) audioMixer.currentSnapshot = this;
        }
    }
}
