using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static syvelin.Eden.SceneGraph;

// Forms and check-in, media, power meter and charts, cameras, web pages and lists, monitor_main and
// the touch-pad: each from the program's start against the stand-in server, tapped through the host.
public class PluginCameraAndMonitorTests
{
    static Scene Scene => msUtility.eve_model.GetComponent<syvelin.Unity.EveClient>().syvelinController.scene;

    static void Tap(params string[] targets)
    {
        foreach (string t in targets)
        {
            Assert.True(App.Tap(t), t + " is not on the screen:\n" + App.Screen);
            App.Steps(60);
        }
    }

    static void Shows(string text, StandIns.Server server) =>
        Assert.True(StandIns.StepUntil(() => App.Screen.Contains(text), 10), text + " not shown:\n" + App.Screen + server.Log);

    static void Sent(StandIns.Server server, string frame) =>
        Assert.True(StandIns.StepUntil(() => server.Log.Contains(frame), 10), frame + " not sent:\n" + server.Log);

    // A touch that begins at p, moves by dx in two steps and is held (released by the caller).
    static void Drag(Vector2 p, float dx)
    {
        Host.Press(p, TouchPhase.Began, true); Engine.Step();
        Host.Press(p + new Vector2(dx / 10, 0), TouchPhase.Moved, true); Engine.Step();
        Host.Press(p + new Vector2(dx, 0), TouchPhase.Moved, true); Engine.Step();
    }

    static void Release(Vector2 p) { Host.Press(p, TouchPhase.Ended, false); Engine.Step(); Engine.SetMouse(p, false); App.Steps(60); }

    // The form's buttons answer through the Form plugin; the echo of the stand-in is the message sent.
    [Fact]
    public void FormButtonsSendTheirMessageAndCheckInShowsUsersPermissionsAndZones()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        var forms = new List<string>();
        msUtility.logicDataTunnelManager().onMessage += m =>
        {
            if (m.plugin == ELogicDataTunnelPluginType.Form) forms.Add(LogicDataTunnelProtocol.DecodeBase64(m.parameters["form"]));
        };
        Tap("Technical", "Scenes", "Form");
        Shows("_textItem: \"Leaving home\"", server);
        Tap("_button1", "Form", "_button3");
        Assert.True(StandIns.StepUntil(() => forms.Count(f => f.Contains("\"buttonPressed\":\"3\"")) == 1));
        Assert.Equal(1, forms.Count(f => f.Contains("\"buttonPressed\":\"1\"") && f.Contains("\"id\":\"101\"")));
        Assert.Equal(2, forms.Count(f => f == "{\"openForm\":\"true\"}"));

