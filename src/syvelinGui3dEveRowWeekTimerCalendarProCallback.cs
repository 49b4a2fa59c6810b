/*
 * Event signature for a week timer calendar row, passing only the sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEveRowWeekTimerCalendarProEvent(syvelinIGui3dEveRowWeekTimerCalendarProController sender);
