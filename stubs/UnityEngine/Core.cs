// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject) and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model. A GameObject owns its component list and its Transform, and
    /// it hands registration, destruction, activation changes, wake-ups, messages, invokes and
    /// coroutines to Engine. As in Unity, an Object that has been destroyed compares equal to null
    /// and converts to false.
    /// </summary>
    public enum HideFlags
    {
        None = 0,
        HideAndDontSave = 61,
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Object
    {
        internal string m_Name;
        internal bool destroyed;
        internal bool dying;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get
            {
                var c = this as Component;
                if (c != null && (object)c.m_GameObject != null) return c.m_GameObject.m_Name;
                return m_Name;
            }
            set
            {
                var c = this as Component;
                if (c != null && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        static bool CompareBaseObjects(Object x, Object y)
        {
            bool xNull = (object)x == null, yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (yNull) return x.destroyed;
            if (xNull) return y.destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return Alive(exists); }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if ((object)o == null && other != null) return false;
            return CompareBaseObjects(this, o);
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString()
        {
            if (destroyed) return "null";
            return name + " (" + GetType().FullName + ")";
        }

        // Destroy happens at the end of the frame (or once t seconds of game time have passed).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.m_GameObject;
            if (!Alive(go)) return;
            if ((object)go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() { return FindObjectOfType<T>(false); }

        public static T FindObjectOfType<T>(bool includeInactive)
        {
            var found = Engine.FindObjects<T>(includeInactive, true);
            return found.Count > 0 ? found[0] : default(T);
        }

        public static T[] FindObjectsOfType<T>() { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) { return Engine.FindObjects<T>(includeInactive, false).ToArray(); }

        public static T Instantiate<T>(T original) { return (T)(object)Cloner.Instantiate((Object)(object)original, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) { return (T)(object)Cloner.Instantiate((Object)(object)original, true, position, rotation); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool isAsset;      // a prefab (Engine.MakePrefab): out of the scene, never active
        internal bool dontDestroy;  // DontDestroyOnLoad
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            components.Add(c);
            Engine.RegisterComponent(c);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any int is kept as the layer here, unlike Unity, which only accepts layers 0 to 31 and
        /// reports an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
            // defined in the project's tag list fails with an error.
            set { m_Tag = value; }
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
                {
                    GameObject g = t.m_GameObject;
                    if (!g.m_ActiveSelf || g.isAsset) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.HierarchyActiveChanged(this, now);
        }

        // ---- components ----
        public T AddComponent<T>() { return (T)(object)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type '" + (componentType == null ? "null" : componentType.Name) + "' on '" + m_Name + "'");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                    return m_Transform.ReplaceWith(new RectTransform());
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + m_Name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in rc.Types())
                    if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) Engine.RequestWake(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(this, includeInactive, list, false);
            return list.ToArray();
        }

        static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            if (go.destroyed) return false;
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && c is T t)
                    {
                        list.Add(t);
                        if (firstOnly) return true;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (CollectInChildren(child.m_GameObject, includeInactive, list, firstOnly) && firstOnly) return true;
            return false;
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
            {
                GameObject g = t.m_GameObject;
                if (!includeInactive && !g.activeInHierarchy) continue;
                T found = g.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // ---- messages (to every MonoBehaviour with a method of that name, public or not) ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = Engine.SendMessage(go, methodName, value);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                received |= Broadcast(child.m_GameObject, methodName, value);
            return received;
        }

        // ---- finding ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.gameObjects)
            {
                if (!go.activeInHierarchy || go.m_Name != parts[parts.Length - 1]) continue;
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_Parent;
                    ok = (object)t != null && t.m_GameObject.m_Name == parts[i];
                }
                if (ok && rooted) ok = (object)t.m_Parent == null;
                if (ok) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag simply matches nothing here, so this gives null and
            // FindGameObjectsWithTag gives an empty array, unlike Unity, which throws for a tag
            // that is not defined.
            foreach (GameObject go in Engine.gameObjects)
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.gameObjects)
                if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool awoken;      // Awake has run
        internal bool isLive;      // OnEnable has run and OnDisable not since (active and enabled)
        internal bool started;     // Start has run
        internal int liveSince;    // the Update pass during which it went live: its Updates begin with the next pass
        internal bool wakeQueued;  // waiting in Engine.Build's deferred list
        internal Action dUpdate, dFixedUpdate, dLateUpdate;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_GameObject.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, null, null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, co => co.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, co => co == routine); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, co => co.methodName == methodName); }
    }

    public class ScriptableObject : Object
    {
    }

    // ---- attributes ----
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class ExecuteInEditMode : Attribute
    {
        public ExecuteInEditMode() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        readonly Type m_Type0;
        /// <summary>
        /// Only the one-type constructor exists here, unlike Unity, whose RequireComponent also
        /// takes two or three types.
        /// </summary>
        public RequireComponent(Type t) { m_Type0 = t; }
        internal Type[] Types() { return new[] { m_Type0 }; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SerializeField : Attribute
    {
        public SerializeField() { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class HideInInspector : Attribute
    {
        public HideInInspector() { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped here, unlike Unity, which keeps it in the attribute's public
        /// header field; the other attribute constructors below drop their arguments in the same
        /// way.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The limits are dropped here, unlike Unity, which keeps them in the attribute's public
        /// min and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class ColorUsageAttribute : PropertyAttribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr) { }
    }
}
