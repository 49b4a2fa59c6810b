/*
 * Event signature for the year timer calendar, passing only the sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEveYearTimerCalendarProControllerEvent(syvelinIGui3dEveYearTimerCalendarProController sender);
