using System.Collections.Generic;
using syvelin;
using syvelin.Eden;
using syvelin.Storage;
using UnityEngine;
using Xunit;
using static syvelin.Eden.SceneGraph;

// The client as the app joins it (eve_model: EveClient component, callbacks, Start) against the stand-in server.
public class ClientServerTests
{
    static IEveClientController NewClient(List<(TcpClient.EState, string)> errors)
    {
        StandIns.FreshUserData();
        // The settings path points into the fresh user-data folder and is set before Create is
        // called.
        Data.Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
        Data.Setting.Create();
        IEveClientController eve = new GameObject("eve").AddComponent<syvelin.Unity.EveClient>().syvelinController;
        eve.autoResolveIp = false;
        eve.syncDb = true;
        eve.onErrorCallback += (sender, eState, info) => errors.Add((eState, info));
        return eve;
    }

    [Fact]
    public void LogsInParsesTheSampleSceneAndASwitchWriteComesBack()
    {
        using var server = new StandIns.Server();
        var errors = new List<(TcpClient.EState, string)>();
        IEveClientController eve = NewClient(errors);
        bool ready = false;
        // Querying every parameter on ready is what delivers the lamp's first value, which the
        // check further down waits for.
        eve.onSceneReadyCallback += sender => { ready = true; sender.QueryAllParametersValue(); };
        eve.Start("127.0.0.1", server.Port, "admin", "password", "Stand-in");
        // A failure shows the server log and every error the client reported.
        Assert.True(StandIns.StepUntil(() => ready), server.Log + string.Join("\n", errors));

        Scene scene = eve.scene;
        Assert.Equal(("STANDIN0001", "3.2.0.1"), (eve.serverSerial, eve.serverVersion));
        Assert.Equal(EType.Switch, scene.components["101"][0].eType);
        Assert.Equal(EType.Slider, scene.components["103"][0].eType);
        Assert.Equal("990001", scene.logicDataTunnel.reference);
        Assert.Equal(3, scene.weekTimers.Count);

        // As switchMVController: a model change is dispatched, the server's answer comes back as Eve.
        Switch lamp = (Switch)scene.components["101"][0];
        var changes = new List<(EChanger, byte)>();
        lamp.onValueChangeCallback += (sender, eChanger) =>
        {
            changes.Add((eChanger, ((Switch)sender).value));
            // Only model changes are dispatched, so values arriving from the server, reported as
            // Eve, are not sent back.
            if (eChanger == EChanger.Model) eve.DispatchNodeValue(sender);
        };
        Assert.True(StandIns.StepUntil(() => changes.Count > 0), "no value for the lamp");  // the queried value
        Assert.Equal((EChanger.Eve, (byte)0), changes[0]);

        lamp.SetValue(1);
        // The switch stays waiting until the server's value 1 comes back as an Eve change, which
        // clears the flag.
        Assert.True(lamp.isWaitingResponse);
        Assert.True(StandIns.StepUntil(() => changes.Contains((EChanger.Eve, (byte)1))), server.Log);
        Assert.Equal(1, lamp.value);
        Assert.False(lamp.isWaitingResponse);
    }
}
