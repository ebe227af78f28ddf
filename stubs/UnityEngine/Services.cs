// Stand-in for Unity's player services: Debug (Player.log), PlayerPrefs (kept in a file), Screen,
// Application, SystemInfo, Handheld; and EngineHost, the host-facing side of the stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        internal static TextWriter log;

        internal static void Write(string line)
        {
            log?.WriteLine(line);
        }

        internal static void Flush() => log?.Flush();

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write(message?.ToString() ?? "Null");

        public static void LogError(object message)
        {
            Write(message?.ToString() ?? "Null");
            Console.Error.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Write(exception.ToString());
            Console.Error.WriteLine(exception);
        }
    }

    public static class PlayerPrefs
    {
        internal static string path;
        internal static SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file at once; Unity writes preferences only on
        /// PlayerPrefs.Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (path == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(path, lines);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The fullscreen flag is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public static class Application
    {
        /// <summary>
        /// Frames advance by a fixed 1/60 s whatever this is set to.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Reads only the LANG variable and yields Chinese or English; Unity reports the device's
        /// language from a far longer list.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English;

        public static void Quit() => Engine.quit = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel => EngineHost.DeviceModel;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs a line; nothing vibrates.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    // What the host program (the Unity player's part) drives: start, scene builders, frames, input, the log.
    public static class EngineHost
    {
        public static Action<string> SceneLoaded;
        public static string DeviceModel = "PC";

        public static bool QuitRequested => Engine.quit;

        // A new start of the player: an empty world, PlayerPrefs and Player.log opened in the data folder.
        public static void Boot(string dataFolder, bool log)
        {
            Engine.Reset();
            Directory.CreateDirectory(dataFolder);
            PlayerPrefs.Open(Path.Combine(dataFolder, "PlayerPrefs.txt"));
            Debug.log?.Dispose();
            Debug.log = log ? new StreamWriter(Path.Combine(dataFolder, "Player.log"), false) : null;
        }

        public static void RegisterScene(string name, Action build) => Engine.builders[name] = build;

        public static void LoadScene(string name) => Engine.LoadScene(name);

        public static void Step() => Engine.Step();

        public static void PressKey(KeyCode key) => Engine.pendingKeys.Add(key);

        public static void SetTouch(Vector2 position)
        {
            Engine.fingerDown = true;
            Engine.fingerPos = position;
        }

        public static void ReleaseTouch() => Engine.fingerDown = false;

        // A prefab asset: outside every scene, never awakened or updated itself.
        public static void MarkPrefab(GameObject go)
        {
            foreach (GameObject g in Engine.Tree(go, true)) g.prefab = true;
        }

        // What an animator controller asset gives: the StateMachineBehaviours of its states.
        public static void AddStateMachineBehaviour(Animator animator, StateMachineBehaviour behaviour) => animator.behaviours.Add(behaviour);

        public static IEnumerable<GameObject> ActiveObjects() => Engine.ActiveObjects();

        public static IDictionary<string, int> Prefs => PlayerPrefs.values;

        public static void CloseLog()
        {
            Debug.log?.Dispose();
            Debug.log = null;
        }
    }
}
