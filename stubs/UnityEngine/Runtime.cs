// Stand-in for Unity's runtime services: Time (simulated, 1/30 s a frame), Input (fed by the
// player's commands), Screen (1280x720 at 160 dpi), Debug (standard output), Application,
// SystemInfo, PlayerPrefs (a file), Resources (files beside the game) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledTime, realTime, frameDelta, fixedStepTime;
        static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Reset()
        {
            scaledTime = realTime = frameDelta = fixedStepTime = 0;
            timeScale = 1f;
            inFixedStep = false;
        }

        internal static void Advance(float realDelta)
        {
            realTime += realDelta;
            // deltaTime is not capped here, unlike Unity, which clamps it to
            // Time.maximumDeltaTime.
            frameDelta = realDelta * timeScale;
            scaledTime += frameDelta;
        }

        internal static void BeginFixedStep()
        {
            fixedStepTime += fixedDeltaTime;
            inFixedStep = true;
        }

        internal static void EndFixedStep() { inFixedStep = false; }

        public static float time { get { return inFixedStep ? fixedStepTime : scaledTime; } }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedTime { get { return fixedStepTime; } }
        public static float unscaledDeltaTime { get { return Engine.FrameDuration; } }
        /// <summary>
        /// Advances only with the simulated frames, so it stays fixed within a frame; Unity reads
        /// the real clock, which moves between calls in the same frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return realTime; } }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Return = 13,
        Mouse0 = 323
    }

    public static class Input
    {
        static bool mouseHeld;
        static Vector3 mouse;
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        static bool downThisFrame, upThisFrame, pressQueued, releaseQueued;

        internal static void Reset()
        {
            mouseHeld = downThisFrame = upThisFrame = pressQueued = releaseQueued = false;
            mouse = Vector3.zero;
            keysPressed.Clear();
            keysThisFrame.Clear();
        }

        /// <summary>The player's touch: pressed, moved or released before the next frame.</summary>
        public static void SimulateMouse(bool held, Vector2 position)
        {
            mouse = new Vector3(position.x, position.y, 0);
            if (held && !mouseHeld) pressQueued = true;
            if (!held && mouseHeld) releaseQueued = true;
            mouseHeld = held;
        }

        /// <summary>The player's key press, down for the next frame.</summary>
        public static void SimulateKey(KeyCode key) { keysPressed.Add(key); }

        internal static void BeginFrame()
        {
            downThisFrame = pressQueued;
            upThisFrame = releaseQueued;
            pressQueued = releaseQueued = false;
            keysThisFrame = new HashSet<KeyCode>(keysPressed);
            keysPressed.Clear();
        }

        internal static void EndFrame()
        {
            downThisFrame = upThisFrame = false;
            keysThisFrame.Clear();
        }

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is tracked; Unity also reports buttons 1 and 2, which here always read
        /// false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && downThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upThisFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetKeyDown(KeyCode key) { return keysThisFrame.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values, unlike Unity, which reports the actual screen or window size and the
        /// device's dpi.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
    }

    public static class Debug
    {
        /// <summary>True only when the environment variable UNITY_DEVELOPMENT_BUILD is 1.</summary>
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1"; } }

        public static void Log(object message) { Engine.Out.WriteLine(message); }
        public static void LogError(object message) { Engine.Out.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Engine.Out.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    public static class Application
    {
        public static string bundleIdentifier { get { return "com.example.huntinggame"; } }

        /// <summary>Under the environment variable UNITY_PERSISTENT_DATA_PATH when set.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hunting-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only prints the link; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Out.WriteLine("[open] " + url); }

        public static void Quit()
        {
            Engine.Out.WriteLine("[quit]");
            Engine.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine name, unlike Unity, which derives it from the device or its
        /// platform's identifier.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.ToLowerInvariant() + "-device"; } }
    }

    /// <summary>Kept as lines of "key\ttype\tvalue" in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Reload() { values = null; }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string value = Uri.UnescapeDataString(parts[2]);
                        if (parts[1] == "i") values[parts[0]] = int.Parse(value, CultureInfo.InvariantCulture);
                        else if (parts[1] == "f") values[parts[0]] = float.Parse(value, CultureInfo.InvariantCulture);
                        else values[parts[0]] = value;
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Writes the whole file on every Set; Unity keeps changes in memory and writes them on
            // Save or when the application quits.
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p =>
                p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Reads Resources/ beside the game assembly; art that has no file loads as null.</summary>
    public static class Resources
    {
        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                // Only .json and .txt files load, .json first; Unity's TextAsset also covers
                // extensions such as .bytes, .xml and .csv.
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(Folder, path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }

    /// <summary>Unity's rules: public or [SerializeField] fields of serializable types; enums as numbers.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Any type can be the top level here, arrays and lists included; Unity's JsonUtility
            // needs a plain class or struct there and does not read a top-level array.
            using (JsonDocument doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T));
        }

        static object Read(JsonElement e, Type type)
        {
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.Null ? null : e.GetString();
            if (type == typeof(bool)) return e.GetBoolean();
            if (type == typeof(int)) return e.GetInt32();
            if (type == typeof(uint)) return e.GetUInt32();
            if (type == typeof(long)) return e.GetInt64();
            if (type == typeof(float)) return e.GetSingle();
            if (type == typeof(double)) return e.GetDouble();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (type.IsArray)
            {
                var items = e.EnumerateArray().Select(i => Read(i, type.GetElementType())).ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement i in e.EnumerateArray()) list.Add(Read(i, type.GetGenericArguments()[0]));
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = Cloner.SerializedFields(type).FirstOrDefault(x => x.Name == p.Name);
                if (f != null) f.SetValue(obj, Read(p.Value, f.FieldType));
            }
            return obj;
        }
    }
}
