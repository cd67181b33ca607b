// Stand-in for the Unity engine: scenes are registered by the host (Engine.RegisterScene) and loaded at the end
// of the frame.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int m_BuildIndex;
        readonly string m_Name;

        internal Scene(int buildIndex, string name)
        {
            m_BuildIndex = buildIndex;
            m_Name = name;
        }

        public int buildIndex { get { return m_BuildIndex; } }
        public string name { get { return m_Name; } }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded(Scene scene)
        {
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (Action<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(scene, LoadSceneMode.Single); }
                catch (Exception e) { Engine.LogException(e, h.Target as Object, "sceneLoaded"); }
            }
        }

        internal static void ClearEvents() { sceneLoaded = null; }

        public static Scene GetActiveScene() { return Engine.activeScene; }

        // The load happens at the end of the frame; an unregistered scene is logged as an error and nothing changes.
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(sceneBuildIndex, null, false); }
        public static void LoadScene(string sceneName) { Engine.RequestLoad(-1, sceneName ?? "", false); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.RequestLoad(sceneBuildIndex, null, true); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(-1, sceneName ?? "", true); }
    }
}
