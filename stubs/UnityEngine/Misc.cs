// Stand-in for the Unity engine: value types, statics (Time, Debug, Input, PlayerPrefs, Application,
// Resources), WWW, yield instructions, and the plain components and assets (Animator, AudioSource,
// ParticleSystem, Canvas, Sprite, AudioClip, Texture2D).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using LitJson;

namespace UnityEngine
{
    /// <summary>
    /// Value types and statics here give plain math, console logging, and state backed by files or
    /// HTTP. PlayerPrefs, Resources and Animator keep static state that their internal Forget
    /// methods clear. Animator.Fire sends a due clip event's method name through Engine.Send to the
    /// MonoBehaviours on the animator's GameObject. Most components only record what they were told
    /// to do.
    /// </summary>
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized
        {
            get { float m = (float)Math.Sqrt(sqrMagnitude); return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero; }
        }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return LerpUnclamped(a, b, Mathf.Clamp(t, 0f, 1f)); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }

        internal static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Gives a default, all-zero quaternion whatever the direction, unlike Unity, which returns
        /// the rotation that looks along forward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) { return new Quaternion(); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color blue { get { return new Color(0, 0, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f, 1); } }
        public static Color cyan { get { return new Color(0, 1, 1, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
        internal static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[log] " + (message ?? "Null")); }
        internal static void Error(string message) { Console.Error.WriteLine("[error] " + message); }
        internal static void Exception(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine("[exception] " + e);
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing in this stub; Unity draws a wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>
    /// Has no members here, unlike Unity's Random with Range and value.
    /// </summary>
    public static class Random { }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
    }

    // Keys come from the console screen's `key` command and hold for one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Same as GetKey in this stub; in Unity, GetKeyDown is true only in the frame the key was
        /// pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(string name)
        {
            KeyCode k;
            // An unknown key name gives false here, where Unity throws an ArgumentException.
            return ParseKey(name, out k) && keys.Contains(k);
        }

        // Unity's key names: "enter" is the keypad's, "return" the main one; "a", "1", "tab", ...
        internal static bool ParseKey(string name, out KeyCode key)
        {
            name = name.Trim();
            if (name.Equals("enter", StringComparison.OrdinalIgnoreCase)) { key = KeyCode.KeypadEnter; return true; }
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key);
        }
    }

    // Kept in a file (env UNITY_PLAYERPREFS, default PlayerPrefs.txt in the current directory),
    // read once and written on every change. Lines: kind TAB key TAB value, kind I or S.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string path;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt");
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        if (p[0] == "I") prefs[Unescape(p[1])] = int.Parse(p[2], CultureInfo.InvariantCulture);
                        else prefs[Unescape(p[1])] = Unescape(p[2]);
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Every Set and Delete rewrites the whole file at once, while Unity writes PlayerPrefs to
        /// disk on quit or on PlayerPrefs.Save, which this stub lacks.
        /// </summary>
        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in prefs)
                sb.Append(kv.Value is int ? "I" : "S").Append('\t').Append(Escape(kv.Key)).Append('\t')
                  .Append(kv.Value is int i ? i.ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value)).Append('\n');
            File.WriteAllText(path, sb.ToString());
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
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

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Save(); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        internal static void Forget() { prefs = null; }
    }

    // The player settings; the start sets them.
    public static class Application
    {
        public static string version = "";
        public static string identifier = "";
        /// <summary>
        /// The program's base directory, not the game data folder Unity gives.
        /// </summary>
        public static string dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        public static void Quit() { Engine.Quit(); }
    }

    // Reads <base dir>/Resources/<path>.json: "script" names the ScriptableObject class, the other
    // keys set its public fields.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (cache.TryGetValue(path, out asset) && asset) return asset;
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var json = JsonMapper.ToObject(File.ReadAllText(file));
            var typeName = (string)json["script"];
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type == null) { Debug.Error("Resources.Load: no class " + typeName); return null; }
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            foreach (var key in json.Keys)
            {
                var f = type.GetField(key, BindingFlags.Public | BindingFlags.Instance);
                var d = json[key];
                if (f == null || d == null) continue;
                object raw = d.IsString ? (string)d : d.IsInt ? (int)d : d.IsLong ? (long)d : d.IsDouble ? (double)d : d.IsBoolean ? (object)(bool)d : null;
                if (raw == null) continue;
                f.SetValue(asset, f.FieldType.IsEnum
                    ? (raw is string s ? Enum.Parse(f.FieldType, s) : Enum.ToObject(f.FieldType, raw))
                    : Convert.ChangeType(raw, f.FieldType, CultureInfo.InvariantCulture));
            }
            cache[path] = asset;
            return asset;
        }

        internal static void Forget() { cache.Clear(); }
    }

    // A real HTTP GET on a background thread. The web hosts the code names map to env WEB_HOST
    // (default 127.0.0.1:8080), with path and query as written.
    public class WWW : IDisposable
    {
        static readonly string[] hosts = { "games.example", "versions.example", "reports.example" };
        volatile bool done;
        string body = "", err;

        public WWW(string url)
        {
            this.url = url;
            new Thread(Get) { IsBackground = true }.Start();
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string text { get { return done ? body : ""; } }
        public string error { get { return done ? err : null; } }
        // The reply is read whole into body, so there is nothing native to release.
        public void Dispose() { }

        void Get()
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(Map(url));
                req.Proxy = null;
                req.Timeout = 30000;
                using (var resp = (HttpWebResponse)req.GetResponse())
                    body = Read(resp);
            }
            catch (WebException e) when (e.Response is HttpWebResponse r)
            {
                err = (int)r.StatusCode + " " + r.StatusDescription;
                body = Read(r);
            }
            catch (Exception e) { err = e.Message; }
            done = true;
        }

        static string Read(HttpWebResponse r)
        {
            using (var s = new StreamReader(r.GetResponseStream(), Encoding.UTF8)) return s.ReadToEnd();
        }

        internal static string Map(string url)
        {
            int start = url.IndexOf("://", StringComparison.Ordinal);
            if (start < 0) return url;
            start += 3;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0) end = url.Length;
            var host = url.Substring(start, end - start).Split(':')[0].ToLowerInvariant();
            if (!hosts.Contains(host)) return url;
            var web = Environment.GetEnvironmentVariable("WEB_HOST");
            if (string.IsNullOrEmpty(web)) web = "127.0.0.1:8080";
            var rest = url.Substring(end);
            return "http://" + web + (rest.StartsWith("/") ? rest : "/" + rest);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal float resumeAt;
        internal int yieldFrame;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public sealed class Sprite : Object { }
    public sealed class AudioClip : Object { }
    public class Texture2D : Object { }
    public sealed class Canvas : Behaviour { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Sets a flag only: no sound plays, and isPlaying stays true until Stop, whereas in Unity
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Sets a flag only: there is no Stop, and isPlaying never goes back to false, unlike Unity
        /// once a non-looping system has finished.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    // Keeps the state it was told to play. A clip's events (declared by the start, as a clip asset
    // would) call a method on the MonoBehaviours of its GameObject `time` seconds after the clip starts.
    public sealed class Animator : Behaviour
    {
        struct ClipEvent { public string clip, function; public float time; }
        struct Pending { public Animator animator; public float due; public string function; }

        static readonly List<Pending> pending = new List<Pending>();
        List<ClipEvent> events = new List<ClipEvent>();

        public string currentState { get; private set; }

        public void AddClipEvent(string clip, float time, string function)
        {
            events.Add(new ClipEvent { clip = clip, time = time, function = function });
        }

        public void Play(string stateName)
        {
            currentState = stateName;
            pending.RemoveAll(p => ReferenceEquals(p.animator, this));
            foreach (var e in events)
                if (e.clip == stateName) pending.Add(new Pending { animator = this, due = Time.time + e.time, function = e.function });
        }

        /// <summary>
        /// Switches at once with no blend and ignores the duration, unlike Unity's cross-fade.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void StopPlayback() { }

        internal static void Fire()
        {
            var due = pending.Where(p => p.due <= Time.time).ToArray();
            pending.RemoveAll(p => p.due <= Time.time);
            foreach (var p in due)
            {
                var a = p.animator;
                if (!a || !a.enabled || !a.go.activeInHierarchy) continue;
                foreach (var c in a.go.components.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, p.function);
            }
        }

        internal static void Forget() { pending.Clear(); }
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    public struct Initialization { }
}
