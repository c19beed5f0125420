// Stand-in for the Unity engine's services: Time, Input, Screen, Application, Debug, PlayerPrefs
// (kept in a file that the host names), Resources and AssetBundle (what the host registered, else
// blank placeholder art), WWW, and the scene registry that SceneManager and Application load from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's runtime services with state that the host sets. The host registers assets,
    /// bundles and scenes, feeds Input, and names the PlayerPrefs file. Internal hooks such as
    /// Time.Advance and Input.EndFrame step each frame, and LoadScene only records
    /// Engine.pendingScene.
    /// </summary>
    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This reads as the last scaled frame time and ignores assignment, whereas Unity's
        /// fixedDeltaTime is a separate, settable physics step.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } set { } }
        public static float timeSinceLevelLoad { get { return time - levelStart; } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is the sum of the frame times passed to Advance, not a real clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        static float levelStart;
        public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * scale;
            time += deltaTime;
            unscaledTime += frame;
        }
        internal static void LevelLoaded() { levelStart = time; }
        internal static void Reset() { time = deltaTime = unscaledTime = levelStart = 0; frameCount = 0; scale = 1; }
    }

    public enum KeyCode { None = 0, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape = 27, Return = 13 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>The player's input; the host sets it, and the one-frame flags clear after each frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector3 acceleration = new Vector3(0, -1, 0);
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        public static bool multiTouchEnabled { get; set; }

        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonDown(int b) { return down[b]; }
        public static bool GetMouseButtonUp(int b) { return up[b]; }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        /// <summary>
        /// This is the same as GetKeyDown: keys clear after each frame, so a held key reads true
        /// for one frame only, whereas Unity's GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        /// <summary>Host: the pointer pressed (true) or released (false) at a screen point, for the next frame.</summary>
        public static void SetMouseButton(int b, bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed && !held[b]) down[b] = true;
            if (!pressed && held[b]) up[b] = true;
            held[b] = pressed;
        }
        /// <summary>Host: a key pressed for the next frame.</summary>
        public static void PressKey(KeyCode k) { keysDown.Add(k); }
        /// <summary>Host: a touch for the next frame.</summary>
        public static void AddTouch(Touch t) { touches.Add(t); }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysDown.Clear();
            touches.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) held[i] = false;
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0, -1, 0);
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values unless assigned, whereas Unity reports the device's screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string streamingAssetsPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); } }
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
        /// <summary>
        /// This is the working directory, whereas Unity gives a writable folder for each
        /// application.
        /// </summary>
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        /// <summary>The phone's browser is not here: the address is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        /// <summary>
        /// This only logs, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Debug
    {
        /// <summary>Where the log goes (the host sets it); standard output when unset.</summary>
        public static Action<string> output;
        internal static void Write(string line)
        {
            if (output != null) output(line);
            else Console.WriteLine(line);
        }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Write("Exception: " + e); }
    }

    /// <summary>The saved game: int, float and string values in a file that the host names.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>Host: the file the save lives in; loads it.</summary>
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 'n' ? '\n' : s[i] == 't' ? '\t' : s[i]); }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        /// <summary>Every key with its typed value, as the host's prefs command prints it.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            List<string> keys = new List<string>(values.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string k in keys) yield return new KeyValuePair<string, string>(k, values[k]);
        }

        /// <summary>
        /// This writes the whole file on every change, whereas Unity writes to disk on Save or when
        /// the application quits.
        /// </summary>
        static void Set(string key, string value) { values[key] = value; Save(); }
        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }

        static string Get(string key, char kind)
        {
            string v;
            return values.TryGetValue(key, out v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void Save()
        {
            if (file == null) return;
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in All()) b.Append(kv.Key).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(file, b.ToString());
        }
    }

    /// <summary>Prefabs and assets that the host registered; art that nobody registered is a blank placeholder.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Host: registers an asset under its path; a GameObject becomes a prefab, out of the scene.</summary>
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) Engine.MakeAsset(go);
            assets[path] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object o;
            if (assets.TryGetValue(path, out o) && type.IsInstanceOfType(o)) return o;
            // A missing Sprite, Texture or AudioClip gives a blank placeholder here rather than
            // null as in Unity.
            return Placeholder(path, type);
        }

        internal static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(Sprite) || type == typeof(Object)) return type == typeof(Sprite) ? new Sprite { name = name } : null;
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            return null;
        }
    }

    /// <summary>Bundles that the host registered: asset names, with blank placeholder art for each.</summary>
    public class AssetBundle : Object
    {
        static readonly Dictionary<string, string[]> registered = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        readonly string[] assetNames;

        /// <summary>Host: a bundle by its file name or address, holding these asset paths.</summary>
        public static void Register(string nameOrUrl, params string[] assetPaths) { registered[nameOrUrl] = assetPaths; }

        AssetBundle(string name, string[] names) { this.name = name; assetNames = names; }

        internal static AssetBundle Open(string path)
        {
            string key = path;
            if (!registered.ContainsKey(key)) key = Path.GetFileName(path);
            string[] names;
            if (!registered.TryGetValue(key, out names))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(key, names);
        }

        public static AssetBundle LoadFromFile(string path) { return Open(path); }
        public string[] GetAllAssetNames() { return (string[])assetNames.Clone(); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        /// <summary>
        /// This returns blank placeholder art named after the matching entry, not the bundle's
        /// contents as Unity does.
        /// </summary>
        public Object LoadAsset(string name, Type type)
        {
            foreach (string n in assetNames)
            {
                if (string.Equals(n, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(n), name, StringComparison.OrdinalIgnoreCase))
                {
                    if (type == typeof(Object)) type = n.EndsWith(".wav") || n.EndsWith(".mp3") || n.EndsWith(".ogg") ? typeof(AudioClip) : typeof(Texture2D);
                    Object o = Resources.Placeholder(n, type);
                    if (o != null) o.name = Path.GetFileNameWithoutExtension(n);
                    return o;
                }
            }
            return null;
        }
        /// <summary>
        /// This only marks the bundle destroyed and ignores the argument, whereas Unity given true
        /// also destroys the assets loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    /// <summary>A download: only registered bundles are here, and they arrive at once.</summary>
    public class WWW : IDisposable
    {
        readonly string address;
        AssetBundle bundle;
        public WWW(string url) { address = url; }
        /// <summary>
        /// The version is ignored and nothing is downloaded or cached, whereas Unity downloads the
        /// bundle and caches it by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public bool isDone { get { return true; } }
        public string url { get { return address; } }
        public string error { get { return assetBundle == null ? "Cannot load " + address : null; } }
        public AssetBundle assetBundle { get { if (bundle == null) bundle = AssetBundle.Open(address); return bundle; } }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>The scenes the host registered, by name (compared without case) and build index.</summary>
    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static Scene active = new Scene { name = "", buildIndex = -1 };

        /// <summary>Host: a scene's builder; the build index is the order of registration.</summary>
        public static void Register(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

        static int IndexOf(string name) { return scenes.FindIndex(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase)); }

        public static Scene GetActiveScene() { return active; }
        public static int sceneCountInBuildSettings { get { return scenes.Count; } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string name)
        {
            int i = IndexOf(name);
            if (i < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            Engine.pendingScene = scenes[i].Key;
        }
        public static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.pendingScene = scenes[index].Key;
        }

        /// <summary>Host: loads a scene now, as at the end of a frame.</summary>
        public static void LoadNow(string name)
        {
            LoadScene(name);
            if (Engine.pendingScene == null) return;
            string scene = Engine.pendingScene;
            Engine.pendingScene = null;
            Engine.LoadNow(scene);
        }

        internal static void BeginLoad(string name)
        {
            int i = IndexOf(name);
            active = new Scene { name = scenes[i].Key, buildIndex = i };
        }
        internal static void Build(string name) { scenes[IndexOf(name)].Value(); }
        internal static void ResetActive() { active = new Scene { name = "", buildIndex = -1 }; }
    }
}
