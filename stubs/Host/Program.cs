// Host: plays the engine's part for the program (not Unity). It creates the scene's root object with
// its root component (eveSelector unless --root names another), runs the stand-in's frame loop for N
// frames or until Application.Quit, feeds taps, holds, drags, typed text, keys and pauses, and at the end prints the
// active objects and their texts. Tests use its input (holds and drags too) and print helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Host
{
    const string Usage = "usage: Host [--root TYPE] [--frames N] [--size WxH] [--dpi D] [--userdata DIR] [--resources DIR]\n" +
                         "            [--pref KEY=VALUE]... [--tap FRAME:OBJECTNAME | --tap FRAME:X,Y]... [--type FRAME:TEXT]... [--key FRAME:KEY]... [--fast]\n" +
                         "            [--hold FRAME:TARGET[:FRAMES]]... [--drag FRAME:TARGET:DX,DY[:FRAMES]]... [--pause FRAME:FRAMES]...\n" +
                         "            [--search ADDRESS:PORT[:LOCALPORT]] (where the auto-search asks, instead of 255.255.255.255:17001)\n" +
                         "            [--camera PICTURE.png] (what the camera sees)";

    // Frames of a hold unless given: 0.75 s at 60 a second, past the app's long press (downThresholdTime, 0.5 s).
    const int HoldFrames = 45;
    const int DragFrames = 10;

    static int Main(string[] args)
    {
        string root = "eveSelector";
        int c;
        int frames = 600;
        bool fast = false;
        var taps = new List<(int frame, string target)>();
        var typed = new List<(int frame, string text)>();
        var keys = new List<(int frame, string key)>();
        var prefs = new List<string>();
        var gestures = new List<(int frame, string target, Vector2 delta, int frames)>();
        var pauses = new List<(int frame, int frames)>();
        string[] g;
        syvelin.Eden.EveSearch.address = "127.0.0.1"; // the auto-search asks this machine unless --search says otherwise
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i], v = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--root": root = v; i++; break;
                    case "--frames": frames = int.Parse(v); i++; break;
                    case "--size": var wh = v.Split('x'); Engine.SetScreen(int.Parse(wh[0]), int.Parse(wh[1]), Screen.dpi); i++; break;
                    case "--dpi": Engine.SetScreen(Screen.width, Screen.height, float.Parse(v, CultureInfo.InvariantCulture)); i++; break;
                    case "--userdata": Engine.UserDataFolder = v; syvelin.Globals.DirectoryUserData = v; i++; break;
                    case "--resources": Engine.ResourcesFolder = v; i++; break;
                    case "--pref": prefs.Add(v); i++; break;
                    case "--tap": c = v.IndexOf(':'); taps.Add((int.Parse(v.Substring(0, c)), v.Substring(c + 1))); i++; break;
                    case "--type": c = v.IndexOf(':'); typed.Add((int.Parse(v.Substring(0, c)), v.Substring(c + 1))); i++; break;
                    case "--key": c = v.IndexOf(':'); keys.Add((int.Parse(v.Substring(0, c)), v.Substring(c + 1))); i++; break;
                    case "--hold": g = v.Split(':'); gestures.Add((int.Parse(g[0]), g[1], Vector2.zero, g.Length > 2 ? int.Parse(g[2]) : HoldFrames)); i++; break;
                    case "--drag":
                        g = v.Split(':'); var d = g[2].Split(','); i++;
                        gestures.Add((int.Parse(g[0]), g[1], new Vector2(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture)),
                            g.Length > 3 ? int.Parse(g[3]) : DragFrames));
                        break;
                    case "--pause": g = v.Split(':'); pauses.Add((int.Parse(g[0]), int.Parse(g[1]))); i++; break;
                    case "--fast": fast = true; break;
                    case "--camera": Engine.CameraPicture = new Texture2D(1, 1); Engine.CameraPicture.LoadImage(System.IO.File.ReadAllBytes(v)); i++; break;
                    case "--search":
                        var sp = v.Split(':'); i++;
                        syvelin.Eden.EveSearch.address = sp[0]; syvelin.Eden.EveSearch.port = int.Parse(sp[1]);
                        if (sp.Length > 2) syvelin.Eden.EveSearch.localPort = int.Parse(sp[2]);
                        break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            prefs.ForEach(SetPref);
            System.IO.Directory.CreateDirectory(Engine.UserDataFolder); // setting.eden and the projects beside the preferences
            syvelin.Globals.DirectoryUserData = Engine.UserDataFolder;
        }
        catch (Exception) { Console.Error.WriteLine(Usage); return 2; }

        Type type = Assembly.Load("Assembly-CSharp").GetTypes().FirstOrDefault(t => t.Name == root || t.FullName == root)
                    ?? Type.GetType(root); // or an assembly-qualified name ("Type, Assembly")
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) { Console.Error.WriteLine("no MonoBehaviour named " + root); return 2; }

        var scene = new GameObject(type.Name);
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(scene, null);

        var released = new Dictionary<int, Vector2>();
        var began = new Dictionary<int, Vector2>(); // gesture → where its touch began
        for (int f = 1; f <= frames && !Engine.QuitRequested; f++)
        {
            var start = DateTime.UtcNow;
            foreach (var (frame, n) in pauses)
            {
                if (f == frame) { Console.WriteLine("[host] frame " + f + ": to the background for " + n + " frames"); Engine.Pause(true); }
                if (f == frame + n) { Console.WriteLine("[host] frame " + f + ": back from the background"); Engine.Pause(false); }
            }
            for (int k = 0; k < gestures.Count; k++)
            {
                var (frame, target, delta, n) = gestures[k];
                if (f == frame)
                {
                    Vector2? p = PointOf(target);
                    string what = delta == Vector2.zero ? "hold " + target : "drag " + target + " by " + delta;
                    if (p == null) Console.WriteLine("[host] frame " + f + ": nothing to " + what);
                    else { Console.WriteLine("[host] frame " + f + ": " + what + " at " + p.Value + " for " + n + " frames"); began[k] = p.Value; }
                }
                if (began.TryGetValue(k, out var from) && f - frame <= n + 1) Press(from, delta, n, f - frame);
            }
            if (released.TryGetValue(f, out var up)) Press(up, TouchPhase.Ended, false);
            foreach (var (_, key) in keys.Where(k => k.frame == f - 1)) Engine.SetKey(key, false);
            foreach (var (_, key) in keys.Where(k => k.frame == f)) Engine.SetKey(key, true);
            foreach (var (_, text) in typed.Where(k => k.frame == f)) Engine.SetInputString(text);
            foreach (var (frame, target) in taps.Where(t => t.frame == f))
            {
                Vector2? p = PointOf(target);
                if (p == null) { Console.WriteLine("[host] frame " + f + ": nothing to tap at " + target); continue; }
                Console.WriteLine("[host] frame " + f + ": tap " + target + " at " + p.Value);
                Press(p.Value, TouchPhase.Began, true);
                released[f + 1] = p.Value;
            }
            Engine.Step();
            if (!fast) Thread.Sleep(Math.Max(0, (int)(Engine.FrameTime * 1000 - (DateTime.UtcNow - start).TotalMilliseconds)));
        }
        Engine.Quit();

        Console.WriteLine("[host] screen after frame " + Time.frameCount + ":");
        Console.Write(ScreenText());
        Console.Out.Flush();
        Environment.Exit(0);
        return 0;
    }

    // KEY=VALUE: a whole number is stored as an int; "i:", "f:" or "s:" before the value forces the type.
    public static void SetPref(string kv)
    {
        int e = kv.IndexOf('=');
        string key = kv.Substring(0, e), value = kv.Substring(e + 1);
        if (value.StartsWith("s:")) PlayerPrefs.SetString(key, value.Substring(2));
        else if (value.StartsWith("f:")) PlayerPrefs.SetFloat(key, float.Parse(value.Substring(2), CultureInfo.InvariantCulture));
        else if (value.StartsWith("i:")) PlayerPrefs.SetInt(key, int.Parse(value.Substring(2)));
        else if (int.TryParse(value, out int n)) PlayerPrefs.SetInt(key, n);
        else PlayerPrefs.SetString(key, value);
    }

    public static void Press(Vector2 p, TouchPhase phase, bool down)
    {
        Engine.SetTouches(new Touch { fingerId = 0, position = p, phase = phase, tapCount = 1, deltaTime = Engine.FrameTime });
        Engine.SetMouse(p, down);
    }

    // Frame k of a touch that begins at from (k = 0), is held or moved by delta * k / frames (1..frames) and is
    // lifted at from + delta (frames + 1): the host's --hold and --drag, and the tests' holds and drags.
    public static void Press(Vector2 from, Vector2 delta, int frames, int k)
    {
        Vector2 p = from + delta * Math.Min(k, frames) / frames;
        Press(p, k == 0 ? TouchPhase.Began : k > frames ? TouchPhase.Ended : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved, k <= frames);
    }

    // The whole gesture, step() after each of its frames.
    public static void Gesture(Vector2 from, Vector2 delta, int frames, Action step)
    {
        for (int k = 0; k <= frames + 1; k++) { Press(from, delta, frames, k); step(); }
    }

    // "X,Y" in pixels, or the screen point of an active object's centre as seen by the topmost on-screen camera
    // (not one drawing into a texture) whose culling mask holds its layer.
    public static Vector2? PointOf(string target)
    {
        var xy = target.Split(',');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return new Vector2(x, y);
        return PointOf(GameObject.Find(target));
    }

    public static Vector2? PointOf(GameObject go)
    {
        if (go == null) return null;
        var col = go.GetComponent<Collider>();
        Vector3 centre = col != null ? col.bounds.center : go.transform.position;
        var cams = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>())
            .Where(c => c != null && c.enabled && c.targetTexture == null && (c.cullingMask & (1 << go.layer)) != 0).OrderByDescending(c => c.depth);
        foreach (var cam in cams)
        {
            Vector3 s = cam.WorldToScreenPoint(centre);
            if (s.z > 0 && cam.pixelRect.Contains(s)) return new Vector2(s.x, s.y);
        }
        return null;
    }

    // What a screen would show: the active objects as an indented tree, with their TextMesh texts.
    public static string ScreenText()
    {
        var sb = new System.Text.StringBuilder();
        foreach (var go in Engine.Roots) Print(go.transform, 1, sb);
        return sb.ToString();
    }

    static void Print(Transform t, int depth, System.Text.StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var text = t.GetComponent<TextMesh>();
        string shown = text != null && !string.IsNullOrEmpty(text.text) ? ": \"" + text.text.Replace("\n", "\\n") + "\"" : "";
        sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name).AppendLine(shown);
        foreach (var c in Engine.ChildrenOf(t)) Print(c, depth + 1, sb);
    }
}
