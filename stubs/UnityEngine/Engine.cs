// Stand-in for the Unity engine: the host API (scenes, prefabs, resources, input, the frame loop) and the
// engine's own bookkeeping (messages, lifetimes, coroutines, Invoke, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ================= host API =================

        // Scenes: the host registers each scene by build index and name with a function that creates its objects.
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            s_Scenes[buildIndex] = new SceneEntry { index = buildIndex, name = name, build = build };
        }

        // Awake/OnEnable of everything created inside `build` run when it returns, in creation order.
        public static void Build(Action build)
        {
            s_DeferDepth++;
            try { build(); }
            finally { s_DeferDepth--; }
            if (s_DeferDepth == 0) FlushWake();
        }

        // Marks a built hierarchy as an asset (prefab): out of the scene, no messages, not found, kept over loads.
        public static GameObject MakePrefab(GameObject root)
        {
            if (!Object.Alive(root)) return root;
            root.isAsset = true;
            Transform t = root.m_Transform;
            if ((object)t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    c.isLive = false;
                    if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
                }
            }
            return root;
        }

        public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }

        public static bool QuitRequested { get; private set; }

        public static float FrameTime { get; set; } = DefaultFrameTime;

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        public static void RunSeconds(float seconds)
        {
            if (FrameTime <= 0f) throw new InvalidOperationException("Engine.FrameTime must be above 0.");
            double end = Time.s_UnscaledTime + seconds;
            while (Time.s_UnscaledTime + 1e-6 < end) Step();
        }

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }
        public static void SetMousePosition(Vector3 position) { Input.SetMousePosition(position); }
        public static void SetMouseScroll(Vector2 delta) { Input.SetMouseScroll(delta); }

        // Destroys every object without messages and forgets scenes, resources, time, input and the quit flag;
        // Random starts again from one seed, so a run is the same each time.
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    c.isLive = false;
                }
            }
            s_GameObjects.Clear();
            s_Scripts.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_PendingWake.Clear();
            s_DeferDepth = 0;
            s_Scenes.Clear();
            s_Resources.Clear();
            s_Placeholders.Clear();
            s_PendingLoad = null;
            s_PendingOp = null;
            s_ActiveScene = new Scene(-1, "");
            s_QuitPending = false;
            s_InStep = false;
            QuitRequested = false;
            FrameTime = DefaultFrameTime;
            Time.Reset();
            Random.InitState(0);
            Input.Reset();
            PlayerPrefs.Unload();
            SceneManager.ClearEvents();
            PlainState.Reset();
            RunHooks(ResetHooks, "Engine.Reset hook");
        }

        // One frame, in Unity's order.
        public static void Step()
        {
            if (s_InStep) throw new InvalidOperationException("Engine.Step called from inside a frame.");
            s_InStep = true;
            try
            {
                // 1. time and input
                Time.s_FrameCount++;
                // deltaTime is always exactly FrameTime times timeScale, set by the host, rather
                // than the measured wall-clock time of the frame as in Unity.
                Time.s_UnscaledDeltaTime = FrameTime;
                Time.s_DeltaTime = FrameTime * Time.s_TimeScale;
                Time.s_UnscaledTime += FrameTime;
                Time.s_Time += Time.s_DeltaTime;
                Input.BeginFrame();
                RunHooks(FrameStartHooks, "frame start");

                // 2. Start
                RunStarts();

                // 3. fixed steps
                while (Time.s_FixedTime + Time.s_FixedDeltaTime <= Time.s_Time + 1e-6)
                {
                    // Every fixed step owed up to the scaled time is run with no cap. Unity limits
                    // a frame's delta with Time.maximumDeltaTime, but here a large FrameTime, say
                    // 1 second with the default fixed step of 0.02, gives 50 FixedUpdate passes in
                    // a single frame.
                    Time.s_FixedTime += Time.s_FixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        RunStarts();
                        int n = s_Scripts.Count;
                        for (int i = 0; i < n; i++)
                        {
                            Component c = s_Scripts[i];
                            if (c.dFixedUpdate != null && c.started && c.isLive && !c.destroyed) CallFrame(c, c.dFixedUpdate, "FixedUpdate");
                        }
                        RunHooks(FixedStepHooks, "physics step");
                        RunCoroutines(Coroutine.Wait.FixedUpdate);
                    }
                    finally { Time.s_InFixedStep = false; }
                }

                // 4. Update, frame hooks, Invoke, coroutines
                {
                    int n = s_Scripts.Count;
                    s_UpdatePass++;   // as Unity, a behaviour enabled during Update gets its first Update next frame
                    for (int i = 0; i < n; i++)
                    {
                        Component c = s_Scripts[i];
                        if (c.dUpdate != null && c.started && c.isLive && !c.destroyed && c.liveSince != s_UpdatePass) CallFrame(c, c.dUpdate, "Update");
                    }
                }
                RunHooks(FrameHooks, "frame hook");
                RunInvokes();
                RunCoroutines(Coroutine.Wait.Frame);

                // 5. LateUpdate, end of frame
                {
                    int n = s_Scripts.Count;
                    for (int i = 0; i < n; i++)
                    {
                        Component c = s_Scripts[i];
                        if (c.dLateUpdate != null && c.started && c.isLive && !c.destroyed) CallFrame(c, c.dLateUpdate, "LateUpdate");
                    }
                }
                // Cameras render before RunDestroys, so a GameObject scheduled for destruction
                // with a zero delay this frame is still alive and can still receive OnRenderImage
                // here. Unity always finishes delayed destruction before rendering.
                RenderCameras();
                RunCoroutines(Coroutine.Wait.EndOfFrame);

                // 6. destroys, then a pending scene load
                RunDestroys();
                RunSceneLoad();
                if (s_QuitPending)
                {
                    s_QuitPending = false;
                    DoQuit();
                }
                Compact();
            }
            finally { s_InStep = false; }
        }

        // Hooks for the other areas of the stand-in (register from a module initializer).
        internal static event Action FixedStepHooks; // after each FixedUpdate pass (physics)
        internal static event Action FrameHooks;     // once a frame, after Update and before coroutines
        static int s_UpdatePass;
        internal static event Action FrameStartHooks; // once a frame, before Start (what the host set is taken up)
        internal static event Action ResetHooks;     // at Engine.Reset, to forget per-area state

        // ================= engine state =================

        const float DefaultFrameTime = 1f / 60f;

        sealed class SceneEntry
        {
            public int index;
            public string name;
            public Action build;
        }

        sealed class PendingDestroy
        {
            public Object obj;
            public double due;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public bool done;
        }

        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Component> s_Scripts = new List<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
        static readonly List<Component> s_PendingWake = new List<Component>();
        static readonly Dictionary<int, SceneEntry> s_Scenes = new Dictionary<int, SceneEntry>();
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_Placeholders = new Dictionary<(string, Type), Object>();
        static int s_DeferDepth;
        static bool s_InStep;
        static bool s_QuitPending;
        static bool s_Compact;
        static SceneEntry s_PendingLoad;
        static AsyncOperation s_PendingOp;
        static Scene s_ActiveScene = new Scene(-1, "");

        internal static List<GameObject> gameObjects { get { return s_GameObjects; } }
        internal static Scene activeScene { get { return s_ActiveScene; } }

        // ================= messages =================

        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
            public bool HasFrame { get { return Start != null || Update != null || FixedUpdate != null || LateUpdate != null; } }
        }

        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_MessageMethods = new Dictionary<(Type, string, Type), MethodInfo>();

        static Messages MessagesOf(Type t)
        {
            Messages m;
            if (s_Messages.TryGetValue(t, out m)) return m;
            m = new Messages
            {
                Awake = FindMethod(t, "Awake", 0),
                OnEnable = FindMethod(t, "OnEnable", 0),
                Start = FindMethod(t, "Start", 0),
                Update = FindMethod(t, "Update", 0),
                FixedUpdate = FindMethod(t, "FixedUpdate", 0),
                LateUpdate = FindMethod(t, "LateUpdate", 0),
                OnDisable = FindMethod(t, "OnDisable", 0),
                OnDestroy = FindMethod(t, "OnDestroy", 0),
                OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0),
            };
            s_Messages[t] = m;
            return m;
        }

        // An instance method by name (public or not, inherited) with that many parameters; the most derived wins.
        internal static MethodInfo FindMethod(Type t, string name, int parameterCount)
        {
            var key = (t, name, parameterCount);
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            found = null;
            for (Type k = t; k != null && k != typeof(object) && found == null; k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // A message receiver: one parameter that takes the value, else no parameter.
        static MethodInfo FindMessageMethod(Type t, string name, object value)
        {
            Type vt = value == null ? null : value.GetType();
            var key = (t, name, vt);
            MethodInfo found;
            if (s_MessageMethods.TryGetValue(key, out found)) return found;
            found = null;
            for (Type k = t; k != null && k != typeof(object) && found == null; k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (vt == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(vt)))
                    {
                        found = m;
                        break;
                    }
                    if (ps.Length == 0 && found == null) found = m;
                }
            }
            s_MessageMethods[key] = found;
            return found;
        }

        static void Call(Component c, MethodInfo m, object[] args = null)
        {
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
            }
            catch (Exception e) { LogException(e, c, m.Name); }
        }

        static void CallFrame(Component c, Action a, string what)
        {
            try { a(); }
            catch (Exception e) { LogException(e, c, what); }
        }

        static void RunHooks(Action hooks, string what)
        {
            if (hooks == null) return;
            foreach (Action a in hooks.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { LogException(e, null, what); }
            }
        }

        // An exception thrown by a script is logged on one line and the frame goes on (the host logs the game's code
        // that it calls, a click's, alike).
        public static void LogException(Exception e, Object context, string where)
        {
            string place = where;
            if (context is Component c && (object)c.m_GameObject != null)
                place = c.GetType().Name + "." + where + " on '" + c.m_GameObject.m_Name + "'";
            string at = "";
            try
            {
                var st = new StackTrace(e, false);
                MethodBase m = st.FrameCount > 0 ? st.GetFrame(0).GetMethod() : null;
                if (m != null) at = ", at " + (m.DeclaringType == null ? "" : m.DeclaringType.Name + ".") + m.Name;
            }
            catch (Exception) { }
            string msg = (e.Message ?? "").Replace('\r', ' ').Replace('\n', ' ');
            Debug.LogError(e.GetType().Name + ": " + msg + " (in " + place + at + ")");
        }

        // Calls the method on every MonoBehaviour of go that has it; false when none has.
        internal static bool SendMessage(GameObject go, string methodName, object value)
        {
            bool received = false;
            if (!go.activeInHierarchy) return false;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = FindMessageMethod(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return received;
        }

        // ================= lifetimes =================

        internal static void Register(GameObject go) { s_GameObjects.Add(go); }

        internal static void RegisterComponent(Component c)
        {
            Messages m = MessagesOf(c.GetType());
            if (!m.HasFrame) return;
            c.dUpdate = FrameDelegate(c, m.Update);
            c.dFixedUpdate = FrameDelegate(c, m.FixedUpdate);
            c.dLateUpdate = FrameDelegate(c, m.LateUpdate);
            s_Scripts.Add(c);
        }

        static Action FrameDelegate(Component c, MethodInfo m)
        {
            if (m == null) return null;
            if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), c);
            return () => m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void BeginDefer() { s_DeferDepth++; }

        internal static void EndDefer()
        {
            s_DeferDepth--;
            if (s_DeferDepth == 0) FlushWake();
        }

        // A component whose GameObject is active: Awake (once) and OnEnable (if enabled), now or at the end of Build.
        internal static void RequestWake(Component c)
        {
            if (s_DeferDepth > 0)
            {
                if (!c.wakeQueued)
                {
                    c.wakeQueued = true;
                    s_PendingWake.Add(c);
                }
                return;
            }
            WakeNow(c);
        }

        static void FlushWake()
        {
            while (s_PendingWake.Count > 0)
            {
                Component[] batch = s_PendingWake.ToArray();
                s_PendingWake.Clear();
                foreach (Component c in batch)
                {
                    c.wakeQueued = false;
                    WakeNow(c);
                }
            }
        }

        static void WakeNow(Component c)
        {
            if (c.destroyed || (object)c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) return;
            Messages m = MessagesOf(c.GetType());
            if (!c.awoken)
            {
                c.awoken = true;
                if (m.Awake != null)
                {
                    Call(c, m.Awake);
                    if (c.destroyed || !c.m_GameObject.activeInHierarchy) return;
                }
            }
            Behaviour b = c as Behaviour;
            if (!c.isLive && (b == null || b.m_Enabled))
            {
                c.isLive = true;
                c.liveSince = s_UpdatePass;
                if (m.OnEnable != null) Call(c, m.OnEnable);
            }
        }

        static void Deactivate(Component c)
        {
            if (c.isLive)
            {
                c.isLive = false;
                Messages m = MessagesOf(c.GetType());
                if (m.OnDisable != null) Call(c, m.OnDisable);
            }
            if (c is MonoBehaviour mb && s_Coroutines.Count > 0) StopCoroutines(mb, co => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || (object)b.m_GameObject == null) return;
            Messages m = MessagesOf(b.GetType());
            if (b.m_Enabled)
            {
                if (!b.isLive && b.awoken && b.m_GameObject.activeInHierarchy)
                {
                    b.isLive = true;
                    b.liveSince = s_UpdatePass;
                    if (m.OnEnable != null) Call(b, m.OnEnable);
                }
            }
            else if (b.isLive)
            {
                b.isLive = false;
                if (m.OnDisable != null) Call(b, m.OnDisable);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children) Collect(child.m_GameObject, into);
        }

        // go and the objects under it that follow its activity (their own activeSelf is true).
        static void CollectActive(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
                if (child.m_GameObject.m_ActiveSelf) CollectActive(child.m_GameObject, into);
        }

        // go became active or inactive in the hierarchy (SetActive or SetParent).
        internal static void HierarchyActiveChanged(GameObject go, bool now)
        {
            var list = new List<GameObject>();
            CollectActive(go, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (now) RequestWake(c);
                    else Deactivate(c);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            s_Destroys.Add(new PendingDestroy { obj = obj, due = Time.s_Time + t });
        }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o) || o.dying) return;
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Transform t)
                Debug.LogError("Destroying the Transform component of '" + t.name + "' is not permitted. Destroy the GameObject instead.");
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (GameObject g in all) g.dying = true;
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray()) Deactivate(c);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.destroyed || !c.awoken) continue;
                    c.awoken = false;
                    Messages m = MessagesOf(c.GetType());
                    if (m.OnDestroy != null) Call(c, m.OnDestroy);
                }
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    c.isLive = false;
                }
            }
            Transform t = go.m_Transform;
            if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            s_Compact = true;
        }

        static void DestroyComponent(Component c)
        {
            c.dying = true;
            Deactivate(c);
            if (c.awoken)
            {
                c.awoken = false;
                Messages m = MessagesOf(c.GetType());
                if (m.OnDestroy != null) Call(c, m.OnDestroy);
            }
            c.destroyed = true;
            c.isLive = false;
            if ((object)c.m_GameObject != null) c.m_GameObject.components.Remove(c);
            s_Compact = true;
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 1000 && s_Destroys.Count > 0; pass++)
            {
                List<Object> due = null;
                for (int i = 0; i < s_Destroys.Count;)
                {
                    if (s_Destroys[i].due <= Time.s_Time + 1e-6)
                    {
                        (due ?? (due = new List<Object>())).Add(s_Destroys[i].obj);
                        s_Destroys.RemoveAt(i);
                    }
                    else i++;
                }
                if (due == null) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        static void Compact()
        {
            if (s_Compact)
            {
                s_Compact = false;
                s_GameObjects.RemoveAll(g => g.destroyed);
                s_Scripts.RemoveAll(c => c.destroyed);
            }
            s_Coroutines.RemoveAll(co => co.done);
            s_Invokes.RemoveAll(inv => inv.done);
        }

        static bool InAsset(GameObject go)
        {
            for (Transform t = go.m_Transform; (object)t != null; t = t.m_Parent)
                if (t.m_GameObject.isAsset) return true;
            return false;
        }

        internal static List<T> FindObjects<T>(bool includeInactive, bool firstOnly)
        {
            var list = new List<T>();
            foreach (GameObject go in s_GameObjects)
            {
                if (go.destroyed) continue;
                if (includeInactive ? InAsset(go) : !go.activeInHierarchy) continue;
                if (go is T tg) list.Add(tg);
                foreach (Component c in go.components)
                    if (!c.destroyed && c is T t) list.Add(t);
                if (firstOnly && list.Count > 0) break;
            }
            return list;
        }

        // ================= frame phases =================

        static void RunStarts()
        {
            for (int i = 0; i < s_Scripts.Count; i++)
            {
                Component c = s_Scripts[i];
                if (c.started || !c.isLive || c.destroyed) continue;
                c.started = true;
                Messages m = MessagesOf(c.GetType());
                if (m.Start != null) Call(c, m.Start);
            }
        }

        // The cameras render after LateUpdate. Nothing is drawn: each enabled camera on an active GameObject
        // sends OnRenderImage(source, destination) to the live (started) MonoBehaviours of its GameObject that
        // have it, in component order; the first gets a texture standing for the camera's frame, each next one
        // the previous one's destination, the last writes to the camera's targetTexture (null: the screen). The
        // main camera first runs the post-processing effects (PostProcessing.cs), whose last destination the first
        // image effect gets. Graphics.Blit records the material's use (Rendering.cs).
        static void RenderCameras()
        {
            Camera main = Camera.main;
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component cam in go.components.ToArray())
                {
                    if (!(cam is Camera camera) || !camera.isLive || camera.destroyed) continue;
                    var effects = new List<(Component, MethodInfo)>();
                    foreach (Component c in go.components.ToArray())
                    {
                        MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), "OnRenderImage", 2) : null;
                        if (m != null && c.isLive && !c.destroyed && (c.started || MessagesOf(c.GetType()).Start == null)) effects.Add((c, m));
                    }
                    if (effects.Count == 0 && camera != main) continue;
                    RenderTexture source = new RenderTexture(camera.pixelWidth, camera.pixelHeight, 24);
                    Camera.current = camera;
                    if (camera == main) source = UnityEngine.Rendering.PostProcessing.PostProcessStack.Render(camera, source);
                    for (int i = 0; i < effects.Count; i++)
                    {
                        RenderTexture dest = i == effects.Count - 1 ? camera.targetTexture : RenderTexture.GetTemporary(source.width, source.height, 0);
                        Call(effects[i].Item1, effects[i].Item2, new object[] { source, dest });
                        source = dest;
                    }
                    Camera.current = null;
                }
            }
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (owner.destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            s_Coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
                if (!co.done && co.owner == (object)owner && match(co)) co.done = true;
        }

        static void RunCoroutines(Coroutine.Wait phase)
        {
            int n = s_Coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = s_Coroutines[i];
                if (co.done) continue;
                MonoBehaviour o = co.owner;
                if (o.destroyed || !o.m_GameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.Ready(phase)) co.Advance();
            }
        }

        // ================= Invoke =================

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            MethodInfo m = FindMethod(owner.GetType(), methodName, 0);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { owner = owner, name = methodName, method = m, due = Time.s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry inv in s_Invokes)
                if (inv.owner == (object)owner && (methodName == null || inv.name == methodName)) inv.done = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeEntry inv in s_Invokes)
                if (!inv.done && inv.owner == (object)owner && (methodName == null || inv.name == methodName)) return true;
            return false;
        }

        static void RunInvokes()
        {
            int n = s_Invokes.Count;
            for (int i = 0; i < n; i++)
            {
                InvokeEntry inv = s_Invokes[i];
                if (inv.done) continue;
                if (inv.owner.destroyed)
                {
                    inv.done = true;
                    continue;
                }
                if (Time.s_Time + 1e-5 >= inv.due)
                {
                    inv.done = true;
                    Call(inv.owner, inv.method);
                }
            }
        }

        // ================= scenes =================

        internal static AsyncOperation RequestLoad(int buildIndex, string name, bool async)
        {
            SceneEntry e = null;
            if (name == null) s_Scenes.TryGetValue(buildIndex, out e);
            else
            {
                foreach (SceneEntry s in s_Scenes.Values)
                    if (s.name == name || (s.name != null && name.EndsWith("/" + s.name + ".unity"))) e = s;
            }
            if (e == null)
            {
                if (name == null) Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            s_PendingLoad = e;
            s_PendingOp = async ? new AsyncOperation() : null;
            return s_PendingOp;
        }

        static void RunSceneLoad()
        {
            if (s_PendingLoad == null) return;
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation)
            {
                s_PendingOp.progress = 0.9f;
                return;
            }
            SceneEntry e = s_PendingLoad;
            AsyncOperation op = s_PendingOp;
            s_PendingLoad = null;
            s_PendingOp = null;

            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.destroyed || go.isAsset || go.dontDestroy || (object)go.m_Transform.m_Parent != null) continue;
                DestroyNow(go);
            }
            s_ActiveScene = new Scene(e.index, e.name);
            Time.s_LevelLoadTime = Time.s_Time;
            try { Build(e.build); }
            catch (Exception ex)
            {
                LogException(ex, null, "building scene '" + e.name + "'");
                if (s_DeferDepth == 0) FlushWake();
            }
            if (op != null)
            {
                op.progress = 1f;
                op.isDone = true;
            }
            SceneManager.RaiseSceneLoaded(s_ActiveScene);
        }

        // ================= resources =================

        internal static Object LoadResource(string path, Type type)
        {
            Object o;
            if (path != null && s_Resources.TryGetValue(path, out o) && Object.Alive(o))
            {
                if (type == null || type.IsInstanceOfType(o)) return o;
                if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                if (o is Component c && type == typeof(GameObject)) return c.m_GameObject;
            }
            if (type == null || path == null) return null;
            // Missing art: a blank placeholder named after the path.
            if (s_Placeholders.TryGetValue((path, type), out o)) return o;
            o = null;
            // Unity's Resources.Load returns null when no asset exists at the path. Here a Sprite,
            // Texture2D, AudioClip, Material or VideoClip request gets a placeholder instead,
            // cached per path and type so repeated loads return the same object, and any other
            // type still gets null.
            if (type == typeof(Sprite)) o = new Sprite();
            else if (type == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (type == typeof(AudioClip)) o = new AudioClip();
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else if (type == typeof(Video.VideoClip)) o = new Video.VideoClip();
            if ((object)o == null) return null;
            o.name = path;
            s_Placeholders[(path, type)] = o;
            return o;
        }

        // ================= application =================

        internal static void RequestQuit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            // Nothing exits here. A quit only sets QuitRequested, sends OnApplicationQuit and
            // saves PlayerPrefs, and Step keeps running frames afterwards, whereas Unity's
            // Application.Quit ends the player.
            if (s_InStep) s_QuitPending = true;
            else DoQuit();
        }

        static void DoQuit()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed) continue;
                    Messages m = MessagesOf(c.GetType());
                    if (m.OnApplicationQuit != null) Call(c, m.OnApplicationQuit);
                }
            }
            PlayerPrefs.Save();
        }

        // persistentDataPath and streamingAssetsPath: under GAME_DATA_PATH when set, else the user's data folder.
        internal static string DataFolder(string sub)
        {
            string root = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(root))
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
                root = Path.Combine(local, "UnityStandInGame");
            }
            string path = Path.Combine(Path.GetFullPath(root), sub);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