        // Users from the server; the user's permission with its gate named from the scene's zones.
        Tap("Check-in", "Users");
        Shows("_textItem: \"Ada Lovelace\"", server);
        // A new user left empty is dropped by Back; Back from an existing user then still sends its
        // update, which the stand-in answers with the users.
        int updates = 0;
        msUtility.logicDataTunnelManager().onMessage += m => { if (m.plugin == ELogicDataTunnelPluginType.CheckIn && m.parameters.ContainsKey("get_users")) updates++; };
        Tap("_optionButton", "popUp/bar/backArrow", "Users", "user_row_Ada_Lovelace", "popUp/bar/backArrow");
        Assert.True(StandIns.StepUntil(() => updates == 1), server.Log);
        Tap("Users");
        Tap("user_row_Ada_Lovelace", "_userPermissions");
        Shows("_textItem: \"Sun Jan 5 8:00", server);                        // the permission's start
        Tap("_scheduler_row/_optionButton");
        Shows("_textItem: \"Entrance\"", server);
        Shows("_textItem: \"   Front gate\"", server);
    }

    // Check-in lists from a server that writes a null phone and a number for an access code: the user and
    // the permission's user are still read, the code as its text.
    [Fact]
    public void CheckInReadsUsersWithANullFieldOrANumberCode()
    {
        string scene = Path.GetTempFileName();
        File.WriteAllText(scene, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(typeof(PluginCameraAndMonitorTests).Assembly
            .GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "SampleScene").Value).Replace("\"phone\": \"\"", "\"phone\": null"),
            "\"accessCodes\": \\[\\s*\"1234\"", "\"accessCodes\": [1234"));
        using var server = new StandIns.Server("--scene", scene);
        File.Delete(scene);
        App.StartLoggedIn(server);
        Tap("Technical", "Scenes", "Check-in", "Users");
        Shows("_textItem: \"Ada Lovelace\"", server);
        Tap("user_row_Ada_Lovelace", "_userAccessCodes");
        Shows("accessCode_row_1234", server);
        Tap("popUp/bar/backArrow", "_userPermissions");
        Shows("_textItem: \"Sun Jan 5 8:00", server);                        // the permission of the same user
    }

    // UPnP through the tunnel: the graph's server browsed, a track played on the default player, paused,
    // its volume dragged; each player info the server answers is shown.
    [Fact]
    public void MediaControllerBrowsesPlaysPausesAndSetsTheVolume()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        var infos = new List<UPnPPlayerInfo>();
        msUtility.logicDataTunnelManager().onUPnPPlayerInfoResponse += i => infos.Add((UPnPPlayerInfo)i);
        Tap("_horizontalList/_driver/Media", "_zoomableContainer/Media", "Media server", "Music", "First track");
        Shows("_playerControllerTitle\n                      _textItem: \"First track\"", server);
        Shows("_textItem: \"00:04:12\"", server);
        Tap("_playerControllerPlayPauseButton");
        Assert.True(StandIns.StepUntil(() => infos.Any(i => i.PlayerState == ERemotePlayerCurrentState.Pause)), server.Log);
        Vector2 handle = Host.PointOf("_playerControllerVolumeSlider/_sliderHandler").Value;
        Drag(handle, 150);
        Release(handle);
        Assert.True(StandIns.StepUntil(() => infos.Last().Volume > 30), "volume " + infos.Last().Volume);
        Assert.Equal(ERemotePlayerCurrentState.Pause, infos.Last().PlayerState);
    }

    // The Energy map: the power meter's readings (the energy one through the PowerMeter plugin after the
    // energy chart's refresh pulse), the period and date each chart sends, the chart JSON turned into points.
    [Fact]
    public void PowerMeterAndChartsSendPeriodAndDateAndDrawTheServersPoints()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        Tap("Technical");
        Shows("_powerText\n            _textItem: \"1200\"", server);
        Shows("_energyText\n            _textItem: \"35.2\"", server);
        Shows("_textMesh_3000: \"3000\"", server);
        Tap("_arrowPrev");
        Sent(server, "[Write][CharString][119][13/12/2025]");                 // a day before the server's date
        Tap("_viewSelector");
        Transform week = Engine.ChildrenOf(GameObject.Find("_dropdownList/_driver").transform).ElementAt(2);
        Vector3 p = GameObject.Find("_dropdownCamera").GetComponent<Camera>().WorldToScreenPoint(week.GetComponent<Collider>().bounds.center);
        Tap(p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Sent(server, "[Write][UChar][120][1]");                               // the week view

        string chart = "{\"data\":[{\"type\":\"line\",\"name\":\"Power\",\"charttype\":\"line\",\"min\":\"0\",\"max\":\"4000\"," +
            "\"text_rgba\":\"ffffffff\",\"grid_rgba\":\"ffffff40\",\"axis_rgba\":\"ffffffff\",\"bg_rgba\":\"00000000\",\"rgba\":\"40c0ffff\"," +
            "\"points\":[{\"x\":\"0\",\"y\":\"0.25\"},{\"x\":\"0.5\",\"y\":\"0.75\"},{\"x\":\"1\",\"y\":\"0.5\"}]}]}";
        server.Control("set 122 " + chart);
        Shows("_textMesh_4000: \"4000\"", server);
        Vector2 marker = Host.PointOf("_timeLineButton").Value - new Vector2(50, 0);   // the knob beside the line
        Drag(marker, 40);
        Shows("_row0: \"Power\"\n              _row1: \"0.25\"", server);             // the first point's value
        Release(marker);

        Tap("_powerChart");                                                    // the power meter's chart pop-up follows the server too
        server.Control("set 122 " + chart.Replace("4000", "5000"));
        Assert.True(StandIns.StepUntil(() => GameObject.Find("popUp/List/_driver/chart/_axis/_textMesh_5000") != null, 10), App.Screen);
    }

    // The camera's URLs come from its value XML (pushed here with the server's set line, pointing at the
    // loopback camera): MJPEG frames and JPEG snapshots decoded into the view's texture. An RTSP
    // (mpeg4) address goes to the media player, whose open fails here with the error event; the view
    // was still loading then, so it shows no error and falls back to the url_image snapshots. The camera
    // snapshot component (129, its gui/imagepath at the loopback camera in a copy of the scene) shows them too.
    [Fact]
    public void IPCameraShowsMjpegFramesAndJpegSnapshotsAndFallsBackFromRtsp()
    {
        using var camera = new CameraStandIn(32, 24, 40, 30);
        string scene = Path.GetTempFileName();            // the snapshot component 129 from the camera's snapshots
        File.WriteAllText(scene, File.ReadAllText(typeof(PluginCameraAndMonitorTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "SampleScene").Value).Replace("\"gui/imagepath\": \"http://camera.example/snapshot.jpg\"", "\"gui/imagepath\": \"" + camera.Url("/image.jpg") + "\""));
        using var server = new StandIns.Server("--scene", scene);
        File.Delete(scene);
        App.StartLoggedIn(server);
        var node = (IPCamera)Scene.components["128"][0];
        syvelinIGui3dEveIPCameraProController Show(string value, System.Func<bool> parsed)
        {
            server.Control("set 128 " + value);
            Assert.True(StandIns.StepUntil(parsed), "value not received: " + node.value);
            Tap("_horizontalList/_driver/Lights", "_horizontalList/_driver/Media");      // the map built again
            return GameObject.Find("_zoomableContainer/Camera").GetComponent<syvelinGui3dEveIPCameraPro>().syvelinController;
        }
        bool Decoded(syvelinIGui3dEveIPCameraProController v, int width) => StandIns.StepUntil(() => v.cameraTexture != null && v.cameraTexture.width == width, 10);

        var view = Show("<url>" + camera.Url("/mjpeg") + "</url><format>mjpeg</format>", () => node.url == camera.Url("/mjpeg"));
        Assert.True(Decoded(view, 32), "no MJPEG frame");
        view = Show("<url>" + camera.Url("/snapshot.jpg") + "</url><format>jpeg</format>", () => node.format == EIPCameraFormat.Jpeg);
        Assert.True(Decoded(view, 40), "no JPEG snapshot");
        view = Show("<url>rtsp://127.0.0.1:" + camera.Port + "/live</url><url_image>" + camera.Url("/still.jpg") + "</url_image><format>mpeg4</format>",
            () => node.format == EIPCameraFormat.Mpeg4);
        Assert.True(Decoded(view, 40), "no snapshot for the RTSP camera");
        Assert.False(view.errorOnLoadCamera);
        Assert.True(view.loaderIsHide);
        var snapshots = GameObject.Find("_zoomableContainer/Camera snapshot").GetComponent<syvelinGui3dEveIPCameraPro>().syvelinController;
        Assert.True(Decoded(snapshots, 40), "no picture for the camera snapshot");
        Assert.True(snapshots.loaderIsHide);
    }

    // The web page opens the URL of the server's value; the dynamic page opens its page view; the list
    // shows its components' values as the server changes them; the event list shows the server's events.
    [Fact]
    public void WebPagesListsAndEventListsShowTheServersValues()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server);
        server.Control("set 143 <url>http://www.example/news</url>");
        server.Control("set 146 [{\"description\":\"Door opened\",\"date\":\"14/12/2025 10:00\",\"user\":\"admin\"}," +
            "{\"description\":\"Alarm armed\",\"date\":\"14/12/2025 11:00\",\"user\":\"ada\"}]");
        var web = (Web)Scene.components["143"][0];
        Assert.True(StandIns.StepUntil(() => web.url == "http://www.example/news"));
        var log = new System.IO.StringWriter();
        var stdout = System.Console.Out;
        System.Console.SetOut(log);
        try { Tap("_horizontalList/_driver/Media", "Web page"); }
        finally { System.Console.SetOut(stdout); }
        Assert.Contains("Application.OpenURL http://www.example/news", log.ToString());
        Tap("Dynamic page");
        Shows("_webPage_Dynamic page", server);
        Tap("_webPage_Dynamic page/_bar/backArrow", "Technical", "Scenes", "List");
        Shows("Lamp\n            _textItem: \"Lamp\"\n            _lines\n            _info\n              _textItem: \"0\"", server);
        server.Control("set 101 1");
        Shows("Lamp\n            _textItem: \"Lamp\"\n            _lines\n            _info\n              _textItem: \"1\"", server);
        Tap("popUp/bar/backArrow", "Events");
        Shows("_textItem: \"Door opened\"", server);
        Shows("_textItem: \"Alarm armed\"", server);
        Shows("_textItem: \"ada\"", server);
    }

    // monitor_main logs in to the favourite and lists every frame with its id, scope, type and value;
    // pausing closes the connection (nothing is listed), resuming connects again, back shows the login.
    // Rows past the list's end are out of view, so the rows are read from the list itself.
    [Fact]
    public void MonitorListsFramesAndPausesAndResumes()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server, "admin", "monitor_main");
        bool Listed(string row) => Engine.Objects.Any(o => o.name.StartsWith("logRow_") &&
            Engine.ChildrenOf(o.transform).Any(c => c.GetComponent<TextMesh>() != null && c.GetComponent<TextMesh>().text.EndsWith(row)));
        Shows("_textItem: \"Monitor 127.0.0.1\"", server);
        server.Control("set 101 1");
        server.Control("set 112 22.5");
        Assert.True(StandIns.StepUntil(() => Listed("\t101\t\tResponse\tUChar\t1") && Listed("\t112\t\tResponse\tCharString\t22.5")), server.Log);
        int Count(string pattern) => System.Text.RegularExpressions.Regex.Matches(server.Log, pattern).Count;
        int closed = Count(@"monitor \d+ closed"), logins = Count("monitor admin uid");
        Tap("_pauseButton");
        Assert.True(StandIns.StepUntil(() => Count(@"monitor \d+ closed") > closed), server.Log);
        server.Control("set 101 0");
        App.Steps(120);
        Assert.False(Listed("\t101\t\tResponse\tUChar\t0"));
        Tap("_pauseButton");
        Assert.True(StandIns.StepUntil(() => Count("monitor admin uid") > logins), server.Log);   // connected again
        // The monitor rebuilds its view on a connection of its own once the resumed one is ready: the
        // server pushes the value until a monitor lists it.
        int frames = 0;
        Assert.True(StandIns.StepUntil(() =>
        {
            if (frames++ % 60 == 0) server.Control("set 114 1");
            return Listed("\t114\t\tResponse\tUChar\t1");
        }, 10), server.Log);
        // Back closes the monitor and leaves the login form up: the favourite is not logged in again.
        logins = Count("monitor admin uid");
        Tap("_monitorPopUp/bar/backArrow");
        App.Steps(120);
        Assert.Equal(logins, Count("monitor admin uid"));
        Assert.True(GameObject.Find("login") != null && GameObject.Find("_monitorPopUp") == null, App.Screen);
    }

    // Past 100 rows the monitor drops its ten oldest: the rows left are still one unbroken run.
    [Fact]
    public void MonitorPast100RowsDropsItsTenOldest()
    {
        using var server = new StandIns.Server();
        App.StartLoggedIn(server, "admin", "monitor_main");
        int[] Rows() => Engine.Objects.Where(o => o.name.StartsWith("logRow_")).Select(o => int.Parse(o.name.Substring(7))).OrderBy(n => n).ToArray();
        for (int v = 0; (Rows().Length < 100 || Rows()[0] == 0) && v < 200; v++) { server.Control("set 112 " + v); App.Steps(5); }
        int[] rows = Rows();
        Assert.Equal(Enumerable.Range(rows[0], 100), rows);
    }

    // tecno_main's uGUI controls come from its Unity scene: here they are made and handed to it
    // before it wakes, as the scene would. The gateway, port and sensitivity are PlayerPrefs; a tap
    // and a move on the touch-pad and typed text arrive as TcpClientDeviceInput frames on loopback UDP.
    [Fact]
    public void TouchPadSendsMouseAndKeyboardToThePreferredGateway()
    {
        using var gateway = new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 0));
        gateway.Client.ReceiveTimeout = 5000;
        StandIns.FreshUserData();
        foreach (string pref in new[] { "gateway=s:127.0.0.1", "gateway_port=" + ((System.Net.IPEndPoint)gateway.Client.LocalEndPoint).Port, "type=s:udp", "start=1", "sensitivity=f:2" })
            Host.SetPref(pref);
        var scene = new GameObject("tecno_main");
        scene.SetActive(false);
        var pad = scene.AddComponent<syvelin.tecno_main>();
        T Ui<T>(string name) where T : Component { var o = new GameObject(name); o.AddComponent<RectTransform>(); return o.AddComponent<T>(); }
        pad.m_show = new GameObject("show").transform;
        pad.m_options = Ui<UnityEngine.UI.Button>("options");
        pad.m_sensitivity = Ui<UnityEngine.UI.Slider>("sensitivity");
        pad.m_text = Ui<UnityEngine.UI.InputField>("text");
        pad.m_gateway = Ui<UnityEngine.UI.InputField>("gateway");
        pad.m_start = Ui<UnityEngine.UI.Toggle>("start");
        pad.m_back = Ui<UnityEngine.UI.Button>("back");
        pad.m_esc = Ui<UnityEngine.UI.Button>("esc");
        scene.SetActive(true);
        App.Steps(2);
        string Received() { var from = new System.Net.IPEndPoint(0, 0); return System.BitConverter.ToString(gateway.Receive(ref from)); }

        Assert.True(App.Tap("syvelinGui3dDeviceInputPro"));
        Assert.Equal("01-00-04", Received());                                   // MouseLeftClick
        Vector2 p = Host.PointOf("syvelinGui3dDeviceInputPro").Value;
        Engine.SetTouches(new Touch { position = p, phase = TouchPhase.Began }); Engine.Step();
        Engine.SetTouches(new Touch { position = p, deltaPosition = new Vector2(64, -36), phase = TouchPhase.Moved }); Engine.Step();
        Engine.SetTouches(); Engine.Step();
        Assert.Equal("09-00-06-CD-CC-CC-3D-CD-CC-CC-3D", Received());          // MouseMove 0.1, 0.1 (2 x 1/20 of the screen)
        pad.m_text.text = "Hi";
        Assert.Equal("05-00-08-02-00-48-69", Received());                      // KeyboardString "Hi"
        pad.m_text.text = "H";
        Assert.Equal("03-00-09-08-00", Received());                            // KeyboardVirtualKey Back
        // Two fingers, the first a double tap, lift one after the other: one right click, then mouse-up.
        Engine.SetTouches(new Touch { position = p, tapCount = 2, phase = TouchPhase.Began }, new Touch { fingerId = 1, position = p, phase = TouchPhase.Began }); Engine.Step();
        Engine.SetTouches(new Touch { position = p, tapCount = 2, phase = TouchPhase.Stationary }, new Touch { fingerId = 1, position = p, phase = TouchPhase.Ended }); Engine.Step();
        Engine.SetTouches(new Touch { position = p, tapCount = 2, phase = TouchPhase.Ended }); Engine.Step();
        Engine.SetTouches(); Engine.Step();
        Assert.Equal(new[] { "01-00-02", "01-00-01", "01-00-03" }, new[] { Received(), Received(), Received() });   // LeftDown, RightClick, LeftUp
    }
}
