// Stand-in for Unity's player settings and globals (Screen, QualitySettings, Cursor, SystemInfo, Application, PlayerPrefs, Input), shared enums and inspector attributes: plain statics, PlayerPrefs kept in a text file.
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }
    public enum ShadowQuality { Disable = 0, HardOnly = 1, All = 2 }
    public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredShading = 3 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }
    public enum Space { World = 0, Self = 1 }
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum CursorLockMode { None = 0, Locked = 1 }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
        protected PropertyAttribute() { }
    }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class ExecuteInEditMode : Attribute { }

    // ---- Screen ----
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        /// <summary>
        /// Gives only "width x height", for example "1920 x 1080", with no refresh-rate part as in
        /// Unity's text.
        /// </summary>
        public override string ToString() { return width + " x " + height; }
    }

    public static class Screen
    {
        static Screen() { StandIn.Host.OnReset += Reset; }
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        // Stand-in: the monitor's (desktop) resolution; SetResolution does not change it.
        public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080 };
        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The new size shows in width and height at once and the refresh rate is dropped,
            // whereas Unity applies a resolution change only when the current frame ends.
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
        // Stand-in: back to 1920x1080 fullscreen (also done by StandIn.Host.Reset).
        public static void Reset()
        {
            width = 1920; height = 1080; fullScreen = true;
            currentResolution = new Resolution { width = 1920, height = 1080 };
        }
    }

    // ---- QualitySettings ----
    public static class QualitySettings
    {
        static QualitySettings() { StandIn.Host.OnReset += Reset; }
        // Stand-in: the quality level names (Unity's default six); SetQualityLevel clamps to this range.
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // Only the index is stored, and applyExpensiveChanges is ignored. Unity also switches
            // anisotropicFiltering, shadows, vSyncCount and the other settings below to those of
            // the chosen level, but here they keep their own values.
            level = Math.Max(0, Math.Min(index, names.Length - 1));
        }
        public static AnisotropicFiltering anisotropicFiltering = AnisotropicFiltering.Enable;
        public static float lodBias = 1f;
        public static int masterTextureLimit;
        public static ShadowResolution shadowResolution = ShadowResolution.Medium;
        public static ShadowQuality shadows = ShadowQuality.All;
        public static int vSyncCount = 1;
        // Stand-in: back to the defaults above (also done by StandIn.Host.Reset).
        public static void Reset()
        {
            level = 0; anisotropicFiltering = AnisotropicFiltering.Enable; lodBias = 1f; masterTextureLimit = 0;
            shadowResolution = ShadowResolution.Medium; shadows = ShadowQuality.All; vSyncCount = 1;
        }
    }

    // ---- Cursor / SystemInfo ----
    public static class Cursor
    {
        static Cursor() { StandIn.Host.OnReset += () => { lockState = CursorLockMode.None; visible = true; }; }
        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
        public static bool visible { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "StandIn PC";
        public static string deviceName { get; set; } = Environment.MachineName;
    }

    // ---- Application ----
    public static class Application
    {
        static Application() { StandIn.Host.OnReset += () => { QuitCalled = false; targetFrameRate = -1; }; }
        // The folder named by STANDIN_DATA_PATH, else <temp>/standin-data; created on use.
        public static string persistentDataPath { get { string p = DataFolder(); Directory.CreateDirectory(p); return p; } }
        internal static string DataFolder()
        {
            string p = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH");
            return string.IsNullOrEmpty(p) ? Path.Combine(Path.GetTempPath(), "standin-data") : p;
        }
        public static int targetFrameRate { get; set; } = -1;
        // Stand-in: Quit only records that it was asked for.
        public static bool QuitCalled;
        public static void Quit() { QuitCalled = true; }
    }

    // ---- PlayerPrefs ----

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static readonly object gate = new object();
        static Dictionary<string, object> cache;
        static string cacheFolder;

        // Loaded on first use, and again when Application.persistentDataPath names another folder (STANDIN_DATA_PATH changed).
        static Dictionary<string, object> Values
        {
            get
            {
                string folder = Application.DataFolder();
                if (cache == null || cacheFolder != folder) { cache = Load(Path.Combine(folder, FileName)); cacheFolder = folder; }
                return cache;
            }
        }

        static Dictionary<string, object> Load(string path)
        {
            var d = new Dictionary<string, object>();
            if (!File.Exists(path)) return d;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                switch (parts[0])
                {
                    case "i": int i; if (int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) d[key] = i; break;
                    case "f": float f; if (float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f)) d[key] = f; break;
                    case "s": d[key] = Unescape(parts[2]); break;
                }
            }
            return d;
        }

        static string Escape(string s)
        {
            var b = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '\\': b.Append("\\\\"); break;
                    case '\t': b.Append("\\t"); break;
                    case '\n': b.Append("\\n"); break;
                    case '\r': b.Append("\\r"); break;
                    default: b.Append(c); break;
                }
            }
            return b.ToString();
        }

        static string Unescape(string s)
        {
            var b = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else b.Append(c);
            }
            return b.ToString();
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                object v;
                if (key != null && Values.TryGetValue(key, out v) && v is T) return (T)v;
                return defaultValue;
            }
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate) Values[key] = value;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static string GetString(string key) { return Get(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { lock (gate) return key != null && Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) if (key != null) Values.Remove(key); }
        public static void DeleteAll() { lock (gate) Values.Clear(); }

        /// <summary>
        /// Writes all entries to the file through a temporary file that then replaces it. Nothing
        /// else here writes them, not even Application.Quit, unlike Unity, which also saves
        /// PlayerPrefs on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            lock (gate)
            {
                var b = new StringBuilder();
                foreach (var kv in Values)
                {
                    string kind, text;
                    if (kv.Value is int) { kind = "i"; text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
                    else if (kv.Value is float) { kind = "f"; text = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
                    else { kind = "s"; text = Escape((string)kv.Value); }
                    b.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(text).Append('\n');
                }
                string path = Path.Combine(Application.persistentDataPath, FileName), tmp = path + ".tmp";
                File.WriteAllText(tmp, b.ToString(), new UTF8Encoding(false));
                File.Move(tmp, path, true);
            }
        }
    }

    // ---- Input ----
    public enum KeyCode
    {
        None = 0, Clear = 12,
        Slash = 47,
        Alpha5 = 53, Alpha7 = 55, Alpha8 = 56,
        A = 97, B = 98, D = 100, H = 104, L = 108,
        N = 110, R = 114, T = 116, W = 119, X = 120, Y = 121,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, End = 279,
        F1 = 282, F3 = 284
    }

    // Keys are set by the host/tests through the stand-in setter SetKey.
    public static class Input
    {
        static readonly Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();

        static Input() { StandIn.Host.OnReset += Reset; }

        // Stand-in setters.
        public static void SetKey(KeyCode key, bool down) { keys[key] = down; }
        public static void Reset() { keys.Clear(); }

        public static bool GetKey(KeyCode key) { bool down; return keys.TryGetValue(key, out down) && down; }
    }
}
