// Jobs of the logic and edit mode, from the program's start against the stand-in server:
// week timers, force timer, timer calendars, the timer editor, remote scenarios, favourites, EditUI.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditModeTests
{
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

            App.StartLoggedIn(server);
            EditMode(0);
            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            App.Steps(30);
            Assert.Contains("\"08 : 00\"", App.Screen);
            Assert.DoesNotContain("\"07 : 30\"", App.Screen);
            Assert.DoesNotContain("\"18 : 45\"", App.Screen);
        }
    }

    // The values of the force-timer rows on screen, in order.
    static string[] ForceTimerRows() => Engine.Objects.Where(o => o.name == "_rowForceTimer" && o.activeInHierarchy)
        .Select(o => o.GetComponent<syvelinGui3dEveRowForceTimerPro>().syvelinController.componentValue).ToArray();

    // Force timer: periods with a start and an end; timer calendar: days. Each row holds the lamp's value.
    [Theory]
    [InlineData(1, "_forceTimer")]
    [InlineData(2, "_timerCalendar")]
    public void ForceTimerAndTimerCalendarRowsAreSavedAndReadBack(int mode, string popup)
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            EditMode(mode);
            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            App.Steps(10);
            for (int i = 0; i < 3; i++) { Assert.True(App.Tap(popup + "/_titleBar/_btnRight")); App.Steps(5); }
            Assert.True(App.Tap("_rowForceTimer/_deleteButton"));
            App.Steps(5);
            Assert.True(App.Tap("_rowForceTimer/_component"));             // the first period switches the lamp on
            App.Steps(5);
            Assert.True(App.Tap("test/test/_switch"));
            Assert.True(App.Tap("5,5"));
            App.Steps(5);
            Assert.Equal(new[] { "1", "0" }, ForceTimerRows());
            Assert.True(App.Tap(popup + "/_titleBar/_btnLeft"));
            App.Steps(10);
            Assert.Empty(ForceTimerRows());

            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            StandIns.StepUntil(() => ForceTimerRows().Length > 0, 5);
            Assert.Equal(new[] { "1", "0" }, ForceTimerRows());

            Assert.True(App.Tap(popup + "/_titleBar/_btnLeft"));           // the recorded scene's rows, read back, hold its row
            App.Steps(10);
            Assert.True(App.Tap("Technical"));
            App.Steps(60);
            Assert.True(App.Tap("Scenes"));
            App.Steps(60);
            Assert.True(App.Tap("_zoomableContainer/Recorded scene"));
            App.Steps(10);
            Assert.True(App.Tap(popup + "/_titleBar/_btnRight"));
            App.Steps(5);
            Assert.True(App.Tap(popup + "/_titleBar/_btnLeft"));
            App.Steps(10);
            Assert.True(App.Tap("_zoomableContainer/Recorded scene"));
            Assert.True(StandIns.StepUntil(() => GameObject.Find("_rowForceTimer/_component/Recorded scene") != null, 5));
        }
    }

    // The path of a calendar's day cell that shows the given text (cells are named by their index).
    static string Day(string calendar, string text) => calendar + "/" + Engine.ChildrenOf(GameObject.Find(calendar).transform)
        .First(c => Engine.ChildrenOf(c).Any(t => t.GetComponent<TextMesh>()?.text == text)).name;

    static DateTime NextMonth => new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);

    static syvelin.Eden.SceneWeekTimerCollectionCalendar Calendar(string id) =>
        ((syvelin.Eden.SceneGraph.WeekTimerCalendar)msUtility.eveController.scene.GetComponentByReference(id)).timersCalendar;

    // Year timer calendars: next month's days given to their (non-default) week, saved as the component's value.
    [Fact]
    public void YearTimerCalendarDaysAreSavedAndShownAtTheNextLogin()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            Assert.True(App.Tap("_horizontalList/_driver/Climate"));
            App.Steps(30);
            foreach (var (name, days) in new[] { ("Lamp calendar", new[] { "10", "20" }), ("Year calendar", new[] { "15" }) })
            {
                Assert.True(App.Tap("_zoomableContainer/" + name));
                App.Steps(30);
                Assert.True(App.Tap(name + "/_yearCalendar/_titleBar/_btnRight"));
                App.Steps(10);
                foreach (string d in days) Assert.True(App.Tap(Day(name + "/_yearCalendar", d)));
                Assert.True(App.Tap(name + "/_titleBar/_btnLeft"));
                App.Steps(10);
            }

            App.StartLoggedIn(server);
            var next = NextMonth;
            Assert.Equal("Holiday", Calendar("711").GetWeekTimerNameByIndex(0));
            Assert.Equal(new[] { next.AddDays(9), next.AddDays(19) }, Calendar("711").GetTimerDaysByIndex(0).OrderBy(d => d));
            Assert.Equal("Week B", Calendar("712").GetWeekTimerNameByIndex(0));
            Assert.Equal(new[] { next.AddDays(14) }, Calendar("712").GetTimerDaysByIndex(0));

            // Days removed by the server while the popup is open are not written back on Back.
            Assert.True(App.Tap("_horizontalList/_driver/Climate"));
            App.Steps(30);
            Assert.True(App.Tap("_zoomableContainer/Lamp calendar"));
            App.Steps(30);
            server.Control("set 711 {\"timers\":[{\"tid\":\"703\",\"days\":[" + next.AddDays(14).ToString("yyyyMMdd") + "]}]}");
            Assert.True(StandIns.StepUntil(() => Calendar("711").GetTimerDaysByIndex(0).Count == 1, 5));
            Assert.True(App.Tap("Lamp calendar/_titleBar/_btnLeft"));
            App.Steps(10);
            Assert.Equal(new[] { next.AddDays(14) }, Calendar("711").GetTimerDaysByIndex(0));
        }
    }

    // The week timer's calendar of days (LDT Timer days_set), read back when the timer is opened again (days_get).
    [Fact]
    public void WeekTimerCalendarDaysAreSentAndReadBack()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            EditMode(0);
            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            App.Steps(10);
            Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnOption"));
            App.Steps(10);
            Assert.True(App.Tap("_calendar/_titleBar/_btnRight"));
            App.Steps(10);
            Assert.True(App.Tap(Day("_timer_Lamp/_calendar", "05")));
            Assert.True(App.Tap(Day("_timer_Lamp/_calendar", "25")));
            Assert.True(App.Tap("_calendarConfirmButton"));
            App.Steps(10);
            Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnLeft"));
            App.Steps(10);

            Assert.True(App.Tap("_zoomableContainer/Lamp"));
            var timer = GameObject.Find("_timer_Lamp").GetComponent<syvelinGui3dEveTimerPro>().syvelinController;
            Assert.True(StandIns.StepUntil(() => timer.selectedDateInCalendar.Length > 0, 5));
            var next = NextMonth;
            Assert.Equal(new[] { next.AddDays(4), next.AddDays(24) }, timer.selectedDateInCalendar.OrderBy(d => d));
        }
    }

    // The map user's Scenes map (Technical / Scenes): Good night, Recorded scene, Favourites, Timer editor,
    // Irrigation zone 1 among others.
    static void ScenesMap(StandIns.Server server)
    {
        App.StartLoggedIn(server);
        Assert.True(App.Tap("Technical"));
        App.Steps(60);
        Assert.True(App.Tap("Scenes"));
        App.Steps(60);
    }

    static string Value(string id) => msUtility.eveController.scene.GetComponentByReference(id).ValueToString();

    // Recorded in edit mode Recording (the scenario's record option; a long press on it saves), listed from the
    // server, and played by the server.
    [Fact]
    public void RemoteScenarioIsRecordedListedAndPlayed()
    {
        using (var server = new StandIns.Server())
        {
            ScenesMap(server);
            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            App.Steps(10);
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnRight"));
            App.Steps(10);
            Assert.Equal(EEditMode.Recording, msUtility.editMode);
            Assert.True(App.Tap("Irrigation zone 1/_switch"));
            App.Steps(10);
            Assert.True(App.Tap("_zoomableContainer/Good night"));
            App.Steps(10);
            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            App.Steps(10);
            Assert.Equal(EEditMode.Normal, msUtility.editMode);
            Assert.True(App.Tap("Irrigation zone 1/_switch"));
            Assert.True(StandIns.StepUntil(() => Value("162") == "0", 5));

            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            Assert.True(StandIns.StepUntil(() => GameObject.Find("_timingScheduler/list/_driver/event_summary_Good night") != null, 5));
            Assert.NotNull(GameObject.Find("_timingScheduler/list/_driver/event_summary_Irrigation zone 1"));
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnLeft"));
            App.Steps(10);

            Assert.True(App.Tap("Recorded scene/syvelin.Unity.Button"));
            Assert.True(StandIns.StepUntil(() => Value("162") == "1", 5));

            // Recorded again with no step: saved empty, so the list shows no step.
            Assert.True(StandIns.StepUntil(() => Value("131") == "0", 5));
            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            App.Steps(10);
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnRight"));
            App.Steps(10);
            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            App.Steps(10);
            Assert.True(App.LongPress("Recorded scene/syvelin.Unity.Button"));
            App.Steps(30);
            Assert.NotNull(GameObject.Find("_timingScheduler/list/_driver"));
            Assert.Null(GameObject.Find("_timingScheduler/list/_driver/event_summary_Good night"));
        }
    }

    // The favourites shown on the favourites component's page.
    static string[] Favourites()
    {
        Assert.True(App.Tap("Favourites/_favoritesButton"));
        App.Steps(10);
        return Engine.ChildrenOf(GameObject.Find("_timingScheduler/list/_driver").transform).Select(t => t.name).Where(n => n.StartsWith("event_summary_")).ToArray();
    }

    // A favourite removed on the favourites page, one added in edit mode Favorites: saved as the favourites
    // component's value and shown on its page at the next login.
    [Fact]
    public void FavouritesAreRemovedAddedAndShownAtTheNextLogin()
    {
        using (var server = new StandIns.Server())
        {
            ScenesMap(server);
            Assert.Equal(new[] { "event_summary_Lamp", "event_summary_Door bell" }, Favourites());
            Assert.True(App.Swipe("event_summary_Door bell/Door bell", -200, 0));
            Assert.True(App.Tap("event_summary_Door bell/Door bell/syvelin.Unity.Image"));
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnLeft"));
            App.Steps(10);

            Assert.Equal(new[] { "event_summary_Lamp" }, Favourites());
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnRight"));
            App.Steps(10);
            Assert.Equal(EEditMode.Favorites, msUtility.editMode);
            Assert.True(App.Tap("_zoomableContainer/Good night"));
            Assert.True(App.Tap("Irrigation zone 1/_switch"));
            Assert.True(App.Tap("_zoomableContainer/Irrigation"));            // a favourite the page cannot show
            Assert.True(App.Tap("Favourites/_favoritesButton"));
            App.Steps(10);
            Assert.Equal(EEditMode.Normal, msUtility.editMode);

            ScenesMap(server);
            Assert.Equal(new[] { "event_summary_Lamp", "event_summary_Good night", "event_summary_Irrigation zone 1" }, Favourites());
            Assert.True(App.Tap("_timingScheduler/_titleBar/_btnLeft"));
            Assert.Contains("{\"id\":\"161\"}", Value("132"));                 // kept by the page's save
        }
    }

    static string TimerEditorValue => ((syvelin.Eden.SceneGraph.TimerEditor)msUtility.eveController.scene.GetComponentByReference("148")).value;

    // The timer editor component: its button writes a new value and opens the week timer of the component
    // it edits (the lamp); events added there come back at the next login.
    [Fact]
    public void TimerEditorOpensTheLampsWeekTimer()
    {
        using (var server = new StandIns.Server())
        {
            ScenesMap(server);
            Assert.Equal("", TimerEditorValue);
            Assert.True(App.Tap("Timer editor/syvelin.Unity.Button"));
            App.Steps(10);
            foreach (string time in new[] { "0900", "2130" })
            {
                Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnRight"));
                App.Steps(10);
                EventTime(time);
            }
            Assert.True(App.Tap("_timer_Lamp/_titleBar/_btnLeft"));
            App.Steps(10);
            string written = TimerEditorValue;
            Assert.True(Guid.TryParse(written, out _));

            ScenesMap(server);
            Assert.Equal(written, TimerEditorValue);
            Assert.True(App.Tap("Timer editor/syvelin.Unity.Button"));
            App.Steps(10);
            Assert.Contains("\"09 : 00\"", App.Screen);
            Assert.Contains("\"21 : 30\"", App.Screen);
        }
    }

    // Edit mode EditUI: a row renamed, kept in <serial>_localUI.eden and shown when the program starts again.
    [Fact]
    public void RenamedRowIsShownAtTheNextLogin()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "classic");
            Assert.True(App.Tap("Rooms"));
            App.Steps(30);
            Assert.True(App.Tap("Living room"));
            App.Steps(30);
            EditMode(3);
            Assert.True(App.Tap("Lamp/_switch"));
            App.Steps(10);
            Assert.True(App.Tap("_componentName"));
            Engine.SetKey("backspace", true);
            for (int i = 0; i < 4; i++) App.Type("\b");
            Engine.SetKey("backspace", false);
            App.Type("Hall lamp");
            App.Key("return");
            Assert.True(App.Tap("5,5"));                                   // closes the edit panel
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(syvelin.Globals.DirectoryUserData, "STANDIN0001_localUI.eden")));

            App.Restart();
            Assert.True(StandIns.StepUntil(() => GameObject.Find("mainList") != null));
            App.Steps(30);
            Assert.True(App.Tap("Rooms"));
            App.Steps(30);
            Assert.True(App.Tap("Living room"));
            App.Steps(30);
            Assert.NotNull(GameObject.Find("Hall lamp/_switch"));
        }
    }
}
