/*
 * Drives the scene's controls end to end against a server started with --verbose, so every Write
 * frame lands in server.Log. Each test starts logged in and looks a row up by its hierarchy name.
 * It then taps, types or presses keys through App, waits for the expected frame with Sent, and
 * pushes a value back with server.Control. Shows then checks that the row follows that pushed
 * value. Sent and Shows poll through StandIns.StepUntil with a limit of 10 and put the log in the
 * failure message.
 */
using UnityEngine;
using Xunit;
using static syvelin.Eden.SceneGraph;

// Controls of the scene tapped through the host's input from the program's start: each sends the Write
// frame its node builds (the stand-in's --verbose log) and shows the value the server pushes back.
public class EntryAndDisplayControlTests
{
    /// <summary>
    /// The match is a substring search over the whole log, so it passes on the first occurrence and
    /// proves nothing about counts. Tests that care about counts check that separately with
    /// DoesNotContain or Assert.Single.
    /// </summary>
    static void Sent(StandIns.Server server, string frame) =>
        Assert.True(StandIns.StepUntil(() => server.Log.Contains(frame), 10), "no " + frame + " in\n" + server.Log);

    static void Shows(System.Func<bool> shown, StandIns.Server server) => Assert.True(StandIns.StepUntil(shown, 10), server.Log);

