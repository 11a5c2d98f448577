// Stand-in for the Unity engine (UnityEngine): Time, Application, Debug, PlayerPrefs (kept in a file
// under Application.persistentDataPath), Input and Screen (what the host sets), and the plain settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static float _time;

        public static float time { get { return _time; } }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unity smooths this value over recent frames; this stub returns the raw deltaTime
        /// unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            frameCount++;
            // The host's frame time is taken as given, whereas Unity caps deltaTime at
            // Time.maximumDeltaTime.
            deltaTime = frameTime;
            _time += deltaTime;
        }

        internal static void Reset()
        {
            _time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>The environment variable that points persistentDataPath elsewhere (the tests set it).</summary>
        public const string DataPathVariable = "PROGRAM_PERSISTENT_DATA_PATH";

        public static event LogCallback logMessageReceived;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    // Unity builds its own path from the company and product names; here the
                    // environment variable or the local application data folder decides, and the
                    // folder is created on every read.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Program");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        public static string loadedLevelName { get { return Engine.SceneName(Engine.LoadedLevel); } }

        public static void LoadLevel(int index)
        {
            if (Engine.SceneName(index) == null)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            int index = Engine.SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestLoad(index);
        }

        public static void Quit()
        {
            PlayerPrefs.Flush();
            Engine.QuitRequested = true;
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
            {
                handler(condition, stackTrace, type);
            }
        }

        internal static void ResetEvents()
        {
            logMessageReceived = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("Exception " + condition + Environment.NewLine + exception.StackTrace);
            Application.Log(condition, exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>
        /// Both draw nothing here; Unity draws such lines only in the editor's Scene view, so a
        /// player build shows nothing either.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        private static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            string stackTrace = type == LogType.Log ? "" : new System.Diagnostics.StackTrace(2, true).ToString();
            Application.Log(text, stackTrace, type);
        }
    }

    /// <summary>Kept in memory and written to a file on Save and on quit, as the player does.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void SetString(string key, string value) { Values[key] = "s" + value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) && value[0] == 's' ? value.Substring(1) : defaultValue;
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) && value[0] == 'i' ? int.Parse(value.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void Save()
        {
            Flush();
        }

        internal static void Flush()
        {
            if (_values != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
            }
        }

        internal static void Unload()
        {
            _values = null;
        }
    }

    /// <summary>Holds what the host sets: touches, the mouse, and keys pressed for one frame or held.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static bool GetKey(KeyCode key) { return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

        /// <summary>The host presses a key: down in the next frame and held until released.</summary>
        public static void PressKey(KeyCode key)
        {
            _down.Add(key);
            _held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            _held.Remove(key);
            _up.Add(key);
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void Reset()
        {
            _held.Clear();
            EndFrame();
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed defaults that the host may overwrite, unlike Unity, where
        /// Screen.width and Screen.height are read-only and report the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>No physics: rays hit nothing.</summary>
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, float maxDistance) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }
    }

    public static class QualitySettings
    {
        private static int _level = 3;

        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        /// <summary>
        /// applyExpensiveChanges is ignored and only the stored index changes, while Unity applies
        /// the chosen level's rendering settings.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            _level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.grey;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        MetroPlayerX86 = 18,
        MetroPlayerX64 = 19,
        MetroPlayerARM = 20
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift = 304,
        Mouse0 = 323, Mouse1, Mouse2
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is dropped, so nothing can read it back to add that component, while
        /// Unity adds the required component whenever the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
