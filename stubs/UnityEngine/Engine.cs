// Stand-in for the Unity engine (not Unity's code): Time, Debug, Application, Screen, Input,
// PlayerPrefs (kept in a file) and the Driver that the start (host/) and the tests use to run
// the loop: tick frames, click or drag an object, press a key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return Driver.FrameTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        static void Write(string kind, object message) { Driver.Log.WriteLine("[" + kind + "] " + message); }
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception)
        {
            Driver.Exceptions.Add(exception);
            Write("Exception", exception);
        }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
    }

    public static class Application
    {
        static string s_DataPath;

        public static bool isEditor { get { return false; } }
        public static bool isLoadingLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static string persistentDataPath
        {
            get
            {
                if (s_DataPath == null)
                {
                    s_DataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
                    Directory.CreateDirectory(s_DataPath);
                }
                return s_DataPath;
            }
        }

        public static void Quit()
        {
            Scene.Broadcast("OnApplicationQuit");
            Driver.QuitRequested = true;
        }
        public static void OpenURL(string url) { Driver.OpenedUrls.Add(url); }

        /// <summary>Loads a level: the objects not kept by DontDestroyOnLoad are destroyed and
        /// the remaining ones get OnLevelWasLoaded. The scenes are not in the project: a level
        /// named after a component class holds one object with that component (its own code).</summary>
        public static void LoadLevel(string name)
        {
            Scene.DestroyAll(true);
            loadedLevelName = name;
            loadedLevel++;
            Type script = Scene.FindType(name);
            if (script != null) new GameObject(name, script);
            Scene.Broadcast("OnLevelWasLoaded", loadedLevel);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "device-0001"; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public enum KeyCode
    {
        Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
        Home = 278
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> s_Values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                }
                return s_Values;
            }
        }

        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }
        static string Get(string key, string type)
        {
            string[] v;
            return Values.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }

        public static void SetString(string key, string value) { Set(key, "s", value); }
        public static void SetInt(string key, int value) { Set(key, "i", value.ToString()); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    /// <summary>Runs the engine stand-in for the start (host/) and the tests: one Tick is one
    /// frame of FrameTime seconds; Click delivers a click as the UI camera would.</summary>
    public static class Driver
    {
        public static float FrameTime = 0.02f;
        public static TextWriter Log = Console.Error;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>The web requests that posted data: url, a space, the posted text.</summary>
        public static readonly List<string> WebPosts = new List<string>();
        public static bool QuitRequested;

        public static void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.frameCount++;
                Time.deltaTime = FrameTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.realtimeSinceStartup += FrameTime;
                Scene.RunFrame();
                Input.s_Down.Clear();
            }
        }

        /// <summary>Ticks until the condition holds or maxFrames pass; sleeps between frames so
        /// that replies over the network can arrive. Returns whether the condition holds.</summary>
        public static bool TickUntil(Func<bool> condition, int maxFrames = 500, int sleepMs = 2)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Tick();
                if (sleepMs > 0) System.Threading.Thread.Sleep(sleepMs);
            }
            return condition();
        }

        /// <summary>A click as the UI camera delivers one: none lands on an object whose colliders are all turned off.</summary>
        public static void Click(GameObject go)
        {
            if (Hittable(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Whether a click can land on the object: it has no collider (a blank placeholder's part) or one turned on.</summary>
        public static bool Hittable(GameObject go)
        {
            Collider[] colliders = go.GetComponents<Collider>();
            BoxCollider2D[] boxes = go.GetComponents<BoxCollider2D>();
            return colliders.Length + boxes.Length == 0 || colliders.Any(c => c.enabled) || boxes.Any(b => b.enabled);
        }

        /// <summary>A drag as the UI camera delivers one: OnPress(true), OnDrag(delta), OnPress(false).</summary>
        public static void Drag(GameObject go, Vector2 delta)
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Whether the component has a message method of this name.</summary>
        public static bool Receives(Component c, string message) { return Messages.Find(c.GetType(), message) != null; }

        public static void PressKey(KeyCode key) { Input.s_Down.Add(key); }

        /// <summary>One OnGUI pass with a click at this screen point (GUI coordinates): the first
        /// GUI.Button whose rectangle holds it returns true.</summary>
        public static void ClickGui(Vector2 point)
        {
            s_GuiClick = point;
            Scene.Broadcast("OnGUI");
            s_GuiClick = null;
        }
        static Vector2? s_GuiClick;
        internal static bool GuiPressed(Rect r)
        {
            if (s_GuiClick is Vector2 p && r.Contains(p)) { s_GuiClick = null; return true; }
            return false;
        }
        public static void SetAxis(string axis, float value) { Input.s_Axes[axis] = value; }
        public static void ApplicationPause(bool paused) { Scene.Broadcast("OnApplicationPause", paused); }

        /// <summary>An object by its path from a root ("UI Root/Frame/Button"), inactive ones too.
        /// "Name#N" is the Nth (from 1) of the same-named siblings; a bare name is the first one
        /// under which the rest of the path is found.</summary>
        public static GameObject Find(string path)
        {
            Transform t = Find(Roots, path.Split('/'), 0);
            return t != null ? t.gameObject : null;
        }

        /// <summary>The scene's root objects, in the order of the scene.</summary>
        public static IEnumerable<Transform> Roots { get { return Scene.Objects().Where(o => o.transform.parent == null).Select(o => o.transform); } }

        static Transform Find(IEnumerable<Transform> level, string[] parts, int i)
        {
            string name = parts[i];
            int hash = name.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n) && n > 0) name = name.Substring(0, hash);
            else n = 0;
            IEnumerable<Transform> named = level.Where(t => t.name == name);
            foreach (Transform t in n > 0 ? named.Skip(n - 1).Take(1) : named)
            {
                Transform found = i == parts.Length - 1 ? t : Find(t.Cast<Transform>(), parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Clears the scene, time, input and the records, for a new run.</summary>
        public static void Reset()
        {
            Scene.DestroyAll(false);
            Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.s_Down.Clear(); Input.s_Axes.Clear();
            Exceptions.Clear(); OpenedUrls.Clear(); WebPosts.Clear();
            QuitRequested = false;
        }
    }
}
