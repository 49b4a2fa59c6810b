/*
 * Binds a scene-graph Switch node to its 3D switch row and opens the editors that hang off that
 * row. The constructor copies the node's state into the row and wires callbacks both ways: row
 * toggles write 0 or 1 to the node, model-side node changes go out through the client controller,
 * and server-side changes are drawn back on the row. A click on the row's component opens the
 * editor chosen by the global edit mode: a weekly timer editor, an edit-UI controller, a
 * force-timer or timer-calendar list, or a favourite add. The timer-style editors request their
 * data over the scene's logic data tunnel and fill themselves from the matching response handler.
 * Destroy undoes the subscriptions on the static edit-mode event, the node and any open editor's
 * tunnel handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public class switchMVController : IBaseMVController
{
    /// <summary>
    /// The node this controller mirrors. It is null after Destroy, and when the constructor
    /// receives null it wires nothing but the edit-mode handler.
    /// </summary>
    private Switch _switchNode;
    /// <summary>
    /// Receives model-side changes: DispatchNodeValue for values and DispatchTimer for timers.
    /// </summary>
    private IEveClientController _eve;
    /// <summary>
    /// The row shown for the switch, also exposed as baseGfx. CloneComponent copies its label,
    /// icons and value into the small switches placed in event summaries and force-timer rows.
    /// </summary>
    private syvelinIGui3dEveRowSwitchProController _switchGfx;

    /// <summary>
    /// Working copy of the node's weekly timers that every timer-editor callback edits before
    /// pushing the changed timer back with SetTimer. It is rebuilt when the Timer editor opens and
    /// on each server timer change, and it is indexed by the editor's currentTimer.
    /// </summary>
    private SceneWeekTimerCollection timers;
    /// <summary>
    /// Weekly timer editor opened in Timer mode. It is non-null only while open, which is the same
    /// span in which onCalendarDaysLogicDataMessage is subscribed to the tunnel.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx;

    /// <summary>
    /// Holds whichever of the ForceTimer or TimerCalendar editors was opened last, since both are
    /// created through CreateForceTimer.
    /// </summary>
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx;

    /// <summary>
    /// Optional. Without it, a removal in EditUI skips the refresh, Favorites clicks do nothing and
    /// the favourite confirm bar is never shown.
    /// </summary>
    private msSceneController _msSceneController;

    public syvelin.Eden.SceneGraph.Switch SwitchNode
    {
        get
        {
            return _switchNode;
        }
    }

    public IEveClientController Eve
    {
        get
        {
            return _eve;
        }
    }

    public syvelinIGui3dEveRowSwitchProController SwitchGfx
    {
        get
        {
            return _switchGfx;
        }
    }

    /// <summary>
    /// Returns the same row as SwitchGfx, typed as the base GUI controller.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return _switchGfx;
        }
    }

    /// <summary>
    /// Falls back to "-1" once the node is null, for example after Destroy.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_switchNode != null)
            {
                return _switchNode.reference;
            }

            return "-1";
        }
    }

    /// <summary>
    /// The same node as SwitchNode, typed as its Base.
    /// </summary>
    public Base nodeBase
    {
        get
        {
            return _switchNode;
        }
    }

    /// <summary>
    /// The scene controller is optional; the node and row are needed for any wiring beyond the
    /// edit-mode handler.
    /// </summary>
    public switchMVController(Switch switchNode, IEveClientController eve, syvelinIGui3dEveRowSwitchProController switchGfx, msSceneController sceneController = null)
    {
        _switchNode = switchNode;
        _eve = eve;
        _switchGfx = switchGfx;
        _msSceneController = sceneController;

        // Applies the current edit mode before subscribing, so the row's timer-mode flag and
        // confirm bar start in step with the global mode. The same handler then follows later mode
        // changes.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);
        // Without both node and row, nothing below is wired and the controller only follows
        // edit-mode changes.
        if (_switchNode != null && _switchGfx != null)
        {
            _switchGfx.baseItemRow.boldText = _switchNode.boldText;

            _switchNode.onGuiBehaviourChangeCallback += new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
            _switchNode.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onValueChangeCallback);

            _switchGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1.0f);

            // The feedback bar starts visible when the node is already waiting for a server
            // response.
            _switchGfx.isFeedbackBarVisible = _switchNode.isWaitingResponse;

            // Only values 0 and 1 are mapped; any other value leaves the row in the state it was
            // created with.
            if (switchNode.value == 0)
            {
                _switchGfx.SetValue(false);
            }
            else if (switchNode.value == 1)
            {
                _switchGfx.SetValue(true);
            }

            // One-to-one mapping of the node's send mode onto the row; a mode not listed leaves
            // the row's default.
            switch(_switchNode.switchMode)
            {
                case ESwitchMode.Normal:
                    _switchGfx.switchMode = EGfxSwitchMode.Normal;
                    break;
                case ESwitchMode.SendOnlyOff:
                    _switchGfx.switchMode = EGfxSwitchMode.SendOnlyOff;
                    break;
                case ESwitchMode.SendOnlyOn:
                    _switchGfx.switchMode = EGfxSwitchMode.SendOnlyOn;
                    break;
            }

            // Writes row toggles back to the node: on becomes 1, off becomes 0.
            _switchGfx.onValueChangeCallback += (syvelinIGui3dEveRowSwitchProController sender) =>
            {
                if (sender.GetValue())
                {
                    _switchNode.SetValue(1);
                }
                else
                {
                    _switchNode.SetValue(0);
                }
            };

            // A click on the row's component opens the editor for whatever edit mode is active at
            // that moment.
            _switchGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);

            _switchNode.onTimerChangeCallback += new Base.PtrOnTimerChangeCallback(onTimerChange);

            // Called after the behaviour callback is attached, so any behaviour notification it
            // raises reaches onGuiBehaviourChangeCallback and the row.
            _switchNode.ComputeGuiBehaviour();
            _switchGfx.baseItemRow.isTimed = _switchNode.isTimed;
        }
    }

    public void Destroy()
    {
        try
        {
            // Removing with a freshly built delegate works because delegates compare equal when
            // their target and method match.
            msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);
            if (_switchNode != null)
            {
                _switchNode.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onValueChangeCallback);
                _switchNode.onGuiBehaviourChangeCallback -= new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
                _switchNode.onTimerChangeCallback -= new Base.PtrOnTimerChangeCallback(onTimerChange);
            }

            // The calendar-days handler is removed only while the timer editor is open, matching
            // where onBuildOptions added it.
            if (_timerGfx != null)
            {
                _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onCalendarDaysLogicDataMessage);
                UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
                _timerGfx = null;
            }

            // Both tunnel handlers are removed because _forceTimerGfx may belong to either the
            // ForceTimer or the TimerCalendar editor. Removing a handler that was never added has
            // no effect.
            if (_forceTimerGfx != null)
            {
                _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onForceTimerLogicDataMessage);
                _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onTimerCalendarLogicDataMessage);
                UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
                _forceTimerGfx = null;
            }

            // Clearing these makes isValid false, so any value callback that still arrives returns
            // early.
            _eve = null;
            _switchNode = null;
            _switchGfx = null;
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// Forwards the per-frame refresh to the row; does nothing after Destroy.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_switchGfx != null)
        {
            _switchGfx.Update();
        }
    }

    /// <summary>
    /// Copies the node's hide, disable and blink flags onto the row and logs them with the node's
    /// reference.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _switchGfx.IsHide = sender.isHide;
        _switchGfx.IsDisable = sender.isDisable;
        _switchGfx.isBlinking = sender.isBlinking;

        Debug.Log(string.Format("{0} IsHide: {1} - IsDisable: {2} - isBlinking : {3}", sender.reference, sender.isHide, sender.isDisable, sender.isBlinking));
    }

    /// <summary>
    /// Routes node value changes by who made them. A Server change refreshes the feedback bar from
    /// isWaitingResponse and draws 0 or 1 on the row. A Model change sends the node through the
    /// client controller and shows the feedback bar. Any other changer is ignored.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // The Server branch reads the value through this cast.
        Switch sw = sender as Switch;

        switch (eChanger)
        {
            case EChanger.Server:
                _switchGfx.isFeedbackBarVisible = _switchNode.isWaitingResponse;
                if (sw.value == 0)
                {
                    _switchGfx.SetValue(false);
                }
                else if (sw.value == 1)
                {
                    _switchGfx.SetValue(true);
                }
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _switchGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    /// <summary>
    /// Builds the editor for the edit mode current at click time. Modes without a case here, such
    /// as Normal, Info and Recording, make the click do nothing.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.Timer:
            {
                // Snapshot of the node's weekly timers. The editor callbacks below edit this
                // collection and push each changed timer back to the node with SetTimer.
                timers = new SceneWeekTimerCollection(_switchNode.GetTimers());

                // Full-screen editor named after the row's label, placed at z = -1. The handler
                // below re-fits it the same way on every screen change.
                _timerGfx = msFactory.CreateTimer("_timer_" + _switchGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                _timerGfx.item.onScreenChangedCallback += (float w, float h) =>
                {
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                };

                // Keeps the editor's layer equal to the object reported by its own layer-change
                // callback.
                _timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                {
                    _timerGfx.item.layer = Obj.layer;
                };

                _timerGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    _timerGfx.item.transparency = transparency;
                };
                // Starts on the same layer as the switch row.
                _timerGfx.item.layer = _switchGfx.item.layer;

                _timerGfx.label = _switchGfx.baseItemRow.label;

                // Event mode choices are enabled exactly when msUtility reports sunrise/sunset as
                // present.
                _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                // Adds one tab per weekly timer, in the order GetAllTimersWeekNames returns them.
                // The editor's currentTimer index is later looked up in timers, which was built
                // from the same GetTimers result, with index 0 selected first.
                foreach (string timerName in _switchNode.GetTimers().GetAllTimersWeekNames())
                {
                    _timerGfx.AddTimer(timerName);
                }
                _timerGfx.currentTimer = 0;

                // Fills the editor with the selected timer's events for the current day mask. Each
                // event becomes a summary holding the event as user data, plus a cloned switch
                // showing the event's value.
                syvelinGui3dEveTimerProControllerEvent onDayCallback = (syvelinIGui3dEveTimerProController sender) =>
                {
                    // -1 means no weekly timer is selected, so nothing is drawn.
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            // The editor's day mask is narrowed to a byte before the lookup.
                            List<SceneWeekTimer.Event> events = timer.GetEventsByDaysMask((byte)sender.currentDayMask);
                            for (int i = 0; i < events.Count; i++)
                            {
                                SceneWeekTimer.Event ev = events[i];
                                // The last argument is true exactly when bit 0x80 is clear, the
                                // same bit the other callbacks set for a summary that is not
                                // disabled. Example: mask 0x83 passes false, and mask 0x03 passes
                                // true.
                                syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(ev.daysMask, ev.hour, ev.minutes, ev.mode, (ev.daysMask & 0x80) == 0x80 ? false : true);

                                // The stored event is how the remove and edit callbacks find which
                                // model event a summary stands for.
                                sender.SetEventUserData(summary, ev);

                                // "0" draws the clone off and any other byte draws it on. A value
                                // that is not a byte number makes byte.Parse throw out of this
                                // callback.
                                byte value = byte.Parse(ev.value);

                                // The clone starts with the row's current state, which is then
                                // overwritten with the event's value.
                                syvelinIGui3dEveRowSwitchProController comp = CloneComponent();

                                if (value == 0)
                                {
                                    comp.SetValue(false);
                                }
                                else
                                {
                                    comp.SetValue(true);
                                }

                                summary.AddComponent(comp);
                                summary.Update();
                            }
                        }
                    }
                };

                // Day selection and rebuild share one handler, so both draw the events the same
                // way.
                _timerGfx.onDayCallback += onDayCallback;
                _timerGfx.onDayRebuildCallback += onDayCallback;

                // Adds a new model event for a newly created summary. It takes the summary's hour
                // and minutes, seconds 0, the summary's mode and value "0", then binds it to the
                // summary and pushes the timer to the node.
                _timerGfx.onCreateEventSummary += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        // Sets bit 0x80 for an enabled summary. Example: days 0x05 enabled give
                        // 0x85, and disabled stay 0x05.
                        byte currentEventDays = (byte)summary.maskDays;
                        currentEventDays |= (byte)(summary.disable ? 0x00 : 0x80);

                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event ev = timer.AddEvent(summary.hours, summary.minutes, 0, currentEventDays, summary.mode, "0");
                            sender.SetEventUserData(summary, ev);
                            _switchNode.SetTimer(timer);
                        }
                    }
                };

                // Removes the summary's bound event from the timer and pushes the timer. Summaries
                // with no bound event are ignored.
                _timerGfx.onEventRemoveCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event toRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (toRemove != null)
                            {
                                timer.RemoveEvent(toRemove);
                                _switchNode.SetTimer(timer);
                            }
                        }
                    }
                };

                // Applies an edit from the event editor. The bound event is removed and a new one
                // is added with the editor's time and days, keeping the old value and the
                // summary's mode. The summary is then rebound so later edits find the new event.
                _timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        // Days come from the editor, and the enable bit from the summary. Example:
                        // editor mask 0x85 with the summary disabled gives 0x05.
                        int currentEventDays = edit.maskDays;
                        if (summary.disable)
                        {
                            // Clears only the enable bit, leaving the day bits as they are.
                            currentEventDays &= ~0x80;
                        }
                        else
                        {
                            currentEventDays |= 0x80;
                        }

                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event toRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (toRemove != null)
                            {
                                string value = toRemove.value;
                                timer.RemoveEvent(toRemove);
                                SceneWeekTimer.Event ev = timer.AddEvent(edit.hours, edit.minutes, 0, (byte)currentEventDays, summary.mode, value);
                                sender.SetEventUserData(summary, ev);
                                _switchNode.SetTimer(timer);
                            }
                        }
                    }
                };

                // Applies a value change. The event's hour, minutes and day mask are kept, while
                // mode and value come from the summary, through the same remove, add and rebind
                // sequence.
                _timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event toRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (toRemove != null)
                            {
                                byte toRemoveHour = toRemove.hour;
                                byte toRemoveMinutes = toRemove.minutes;
                                byte toRemoveMask = toRemove.daysMask;
                                timer.RemoveEvent(toRemove);
                                SceneWeekTimer.Event ev = timer.AddEvent(toRemoveHour, toRemoveMinutes, 0, toRemoveMask, summary.mode, summary.GetValue());
                                sender.SetEventUserData(summary, ev);
                                _switchNode.SetTimer(timer);
                            }
                        }
                    }
                };

                // Applies an enable or disable toggle. The event is rebuilt from the summary's own
                // time, days and new enable bit, keeping the old value.
                _timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        int currentEventDays = summary.maskDays;
                        if (summary.disable)
                        {
                            currentEventDays &= ~0x80;
                        }
                        else
                        {
                            currentEventDays |= 0x80;
                        }

                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event toRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (toRemove != null)
                            {
                                string value = toRemove.value;
                                timer.RemoveEvent(toRemove);
                                SceneWeekTimer.Event ev = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)currentEventDays, summary.mode, value);
                                sender.SetEventUserData(summary, ev);
                                _switchNode.SetTimer(timer);
                            }
                        }
                    }
                };

                // Applies a mode change using the same rebuild as the state callback, with the new
                // mode taken from summary.mode.
                _timerGfx.onEventModeCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        int currentEventDays = summary.maskDays;
                        if (summary.disable)
                        {
                            currentEventDays &= ~0x80;
                        }
                        else
                        {
                            currentEventDays |= 0x80;
                        }

                        SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timer != null)
                        {
                            SceneWeekTimer.Event toRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (toRemove != null)
                            {
                                string value = toRemove.value;
                                timer.RemoveEvent(toRemove);
                                SceneWeekTimer.Event ev = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)currentEventDays, summary.mode, value);
                                sender.SetEventUserData(summary, ev);
                                _switchNode.SetTimer(timer);
                            }
                        }
                    }
                };

                // Assigned with =, so it replaces any earlier back handler. Closing unsubscribes
                // the calendar-days handler, destroys the editor and clears the field, so Destroy
                // and onTimerChange skip it.
                _timerGfx.onBackCallback = (syvelinIGui3dEveTimerProController sender) =>
                {
                    _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onCalendarDaysLogicDataMessage);
                    UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
                    _timerGfx = null;
                };

                // Sends the calendar's selected dates to the Timer plugin under "days_set" as a
                // JSON array of quoted strings. Example: two dates give ["d1","d2"], and no dates
                // give "[]".
                _timerGfx.onCalendarDaysChangeCallback += (syvelinIGui3dEveTimerProController sender) =>
                {
                    DateTime[] date = sender.selectedDateInCalendar;
                        
                    string daysJson = "[";
                        
                    foreach(DateTime d in date)
                    {
                        // Each date is written in the invariant culture, so the receiver parses
                        // the same text on any device locale.
                        daysJson += "\"" + d.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\",";
                    }

                    // Drops the trailing comma, which exists only when at least one date was
                    // written.
                    if (date != null && date.Length > 0)
                    {
                        daysJson = daysJson.Substring(0, daysJson.Length - 1);
                    }
                    daysJson += "]";

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("days_set", daysJson);

                    // Request from this instance to the EVE logic ID, addressed to this switch's
                    // reference.
                    LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                        ELogicDataTunnelPluginType.Timer,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVELogicID,
                        _switchNode.reference,
                        param
                    );

                    msUtility.logicDataTunnelManager().SendMessage(protocol);
                };

                // One shared event editor for all summaries. It is hidden at start and hidden
                // again on back or delete.
                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                oEventGfx.onBackCallback += (senders) =>
                {
                    oEventGfx.item.Show(false, true, 0, true);
                };

                oEventGfx.onDeleteCallback += (senders) =>
                {
                    oEventGfx.item.Show(false, true, 0, true);
                };

                oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                // Placed 0.1 lower on z than the timer editor, and kept there on screen changes.
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                oEventGfx.item.onScreenChangedCallback = (float w, float h) =>
                {
                    oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                };
                oEventGfx.item.isActive = false;

                _timerGfx.SetEventController(oEventGfx);
                oEventGfx.Update();

                // Initial drawing: select today, clear the event list, then dispatch and update.
                // onTimerChange uses the same clear-and-dispatch pair to redraw after a server
                // change.
                _timerGfx.SelectToday();
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();

                // Subscribes before sending the "days_get" request, so the response reaches
                // onCalendarDaysLogicDataMessage. The back handler or Destroy removes this
                // subscription.
                _switchNode.scene.logicDataTunnel.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onCalendarDaysLogicDataMessage);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("days_get", "");

                LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                    ELogicDataTunnelPluginType.Timer,
                    ELogicDataTunnelCommandType.Request,
                    msUtility.InstanceID(),
                    LogicDataTunnelProtocol.EVELogicID,
                    _switchNode.reference,
                    param
                );

                msUtility.logicDataTunnelManager().SendMessage(protocol);
                break;
            }
            case EEditMode.EditUI:
            {
                // Not stored in a field. Its remove action takes the node out of its parent and
                // asks the scene controller, if any, to refresh.
                editUIMVController controller = new editUIMVController(_switchNode, _switchGfx, true);

                controller.onRemoveClicked = delegate (editUIMVController sender)
                {
                    _switchNode.parent.RemoveChild(_switchNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };

                break;
            }
            case EEditMode.ForceTimer:
            {
                // Laid out and kept on the switch row's layer in the same way as the weekly timer
                // editor.
                _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) =>
                {
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                };

                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                {
                    _forceTimerGfx.item.layer = Obj.layer;
                };

                _forceTimerGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    _forceTimerGfx.item.transparency = transparency;
                };
                _forceTimerGfx.item.layer = _switchGfx.item.layer;

                _forceTimerGfx.label = _switchGfx.baseItemRow.label;
                // Saving happens on leaving the editor. Each row is stamped with the switch
                // reference, serialised to JSON and sent to the ForceTimer plugin under "set". The
                // editor is then destroyed and the response handler unsubscribed.
                _forceTimerGfx.onBackCallback = (syvelinIGui3dEveForceTimerProController sender) =>
                {
                    List<ForceTimerModel> model = sender.GetData();
                    foreach(ForceTimerModel forceTimerModel in model)
                    {
                        forceTimerModel.ComponentID = _switchNode.reference;
                    }
                    string data = ForceTimerModel.ToJSON(model);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("set", data);

                    LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                        ELogicDataTunnelPluginType.ForceTimer,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVELogicID,
                        _switchNode.reference,
                        param
                    );

                    msUtility.logicDataTunnelManager().SendMessage(protocol);
                    UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;
                    _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onForceTimerLogicDataMessage);
                };

                // Adds an empty start/end-date row whose clone shows the node's current value, on
                // only when it is 1.
                _forceTimerGfx.onAddCallback = (syvelinIGui3dEveForceTimerProController sender) =>
                {
                    syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                    syvelinIGui3dEveRowSwitchProController comp = CloneComponent();
                    comp.SetValue(_switchNode.value == 1 ? true : false);
                    row.AddComponent(comp);
                    row.Update();
                };

                // Subscribes before sending "get", so the response reaches
                // onForceTimerLogicDataMessage and replaces the rows.
                _switchNode.scene.logicDataTunnel.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onForceTimerLogicDataMessage);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("get", "");

                LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                    ELogicDataTunnelPluginType.ForceTimer,
                    ELogicDataTunnelCommandType.Request,
                    msUtility.InstanceID(),
                    LogicDataTunnelProtocol.EVELogicID,
                    _switchNode.reference,
                    param
                );

                msUtility.logicDataTunnelManager().SendMessage(protocol);
                break;
            }
            case EEditMode.TimerCalendar:
            {
                // Same flow as ForceTimer, but it talks to the TimerCalendar plugin and adds rows
                // in the start-date style.
                _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) =>
                {
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                };

                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                {
                    _forceTimerGfx.item.layer = Obj.layer;
                };

                _forceTimerGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    _forceTimerGfx.item.transparency = transparency;
                };
                _forceTimerGfx.item.layer = _switchGfx.item.layer;

                _forceTimerGfx.label = _switchGfx.baseItemRow.label;
                // Saves on leaving, as the ForceTimer editor does, but sends under the
                // TimerCalendar plugin and unsubscribes its own handler.
                _forceTimerGfx.onBackCallback = (syvelinIGui3dEveForceTimerProController sender) =>
                {
                    List<ForceTimerModel> model = sender.GetData();
                    foreach (ForceTimerModel forceTimerModel in model)
                    {
                        forceTimerModel.ComponentID = _switchNode.reference;
                    }

                    string data = ForceTimerModel.ToJSON(model);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("set", data);

                    LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                        ELogicDataTunnelPluginType.TimerCalendar,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVELogicID,
                        _switchNode.reference,
                        param
                    );

                    msUtility.logicDataTunnelManager().SendMessage(protocol);
                    UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;
                    _switchNode.scene.logicDataTunnel.onValueChangeCallback -= new Base.PtrOnValueChangeCallback(onTimerCalendarLogicDataMessage);
                };

                _forceTimerGfx.onAddCallback = (syvelinIGui3dEveForceTimerProController sender) =>
                {
                    syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);

                    syvelinIGui3dEveRowSwitchProController comp = CloneComponent();
                    comp.SetValue(_switchNode.value == 1 ? true : false);
                    row.AddComponent(comp);
                    row.Update();
                };

                // Subscribes before the "get" request, so onTimerCalendarLogicDataMessage fills
                // the list when the response arrives.
                _switchNode.scene.logicDataTunnel.onValueChangeCallback += new Base.PtrOnValueChangeCallback(onTimerCalendarLogicDataMessage);
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("get", "");

                LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(
                    ELogicDataTunnelPluginType.TimerCalendar,
                    ELogicDataTunnelCommandType.Request,
                    msUtility.InstanceID(),
                    LogicDataTunnelProtocol.EVELogicID,
                    _switchNode.reference,
                    param
                );

                msUtility.logicDataTunnelManager().SendMessage(protocol);
                break;
            }
            case EEditMode.Favorites:
                // Adds the favourite and shows the confirm bar only when a scene controller was
                // given; with none the click does nothing.
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_switchNode);
                    _switchGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    /// <summary>
    /// Refreshes the row's timed marker and the open editor's feedback bar on every timer change. A
    /// Server change rebuilds the working collection and redraws the editor. A Model change sends
    /// the timer through the client controller.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
        _switchGfx.baseItemRow.isTimed = _switchNode.isTimed;
        if (_timerGfx != null)
        {
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        switch (eChanger)
        {
            case EChanger.Server:
                // Rebuilt from the node, so later editor callbacks look up timers in the server's
                // version.
                timers = new SceneWeekTimerCollection(sender.GetTimers());
                if (_timerGfx != null)
                {
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();
                }
                break;
            case EChanger.Model:
                _eve.DispatchTimer(oTimer);
                break;
        }
    }

    /// <summary>
    /// Builds a summary-style switch with the row's label, its first two icons and its current
    /// on/off state, without background. Callers then set the value they need, and GetIcons must
    /// return at least two entries.
    /// </summary>
    private syvelinIGui3dEveRowSwitchProController CloneComponent()
    {
        syvelinIGui3dEveRowSwitchProController comp = msFactory.CreateSwitch(_switchGfx.baseItemRow.label);
        comp.SetIcon(_switchGfx.GetIcons()[0], _switchGfx.GetIcons()[1]);
        comp.SetValue(_switchGfx.GetValue());
        comp.baseItemRow.withoutBackground = true;
        comp.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

        return comp;
    }

    /// <summary>
    /// Hides the confirm bar first, then sets the row's timer-mode flag. It is false for Normal,
    /// Info and Recording and true for Timer, EditUI, ForceTimer, Favorites and TimerCalendar. A
    /// mode not listed leaves the flag as it was.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if (_switchGfx != null)
        {
            _switchGfx.baseItemRow.isConfirmActionBarVisible = false;
        }
        switch (mode)
        {
            case EEditMode.Normal:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Info:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = false;
                }
                break;
            case EEditMode.Timer:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = true;
                }
                break;
            case EEditMode.Recording:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = false;
                }
                break;
            case EEditMode.EditUI:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = true;
                }
                break;
            case EEditMode.ForceTimer:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = true;
                }
                break;
            case EEditMode.Favorites:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = true;
                    if (_msSceneController != null)
                    {
                        if (_msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                        {
                            // Re-shows the bar when this switch's reference is already in the
                            // current favourite list. Example: a list holding "a" and "b" with
                            // this switch's reference "b" shows it.
                            _switchGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _switchNode.reference).Count() > 0;
                        }
                    }
                }
                break;
            case EEditMode.TimerCalendar:
                if (_switchGfx != null)
                {
                    _switchGfx.isTimerMode = true;
                }
                break;
        }
    }

    /// <summary>
    /// True only while node, row and client controller are all set, so false after Destroy.
    /// </summary>
    private bool isValid()
    {
        return _switchGfx != null && _eve != null && _switchNode != null;
    }

    /// <summary>
    /// Tunnel handler for force-timer data. It reads the tunnel's current JSON and acts only on a
    /// ForceTimer Response for this switch that carries "get". The Base64 payload is decoded into
    /// models, and the rows are replaced with one start/end-date row per model.
    /// </summary>
    private void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Server:
                // The message is read from the scene's tunnel rather than from sender_base itself.
                LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                if (protocol != null)
                {
                    if (protocol.componentReference == _switchNode.reference && protocol.plugin == ELogicDataTunnelPluginType.ForceTimer &&
                        protocol.command == ELogicDataTunnelCommandType.Response && protocol.parameters.ContainsKey("get"))
                    {
                        List<ForceTimerModel> model = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["get"]));
                        syvelin.Console.WriteLine("DATA ARRIVED");

                        if (_forceTimerGfx != null)
                        {
                            // Clears the list first, so repeated responses replace the rows
                            // instead of adding duplicates.
                            _forceTimerGfx.removeAllItemToList();
                            foreach (ForceTimerModel forceTimerModel in model)
                            {
                                syvelinIGui3dEveRowForceTimerProController other = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                                syvelinIGui3dEveRowSwitchProController comp = CloneComponent();
                                // Only the string "1" draws the clone on; any other value draws it
                                // off.
                                comp.SetValue(forceTimerModel.Value == "1" ? true : false);
                                other.startDateTime = forceTimerModel.StartDate;
                                other.endDateTime = forceTimerModel.EndDate;
                                other.uiStyle = EForceTimerRowStyle.StartEndDate;
                                other.AddComponent(comp);
                                other.Update();
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Same parsing as the force-timer handler, but it accepts only TimerCalendar responses. Rows
    /// are created in start/end style and then switched to start-date style, while still receiving
    /// both dates.
    /// </summary>
    private void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Server:
                LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                if (protocol != null)
                {
                    if (protocol.componentReference == _switchNode.reference && protocol.plugin == ELogicDataTunnelPluginType.TimerCalendar &&
                        protocol.command == ELogicDataTunnelCommandType.Response && protocol.parameters.ContainsKey("get"))
                    {
                        List<ForceTimerModel> model = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["get"]));
                        syvelin.Console.WriteLine("DATA ARRIVED");

                        if (_forceTimerGfx != null)
                        {
                            _forceTimerGfx.removeAllItemToList();
                            foreach (ForceTimerModel forceTimerModel in model)
                            {
                                syvelinIGui3dEveRowForceTimerProController other = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                                syvelinIGui3dEveRowSwitchProController comp = CloneComponent();
                                comp.SetValue(forceTimerModel.Value == "1" ? true : false);
                                other.startDateTime = forceTimerModel.StartDate;
                                other.endDateTime = forceTimerModel.EndDate;
                                other.uiStyle = EForceTimerRowStyle.StartDate;
                                other.AddComponent(comp);
                                other.Update();
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Tunnel handler for the weekly editor's calendar. It accepts a Timer Response for this switch
    /// carrying "days_get", decodes the Base64 JSON array of date strings and sets them as the
    /// calendar selection.
    /// </summary>
    private void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Server:
                LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                if (protocol != null)
                {
                    if (protocol.componentReference == _switchNode.reference && protocol.plugin == ELogicDataTunnelPluginType.Timer &&
                        protocol.command == ELogicDataTunnelCommandType.Response && protocol.parameters.ContainsKey("days_get"))
                    {
                        DateTime[] date = new DateTime[0];

                        string d = LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["days_get"]);
                        // An empty decoded payload changes nothing. A payload that does not parse
                        // to an array applies an empty selection.
                        if(!string.IsNullOrEmpty(d))
                        {
                            List<object> ret = syvelin.syvelinJson.ParseAsArray(d);

                            if (ret != null)
                            {
                                // Each element is cast to string, so a non-string element throws
                                // InvalidCastException.
                                foreach (string s in ret)
                                {
                                    // Grows the array one slot per element, keeping the selection
                                    // in the order it arrived.
                                    Array.Resize(ref date, date.Length + 1);

                                    // A string that fails to parse leaves DateTime.MinValue in its
                                    // slot, since TryParse writes the default on failure.
                                    DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date[date.Length - 1]);
                                }
                            }
                            
                            if (_timerGfx != null)
                            {
                                _timerGfx.selectedDateInCalendar = date;
                            }

                            syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                        }
                    }
                }
                break;
        }
    }
}
