/*
 * Declares the delegate types that the Gui3d controls use for their callbacks. Every delegate
 * returns void and takes the raising control as its first parameter, named sender, so one handler
 * can serve several controls and still tell which one fired. All but one type that sender by an
 * interface. The parameters after sender carry the event's data, such as logins, states, indices
 * or dates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// newLogin comes before oldLogin, so a handler must take them in that order. Both are the Login
/// type nested in the concrete syvelinGui3dLoginProController class.
/// </summary>
public delegate void syvelinGui3dLoginProChangeEvent(syvelinIGui3dLoginProController sender, syvelinGui3dLoginProController.Login newLogin, syvelinGui3dLoginProController.Login oldLogin);
public delegate void syvelinGui3dLoginProEvent(syvelinIGui3dLoginProController sender, syvelinGui3dLoginProController.Login login);
/// <summary>
/// The saved graphic state reaches the handler as a plain int, with no enum to limit its values.
/// </summary>
public delegate void syvelinGui3dMeshOnGraphicStateSavedCallback(syvelinIGui3dMesh sender, int state);
public delegate void syvelinGui3dMeshTextOnGraphicStateSavedCallback(syvelinIGui3dMeshText sender, int state);
public delegate void syvelinGui3dMessageBoxProControllerEvent(syvelinIGui3dMessageBoxProController sender);
public delegate void syvelinGui3dNotificationItemProEvent(syvelinIGui3dNotificationItemProController sender);
/// <summary>
/// cancelAll is the only data passed besides the sender.
/// </summary>
public delegate void syvelinGui3dNotificationViewerProEvent(syvelinIGui3dNotificationViewerProController sender, bool cancelAll);
public delegate void syvelinGui3dNumericPadProNumberEvent(syvelinIGui3dNumericPadProController sender);
public delegate void syvelinGui3dPasswordMessageBoxProEvent(syvelinIGui3dPasswordMessageBoxProController sender);
public delegate void syvelinGui3dRemoteScenarioEventSummaryProControllerEvent(syvelinIGui3dRemoteScenarioEventSummaryProController sender);
public delegate void syvelinGui3dRowEventListProControllerEvent(syvelinIGui3dRowEventListProController sender);
public delegate void syvelinGui3dRowGardenProControllerEvent(syvelinIGui3dRowGardenProController sender);
public delegate void syvelinGui3dSliderProEvent(syvelinIGui3dSliderProController sender);
/// <summary>
/// selected and lost are both typed as the base controller interface, so a handler must cast them
/// to reach members of a specific control.
/// </summary>
public delegate void syvelinGui3dTabListOnTabChangeCallback(syvelinIGui3dTabListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);
/// <summary>
/// indices, deltas, positions and rotations arrive as four separate arrays rather than one array of
/// records.
/// </summary>
public delegate void syvelinGui3dTabProChangeEvent(syvelinIGui3dTabProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations);
public delegate void syvelinGui3dTabProEvent(syvelinIGui3dTabProController sender);
/// <summary>
/// This is the one delegate whose sender is the concrete syvelinGui3dTimePickerProController class,
/// not an interface.
/// </summary>
public delegate void syvelinGui3dTimePickerProControllerEvent(syvelinGui3dTimePickerProController sender);
public delegate void syvelinGui3dTimerProControllerEvent(syvelinIGui3dTimerProController sender);
public delegate void syvelinGui3dTimerProControllerEventChange(syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary);
/// <summary>
/// edit comes before summary, and the two have different interface types.
/// </summary>
public delegate void syvelinGui3dTimerProControllerEventEdit(syvelinIGui3dTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEventSummaryProController summary);
public delegate void syvelinGui3dTimingSchedulerProControllerEvent(syvelinIGui3dTimingSchedulerProController sender);
public delegate void syvelinGui3dWindowProResizeEvent(syvelinIGui3dWindowProController sender, List<syvelinIGui3dItem> children);
public delegate void syvelinGui3dYearCalendarProControllerDaySelectedEvent(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button);
public delegate void syvelinGui3dYearCalendarProControllerEvent(syvelinIGui3dYearCalendarProController sender);
/// <summary>
/// eState uses the EGfxState enum nested in the concrete syvelinGui3dButtonProController class. The
/// date and the isTodayDay flag come with the button they belong to.
/// </summary>
public delegate void syvelinGui3dYearCalendarProControllerGfxEvent(syvelinIGui3dYearCalendarProController sender, bool isTodayDay, DateTime date, syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState);
public delegate void syvelinGui3dYearTimerCalendarProControllerEvent(syvelinIGui3dYearTimerCalendarProController sender);
