// Stand-in for the Unity engine (UnityEngine): the static services the scripts call (application,
// time, input, screen, random, log, prefs) and the attributes they carry. Unity is the host program
// and is not rebuilt here; the host program (the example) sets the input and the screen size.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer, LinuxPlayer }

    public static class Application
    {
        public static bool isEditor => false;
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Fixed here: the stub always reports an Android player outside the editor, whatever it
        /// runs on. Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// The working folder stands in here. Unity returns the project's Assets folder in the
        /// editor, or the game's data location in a player.
        /// </summary>
        public static string dataPath => Directory.GetCurrentDirectory();
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; }
        public static void LoadLevel(string name) => Host.RequestScene(name);
        public static void LoadLevel(int index) => Host.RequestScene(index);
        /// <summary>
        /// Both calls only print a line here. Unity opens the address in the system handler or
        /// writes an image file.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"[OpenURL] {url}");
        public static void CaptureScreenshot(string filename) => Console.WriteLine($"[CaptureScreenshot] {filename}");
        public static void Quit()
        {
            foreach (var go in Host.Objects)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Host.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            Host.QuitRequested = true;
            Console.WriteLine("[Application.Quit]");
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt) { deltaTime = dt; time += dt; timeSinceLevelLoad += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; fixedDeltaTime = 0.02f; timeSinceLevelLoad = 0; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Home, End, PageUp, PageDown,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key) || down.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button] || buttonsDown[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];
        /// <summary>
        /// An axis never set reads 0 here. Unity throws for an axis name not set up in its input
        /// settings, and it smooths keyboard axes over several frames.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        // Host side: what a player does between two frames.
        internal static void Press(KeyCode key) => down.Add(key);
        internal static void Hold(KeyCode key, bool on) { if (on) held.Add(key); else held.Remove(key); }
        internal static void Touch(Vector3 position) { mousePosition = position; if (!buttons[0]) buttonsDown[0] = true; buttons[0] = true; }
        internal static void Release() { if (buttons[0]) buttonsUp[0] = true; buttons[0] = false; }
        internal static void SetAxis(string name, float value) => axes[name] = value;
        internal static void EndFrame() { down.Clear(); Array.Clear(buttonsDown, 0, 3); Array.Clear(buttonsUp, 0, 3); }
        internal static void Reset() { EndFrame(); held.Clear(); axes.Clear(); Array.Clear(buttons, 0, 3); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Random
    {
        /// <summary>
        /// The generator starts from seed 0 here, so every run draws the same numbers. Unity seeds
        /// its generator differently at each launch unless InitState is called.
        /// </summary>
        static System.Random rng = new System.Random(0);
        public static void InitState(int seed) => rng = new System.Random(seed);
        public static float value => (float)rng.NextDouble();
        /// <summary>Unity's rule: the int form excludes max, the float form includes it.</summary>
        public static int Range(int min, int max) => min >= max ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24));
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Log lines go to standard output; a line logged again and again, frame after frame, is
    /// collapsed into a count, as Unity's console collapses it.</summary>
    public static class Debug
    {
        internal static event Action<string, LogType> Logged;
        static string last;
        static int repeats;
        public static void Log(object message) { Write(Format(message)); Logged?.Invoke(Format(message), LogType.Log); }
        public static void LogWarning(object message) { Write(Format(message)); Logged?.Invoke(Format(message), LogType.Warning); }
        static void Write(string line)
        {
            if (line == last) { repeats++; return; }
            Flush();
            last = line;
            Console.WriteLine(line);
        }
        internal static void Flush()
        {
            if (repeats > 0) Console.WriteLine($"  (the line above {repeats} more time{(repeats > 1 ? "s" : "")})");
            repeats = 0;
            last = null;
        }
        public static void LogError(object message) { Host.LogError(Format(message)); Logged?.Invoke(Format(message), LogType.Error); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        static string Format(object message) => message switch
        {
            null => "Null",
            float f => f.ToString(CultureInfo.InvariantCulture),
            _ => message.ToString()
        };
    }

    /// <summary>Prefs in memory, kept in a file so progress survives between runs. The file is named by
    /// the PLAYERPREFS_FILE environment variable, else playerprefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string file;
        static bool dirty;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                file ??= Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
                values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
                        values[kv.Key] = kv.Value[0] switch
                        {
                            "i" => int.Parse(kv.Value[1], CultureInfo.InvariantCulture),
                            "f" => float.Parse(kv.Value[1], CultureInfo.InvariantCulture),
                            _ => kv.Value[1]
                        };
                return values;
            }
        }

        /// <summary>Host side: read and write prefs in another file from now on (a test's own file).</summary>
        internal static void UseFile(string path) { file = path; values = null; dirty = false; }

        static void Set(string key, object value) { Values[key] = value; dirty = true; }
        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }

        internal static IEnumerable<KeyValuePair<string, object>> All => Values.OrderBy(kv => kv.Key, StringComparer.Ordinal);

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            File.WriteAllText(file, JsonSerializer.Serialize(values.ToDictionary(kv => kv.Key, kv => kv.Value switch
            {
                int i => new[] { "i", i.ToString(CultureInfo.InvariantCulture) },
                float f => new[] { "f", f.ToString("R", CultureInfo.InvariantCulture) },
                _ => new[] { "s", (string)kv.Value }
            })));
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Does nothing here. Unity stops contacts and queries between the two layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
        /// <summary>There is no physics world here: a ray meets the enabled box colliders on the layers of
        /// the mask, each the unit box of its object's position, rotation and scale.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (var go in Host.Objects)
            {
                var box = go.GetComponent<BoxCollider>();
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0 || !box || !box.enabled) continue;
                var turn = Quaternion.Inverse(go.transform.rotation);
                Vector3 lo = turn * (ray.origin - go.transform.position), ld = turn * ray.direction;
                float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z };
                float[] h = { Math.Abs(go.transform.lossyScale.x) / 2, Math.Abs(go.transform.lossyScale.y) / 2, Math.Abs(go.transform.lossyScale.z) / 2 };
                // Starting the interval at zero makes a ray whose origin lies inside a box hit it
                // at distance zero. Unity's Raycast does not report a collider the ray starts
                // inside.
                float near = 0, far = maxDistance;
                for (int a = 0; a < 3 && near <= far; a++)
                {
                    if (Math.Abs(d[a]) < 1e-6f) { if (o[a] < -h[a] || o[a] > h[a]) far = -1; continue; }
                    float t1 = (-h[a] - o[a]) / d[a], t2 = (h[a] - o[a]) / d[a];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                maxDistance = near;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, transform = go.transform };
                hit = true;
            }
            return hit;
        }
    }

    public static class Physics2D
    {
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }

    public static class QualitySettings
    {
        public static float shadowDistance { get; set; } = 150f;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>No Android device here: each call prints what it was asked to do.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine($"[Android] new {className}({string.Join(", ", args)})");
        }
        AndroidJavaObject(string reference) { className = reference; }
        public void Call(string methodName, params object[] args) => Console.WriteLine($"[Android] {className}.{methodName}({string.Join(", ", args)})");
        public T Call<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Call(methodName, args); return Result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { Console.WriteLine($"[Android] {className}.{fieldName}"); return Result<T>(fieldName); }
        /// <summary>
        /// Returns a made-up value here: a string or object named after the class and member, else
        /// default(T). On Android, Unity returns whatever the Java call gives.
        /// </summary>
        T Result<T>(string member) =>
            typeof(T) == typeof(string) ? (T)(object)$"{className}.{member}"
            : typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject($"{className}.{member}") : default;
        public override string ToString() => className;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);
    }
}
