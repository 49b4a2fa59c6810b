using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using syvelin;
using syvelin.Storage;
using UnityEngine;
using Xunit;

// The jobs before login, from the program's start through taps and typing: accounts, connect, PIN,
// settings, auto-search, QR-code account and the debug console.
public class BeforeLoginTests
{
    // A text row of the account editor: tap its field, erase, type, then Return (the keyboard's Done).
    static void Field(string row, string text, int erase = 0)
    {
        Assert.True(App.Tap(row + "/_icon/oText"), row);
        // The backspace key is held down while erase "\b" characters are typed, so erase is the
        // number of characters removed; AddAccount passes "New account".Length, 11, to clear the
        // editor's default title first.
        Engine.SetKey("backspace", true);
        for (int i = 0; i < erase; i++) App.Type("\b");
        Engine.SetKey("backspace", false);
        App.Type(text);
        App.Key("return");
    }

    /// <summary>
    /// The tests read the stored accounts right after this, so leaving the editor by its back arrow
    /// is where an account gets saved.
    /// </summary>
    static void Back() { Assert.True(App.Tap("popUp/bar/backArrow")); App.Steps(10); }

    // The "new account" button of the login screen ("login") or the dashboard ("_servers").
    static void AddAccount(string screen, string title, string host, string user, string password)
    {
        Assert.True(App.Tap(screen + "/_bar/_editButton"));
        App.Steps(5);
        Field("Title", title, "New account".Length);
        // An empty value leaves its row untouched; the tests use this to make accounts the app
        // refuses to store, such as "Office" and "Shed".
        if (host != "") Field("IpAddress", host);
        if (user != "") Field("Username", user);
        if (password != "") Field("Password", password);
    }

    // A row swiped left shows its edit button.
    static void EditAccount(string name)
    {
        // A 300-unit swipe to the left slides the row open, and 60 frames let the slide finish
        // before its edit button is tapped.
        Assert.True(App.Swipe(name + "/_slideItem", -300, 0));
        App.Steps(60);
        Assert.True(App.Tap(name + "/_editButton"));
        App.Steps(5);
    }

    static void RemoveAccount(string name)
    {
        EditAccount(name);
        Assert.True(App.Swipe("ColorText", 0, 400));  // the list scrolled to its last row
        App.Steps(60);
        Assert.True(App.Tap("DeleteLogin/_icon"));
        App.Steps(10);
    }

    /// <summary>
    /// Keyed by title; ToDictionary throws on a repeated NAME, so every read also checks that
    /// stored titles are unique.
    /// </summary>
    static Dictionary<string, Data.Setting.Login> Stored() => Data.Setting.LoadAllLogins().ToDictionary(l => l.NAME);

    static List<(string name, string host, string user)> RawRows()
    {
        var rows = new List<(string, string, string)>();
        using var db = new SqliteConnection("Data Source=" + Data.Setting.pathDb);
        db.Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = "SELECT NAME, HOST, USER FROM LOGIN";
        using var r = cmd.ExecuteReader();
        while (r.Read()) rows.Add((r.GetString(0), r.GetString(1), r.GetString(2)));
        return rows;
    }

