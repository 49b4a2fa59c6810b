/*
 * Keeps one shutter scene node and its row widget in step both ways. Node value changes appear as
 * button states, and button presses are written back to the node. Changes that start in the model
 * are forwarded to the client controller. A click on the row is routed by the global edit mode at
 * click time: it opens a weekly timer editor, attaches an edit-UI controller, adds a favorite, or
 * opens a force-timer or calendar-timer list. Server replies come back through handlers on the
 * scene's logic data tunnel, attached only while the matching screen is open, and Destroy detaches
 * what is still attached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;  
using System.Linq;  

using UnityEngine;

using syvelin;


public class shutterMVController : IBaseMVController {

    /// <summary>
    /// The mirrored node; set once by the constructor and cleared by Destroy, after which
    /// referenceID reports "-1" and isValid is false.
    /// </summary>
    private syvelin.Eden.SceneGraph.Shutter _shutterNode      = null;
    /// <summary>
    /// Receives node values and timers whose change came from the model side (EChanger.Model), so
    /// they can be dispatched.
    /// </summary>
    private syvelin.Eden.IEveClientController _eve              = null;
    /// <summary>
    /// The row widget for this shutter; its label, layer and icons are also copied onto every
    /// screen and cloned row this controller creates.
    /// </summary>
    private syvelinIGui3dEveRowShutterProController _shutterGfx = null;


    // Time Program
    private syvelinIGui3dEveTimerProController  _timerGfx       = null;

    // Force Timer and Calendar Timer
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx = null;

    /// <summary>
    /// Working copy of the node's week timers, rebuilt when the timer editor opens and on every
    /// Core timer change. Editor handlers look a week up here by the editor's currentTimer index,
    /// mutate that week, then push it back with SetTimer.
    /// </summary>
    private syvelin.Eden.SceneWeekTimerCollection timers        = null;
    /// <summary>
    /// Optional; the EditUI removal refresh, the Favorites add and the Favorites highlight in
    /// onChangeEditMode each skip their use of it when it is null.
    /// </summary>
    private msSceneController _msSceneController            = null;


#region Properties

	public syvelin.Eden.SceneGraph.Shutter ShutterNode { get { return this._shutterNode; } }
    public syvelin.Eden.IEveClientController Eve { get { return this._eve; } }
	public syvelinIGui3dEveRowShutterProController ShutterGfx { get { return this._shutterGfx; } }
    /// <summary>
    /// Same object as ShutterGfx, exposed under the base controller type.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx { get { return this._shutterGfx; } }

    /// <summary>
    /// Falls back to "-1" when there is no node, which includes any time after Destroy.
    /// </summary>
    public string referenceID { 
        get { 
            if (this._shutterNode != null) {
                return this._shutterNode.reference;
            }

            return "-1";
        } 
    }

    public syvelin.Eden.SceneGraph.Base nodeBase { get { return _shutterNode; } }
	
#endregion

#region Constructor
	
	/// <summary>
	/// Every argument may be null; node wiring happens only when both the node and the row are
	/// present, and the scene controller is only ever null-checked before use.
	/// </summary>
	public shutterMVController(syvelin.Eden.SceneGraph.Shutter shutterNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowShutterProController shutterGfx, msSceneController msSceneController = null ){
	
		_shutterNode 	= shutterNode;
		_eve           	= eve;
		_shutterGfx 	= shutterGfx;
        _msSceneController = msSceneController;

        // Applies the current mode once before subscribing, so the row starts in the right
        // timer-mode state; the subscription then tracks later mode changes until Destroy removes
        // it.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

		// With either the node or the row missing, none of the node callbacks are attached, and
		// the removals in Destroy then do nothing.
		if( _shutterNode != null && _shutterGfx != null ){

			// Copies the node's bold flag, waiting state and timed flag onto the row once; later
			// changes to the waiting state and timed flag arrive through the value and timer
			// callbacks.
			_shutterGfx.baseItemRow.boldText = _shutterNode.boldText;
            _shutterGfx.isFeedbackBarVisible = _shutterNode.isWaitingResponse;

            _shutterNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _shutterNode.onValueChangeCallback += onValueChangeCallback;

            _shutterGfx.baseItemRow.isTimed = _shutterNode.isTimed;



            // Node value to button state: Close shows Downwards, Open shows Upwards, Stop shows
            // Stop. Any other value leaves the widget as it is. The same mapping is repeated in
            // onValueChangeCallback and in the force-timer add handlers.
            if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Close) {
                _shutterGfx.SetValue((int)EBtnShutterProStatus.Downwards);
            } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Open) {
                _shutterGfx.SetValue((int)EBtnShutterProStatus.Upwards);
            } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Stop) {
                _shutterGfx.SetValue((int)EBtnShutterProStatus.Stop);
            }
            
            // Inverse mapping for user input: the button state read back from the widget becomes
            // the node value. A state outside the three known ones writes nothing to the node.
            _shutterGfx.onValueChangeCallback += (sender) => {
                int currentValue = sender.GetValue();
                if (currentValue == (int)EBtnShutterProStatus.Downwards) {
                    _shutterNode.SetValue(syvelin.Eden.SceneGraph.EShutterValue.Close);
                }else if(currentValue == (int)EBtnShutterProStatus.Stop){
                    _shutterNode.SetValue(syvelin.Eden.SceneGraph.EShutterValue.Stop);
                } else if (currentValue == (int)EBtnShutterProStatus.Upwards) {
                    _shutterNode.SetValue(syvelin.Eden.SceneGraph.EShutterValue.Open);
                }
            };
            
			// Clicks on the row go to onBuildOptions, which decides from msUtility.editMode at
			// that moment what the click opens.
			_shutterGfx.onClickComponentCallback += onBuildOptions;

            _shutterNode.onTimerChangeCallback += onTimerChange;
            // Runs after every handler above is attached, so any behaviour callback it raises
            // already reaches this controller.
            _shutterNode.ComputeGuiBehaviour();
		}
	}
	
#endregion

#region Destructor
	
	/// <summary>
	/// Detaches the edit-mode and node callbacks, closes any timer screen that is still open, then
	/// clears the references. The tunnel handlers are removed before _shutterNode is nulled because
	/// they are reached through _shutterNode.scene.
	/// </summary>
	public void Destroy(){
	
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_shutterNode != null) {
            _shutterNode.onValueChangeCallback -= onValueChangeCallback;
            _shutterNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _shutterNode.onTimerChangeCallback -= onTimerChange;
		}

        if (_timerGfx != null) {
            // The calendar reply handler exists only while the weekly timer screen is open, so it
            // is detached together with that screen.
            _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
		    UnityEngine.Object.Destroy( _timerGfx.item.gameObject );
		    _timerGfx = null;
        }

        if (_forceTimerGfx != null) {

            // _forceTimerGfx is shared by the ForceTimer and TimerCalendar screens, so both reply
            // handlers are removed. Removing a delegate that was never added leaves a C# event
            // unchanged.
            _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;

            UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }

        

		// With these cleared, isValid returns false and onValueChangeCallback ignores any late
		// value notification.
		_eve 		= null;
		_shutterNode	= null;
		_shutterGfx 	= null;
	}
	
#endregion

#region Core
    /// <summary>
    /// Forwards a frame update to the row; does nothing once Destroy has cleared it.
    /// </summary>
    public void UpdatePresentation() {
		if( _shutterGfx != null ){ _shutterGfx.Update(); }
	}
    #endregion

#region Callbacks
    /// <summary>
    /// Copies the node's hide and disable flags onto the row widget.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
        _shutterGfx.IsHide = sender.isHide;
        _shutterGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// Core marks a change reported from the backend, which is shown on the row together with the
    /// node's waiting state. Model marks a local change, which is dispatched through _eve with the
    /// feedback bar switched on; a later Core change sets the bar again from isWaitingResponse.
    /// </summary>
    private void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger) {

        if (!isValid()) {
            return;
        }

        // Only the Core branch reads this Shutter-typed reference; the Model branch passes the
        // base sender straight to the dispatcher.
        syvelin.Eden.SceneGraph.Shutter senders = sender as syvelin.Eden.SceneGraph.Shutter;

        switch (eChanger) {
            case syvelin.Eden.SceneGraph.EChanger.Core:
                _shutterGfx.isFeedbackBarVisible = senders.isWaitingResponse;
                if (senders.value == syvelin.Eden.SceneGraph.EShutterValue.Close) {
                    _shutterGfx.SetValue((int)EBtnShutterProStatus.Downwards);
                }else if(senders.value == syvelin.Eden.SceneGraph.EShutterValue.Open){
                    _shutterGfx.SetValue((int)EBtnShutterProStatus.Upwards);
                }else if(senders.value == syvelin.Eden.SceneGraph.EShutterValue.Stop){
                    _shutterGfx.SetValue((int)EBtnShutterProStatus.Stop);
                }
                break;
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _shutterGfx.isFeedbackBarVisible = true;
                break;
        }

    }
    /// <summary>
    /// Each branch builds its own screen or controller from scratch on every click. Calls that send
    /// requests are preceded by the subscription that receives the reply.
    /// </summary>
    private void onBuildOptions() {
		switch( msUtility.editMode ) {
            case EEditMode.Timer:
                {
                    // Snapshot taken on open; all editor handlers below edit this copy rather than
                    // the node's own collection.
                    timers = new syvelin.Eden.SceneWeekTimerCollection(_shutterNode.GetTimers());


                    // The screen name is the row label prefixed with "_timer_".
                    _timerGfx = msFactory.CreateTimer("_timer_" + _shutterGfx.baseItemRow.label);
                    // Full app size, aligned to the screen, with z set to -1; the screen-changed
                    // handler repeats these three steps so the layout survives a resize.
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    _timerGfx.item.onScreenChangedCallback += (float w, float h) => {
                        _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    };
                    _timerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                        _timerGfx.item.layer = Obj.layer;
                    };
                    _timerGfx.item.onTransparencyCallback += (float transparency) => {
                        _timerGfx.item.transparency = transparency;
                    };
                    // The layer and label come from the row; the later layer and transparency
                    // callbacks keep the screen following its own item's changes.
                    _timerGfx.item.layer = _shutterGfx.item.layer;
                    _timerGfx.label = _shutterGfx.baseItemRow.label;

                    // Passes the global sunrise/sunset flag so the editor knows whether event
                    // modes are offered.
                    _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                    // One editor tab per named week timer, in the order the node returns them;
                    // currentTimer 0 selects the first, and every handler below ignores an index
                    // of -1.
                    foreach (string valueName in _shutterNode.GetTimers().GetAllTimersWeekNames()) {
                        _timerGfx.AddTimer(valueName);
                    }
                    _timerGfx.currentTimer = 0;


                    // Day Select | Add a event when a user have selected a day
                    // ----------------------------------------------------------------------
                    syvelinGui3dEveTimerProControllerEvent onDayCallback = (sender) => {
                        // Add events in selected days

                        if (sender.currentTimer > -1) {
                            // For the selected tab and day mask, each matching model event becomes
                            // a summary row. The event is stored as user data on the summary so
                            // the edit and remove handlers can find it again.
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null) {
                                List<syvelin.Eden.SceneWeekTimer.Event> events = timerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);
                                for (int i = 0; i < events.Count; ++i) {
                                    syvelin.Eden.SceneWeekTimer.Event evt = events[i];
                                    // The last argument is true when bit 128 of the event's mask
                                    // is clear. That matches the handlers below, which clear that
                                    // bit for disabled summaries. Example: mask 131 passes false,
                                    // mask 3 passes true.
                                    syvelinIGui3dEveEventSummaryProController summaryEvent = sender.AddEvent(evt.daysMask, evt.hour, evt.minutes, evt.mode, (evt.daysMask & 128) == 128 ? false : true);
                                    sender.SetEventUserData(summaryEvent, evt);

                                    // Stored values are decimal strings; events created in this
                                    // editor start with "0".
                                    byte value = byte.Parse(evt.value);
                                    // Clone of the row showing the event's value, added to the
                                    // summary as its control.
                                    syvelinIGui3dEveRowShutterProController item = CloneComponent();

                                    item.SetValue(value);
                                    summaryEvent.AddComponent(item);
                                    summaryEvent.Update();
                                }
                            }
                        }
                    };
                    // Day selection and day rebuild share one handler, so both repaint the event
                    // list the same way.
                    _timerGfx.onDayCallback += onDayCallback;
                    _timerGfx.onDayRebuildCallback += onDayCallback;


                    // Add a Event in the Model and in the Graphics
                    _timerGfx.onCreateEventSummary += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {

                        // New event from a summary. Bit 128 is set when the summary is enabled.
                        // Example: maskDays 5 enabled gives 5 | 128 = 133, while disabled it stays
                        // 5. Seconds are 0 and the value starts at "0".
                        if (sender.currentTimer > -1) {
                            byte daysMask = (byte)summary.maskDays;
                            daysMask = (byte)(daysMask | (summary.disable == true ? 0 : 128));

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                // The returned event is stored on the summary before the week is
                                // pushed, so later edits of this summary can find it.
                                syvelin.Eden.SceneWeekTimer.Event evt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, daysMask, summary.mode, "0");
                                sender.SetEventUserData(summary, evt);

                                // Pushes the whole mutated week to the node; the same step ends
                                // every editing handler here.
                                _shutterNode.SetTimer(timerWeek);

                            }
                        }
                    };

                    // Remove a Event in the Model
                    _timerGfx.onEventRemoveCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {

                        // Removes the event tied to the summary. A summary without stored user
                        // data is skipped and nothing is pushed.
                        if (sender.currentTimer > -1) {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                // User data holds the event stored by the day or create handlers.
                                syvelin.Eden.SceneWeekTimer.Event evt = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evt != null) {
                                    timerWeek.RemoveEvent(evt);
                                    _shutterNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // Edit Event
                    _timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) => {

                        // Times and days come from the edit panel, the enabled bit from the
                        // summary. The old event is removed and a new one is added with the old
                        // value, and the summary is re-pointed at the new event. Without that
                        // re-pointing, a later edit would look up an event already removed from
                        // the week.
                        if (sender.currentTimer > -1) {
                            // The mask is read from the edit panel here, while the state and mode
                            // handlers read it from the summary.
                            int daysMask = edit.maskDays;

                            if (summary.disable == true) {
                                daysMask &= ~128;
                            } else {
                                daysMask |= 128;
                            }

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                syvelin.Eden.SceneWeekTimer.Event evt = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evt != null) {
                                    string value = evt.value;
                                    timerWeek.RemoveEvent(evt);

                                    evt = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, summary.mode, value);
                                    sender.SetEventUserData(summary, evt);


                                    _shutterNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Edit Event Value
                    _timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {

                        // Only the value changes here: hour, minute and the full stored mask are
                        // kept from the old event, and the value is taken from summary.GetValue().
                        if (sender.currentTimer > -1) {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                syvelin.Eden.SceneWeekTimer.Event evt = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evt != null) {
                                    byte hour = evt.hour;
                                    byte minute = evt.minutes;
                                    byte daysMask = evt.daysMask;

                                    timerWeek.RemoveEvent(evt);

                                    evt = timerWeek.AddEvent(hour, minute, 0, daysMask, summary.mode, summary.GetValue());
                                    sender.SetEventUserData(summary, evt);


                                    _shutterNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Edit Event State
                    _timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {

                        // Toggles enabled state by recomputing bit 128 from summary.disable.
                        // Example: maskDays 5 with disable false becomes 133, and 133 with disable
                        // true becomes 5. The old event's value is carried over.
                        if (sender.currentTimer > -1) {
                            int daysMask = summary.maskDays;

                            if (summary.disable == true) {
                                daysMask &= ~128;
                            } else {
                                daysMask |= 128;
                            }

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                syvelin.Eden.SceneWeekTimer.Event evt = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evt != null) {
                                    string value = evt.value;
                                    timerWeek.RemoveEvent(evt);

                                    evt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, value);
                                    sender.SetEventUserData(summary, evt);


                                    _shutterNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Edit Event Mode !!
                    _timerGfx.onEventModeCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {

                        // Same replace pattern as the state handler; summary.mode supplies the new
                        // mode and the mask bit is recomputed the same way.
                        if (sender.currentTimer > -1) {
                            int daysMask = summary.maskDays;

                            if (summary.disable == true) {
                                daysMask &= ~128;
                            } else {
                                daysMask |= 128;
                            }

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null) {

                                syvelin.Eden.SceneWeekTimer.Event evt = (syvelin.Eden.SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evt != null) {
                                    string value = evt.value;
                                    timerWeek.RemoveEvent(evt);

                                    evt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, value);
                                    sender.SetEventUserData(summary, evt);


                                    _shutterNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };


                    // Assigned with = so it replaces any earlier back handler. It detaches the
                    // calendar reply handler, then destroys the screen and clears the field so the
                    // other callbacks skip it.
                    _timerGfx.onBackCallback = (syvelinIGui3dEveTimerProController sender) => {
                        _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;

                        UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };


                    // This function is called when the user change the days in calendar
                    // ----------------------------------------------------------------------
					_timerGfx.onCalendarDaysChangeCallback += (syvelinIGui3dEveTimerProController sender) => {
                        // Builds a JSON-style array of quoted invariant-culture date strings for
                        // the selected calendar days.
                        DateTime[] arrayOfDates = sender.selectedDateInCalendar;

                        string days_set = "[";

                        foreach (DateTime data in arrayOfDates) {
                            days_set += "\"" + data.ToString(CultureInfo.InvariantCulture) + "\",";
                        }
                        // Drops the trailing comma. Example: two dates give ["d1","d2",] before
                        // the trim and ["d1","d2"] after it, and no dates give "[]".
                        if (arrayOfDates != null && arrayOfDates.Length > 0) {
                            days_set = days_set.Substring(0, days_set.Length - 1);
                        }
                        days_set += "]";

                        // ------------------------------------------------

                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("days_set", days_set);

                        // send message
                        LogicDataTunnelProtocol logic_message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, param);
                        msUtility.logicDataTunnelManager().SendMessage(logic_message);
                    };




                    // Here hide or show the day
                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                    // Back and delete both just hide the event panel; it is reused rather than
                    // recreated.
                    oEventGfx.onBackCallback += (senders) => {
                        oEventGfx.item.Show(false, true);
                    };
                    oEventGfx.onDeleteCallback += (syvelinIGui3dEventProController senders) => {
                        oEventGfx.item.Show(false, true); 
                    };
                    // Width follows the camera's world view, height the app height, and z sits 0.1
                    // below the timer screen's z so the two keep a fixed layering after every
                    // resize.
                    oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx.item.onScreenChangedCallback = (float w, float h) => {
                        oEventGfx.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    // Starts inactive; the timer editor receives it next and shows it when an
                    // event is edited.
                    oEventGfx.item.isActive = false;

                    _timerGfx.SetEventController(oEventGfx);
                    oEventGfx.Update();

                    // Today is selected before the events are cleared and dispatched, so the
                    // rebuild works on today's day and the editor then redraws.
                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();



                    // Message receive from backed
                    _shutterNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;



                    // Asks for the stored calendar days with an empty "days_get" value. The reply
                    // handler is attached just above this, so a reply cannot arrive before it.
                    Dictionary<string, string> bodyMessage = new Dictionary<string, string>();
                    bodyMessage.Add("days_get", "");
                    LogicDataTunnelProtocol logicMessage = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, bodyMessage);
                    msUtility.logicDataTunnelManager().SendMessage(logicMessage);
                }
                break;
            // Attaches an edit controller to the node and row. Removing the node takes it out of
            // its parent and refreshes the scene view when a scene controller was given.
            case EEditMode.EditUI: {
				editUIMVController movController = new editUIMVController(_shutterNode, _shutterGfx, true);
				  movController.onRemoveClicked = ( editUIMVController sender ) => {
				  _shutterNode.parent.RemoveChild(_shutterNode);
					
					if(_msSceneController != null){
                    	_msSceneController.RefreshCurrentNode(); 
					}
				};
				}
				break;
            case EEditMode.Favorites: {
				// Uses _msSceneController only when one was passed to the constructor, as the
				// EditUI branch does; without one the click does nothing.
				if(_msSceneController != null){
					// Marks the row as a favorite; onChangeEditMode hides this bar again on the
					// next mode change unless the node is in the current favorite list.
					_msSceneController.AddFavoriteToCurrentNode(_shutterNode);
					_shutterGfx.baseItemRow.isConfirmActionBarVisible = true;
				}
			}
			break;
            // Opens the force-timer list, sized and layered like the weekly editor, and asks the
            // server for its entries.
            case EEditMode.ForceTimer: {
                _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) => {
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                };
                _forceTimerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                    _forceTimerGfx.item.layer = Obj.layer;
                };
                _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                    _forceTimerGfx.item.transparency = transparency;
                };
                // Layer and label follow the row, as for the weekly editor.
                _forceTimerGfx.item.layer = _shutterGfx.item.layer;
                _forceTimerGfx.label = _shutterGfx.baseItemRow.label;

                
                // Saving happens on back. Every entry is stamped with this node's reference,
                // serialised to JSON, sent as a ForceTimer "set" request, then the screen closes
                // and its reply handler is detached.
                _forceTimerGfx.onBackCallback = (sender)=>{
                    List<ForceTimerModel> oList = sender.GetData();

                    foreach(ForceTimerModel oData in oList){
                        oData.ComponentID = _shutterNode.reference;
                    }
                    string sJSON = ForceTimerModel.ToJSON(oList);
                    
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("set", sJSON);
                    LogicDataTunnelProtocol logic_message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(logic_message);

                    // close screen
                    UnityEngine.Object.Destroy( _forceTimerGfx.item.gameObject );
                    _forceTimerGfx = null;

                    _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                };

                // New rows use the start-and-end-date style and a cloned control preset to the
                // node's current value, using the same mapping as the constructor.
                _forceTimerGfx.onAddCallback = (sender) => {
                    syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                    syvelinIGui3dEveRowShutterProController item = CloneComponent();
                    if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Close) {
                        item.SetValue((int)EBtnShutterProStatus.Downwards);
                    } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Open) {
                        item.SetValue((int)EBtnShutterProStatus.Upwards);
                    } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Stop) {
                        item.SetValue((int)EBtnShutterProStatus.Stop);
                    }

                    row.AddComponent(item);

                    row.Update();
                };

                // Attached before the "get" request below, so the reply fills the list through
                // onForceTimerLogicDataMessage.
                _shutterNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;

                // The "get" request carries an empty value; the reply returns the stored entries
                // base64-encoded.
                Dictionary<string, string> bodyMessage = new Dictionary<string, string>();
                bodyMessage.Add("get", "");
                LogicDataTunnelProtocol logicMessage = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, bodyMessage);
                msUtility.logicDataTunnelManager().SendMessage(logicMessage);
            }
            break;
            // Same flow as ForceTimer, but with the TimerCalendar plugin, its own reply handler,
            // and new rows in the start-date-only style.
            case EEditMode.TimerCalendar:
                {
                    // Shares the _forceTimerGfx field with the ForceTimer screen, so Destroy
                    // closes either one.
                    _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) => {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                        _forceTimerGfx.item.transparency = transparency;
                    };
                    _forceTimerGfx.item.layer = _shutterGfx.item.layer;
                    _forceTimerGfx.label = _shutterGfx.baseItemRow.label;

                    
                    // Sends the list as a TimerCalendar "set" request, then closes the screen and
                    // detaches the calendar-list reply handler.
                    _forceTimerGfx.onBackCallback = (sender)=>{
                        List<ForceTimerModel> oList = sender.GetData();

                        foreach(ForceTimerModel oData in oList){
                            oData.ComponentID = _shutterNode.reference;
                        }
                        string sJSON = ForceTimerModel.ToJSON(oList);
                        
                        Dictionary<string, string> param = new Dictionary<string, string>();
                        param.Add("set", sJSON);
                        LogicDataTunnelProtocol logic_message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, param);
                        msUtility.logicDataTunnelManager().SendMessage(logic_message);

                        // close screen
                        UnityEngine.Object.Destroy( _forceTimerGfx.item.gameObject );
                        _forceTimerGfx = null;

                        _shutterNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                    };

                    // Rows added by the user use the start-date-only style.
                    _forceTimerGfx.onAddCallback = (sender) => {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);

                        syvelinIGui3dEveRowShutterProController item = CloneComponent();
                        if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Close) {
                            item.SetValue((int)EBtnShutterProStatus.Downwards);
                        } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Open) {
                            item.SetValue((int)EBtnShutterProStatus.Upwards);
                        } else if (_shutterNode.value == syvelin.Eden.SceneGraph.EShutterValue.Stop) {
                            item.SetValue((int)EBtnShutterProStatus.Stop);
                        }

                        row.AddComponent(item);

                        row.Update();
                    };

                    // Attached before the request so the TimerCalendar reply is received.
                    _shutterNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;

                    Dictionary<string, string> bodyMessage = new Dictionary<string, string>();
                    bodyMessage.Add("get", "");
                    LogicDataTunnelProtocol logicMessage = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _shutterNode.reference, bodyMessage);
                    msUtility.logicDataTunnelManager().SendMessage(logicMessage);
                }
                break;
        }
	
	}
    /// <summary>
    /// Refreshes the row's timed flag and the editor's waiting bar on any timer change, then
    /// branches on where the change came from.
    /// </summary>
    private void onTimerChange( syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger ){
        
        _shutterGfx.baseItemRow.isTimed = _shutterNode.isTimed;

        if( _timerGfx != null ) {
            // The waiting bar shows whether the node still waits for a reply about this particular
            // week timer.
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }


        switch (eChanger) {
            // Core: the working copy is rebuilt from the node, and an open editor clears and
            // redraws its events from it.
            case syvelin.Eden.SceneGraph.EChanger.Core: {
                    timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());
                    if (_timerGfx != null) {
                        _timerGfx.RemoveAllEvents();
                        _timerGfx.DispatchEvents();
                        _timerGfx.Update();
                    }
                }
                break;
            // Model: the changed week is forwarded through _eve, as SetTimer calls from the editor
            // handlers lead here.
            case syvelin.Eden.SceneGraph.EChanger.Model: {
                    _eve.DispatchTimer(oTimer);
                }
                break;
        }

 	}
#endregion

#region Methods privates
	
	/// <summary>
	/// Builds a fresh shutter row with the source row's label, icons and current value, styled as a
	/// background-less icon row flagged for timer lists. Callers may overwrite the value
	/// afterwards.
	/// </summary>
	private syvelinIGui3dEveRowShutterProController CloneComponent(){
		syvelinIGui3dEveRowShutterProController item = msFactory.CreateShutter(_shutterGfx.baseItemRow.label);
        
		_shutterGfx.GetValue();
		// Passes the row's three icons and its current value as an enum so the clone draws like
		// the source.
		item.SetIcons(_shutterGfx.arrowLeftIcon, _shutterGfx.handIcon, _shutterGfx.arrowRightIcon, _shutterGfx.GetValueAsEnum());
		item.SetValue(_shutterGfx.GetValue());
		item.baseItemRow.withoutBackground = true;
		item.isTimerRow = true;
		item.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;

		return item;
	}

	/// <summary>
	/// Hides the confirm bar first, so only the Favorites branch can show it again.
	/// </summary>
	private void onChangeEditMode(EEditMode mode){
        if (_shutterGfx != null) {
            _shutterGfx.baseItemRow.isConfirmActionBarVisible = false;
        }

		switch( mode ){
			case EEditMode.Timer:
			case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.TimerCalendar:
                // All editing modes put the row into timer mode.
                if (_shutterGfx != null) { _shutterGfx.isTimerMode = true; }
				break;
            case EEditMode.Favorites:
                    if (_shutterGfx != null) {
                        _shutterGfx.isTimerMode = true;

                        // The bar is shown when any entry in the current favorite list has this
                        // node's reference; if any link in that chain is null, the bar stays
                        // hidden.
                        if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                        {
                            _shutterGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList
                                    .Where(x => x.reference == _shutterNode.reference).Count() > 0;
                        }
                        
                    }
                break;
            case EEditMode.Info:
            case EEditMode.Normal:
			case EEditMode.Recording:
                // Info, Normal and Recording bring back the ordinary row.
                if (_shutterGfx != null) { _shutterGfx.isTimerMode = false; }
                break;
		}
	}

	#endregion

#region auxiliares

    /// <summary>
    /// True only while the row, client controller and node are all set; Destroy clears all three.
    /// </summary>
    bool isValid()
    {
        return this._shutterGfx != null && this._eve != null && this._shutterNode != null;
    }

    /// <summary>
    /// Handles calendar-day replies: parses the tunnel's current JSON and keeps only Core changes
    /// for this node's reference, the Timer plugin, a Response and a "days_get" parameter.
    /// </summary>
    private void onCalendarDaysLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Core)
        {
            LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (message != null && message.componentReference == _shutterNode.reference)
            {

                if (message.plugin == ELogicDataTunnelPluginType.Timer && message.command == ELogicDataTunnelCommandType.Response && message.parameters.ContainsKey("days_get") == true)
                {
                    DateTime[] selectedDates = new DateTime[0];
                    // The parameter is base64-encoded; an empty decoded string skips the update of
                    // the editor.
                    string datesData = LogicDataTunnelProtocol.DecodeBase64(message.parameters["days_get"]);
                    
                    if(!string.IsNullOrEmpty(datesData))
                    {
                        List<object> allDatesJson = syvelinJson.ParseAsArray(datesData);
                        
                        if(allDatesJson != null)
                        {
                            // The array grows by one per JSON element, and each element is cast to
                            // string. A date that fails to parse leaves default(DateTime) in its
                            // slot, because TryParse sets its out argument to the default on
                            // failure.
                            foreach (string dateName in allDatesJson)
                            {
                                Array.Resize(ref selectedDates, selectedDates.Length + 1);
                                DateTime.TryParse(dateName, CultureInfo.InvariantCulture, DateTimeStyles.None,
                                    out selectedDates[selectedDates.Length - 1]);
                            }
                        }

                        // apply in commponent
                        if (_timerGfx != null)
                        {
                            // Applied only while the weekly editor is open; otherwise the parsed
                            // dates are dropped.
                            _timerGfx.selectedDateInCalendar = selectedDates;
                        }


                        syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Handles ForceTimer replies with the same filter as the calendar handler. It decodes the
    /// "get" list and, if the screen is still open, replaces every row with one per entry.
    /// </summary>
    private void onForceTimerLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Core)
        {
            LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (message != null && message.componentReference == _shutterNode.reference)
            {
                if (message.plugin == ELogicDataTunnelPluginType.ForceTimer && message.command == ELogicDataTunnelCommandType.Response && message.parameters.ContainsKey("get") == true)
                {
                    // The payload is base64-encoded JSON turned into ForceTimerModel entries.
                    List<ForceTimerModel> forceTimers = ForceTimerModel.FromJSON( LogicDataTunnelProtocol.DecodeBase64(message.parameters["get"]) );
                    
                    syvelin.Console.WriteLine("DATA ARRIVED");

                    if (_forceTimerGfx != null)
                    {
                        _forceTimerGfx.removeAllItemToList();

                        foreach(ForceTimerModel forceTimer in forceTimers){
                            
                            syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        
                            syvelinIGui3dEveRowShutterProController item = CloneComponent();

                            // A value that is not an integer leaves the clone showing the source
                            // row's value.
                            int componentValue = int.MinValue;
                            if( int.TryParse(forceTimer.Value, out componentValue) ){
                                item.SetValue(componentValue);
                            }

                            // Dates come straight from the model, and the row style matches rows
                            // added by the user on this screen.
                            row.startDateTime = forceTimer.StartDate;
                            row.endDateTime = forceTimer.EndDate;
                            row.uiStyle = EForceTimerRowStyle.StartEndDate;
                            
                            row.AddComponent(item);

                            row.Update();
                        }

                    }
                }
            }
        }
    }
    /// <summary>
    /// Same as the ForceTimer reply handler but for the TimerCalendar plugin. Rows are created with
    /// the start-and-end style and then switched to start-date-only before Update.
    /// </summary>
    private void onTimerCalendarLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Core)
        {
            LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (message != null && message.componentReference == _shutterNode.reference)
            {
                if (message.plugin == ELogicDataTunnelPluginType.TimerCalendar && message.command == ELogicDataTunnelCommandType.Response && message.parameters.ContainsKey("get") == true)
                {
                    List<ForceTimerModel> forceTimers = ForceTimerModel.FromJSON( LogicDataTunnelProtocol.DecodeBase64(message.parameters["get"]) );
                    
                    syvelin.Console.WriteLine("DATA ARRIVED");

                    if (_forceTimerGfx != null)
                    {
                        _forceTimerGfx.removeAllItemToList();

                        foreach(ForceTimerModel forceTimer in forceTimers){
                            
                            syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        
                            syvelinIGui3dEveRowShutterProController item = CloneComponent();

                            int componentValue = int.MinValue;
                            if( int.TryParse(forceTimer.Value, out componentValue) ){
                                item.SetValue(componentValue);
                            }

                            row.startDateTime = forceTimer.StartDate;
                            row.endDateTime = forceTimer.EndDate;
                            row.uiStyle = EForceTimerRowStyle.StartDate;
                            
                            row.AddComponent(item);

                            row.Update();
                        }

                    }
                }
            }
        }
    }
    #endregion

}
