// Stand-in for the Unity engine: Object.Instantiate. The clone's components are new instances (field initialisers
// run) with their serialized fields copied as Unity's serializer would: public fields and [SerializeField] ones,
// [Serializable] classes/structs, arrays and List<T> copied deeply; references to objects inside the original
// hierarchy are re-pointed to the clone's own objects, references outside stay. The stand-in's own component
// types (AudioSource, Collider, ...) keep their state in private fields, so all of their fields are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        sealed class Slot
        {
            public FieldInfo field;
            public bool engine; // declared by a stand-in type: all fields are state
        }

        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, Slot[]> s_Plans = new Dictionary<Type, Slot[]>();
        static readonly Dictionary<Type, bool> s_PlainStructs = new Dictionary<Type, bool>();
        static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if ((object)src == null && original is Component oc) src = oc.m_GameObject;
            if ((object)src == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Vector3 wp = src.m_Transform.position;
            Quaternion wr = src.m_Transform.rotation;
            GameObject clone;
            Engine.BeginDefer();
            try
            {
                clone = CloneTree(src, map, pairs, true);
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                    if (pair.Key is Behaviour b) ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                }
                Transform t = clone.m_Transform;
                t.m_LocalPosition = setPose ? position : wp;
                t.m_LocalRotation = setPose ? rotation : wr;
                if (clone.activeInHierarchy) Engine.HierarchyActiveChanged(clone, true);
            }
            finally { Engine.EndDefer(); }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs, bool root)
        {
            var g = new GameObject(root ? src.m_Name + "(Clone)" : src.m_Name);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag;
            g.layer = src.layer;
            g.hideFlags = src.hideFlags;
            map[src] = g;

            Transform st = src.m_Transform;
            if (st is RectTransform)
            {
                g.m_Transform.ReplaceWith(new RectTransform());
                pairs.Add(new KeyValuePair<Component, Component>(st, g.m_Transform));
            }
            Transform gt = g.m_Transform;
            map[st] = gt;
            gt.m_LocalPosition = st.m_LocalPosition;
            gt.m_LocalRotation = st.m_LocalRotation;
            gt.m_LocalScale = st.m_LocalScale;

            foreach (Component c in src.components)
            {
                if (c.destroyed || (object)c == st) continue;
                var nc = (Component)New(c.GetType());
                nc.hideFlags = c.hideFlags;
                g.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.destroyed) continue;
                GameObject cg = CloneTree(child.m_GameObject, map, pairs, false);
                cg.m_Transform.m_Parent = gt;
                gt.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)New(original.GetType());
            CopyFields(original, copy, null, 0);
            copy.m_Name = original.m_Name + "(Clone)";
            copy.hideFlags = original.hideFlags;
            return copy;
        }

        static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // The stand-in's object-model classes hold engine bookkeeping, not serialized state.
        static bool IsCoreBase(Type k)
        {
            return k == typeof(Object) || k == typeof(Component) || k == typeof(Behaviour) || k == typeof(MonoBehaviour)
                || k == typeof(Transform) || k == typeof(GameObject) || k == typeof(ScriptableObject);
        }

        static Slot[] Plan(Type t)
        {
            Slot[] plan;
            if (s_Plans.TryGetValue(t, out plan)) return plan;
            var list = new List<Slot>();
            for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
            {
                if (IsCoreBase(k)) continue;
                bool engine = k.Assembly == s_Engine;
                foreach (FieldInfo f in k.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (engine)
                    {
                        // C# events on the stand-in's components are runtime subscriptions, not serialized.
                        if (typeof(Object).IsAssignableFrom(k) && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    }
                    else
                    {
                        if (f.IsInitOnly) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                        if (!UserSerializable(f.FieldType)) continue;
                    }
                    list.Add(new Slot { field = f, engine = engine });
                }
            }
            plan = list.ToArray();
            s_Plans[t] = plan;
            return plan;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        // What Unity's serializer keeps in a script's field.
        static bool UserSerializable(Type t)
        {
            bool ok;
            if (s_Serializable.TryGetValue(t, out ok)) return ok;
            if (t.IsArray) ok = t.GetArrayRank() == 1 && Element(t.GetElementType());
            else if (IsList(t)) ok = Element(t.GetGenericArguments()[0]);
            else ok = Element(t);
            s_Serializable[t] = ok;
            return ok;
        }

        static bool Element(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsArray || IsList(t)) return false;
            if (t.IsInterface || t.IsAbstract || t.IsPointer || t.ContainsGenericParameters) return false;
            if (t.Assembly == s_Engine) return true; // Vector3, Color, AnimationCurve, LayerMask, UnityEvent, ...
            if (t.Assembly == typeof(object).Assembly) return false; // decimal, DateTime, Dictionary, object, ...
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool PlainStruct(Type t)
        {
            bool plain;
            if (s_PlainStructs.TryGetValue(t, out plain)) return plain;
            s_PlainStructs[t] = true; // guards recursion
            plain = true;
            for (Type k = t; k != null && k != typeof(ValueType); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(Fields))
                {
                    Type ft = f.FieldType;
                    if (ft.IsPrimitive || ft.IsEnum || ft.IsPointer) continue;
                    if (ft.IsValueType && PlainStruct(ft)) continue;
                    plain = false;
                }
            }
            s_PlainStructs[t] = plain;
            return plain;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (Slot s in Plan(src.GetType()))
            {
                object v = s.field.GetValue(src);
                s.field.SetValue(dst, Copy(v, s.field.FieldType, map, s.engine, depth));
            }
        }

        static object Copy(object v, Type declared, Dictionary<Object, Object> map, bool engine, int depth)
        {
            if (v == null)
            {
                // Unity's serializer never leaves a serializable array, list or class field null.
                if (engine || depth > 7) return null;
                if (declared.IsArray) return Array.CreateInstance(declared.GetElementType(), 0);
                if (IsList(declared)) return Activator.CreateInstance(declared);
                if (declared.IsClass && declared != typeof(string) && !typeof(Object).IsAssignableFrom(declared)
                    && UserSerializable(declared) && !typeof(Delegate).IsAssignableFrom(declared))
                    return New(declared);
                return null;
            }
            if (v is Object o)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return engine ? v : null;
            if (v is Delegate d) return engine ? Rebind(d, map) : null;
            if (t.IsArray)
            {
                if (t.GetArrayRank() != 1) return engine ? v : null;
                var a = (Array)v;
                Type et = t.GetElementType();
                Array b = Array.CreateInstance(et, a.Length);
                if (et.IsPrimitive || et.IsEnum || et == typeof(string)) Array.Copy(a, b, a.Length);
                else for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), et, map, engine, depth + 1), i);
                return b;
            }
            if (IsList(t))
            {
                var a = (IList)v;
                Type et = t.GetGenericArguments()[0];
                var b = (IList)Activator.CreateInstance(t, a.Count);
                foreach (object x in a) b.Add(Copy(x, et, map, engine, depth + 1));
                return b;
            }
            if (t.IsValueType)
            {
                if (PlainStruct(t)) return v;
                object box = RuntimeHelpers.GetObjectValue(v);
                CopyFields(v, box, map, depth + 1);
                return box;
            }
            if (t.Assembly != s_Engine)
            {
                if (engine)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
                    return v; // other library objects held by the stand-in are shared
                }
                if (!UserSerializable(t)) return null;
            }
            // The copy is built from the value's runtime type, so a subclass instance in a field
            // stays that subclass here. Unity's serializer does otherwise for a field not marked
            // [SerializeReference]: it rebuilds a plain serializable class as the field's declared
            // type and drops the subclass's own fields.
            object copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // Delegates inside copied state (UnityEvent listeners) follow their targets into the clone.
        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            if (map == null) return d;
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                Object mapped;
                if (part.Target is Object target && map.TryGetValue(target, out mapped) && !part.Method.IsStatic)
                    p = Delegate.CreateDelegate(part.GetType(), mapped, part.Method, false) ?? part;
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