    [Fact]
    public void AccountsOnTheLoginScreenAreAddedEditedMadeFavouriteAndRemoved()
    {
        App.Start();
        AddAccount("login", "Home", "127.0.0.1:18001", "admin", "password");
        Assert.True(App.Tap("ColorText/_icon"));  // title colour: the picker's handle dragged
        App.Steps(5);
        Assert.True(App.Swipe("_colorPicker/_colorHandler", 100, 0));
        Back();
        Back();
        AddAccount("login", "Home", "127.0.0.1:18002", "classic", "password");  // same title
        Back();
        AddAccount("login", "Office", "", "admin", "password");                 // no address
        Back();

        var rows = Stored();
        Assert.Equal(("127.0.0.1:18001", "admin", "password", 0), (rows["Home"].HOST, rows["Home"].USER, rows["Home"].PASSWORD, rows["Home"].FAVORITE));
        // A second "Home" is stored under the next free title, "Home (1)".
        Assert.Equal("127.0.0.1:18002", rows["Home (1)"].HOST);
        // Not stored because its address is empty; the debug console test sees the matching "Host
        // or password or username are empty" line.
        Assert.False(rows.ContainsKey("Office"));
        // Dragging the picker's handle stored a colour other than "FFFFFFFF".
        Assert.NotEqual("FFFFFFFF", Data.Setting.LoadAllLoginsResources().Single(r => r.NAME == "Home").COLORNAME);
        Assert.Contains((Utility.CryptMD5String("Home"), Utility.CryptMD5String("127.0.0.1:18001"), Utility.CryptMD5String("admin")), RawRows());

        Assert.True(App.Tap("Home (1)/_slideItem/_star"));
        App.Steps(5);
        Assert.Equal(1, Stored()["Home (1)"].FAVORITE);
        EditAccount("Home (1)");
        // Erasing 10 characters clears "classic" (7) with three backspaces to spare.
        Field("Username", "admin", 10);
        Back();
        Assert.Equal(("admin", 1), (Stored()["Home (1)"].USER, Stored()["Home (1)"].FAVORITE));
        RemoveAccount("Home (1)");
        Assert.False(Stored().ContainsKey("Home (1)"));

        // Thirty frames let the login list rebuild from storage, so the screen shows what survived
        // removal.
        App.Restart();
        App.Steps(30);
        Assert.Contains("_textItem: \"Home\"", App.Screen);
        Assert.DoesNotContain("Home (1)", App.Screen);
    }

    [Fact]
    public void AccountsOnTheDashboardAreAddedEditedAndRemoved()
    {
        App.Start("eveSelector", "AppVisualStyle=dashboard");
        AddAccount("_servers", "Lab", "127.0.0.1:18003", "admin", "password");
        Back();
        AddAccount("_servers", "Lab", "127.0.0.1:18004", "admin", "password");
        Back();
        AddAccount("_servers", "Shed", "127.0.0.1:18005", "", "password");   // no user
        Back();
        // "Shed" is missing because its user was left empty; the two "Lab" accounts become "Lab"
        // and "Lab (1)".
        Assert.Equal(new[] { "Lab", "Lab (1)" }, Stored().Keys.Where(k => k.StartsWith("Lab") || k == "Shed").OrderBy(k => k));

        EditAccount("Lab");
        // Ten backspaces clear the 8 characters of "password".
        Field("Password", "secret", 10);
        Back();
        Assert.Equal("secret", Stored()["Lab"].PASSWORD);
        RemoveAccount("Lab (1)");
        Assert.False(Stored().ContainsKey("Lab (1)"));

        App.Restart();
        App.Steps(30);
        Assert.Contains("_servers", App.Screen);
        Assert.Contains("_textItem: \"Lab\"", App.Screen);
        Assert.DoesNotContain("Lab (1)", App.Screen);
    }

    /// <summary>
    /// Connecting counts as done once an object named _mapNavigator exists; StepUntil steps frames
    /// until the check holds and reports whether it did.
    /// </summary>
    static bool SceneBuilt() => StandIns.StepUntil(() => GameObject.Find("_mapNavigator") != null);

    [Fact]
    public void AnAccountOfTheListConnectsToTheHostAndPortOfItsAddress()
    {
        using var server = new StandIns.Server();
        App.Start();
        AddAccount("login", "Stand-in", "127.0.0.1:" + server.Port, "admin", "password");
        Back();
        Assert.True(App.Tap("Stand-in/_slideItem"));
        Assert.True(SceneBuilt(), server.Log);
        Assert.Contains("_textItem: \"Lights\"", App.Screen);
    }

