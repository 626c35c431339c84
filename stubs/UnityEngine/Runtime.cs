// Stand-in for the Unity engine: time, input, logging, application, preferences, resources, sound
// and the yield instructions of coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup, timeScale = 1f;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = levelLoadTime = 0; timeScale = 1; Random.generator = new System.Random(1); }
    }

    /// <summary>
    /// Only six key codes exist here, unlike Unity's KeyCode, which covers the whole keyboard as
    /// well as mouse and joystick buttons.
    /// </summary>
    public enum KeyCode { None, A, D, Q, Space, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), queued = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>Host side: the key goes down at the next frame and stays held until ReleaseKey.</summary>
        public static void PressKey(KeyCode key) { queued.Add(key); }
        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        internal static void NextFrame() { down.Clear(); foreach (KeyCode k in queued) { down.Add(k); held.Add(k); } queued.Clear(); }
        internal static void Reset() { held.Clear(); down.Clear(); queued.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
        internal static void Write(string line)
        {
            Host.Log.Add(line);
            if (!Application.quietLog) Console.WriteLine(line);
        }
    }

    public enum SystemLanguage { Arabic, ChineseSimplified, ChineseTraditional, Danish, Dutch, English, French, German, Hebrew, Hindi, Indonesian, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Swedish, Turkish, Unknown }
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>Host side: no Debug.Log line goes to standard output while true.</summary>
        public static bool quietLog;
        /// <summary>
        /// A fixed value that Reset sets back to Android, unlike Unity, where platform reports the
        /// platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string bundleIdentifier = "com.example.cubearena";
        public static int targetFrameRate;
        public static string loadedLevelName { get { return Host.LoadedLevelName; } }

        /// <summary>The machine's culture (LANG), as the device language.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "nl": return SystemLanguage.Dutch;
                    case "da": return SystemLanguage.Danish;
                    case "sv": return SystemLanguage.Swedish;
                    case "ru": return SystemLanguage.Russian;
                    case "tr": return SystemLanguage.Turkish;
                    case "ar": return SystemLanguage.Arabic;
                    case "he": return SystemLanguage.Hebrew;
                    case "hi": return SystemLanguage.Hindi;
                    case "id": return SystemLanguage.Indonesian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "zh": return CultureInfo.CurrentUICulture.Name.Contains("Hant") || CultureInfo.CurrentUICulture.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void LoadLevel(string name) { Host.QueueLoad(name, null); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Host.QueueLoad(name, op);
            return op;
        }
        /// <summary>
        /// Only sets Host.QuitCalled and logs a line, so the process keeps running, unlike Unity,
        /// where Quit closes the player.
        /// </summary>
        public static void Quit() { Host.QuitCalled = true; Debug.Write("Application.Quit"); }
        /// <summary>
        /// Only logs the URL, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Write("OpenURL " + url); }
        internal static void Reset() { platform = RuntimePlatform.Android; targetFrameRate = 0; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        /// <summary>
        /// A plain field with no effect on the machine, unlike Unity, where setting it changes
        /// whether the device screen dims.
        /// </summary>
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>Host side: the file Save writes and that is read back at once when set.</summary>
        public static string FilePath
        {
            get { return path; }
            set
            {
                path = value;
                values = new Dictionary<string, object>();
                if (path == null || !File.Exists(path)) return;
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] p = line.Split('\t');
                    if (p.Length < 3) continue;
                    string key = Uri.UnescapeDataString(p[0]), raw = Uri.UnescapeDataString(p[2]);
                    values[key] = p[1] == "i" ? int.Parse(raw, CultureInfo.InvariantCulture) : p[1] == "f" ? (object)float.Parse(raw, CultureInfo.InvariantCulture) : raw;
                }
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0); }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save()
        {
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
        internal static void Reset() { values = new Dictionary<string, object>(); path = null; }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public string text = string.Empty;
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>A prefab or asset the host registered under that path, or null.</summary>
        public static Object Load(string path) { Object a; return assets.TryGetValue(path, out a) ? a : Host.Prefab(path); }
        /// <summary>What the host registered, or for a Sprite, AudioClip or Material a blank placeholder named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Load(path) is T found) return found;
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip) && typeof(T) != typeof(Material)) return null;
            // A missing Sprite, AudioClip or Material gives this blank placeholder, cached under
            // the path so later loads return the same object, unlike Unity's Resources.Load, which
            // returns null.
            T placeholder = (T)Activator.CreateInstance(typeof(T));
            placeholder.name = path;
            assets[path] = placeholder;
            return placeholder;
        }
        /// <summary>Host side: an asset (a TextAsset, say) that Load answers for that path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }
        internal static void Reset() { assets.Clear(); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Ignores position and plays nothing, only logging the clip's name and the volume, unlike
        /// Unity, which creates a temporary audio source at that position to play the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Debug.Write(string.Format(CultureInfo.InvariantCulture, "Sound {0} at volume {1}", clip == null ? "(none)" : clip.name, volume));
        }
        public void Play() { PlayClipAtPoint(clip, Vector3.zero, volume); }
    }

    public static class AudioListener
    {
        static bool paused;
        /// <summary>
        /// Only stores the flag and logs it, unlike Unity, where setting pause pauses the playing
        /// audio.
        /// </summary>
        public static bool pause { get { return paused; } set { paused = value; Debug.Write("AudioListener.pause = " + value); } }
    }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
    }

    /// <summary>A real HTTP GET, through the proxy HTTP_PROXY names when set; text is empty when it fails.</summary>
    public class WWW
    {
        readonly Task<string> request;
        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public WWW(string url)
        {
            this.url = url;
            text = string.Empty;
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new System.Net.WebProxy(proxy);
            HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
            request = client.GetStringAsync(url);
        }
        public bool isDone { get { return request.IsCompleted; } }
        internal void Wait()
        {
            try { text = request.GetAwaiter().GetResult(); }
            catch (Exception e) { text = string.Empty; error = e.Message; }
        }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }
    }
}
