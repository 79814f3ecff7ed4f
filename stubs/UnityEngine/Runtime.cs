// Stand-in for the engine's services: Debug, Time, Screen, Application, QualitySettings, PlayerPrefs, Resources, scenes, WWW, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Unlike Unity, where deltaTime is the measured length of the last frame, here every frame
        /// lasts fixedDeltaTime scaled by timeScale, and time moves only when Advance runs.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        internal static void Advance() { time += deltaTime; unscaledTime += fixedDeltaTime; frameCount++; }
    }

    public struct Resolution
    {
        public int width, height;
        public RefreshRate refreshRateRatio;
        public int refreshRate => (int)refreshRateRatio.value;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }
    public struct RefreshRate { public double value; }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the window's actual size;
        /// SetResolution does not change these values.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
        public static Rect safeArea => new Rect(0, 0, 1920, 1080);
        static bool? full;
        /// <summary>The player starts in the window mode it was last given, which the engine keeps in PlayerPrefs.</summary>
        public static bool fullScreen
        {
            get => full ??= PlayerPrefs.GetInt("Screenmanager Fullscreen mode", 0) != (int)FullScreenMode.Windowed;
            set => full = value;
        }
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRateRatio = new RefreshRate { value = 60 } };
        public static Resolution[] resolutions => new[] { currentResolution };
        /// <summary>
        /// Only records the size in PlayerPrefs and sets the full-screen flag; the refresh rate is
        /// ignored, and no window is resized as it is in Unity.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode mode, int refreshRate)
        {
            // The engine remembers the chosen size under these keys.
            PlayerPrefs.SetInt("Screenmanager Resolution Width", width);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", height);
            fullScreen = mode != FullScreenMode.Windowed;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>Raised by Quit; the host ends the program (the default handler exits the process).</summary>
        public static event Action quitting;
        /// <summary>
        /// In Unity, Quit raises quitting and then ends the player; here a subscribed handler
        /// replaces the exit, so the program goes on unless the handler ends it.
        /// </summary>
        public static void Quit() { if (quitting != null) quitting(); else Environment.Exit(0); }
    }

    public static class QualitySettings
    {
        // The player starts at the level it was last given, which the engine keeps in PlayerPrefs.
        static int? level;
        public static int GetQualityLevel() => level ??= PlayerPrefs.GetInt("UnityGraphicsQuality", 3);
        public static void SetQualityLevel(int index) => level = index;
    }

    public static class PlayerPrefs
    {
        /// <summary>The JSON file that keeps the prefs; PLAYERPREFS_FILE in the environment points it elsewhere.</summary>
        public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-playerprefs.json");
        static Dictionary<string, JsonElement> prefs;
        static string loadedFrom;

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
                }
                return prefs;
            }
        }
        /// <summary>
        /// Every change rewrites the whole JSON file at once, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
    }

    public static class Resources
    {
        /// <summary>No art ships here: every load gives a blank placeholder of the asked type.</summary>
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        // The project loads only animator controllers by path without naming a type.
        public static Object Load(string path) => Load(path, typeof(RuntimeAnimatorController));
        /// <summary>
        /// Never gives null for a missing path as Unity does; any path yields a new blank object of
        /// the asked type, named after the last part of the path.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            Object o = type == typeof(GameObject) ? new GameObject(path) : (Object)Activator.CreateInstance(type, true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            return o;
        }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public class WWW : IDisposable, System.Collections.IEnumerator
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public string url { get; }
        public bool isDone => task.IsCompleted;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) request.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            task = Send(request);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public void Dispose() { }
        object System.Collections.IEnumerator.Current => null;
        bool System.Collections.IEnumerator.MoveNext() => !isDone;
        void System.Collections.IEnumerator.Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : Attribute { }

    public static class GarbageCollector
    {
        public static ulong incrementalTimeSliceNanoseconds;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        /// <summary>Raised once a scene has loaded; there are no scene files, so the host's handler builds the scene's objects.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The mode is ignored: Load always destroys the current scene and reports Single, unlike
        /// Unity's Additive, which keeps the loaded scenes.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.pendingScene = sceneName;
        internal static void Load()
        {
            string sceneName = Engine.pendingScene;
            Engine.pendingScene = null;
            Engine.DestroyScene();
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.Networking
{
    // The project names this namespace and uses none of its types.
    internal static class Namespace { }
}
