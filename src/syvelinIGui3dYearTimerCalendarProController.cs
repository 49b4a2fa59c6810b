/*
 * Timer calendar contract that pairs a title bar with a year calendar. Named timers are added,
 * cleared, counted and named by index. Each timer's days can be read as strings or as DateTimes,
 * and set from year, month and day numbers or from a DateTime. Callbacks report back, options and
 * timer choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public interface syvelinIGui3dYearTimerCalendarProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dTitleBarProController  	titleBar				{ get;  }
	syvelinIGui3dYearCalendarProController  calendar				{ get;  }
	
	string   				label						{ get; set; }
	int      				currentTimer				{ get; set; }
	
	int						timersCount					 { get; }
	
	#endregion
	
	#region METHODS
	void     				RemoveAllTimers				();
	void     				AddTimer					(string name);
	string   				GetTimerName				(int id);
	List<string> 			GetTimerDays				(int id);
	List<DateTime>			GetTimerDays2				(int id);
	void 					SetTimerDay					(int id, UInt16 year, Byte month, Byte day);
	void 					SetTimerDay					(int id, DateTime date);
	void  					SelectMonthYear				(DateTime date);
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dYearTimerCalendarProControllerEvent	onBackCallback		{ get; set; }
	syvelinGui3dYearTimerCalendarProControllerEvent	onOptionsCallback	{ get; set; }
	syvelinGui3dYearTimerCalendarProControllerEvent	onTimerCallback		{ get; set; }
	#endregion
}
