// Stand-in for the Unity engine: web requests for audio clips. A request reads a local file (file:// address or
// path) at once and decodes it with NVorbis, so the clip has the file's length, channels and frequency.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        private readonly AudioType audioType;
        internal AudioClip audioClip;

        internal UnityWebRequest(string url, AudioType audioType)
        {
            this.url = url;
            this.audioType = audioType;
        }

        public string url { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public bool isDone { get; private set; }

        // The download's clip is let go; a clip GetContent already gave stays usable, as in Unity.
        public void Dispose() { audioClip = null; }

        public UnityEngine.Networking.UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            Load();
            isDone = true;
            op.progress = 1f;
            op.isDone = true;
            return op;
        }

        private void Load()
        {
            string path = LocalPath(url);
            if (path == null || !File.Exists(path))
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
                return;
            }
            try
            {
                using (NVorbis.VorbisReader reader = new NVorbis.VorbisReader(path))
                {
                    AudioClip clip = new AudioClip();
                    clip.name = Path.GetFileNameWithoutExtension(path);
                    clip.channels = reader.Channels;
                    clip.frequency = reader.SampleRate;
                    clip.samples = (int)reader.TotalSamples;
                    clip.length = reader.SampleRate > 0 ? (float)((double)reader.TotalSamples / reader.SampleRate) : 0f;
                    audioClip = clip;
                }
                result = Result.Success;
            }
            catch (Exception e)
            {
                result = Result.DataProcessingError;
                error = "Failed to decode audio: " + e.Message;
            }
        }

        // "file:///C:/a.ogg" -> "C:/a.ogg", "file:////home/a.ogg" or "file:///home/a.ogg" -> "/home/a.ogg";
        // anything without a scheme is a path already.
        private static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url;
            string rest = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
            if (rest.Length >= 2 && rest[1] == ':') return rest;
            return "/" + rest;
        }

    }

    public class UnityWebRequestAsyncOperation : UnityEngine.AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }
    }

    public class UnityWebRequestMultimedia
    {
        public static UnityEngine.Networking.UnityWebRequest GetAudioClip(string uri, UnityEngine.AudioType audioType)
        {
            return new UnityWebRequest(uri, audioType);
        }
    }

    public class DownloadHandlerAudioClip
    {
        // The decoded clip; null when the request failed or was not sent.
        public static UnityEngine.AudioClip GetContent(UnityEngine.Networking.UnityWebRequest www)
        {
            return www == null ? null : www.audioClip;
        }
    }
}
