/*
 * Yearly timer calendar that keeps named timers, each with its own days, with currentTimer as a
 * settable index and a title bar and year calendar exposed. SetTimerDay takes either year, month
 * and day parts or a DateTime. GetTimerDays returns a timer's days as strings, and GetTimerDays2
 * returns them as DateTime values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveYearTimerCalendarProController : syvelinIGui3dBaseController {
    syvelinIGui3dTitleBarProController titleBar { get; }
    syvelinIGui3dYearCalendarProController calendar { get; }
    string label { get; set; }
    int currentTimer { get; set; }
    int timersCount { get; }
    void RemoveAllTimers();
    void AddTimer(string name);
    string GetTimerName(int id);
    List<string> GetTimerDays(int id);
    List<DateTime> GetTimerDays2(int id);
    void SetTimerDay(int id, System.UInt16 year, byte month, byte day);
    void SetTimerDay(int id, DateTime date);
    void SelectMonthYear(DateTime date);
    syvelinGui3dEveYearTimerCalendarProControllerEvent onBackCallback { get; set; }
    syvelinGui3dEveYearTimerCalendarProControllerEvent onOptionsCallback { get; set; }
    syvelinGui3dEveYearTimerCalendarProControllerEvent onTimerCallback { get; set; }

}
