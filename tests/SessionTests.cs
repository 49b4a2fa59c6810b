/*
 * Runs the app in-process against a local StandIns.Server and checks each session flow by what is
 * on screen and what the server logged. The helpers find active objects by path suffix, tap them
 * and step frames until a condition holds. Each test builds its own server and starts through
 * App.StartLoggedIn, which makes a fresh user-data folder. Substring counts in server.Log, such as
 * "sent project" or "monitor admin uid", show how many times the server was asked for something.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The session jobs from the program's start (eveSelector → eve_model) against the stand-in server:
// scene download and cache, navigation, protected menus, logout, broadcasts, info, reconnect, refusals.
public class SessionTests
{
    // The full path of the first active object of that name (or path end) that is on the screen.
    static string Shown(string name) => Engine.Objects.Where(o => o.activeInHierarchy && ("/" + PathOf(o.transform)).EndsWith("/" + name))
        .Select(o => "/" + PathOf(o.transform)).FirstOrDefault(p => Host.PointOf(p) != null);
    /// <summary>
    /// Builds "Root/Child/Leaf" from the parent chain. Shown puts a slash in front of both sides,
    /// so the name "bar" matches "/Rooms/bar" but not "/Rooms/foobar".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    /// <summary>
    /// An active object counts only when Host.PointOf can place it, so an object that is active but
    /// has no screen point is treated as not shown.
    /// </summary>
    static bool OnScreen(string name) => Shown(name) != null;

    /// <summary>
    /// Regex.Escape makes the text literal, and the result is the number of non-overlapping hits: a
    /// log holding two "sent project" lines gives 2.
    /// </summary>
    static int Count(string log, string what) => Regex.Matches(log, Regex.Escape(what)).Count;

    static void LongPress(string name)
    {
        // A zero offset keeps the touch still, so the gesture is read as a press and not a swipe.
        // The 10 frames after it let the app react before the caller looks.
        Host.Gesture(Host.PointOf(name).Value, Vector2.zero, 45, Engine.Step);   // > 0.5 s of frames: a long press
        App.Steps(10);
    }

    // Taps the named object where it is on the screen, waits for done(), then lets the slide finish: a tap during
    // one hits the safe button, whose click logs out.
    static bool TapAndWait(string name, Func<bool> done)
    {
        // The && chain stops at the first false: a missing object or a refused tap returns false
        // without waiting for done().
        bool tapped = Shown(name) != null && App.Tap(Shown(name)) && StandIns.StepUntil(done, 10);
        // These frames run even when the tap failed.
        App.Steps(30);
        return tapped;
    }

    [Fact]
    public void SceneIsDownloadedOnceThenCachedAndDownloadedAgainWhenTheServerReloadsAChangedOne()
    {
        // Works on a temp copy of the sample scene named by the "SampleScene" metadata, so the
        // test can rewrite it without changing the original.
        string scene = Path.GetTempFileName();
        File.Copy(typeof(SessionTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "SampleScene").Value, scene, true);
        try
        {
            using var server = new StandIns.Server("--scene", scene);
            App.StartLoggedIn(server);
            // The cache file is named after the project id with an .eden extension, inside the
            // app's user-data directory.
            string cached = Path.Combine(syvelin.Globals.DirectoryUserData, "STANDIN0001.eden");
            // Recomputed on each call as lowercase hex without dashes, which is the form stored in
            // the settings and written after "md5 " in the log.
            string Md5() => BitConverter.ToString(MD5.HashData(File.ReadAllBytes(cached))).Replace("-", "").ToLowerInvariant();
            string first = Md5();
            Assert.Equal(first, syvelin.Storage.Data.Setting.LoadLocalDbMd5("STANDIN0001").MD5);
            Assert.True(StandIns.StepUntil(() => Count(server.Log, "sent project") >= 1), server.Log);
            Assert.Contains("md5 " + first, server.Log);
            // Exactly one download after the first start.
            Assert.Equal(1, Count(server.Log, "sent project"));

            // Logout and login again: the same md5, the cached file is parsed.
            Assert.True(TapAndWait("_homeButton", () => OnScreen("logoutButton")));
            Assert.True(TapAndWait("logoutButton", () => OnScreen("Stand-in")));
            Assert.True(TapAndWait("Stand-in", () => OnScreen("Lamp")), server.Log);
            // Still one download, so the second login used the cached file.
            Assert.Equal(1, Count(server.Log, "sent project"));

            // The server's project changes and it tells the clients (Reload): asked again, downloaded again.
            File.WriteAllText(scene, File.ReadAllText(scene).Replace("{\"name\": \"Lights\"", "{\"name\": \"Lamps\""));
            server.Control("reload");
            // Waits for both the renamed entry and a second download, because either one alone
            // does not prove the cache was replaced.
            Assert.True(StandIns.StepUntil(() => App.Screen.Contains("\"Lamps\"") && Count(server.Log, "sent project") >= 2), server.Log);
            Assert.Equal(2, Count(server.Log, "sent project"));
            Assert.NotEqual(first, Md5());
            // The stored md5 now matches the new file, so the next login can use this cache.
            Assert.Equal(Md5(), syvelin.Storage.Data.Setting.LoadLocalDbMd5("STANDIN0001").MD5);
        }
        finally { File.Delete(scene); }
    }

    [Fact]
    public void ClassicStyleGoesFromTheMainListToTabsAndRowsAndBackHome()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server, "classic");
        Assert.True(OnScreen("Rooms") && OnScreen("Scenes"));

        Assert.True(TapAndWait("Rooms", () => OnScreen("Living room")));
        Assert.True(TapAndWait("Living room", () => OnScreen("Lamp") && OnScreen("Temperature")));
        // The path suffix picks the bar object under Rooms, not the Rooms entry itself.
        Assert.True(TapAndWait("Rooms/bar", () => !OnScreen("Lamp") && OnScreen("Living room")));   // back from the rows
        Assert.True(TapAndWait("Living room", () => OnScreen("Lamp")));
        Assert.True(TapAndWait("_homeButton", () => !OnScreen("Lamp") && !OnScreen("Living room") && OnScreen("logoutButton")));
    }

    [Fact]
    public void MapStyleGoesBetweenMapsThroughTheNavigator()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        Assert.True(OnScreen("_zoomableContainer/Lamp") && OnScreen("Climate"));
        Assert.True(TapAndWait("_zoomableContainer/Go to climate", () => OnScreen("_zoomableContainer/Temperature") && !OnScreen("Lamp")));   // menu 1, tab 2

        // The home button leads to the list of maps.
        Assert.True(TapAndWait("_homeButton", () => OnScreen("Technical") && !OnScreen("Lamp")));
        Assert.True(TapAndWait("Technical", () => OnScreen("Scenes") && OnScreen("_zoomableContainer/Active power")));
        Assert.True(TapAndWait("Scenes", () => OnScreen("_zoomableContainer/Good night") && !OnScreen("Active power")));
        Assert.True(TapAndWait("_homeButton", () => OnScreen("Home")));
        Assert.True(TapAndWait("Home", () => OnScreen("Climate") && OnScreen("_zoomableContainer/Lamp")));
        Assert.True(TapAndWait("Climate", () => OnScreen("_zoomableContainer/Temperature") && !OnScreen("Lamp")));
    }

    [Fact]
    public void AProtectedMenuOpensOnlyWithItsPassword()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server, "classic");
        // The wrong password comes first, then the right one. Each pass taps Scenes again, the box
        // closes either way, and "All scenes" shows only after the right one.
        foreach (string password in new[] { "1111", "4321" })
        {
            Assert.True(TapAndWait("Scenes", () => OnScreen("_passwordMessageBox")));
            App.Tap("_passwordMessageBox/_input");
            App.Type(password);
            App.Key("return");
            App.Steps(30);
            Assert.False(OnScreen("_passwordMessageBox"));
            Assert.Equal(password == "4321", OnScreen("All scenes"));
        }
    }

    // The scene opens on its default tab (Lights), given a password in a copy of the scene: an entry
    // cancelled with escape keeps the box open, the password entered opens the map.
    [Fact]
    public void AProtectedDefaultTabKeepsItsBoxOnACancelledEntry()
    {
        string scene = Path.GetTempFileName();
        // Adds a password to the default tab by replacing text, so the sample must contain that
        // exact "defaulttab" text.
        File.WriteAllText(scene, File.ReadAllText(typeof(SessionTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "SampleScene").Value).Replace("\"defaulttab\": \"true\"", "\"defaulttab\": \"true\", \"accesspassword\": \"1111\""));
        using var server = new StandIns.Server("--scene", scene);
        File.Delete(scene);
        // Steps until the password box appears instead of until the map is built, because the
        // protected tab stops at the box.
        App.StartLoggedIn(server, "admin", () => OnScreen("_passwordMessageBox"));
        // Types the same password both times, so only the key decides the outcome.
        foreach (string key in new[] { "escape", "return" })
        {
            App.Tap("_passwordMessageBox/_input");
            App.Type("1111");
            App.Key(key);
            App.Steps(30);
            Assert.Equal(key == "escape", OnScreen("_passwordMessageBox"));
            Assert.Equal(key == "return", OnScreen("Lamp"));
        }
    }

    [Fact]
    public void LogoutShowsTheAccountsAndGoingToBackgroundLogsOutAndBackIn()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server, "classic", "eveSelector", "autoLogout=1");
        Assert.True(TapAndWait("logoutButton", () => OnScreen("Stand-in") && !OnScreen("mainList")));
        // After logout the server logs the closed monitor.
        Assert.True(StandIns.StepUntil(() => Regex.IsMatch(server.Log, @"monitor \d+ closed")), server.Log);
        Assert.True(TapAndWait("Stand-in", () => OnScreen("Rooms")), server.Log);

        // Pausing the engine acts as moving to the background: the account list returns and the
        // rows go.
        Engine.Pause(true);
        Assert.True(StandIns.StepUntil(() => OnScreen("Stand-in") && !OnScreen("Rooms")));
        Engine.Pause(false);
        Assert.True(StandIns.StepUntil(() => OnScreen("Rooms") && !OnScreen("Stand-in")), server.Log);
        // Expects at least three logins: at start, after the tap, and after resuming.
        Assert.True(Count(server.Log, "monitor admin uid") + Count(server.Log, "monitor classic uid") >= 3);
    }

    [Fact]
    public void OnlyAnAlertBroadcastIsShownInTheNotLicensedBox()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        server.Control("broadcast 1 Just so you know");
        // Gives the first broadcast time to appear, so its absence means something.
        App.Steps(60);
        Assert.DoesNotContain("Just so you know", App.Screen);
        server.Control("broadcast 3 Licence expired");
        Assert.True(StandIns.StepUntil(() => App.Screen.Contains("\"Licence expired\"")), server.Log);
    }

    [Fact]
    public void InfoShowsTheServerAsItAnswersAndTheLogicAlive()
    {
        using var server = new StandIns.Server("--name", "Hall server", "--license", "LIC-42", "--timestamp", "2025-01-02 03:04:05");
        var root = App.StartLoggedIn(server);
        // The long press on the home button opens the edit-mode options.
        LongPress("_homeButton");
        Assert.True(TapAndWait("_editMode/_buttonMatrix/4", () => App.Screen.Contains("\"Info\"")));   // the last option: Info
        // Each value is quoted, so it must match a whole text item. The port comes from the
        // running server.
        foreach (string shown in new[] { "Hall server", "3.2.0.1", "LIC-42", "2025-01-02 03:04:05", "127.0.0.1:" + server.Port })
            Assert.Contains("\"" + shown + "\"", App.Screen);
        var ping = root.GetComponent<msLogicPing>();
        Assert.True(StandIns.StepUntil(() => ping.IsLogicActive), server.Log);
        Assert.Equal("3.2.0.1", ping.LogicVersion);
    }

    [Fact]
    public void AServerThatStopsAnsweringIsReportedAndReconnectedWhenBack()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        server.Control("stop");
        // Waits with a limit of 25 instead of the default.
        Assert.True(StandIns.StepUntil(() => App.Screen.Contains("Connection error : lost connection"), 25), server.Log);
        server.Control("start");
        Assert.True(StandIns.StepUntil(() => msUtility.eveController.isReady && !App.Screen.Contains("lost connection"), 25), server.Log);
        // A second monitor login line shows that the session really logged in again.
        Assert.True(StandIns.StepUntil(() => Count(server.Log, "monitor admin uid") >= 2), server.Log);
    }

    [Fact]
    public void AWrongPasswordAndTooManyClientsAreReported()
    {
        // The server's password differs from the "password" saved in the account, so the login is
        // refused.
        using (var server = new StandIns.Server("--password", "other"))
        {
            App.StartLoggedIn(server, "admin", () => App.Screen.Contains("Authentication failed : please check credentials"));
            Assert.Contains("Authentication failed : please check credentials", App.Screen);
            Assert.False(OnScreen("_mapNavigator"));
        }
        using (var server = new StandIns.Server("--max-clients", "1"))
        {
            // A second client with syncDb off takes the single allowed slot before the app
            // connects.
            var other = new syvelin.Eden.EveClient { syncDb = false };
            other.Start("127.0.0.1", server.Port, "classic", "password", "other");
            Assert.True(StandIns.StepUntil(() => other.isReady), server.Log);
            App.StartLoggedIn(server, "admin", () => App.Screen.Contains("Max clients reached"));
            Assert.Contains("Max clients reached", App.Screen);
            other.Stop();
        }
    }
}
