using System.Linq;
using UnityEngine;
using Xunit;

// The device controls of the sample scene's map (user admin), tapped and dragged from the program's start:
// each sends the Write frame its node builds (the stand-in's --verbose log) and shows what the server pushes.
public class DeviceControlTests
{
    /// <summary>
    /// "--verbose" is what puts the Write frames into server.Log for Sent to search. StartLoggedIn
    /// must run before any Row, Tap or Find, and the caller disposes the returned server.
    /// </summary>
    static StandIns.Server Start()
    {
        var server = new StandIns.Server("--verbose");
        App.StartLoggedIn(server);
        return server;
    }

    // A Write frame from the client, as the stand-in logs it: "[Type][id][value]".
    static bool Sent(StandIns.Server server, string frame) => StandIns.StepUntil(() => server.Log.Contains("[Write]" + frame), 5);

    /// <summary>
    /// Pushes "set &lt;id&gt; &lt;value&gt;" from the server, then steps until the predicate holds.
    /// After 5 seconds it returns false, so the caller's Assert.True fails.
    /// </summary>
    static bool Shows(StandIns.Server server, string set, System.Func<bool> shown)
    {
        server.Control("set " + set);
        return StandIns.StepUntil(shown, 5);
    }

    /// <summary>
    /// The path must exist, because the result of GameObject.Find is used without a check.
    /// </summary>
    static T Row<T>(string path) where T : class => GameObject.Find(path).GetComponent<T>();

    /// <summary>
    /// The predicate is never true, so StepUntil runs for the whole span and its result is
    /// discarded.
    /// </summary>
    static void Wait(double seconds) => StandIns.StepUntil(() => false, seconds);

    /// <summary>
    /// The target goes in as the assertion message, so a failed lookup names what was missing. The
    /// 0.3 seconds that follow let the response frames arrive before the next action.
    /// </summary>
    static void Tap(string target) { Assert.True(App.Tap(target), target); Wait(0.3); }

    /// <summary>
    /// A press at the target's point with zero movement, held for 40 frames: the long press the
    /// dimmer, preset and chrono thermostat tests rely on. PointOf(...).Value throws if the target
    /// has no point.
    /// </summary>
    static void Hold(string target, int frames = 40)
    {
        Host.Gesture(Host.PointOf(target).Value, Vector2.zero, frames, Engine.Step);
        Wait(0.3);
    }

    /// <summary>
    /// A horizontal move of dx pixels spread over 10 frames. Negative values drag left, which
    /// lowers the slider.
    /// </summary>
    static void Drag(string target, float dx)
    {
        Host.Gesture(Host.PointOf(target).Value, new Vector2(dx, 0), 10, Engine.Step);
        Wait(0.3);
    }

    /// <summary>
    /// Loose bounds let float colour values that are nearly 0 or 1 still count as pure blue.
    /// </summary>
    static bool Blue(Color c) => c.r < 0.01f && c.g < 0.01f && c.b > 0.99f;

    /// <summary>
    /// The tuner, set point, clima and chrono thermostat controls are on the Climate map. Waiting
    /// for the chrono thermostat row makes sure that map is built, and the extra 0.5 seconds let it
    /// settle.
    /// </summary>
    static void ClimateMap()
    {
        Tap("_driver/Climate");
        Assert.True(StandIns.StepUntil(() => GameObject.Find("Chrono thermostat") != null, 5));
        Wait(0.5);
    }

    [Fact]
    public void SwitchSendsOnThenOffAndShowsTheServersValue()
    {
        // The switch toggles on each tap, so two taps must log 1 and then 0. Only afterwards does
        // the server's push of 1 prove that GetValue follows the server and not the last tap.
        using var server = Start();
        var row = Row<syvelinGui3dEveRowSwitchPro>("Lamp").syvelinController;
        Tap("Lamp/_switch");
        Assert.True(Sent(server, "[UChar][101][1]"), server.Log);
        Tap("Lamp/_switch");
        Assert.True(Sent(server, "[UChar][101][0]"), server.Log);
        Assert.True(Shows(server, "101 1", () => row.GetValue()));
    }

