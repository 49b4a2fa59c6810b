/*
 * Links one seeker node in the scene graph to its row widget, passing value, visibility and timer
 * changes both ways and opening the schedule editors for the current edit mode. The constructor
 * subscribes to the node, the row widget and the global edit-mode event, and Destroy must be
 * called to remove those subscriptions. A click on the row calls onBuildOptions, which builds a
 * weekly timer, force-timer or timer-calendar panel, the UI editor, or adds a favorite, depending
 * on msUtility.editMode. Panels load and save their data by sending request messages through the
 * logic data tunnel and reading responses in the three LogicDataMessage handlers. Each open panel
 * is held in _timerGfx or _forceTimerGfx until it is closed.
 */
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/**
 * Represent the controller of a seeker where all changes will be listen.
 */
public class seekerMVController : IBaseMVController
{
    /// <summary>
    /// Scene node whose value and timers this controller mirrors; set to null by Destroy, after
    /// which isValid fails and referenceID returns "-1".
    /// </summary>
    private syvelin.Eden.SceneGraph.Seeker _seekerNode;
    /// <summary>
    /// Client used to send node values (DispatchNodeValue) and timers (DispatchTimer) when a change
    /// comes from the model side.
    /// </summary>
    private syvelin.Eden.IEveClientController _eve;
    /// <summary>
    /// Row widget on screen; it is also returned by both the SeekerGfx and baseGfx properties.
    /// </summary>
    private syvelinIGui3dEveRowSeekerProController _seekerGfx;
    /// <summary>
    /// Weekly timer panel; it is non-null only between opening Timer mode in onBuildOptions and
    /// closing it with onBackCallback or Destroy.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx;
    /// <summary>
    /// Holds the panel for both ForceTimer and TimerCalendar mode, so at most one of them is
    /// tracked at a time, and Destroy removes both tunnel handlers when it is set.
    /// </summary>
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx;
    /// <summary>
    /// Weekly timers for the open Timer panel, created from _seekerNode.GetTimers() when the panel
    /// opens and created again on each SceneNode timer change; every event callback looks up its
    /// week here by the panel's currentTimer index.
    /// </summary>
    private SceneWeekTimerCollection timers;
    /// <summary>
    /// Used by the EditUI remove action, the Favorites add action and the Favorites check in
    /// onChangeEditMode; each use checks it for null first.
    /// </summary>
    private msSceneController _msSceneController = null; // Only for user mode. No admin mode.
               
