// Stand-in for the Unity engine: Time (fixed frame steps set by the host) and Input (state set by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_UnscaledTime, s_FixedTime, s_LevelLoadTime;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static float s_TimeScale = 1f;
        internal static float s_FixedDeltaTime = 0.02f;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = s_FixedTime = s_LevelLoadTime = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
            s_FrameCount = 0;
            s_InFixedStep = false;
        }

        // Inside FixedUpdate (and WaitForFixedUpdate) deltaTime and time are the fixed step's, as in Unity.
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }
        public static float time { get { return (float)(s_InFixedStep ? s_FixedTime : s_Time); } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Moves only when the host advances the unscaled time, so it stays fixed within a frame,
        /// while Unity's reads the real clock on every call.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }
    }

    public class Input
    {
        static readonly HashSet<KeyCode> s_HostDown = new HashSet<KeyCode>();     // what the host holds now
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();      // pressed since the last frame began
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();                  // held during this frame
        static HashSet<KeyCode> s_PrevDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_DownEdges = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_UpEdges = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static Vector3 s_MousePosition;
        static Vector2 s_ScrollDelta;

        internal static void Reset()
        {
            s_HostDown.Clear();
            s_Pressed.Clear();
            s_Down.Clear();
            s_PrevDown.Clear();
            s_DownEdges.Clear();
            s_UpEdges.Clear();
            s_Axes.Clear();
            s_MousePosition = default(Vector3);
            s_ScrollDelta = default(Vector2);
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_HostDown.Add(key);
                s_Pressed.Add(key);
            }
            else s_HostDown.Remove(key);
        }

        internal static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }
        internal static void SetMousePosition(Vector3 position) { s_MousePosition = position; }
        internal static void SetMouseScroll(Vector2 delta) { s_ScrollDelta = delta; }

        // Start of a frame: a key pressed and released again between two frames is held for one frame.
        internal static void BeginFrame()
        {
            HashSet<KeyCode> t = s_PrevDown;
            s_PrevDown = s_Down;
            s_Down = t;
            s_Down.Clear();
            s_Down.UnionWith(s_HostDown);
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
            s_DownEdges.Clear();
            s_UpEdges.Clear();
            foreach (KeyCode k in s_Down) if (!s_PrevDown.Contains(k)) s_DownEdges.Add(k);
            foreach (KeyCode k in s_PrevDown) if (!s_Down.Contains(k)) s_UpEdges.Add(k);
        }

        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_DownEdges.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_UpEdges.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { return s_Down.Count > 0; } }
        public static bool anyKeyDown { get { return s_DownEdges.Count > 0; } }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        /// <summary>
        /// Keeps the last value the host set across frames, because BeginFrame does not clear it,
        /// while Unity's is zero on any frame with no scrolling.
        /// </summary>
        public static Vector2 mouseScrollDelta { get { return s_ScrollDelta; } }

        // Axes the host set; else Unity's default Input Manager keys for Horizontal and Vertical.
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            float v;
            if (s_Axes.TryGetValue(axisName, out v)) return v;
            if (axisName == "Horizontal") return Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
            // An axis name that is not set up gives 0 in this stub, unlike Unity, which throws an
            // ArgumentException.
            return 0f;
        }

        static float Key(KeyCode a, KeyCode b) { return s_Down.Contains(a) || s_Down.Contains(b) ? 1f : 0f; }
    }

    // Unity's key codes and their numbers.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
        Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108,
        M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120,
        Y = 121, Z = 122,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262,
        Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291,
        F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311,
        RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
        JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337,
        JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340, JoystickButton11 = 341,
        JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345,
        JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
    }
}
