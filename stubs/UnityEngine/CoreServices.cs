// Stand-in for the Unity engine: Application, PlayerPrefs (kept in a file), Resources (what the host registered),
// JsonUtility (System.Text.Json) and Debug (standard output).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Application
    {
        /// <summary>
        /// Only writes the URL to the log, where Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        // Stops the host's loop (Engine.QuitRequested); OnApplicationQuit is sent and PlayerPrefs saved.
        public static void Quit() { Engine.RequestQuit(); }

        public static string persistentDataPath { get { return Engine.DataFolder("PersistentData"); } }
        public static string streamingAssetsPath { get { return Engine.DataFolder("StreamingAssets"); } }
    }

    public class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> s_Prefs;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_Prefs == null) Load();
                return s_Prefs;
            }
        }

        // Forgets what is in memory; the next use reads the file again.
        internal static void Unload() { s_Prefs = null; }

        static void Load()
        {
            s_Prefs = new Dictionary<string, object>();
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path)) return;
            try
            {
                var entries = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path));
                if (entries == null) return;
                foreach (var kv in entries)
                {
                    if (kv.Value == null || kv.Value.Length != 2) continue;
                    string type = kv.Value[0], value = kv.Value[1];
                    if (type == "int") s_Prefs[kv.Key] = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (type == "float") s_Prefs[kv.Key] = float.Parse(value, CultureInfo.InvariantCulture);
                    else s_Prefs[kv.Key] = value ?? "";
                }
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs file could not be read: " + e.Message); }
        }

        public static void Save()
        {
            var entries = new SortedDictionary<string, string[]>(StringComparer.Ordinal);
            foreach (var kv in Prefs)
            {
                if (kv.Value is int i) entries[kv.Key] = new[] { "int", i.ToString(CultureInfo.InvariantCulture) };
                else if (kv.Value is float f) entries[kv.Key] = new[] { "float", f.ToString("R", CultureInfo.InvariantCulture) };
                else entries[kv.Key] = new[] { "string", (string)kv.Value };
            }
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName),
                JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void DeleteAll() { Prefs.Clear(); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
    }

    public class Resources
    {
        // What the host registered under the path (Engine.RegisterResource), else null.
        public static Object Load(string path) { return Engine.LoadResource(path, null); }

        // As Load; a missing Sprite, Texture2D, AudioClip, Material or VideoClip is a blank placeholder.
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }

        public static T Load<T>(string path) { return Engine.LoadResource(path, typeof(T)) is T t ? t : default(T); }
    }

    public class JsonUtility
    {
        // Fields only (public, or private with [SerializeField]), as Unity's serializer.
        static readonly JsonSerializerOptions s_Options = MakeOptions(false);
        static readonly JsonSerializerOptions s_Pretty = MakeOptions(true);

        static JsonSerializerOptions MakeOptions(bool pretty)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = pretty,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
                TypeInfoResolver = resolver,
            };
        }

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
            {
                ICustomAttributeProvider member = info.Properties[i].AttributeProvider;
                if (member is PropertyInfo || (member is FieldInfo f && (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false))))
                    info.Properties.RemoveAt(i);
            }
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(SerializeField), false)) continue;
                    FieldInfo field = f;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
            }
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return default(T);
            // Makes no check for types derived from UnityEngine.Object, for which Unity's FromJson
            // throws an ArgumentException.
            try { return JsonSerializer.Deserialize<T>(json, s_Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_Pretty : s_Options);
        }
    }

    // Each message is one line on standard output.
    public class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }

        /// <summary>
        /// These three draw nothing, where Unity draws the line or ray in the Scene view for the
        /// given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
