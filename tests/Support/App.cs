// Test support: the program started in-process as stubs/Host starts it (its root component on a new
// GameObject), with taps, typed text and keys fed through the host's own helpers.
using System.Linq;
using System.Reflection;
using UnityEngine;

static class App
{
    /// <summary>A fresh engine and user-data folder, the preferences (KEY=VALUE as the host takes them), then the root.</summary>
    public static GameObject Start(string root = "eveSelector", params string[] prefs)
    {
        StandIns.FreshUserData();
        foreach (string p in prefs) Host.SetPref(p);
        var type = typeof(eveSelector).Assembly.GetTypes().First(t => t.Name == root);
        var scene = new GameObject(type.Name);
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(scene, null);
        Steps(2);
        return scene;
    }

    /// <summary>The program started again on the same user data (setting.eden, PlayerPrefs), as after a quit.</summary>
    public static GameObject Restart(string root = "eveSelector")
    {
        StandIns.FreshProcess();
        syvelin.Globals.DirectoryUserData = Engine.UserDataFolder;
        var type = typeof(eveSelector).Assembly.GetTypes().First(t => t.Name == root);
        var scene = new GameObject(type.Name);
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(scene, null);
        Steps(2);
        return scene;
    }

    /// <summary>
    /// The saved favourite account for the stand-in server, kept in setting.eden through the app's own
    /// storage, then the start: a single favourite with no PIN connects at start. Steps until the scene (or the
    /// frame monitor) is built.
    /// </summary>
    public static GameObject StartLoggedIn(StandIns.Server server, string user = "admin", string root = "eveSelector", params string[] prefs)
        => StartLoggedIn(server, user, () => GameObject.Find("_mapNavigator") != null || GameObject.Find("mainList") != null || GameObject.Find("_monitorPopUp") != null, root, prefs);

    /// <summary>As above, stepping until done() (e.g. a refused login reported instead of the scene).</summary>
    public static GameObject StartLoggedIn(StandIns.Server server, string user, System.Func<bool> done, string root = "eveSelector", params string[] prefs)
    {
        string dir = StandIns.FreshUserData();
        syvelin.Storage.Data.Setting.pathDb = System.IO.Path.Combine(dir, "setting.eden");
        syvelin.Storage.Data.Setting.Create();
        new syvelin.syvelinAccounts().AddStorage(new syvelin.syvelinAccount { name = "Stand-in", host = "127.0.0.1:" + server.Port,
            user = user, password = "password", isFavorite = true, color = "FFFFFFFF", colorName = "FFFFFFFF" });
        foreach (string p in prefs) Host.SetPref(p);
        var type = typeof(eveSelector).Assembly.GetTypes().First(t => t.Name == root);
        var scene = new GameObject(type.Name);
        typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(scene, null);
        StandIns.StepUntil(done);
        Steps(30);
        return scene;
    }

    public static void Steps(int frames) { for (int i = 0; i < frames; i++) Engine.Step(); }

    /// <summary>Taps the named active object (or "X,Y"): a touch that begins on one frame and ends on the next.</summary>
    public static bool Tap(string target) => Tap(Host.PointOf(target));

    /// <summary>Taps an object found otherwise (e.g. one of several of the same name).</summary>
    public static bool Tap(GameObject target) => Tap(Host.PointOf(target));

    static bool Tap(Vector2? p)
    {
        if (p == null) return false;
        Host.Press(p.Value, TouchPhase.Began, true);
        Engine.Step();
        Host.Press(p.Value, TouchPhase.Ended, false);
        Engine.Step();
        Engine.SetMouse(p.Value, false);
        Engine.Step();
        return true;
    }

    /// <summary>Drags a touch from the named object's centre (or "X,Y") by dx, dy pixels over a few frames, then lifts it.</summary>
    public static bool Swipe(string target, float dx, float dy, int frames = 8)
    {
        Vector2? p = Host.PointOf(target);
        if (p == null) return false;
        Host.Gesture(p.Value, new Vector2(dx, dy), frames, Engine.Step);
        Engine.Step();
        return true;
    }

    /// <summary>Holds a touch on the named object for the given seconds of frames, then lifts it.</summary>
    public static bool LongPress(string target, float seconds = 1)
    {
        Vector2? p = Host.PointOf(target);
        if (p == null) return false;
        Host.Gesture(p.Value, Vector2.zero, (int)(seconds / Engine.FrameTime) + 1, Engine.Step);
        Engine.Step();
        return true;
    }

    public static void Type(string text) { Engine.SetInputString(text); Engine.Step(); }

    public static void Key(string key) { Engine.SetKey(key, true); Engine.Step(); Engine.SetKey(key, false); Engine.Step(); }

    /// <summary>What the host prints as the screen: the active objects and their texts.</summary>
    public static string Screen => Host.ScreenText();
}
