using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void NormalStyleShowsTheLoginScreenWithTheSavedAccounts()
    {
        App.Start();
        App.Steps(60);
        Assert.Contains("_textItem: \"Live Demo (Map)\"", App.Screen);
        Assert.True(File.Exists(Path.Combine(Engine.UserDataFolder, "setting.eden")));
    }

    [Fact]
    public void NormalStyleShowsThePinPadFirstWhenAPinIsSet()
    {
        App.Start("eveSelector", "pin=s:1234", "pinActive=1");
        Assert.Contains("  _pin\n", App.Screen.Replace("\r", ""));
        Assert.Contains("_numPad", App.Screen);
    }

    [Fact]
    public void NormalStyleLogsInToTheFavouriteAndBuildsTheMapScene()
    {
        using (var server = new StandIns.Server("--verbose"))
        {
            App.StartLoggedIn(server);
            Assert.Contains("_textItem: \"Lights\"", App.Screen);
            Assert.Contains("[Read][UInt][101]", server.Log); // the values are queried
        }
    }

    [Fact]
    public void NormalStyleBuildsTheClassicListsForAClassicUser()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "classic");
            Assert.Contains("mainList", App.Screen);
        }
    }

    [Fact]
    public void DashboardStyleShowsTheServersThenTheMapSceneOfTheFavourite()
    {
        App.Start("eveSelector", "AppVisualStyle=Dashboard");
        Assert.NotNull(GameObject.Find("_servers/_list"));
        Assert.Null(GameObject.Find("login"));
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "admin", "eveSelector", "AppVisualStyle=Dashboard");
            Assert.Contains("_textItem: \"Stand-in\"", App.Screen);
            Assert.Contains("_textItem: \"Lights\"", App.Screen);
        }
    }

    [Fact]
    public void MonitorLogsInAndListsTheFramesItReceives()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "admin", "monitor_main");
            Assert.Contains("_textItem: \"Monitor 127.0.0.1\"", App.Screen);
            server.Control("set 101 1");
            Assert.True(StandIns.StepUntil(() => App.Screen.Contains("\t101\t\tResponse\tUChar\t1\"")));
        }
    }

    // Awake reads the uGUI controls that the Unity scene wires into its fields; here they are wired
    // as the scene would, and the gateway is a loopback UDP port.
    [Fact]
    public void TecnoTrackPadSendsATapToTheGateway()
    {
        StandIns.FreshUserData();
        using (var gateway = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            foreach (string p in new[] { "start=1", "type=udp", "gateway=127.0.0.1", "gateway_port=" + ((IPEndPoint)gateway.Client.LocalEndPoint).Port })
                Host.SetPref(p);
            var root = new GameObject("tecno_main");
            root.SetActive(false);
            var tecno = root.AddComponent<syvelin.tecno_main>();
            T Ui<T>(string name) where T : Component { var o = new GameObject(name); o.AddComponent<RectTransform>(); o.transform.parent = root.transform; return o.AddComponent<T>(); }
            tecno.m_show = Ui<RectTransform>("show");
            (tecno.m_options, tecno.m_back, tecno.m_esc) = (Ui<Button>("options"), Ui<Button>("back"), Ui<Button>("esc"));
            (tecno.m_sensitivity, tecno.m_start) = (Ui<Slider>("sensitivity"), Ui<Toggle>("start"));
            (tecno.m_text, tecno.m_gateway) = (Ui<InputField>("text"), Ui<InputField>("gateway"));
            root.SetActive(true);
            App.Steps(2);
            Assert.NotNull(GameObject.Find("tecno_main/syvelinGui3dDeviceInputPro")); // the track pad

            Assert.True(App.Tap("syvelinGui3dDeviceInputPro"));
            gateway.Client.ReceiveTimeout = 5000;
            var from = new IPEndPoint(IPAddress.Any, 0);
            Assert.Equal(new byte[] { 1, 0, (byte)syvelin.Eden.EDeviceInputAction.MouseLeftClick }, gateway.Receive(ref from));
        }
    }

    // Nothing in src starts EveScene (Factory.CreateEveScene has no caller); it is created as that factory
    // does, beside msFactory, whose Awake sets up the GUI that its menu needs, and its client is started.
    [Fact]
    public void EveSceneBesideMsFactoryBuildsItsMenuWhenItsClientLogsIn()
    {
        using (var server = new StandIns.Server())
        {
            App.Start("msFactory");
            Assert.NotNull(GameObject.Find("msFactory/_mainCamera/_background"));
            var scene = syvelin.Unity.Factory.CreateEveScene();
            scene.GetComponent<syvelin.Unity.EveClient>().syvelinController.Start("127.0.0.1", server.Port, "admin", "password", "Stand-in");
            Assert.True(StandIns.StepUntil(() => GameObject.Find("syvelin.Unity.EveScene/syvelin.Unity.Menu") != null));
            Assert.Contains("_textItem: \"Home\"", App.Screen);
        }
    }
}
