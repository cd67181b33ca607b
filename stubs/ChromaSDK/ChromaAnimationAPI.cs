// Stand-in for the Razer Chroma SDK's Unity plugin: the members ChromaController calls. The SDK says it is
// available, InitSDK succeeds, and it keeps which animations are loaded and which are playing; no device lights up.
// InitSDK and Uninit say so in the log.
using System.Collections.Generic;

namespace ChromaSDK
{
    // The application's description handed to InitSDK.
    public struct APPINFOTYPE
    {
        public string Title;
        public string Description;
        public string Author_Name;
        public string Author_Contact;
        public uint SupportedDevice;
        public uint Category;
    }

    public static class ChromaAnimationAPI
    {
        // Folder the animation files are read from (the game sets it to Application.streamingAssetsPath).
        public static string _sStreamingAssetPath;

        private static bool initialized;
        private static readonly Dictionary<string, int> loaded = new Dictionary<string, int>();
        private static readonly Dictionary<string, bool> playing = new Dictionary<string, bool>(); // name -> loop
        private static int nextId;

        public static bool IsChromaSDKAvailable() { return true; }

        public static bool IsInitialized() { return initialized; }

        // 0 is success.
        public static int InitSDK(ref APPINFOTYPE appInfo)
        {
            initialized = true;
            UnityEngine.Debug.Log("Chroma SDK: initialised");
            return 0;
        }

        public static int Uninit()
        {
            initialized = false;
            UnityEngine.Debug.Log("Chroma SDK: closed");
            playing.Clear();
            loaded.Clear();
            return 0;
        }

        // Loads the animation (once) and gives its id.
        public static int GetAnimation(string name)
        {
            int id;
            if (!loaded.TryGetValue(name, out id))
            {
                id = nextId++;
                loaded[name] = id;
            }
            return id;
        }

        public static void PlayAnimationName(string path, bool loop)
        {
            GetAnimation(path);
            playing[path] = loop;
        }

        public static void StopAnimationName(string path)
        {
            playing.Remove(path);
        }

        // Stops the animation and unloads it.
        public static void CloseAnimationName(string path)
        {
            playing.Remove(path);
            loaded.Remove(path);
        }

        // Whether the named animation is playing (for the host and tests; the game does not ask).
        public static bool IsPlayingAnimationName(string path)
        {
            return playing.ContainsKey(path);
        }
    }

    public static class RazerErrors
    {
        // A readable text for a result code of the SDK.
        public static string GetResultString(int result)
        {
            switch (result)
            {
                case 0: return "success";
                case 6023: return "SDK library not found";
                case 6033: return "SDK library has an invalid signature";
                default: return "error " + result;
            }
        }
    }
}
