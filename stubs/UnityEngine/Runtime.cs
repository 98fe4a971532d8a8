// Stands in for the Unity engine's runtime services: Time, Debug, Application, PlayerPrefs, Resources, SceneManager, Input, Screen and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeAsDouble;

        public static float deltaTime { get; private set; }
        public static float time => (float)timeAsDouble;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            timeAsDouble += dt;
            frameCount++;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild => Application.isEditor;

        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);

        // Nothing is drawn in this stand-in.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.GetFullPath("data");
        public static string dataPath { get; set; } = Environment.CurrentDirectory;
        public static bool isEditor { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            Engine.Quit();
            PlayerPrefs.Save();
            quitRequested = true;
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    // Kept in persistentDataPath/PlayerPrefs.txt, one "type key value" line each (tab-separated, escaped).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return prefs;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] p = line.Split('\t');
                    if (p.Length != 3) continue;
                    string key = Unescape(p[1]), v = Unescape(p[2]);
                    prefs[key] = p[0] switch
                    {
                        "i" => int.Parse(v, CultureInfo.InvariantCulture),
                        "f" => float.Parse(v, CultureInfo.InvariantCulture),
                        _ => v,
                    };
                }
                return prefs;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (prefs == null) return;
            var sb = new StringBuilder();
            foreach (var kv in prefs)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = kv.Value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : (string)kv.Value;
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) => Prefs.Remove(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
    }

    // Art and sound are blank placeholders (one per path); a prefab path answers with what the host registered.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        static Object Placeholder(string path, string typeName)
        {
            Type type = typeof(Object).Assembly.GetType("UnityEngine." + typeName);
            if (type == null) return null;
            if (!placeholders.TryGetValue((path, type), out Object o))
            {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = path.Substring(path.LastIndexOf('/') + 1);
                placeholders[(path, type)] = o;
            }
            return o;
        }

        static string PlaceholderType(Type t) => t.Name == "Sprite" || t.Name == "AudioClip" ? t.Name : null;

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object o)) return o;
            if (path.Contains("Prefabs/")) return null;
            return Placeholder(path, path.StartsWith("Audio/") || path.Contains("/Sounds/") ? "AudioClip" : "Sprite");
        }

        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out Object o)) return o as T;
            string type = PlaceholderType(typeof(T));
            return type == null ? null : (T)Placeholder(path, type);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var kv in registered)
                if (kv.Value is T t && (kv.Key == path || kv.Key.StartsWith(path.TrimEnd('/') + "/"))) list.Add(t);
            string type = PlaceholderType(typeof(T));
            if (list.Count == 0 && type != null) list.Add((T)Placeholder(path, type));
            return list.ToArray();
        }

        public static void UnloadUnusedAssets() { }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace() => Environment.StackTrace;
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    // Mouse and keys are set by the host before each frame; Down/Up compare with the previous frame.
    public static class Input
    {
        static readonly bool[] held = new bool[3], previous = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 lastMousePosition;

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        public static void SetMouseButton(int button, bool down) => held[button] = down;
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => held[button] && !previous[button];
        public static bool GetMouseButtonUp(int button) => !held[button] && previous[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static float GetAxis(string axisName) => axisName switch
        {
            "Mouse X" => (mousePosition.x - lastMousePosition.x) * 0.1f,
            "Mouse Y" => (mousePosition.y - lastMousePosition.y) * 0.1f,
            "Mouse ScrollWheel" => mouseScrollDelta.y * 0.1f,
            _ => 0,
        };

        internal static void EndFrame()
        {
            Array.Copy(held, previous, held.Length);
            lastMousePosition = mousePosition;
            mouseScrollDelta = Vector2.zero;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName, mode == LoadSceneMode.Single);
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static long usedHeapSizeLong => GC.GetTotalMemory(false);
    }
}
