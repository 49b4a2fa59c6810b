/*
 * Binds one Pulse scene node to its on/off row graphic and keeps the two in step: node value and
 * GUI-behaviour callbacks update the row, a toggle on the row writes 0 or 1 back to the node, and
 * model-side value and timer changes are forwarded to the Eve client. A click on the row does
 * different work depending on msUtility.editMode at that moment: it opens a weekly timer editor or
 * an edit dialog, adds a favorite, or opens a force-timer or timer-calendar panel. The week-timer
 * editor works on a SceneWeekTimerCollection snapshot held in a field and pushes each edited week
 * back through Pulse.SetTimer. The force-timer and calendar panels exchange JSON through the logic
 * data tunnel by sending a request and picking the matching response off the scene's shared tunnel
 * callback. Destroy detaches the named handlers and closes open panels, then clears the references
 * so isValid reports false.
 */
using System;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Controller for a single pulse row, with one instance per node and graphic pair; the optional
/// scene controller is used only by the EditUI remove action, the Favorites click and the Favorites
/// branch of onChangeEditMode.
/// </summary>
public class pulseMVController : IBaseMVController
{
    // Attributes
    private Pulse _pulseNode = null;
    /// <summary>
    /// Client used to send model-side value and timer changes; Destroy clears it.
    /// </summary>
    private IEveClientController _eve = null;
    private syvelinIGui3dEveRowPulseProController _pulseGfx = null;

    /// <summary>
    /// Week-timer panel, non-null only while that panel is open; Destroy, onTimerChange and the
    /// days reply handler test it before touching the panel.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx = null;
    /// <summary>
    /// Shared by the ForceTimer and TimerCalendar panels; it holds whichever of the two was opened
    /// last.
    /// </summary>
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx = null;
    /// <summary>
    /// Snapshot of the node's week timers, taken when the timer panel opens and again on GUI-side
    /// timer changes; the panel handlers look weeks up in it by the panel's currentTimer index and
    /// write edits back through SetTimer.
    /// </summary>
    private SceneWeekTimerCollection timers = null;

    // Parent Attributes
    private msSceneController _msSceneController = null;

    // Properties
    public Pulse PulseNode
    {
        get { return _pulseNode; }
    }
    public IEveClientController Eve
    {
        get { return _eve; }
    }
    public syvelinIGui3dEveRowPulseProController PulseGfx
    {
        get { return _pulseGfx; }
    }
    /// <summary>
    /// The same object as PulseGfx, exposed through the base graphic type.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx 
    {
        get { return _pulseGfx; }
    }
	/// <summary>
	/// Falls back to the string "-1" when no node is bound, for example after Destroy.
	/// </summary>
	public string referenceID {
		get {
			if (_pulseNode != null) {
				return _pulseNode.reference;
			}

			return "-1";
		}
	}
    /// <summary>
    /// The same node, typed as Base.
    /// </summary>
    public Base nodeBase
    {
        get { return _pulseNode; }
    }