    [Fact]
    public void PulseSendsOneThenZeroAndTheEchoClearsItsFeedbackBar()
    {
        using var server = Start();
        var row = Row<syvelinGui3dEveRowPulsePro>("Door bell").syvelinController;
        Tap("Door bell");
        Assert.True(Sent(server, "[UChar][105][0]"), server.Log);
        Assert.True(server.Log.IndexOf("[Write][UChar][105][1]") < server.Log.IndexOf("[Write][UChar][105][0]"));
        // The pulse's own echo, not a push from the test, is what hides the feedback bar.
        Assert.True(StandIns.StepUntil(() => !row.isFeedbackBarVisible, 5));
        Assert.True(Shows(server, "105 1", () => row.GetValue()));
    }

    [Fact]
    public void ShutterIconOpensItsButtonsAndSendsCloseOpenStop()
    {
        using var server = Start();
        var row = Row<syvelinGui3dEveRowShutterPro>("Shutter").syvelinController;
        Tap("Shutter/_hand");                       // the map icon opens its three buttons
        Tap("Shutter/_arrowLeft");
        Assert.True(Sent(server, "[UChar][106][1]"), server.Log);
        Tap("Shutter/_arrowLeft");
        Tap("Shutter/_arrowRight");
        Assert.True(Sent(server, "[UChar][106][3]"), server.Log);
        Tap("Shutter/_arrowRight");
        Tap("Shutter/_hand");
        Assert.True(Sent(server, "[UChar][106][2]"), server.Log);
        Assert.True(Shows(server, "106 1", () => row.GetValue() == 1));
    }

    [Fact]
    public void SliderAndDimmerSendPowerAndIntensityAndShowTheServersLevel()
    {
        using var server = Start();
        var slider = Row<syvelinGui3dEveRowSliderPro>("Dimmer level").syvelinController;
        var dimmer = Row<syvelinGui3dEveRowWidgetDimmerPro>("Dimmer").syvelinController;
        Assert.Equal(50f, slider.value);              // the server's 0.5 of 0..100
        Tap("Dimmer level");                        // the icon opens its slider
        Drag("Dimmer level/oSlider/_sliderHandler", -30);
        Assert.True(StandIns.StepUntil(() => server.Log.Contains("[Write][Float][103]["), 5), server.Log);
        Tap("_selectionEventRegion");                   // a tap beside the open slider closes it

        Tap("Dimmer/_switch");
        Assert.True(Sent(server, "[UChar][102][0]"), server.Log);
        // A short tap on the same switch only toggles power, as the frame before shows.
        Hold("Dimmer/_switch");                         // a long press opens the intensity slider
        Drag("Dimmer/oSlider/_sliderHandler", 60);
        Assert.True(Sent(server, "[Float][103][1]"), server.Log);

        // The server's level 0.25 is shown as 25 on both controllers (0.25 × 100 on the 0..100
        // scale). One push must update the slider row and the dimmer together.
        Assert.True(Shows(server, "103 0.25", () => slider.value == 25f && dimmer.GetSliderValue() == 25f));
        Assert.True(Shows(server, "102 1", () => dimmer.GetSwitchValue()));
    }

    [Fact]
    public void TunerStepsUpAndShowsTheServersValue()
    {
        using var server = Start();
        ClimateMap();
        var row = Row<syvelinGui3dEveRowTunerPro>("Tuner").syvelinController;
        Tap("Tuner/_textValue");                    // the icon opens its buttons
        Tap("Tuner/_buttonRight");
        Assert.True(Sent(server, "[Float][109][5]"), server.Log);
        Assert.True(Shows(server, "109 7", () => row.GetValue() == 7));
    }

    [Fact]
    public void ThermostatStepsUpAndShowsTheServersSetPoint()
    {
        using var server = Start();
        ClimateMap();
        var row = Row<syvelinGui3dEveRowTunerPro>("Set point").syvelinController;
        Tap("Set point/_textValue");
        Tap("Set point/_buttonRight");
        Assert.True(Sent(server, "[Float][110][21.5]"), server.Log);
        Assert.True(Shows(server, "110 18.5", () => row.GetValue() == 18.5));
    }

