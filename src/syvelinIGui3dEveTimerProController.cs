/*
 * Weekly timer view that holds named timers and events. AddEvent builds each event from a day
 * mask, hour and minute bytes, a mode byte and a disable flag, and returns an event summary
 * controller. currentTimer and currentDay are settable, and SetEventController links the view to a
 * separate event editor. Event items can carry any object as user data through SetEventUserData
 * and GetEventUserData. The callbacks report back, add, day and timer actions, and events being
 * added, removed, edited or changed in state or mode.
 */
using System;
using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

public interface syvelinIGui3dEveTimerProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    string label { get; set; }
    int currentTimer { get; set; }
    int currentDay { get; set; }
    /// <summary>
    /// Only a getter here, unlike currentDay above.
    /// </summary>
    int currentDayMask { get; }
    void SetEventController(syvelinIGui3dEventProController eventController);
    void SelectToday();
    syvelinIGui3dEveEventSummaryProController AddEvent(int maskDays, byte hours, byte minutes, byte mode, bool disable);
    void RemoveEvent(syvelinIGui3dBaseController oItem);
    void RemoveAllEvents();
    void RemoveAllTimers();
    void AddTimer(string name);
    string GetTimerName(int id);
    void SetEventUserData(syvelinIGui3dBaseController oItem, System.Object userData);
    System.Object GetEventUserData(syvelinIGui3dBaseController oItem);
    void DispatchEvents();
    syvelinGui3dEveTimerProControllerEvent onBackCallback { get; set; }
    syvelinGui3dEveTimerProControllerEvent onAddCallback { get; set; }
    syvelinGui3dEveTimerProControllerEvent onDayCallback { get; set; }
    syvelinGui3dEveTimerProControllerEvent onTimerCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onEventAddCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onEventRemoveCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventEdit onEventEditCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onEventEditValueCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onEventStateCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onEventModeCallback { get; set; }
    syvelinGui3dEveTimerProControllerEventChange onCreateEventSummary { get; set; }
    syvelinGui3dEveTimerProControllerEvent onDayRebuildCallback { get; set; }
    syvelinGui3dEveTimerProControllerEvent onCalendarDaysChangeCallback { get; set; }
    /// <summary>
    /// Holds whole DateTime values chosen in a calendar, next to the day-mask based events.
    /// </summary>
    DateTime[] selectedDateInCalendar { get; set; }
    bool useModeInEvents { get; set; }
}
