// The engine's stand-in (not Unity): platform services (Screen, Application, SystemInfo, Debug,
// PlayerPrefs, Resources, JsonUtility, WWW, ...), only the members that src/ uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get; internal set; } = 96;
        internal static void SetSize(int w, int h) { width = w; height = h; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
        /// <summary>
        /// Only the reported width, height and fullScreen values change here, while Unity also
        /// resizes the window or switches the display mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { SetSize(width, height); fullScreen = fullscreen; }
    }

    public static class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform => false;
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => Engine.AppIdentifier;
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// The URL is only logged here, while Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public static class SystemInfo
    {
        // A stable id for this machine and user, shaped like Unity's (40 hex digits).
        public static string deviceUniqueIdentifier =>
            string.Concat(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)).Select(b => b.ToString("x2")));
        public static string deviceModel => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        internal static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is a plain in-memory string, while Unity reads and writes the operating system's
        /// clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn here, while Unity draws the text in the given rectangle when called
        /// from OnGUI.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }

    // Kept as JSON in <Engine.UserDataFolder>/playerprefs.json, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        internal static string loadedFrom;
        static string FilePath => Path.Combine(Engine.UserDataFolder, "playerprefs.json");
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return values;
            }
        }
        static void Set(string key, object value)
        {
            // A float keeps a decimal point, so that it reads back as a float and not as an int.
            string f = value is float v ? v.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : null;
            Values[key] = f != null ? JsonDocument.Parse(f.Contains(".") || f.Contains("E") ? f : f + ".0").RootElement.Clone() : JsonSerializer.SerializeToElement(value);
            Directory.CreateDirectory(Engine.UserDataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }
        static bool TryGet(string key, JsonValueKind kind, out JsonElement e) => Values.TryGetValue(key, out e) && e.ValueKind == kind;

        public static int GetInt(string key, int defaultValue) => TryGet(key, JsonValueKind.Number, out var e) && e.TryGetInt32(out int v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static void SetInt(string key, int value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue) => TryGet(key, JsonValueKind.Number, out var e) && !e.TryGetInt32(out _) ? e.GetSingle() : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static string GetString(string key, string defaultValue) => TryGet(key, JsonValueKind.String, out var e) ? e.GetString() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }

    // Reads "<Engine.ResourcesFolder>/<path>.<ext>": text for TextAsset, PNG/JPG for Texture2D, any
    // file for Material and Font (placeholders); null if absent. Loaded assets are kept, as in Unity.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        static readonly string[] textExt = { ".txt", ".json", ".xml", ".bytes", ".csv" }, imageExt = { ".png", ".jpg", ".jpeg" };

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// Nothing happens here, so every loaded asset stays in the cache, while Unity unloads
        /// assets that are no longer referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }

        static Type KindOf(string ext) =>
            textExt.Contains(ext) ? typeof(TextAsset) : imageExt.Contains(ext) ? typeof(Texture2D) : ext == ".mat" ? typeof(Material) : typeof(Font);

        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(Engine.ResourcesFolder, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            var key = (full, type);
            if (cache.TryGetValue(key, out var hit) && !hit.destroyed) return hit;
            if (!Directory.Exists(dir) || name == "") return null;
            var files = Directory.GetFiles(dir, name + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"))
                .OrderBy(f => type == null || type.IsAssignableFrom(KindOf(Path.GetExtension(f).ToLowerInvariant())) ? 0 : 1);
            foreach (var f in files)
            {
                Type kind = KindOf(Path.GetExtension(f).ToLowerInvariant());
                if (type != null && type != typeof(Object) && !type.IsAssignableFrom(kind)) kind = type;
                Object o = null;
                if (kind == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(f));
                else if (kind == typeof(Texture2D) || kind == typeof(Texture)) { var t = new Texture2D(2, 2); if (t.LoadImage(File.ReadAllBytes(f))) o = t; }
                else if (kind == typeof(Material)) o = new Material();
                else if (kind == typeof(Font)) o = new Font();
                if (o == null) continue;
                o.name = name;
                return cache[key] = o;
            }
            return null;
        }
    }

    // Unity's JsonUtility: public fields, enums as numbers.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
    }

    // A request over HttpClient, started at construction; POST when there is data.
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] result = new byte[0];
        string failure;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { _ = Run(url, postData, headers); }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { if (req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                    else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var resp = await client.SendAsync(req).ConfigureAwait(false);
                result = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { failure = e.Message; }
            done = true;
        }

        public bool isDone => done;
        public string error => done ? failure : null;
        public byte[] bytes => done ? result : new byte[0];
        public string text => done ? Encoding.UTF8.GetString(result) : "";
        public void LoadImageIntoTexture(Texture2D texture) { if (done) texture.LoadImage(result); }
        /// <summary>
        /// Nothing happens here, while disposing a WWW in Unity aborts a download that is still in
        /// progress.
        /// </summary>
        public void Dispose() { }
    }

    // Android bridge: there is no Java VM on a desktop player; calls do nothing.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => default(T);
        public T GetStatic<T>(string fieldName) => default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