    [Fact]
    public void RgbLightTakesAPresetSavesOneAndShowsTheServersColours()
    {
        using var server = Start();
        var row = Row<syvelinGui3dEveRGBRowPro>("Colour light").syvelinController;
        Tap("Colour light/_color");                 // the colour pop-up with the server's presets
        Tap("_presetsHandler/3");                   // 900004 = #80FF00, sent as its node packs it (red low)
        Assert.True(Sent(server, "[UInt][115][65407]"), server.Log);
        Hold("_presetsHandler/0");                      // stores the current colour in preset 900001
        Assert.True(StandIns.StepUntil(() => server.Log.Contains("[Write][UInt][900001]["), 5), server.Log);

        var preset1 = Row<syvelinGui3dEveButtonPresetPro>("_presetsHandler/1").syvelinController;
        // The colour is put in the message, so a failure shows what the preset actually holds.
        Assert.True(Shows(server, "900002 #0000FF", () => Blue(preset1.item.mesh.color)), preset1.item.mesh.color.ToString());
        Assert.True(Shows(server, "115 #0000FF", () => Blue(row.GetColor)), row.GetColor.ToString());
    }

    [Fact]
    public void HueGroupTakesAPresetAndShowsTheServersColourAndPower()
    {
        using var server = Start();
        var row = Row<syvelinGui3dEveHUERowPro>("Hue group").syvelinController;
        Tap("Hue group/_color");
        Tap("_presetsHandler/5");                   // 900006 = #00FF80
        Assert.True(Sent(server, "[UInt][115][8388352]"), server.Log);
        Tap("backArrow");
        // Only the hue of the pushed colour is checked, not its exact green value.
        Assert.True(Shows(server, "115 #00FF00", () => row.GetColor.g > 0 && row.GetColor.r == 0 && row.GetColor.b == 0));
        Assert.True(Shows(server, "116 1", () => row.SwitchValue));
        Tap("Hue light/_color");
        Tap("_presetsHandler/7");                   // 900008 = #0080FF
        Assert.True(Sent(server, "[UInt][115][16744192]"), server.Log);
    }

    [Fact]
    public void ClimaSendsSetPointAndModeAndShowsTheServersValues()
    {
        using var server = Start();
        ClimateMap();
        Tap("_zoomableContainer/Climate/syvelin.Unity.Button");
        var tuner = Row<syvelinGui3dEveRowTunerPro>("_tuner").syvelinController;
        var mode = Row<syvelinGui3dDropDownPro>("_modeDropDown").syvelinController;
        Tap("_plusButtonGfx");
        Assert.True(Sent(server, "[Float][110][21.5]"), server.Log);
        Tap("_modeDropDown");
        // The drop-down items share one name, so the third active one (index 2) is renamed to give
        // Tap a unique target. The expected frame then carries 2 as the mode.
        Engine.Objects.Where(o => o.activeInHierarchy && o.name == "syvelin.Unity.DropDownItem").ElementAt(2).name = "cool";
        Tap("cool");
        Assert.True(Sent(server, "[UChar][108][2]"), server.Log);
        Assert.True(Shows(server, "110 19", () => tuner.GetValue() == 19));
        Assert.True(Shows(server, "108 0", () => mode.selectedItem == 0));
    }

    [Fact]
    public void ChronothermostatSendsModeAndWeekAs673BytesAndShowsTheServersMode()
    {
        using var server = Start();
        ClimateMap();
        var row = Row<syvelin.Unity.Gui.syvelinGui3dEveChronothermostatRowPro>("Chrono thermostat").syvelinController;
        Tap("Chrono thermostat/syvelin.Unity.Button");
        // Only the start of the binary payload is matched here; its full length is checked below.
        Assert.True(Sent(server, "[BinaryData][111][010000A041"), server.Log);   // mode 1, then 20.0 for Monday 00
        Hold("Chrono thermostat/syvelin.Unity.Button");                           // the week editor, on today
        Tap("mondayButton");
        Drag("syvelin.Unity.Object/syvelin.Unity.Slider/_sliderHandler", 30);      // Monday 00 up a step
        Tap("backArrow");
        Assert.True(Sent(server, "[BinaryData][111][010000A441"), server.Log);   // 20.5
        // Exactly two id-111 Write lines must end in "673 bytes": one from the tap and one from
        // leaving the week editor.
        Assert.Equal(2, server.Log.Split('\n').Count(l => l.Contains("[Write][BinaryData][111]") && l.TrimEnd().EndsWith("] 673 bytes")));
        // The push is a leading 00 followed by 168 eight-digit blocks, one per hour of the week (7
        // × 24). With that mode the row's GetValue reads false.
        Assert.True(Shows(server, "111 00" + string.Concat(Enumerable.Repeat("0000A041", 168)), () => !row.GetValue()));
    }
}
