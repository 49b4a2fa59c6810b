/*
 * Calendar contract. Its title bar can be moved to the bottom, and it has settable min and max
 * dates plus a read-only current month and selected date. Days can be selected or disabled in
 * batches and the selected days read back, and Draw redraws the view. Callbacks report previous,
 * next, month change, day selection and graphics state.
 */
using UnityEngine;
using System;

public interface syvelinIGui3dYearCalendarProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dTitleBarProController  	titleBar					{ get;  }
	bool			bottomTitleBar		{ get; set; }
	
	DateTime		min					{ get; set; }
	DateTime		max					{ get; set; }
	DateTime 	currentMonthYear	{ get;  }
	DateTime 	selectedDate		{ get;  }
	#endregion
	 
	#region METHODS
	void  					SelectMonthYear				(DateTime date);
	void                     SelectDays                  (DateTime[] days);
	void                     DisableDays                 (DateTime[] days);
    DateTime[]               GetSelectedDays             ();
	
	void                     Draw                        ();
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dYearCalendarProControllerEvent			onPreviousCallback				{ get; set;}
	syvelinGui3dYearCalendarProControllerEvent			onNextCallback					{ get; set;}
	syvelinGui3dYearCalendarProControllerEvent			onChangeMonthCallback			{ get; set;}
	syvelinGui3dYearCalendarProControllerDaySelectedEvent	onDaySelectedCallback			{ get; set;}
	syvelinGui3dYearCalendarProControllerGfxEvent		onGfxStateCallback				{ get; set;}
	#endregion
}
