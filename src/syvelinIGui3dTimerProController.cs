/*
 * Timer editor contract. Named timers are added, all removed, and named by index. Within them,
 * events are added for a day mask, hours and minutes with a disabled flag, then removed, tagged
 * with user data and dispatched. The current timer and day are settable, while currentDayMask is
 * read-only. Callbacks cover back, add, day choice and rebuild, timer choice, and event add,
 * remove, edit, value edit and state changes.
 */
using UnityEngine;

public interface syvelinIGui3dTimerProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	string   				label						{ get; set; }
	int      				currentTimer				{ get; set; }
	int      				currentDay					{ get; set; }
	int      				currentDayMask				{ get;  }
	#endregion
	 
	#region METHODS
	void						SetEventController			(syvelinIGui3dEventProController eventController);
	void						SelectToday					();
	syvelinIGui3dEventSummaryProController AddEvent			(int maskDays, byte hours, byte minutes, bool disable);
	void						RemoveEvent					(syvelinIGui3dBaseController oItem);
	void						RemoveAllEvents				();
	void     				RemoveAllTimers				();
	void     				AddTimer					(string name);
	string   				GetTimerName				(int id);
	/// <summary>
	/// User data is stored against an item as a plain object, so a caller must cast the result of
	/// GetEventUserData back to its own type.
	/// </summary>
	void						SetEventUserData			(syvelinIGui3dBaseController oItem, System.Object userData);
	System.Object			GetEventUserData			(syvelinIGui3dBaseController oItem);
	void						DispatchEvents				();
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dTimerProControllerEvent	onBackCallback						{ get; set; }
	syvelinGui3dTimerProControllerEvent	onAddCallback						{ get; set; }
	syvelinGui3dTimerProControllerEvent	onDayCallback						{ get; set; }
	syvelinGui3dTimerProControllerEvent	onDayRebuildCallback				{ get; set; }
	syvelinGui3dTimerProControllerEvent	onTimerCallback						{ get; set; }
	syvelinGui3dTimerProControllerEventChange	onEventAddCallback			{ get; set; }
	syvelinGui3dTimerProControllerEventChange	onEventRemoveCallback		{ get; set; }
	syvelinGui3dTimerProControllerEventEdit		onEventEditCallback			{ get; set; }
	syvelinGui3dTimerProControllerEventChange	onEventEditValueCallback	{ get; set; }
	syvelinGui3dTimerProControllerEventChange	onEventStateCallback		{ get; set; }
	
	#endregion
}
