/*
 * Event editor made of a title bar, a day selector and a numeric pad. It holds a day mask plus
 * hour and minute bytes, and SetDateTime and SetNowDateTime are its date-based setters.
 */
using System;
using UnityEngine;

public interface syvelinIGui3dEventProController : syvelinIGui3dBaseController {
    syvelinIGui3dTitleBarProController titleBar { get; }
    syvelinIGui3dDaysProController days { get; }
    syvelinIGui3dNumericPadProController numericPad { get; }
    int maskDays { get; set; }
    byte hours { get; set; }
    byte minutes { get; set; }
    void SetNowDateTime();
    void SetDateTime(DateTime date);
    syvelinGui3dEventProControllerEvent onBackCallback { get; set; }
    syvelinGui3dEventProControllerEvent onDeleteCallback { get; set; }
    float titleBarSizeY { get; set; }

}