    public syvelin.Eden.SceneGraph.Seeker SeekerNode
    {
        get { return _seekerNode; }
    }
    public syvelin.Eden.IEveClientController Eve
    {
        get { return _eve; }
    }
    public syvelinIGui3dEveRowSeekerProController SeekerGfx
    {
        get { return _seekerGfx; }
    }
    public syvelinIGui3dBaseController baseGfx
    {
        get { return _seekerGfx; }
    }
    /// <summary>
    /// Reference string of the node, or "-1" when there is no node, for example after Destroy.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_seekerNode != null) return _seekerNode.reference;
            else return "-1";
        }
    }
    /// <summary>
    /// The same node as SeekerNode, typed as its Base class.
    /// </summary>
    public Base nodeBase
    {
        get { return _seekerNode; }
    }

    /**
     * @param seekerNode The seeker node.
     * @param eve The eve controller.
     * @param seekerGfx The gui seeker representation controlled.
     */
    public seekerMVController(syvelin.Eden.SceneGraph.Seeker seekerNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowSeekerProController seekerGfx, msSceneController msSceneController = null)
    {
        // The fields must be assigned before onChangeEditMode runs, because that method reads
        // _seekerGfx, _seekerNode and _msSceneController.
        _seekerNode = seekerNode;
        _eve = eve;
        _seekerGfx = seekerGfx;
        _msSceneController = msSceneController;
        
        // Mode changing
        onChangeEditMode(msUtility.editMode);
        // The current mode is applied once above, then updated through this subscription; Destroy
        // removes it with an equal delegate, because delegate removal matches on target and
        // method.
        msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);

        // Attach events
        if (_seekerNode != null && _seekerGfx != null)
        {
            // Set bold
            _seekerGfx.baseItemRow.boldText = _seekerNode.boldText;

            // Assign new behaviour to new changes
            _seekerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            // From here on, widget wiring only happens when both node and widget exist; with
            // either one null the controller listens only for mode changes.
            _seekerNode.onValueChangeCallback += onValueChangeCallback;

            // Set feedback
            _seekerGfx.baseItemRow.isTimed = _seekerNode.isTimed;

            // Add listeners to the gui level
            _seekerGfx.onValueChangeCallback += (syvelinIGui3dEveRowSeekerProController sender, ESeekerValue value) => {
                // A user change on the row is written into the node, and the node then reports it
                // back through onValueChangeCallback, which forwards it to the client.
                _seekerNode.SetValue(value);
            };
            // Clicking the row opens a mode-dependent panel or action; see onBuildOptions.
            _seekerGfx.onClickComponentCallback += onBuildOptions;

            // Timer
            _seekerNode.onTimerChangeCallback += onTimerChange;

            // Initial value
            _seekerGfx.SetValue(_seekerNode.value);

            // First time initial easing set
            _seekerNode.ComputeGuiBehaviour();
        }
    }

    /**
     * Called when you want to remove this widget and is necessary release
     * the listeners.
     */
    public void Destroy()
    {
        // Removing shortcuts
        msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);

        // Remove events
        if (_seekerNode != null)
        {
            // These removals mirror the subscriptions added in the constructor.
            _seekerNode.onValueChangeCallback -= onValueChangeCallback;
            _seekerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _seekerNode.onTimerChangeCallback -= onTimerChange;
        }

        // Clear timer gfx
        if (_timerGfx != null)
        {
            // The tunnel handler must be removed while _seekerNode is still set, because the
            // handler is reached through _seekerNode.scene; the node is cleared only at the end.
            _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            // Destroying the panel's GameObject removes it from the scene; setting the field to
            // null then marks the panel as closed.
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        // This field may hold either the ForceTimer or the TimerCalendar panel, so both matching
        // tunnel handlers are removed; removing a handler that was never added has no effect.
        if (_forceTimerGfx != null)
        {
            _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
            GameObject.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }

        // Clear
        _eve = null;
        // After these fields are cleared, isValid returns false, so a callback that arrives late
        // and passes through onValueChangeCallback does nothing.
        _seekerNode = null;
        _seekerGfx = null;
    }

    /// <summary>
    /// Passes the per-frame refresh on to the row widget, and does nothing once Destroy has cleared
    /// it.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_seekerGfx != null)
            _seekerGfx.Update();
    }

    /// <summary>
    /// Copies the node's hide and disable flags onto the row; the constructor triggers it once
    /// through ComputeGuiBehaviour so the row starts in the right state.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _seekerGfx.IsHide = sender.isHide;
        _seekerGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// Handles value changes in both directions, and the eChanger argument tells the two apart.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Skips the update when any of node, widget or client is missing, for example after
        // Destroy.
        if (!isValid()) return;

        // The sender is cast to Seeker; only the SceneNode branch reads it.
        Seeker nodeSeeker = sender as Seeker;

        // EChanger values other than the two listed are ignored.
        switch(eChanger)
        {
            case EChanger.SceneNode:
                // A change from the scene updates the row, and the feedback bar stays visible only
                // while the node still reports that it is waiting for a response.
                _seekerGfx.isFeedbackBarVisible = nodeSeeker.isWaitingResponse;
                _seekerGfx.SetValue(nodeSeeker.value);
            break;

            case EChanger.Model:
                // A change from the model, such as one set from the row, is sent through the
                // client, and the bar is shown until a SceneNode update sets it from
                // isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                _seekerGfx.isFeedbackBarVisible = true;
            break;
        }
    }

    /// <summary>
    /// Runs on each row click and acts according to the global edit mode; modes with no case here,
    /// such as Normal, do nothing.
    /// </summary>
    private void onBuildOptions()
    {
        /**
         * The user can not enter to this functions
         */
        switch(msUtility.editMode)
        {
            // The weekly timer editor: it builds the panel, connects every event-editing callback
            // to the timers collection, and asks the tunnel for the selected calendar days.
            case EEditMode.Timer:
            {
                // A new collection is built on every open, so edits start from the node's current
                // timers.
                this.timers = new SceneWeekTimerCollection(this._seekerNode.GetTimers());
                // The panel name includes the row label; size, alignment and a fixed z of -1 are
                // then applied, and the same values are applied again whenever the screen changes.
                _timerGfx = msFactory.CreateTimer("_timer_"+_seekerGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                     _timerGfx.item.transform.localPosition.y,
                                                                     -1f);
                /**
                 * Listen screen events
                 */
                _timerGfx.item.onScreenChangedCallback += (float w, float h) => {
                     // The same sizing as at creation is repeated when the screen size changes, so
                     // the panel keeps matching the screen.
                     _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                     _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                     _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x,
                                                                          _timerGfx.item.transform.localPosition.y,
                                                                          -1f);
                };

                /**
                 * Change the layer
                 */
                _timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) => {
                    // The panel takes the layer and transparency of the object that raised the
                    // event, so it changes along with the scene around it.
                    _timerGfx.item.layer = Obj.layer;
                };

                /**
                 * Transparency
                 */
                _timerGfx.item.onTransparencyCallback += (float transparency) => {
                    // Transparency changes are passed straight to the panel.
                    _timerGfx.item.transparency = transparency;
                };
                // The panel starts on the row's layer and with the row's label.
                _timerGfx.item.layer = _seekerGfx.item.layer;
                _timerGfx.label = _seekerGfx.baseItemRow.label;
                // Event modes are used only when msUtility reports sunrise and sunset as present.
                _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;
                // One tab is added per weekly timer, in the order the node returns the week names;
                // these tab indexes are the currentTimer values that GetTimerWeekByIndex looks up
                // later.
                foreach(string strDay in this._seekerNode.GetTimers().GetAllTimersWeekNames())
                {
                    _timerGfx.AddTimer(strDay);
                }
                // The first week starts selected.
                _timerGfx.currentTimer = 0;

                // Fills the panel with event summaries for the selected week and day mask; it is
                // registered for both day selection and day rebuild.
                syvelinGui3dEveTimerProControllerEvent onDayCallback = (syvelinIGui3dEveTimerProController sender) => {
                    // A currentTimer of -1 means that no week is selected, so nothing is drawn.
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            // The panel's currentDayMask is cast to a byte and selects which
                            // events are listed for the current day or days.
                            List<SceneWeekTimer.Event> events = oTimer.GetEventsByDaysMask((byte)sender.currentDayMask);

                            foreach (SceneWeekTimer.Event oEvent in events)
                            {
                                // The last argument is false when the DISABLE bit is set in the
                                // event's mask and true otherwise; onCreateEventSummary sets that
                                // bit when summary.disable is false, so both directions agree.
                                syvelinIGui3dEveEventSummaryProController oEventSummary = sender.AddEvent(   oEvent.daysMask,
                                                                                                        oEvent.hour,
                                                                                                        oEvent.minutes,
                                                                                                        oEvent.mode,
                                                                                                        ((oEvent.daysMask & (1 << (byte)EDayOfWeek.DISABLE)) == (1 << (byte)EDayOfWeek.DISABLE))
                                                                                                            ? false
                                                                                                            : true
                                                                                                );

                                // The summary is tied to its event object, and the remove and edit
                                // callbacks use that link to find the event again.
                                sender.SetEventUserData(oEventSummary, oEvent);

                                // Event values are stored as decimal strings, and events created
                                // in onCreateEventSummary start as "0"; a value that is not a byte
                                // makes byte.Parse throw.
                                byte value = byte.Parse(oEvent.value);

                                // The clone starts with the row's current value; a parsed value
                                // that matches none of the cases below leaves that value in place.
                                syvelinIGui3dEveRowSeekerProController oComponent = CloneComponent();
                                switch (value)
                                {
                                    case (byte)ESeekerValue.Idle:
                                        oComponent.SetValue(ESeekerValue.Idle);
                                        break;
                                    case (byte)ESeekerValue.PrevPlay:
                                        oComponent.SetValue(ESeekerValue.PrevPlay);
                                        break;
                                    case (byte)ESeekerValue.PrevStop:
                                        oComponent.SetValue(ESeekerValue.PrevStop);
                                        break;
                                    case (byte)ESeekerValue.NextPlay:
                                        oComponent.SetValue(ESeekerValue.NextPlay);
                                        break;
                                    case (byte)ESeekerValue.NextStop:
                                        oComponent.SetValue(ESeekerValue.NextStop);
                                        break;
                                }

                                // The cloned widget is shown inside the summary, and Update then
                                // redraws the summary.
                                oEventSummary.AddComponent(oComponent);
                                oEventSummary.Update();
                            }
                        }
                    }
                };
                // Both events share one handler, so selecting a day and rebuilding a day draw the
                // same way.
                _timerGfx.onDayCallback += onDayCallback;
                _timerGfx.onDayRebuildCallback += onDayCallback;
                // A new summary becomes a new event in the selected week, with seconds 0 and value
                // "0", and the whole week is then written into the node.
                _timerGfx.onCreateEventSummary += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {
                        // Only the low eight bits of the summary's day mask are kept.
                        byte maskDays = (byte)summary.maskDays;
                        // The DISABLE bit is set when the summary is enabled: for example, a mask
                        // of 3 with disable false becomes 3 with the DISABLE bit added, and with
                        // disable true it stays 3.
                        maskDays |= (byte)((summary.disable == false) ? (1 << (byte)EDayOfWeek.DISABLE): (0 << (byte)EDayOfWeek.DISABLE));

                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            // Arguments are hours, minutes, seconds (always 0 here), mask, mode
                            // and value string.
                            SceneWeekTimer.Event ev = oTimer.AddEvent(  summary.hours,
                                                                        summary.minutes,
                                                                        0,
                                                                        maskDays,
                                                                        summary.mode,
                                                                        "0");
                            // The summary is linked to the event that was just created, so later
                            // edits and removals can find it.
                            sender.SetEventUserData(summary, ev);

                            // SetTimer writes the changed week into the node, which reports back
                            // through onTimerChange; with a Model change that sends it on through
                            // DispatchTimer.
                            _seekerNode.SetTimer(oTimer);
                        }
                    }
                };
                // Removes the event linked to the summary from the selected week and writes the
                // week into the node; a summary with no linked event is ignored.
                _timerGfx.onEventRemoveCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            // The user data stored by SetEventUserData is cast back to an event;
                            // it is null if nothing was linked.
                            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                            if (ev != null)
                            {
                                // The event is removed from the collection before the updated week
                                // is written to the node.
                                oTimer.RemoveEvent(ev);

                                // The whole week is written back, not only the removed event.
                                _seekerNode.SetTimer(oTimer);
                            }                            
                        }
                    }
                };
                // Handles a save from the full event editor: hours, minutes and days come from the
                // editor, the mode from the summary, and the value is kept from the old event.
                _timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {
                        // The editor's mask is used as an int so the DISABLE bit can be set or
                        // cleared before it is cast to a byte below.
                        int maskDays = edit.maskDays;
                        // The same mapping as in onCreateEventSummary is used: a disabled summary
                        // clears the DISABLE bit, and an enabled one sets it.
                        if(summary.disable == true)
                        {
                            maskDays &= ~(1 << (byte)EDayOfWeek.DISABLE);
                        }
                        else
                        {
                            maskDays |= (1 << (byte)EDayOfWeek.DISABLE);
                        }

                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (ev != null)
                            {
                                // The value is read before RemoveEvent, because the old event is
                                // no longer used after it is removed.
                                string value = ev.value;
                                oTimer.RemoveEvent(ev);
                                // An edit is done as remove-then-add, so the event object changes
                                // and the summary's link must be moved to the new object.
                                SceneWeekTimer.Event evEdited = oTimer.AddEvent(edit.hours,
                                                                                edit.minutes, 
                                                                                0,
                                                                                (byte)maskDays,
                                                                                summary.mode,
                                                                                value);
                                // If the summary kept its link to the removed event, a later edit
                                // or removal would find no matching event in the week.
                                sender.SetEventUserData(summary, evEdited);

                                _seekerNode.SetTimer(oTimer);
                            }                           
                        }
                    }
                };
                // Handles a change of the summary's value: time and days are kept from the old
                // event, while mode and value come from the summary.
                _timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {

                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (ev != null)
                            {
                                // Hour, minutes and mask are copied before the event is removed,
                                // and then reused unchanged.
                                byte hour = ev.hour;
                                byte minutes = ev.minutes;
                                byte maskDays = ev.daysMask;
                                oTimer.RemoveEvent(ev);

                                // The new event stores the summary's GetValue string, which
                                // onDayCallback later reads back with byte.Parse.
                                SceneWeekTimer.Event evEdited = oTimer.AddEvent(hour,
                                                                                minutes,
                                                                                0,
                                                                                maskDays,
                                                                                summary.mode,
                                                                                summary.GetValue());
                                sender.SetEventUserData(summary, evEdited);

                                _seekerNode.SetTimer(oTimer);
                            }                            
                        }
                    }
                };
                // Handles an enable or disable toggle: the DISABLE bit is recalculated from
                // summary.disable, and time and mode come from the summary.
                _timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {
                        // The same set-or-clear rule for the DISABLE bit as in the edit callback
                        // is applied to the summary's own mask.
                        int maskDays = summary.maskDays;
                        if (summary.disable == true)
                        {
                            maskDays &= ~(1 << (byte)EDayOfWeek.DISABLE);
                        }
                        else
                        {
                            maskDays |= (1 << (byte)EDayOfWeek.DISABLE);
                        }

                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (ev != null)
                            {
                                // The value is kept from the old event, because the toggle changes
                                // only the mask.
                                string value = ev.value;

                                oTimer.RemoveEvent(ev);
                                SceneWeekTimer.Event evEdited = oTimer.AddEvent(summary.hours,
                                                                                summary.minutes,
                                                                                0,
                                                                                (byte)maskDays,
                                                                                summary.mode,
                                                                                value);
                                sender.SetEventUserData(summary, evEdited);

                                _seekerNode.SetTimer(oTimer);
                            }
                        }
                    }
                };
                // Handles a change of mode; apart from the mode being read from the summary, it
                // runs the same remove, add, relink and write-back steps as the state callback.
                _timerGfx.onEventModeCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                    if (sender.currentTimer > -1)
                    {
                        int maskDays = summary.maskDays;
                        if (summary.disable == true)
                        {
                            maskDays &= ~(1 << (byte)EDayOfWeek.DISABLE);
                        }
                        else
                        {
                            maskDays |= (1 << (byte)EDayOfWeek.DISABLE);
                        }

                        SceneWeekTimer oTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (oTimer != null)
                        {
                            SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (ev != null)
                            {
                                string value = ev.value;

                                oTimer.RemoveEvent(ev);
                                SceneWeekTimer.Event evEdited = oTimer.AddEvent(summary.hours,
                                                                                summary.minutes,
                                                                                0,
                                                                                (byte)maskDays,
                                                                                summary.mode,
                                                                                value);
                                sender.SetEventUserData(summary, evEdited);

                                _seekerNode.SetTimer(oTimer);
                            }
                        }
                    }
                };

                // Closing the panel uses plain assignment, which replaces any earlier back
                // handler; it removes the calendar listener, then destroys the panel and clears
                // the field.
                _timerGfx.onBackCallback = (syvelinIGui3dEveTimerProController sender) => {
                    // The listener is removed first so that a late "days_get" response cannot
                    // reach the closed panel.
                    _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;

                    GameObject.Destroy(_timerGfx.item.gameObject);
                    _timerGfx = null;
                };

                // When the calendar selection changes, all selected dates are sent to the Timer
                // plugin as a JSON string array under "days_set".
                _timerGfx.onCalendarDaysChangeCallback += (syvelinIGui3dEveTimerProController sender /* this */) => {
                    DateTime[] dateTimes = sender.selectedDateInCalendar;
                    // The array is built by hand: each date is quoted and followed by a comma, and
                    // the trailing comma is cut before the closing bracket, so two dates give
                    // ["a","b"] and none gives [].
                    string days = "[";
                    foreach(DateTime date in dateTimes)
                    {
                        days += "\"" + date.ToString(CultureInfo.InvariantCulture) + "\",";
                    }
                    // Without this length check, an empty selection would lose the opening bracket
                    // instead of a comma.
                    if(dateTimes != null && dateTimes.Length != 0)
                        days = days.Substring(0, days.Length - 1);
                    days += "]";
                    Dictionary<string, string> p = new Dictionary<string, string>();
                    p.Add("days_set", days);
                    // Arguments are plugin, command, this instance's ID, the target logic ID, the
                    // component reference and the parameters; responses are matched on the
                    // reference and plugin.
                    LogicDataTunnelProtocol tunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, // Plugin
                                                                                         ELogicDataTunnelCommandType.Request,
                                                                                         msUtility.InstanceID(),
                                                                                         LogicDataTunnelProtocol.EVELogicID,
                                                                                         _seekerNode.reference, // Component ID.
                                                                                         p);
                    // This is only a request; any reply arrives through the tunnel's
                    // onValueChangeCallback.
                    msUtility.logicDataTunnelManager().SendMessage(tunnelProtocol);
                };

                // The event editor is a separate panel that the timer panel opens; its back and
                // delete actions only hide it, without destroying it.
                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                // Show(false, true) hides the editor, so the same editor instance can be opened
                // again for the next event.
                oEventGfx.onBackCallback += (syvelinIGui3dEventProController senders) => {
                    oEventGfx.item.Show(false, true);
                };
                oEventGfx.onDeleteCallback += (syvelinIGui3dEventProController senders) => {
                    oEventGfx.item.Show(false, true);
                };
                oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                // The editor is placed 0.1 below the timer panel's z, which keeps the two panels
                // at different depths.
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,
                                                                     oEventGfx.item.transform.localPosition.y,
                                                                     _timerGfx.item.transform.localPosition.z - 0.1f);

                // This handler is assigned with "=", which replaces any earlier handler, and it
                // repeats the sizing done at creation.
                oEventGfx.item.onScreenChangedCallback = (float w, float h) => {
                    oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x,
                                                                         oEventGfx.item.transform.localPosition.y,
                                                                         _timerGfx.item.transform.localPosition.z - 0.1f);
                };
                // The editor starts inactive and is handed to the timer panel, which shows it when
                // needed.
                oEventGfx.item.isActive = false;
                // Presumably the handoff lets the timer panel open this editor for an event and
                // get back the edit object that onEventEditCallback receives.
                _timerGfx.SetEventController(oEventGfx);
                oEventGfx.Update();

                // Today is selected, old rows are cleared and the events are dispatched again, all
                // after the callbacks above are connected; onTimerChange uses the same clear,
                // dispatch and update sequence.
                _timerGfx.SelectToday();
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();

                // The listener is added before the request below is sent, so the "days_get"
                // response is handled even if it arrives right away.
                _seekerNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;
                
                // The empty "days_get" parameter asks the Timer plugin for this component's
                // selected days, and onCalendarDaysLogicDataMessage fills the calendar with them.
                Dictionary<string, string> prr = new Dictionary<string, string>();
                prr.Add("days_get", "");
                LogicDataTunnelProtocol t = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, // Plugin
                                                                        ELogicDataTunnelCommandType.Request,
                                                                        msUtility.InstanceID(),
                                                                        LogicDataTunnelProtocol.EVELogicID, 
                                                                        _seekerNode.reference, // Component ID.
                                                                        prr);
                msUtility.logicDataTunnelManager().SendMessage(t);
                
                break;
            } // Timer

            // The force-timer panel shows start and end date rows; its data is loaded with "get"
            // and saved with "set" through the ForceTimer plugin.
            case EEditMode.ForceTimer:
            {
                // The panel is sized, aligned, layered and made see-through in the same way as the
                // weekly timer panel.
                _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x,
                                                                     _forceTimerGfx.item.transform.localPosition.y,
                                                                     -1f);
                /**
                 * Listen screen events
                 */
                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) => {
                     _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                     _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                     _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x,
                                                                               _forceTimerGfx.item.transform.localPosition.y,
                                                                               -1f);
                };

                /**
                 * Change the layer
                 */
                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) => {
                    _forceTimerGfx.item.layer = Obj.layer;
                };

                /**
                 * Transparency
                 */
                _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                    _forceTimerGfx.item.transparency = transparency;
                };
                _forceTimerGfx.item.layer = _seekerGfx.item.layer;
                _forceTimerGfx.label = _seekerGfx.baseItemRow.label;
                
                // Back saves and closes: every row is stamped with this node's reference, the list
                // is serialized and sent as "set", and then the panel is destroyed.
                _forceTimerGfx.onBackCallback = (syvelinIGui3dEveForceTimerProController sender) => {
                    List<ForceTimerModel> data = sender.GetData();
                    foreach(ForceTimerModel fr in data)
                    {
                        // Each model is stamped with this component's reference before it is
                        // serialized.
                        fr.ComponentID = _seekerNode.reference;
                    }

                    // The serialized JSON goes into the "set" parameter of a ForceTimer request.
                    string json = ForceTimerModel.ToJSON(data);

                    Dictionary<string, string> p = new Dictionary<string, string>();
                    p.Add("set", json);
                    LogicDataTunnelProtocol pr = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, // Plugin
                                                                             ELogicDataTunnelCommandType.Request,
                                                                             msUtility.InstanceID(),
                                                                             LogicDataTunnelProtocol.EVELogicID,
                                                                             _seekerNode.reference, // Component ID.
                                                                             p);
                    // The panel is closed right after the save request is sent, without waiting
                    // for a response.
                    msUtility.logicDataTunnelManager().SendMessage(pr);

                    // The listener is removed after the panel is cleared, which is harmless
                    // because the handler checks _forceTimerGfx for null before it draws.
                    GameObject.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;

                    // If this listener were left subscribed, it would still run on every tunnel
                    // message after the panel has closed.
                    _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                };

                // Add creates a StartEndDate row that shows a clone set to the node's current
                // value.
                _forceTimerGfx.onAddCallback = (syvelinIGui3dEveForceTimerProController sender) => {
                    // The row is created on the panel, and the cloned seeker widget is then placed
                    // inside it.
                    syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                    syvelinIGui3dEveRowSeekerProController oComponent = CloneComponent();
                    oComponent.SetValue(_seekerNode.value);
                    item.AddComponent(oComponent);
                    
                    item.Update();
                };

                // Listen first, then request, so the "get" response fills the panel through
                // onForceTimerLogicDataMessage.
                _seekerNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                
                Dictionary<string, string> pprr = new Dictionary<string, string>();
                pprr.Add("get", "");
                LogicDataTunnelProtocol tr = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, // Plugin
                                                                        ELogicDataTunnelCommandType.Request,
                                                                        msUtility.InstanceID(), 
                                                                        LogicDataTunnelProtocol.EVELogicID, 
                                                                        _seekerNode.reference, // Component ID.
                                                                        pprr);
                msUtility.logicDataTunnelManager().SendMessage(tr);

                break;
            }// Force timer
            // Uses the same panel type and flow as ForceTimer, but with the TimerCalendar plugin
            // and with rows styled StartDate.
            case EEditMode.TimerCalendar:
            {
                // The panel name differs from the force-timer panel, but it uses the same shared
                // _forceTimerGfx field.
                _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x,
                                                                     _forceTimerGfx.item.transform.localPosition.y,
                                                                     -1f);
                /**
                 * Listen screen events
                 */
                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) => {
                     _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                     _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                     _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x,
                                                                               _forceTimerGfx.item.transform.localPosition.y,
                                                                               -1f);
                };

                /**
                 * Change the layer
                 */
                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) => {
                    _forceTimerGfx.item.layer = Obj.layer;
                };

                /**
                 * Transparency
                 */
                _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                    _forceTimerGfx.item.transparency = transparency;
                };
                _forceTimerGfx.item.layer = _seekerGfx.item.layer;
                _forceTimerGfx.label = _seekerGfx.baseItemRow.label;
                
                // This save is the same as the ForceTimer save except for the plugin,
                // TimerCalendar, and the listener that is removed.
                _forceTimerGfx.onBackCallback = (syvelinIGui3dEveForceTimerProController sender) => {
                    List<ForceTimerModel> data = sender.GetData();
                    foreach(ForceTimerModel fr in data)
                    {
                        fr.ComponentID = _seekerNode.reference;
                    }

                    string json = ForceTimerModel.ToJSON(data);

                    Dictionary<string, string> p = new Dictionary<string, string>();
                    p.Add("set", json);
                    // The plugin type is the only difference from the ForceTimer save request.
                    LogicDataTunnelProtocol pr = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, // Plugin
                                                                             ELogicDataTunnelCommandType.Request,
                                                                             msUtility.InstanceID(),
                                                                             LogicDataTunnelProtocol.EVELogicID,
                                                                             _seekerNode.reference, // Component ID.
                                                                             p);
                    msUtility.logicDataTunnelManager().SendMessage(pr);

                    GameObject.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;

                    // This removes the TimerCalendar listener, not the ForceTimer one.
                    _seekerNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                };

                _forceTimerGfx.onAddCallback = (syvelinIGui3dEveForceTimerProController sender) => {
                    // Rows added here show only a start date.
                    syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);

                    syvelinIGui3dEveRowSeekerProController oComponent = CloneComponent();
                    oComponent.SetValue(_seekerNode.value);
                    item.AddComponent(oComponent);

                    item.Update();
                };

                // The response is read by onTimerCalendarLogicDataMessage.
                _seekerNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                
                Dictionary<string, string> pprr = new Dictionary<string, string>();
                pprr.Add("get", "");
                LogicDataTunnelProtocol tr = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, // Plugin
                                                                        ELogicDataTunnelCommandType.Request,
                                                                        msUtility.InstanceID(),
                                                                        LogicDataTunnelProtocol.EVELogicID,
                                                                        _seekerNode.reference, // Component ID.
                                                                        pprr);
                msUtility.logicDataTunnelManager().SendMessage(tr);

                break;
            }// TimerCalendar
            // Opens the UI editor for this node; its remove action takes the node out of its
            // parent.
            case EEditMode.EditUI:
            {
                // The editor is created for this node and row; the last argument is true.
                editUIMVController editUIController = new editUIMVController(_seekerNode, _seekerGfx, true);
                editUIController.onRemoveClicked = (editUIMVController sender) => {
                    // The node is removed from its parent, and the scene controller, if one was
                    // given, is then refreshed so the current view no longer shows it.
                    _seekerNode.parent.RemoveChild(_seekerNode);
                    if (_msSceneController != null) _msSceneController.RefreshCurrentNode();
            };
                break;
            }
            case EEditMode.Favorites:
                // As in the EditUI branch, _msSceneController is used only if one was given
                // (user mode); without it the click does nothing.
                if (_msSceneController != null)
                {
                    // After the node is added to the current favorite, the confirm bar gives
                    // feedback; the next mode change hides the bar again and then, in Favorites
                    // mode, recalculates it.
                    _msSceneController.AddFavoriteToCurrentNode(_seekerNode);
                    _seekerGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    /// <summary>
    /// Handles timer changes in both directions and keeps the row's timed marker up to date.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
        // Set feedback
        _seekerGfx.baseItemRow.isTimed = _seekerNode.isTimed;

        if (_timerGfx != null)
        {
            // The timer panel's feedback bar follows the pending state of the timer that changed.
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        switch (eChanger)
        {
            // New timers from the scene replace the timers collection, and an open panel is
            // cleared and redrawn from it.
            case EChanger.SceneNode:
                // Summaries drawn before this point are linked to events of the old collection,
                // which is why the panel is redrawn below.
                timers = new SceneWeekTimerCollection(sender.GetTimers());
                if (_timerGfx != null)
                {
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();
                }
                break;

            // Timers changed locally through SetTimer are sent out through the client.
            case EChanger.Model:
                _eve.DispatchTimer(oTimer);
                break;
        }
    }

    /// <summary>
    /// Builds a small copy of the row's seeker widget to show inside timer and force-timer rows;
    /// callers may change its value afterwards.
    /// </summary>
    private syvelinIGui3dEveRowSeekerProController CloneComponent()
    {
        // The copy uses the same label, icons and current value as the row.
        syvelinIGui3dEveRowSeekerProController oComponent = msFactory.CreateSeeker(_seekerGfx.baseItemRow.label);
        oComponent.SetIcon(_seekerGfx.prevIcon, _seekerGfx.nextIcon);
        // Starting from the row's value means that a stored value matching none of the cases in
        // the callers leaves the current value shown.
        oComponent.SetValue(_seekerGfx.GetValue());
        oComponent.baseItemRow.withoutBackground = true;
        oComponent.interactionMode = ESeekerInteractionMode.Selection;
        oComponent.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        return oComponent;
    }

    /// <summary>
    /// Clears the confirm bar and then sets the row's timer mode: Info, Normal and Recording turn
    /// it off, and the timer, edit and favorite modes turn it on.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if (_seekerGfx != null)
        {
            // The bar is cleared for every mode, and only the Favorites case below can show it
            // again.
            _seekerGfx.baseItemRow.isConfirmActionBarVisible = false;
        }

        switch (mode)
        {
            // Modes with no case here leave isTimerMode as it was.
            case EEditMode.Info:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = false;
                break;

            case EEditMode.Normal:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = false;
                break;

            case EEditMode.Recording:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = false;
                break;

            // Timer, EditUI, ForceTimer, TimerCalendar and Favorites all put the row into timer
            // mode.
            case EEditMode.Timer:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = true;
                break;

            case EEditMode.EditUI:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = true;
                break;

            case EEditMode.ForceTimer:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = true;
                break;

            case EEditMode.TimerCalendar:
                if (_seekerGfx != null)
                    _seekerGfx.isTimerMode = true;
                break;

            // In Favorites mode, the confirm bar shows whether this node's reference is already in
            // the current favorite list.
            case EEditMode.Favorites:
                if (_seekerGfx != null)
                {
                    _seekerGfx.isTimerMode = true;
                    // Each link in this chain is checked for null; if any is null, the bar stays
                    // hidden from the reset above.
                    if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                    {
                        _seekerGfx.baseItemRow.isConfirmActionBarVisible =
                                (_msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _seekerNode.reference)).Count() > 0;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// True only while node, row and client are all set.
    /// </summary>
    private bool isValid()
    {
        return (_seekerGfx != null && _eve != null && _seekerNode != null);
    }

    /// <summary>
    /// Reads the Timer plugin's "days_get" response and applies the dates to an open weekly timer
    /// panel.
    /// </summary>
    private void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger) // Arrive getTimerDays
    {
        switch (eChanger)
        {
            case EChanger.Model:
                break;

            // Messages raised on the Model side are ignored; only messages arriving from the scene
            // are read.
            case EChanger.SceneNode: // Arrive LogicDataTunnelProtocol
                // The tunnel keeps one JSON message for the whole scene, so every listener parses
                // it and then filters it.
                LogicDataTunnelProtocol ldtpr = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                // The tunnel is shared by every component, so the message is used only when
                // reference, plugin, command and key all match.
                if (ldtpr != null &&
                    ldtpr.componentReference == _seekerNode.reference && // Check if the reference is the correct
                    ldtpr.plugin == ELogicDataTunnelPluginType.Timer && // Check if the plugin is correct
                    ldtpr.command == ELogicDataTunnelCommandType.Response &&
                    ldtpr.parameters.ContainsKey("days_get"))
                {
                    // The array starts empty and grows by one slot for each string parsed.
                    DateTime[] days = new DateTime[0];
                    // The parameter value is Base64-encoded JSON; an empty result skips the whole
                    // update.
                    string jsonDays = LogicDataTunnelProtocol.DecodeBase64(ldtpr.parameters["days_get"]);
                    if (!string.IsNullOrEmpty(jsonDays))
                    {
                        List<object> oDays = syvelinJson.ParseAsArray(jsonDays);
                        if (oDays != null)
                        {
                            // Each element of the parsed array is cast to a string.
                            foreach (String strDay in oDays)
                            {
                                Array.Resize(ref days, days.Length + 1);
                                // A string that fails to parse leaves default(DateTime) in its
                                // slot, so the array length always matches the number of elements.
                                DateTime.TryParse(strDay, CultureInfo.InvariantCulture, DateTimeStyles.None, out days[days.Length - 1]);
                            }
                        }

                        // If the panel was closed before the response arrived, the dates are
                        // dropped.
                        if (_timerGfx != null)
                        {
                            _timerGfx.selectedDateInCalendar = days;
                        }

                        syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reads the ForceTimer "get" response and rebuilds the rows of the open panel from it.
    /// </summary>
    private void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Model:
                break;

            case EChanger.SceneNode: // Arrive LogicDataTunnelProtocol
                // The message is parsed from the shared tunnel JSON and filtered in the same way
                // as the calendar days response.
                LogicDataTunnelProtocol ldtpr = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                if (ldtpr != null &&
                    ldtpr.componentReference == _seekerNode.reference && // Check if the reference is the correct
                    ldtpr.plugin == ELogicDataTunnelPluginType.ForceTimer && // Check if the plugin is correct
                    ldtpr.command == ELogicDataTunnelCommandType.Response && // Check if the action is correct
                    ldtpr.parameters.ContainsKey("get")) // Check if the parameter is correct
                {
                    // The "get" value is Base64-decoded and then read as a list of ForceTimerModel
                    // entries.
                    List<ForceTimerModel> data = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(ldtpr.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");
                    
                    if (_forceTimerGfx != null)
                    {
                        // Existing rows are cleared before the rebuild, so repeated responses do
                        // not add duplicate rows.
                        _forceTimerGfx.removeAllItemToList();
                        foreach(ForceTimerModel ft in data)
                        {
                            syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                            syvelinIGui3dEveRowSeekerProController oComponent = CloneComponent();
                            // If TryParse fails, the clone keeps the row's current value; numbers
                            // that match no ESeekerValue case also leave it unchanged.
                            int intvalue = int.MinValue;
                            // The stored value is read as an int and compared with each
                            // ESeekerValue in turn.
                            if (Int32.TryParse(ft.Value, out intvalue))
                            {
                                switch (intvalue)
                                {
                                    case (int)ESeekerValue.Idle:
                                        oComponent.SetValue(ESeekerValue.Idle);
                                        break;
                                    case (int)ESeekerValue.PrevPlay:
                                        oComponent.SetValue(ESeekerValue.PrevPlay);
                                        break;
                                    case (int)ESeekerValue.PrevStop:
                                        oComponent.SetValue(ESeekerValue.PrevStop);
                                        break;
                                    case (int)ESeekerValue.NextPlay:
                                        oComponent.SetValue(ESeekerValue.NextPlay);
                                        break;
                                    case (int)ESeekerValue.NextStop:
                                        oComponent.SetValue(ESeekerValue.NextStop);
                                        break;
                                }
                            }

                            // Start and end dates are copied from the model, and the row is shown
                            // in StartEndDate style.
                            item.startDateTime = ft.StartDate;
                            item.endDateTime = ft.EndDate;
                            item.uiStyle = EForceTimerRowStyle.StartEndDate;

                            item.AddComponent(oComponent);
                            item.Update();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reads the TimerCalendar "get" response; apart from the plugin check and the row style, it
    /// does the same as the ForceTimer handler.
    /// </summary>
    private void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Model:
                break;

            case EChanger.SceneNode: // Arrive LogicDataTunnelProtocol
                // The filter below accepts only TimerCalendar responses for this component's
                // reference.
                LogicDataTunnelProtocol ldtpr = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                if (ldtpr != null &&
                    ldtpr.componentReference == _seekerNode.reference && // Check if the reference is the correct
                    ldtpr.plugin == ELogicDataTunnelPluginType.TimerCalendar && // Check if the plugin is correct
                    ldtpr.command == ELogicDataTunnelCommandType.Response && // Check if the action is correct
                    ldtpr.parameters.ContainsKey("get")) // Check if the parameter is correct
                {
                    List<ForceTimerModel> data = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(ldtpr.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");
                    
                    if (_forceTimerGfx != null)
                    {
                        _forceTimerGfx.removeAllItemToList();
                        foreach(ForceTimerModel ft in data)
                        {
                            // The row is created in StartEndDate style and then switched to
                            // StartDate before it is drawn.
                            syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                            syvelinIGui3dEveRowSeekerProController oComponent = CloneComponent();
                            int intvalue = int.MinValue;
                            if (Int32.TryParse(ft.Value, out intvalue))
                            {
                                switch (intvalue)
                                {
                                    case (int)ESeekerValue.Idle:
                                        oComponent.SetValue(ESeekerValue.Idle);
                                        break;
                                    case (int)ESeekerValue.PrevPlay:
                                        oComponent.SetValue(ESeekerValue.PrevPlay);
                                        break;
                                    case (int)ESeekerValue.PrevStop:
                                        oComponent.SetValue(ESeekerValue.PrevStop);
                                        break;
                                    case (int)ESeekerValue.NextPlay:
                                        oComponent.SetValue(ESeekerValue.NextPlay);
                                        break;
                                    case (int)ESeekerValue.NextStop:
                                        oComponent.SetValue(ESeekerValue.NextStop);
                                        break;
                                }
                            }

                            item.startDateTime = ft.StartDate;
                            item.endDateTime = ft.EndDate;
                            // StartDate matches the style of rows added by hand in TimerCalendar
                            // mode, although endDateTime is still copied above.
                            item.uiStyle = EForceTimerRowStyle.StartDate;

                            item.AddComponent(oComponent);
                            item.Update();
                        }
                    }
                }
                break;
        }
    }
}
