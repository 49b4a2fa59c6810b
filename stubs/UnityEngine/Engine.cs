// The engine's stand-in (not Unity): its own hook, Engine, that a host or a test drives (frame loop,
// screen, input, pause, quit), plus Time and Input, which the loop feeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The stand-in's own frame loop (not part of Unity). A host or a test sets the screen, the
    /// user-data and resources folders and each frame's input, then calls Step once per frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Touch> nextTouches = new List<Touch>();
        static readonly HashSet<string> heldKeys = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Vector2 mouse;
        static bool mouseButton;
        static string nextInputString = "";

        /// <summary>Seconds one Step advances the clock by, unless Step(dt) is given a value.</summary>
        public static float FrameTime = 1f / 60;
        /// <summary>Set by Application.Quit (and by Quit); the host ends its loop when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Folder of the PlayerPrefs file (and of any other per-user data the stand-in keeps).</summary>
        public static string UserDataFolder = Path.Combine(Path.GetTempPath(), "unity-standin-userdata");
        /// <summary>Folder that Resources.Load reads: a file "&lt;path&gt;.&lt;ext&gt;" under it.</summary>
        public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>What the stand-in camera device (WebCamTexture) sees; null: no camera on this host.</summary>
        public static Texture2D CameraPicture;
        /// <summary>Value of Application.identifier.</summary>
        public static string AppIdentifier = "com.example.app";

        /// <summary>The live game objects, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();
        /// <summary>Root objects (no parent).</summary>
        public static IEnumerable<GameObject> Roots => Objects.Where(o => o.transform.parent == null);
        /// <summary>Children of a transform, in order.</summary>
        public static IEnumerable<Transform> ChildrenOf(Transform t) => t.Children.ToList();

        public static void SetScreen(int width, int height, float dpi = 96) { Screen.SetSize(width, height); Screen.dpi = dpi; }
        /// <summary>Touches seen during the next Step only.</summary>
        public static void SetTouches(params Touch[] touches) { nextTouches.Clear(); nextTouches.AddRange(touches); }
        /// <summary>Mouse position (pixels, origin bottom-left) and left button, kept until changed.</summary>
        public static void SetMouse(Vector2 position, bool leftButton) { mouse = position; mouseButton = leftButton; }
        /// <summary>Holds or releases a key by Unity's key name ("escape", "return", "up", "1", ...).</summary>
        public static void SetKey(string name, bool held) { if (held) heldKeys.Add(name); else heldKeys.Remove(name); }
        /// <summary>Text typed during the next Step only.</summary>
        public static void SetInputString(string text) => nextInputString = text ?? "";
        public static void SetAxis(string name, float value) => axes[name] = value;

        public static void Step() => Step(FrameTime);
        /// <summary>One frame: advance the clock, apply the input, then Start (first frame of a
        /// behaviour), Update, coroutines, LateUpdate, and the destroys that are due.</summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame(nextTouches.ToArray(), mouse, mouseButton, heldKeys, nextInputString, axes);
            nextTouches.Clear(); nextInputString = "";
            var list = Behaviours();
            foreach (var b in list) if (b.Runs && !b.started) { b.started = true; b.Send("Start"); }
            foreach (var b in list) if (b.Runs && b.started) b.Send("Update");
            foreach (var b in Behaviours())
                foreach (var c in b.coroutines.ToArray())
                    if (!b.destroyed && b.gameObject.activeInHierarchy && c.Ready) c.MoveNext();
            foreach (var b in Behaviours()) if (b.Runs && b.started) b.Send("LateUpdate");
            foreach (var (o, at) in pendingDestroy.ToArray())
                if (at <= Time.time) { pendingDestroy.Remove((o, at)); DestroyNow(o); }
        }

        /// <summary>Sends OnApplicationPause(paused) to the behaviours.</summary>
        public static void Pause(bool paused) { foreach (var b in Behaviours()) if (b.awoken && b.gameObject.activeInHierarchy) b.Send("OnApplicationPause", paused); }
        /// <summary>Sends OnApplicationFocus(focus) to the behaviours.</summary>
        public static void Focus(bool focus) { foreach (var b in Behaviours()) if (b.awoken && b.gameObject.activeInHierarchy) b.Send("OnApplicationFocus", focus); }
        /// <summary>Sends OnApplicationQuit to the behaviours and sets QuitRequested.</summary>
        public static void Quit() { QuitRequested = true; foreach (var b in Behaviours()) if (b.awoken) b.Send("OnApplicationQuit"); }

        /// <summary>Destroys every object and resets clock, input and quit flag (for a fresh scene).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pendingDestroy.Clear(); nextTouches.Clear(); heldKeys.Clear(); axes.Clear();
            mouseButton = false; QuitRequested = false;
            Time.Reset(); Input.BeginFrame(new Touch[0], Vector2.zero, false, heldKeys, "", axes);
            PlayerPrefs.loadedFrom = null;
            CameraPicture = null;
        }

        static MonoBehaviour[] Behaviours()
        {
            var r = new List<MonoBehaviour>();
            foreach (var go in objects.ToArray()) foreach (var c in go.components) if (c is MonoBehaviour mb && !mb.destroyed) r.Add(mb);
            return r.ToArray();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Remove(mb, active);
                foreach (var child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParentRaw(null);
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb) Remove(mb, mb.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Transform)) obj.destroyed = true;
        }
        static void Remove(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed) return;
            if (active && mb.awoken && mb.enabled) mb.Send("OnDisable");
            if (mb.awoken) mb.Send("OnDestroy");
            mb.StopAllCoroutines();
            mb.destroyed = true;
        }

        // Awake/OnEnable or OnDisable (and stopped coroutines) for the objects under go whose
        // activeInHierarchy just changed.
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) mb.Activate();
                else if (mb.awoken) { if (mb.enabled) mb.Send("OnDisable"); mb.StopAllCoroutines(); }
            }
            foreach (var child in go.transform.Children.ToArray())
                if (child.gameObject.activeSelf) HierarchyActiveChanged(child.gameObject, nowActive);
        }

        // Adding a RectTransform turns the object's Transform into one, keeping pose and hierarchy.
        internal static RectTransform MakeRect(GameObject go)
        {
            if (go.components[0] is RectTransform r) return r;
            r = new RectTransform { gameObject = go };
            r.CopyFrom(go.transform);
            go.components[0].destroyed = true;
            go.components[0] = r;
            return r;
        }

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 min = local.min, max = local.max;
            Bounds b = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
            return b;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        internal static void Advance(float dt) { frameCount++; deltaTime = dt * timeScale; time += deltaTime; realtimeSinceStartup += dt; }
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Backspace = 8, Tab = 9, Return = 13, Escape = 27, Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        static Touch[] frameTouches = new Touch[0];
        static HashSet<string> keys = new HashSet<string>(), prevKeys = new HashSet<string>();
        static bool button, prevButton;
        static Vector2 mouse;
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void BeginFrame(Touch[] touches, Vector2 mousePos, bool mouseDown, HashSet<string> held, string text, Dictionary<string, float> axisValues)
        {
            frameTouches = touches; mouse = mousePos; prevButton = button; button = mouseDown;
            prevKeys = keys; keys = new HashSet<string>(held); inputString = text; axes = new Dictionary<string, float>(axisValues);
        }
        static string Name(KeyCode k)
        {
            switch (k)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.KeypadEnter: return "enter";
                default: return k.ToString().ToLowerInvariant();
            }
        }

        public static Touch[] touches => (Touch[])frameTouches.Clone();
        public static int touchCount => frameTouches.Length;
        public static Touch GetTouch(int index) => frameTouches[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static DeviceOrientation deviceOrientation => DeviceOrientation.Unknown;
        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && Input.button;
        public static bool GetMouseButtonDown(int button) => button == 0 && Input.button && !prevButton;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Input.button && prevButton;
        public static bool GetKey(KeyCode key) => keys.Contains(Name(key));
        public static bool GetKeyDown(string name) => keys.Contains(name) && !prevKeys.Contains(name);
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(Name(key)) && prevKeys.Contains(Name(key));
        public static string inputString { get; private set; } = "";
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
    }
}
