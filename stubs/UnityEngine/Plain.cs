// Stand-in for the Unity engine: screen, cursor, gizmos, immediate-mode GUI, fonts and 3D text (plain: keep state,
// draw nothing).
namespace UnityEngine
{
    public class Screen
    {
        private static FullScreenMode _mode = FullScreenMode.FullScreenWindow;

        /// <summary>
        /// Settable here, unlike Unity, where both are read-only and report the window's size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;

        public static FullScreenMode fullScreenMode { get { return _mode; } set { _mode = value; } }

        public static bool fullScreen
        {
            get { return _mode != FullScreenMode.Windowed; }
            set { _mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        }

        /// <summary>
        /// Applies size and mode at once; Unity applies a resolution change only after the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
            _mode = fullscreenMode;
        }
    }

    public enum FullScreenMode
    {
        ExclusiveFullScreen = 0,
        FullScreenWindow = 1,
        Windowed = 3,
    }

    public class Cursor
    {
        public static UnityEngine.CursorLockMode lockState { get; set; } = CursorLockMode.None;
        public static bool visible { get; set; } = true;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
    }

    public class Gizmos
    {
        /// <summary>
        /// No-ops here; Unity draws these in the Scene view.
        /// </summary>
        public static void DrawCube(UnityEngine.Vector3 center, UnityEngine.Vector3 size) { }
        public static void DrawIcon(UnityEngine.Vector3 center, string name) { }
        public static void DrawIcon(UnityEngine.Vector3 center, string name, bool allowScaling) { }
        public static void DrawLine(UnityEngine.Vector3 from, UnityEngine.Vector3 to) { }
        public static void DrawSphere(UnityEngine.Vector3 center, float radius) { }
        public static void DrawWireSphere(UnityEngine.Vector3 center, float radius) { }
        public static UnityEngine.Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class GUILayout
    {
        public static void Label(string text, params UnityEngine.GUILayoutOption[] options) { }
    }

    public class GUILayoutOption
    {
    }

    public class Font : UnityEngine.Object
    {
    }

    public class TextMesh : UnityEngine.Component
    {
        public UnityEngine.Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public string text { get; set; } = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : UnityEngine.Behaviour
    {
    }

    // Resets the plain areas' static state; Engine.Reset calls it.
    internal static class PlainState
    {
        internal static void Reset()
        {
            Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Gizmos.color = new Color(1f, 1f, 1f, 1f);
            Camera.current = null;
            RenderTexture.active = null;
            UnityEngine.Video.VideoPlayer.ResetAll();
            UnityEngine.EventSystems.EventSystem.ResetAll();
        }
    }
}