    /// <summary>
    /// Wires the row to the node in both directions; when the node or the graphic is null, only the
    /// edit-mode subscription is made.
    /// </summary>
    public pulseMVController(Pulse pulseNode, IEveClientController eve, syvelinIGui3dEveRowPulseProController pulseGfx, msSceneController msSceneController = null)
    {
        _pulseNode = pulseNode;
        _eve = eve;
        _pulseGfx = pulseGfx;
        _msSceneController = msSceneController;


        // Applies the current edit mode straight away, because the mode event reports only later
        // changes; Destroy removes the subscription.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_pulseNode != null && _pulseGfx != null)
        {
            _pulseGfx.baseItemRow.boldText = _pulseNode.boldText;
            _pulseGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1);

            // UI
            _pulseGfx.isFeedbackBarVisible = _pulseNode.isWaitingResponse;
            _pulseGfx.baseItemRow.isTimed = _pulseNode.isTimed;

            _pulseNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _pulseNode.onValueChangeCallback += onValueChangeCallback;

            // Only 0 and 1 are mapped; any other value leaves the switch in whatever state its
            // graphic already has.
            if (_pulseNode.value == 0)
            {
                _pulseGfx.SetValue(false);
            }
            else if (_pulseNode.value == 1)
            {
                _pulseGfx.SetValue(true);
            }

            // Row toggles become node writes: on gives 1, off gives 0.
            _pulseGfx.onValueChangeCallback += (syvelinIGui3dEveRowPulseProController sender) =>
            {
                if (_pulseGfx.GetValue() == true)
                {
                    _pulseNode.SetValue(1);
                }
                else
                {
                    _pulseNode.SetValue(0);
                }
            };

            // A click on the row opens whatever onBuildOptions picks for the edit mode at that
            // moment.
            _pulseGfx.onClickComponentCallback += onBuildOptions;
            _pulseNode.onTimerChangeCallback += onTimerChange;

            // Runs after the subscriptions above, so any behaviour callback it raises reaches
            // onGuiBehaviourChangeCallback and sets the row's hide, disable and blink state.
            _pulseNode.ComputeGuiBehaviour();
        }
    }
    /// <summary>
    /// Undoes the subscriptions and closes any open panel. The tunnel handlers are reached through
    /// _pulseNode.scene, so the node reference is cleared only at the end.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_pulseNode != null)
        {
            _pulseNode.onValueChangeCallback -= onValueChangeCallback;
            _pulseNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _pulseNode.onTimerChangeCallback -= onTimerChange;

        }

        // An open week-timer panel also holds the calendar-days tunnel handler; both are released
        // here, as onBackCallback does.
        if (_timerGfx != null)
        {
            _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        // Both force-timer handlers are removed because the field does not record which path
        // opened the panel; removing a delegate that was never added has no effect on a C# event
        // or delegate.
        if(_forceTimerGfx != null)
        {
            _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;

            GameObject.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;

        }

        // Cleared last, so isValid fails for any callback that still arrives.
        _eve = null;
        _pulseNode = null;
        _pulseGfx = null;
    }
    /// <summary>
    /// Forwards to the row graphic; does nothing once Destroy has run.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_pulseGfx != null)
        {
            _pulseGfx.Update();
        }
    }
             
    
    // Events
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // Copies the node's hide, disable and blink flags onto the row; there is no isValid check
        // here, so the code depends on Destroy unsubscribing this handler.
        _pulseGfx.IsHide = sender.isHide;
        _pulseGfx.IsDisable = sender.isDisable;
        _pulseGfx.isBlinking = sender.isBlinking;
    }
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Returns early for callbacks that arrive after Destroy has nulled the references.
        if (isValid() == false)
        {
            return;
        }

        Pulse pulseSender = sender as Pulse;

        switch(eChanger)
        {
            // UI --> Model
            case EChanger.Gui:
            {
                // On Gui changes the bar mirrors whether the node still waits for a response, so
                // this branch is what hides the bar that the Model branch shows.
                _pulseGfx.isFeedbackBarVisible = pulseSender.isWaitingResponse;
                if (pulseSender.value == 0)
                {
                    _pulseGfx.SetValue(false);
                }
                else if (pulseSender.value == 1)
                {
                    _pulseGfx.SetValue(true);
                }

            } break;
            // Model --> Eve
            case EChanger.Model:
            {
                // On Model changes the node is sent to Eve and the feedback bar is shown until a
                // later Gui-side change sets it from isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                _pulseGfx.isFeedbackBarVisible = true;
            } break;
        }
    }

    // User Actions
    private void onBuildOptions()
    {
        // The mode is read at click time, so the same click opens different panels as the global
        // edit mode changes; modes without a case do nothing.
        EEditMode currentState = msUtility.editMode;
        switch (currentState)
        {
            case EEditMode.Timer:
                {
                    // Takes a fresh snapshot of the node's weeks; every handler below resolves
                    // weeks from this field, which onTimerChange may replace while the panel is
                    // open.
                    timers = new SceneWeekTimerCollection(_pulseNode.GetTimers());

                    // The panel is named after the row label and laid out to the full app screen
                    // at local z = -1.
                    _timerGfx = msFactory.CreateTimer("_timer_" + _pulseGfx.baseItemRow.label);
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);

                    // Re-applies the same full-screen layout and z on each screen change.
                    _timerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    };
                    // Keeps the panel's layer and transparency in step with what its item reports;
                    // the initial layer is copied from the row.
                    _timerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _timerGfx.item.layer = Obj.layer;
                    };
                    _timerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _timerGfx.item.transparency = transparency;
                    };
                    
                    _timerGfx.item.layer = _pulseGfx.item.layer;

                    // Values
                    _timerGfx.label = _pulseGfx.baseItemRow.label;
                    // Event modes tied to sunrise and sunset are offered only when msUtility
                    // reports them present.
                    _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;
                    // Panel timer indexes are later passed to timers.GetTimerWeekByIndex, so they
                    // line up only as long as these week names and the snapshot keep the same
                    // order.
                    string[] timerWeeks = _pulseNode.GetTimers().GetAllTimersWeekNames();
                    foreach (string timerWeek in timerWeeks)
                    {
                        _timerGfx.AddTimer(timerWeek);
                    }

                    // Selects the first week, which also lets the currentTimer > -1 guards in the
                    // handlers pass.
                    _timerGfx.currentTimer = 0;

                    // Fills the panel for the selected day. Each event of the current week that
                    // matches the day mask gets a summary, the event itself is stored as the
                    // summary's user data so later edits can find and replace it, and a cloned
                    // pulse row set to off is attached for display.
                    syvelinGui3dEveTimerProControllerEvent onDayChange = (syvelinIGui3dEveTimerProController sender) =>
                    {
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer currentTimerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (currentTimerWeek != null)
                            {
                                List<SceneWeekTimer.Event> events = currentTimerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);
                                for (int i = 0; i < events.Count; i++)
                                {
                                    SceneWeekTimer.Event currentEvent = events[i];

                                    // Bit 7 (128) of the stored mask decides the shown state here:
                                    // a mask of 0x83 gives isActive false, and 0x03 gives true.
                                    bool isActive = ((currentEvent.daysMask & (1 << 7)) == (1 << 7))? false: true;

                                    syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(currentEvent.daysMask, currentEvent.hour, currentEvent.minutes, currentEvent.mode, isActive);
                                    sender.SetEventUserData(summary, currentEvent);

                                    syvelinIGui3dEveRowPulseProController pulseStateCopy = CloneComponent();
                                    pulseStateCopy.SetValue(false);

                                    summary.AddComponent(pulseStateCopy);
                                    summary.Update();

                                }
                            }
                        }
                    };

                    // The same filler serves both a day change and a rebuild request.
                    _timerGfx.onDayCallback += onDayChange;
                    _timerGfx.onDayRebuildCallback += onDayChange;
                    // A new summary from the panel creates a week event, and the whole week is
                    // written back to the node.
                    _timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            // The low bits come from the summary's day selection, and bit 7 is set
                            // when the summary is not disabled; for example, days 0x05 enabled
                            // give 0x85 and disabled give 0x05.
                            byte maskActive = (byte)summary.maskDays;
                            maskActive |= (byte)((summary.disable == true) ? 0 : (1 << 7));

                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                // Seconds are 0, and the value string "1" is passed for every
                                // event added from this panel.
                                SceneWeekTimer.Event sceneAction = timerWeek.AddEvent(summary.hours, summary.minutes, 0, maskActive , summary.mode, "1");
                                // Linking the summary to the new event is what lets the remove and
                                // edit handlers find it later.
                                sender.SetEventUserData(summary, sceneAction);

                                // Each change pushes the whole edited week to the node rather than
                                // a single event.
                                _pulseNode.SetTimer(timerWeek);
                            }
                        }
                    };

                    // Removes the event linked to the summary; a summary without user data is
                    // ignored.
                    _timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event sceneAction = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (sceneAction != null)
                                {
                                    timerWeek.RemoveEvent(sceneAction);

                                    _pulseNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Edits are applied as remove then add. The old event is dropped, a new one is
                    // built from the editor's hour, minutes and days plus the summary's enable bit
                    // and mode, and the summary is relinked to it; without relinking, the next
                    // edit or removal would look up the removed event.
                    _timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            // This follows the same bit 7 rule as creation: for example, editor
                            // days 0x7F with the summary enabled give 0xFF, and with it disabled
                            // give 0x7F.
                            int maskDays = edit.maskDays;
                            if(summary.disable == true)
                            {
                                maskDays &= ~(1 << 7);
                            }
                            else
                            {
                                maskDays |= (1 << 7);
                            }
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event sceneAction = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (sceneAction != null)
                                {
                                    timerWeek.RemoveEvent(sceneAction);

                                    SceneWeekTimer.Event newSceneAction = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)maskDays, summary.mode, "1");
                                    sender.SetEventUserData(summary, newSceneAction);

                                    _pulseNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // A value change keeps the stored event's hour, minutes and whole days mask,
                    // including bit 7, and takes only the mode from the summary.
                    _timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event sceneAction = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (sceneAction != null)
                                {
                                    byte maskHour = sceneAction.hour;
                                    byte maskMinutes = sceneAction.minutes;
                                    byte maskDays = sceneAction.daysMask;
                                    timerWeek.RemoveEvent(sceneAction);

                                    SceneWeekTimer.Event newSceneAction = timerWeek.AddEvent(maskHour, maskMinutes, 0, maskDays, summary.mode, "1");
                                    sender.SetEventUserData(summary, newSceneAction);

                                    _pulseNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // An enable or disable toggle rebuilds the event from the summary's time and
                    // days, with bit 7 recomputed from summary.disable.
                    _timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int maskDays = summary.maskDays;
                            if (summary.disable == true)
                            {
                                maskDays &= ~(1 << 7);
                            }
                            else
                            {
                                maskDays |= (1 << 7);
                            }
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event sceneAction = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (sceneAction != null)
                                {
                                    timerWeek.RemoveEvent(sceneAction);

                                    SceneWeekTimer.Event newSceneAction = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, "1");
                                    sender.SetEventUserData(summary, newSceneAction);
                                    _pulseNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // This rebuilds the event exactly as the state handler does: from the
                    // summary's time, days, recomputed bit 7 and mode.
                    _timerGfx.onEventModeCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int maskDays = summary.maskDays;
                            if (summary.disable == true)
                            {
                                maskDays &= ~(1 << 7);
                            }
                            else
                            {
                                maskDays |= (1 << 7);
                            }
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event sceneAction = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (sceneAction != null)
                                {
                                    timerWeek.RemoveEvent(sceneAction);

                                    SceneWeekTimer.Event newSceneAction = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, "1");
                                    sender.SetEventUserData(summary, newSceneAction);
                                    _pulseNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Closing the panel releases its tunnel handler and GameObject; clearing
                    // _timerGfx tells Destroy, onTimerChange and the days reply handler that no
                    // panel is open.
                    _timerGfx.onBackCallback = delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };


                    // Sends the selected calendar days as a days_set request. The array is built
                    // by hand: each day in invariant-culture form is quoted and followed by a
                    // comma, and the last comma is cut when there is at least one day, so two days
                    // give ["a","b"] and none give [].
                    _timerGfx.onCalendarDaysChangeCallback += delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        DateTime[] days = sender.selectedDateInCalendar;
                        string daysJson = "[";
                        foreach (DateTime day in days)
                        {
                            daysJson += "\"" + day.ToString(CultureInfo.InvariantCulture) + "\",";
                        }
                        if (days != null && days.Length > 0)
                        {
                            daysJson = daysJson.Substring(0, daysJson.Length - 1);
                        }
                        daysJson += "]";

                        Dictionary<string, string> misc = new Dictionary<string, string>();
                        misc.Add("days_set", daysJson);
                        // The Timer plugin Request goes from this instance to the EVE logic,
                        // addressed by the node reference.
                        LogicDataTunnelProtocol message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
                                                                                            ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                            LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, misc);
                        msUtility.logicDataTunnelManager().SendMessage(message);

                    };

                    #region EVENTO

                    // One event editor is created per panel opening; its back and delete actions
                    // only hide it and do not destroy it.
                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();

                    oEventGfx.onBackCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        oEventGfx.item.Show(false, true, 0, true);
                    };
                    oEventGfx.onDeleteCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        oEventGfx.item.Show(false, true, 0, true);
                    };

                    // It takes the full screen like the panel, but its z is 0.1 less than the
                    // panel's, for example -1.1 when the panel sits at -1.
                    oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    // Assigned rather than added, so it replaces any screen handler the editor
                    // item already had; it recomputes the offset from the panel's current z.
                    oEventGfx.item.onScreenChangedCallback = delegate (float w, float h)
                    {
                        oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    oEventGfx.item.isActive = false;

                    _timerGfx.SetEventController(oEventGfx);

                    #endregion

                    // With all handlers in place, the panel moves to today and its summaries are
                    // cleared and dispatched again; onTimerChange runs the same refresh on
                    // GUI-side timer changes.
                    oEventGfx.Update();
                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();

                    // Subscribe before sending days_get so the reply is not missed. The handle is
                    // removed again in onBackCallback or in Destroy.
                    _pulseNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;

                    // days_get carries an empty value; onCalendarDaysLogicDataMessage matches the
                    // reply by plugin, command, reference and this key.
                    Dictionary<string, string> getParameters = new Dictionary<string, string>();
                    getParameters.Add("days_get", "");
                    LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
                                                                                        ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                        LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, getParameters);
                    msUtility.logicDataTunnelManager().SendMessage(getRequest);
                }
                break;


            // EDITAR
            case EEditMode.EditUI:
            {
                // The edit controller gets the node and the row; its remove action detaches the
                // node from its parent and refreshes the current node when a scene controller was
                // given.
                var edit = new editUIMVController(_pulseNode, _pulseGfx, true);
                edit.onRemoveClicked = delegate(editUIMVController sender)
                { 
                    _pulseNode.parent.RemoveChild(_pulseNode);
                    if(_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
            }
                break;

            // FAVORITA
            case EEditMode.Favorites:
                // As in the EditUI branch, _msSceneController is used only if one was given.
                if (_msSceneController != null)
                {
                    // Shows the confirm bar once the node is added; onChangeEditMode resets the
                    // bar and derives it again from the favorite list.
                    _msSceneController.AddFavoriteToCurrentNode(_pulseNode);
                    _pulseGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;

            case EEditMode.ForceTimer:
                {
                    // The ForceTimer panel gets the same full-screen layout and the same layer and
                    // transparency mirroring as the week-timer panel.
                    _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);

                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };

                    _forceTimerGfx.item.layer = _pulseGfx.item.layer;

                    // Values
                    _forceTimerGfx.label = _pulseGfx.baseItemRow.label;

                    // On back, the panel's rows are stamped with this node's reference, serialized
                    // and sent as a ForceTimer set request, so closing the panel always sends its
                    // current rows; then the panel is destroyed and its reply handler removed.
                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> timerForce = sender.GetData();

                        foreach(ForceTimerModel model in timerForce)
                        {
                            model.ComponentID = _pulseNode.reference;
                        }

                        // The ToJSON output is sent under the key set, alongside the same plugin
                        // and addressing as the get request.
                        string jsonSend = ForceTimerModel.ToJSON(timerForce);
                        Dictionary<string, string> misc = new Dictionary<string, string>();
                        misc.Add("set", jsonSend);
                        LogicDataTunnelProtocol message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer,
                                                                                            ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                            LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, misc);
                        msUtility.logicDataTunnelManager().SendMessage(message);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;

                        _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                    };
                    // New rows use start and end dates and carry a clone of the row showing the
                    // node's current state: value 1 shows on, and anything else shows off.
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        syvelinIGui3dEveRowPulseProController comp = CloneComponent();
                        comp.SetValue((_pulseNode.value==1)?true:false);
                        row.AddComponent(comp);
                        row.Update();
                    };

                    // Subscribed before the get request goes out, as in the Timer path, so
                    // onForceTimerLogicDataMessage catches the reply that fills the panel.
                    _pulseNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                    Dictionary<string, string> getParameters = new Dictionary<string, string>();
                    getParameters.Add("get", "");
                    LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer,
                                                                                        ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                        LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, getParameters);
                    msUtility.logicDataTunnelManager().SendMessage(getRequest);
                }
                break;
            // This follows the same flow as ForceTimer, but with the TimerCalendar plugin, the
            // same panel type and field, start-date rows, clones always off and
            // onTimerCalendarLogicDataMessage for the reply.
            case EEditMode.TimerCalendar:
                {
                    _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);

                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };

                    _forceTimerGfx.item.layer = _pulseGfx.item.layer;

                    // Values
                    _forceTimerGfx.label = _pulseGfx.baseItemRow.label;

                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> timerForce = sender.GetData();

                        foreach (ForceTimerModel model in timerForce)
                        {
                            model.ComponentID = _pulseNode.reference;
                        }

                        string jsonSend = ForceTimerModel.ToJSON(timerForce);
                        Dictionary<string, string> misc = new Dictionary<string, string>();
                        misc.Add("set", jsonSend);
                        LogicDataTunnelProtocol message = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar,
                                                                                            ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                            LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, misc);
                        msUtility.logicDataTunnelManager().SendMessage(message);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;

                        _pulseNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                    };
                    // Rows added here use only a start date, and their clone is always off.
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
                        syvelinIGui3dEveRowPulseProController comp = CloneComponent();
                        comp.SetValue(false);
                        row.AddComponent(comp);
                        row.Update();
                    };

                    _pulseNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                    Dictionary<string, string> getParameters = new Dictionary<string, string>();
                    getParameters.Add("get", "");
                    LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar,
                                                                                        ELogicDataTunnelCommandType.Request, msUtility.InstanceID(),
                                                                                        LogicDataTunnelProtocol.EVELogicID, _pulseNode.reference, getParameters);
                    msUtility.logicDataTunnelManager().SendMessage(getRequest);
                }
                break;
        }

    }


    /// <summary>
    /// Called when one of the node's week timers changes. The timed badge and the open panel's
    /// feedback bar are refreshed first; then Gui changes replace the snapshot and refresh the open
    /// panel, while Model changes send the timer to Eve.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
        _pulseGfx.baseItemRow.isTimed = _pulseNode.isTimed;
        if (_timerGfx != null)
        {
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }
        switch (eChanger)
        {
            case EChanger.Gui:
                {
                    // After this, the panel handlers edit week objects from the new snapshot; an
                    // open panel is cleared and its events dispatched again.
                    timers = new SceneWeekTimerCollection(sender.GetTimers());
                    if (_timerGfx != null)
                    {
                        _timerGfx.RemoveAllEvents();
                        _timerGfx.DispatchEvents();
                        _timerGfx.Update();
                    }
                }
                break;
            case EChanger.Model:
                {
                    _eve.DispatchTimer(oTimer);
                }
                break;
        }
    }


	/// <summary>
	/// Builds a new pulse row through the factory, taking its label, icon and current on/off from
	/// this controller's row. It is drawn without background in summary style for embedding in
	/// summaries and force-timer rows, and callers usually overwrite its value right after.
	/// </summary>
	private syvelinIGui3dEveRowPulseProController CloneComponent()
	{
        syvelinIGui3dEveRowPulseProController pulse = msFactory.CreatePulse(_pulseGfx.baseItemRow.label);
        pulse.SetIcon(_pulseGfx.GetIcon());
        pulse.SetValue(_pulseGfx.GetValue());
		pulse.baseItemRow.withoutBackground = true;
        pulse.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return pulse;
	}

    /// <summary>
    /// Runs at construction and on every global edit-mode change. The confirm bar is hidden first,
    /// and only Favorites may show it again. Info, Normal and Recording turn timer mode off; Timer,
    /// EditUI, ForceTimer, TimerCalendar and Favorites turn it on; Zwave and unlisted modes leave
    /// it unchanged.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if(_pulseGfx != null)
        {
            _pulseGfx.baseItemRow.isConfirmActionBarVisible = false;
        }
        
        switch(mode)
        {
            case EEditMode.Info:
                if (_pulseGfx != null)
                {
                    _pulseGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Normal:
                if (_pulseGfx != null)
                {
                    _pulseGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Recording:
                if (_pulseGfx != null)
                {
                    _pulseGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.TimerCalendar:
                if (_pulseGfx != null)
                {
                    _pulseGfx.isTimerMode = true;
                }
                break;
            case EEditMode.Favorites:
                if(_pulseGfx != null)
                {
                    _pulseGfx.isTimerMode = true;
                    // The bar shows when the current favorite list holds an entry with this node's
                    // reference; any null link in the chain leaves it hidden after the reset
                    // above.
                    if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                    {
                        _pulseGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _pulseNode.reference).Count() > 0;
                    }
                    
                }
                break;
            case EEditMode.Zwave:
                break;
        }

    }
    /// <summary>
    /// True only while the row, the client and the node are all set, that is, before Destroy.
    /// </summary>
    private bool isValid()
    {
        return _pulseGfx != null && _eve != null && _pulseNode != null;
    }

    // InfoMessages
    private void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        // Every tunnel message in the scene reaches this handler, so only Gui-side changes are
        // read, and a message is used only when it matches this node's reference, the Timer
        // plugin, a Response and the days_get key.
        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.Gui:
                {
                    // The tunnel's current JSON is parsed against this instance's id.
                    LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                    if (message != null &&
                        message.componentReference == _pulseNode.reference &&
                        message.plugin == ELogicDataTunnelPluginType.Timer &&
                        message.command == ELogicDataTunnelCommandType.Response &&
                        message.parameters.ContainsKey("days_get"))
                    {

                        DateTime[] daysArray = new DateTime[0];
                        // The payload is base64 that decodes to a JSON array whose items are read
                        // as date strings.
                        string data = LogicDataTunnelProtocol.DecodeBase64(message.parameters["days_get"]);
                        if (!String.IsNullOrEmpty(data))
                        {
                            List<object> json = syvelinJson.ParseAsArray(data);
                            if (json != null)
                            {
                                foreach (string jsonItem in json)
                                {
                                    // The array grows by one slot per item; a string that fails
                                    // invariant-culture parsing leaves its slot at
                                    // default(DateTime) rather than dropping it.
                                    Array.Resize(ref daysArray, daysArray.Length + 1);
                                    DateTime.TryParse(jsonItem, CultureInfo.InvariantCulture, DateTimeStyles.None, out daysArray[(daysArray.Length - 1)]);
                                }
                            }
                            // The reply can arrive after the panel was closed, in which case the
                            // parsed dates are not applied.
                            if (_timerGfx != null)
                            {
                                _timerGfx.selectedDateInCalendar = daysArray;
                            }
                            syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Fills an open ForceTimer panel from a matching get response: the list is cleared, then each
    /// decoded model becomes a start-end row with its dates and a clone set to off.
    /// </summary>
    private void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.Gui:
                {
                    LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                    if (message != null &&
                        message.componentReference == _pulseNode.reference &&
                        message.plugin == ELogicDataTunnelPluginType.ForceTimer &&
                        message.command == ELogicDataTunnelCommandType.Response &&
                        message.parameters.ContainsKey("get"))
                    {
                        string dataForce = LogicDataTunnelProtocol.DecodeBase64(message.parameters["get"]);

                        List<ForceTimerModel> timerForce = ForceTimerModel.FromJSON(dataForce);
                        syvelin.Console.WriteLine("DATA ARRIVED");
                        if (_forceTimerGfx != null)
                        {
                            _forceTimerGfx.removeAllItemToList();
                            foreach (ForceTimerModel model in timerForce)
                            {
                                syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                                syvelinIGui3dEveRowPulseProController comp = CloneComponent();
                                comp.SetValue(false);
                                row.startDateTime = model.StartDate;
                                row.endDateTime = model.EndDate;
                                row.uiStyle = EForceTimerRowStyle.StartEndDate;
                                row.AddComponent(comp);
                                row.Update();
                            }
                        }
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Uses the same matching with the TimerCalendar plugin; rows are created in start-end style,
    /// given both dates and then switched to the start-date style.
    /// </summary>
    private void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.Gui:
                {
                    LogicDataTunnelProtocol message = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                    if (message != null &&
                        message.componentReference == _pulseNode.reference &&
                        message.plugin == ELogicDataTunnelPluginType.TimerCalendar &&
                        message.command == ELogicDataTunnelCommandType.Response &&
                        message.parameters.ContainsKey("get"))
                    {
                        string dataForce = LogicDataTunnelProtocol.DecodeBase64(message.parameters["get"]);

                        List<ForceTimerModel> timerForce = ForceTimerModel.FromJSON(dataForce);
                        syvelin.Console.WriteLine("DATA ARRIVED");
                        if (_forceTimerGfx != null)
                        {
                            _forceTimerGfx.removeAllItemToList();
                            foreach (ForceTimerModel model in timerForce)
                            {
                                syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                                syvelinIGui3dEveRowPulseProController comp = CloneComponent();
                                comp.SetValue(false);
                                row.startDateTime = model.StartDate;
                                row.endDateTime = model.EndDate;
                                row.uiStyle = EForceTimerRowStyle.StartDate;
                                row.Update();
                            }
                        }
                    }
                }
                break;
        }
    }

}