    [Fact]
    public void TheDashboardConnectsAnAccountAndItsSingleFavouriteAtTheNextStart()
    {
        using var server = new StandIns.Server();
        App.Start("eveSelector", "AppVisualStyle=dashboard");
        AddAccount("_servers", "Stand-in", "127.0.0.1:" + server.Port, "admin", "password");
        Back();
        Assert.True(App.Tap("Stand-in/_slideItem"));
        Assert.True(SceneBuilt(), server.Log);

        // Starring makes it the only favourite, so the restart below connects without any tap.
        Assert.True(App.Tap("Stand-in/_slideItem/_star"));
        App.Restart();
        Assert.True(SceneBuilt(), server.Log);
    }

    // The PIN pad's keys: digits 1-9 are buttons 0-8, then delete (9), 0 (10) and confirm (11).
    static void EnterPin(string pad, string digits)
    {
        // Digits map to buttons as d - '1', except '0': "1234" taps buttons 0, 1, 2 and 3, then
        // confirm (11).
        foreach (char d in digits) Assert.True(App.Tap(pad + "/_numPad/" + (d == '0' ? 10 : d - '1')));
        Assert.True(App.Tap(pad + "/_numPad/11"));
        App.Steps(5);
    }

    [Fact]
    public void APinSetInTheSettingsLocksTheNextStartAndTheIdleTimeUntilItIsEntered()
    {
        using var server = new StandIns.Server();
        App.Start();
        AddAccount("login", "Stand-in", "127.0.0.1:" + server.Port, "admin", "password");
        Back();
        Assert.True(App.Tap("Stand-in/_slideItem/_star"));

        Assert.True(App.Tap("login/_bar/_settingButton"));
        App.Steps(5);
        // Scrolls the settings list up so the rows below UseFX are on screen.
        Assert.True(App.Swipe("UseFX", 0, 400));
        App.Steps(60);
        Assert.True(App.Tap("IdleTime/_flag"));
        Assert.True(App.Tap("IdleTime/_icon"));
        App.Steps(5);
        Assert.True(App.Tap("_numPad/_numPad/6"));   // 1 minute
        Assert.True(App.Tap("_numPad/_saveButton"));
        Assert.True(App.Swipe("IdleTime", 0, -400));
        App.Steps(60);
        Assert.True(App.Tap("Pin/_flag"));
        Assert.True(App.Tap("Pin/_icon"));
        App.Steps(5);
        EnterPin("_pin", "1234");
        Back();
        // All three prefs read 1: the PIN is active, idle locking is on, and its value is the one
        // picked on the pad.
        Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("pinActive", 0), PlayerPrefs.GetInt("idleTime", 0), PlayerPrefs.GetInt("idleTimeValue", 0)));

        App.Restart();
        App.Steps(10);
        Assert.NotNull(GameObject.Find("_pin"));
        // A wrong PIN keeps the pad up and nothing connects; the scene stays unbuilt after 60
        // frames.
        EnterPin("_pin", "1111");
        App.Steps(60);
        Assert.NotNull(GameObject.Find("_pin"));
        Assert.Null(GameObject.Find("_mapNavigator"));
        Assert.True(App.Tap("_pin/_numPad/9"));        // delete
        EnterPin("_pin", "1234");
        Assert.Null(GameObject.Find("_pin"));
        Assert.True(SceneBuilt(), server.Log);

        // One second past the minute set above, with no input in between.
        Engine.Step(61);                                // a minute without input
        App.Steps(2);
        Assert.NotNull(GameObject.Find("_pin"));
    }

    // An item of a settings drop-down: the list opens on its own camera, its items share one name.
    static void Pick(string row, int item)
    {
        Assert.True(App.Tap(row + "/syvelin.Unity.DropDown"));
        App.Steps(5);
        // The open list's items all share one name, so item counts the active ones in the order of
        // Engine.Objects.
        Assert.True(App.Tap(Engine.Objects.Where(g => g.name == "syvelin.Unity.DropDownItem" && g.activeInHierarchy).ElementAt(item)));
        App.Steps(5);
    }

    [Fact]
    public void SettingsRowsAreSavedAndHonouredAtTheNextStart()
    {
        using var server = new StandIns.Server();
        App.Start();
        AddAccount("login", "Stand-in", "127.0.0.1:" + server.Port, "admin", "password");
        Back();
        Assert.True(App.Tap("Stand-in/_slideItem/_star"));

        Assert.True(App.Tap("login/_bar/_settingButton"));
        App.Steps(5);
        Assert.True(App.Tap("ScreenOrientation/_flag"));
        Assert.True(App.Tap("ScreenOrientation/_icon"));
        App.Steps(5);
        Assert.True(App.Tap("_landscapeLeftButton"));
        Back();
        foreach (string row in new[] { "AlwaysOnScreen", "AutoLogoutOnUpToBackground", "UseFX" }) Assert.True(App.Tap(row + "/_flag"));
        Pick("PowerConsumption", 2);   // low
        Pick("ScaleSize", 2);          // small
        Pick("IsArabic", 1);           // right to left
        Back();
        // Each default of -1 or "" differs from every expected value, so a row that saved nothing
        // fails the check.
        Assert.Equal((1, "LandscapeLeft", 1, 1, 0, 2, 2, 1), (PlayerPrefs.GetInt("screenOverride", -1), PlayerPrefs.GetString("defaultOrientation", ""),
            PlayerPrefs.GetInt("alwaysOnScreen", -1), PlayerPrefs.GetInt("autoLogout", -1), PlayerPrefs.GetInt("useFX", -1),
            PlayerPrefs.GetInt("powerconsumption", -1), PlayerPrefs.GetInt("displayscale", -1), PlayerPrefs.GetInt("isarabic", -1)));

        App.Restart();
        // Each value is what the rows picked above lead to at the next start: orientation, no
        // sleep, frame rate, scale, effects and text direction.
        Assert.Equal((ScreenOrientation.LandscapeLeft, SleepTimeout.NeverSleep, 15, 0.7f, false, true),
            (Screen.orientation, Screen.sleepTimeout, Application.targetFrameRate, msUtility.scaleFactor, msUtility.useFX, syvelinGui3dMeshText.isArabic));
        Assert.True(SceneBuilt(), server.Log);
        Engine.Pause(true);            // to the background: logged out
        App.Steps(10);
        Assert.Null(GameObject.Find("_mapNavigator"));
        Engine.Pause(false);           // back: the single favourite connects again
        Assert.True(SceneBuilt(), server.Log);
    }

    [Fact]
    public void TheDashboardsVisualStyleRowQuitsAndTheNextStartIsTheNormalStyle()
    {
        App.Start("eveSelector", "AppVisualStyle=dashboard");
        Assert.True(App.Tap("_servers/_bar/_settingButton"));
        App.Steps(5);
        // A longer swipe than the other settings tests, down to the MultiEVE row.
        Assert.True(App.Swipe("UseFX", 0, 600));
        App.Steps(60);
        Assert.True(App.Tap("MultiEVE/_icon"));
        App.Steps(5);
        Assert.True(App.Tap("syvelin.Unity.MessageBox/0"));   // "Yes"
        // Confirming asks the engine to quit and saves the style as "Normal" for the next start.
        Assert.True(Engine.QuitRequested);
        Assert.Equal("Normal", PlayerPrefs.GetString("AppVisualStyle", ""));

        App.Restart();
        Assert.NotNull(GameObject.Find("login"));
        Assert.Null(GameObject.Find("_servers"));
    }

    [Fact]
    public void TheDebugConsoleForwardsTheLogToTheAddressTypedOnALongPressOfTheLogo()
    {
        // Binding to port 0 lets the system pick a free loopback port; the 5-second timeout makes
        // Receive throw rather than wait forever.
        using var console = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
        console.Client.ReceiveTimeout = 5000;
        int port = ((System.Net.IPEndPoint)console.Client.LocalEndPoint).Port;
        App.Start();
        Assert.True(App.LongPress("_logoButton"));
        Assert.True(App.Tap("_debugIpValue"));
        App.Type("127.0.0.1:" + port);
        App.Key("return");
        Assert.Equal(("127.0.0.1", port), (PlayerPrefs.GetString("debugIP", ""), PlayerPrefs.GetInt("debugPort", 0)));

        var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
        Assert.Equal("Connected to ip --> 127.0.0.1 and port --> " + port + "\n", System.Text.Encoding.UTF8.GetString(console.Receive(ref from)));
        Assert.True(App.Tap("login/_bar/_editButton"));           // an empty new account: the next lines follow
        Back();
        var lines = new List<string>();
        while (!lines.Contains("Host or password or username are empty\n")) lines.Add(System.Text.Encoding.UTF8.GetString(console.Receive(ref from)));
    }

    /// <summary>
    /// The probe socket closes on return, so the caller can bind the same port.
    /// </summary>
    static int FreeUdpPort()
    {
        using var probe = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
        return ((System.Net.IPEndPoint)probe.Client.LocalEndPoint).Port;
    }

    [Fact]
    public void AutoSearchFindsTheServerAndFillsTheNewAccount()
    {
        int discovery = FreeUdpPort();
        using var server = new StandIns.Server("--discovery-port", discovery.ToString());
        App.Start();
        syvelin.Eden.EveSearch.address = "127.0.0.1";   // instead of the broadcast address
        syvelin.Eden.EveSearch.port = discovery;
        syvelin.Eden.EveSearch.localPort = FreeUdpPort();
        Assert.True(App.Tap("login/_bar/_editButton"));
        // The editor starts the search when it opens; the test waits until the screen reports one
        // server found.
        Assert.True(StandIns.StepUntil(() => App.Screen.Contains("\"1 server found\""), 10), server.Log);
        Pick("AutoSearch", 0);
        Field("Title", "Found", "New account".Length);
        Field("IpAddress", ":" + server.Port);          // the found address, on the stand-in's port
        Back();
        Assert.Equal(("127.0.0.1:" + server.Port, "admin", "password"), (Stored()["Found"].HOST, Stored()["Found"].USER, Stored()["Found"].PASSWORD));
        Assert.True(App.Tap("Found/_slideItem"));
        Assert.True(SceneBuilt(), server.Log);
    }

    // What the stand-in camera sees: a QR code of the text, black on white, made with the ZXing.Net the app reads it with.
    static Texture2D QrPicture(string text)
    {
        // BitMatrix rows run top to bottom, and Texture2D row 0 is the bottom one, so matrix row 0
        // is written to the texture's last row.
        ZXing.Common.BitMatrix m = new ZXing.QrCode.QRCodeWriter().encode(text, ZXing.BarcodeFormat.QR_CODE, 300, 300);
        var picture = new Texture2D(m.Width, m.Height);
        var pixels = new Color[m.Width * m.Height];
        for (int y = 0; y < m.Height; y++)
            for (int x = 0; x < m.Width; x++) pixels[(m.Height - 1 - y) * m.Width + x] = m[x, y] ? Color.black : Color.white;
        picture.SetPixels(pixels);
        return picture;
    }

    [Fact]
    public void AQrCodeOfAnEncryptedAccountFillsTheAccountEditor()
    {
        App.Start();
        // Set before the editor opens: WebCamTexture reads Engine.CameraPicture once, when it is
        // made, so a later change is not seen by a camera already created.
        Engine.CameraPicture = QrPicture(Utility.CryptMD5String(
            "{\"title\":\"Live Demo (Map)\",\"ipAddress\":\"127.0.0.1:18006\",\"username\":\"installer\",\"password\":\"1234\"}"));
        Assert.True(App.Tap("login/_bar/_editButton"));
        App.Steps(5);
        Assert.True(App.Swipe("ColorText", 0, 400));
        App.Steps(60);
        Assert.True(App.Tap("QRCodeAccess/_icon"));
        Assert.True(StandIns.StepUntil(() => Stored().ContainsKey("Live Demo (Map) (1)"), 10));   // the title made unique
        var row = Stored()["Live Demo (Map) (1)"];
        Assert.Equal(("127.0.0.1:18006", "installer", "1234"), (row.HOST, row.USER, row.PASSWORD));
    }
}