    /// <summary>
    /// GameObject.Find takes a bare name or a slash path such as "Climate mode/_dropDown". A
    /// missing object returns null, so this fails with a NullReferenceException rather than an
    /// assertion.
    /// </summary>
    static T Row<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void LockAsksItsPasswordSendsTheUnlockAndShowsTheServersValue()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        var row = Row<syvelinGui3dEveRowLockPro>("Door lock").syvelinController;
        Assert.False(row.GetValue());
        // The code is entered twice, first 0000 and then 1234. Afterwards a write of 1 must appear
        // and no write of 0 may be in the log at all.
        App.Tap("Door lock/syvelin.Unity.Button");
        App.Type("0000");
        App.Key("return");
        App.Tap("Door lock/syvelin.Unity.Button");
        App.Type("1234");
        App.Key("return");
        Sent(server, "[Write][UChar][107][1]");
        Assert.DoesNotContain("[Write][UChar][107][0]", server.Log);
        // Pushing 0 back must turn the row off again, even though the row itself sent 1. The
        // feedback bar must also be gone.
        server.Control("set 107 0");
        Shows(() => !row.GetValue() && !row.isFeedbackBarVisible, server);
    }

    [Fact]
    public void ComboSendsThePickedEntryAndShowsTheServersValue()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        App.Tap("Climate");
        // Sixty frames let the tapped page build before Row looks up its rows.
        App.Steps(60);
        var row = Row<syvelinGui3dEveRowDropDownPro>("Climate mode").syvelinController;
        Assert.Equal(1, row.selectedItem);
        App.Tap("Climate mode/_dropDown");
        // The first DropDownItem under the list's driver is entry 0, which matches the frame
        // expected next.
        App.Tap("_dropdownList/_driver/syvelin.Unity.DropDownItem");
        Sent(server, "[Write][UChar][108][0]");
        // The server answers 1, not the tapped 0, so the row must come back to entry 1 in its
        // index, its text and its icon.
        server.Control("set 108 1");
        var drawn = Row<syvelinGui3dDropDownPro>("Climate mode/_dropDown").syvelinController;  // the row draws the pushed entry
        var entry = row.GetItem(1);
        // The entry's textureTransform holds the icon's texture offset in its z and w.
        Shows(() => row.selectedItem == 1 && !row.isFeedbackBarVisible && drawn.text.text == entry.name
            && drawn.icon.item.mesh.textureOffset == new Vector2(entry.textureTransform.z, entry.textureTransform.w), server);
    }

    [Fact]
    public void InfoDisplaysShowThePushedValues()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        App.Tap("Climate");
        App.Steps(60);
        var led = Row<syvelinGui3dEveRowInfoColorPro>("Alarm led").syvelinController.component.item.mesh;
        Assert.Equal(new Color32(0, 255, 0, 255), (Color32)led.color);
        // App.Screen is a text dump of the scene, so texts are found as _textItem lines.
        Assert.Contains("_textItem: \"Closed\"", App.Screen);
        server.Control("set 112 22.75");
        server.Control("set 113 1");
        server.Control("set 114 1");
        Shows(() => App.Screen.Contains("_textItem: \"22.75\"") && App.Screen.Contains("_textItem: \"Open\""), server);
        // The LED colour is read once, after both texts have appeared, with no polling of its own.
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)led.color);
    }

    [Fact]
    public void SeekerSendsNextAndPreviousToItsPulsesAndShowsTheServersValue()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        App.Tap("Media");
        App.Steps(60);
        var row = Row<syvelinGui3dEveRowSeekerPro>("Seeker").syvelinController;
        Assert.Equal(ESeekerValue.NextStop, row.GetValue());        // the queried value of the next pulse
        App.Tap("Seeker/next");                                     // seeks and opens the overlay
        Sent(server, "[Write][UChar][137][1]");
        App.Tap("_selectionEventRegion");
        // Pushing 0 to 136 makes the row report PrevStop and show its prev button.
        server.Control("set 136 0");
        Shows(() => row.GetValue() == ESeekerValue.PrevStop && GameObject.Find("Seeker/prev") != null && !row.isFeedbackBarVisible, server);
        App.Tap("Seeker/prev");
        // next writes to 137 and prev to 136.
        Sent(server, "[Write][UChar][136][1]");
    }

    [Fact]
    public void RemoteControlNavigatorAndNumericPadSendTheirKeysAndTheServersAnswerEndsTheWait()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        App.Tap("Media");
        App.Steps(60);
        App.Tap("Remote/syvelin.Unity.Button");
        App.Steps(60);
        var popup = Row<syvelinGui3dEveRemoteControlPro>("remoteControl").syvelinController;
        App.Tap("_remoteControllerButton");                         // the navigator's ok: pulse 105 pressed and released
        Sent(server, "[Write][UChar][105][1]");
        // Both the press and the release of the ok pulse must be logged.
        Sent(server, "[Write][UChar][105][0]");
        Shows(() => !popup.isFeedbackBarVisible, server);
        App.Tap("keyPadLeft");
        App.Tap("_numPad/0");                                       // K1: scenario 130
        Sent(server, "[Write][UChar][130][1]");
        // The bar shown after the key press clears once the server has answered.
        Shows(() => !popup.isFeedbackBarVisible, server);
    }

    [Fact]
    public void ScenarioInTheClassicListSendsItsStartAndShowsTheServersValue()
    {
        using var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server, "classic");
        App.Tap("Scenes");
        App.Steps(60);
        // The Scenes page first asks for a password in a message box; 30 more frames let it close
        // before the list is opened.
        App.Tap("_passwordMessageBox/_input");
        App.Type("4321");
        App.Key("return");
        App.Steps(30);
        App.Tap("All scenes");
        App.Steps(60);
        var row = Row<syvelinGui3dEveRowScenarioPro>("Good night").syvelinController;
        Assert.False(row.GetValue());
        App.Tap("Good night/syvelin.Unity.Button");
        Sent(server, "[Write][UChar][130][1]");
        server.Control("set 130 0");
        Shows(() => !row.GetValue() && !row.isFeedbackBarVisible, server);
    }

    /// <summary>
    /// Shared start for the map tests: log in, then open Technical and Scenes, with 60 frames after
    /// each tap.
    /// </summary>
    static void OpenScenesMap(StandIns.Server server)
    {
        App.StartLoggedIn(server);
        App.Tap("Technical");
        App.Steps(60);
        App.Tap("Scenes");
        App.Steps(60);
    }

    [Fact]
    public void TextEntryOnTheMapOpensForTypingAndKeepsTheTextConfirmed()
    {
        using var server = new StandIns.Server("--verbose");
        OpenScenesMap(server);
        var row = Row<syvelinGui3dEveInputTextPro>("Text entry").syvelinController;
        App.Tap("Text entry/_icon");
        App.Type("hello");
        App.Key("return");
        // No frame is awaited; the row keeps the confirmed text itself.
        Assert.Equal("hello", row.GetValue());
    }

    [Fact]
    public void PinPadComponentSendsTheCodeEnteredAndTheServersAnswerEndsTheWait()
    {
        using var server = new StandIns.Server("--verbose");
        OpenScenesMap(server);
        var row = Row<syvelinGui3dEveRowPinPadPro>("Pin pad").syvelinController;
        App.Tap("Pin pad/syvelin.Unity.Button");
        App.Steps(60);
        foreach (string key in new[] { "3", "0", "11" })             // digits 4 and 1, then save: too short, nothing sent
            App.Tap("_pinPadPopUp/_numPad/" + key);
        foreach (string key in new[] { "1", "1", "11" })             // 4 1 2 2
            App.Tap("_pinPadPopUp/_numPad/" + key);
        Sent(server, "[Write][CharString][138][4122]");
        // Exactly one write to 138 proves the three-key attempt sent nothing.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(server.Log, @"\[Write\]\[CharString\]\[138\]"));
        Shows(() => !row.baseItemRow.isFeedbackBarVisible && GameObject.Find("_pinPadPopUp") == null, server);
    }

    [Fact]
    public void SeatShowsTheSeatsTheServerPushesAndSendsThePickedOne()
    {
        using var server = new StandIns.Server("--verbose");
        OpenScenesMap(server);
        var row = Row<syvelinGui3dEveSeatPro>("Seat").syvelinController;
        Assert.Equal(0, row.countItems);
        // The string list holds code and name pairs, so four strings make two items.
        server.Control("set 142 {\"type\":\"stringlist\",\"data\":[\"C3\",\"Door seat\",\"D4\",\"Aisle seat\"]}");
        Shows(() => row.countItems == 2, server);
        App.Tap("Seat/_dropDown");
        App.Tap("_dropdownList/_driver/syvelin.Unity.DropDownItem");
        // Picking the first item writes both halves of its pair: C3 to 141 and "Door seat" to 140.
        Sent(server, "[Write][CharString][141][C3]");
        Sent(server, "[Write][CharString][140][Door seat]");
    }
}
