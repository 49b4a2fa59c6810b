using System.Linq;
using Xunit;
using Xunit.Abstractions;

public class LogicTests1
{
    readonly ITestOutputHelper output;
    public LogicTests1(ITestOutputHelper output) { this.output = output; }

    // The edit-mode menu (long press on home) and one of its buttons: 0 Timer, 1 ForceTimer, 2 TimerCalendar, 3 EditUI, 4 Info.
    static void EditMode(int button)
    {
        Assert.True(App.LongPress("_homeButton"));
        App.Steps(10);
        Assert.True(App.Tap("_editMode/_buttonMatrix/" + button));
        App.Steps(10);
    }

    // In the open event editor: the time typed on its pad, then back (which accepts it).
    static void EventTime(string hhmm)
    {
        foreach (char d in hhmm) Assert.True(App.Tap("_eventController/_numericPad/" + d));
        Assert.True(App.Tap("_eventController/_titleBar/_btnLeft"));
        App.Steps(30);
    }

    [Fact]
    public void WeekTimerEventsAreAddedChangedAndRemovedAndComeBackAtTheNextLogin()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            EditMode(0);
            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            App.Steps(30);
            foreach (string time in new[] { "0730", "1845" })
            {
                Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnRight"));
                App.Steps(10);
                EventTime(time);
            }
            Assert.Contains("\"07 : 30\"", App.Screen);
            Assert.Contains("\"18 : 45\"", App.Screen);
            Assert.True(App.Tap("_list/_driver/_eventSummary"));          // the first: 07:30, removed
            App.Steps(10);
            Assert.True(App.Tap("_eventController/_titleBar/_btnRight"));
            App.Steps(30);
            Assert.True(App.Tap("_list/_driver/_eventSummary"));          // 18:45 changed to 08:00
            App.Steps(10);
            EventTime("0800");
            Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnLeft"));
            Assert.True(App.LongPress("_homeButton"));                  // out of timer mode
            UnityEngine.Engine.Quit();

            App.StartLoggedIn(server);
            EditMode(0);
            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            App.Steps(30);
            output.WriteLine(App.Screen);
            output.WriteLine(server.Log);
            Assert.Contains("\"08 : 00\"", App.Screen);
            Assert.DoesNotContain("\"07 : 30\"", App.Screen);
            Assert.DoesNotContain("\"18 : 45\"", App.Screen);
        }
    }
}
