using UnityEngine;
using Xunit;

// Controls of the scene tapped through the host's input from the program's start: each sends the Write
// frame its node builds (the stand-in's --verbose log) and shows the value the server pushes back.
public class ControlTests2
{
    static void Sent(StandIns.Server server, string frame) =>
        Assert.True(StandIns.StepUntil(() => server.Log.Contains(frame), 10), "no " + frame + " in\n" + server.Log);

    static void Shows(System.Func<bool> shown, StandIns.Server server) => Assert.True(StandIns.StepUntil(shown, 10), server.Log);

    static T Row<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void LockAsksItsPasswordSendsTheUnlockAndShowsTheServersValue()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        var row = Row<syvelinGui3dEveRowLockPro>("Door lock").syvelinController;
        Assert.False(row.GetValue());
        App.Tap("Door lock/syvelin.Unity.Button");
        App.Type("0000");
        App.Key("return");
        App.Tap("Door lock/syvelin.Unity.Button");
        App.Type("1234");
        App.Key("return");
        Sent(server, "[Write][UChar][107][1]");
        Assert.DoesNotContain("[Write][UChar][107][0]", server.Log);
        server.Control("set 107 0");
        Shows(() => !row.GetValue() && !row.isFeedbackBarVisible, server);
    }
}
