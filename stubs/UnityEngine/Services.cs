// Stand-in for the Unity engine's static services: Time, Input, Debug, Application, PlayerPrefs, Random,
// Resources, QualitySettings, Screen, AudioListener, Gizmos and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset() {
            timeScale = 1; deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0; frameCount = 0;
        }
        internal static void Advance(float dt) {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, LeftArrow = 276, RightArrow = 275, UpArrow = 273, DownArrow = 274 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // What the host set for this frame.
    public static class Input {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;
        public static List<Touch> touches = new List<Touch>();

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only button 0 ever reports as pressed; right and middle buttons always read false here.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void Reset() {
            keys.Clear(); keysDown.Clear(); keysUp.Clear(); touches.Clear();
            mouseHeld = mouseDown = mouseUp = false;
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public static class Debug {
        public static bool quiet;
        public static void Log(object message) { if (!quiet) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (!quiet) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application {
        public static bool isPlaying => true;
        /// <summary>
        /// The platform is always LinuxPlayer here, whatever machine runs the program.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath {
            get {
                // A non-empty GAME_DATA_DIR overrides the folder, and the folder is created on
                // every read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".racing-game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// No browser opens; the URL is only printed to the console.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[open url] " + url);
        public static void Quit() => EngineHost.quitRequested = true;
    }

    // Kept in a file in the data folder, so the values survive a restart of the program.
    public static class PlayerPrefs {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values {
            get {
                if (values == null || loadedFrom != FilePath) {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                        foreach (string line in File.ReadAllLines(loadedFrom)) {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }
        internal static void Reload() => values = null;
        static void Set(string key, string value) {
            Values[key] = value;
            // Every change rewrites the whole file at once, so values persist even without a call
            // to Save.
            File.WriteAllLines(FilePath, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Set is reached with a null value only after the key has already been removed, so the
        /// file is rewritten without that key.
        /// </summary>
        public static void DeleteKey(string key) { if (Values.Remove(key)) Set(key, null); }
        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out string v) && v.StartsWith("f") ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        /// <summary>
        /// Save does nothing here because each Set has already written the file.
        /// </summary>
        public static void Save() { }
    }

    public static class Random {
        public static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value can reach 1.0.
        /// </summary>
        public static float value => (float)generator.NextDouble();
        // Integers exclude the maximum, floats include it, as in the engine.
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * value;
    }

    public static class Resources {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// Only assets a test has placed in the assets dictionary can load; any other path gives
        /// null.
        /// </summary>
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class QualitySettings {
        public static int level { get; private set; }
        /// <summary>
        /// The applyExpensiveChanges argument is ignored; only the level number is stored.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Screen {
        /// <summary>
        /// The screen size is fixed at 1280 by 720 here.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class AudioListener {
        public static bool pause;
        public static float volume = 1;
    }

    public static class Profiler {
        public static int maxNumberOfSamplesPerFrame;
    }

    public static class Gizmos {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
