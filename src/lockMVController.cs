/*
 * Binds one lock node of the scene model to its 3D row widget and to the panels opened from that
 * row. The constructor copies the node's state into the widget, including its password mode,
 * password, toggle value and timed flag, and hooks events in both directions. User toggles become
 * node values, and node changes feed back into the row or are dispatched through the client
 * controller. A click on the row runs onBuildOptions, which acts on the current global edit mode:
 * it can open a weekly timer editor, a force-timer panel or a calendar panel, open the edit UI, or
 * add a favorite. The panels exchange data with the logic data tunnel through request messages and
 * filtered responses. Destroy must be called to detach every handler and destroy any panel still
 * open.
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

/// <summary>
/// Acts as the controller between the Lock model, the client controller and the lock row view;
/// _timerGfx and _forceTimerGfx are non-null only while their panel is open, and timers holds the
/// working copy of week timers edited in Timer mode.
/// </summary>
public class lockMVController : IBaseMVController
{
    //MODEL
    Lock _lockNode = null;
    /// <summary>
    /// Target for outgoing node values and timers; it is set to null by Destroy, and isValid then
    /// rejects late value callbacks.
    /// </summary>
    IEveClientController _eve = null;
    //VIEW
    syvelinIGui3dEveRowLockProController _lockGfx = null;

    //Timer
    syvelinIGui3dEveTimerProController _timerGfx = null;
    //Forced Timer
    syvelinIGui3dEveForceTimerProController _forceTimerGfx = null;
    //Scene Week Timer.
    SceneWeekTimerCollection timers;

    /// <summary>
    /// Optional; while it is null, Favorites mode adds nothing and removing the node in EditUI mode
    /// skips the hierarchy refresh.
    /// </summary>
    msSceneController _msSceneController = null;

    //MARK: PUBLIC METHODS
    public Lock LockNode { get { return _lockNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowLockProController LockGfx { get { return _lockGfx; } }
    /// <summary>
    /// Returns the same row object as LockGfx, typed as the base GUI controller for callers that
    /// only know the interface.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx { get { return _lockGfx; } }
    /// <summary>
    /// Falls back to the literal "-1" when no node is bound, so callers always get a non-null
    /// string.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_lockNode != null)
                return _lockNode.reference;
            else
                return "-1";
        }
    }
    /// <summary>
    /// Returns the same node as LockNode, typed as the Base model class.
    /// </summary>
    public Base nodeBase { get { return _lockNode; } }

    /// <summary>
    /// lockNode and lockGfx may each be null; in that case only the edit-mode handling runs and no
    /// node or view events are hooked.
    /// </summary>
    public lockMVController(Lock lockNode, IEveClientController eve, syvelinIGui3dEveRowLockProController lockGfx, msSceneController msSceneController = null)
    {
        _lockNode = lockNode;
        _eve = eve;
        
        _lockGfx = lockGfx;

        this._msSceneController = msSceneController;

        // Applies the current mode once before subscribing, so the row starts with the right
        // timer-mode and confirm-bar state and does not wait for the next mode change.
        onChangeEditMode(msUtility.editMode);

        // This static subscription outlives the object unless Destroy removes it.
        msUtility.onChangeEditMode += onChangeEditMode;

        // All view setup and event wiring below needs both ends, so it is skipped entirely when
        // either one is missing.
        if (_lockNode != null && _lockGfx != null)
        {
            // Copies the initial presentation flags; later isTimed changes arrive through
            // onTimerChange and feedback-bar changes through onValueChangeCallback.
            this._lockGfx.baseItemRow.boldText = _lockNode.boldText;
            this._lockGfx.isFeedbackBarVisible = _lockNode.isWaitingResponse;
            this._lockGfx.baseItemRow.isTimed = _lockNode.isTimed;
            this._lockGfx.text.text = _lockNode.name;
            //Needed to avoid clipping with numbers.
            this._lockGfx.text.Update();

            //Request Lock password policy.
            switch (_lockNode.passwordRequest)
            {
                case ELockPasswordRequest.Activation:
                    this._lockGfx.passwordMode = ELockRequestPasswordMode.Activation;
                    break;
                // An unknown request policy is treated like Always, so the row asks for the
                // password in every case where the policy is not known.
                case ELockPasswordRequest.Always:
                case ELockPasswordRequest.Unknown:
                    this._lockGfx.passwordMode = ELockRequestPasswordMode.Always;
                    break;
                case ELockPasswordRequest.Deactivation:
                    this._lockGfx.passwordMode = ELockRequestPasswordMode.Deactivation;
                    break;
            }

            // A static password is handed to the view hashed, while a dynamic password value is
            // handed over as stored; onPasswordChange keeps that second form for later updates.
            if (_lockNode.dynamicPassword == null)
            {
                // The plain password field goes through msUtility.CalculateMD5Hash before it
                // reaches the widget.
                this._lockGfx.password = msUtility.CalculateMD5Hash(_lockNode.password);
            }
            else
            {
                // The change handler is attached only when a non-empty dynamic value exists;
                // Destroy detaches it whenever infoValue is non-null, and removing a delegate that
                // was never added does nothing.
                if (_lockNode.dynamicPassword.infoValue != null && string.IsNullOrEmpty(_lockNode.dynamicPassword.infoValue.value) == false)
                {
                    _lockNode.dynamicPassword.infoValue.onValueChangeCallback += onPasswordChange;
                    this._lockGfx.password = _lockNode.dynamicPassword.infoValue.value;
                }
                else
                {
                    // An empty or missing dynamic value falls back to the hash of a fixed default
                    // string, and in this branch no change handler is attached.
                    this._lockGfx.password = msUtility.CalculateMD5Hash("0000");
                }
            }

            // The toggle state becomes node value 1 for on and 0 for off; SetValue on the node
            // then raises the node's value callback handled below.
            _lockGfx.onValueChangeCallback += sender => {
                if (sender.GetValue())
                {
                    _lockNode.SetValue(1);
                } 
                else
                {
                    _lockNode.SetValue(0);
                }
            };

            // A click on the row opens whatever onBuildOptions offers for the edit mode current at
            // click time.
            _lockGfx.onClickComponentCallback += onBuildOptions;

            // Only the values 0 and 1 move the toggle; any other node value leaves the widget in
            // its default state.
            if(_lockNode.value == 0)
            {
                _lockGfx.SetValue(false);
            }
            else
            if(_lockNode.value == 1)
            {
                _lockGfx.SetValue(true);
            }

            // These three subscriptions are exactly the ones Destroy removes, so any new node
            // subscription needs a matching removal there.
            _lockNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _lockNode.onValueChangeCallback += onValueChangeCallback;
            _lockNode.onTimerChangeCallback += onTimerChange;
            
            // Called after the handlers are attached, so any behaviour change it raises already
            // reaches onGuiBehaviourChangeCallback and updates hide, disable and blink.
            _lockNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Detaches every subscription made by the constructor and by any open panel, destroys panel
    /// GameObjects, and clears the references so that isValid fails for callbacks that arrive
    /// later.
    /// </summary>
    public void Destroy()
    {
        // Removed first because this handler is static and would otherwise keep the controller
        // reachable.
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_lockNode != null)
        {
            _lockNode.onValueChangeCallback -= onValueChangeCallback;
            _lockNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _lockNode.onTimerChangeCallback -= onTimerChange;

            if (_lockNode.dynamicPassword != null && _lockNode.dynamicPassword.infoValue != null)
            {
                _lockNode.dynamicPassword.infoValue.onValueChangeCallback -= onPasswordChange;
            }
        }
        //Timer Destroy.
        if (_timerGfx != null)
        {
            // Only the days handler is attached while the week timer panel is open, so only that
            // one is detached here before the GameObject is destroyed.
            _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            UnityEngine.GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }
        //Force Timer Destroy.
        if (_forceTimerGfx != null)
        {
            // ForceTimer and TimerCalendar modes share _forceTimerGfx and each attaches a
            // different tunnel handler, so both are removed because the field alone does not say
            // which mode opened the panel.
            _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
            UnityEngine.GameObject.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }

        // Nulling these makes isValid return false and breaks the references from this controller
        // to the node and the view.
        _eve = null;
        _lockNode = null;
        _lockGfx = null;
    }

    /// <summary>
    /// Forwards a redraw to the row when one exists; a destroyed controller or one built without a
    /// view does nothing.
    /// </summary>
    public void UpdatePresentation()
    {
        if(_lockGfx != null)
        {
            _lockGfx.Update();
        }
    }

    //MARK: CALLBACK METHODS
    void onGuiBehaviourChangeCallback(Base sender)
    {
        // Mirrors the node's computed hide, disable and blink flags onto the widget; sender is the
        // bound lock node, since only that node subscribes this handler.
        _lockGfx.IsHide = sender.isHide;
        _lockGfx.IsDisable = sender.isDisable;
        _lockGfx.isBlinking = sender.isBlinking;
    }

    /// <summary>
    /// Handles value changes of the node in two directions: a model-side change is sent out through
    /// the client controller, and a user-side change is reflected into the row.
    /// </summary>
    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Guards against callbacks that arrive after Destroy or on a controller that was built
        // without a view.
        if (isValid() == false)
            return;

        // The cast assumes a Lock sender; it is read only in the User branch.
        Lock l = sender as Lock;

        switch (eChanger)
        {
            // A Model change is dispatched through _eve and the feedback bar is shown; it stays up
            // until a later User-side change sets it from isWaitingResponse.
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);

                this._lockGfx.isFeedbackBarVisible = true;

                break;
            // A User-side change syncs the feedback bar and the toggle, using the same 0 to off
            // and 1 to on rule as the constructor.
            case EChanger.User:

                this._lockGfx.isFeedbackBarVisible = l.isWaitingResponse;

                if (l.value == 0)
                {
                    this._lockGfx.SetValue(false);
                }
                else
                if (l.value == 1)
                {
                    this._lockGfx.SetValue(true);
                }

                break;
        }
    }

    /// <summary>
    /// Runs on each click of the row; every mode case builds its own panel or action, so a mode
    /// with no case here makes the click do nothing.
    /// </summary>
    void onBuildOptions()
    {
        // Read once, so the whole build follows the mode in force at the click even if the mode
        // changes while the build runs.
        EEditMode editMode = msUtility.editMode;

        switch (editMode)
        {
            //--------------------------------------------------
            //MODE TIMER
            //--------------------------------------------------
            case EEditMode.Timer:

                //Scene Week Timer.
                timers = new SceneWeekTimerCollection(_lockNode.GetTimers());

                // The panel name is built from the row's label, and it fills the screen at z -1,
                // the same depth the force-timer panel uses.
                _timerGfx = msFactory.CreateTimer("_timer_" + _lockGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                // Only z changes here; x and y stay as AlignToScreen placed them.
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);

                // Reapplies size, alignment and depth on screen changes, because the earlier
                // layout used the screen size at creation time.
                _timerGfx.item.onScreenChangedCallback += (float w, float h) =>
                {
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
                };

                // Keeps the panel on the same layer as the object that reported the change.
                _timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                {
                    _timerGfx.item.layer = Obj.layer;
                };

                // Passes transparency changes on to the panel item unchanged.
                _timerGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    _timerGfx.item.transparency = transparency;
                };

                // Starts the panel on the row's own layer.
                _timerGfx.item.layer = _lockGfx.item.layer;

                _timerGfx.label = _lockGfx.baseItemRow.label;

                //A timer mode "ON" "OFF" in a zap in summary result.
                _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                // Adds one tab per week timer name, in the order the node returns them;
                // currentTimer indexes into that same order when timers is queried later.
                foreach (string timerName in _lockNode.GetTimers().GetAllTimersWeekNames())
                {
                    _timerGfx.AddTimer(timerName);
                }

                // Selects the first timer, so the callbacks below see index 0 until the user
                // switches timer.
                _timerGfx.currentTimer = 0;

                // Fills the event list for the selected day mask; it is wired to both day
                // selection and day rebuild, so every refresh goes through the same code.
                var dayChangeBlock = new syvelinGui3dEveTimerProControllerEvent((sender) =>
                {
                    //Scene Week Timer.
                    if (sender.currentTimer > -1)
                    {
                        // An index of -1 means no timer is selected and is skipped; a positive
                        // index with no match returns null and adds nothing.
                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                        if (timerWeek != null)
                        {
                            // Gets the events whose days match the panel's current day mask,
                            // narrowed to a byte as the model expects.
                            List<SceneWeekTimer.Event> eventList = timerWeek.GetEventsByDaysMask((Byte)sender.currentDayMask);

                            for (int j = 0; j < eventList.Count; j++)
                            {
                                var e = eventList[j];

                                // Bit 7 (128) of daysMask marks an enabled event, so the last
                                // argument is true exactly when that bit is clear, matching how
                                // the edit callbacks clear the bit for disabled summaries; for
                                // example, mask 131 passes false and mask 3 passes true.
                                var summaryRow = sender.AddEvent(e.daysMask, e.hour, e.minutes, e.mode, (e.daysMask & 128) == 128 ? false : true); 
                                // Stores the model event on the summary row so the remove and edit
                                // callbacks can find it again.
                                sender.SetEventUserData(summaryRow, e);

                                // Event values are stored as strings; Byte.Parse throws on
                                // anything that is not a number from 0 to 255.
                                Byte value = Byte.Parse(e.value);

                                // Each summary row gets its own copy of the lock toggle, showing
                                // off for 0 and on for any other value.
                                syvelinIGui3dEveRowLockProController rowChBarClone = CloneComponent();

                                if (value == 0)
                                {
                                    rowChBarClone.SetValue(false);
                                }
                                else
                                {
                                    rowChBarClone.SetValue(true);
                                }

                                summaryRow.AddComponent(rowChBarClone);
                                summaryRow.Update();
                            }
                        }
                    }
                });

                // The same delegate instance serves both events, so day rows are built the same
                // way on selection and on rebuild.
                _timerGfx.onDayCallback += dayChangeBlock;
                _timerGfx.onDayRebuildCallback += dayChangeBlock;


                // Creates a model event for a new summary; the event starts with value "0" and
                // zero seconds, is linked back to the summary, and the whole week timer is pushed
                // to the node.
                _timerGfx.onCreateEventSummary += (sender, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        // Enabled summaries get bit 7 set; for example, a day mask of 5 becomes
                        // 133.
                        Byte maskDays = (Byte)summary.maskDays;

                        if (summary.disable)
									maskDays = (Byte)(maskDays | (0<<7));
                        else
									maskDays = (Byte)(maskDays | (1<<7));
								

                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
								//Remember: the timer in this specific case don't have seconds.
								SceneWeekTimer.Event e = timerWeek.AddEvent(summary.hours, summary.minutes,0, maskDays, summary.mode, "0");
                            // Links the new model event to the summary so later edits and removals
                            // can find it.
                            sender.SetEventUserData(summary, e);

                            // SetTimer receives the whole week timer, not only the changed event,
                            // after every change made in this panel.
                            _lockNode.SetTimer(timerWeek);

                        }

                    }
                };

                // Removes the model event linked to the deleted summary; summaries without linked
                // data change nothing.
                _timerGfx.onEventRemoveCallback += (sender, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
                            // The user data is set by the day builder or by one of the add and
                            // edit callbacks, so the cast expects a SceneWeekTimer.Event.
                            SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                            if (e != null)
                            {
                                timerWeek.RemoveEvent(e);
                                _lockNode.SetTimer(timerWeek);
                            }

                        }

                    }
                };

                // Edits of time or days replace the event: the old one is removed and a new one is
                // added with the edited time and days, the summary's mode and the old value.
                _timerGfx.onEventEditCallback += (sender, edit, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        // The days come from the edit, while the enabled bit comes from the
                        // summary; for example, edit days 6 on an enabled summary gives 134.
                        int maskDaysEdit = edit.maskDays;

                        if (summary.disable)
                            maskDaysEdit &= ~128;
                        else
                            maskDaysEdit |= 128;

                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
                            SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (e != null)
                            {
                                // The value is saved before RemoveEvent so it moves over to the
                                // replacement event.
                                String value = e.value;
                                timerWeek.RemoveEvent(e);
                                // The summary is then linked to the new event, so the next edit
                                // finds the replacement and not the removed one.
                                SceneWeekTimer.Event nE = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (Byte)maskDaysEdit, summary.mode,value);
                                sender.SetEventUserData(summary, nE);

                                _lockNode.SetTimer(timerWeek);

                            }
                        }
                    }
                };

                // A value edit keeps the event's hour, minutes and day mask and takes the new
                // value from the summary.
                _timerGfx.onEventEditValueCallback += (sender, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
                            SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (e != null)
                            {
                                // The old fields are copied before RemoveEvent so the replacement
                                // keeps the same slot and days.
                                Byte eh = e.hour;
                                Byte empt = e.minutes;
                                Byte emd = e.daysMask;
                                
				            	timerWeek.RemoveEvent(e);

                                // The replacement is added with zero seconds, like every event
                                // created in this panel.
                                SceneWeekTimer.Event nE = timerWeek.AddEvent(eh, empt, 0, emd, summary.mode, summary.GetValue());
                                sender.SetEventUserData(summary, nE);

                                _lockNode.SetTimer(timerWeek);

                            }
                        }
                    }
                };

                // An enable or disable toggle rebuilds the event with the summary's own days, time
                // and mode, sets or clears bit 7, and keeps the old value.
                _timerGfx.onEventStateCallback += (sender, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
                        // For example, a summary with days 3 that becomes disabled gives 3, and
                        // one that becomes enabled gives 131.
                        int maskDaysEdit = summary.maskDays;

                        if (summary.disable)
                            maskDaysEdit &= ~128;
                        else
                            maskDaysEdit |= 128;

                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
                            SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (e != null)
                            {

                                String value = e.value;
                                timerWeek.RemoveEvent(e);

                                SceneWeekTimer.Event nE = timerWeek.AddEvent(summary.hours, summary.minutes, 0,(Byte)maskDaysEdit, summary.mode, value);
                                sender.SetEventUserData(summary, nE);

                                _lockNode.SetTimer(timerWeek);

                            }
                        }
                    }
                };

                // A mode change follows the same remove-and-add rebuild as the state toggle,
                // taking days, time and mode from the summary and keeping the stored value.
                _timerGfx.onEventModeCallback += (sender, summary) =>
                {
                    if (sender.currentTimer > -1)
                    {
							int maskDaysEdit = summary.maskDays;
						
							if (summary.disable)
								maskDaysEdit &= ~128;
						
							else
								maskDaysEdit |= 128;


                        SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (timerWeek != null)
                        {
                            SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (e != null)
                            {
                                String value = e.value;
                                timerWeek.RemoveEvent(e);

                                SceneWeekTimer.Event nE = timerWeek.AddEvent(summary.hours, summary.minutes, 0,(Byte)maskDaysEdit, summary.mode, value);
                                sender.SetEventUserData(summary, nE);

                                _lockNode.SetTimer(timerWeek);

                            }
                        }
                    }
                };

                // Assigned with =, so this replaces any earlier back handler; it detaches the days
                // handler and destroys the panel, and Destroy then skips the panel because
                // _timerGfx is null.
                _timerGfx.onBackCallback = (sender) =>
                {
                    _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;

                    //Destroy systems.
                    UnityEngine.GameObject.Destroy(_timerGfx.item.gameObject);
                    this._timerGfx = null;
                };

                _timerGfx.onCalendarDaysChangeCallback += (sender) =>
                {
                    // Sends the days picked in the calendar to the logic as a "days_set" request;
                    // the text is a JSON array of invariant-culture date strings.
                    DateTime[] dates = sender.selectedDateInCalendar;

                    string jsonString = "[";

                    // Each date is quoted and followed by a comma; for two dates this gives
                    // ["d1","d2",, and the trailing comma is cut off below.
                    foreach(DateTime d in dates)
                    {
                        jsonString = jsonString + "\"" + d.ToString(CultureInfo.InvariantCulture) + "\",";
                    }

                    // An empty selection skips the trim, so the result is "[]".
                    if(dates != null && dates.Length > 0)
                    jsonString = jsonString.Substring(0, jsonString.Length - 1);

                    jsonString += "]";

                    // This is the only parameter sent; the receiving logic is found from the
                    // plugin type Timer and the node's reference.
                    Dictionary<string, string> daysSetParameters = new Dictionary<string, string>();
                    daysSetParameters.Add("days_set", jsonString);

                    // Addressed from this instance to the EVE logic for the node's reference, with
                    // the command marked as a request.
                    LogicDataTunnelProtocol reqsp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, daysSetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(reqsp);
                };

                // The event editor is a separate panel that the timer view opens; it starts
                // hidden, and both back and delete hide it again rather than destroying it.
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
                // Its z is kept 0.1 below the timer panel's z, and the screen-change handler
                // recomputes it from the timer panel each time.
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                oEventGfx.item.onScreenChangedCallback = ((w, h) => {
                    oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                });
                // Kept inactive until the timer view shows it through the controller set next.
                oEventGfx.item.isActive = false;
                _timerGfx.SetEventController(oEventGfx);

                oEventGfx.Update();

                // Selects today, clears any rows, then dispatches events so the day list is
                // rebuilt from timers instead of being added to old rows.
                _timerGfx.SelectToday();
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();

                // The response handler is attached before the request is sent, and it is detached
                // again by the back handler or by Destroy.
                _lockNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;

                // An empty "days_get" asks the logic for the stored calendar days;
                // onCalendarDaysLogicDataMessage handles the reply.
                var req = new Dictionary<string, string>();
                req.Add("days_get", "");
                LogicDataTunnelProtocol reqw = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, req);
                msUtility.logicDataTunnelManager().SendMessage(reqw);
                break;

            //--------------------------------------------------
            //MODE EDIT UI
            //--------------------------------------------------
            case EEditMode.EditUI:

                // The edit UI controller is given the same node and row, and its remove action is
                // wired below.
                editUIMVController ui = new editUIMVController(_lockNode, _lockGfx, true);

                // Removes this node from its parent and asks the scene controller to rebuild the
                // current view; this controller is not destroyed here.
                ui.onRemoveClicked = (editUIMVController sender) =>
                {
                    //Rimuove il nodo corrente.
                    _lockNode.parent.RemoveChild(_lockNode);

                    //Rebuild della hierarchy.
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }

                };
                break;

            //--------------------------------------------------
            //MODE FAVORITES
            //--------------------------------------------------
            case EEditMode.Favorites:

                // Favorites need the scene controller; without one a click in this mode does
                // nothing.
                if (_msSceneController != null)
                {
                    this._msSceneController.AddFavoriteToCurrentNode(_lockNode);
                    this._lockGfx.baseItemRow.isConfirmActionBarVisible = true;
                }

                break;

            //--------------------------------------------------
            //MODE FORCE TIMER
            //--------------------------------------------------
            case EEditMode.ForceTimer:

                // The force-timer panel uses the same layout, layer and transparency handling as
                // the week timer panel, and is stored in _forceTimerGfx, which the calendar mode
                // also uses.
                _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);

                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) =>
                        {
                            _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                            _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                        };

                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                        {
                            _forceTimerGfx.item.layer = Obj.layer;
                        };

                _forceTimerGfx.item.onTransparencyCallback += (float transparency) =>
                        {
                            _forceTimerGfx.item.transparency = transparency;
                        };

                // Starts the panel on the row's own layer.
                _forceTimerGfx.item.layer = _lockGfx.item.layer;

                _forceTimerGfx.label = _lockGfx.baseItemRow.label;


                // Leaving the panel saves all its rows with a "set" request, destroys the panel
                // and detaches the force-timer response handler.
                _forceTimerGfx.onBackCallback = (sender) =>
                {
                    // Reads the rows as currently edited in the panel, including ones added with
                    // onAddCallback.
                    List<ForceTimerModel> datas = sender.GetData();

                    foreach (ForceTimerModel m in datas)
                    {
                        // Stamps every model with the node's reference before serialization.
                        m.ComponentID = _lockNode.reference;

                    }

                    // The JSON is sent as the "set" parameter for the ForceTimer plugin.
                    String json = ForceTimerModel.ToJSON(datas);

                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d.Add("set", json);

                    // The request goes out before the panel is destroyed, because the data was
                    // read from the panel above.
                    LogicDataTunnelProtocol reqsp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, d);
                    msUtility.logicDataTunnelManager().SendMessage(reqsp);

                    //Destroy systems.
                    UnityEngine.GameObject.Destroy(_forceTimerGfx.item.gameObject);

                    this._forceTimerGfx = null;

                    _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                };

                // Adds an empty StartEndDate row with a lock toggle that starts at the node's
                // current value, on only when that value is 1.
                _forceTimerGfx.onAddCallback = (sender) =>
                {
                    // _forceTimerGfx is used here rather than sender, so the row goes to the panel
                    // stored in the field.
                    var dui = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                    syvelinIGui3dEveRowLockProController rowLockChBarClone = CloneComponent();
                    rowLockChBarClone.SetValue(_lockNode.value == 1 ? true : false);
                    dui.AddComponent(rowLockChBarClone);

                    dui.Update();
                };


                //Initial loading data query.
                _lockNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;

                // The initial "get" request loads the saved force-timer rows, which
                // onForceTimerLogicDataMessage adds to the panel.
                var forceTimerGetParameters = new Dictionary<string, string>();
                forceTimerGetParameters.Add("get", "");
                LogicDataTunnelProtocol forceTimerGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, forceTimerGetParameters);
                msUtility.logicDataTunnelManager().SendMessage(forceTimerGetRequest);

                break;

            //--------------------------------------------------
            //MODE TIMER CALENDAR
            //--------------------------------------------------
            case EEditMode.TimerCalendar:

                // Calendar mode reuses the force-timer panel and field, with its own tunnel plugin
                // type and rows that show only a start date.
                _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);

                _forceTimerGfx.item.onScreenChangedCallback += (float w, float h) =>
                {
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                };

                _forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
                {
                    _forceTimerGfx.item.layer = Obj.layer;
                };

                _forceTimerGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    _forceTimerGfx.item.transparency = transparency;
                };

                _forceTimerGfx.item.layer = _lockGfx.item.layer;

                _forceTimerGfx.label = _lockGfx.baseItemRow.label;


                // Same save path as the force-timer back handler, but it sends the rows under the
                // TimerCalendar plugin and detaches the calendar handler.
                _forceTimerGfx.onBackCallback = (sender) =>
                {
                    List<ForceTimerModel> datas = sender.GetData();

                    foreach (ForceTimerModel m in datas)
                    {
                        m.ComponentID = _lockNode.reference;
                    }

                    String json = ForceTimerModel.ToJSON(datas);

                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d.Add("set", json);

                    // Only the plugin type differs from the force-timer request; the parameter
                    // name "set" and the addressing are the same.
                    LogicDataTunnelProtocol reqsp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, d);
                    msUtility.logicDataTunnelManager().SendMessage(reqsp);

                    //Destroy systems.
                    UnityEngine.GameObject.Destroy(_forceTimerGfx.item.gameObject);

                    this._forceTimerGfx = null;

                    _lockNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                };

                // New calendar rows use the StartDate style, and their toggle starts from the
                // node's value.
                _forceTimerGfx.onAddCallback = (sender) =>
                {
                    var dui = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);

                    syvelinIGui3dEveRowLockProController rowLockChBarClone = CloneComponent();
                    rowLockChBarClone.SetValue(_lockNode.value == 1 ? true : false);
                    dui.AddComponent(rowLockChBarClone);

                    dui.Update();
                };


                //Initial loading data query.
                _lockNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;

                // The "get" response is handled by onTimerCalendarLogicDataMessage, which was
                // attached just above.
                var calendarGetParameters = new Dictionary<string, string>();
                calendarGetParameters.Add("get", "");
                LogicDataTunnelProtocol calendarGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _lockNode.reference, calendarGetParameters);
                msUtility.logicDataTunnelManager().SendMessage(calendarGetRequest);


                break;
        }
    }

    /// <summary>
    /// Responds to week timer changes on the node: Model changes are sent out through _eve, and
    /// User changes reload the working copy and refresh an open timer panel.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
        //NECESSARY TO UPDATE CONTROL STATE THAT CHECKS WHETHER THERE ARE TIMERS IN CONTROLS.
        _lockGfx.baseItemRow.isTimed = _lockNode.isTimed;

        if (_timerGfx != null)
        {
            // The feedback bar follows whether the node is still waiting for a reply about this
            // timer, and is updated only while the panel is open.
            this._timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        // Unlike onValueChangeCallback, there is no isValid guard here, so this relies on Destroy
        // having detached the handler.
        switch (eChanger)
        {
            //DISPATCH FROM MODEL TO VIEW
            case EChanger.Model:
                _eve.DispatchTimer(oTimer);
                break;
            //DISPACH FROM USER TO MODEL
            case EChanger.User:
                // Rebuilt from the node so that later edits in the panel start from the node's
                // current timers instead of an old copy.
                timers = new SceneWeekTimerCollection(sender.GetTimers());

                if (_timerGfx != null)
                {
                    // Clear, dispatch, then update: the same sequence as when the panel opens, so
                    // the rows match the new timers.
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();
                }
                break;
        }
    }

    /// <summary>
    /// Builds a standalone lock widget for summary and force-timer rows, copying label, icon and
    /// current toggle state from the main row; callers then set the value they need.
    /// </summary>
    syvelinIGui3dEveRowLockProController CloneComponent()
    {
        var rowLockChBarClone = msFactory.CreateLock(_lockGfx.baseItemRow.label);
        rowLockChBarClone.SetIcon(_lockGfx.GetIcon());
        rowLockChBarClone.SetValue(_lockGfx.GetValue());
        rowLockChBarClone.baseItemRow.withoutBackground = true;
        // Hashed from the node's password field through msUtility.CalculateMD5Hash, the same as
        // the constructor's static-password case.
        rowLockChBarClone.password = msUtility.CalculateMD5Hash(_lockNode.password);
        rowLockChBarClone.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

        return rowLockChBarClone;
    }

    /// <summary>
    /// Called once from the constructor and then on each global mode change; it sets the row's
    /// timer-mode flag and, in Favorites mode, the confirm bar.
    /// </summary>
    void onChangeEditMode(EEditMode mode)
    {
        //Bisogna evitare che appaiano sfondi bianchi.
        if (_lockGfx != null)
        {
            // The confirm bar is cleared for every mode first; only the Favorites case below can
            // turn it back on.
            this._lockGfx.baseItemRow.isConfirmActionBarVisible = false;
        }

        // Info, Normal and Recording turn timer mode off; Timer, EditUI, Favorites, ForceTimer and
        // TimerCalendar turn it on; any other mode leaves the flag as it was.
        switch (mode)
        {
            //--------------------------------------------------
            //MODE INFO
            //--------------------------------------------------
            case EEditMode.Info:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = false;
                }

                break;

            //--------------------------------------------------
            //MODE NORMAL
            //--------------------------------------------------
            case EEditMode.Normal:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = false;
                }

                break;

            //--------------------------------------------------
            //MODE RECORDING
            //--------------------------------------------------
            case EEditMode.Recording:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = false;
                }

                break;

            //--------------------------------------------------
            //MODE TIMER
            //--------------------------------------------------
            case EEditMode.Timer:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = true;
                }

                break;

            //--------------------------------------------------
            //MODE EDIT UI
            //--------------------------------------------------  
            case EEditMode.EditUI:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = true;
                }


                break;

            //--------------------------------------------------
            //MODE FAVORITES
            //--------------------------------------------------
            case EEditMode.Favorites:
                {
                    if (_lockGfx != null)
                    {
                        _lockGfx.isTimerMode = true;

                        // Each link in the chain is checked, since there may be no scene
                        // controller, no current favorite node, or no list yet.
                        if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                        {
                            // The bar shows when any favorite has this node's reference, which
                            // marks rows that are already favorites; onBuildOptions also turns it
                            // on after adding one.
                            this._lockGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _lockNode.reference).Count() > 0;
                        }
                    }
                }

                break;

            //--------------------------------------------------
            //MODE FORCE TIMER
            //-------------------------------------------------- 
            case EEditMode.ForceTimer:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = true;
                }

                break;

            //--------------------------------------------------
            //MODE TIMER CALENDAR
            //-------------------------------------------------- 
            case EEditMode.TimerCalendar:

                if (_lockGfx != null)
                {
                    _lockGfx.isTimerMode = true;
                }

                break;
        }
    }

    /// <summary>
    /// Only User-side changes of the dynamic password reach the view; Model-side changes are
    /// ignored.
    /// </summary>
    void onPasswordChange(Base sender, EChanger eChanger)
    {
        Info info = sender as Info;

        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.User:

                if (info != null)
                {
                    // The value is passed on unhashed, matching the constructor's dynamic-password
                    // case; a sender that is not an Info is ignored.
                    this._lockGfx.password = info.value;
                }

                break;
        }
    }

    /// <summary>
    /// True only while node, view and client controller are all set, that is, after a full
    /// construction and before Destroy.
    /// </summary>
    bool isValid()
    {
        return _lockGfx != null && _eve != null && _lockNode != null;
    }

    //--------------------
    //TIMER CALENDAR DAYS
    //--------------------

    void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        // Only User-side changes of the shared tunnel are read; each one is parsed and checked
        // before this controller acts on it.
        switch (eChanger)
        {
            case EChanger.Model:
                break;

            case EChanger.User:

                // Every tunnel message reaches every subscriber, so the parsed message is filtered
                // before use.
                LogicDataTunnelProtocol logicDataTunnelProtocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());

                // Accepts only a Timer response for this node that carries "days_get"; a parse
                // that returns null, another node's reply or another command is ignored.
                if (logicDataTunnelProtocol != null && logicDataTunnelProtocol.componentReference == _lockNode.reference &&
                    logicDataTunnelProtocol.plugin == ELogicDataTunnelPluginType.Timer &&
                    logicDataTunnelProtocol.command == ELogicDataTunnelCommandType.Response &&
                    logicDataTunnelProtocol.parameters.ContainsKey("days_get"))
                {

                    // Starts empty, so a reply with no dates still gives a valid empty array.
                    DateTime[] dates = new DateTime[0];

                    // The parameter is Base64-encoded; an empty result leaves the panel's dates
                    // untouched.
                    String rawDates = LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters["days_get"]);

                    if (!String.IsNullOrEmpty(rawDates))
                    {
                        // A result that does not parse as an array leaves dates empty, and that
                        // empty array is still given to the panel.
                        List<object> rawDatesInList = syvelinJson.ParseAsArray(rawDates);

                        if (rawDatesInList != null)
                        {
                            foreach (String s in rawDatesInList)
                            {

                                // Grows the array by one for each entry so the parsed date can be
                                // written straight into the last slot.
                                Array.Resize(ref dates, dates.Length + 1);

                                // Parsed with the invariant culture, the same culture used to
                                // format dates in the days_set request; an entry that fails to
                                // parse leaves DateTime's default value in its slot.
                                DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out dates[dates.Length - 1]);

                            }
                        }

                        // The panel may have been closed while the reply was on its way, so the
                        // dates are applied only if it is still open.
                        if (_timerGfx != null)
                        {
                            _timerGfx.selectedDateInCalendar = dates;
                        }

                        syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                    }
                }
                break;
        }
    }

    //--------------------
    //FORCE TIMER
    //--------------------

    void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        // Loads saved force-timer rows into the open panel when this node's "get" response
        // arrives.
        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.User:

                LogicDataTunnelProtocol logicDataTunnelProtocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());

                // Same filter as the calendar-days handler, but for the ForceTimer plugin and the
                // "get" parameter.
                if (logicDataTunnelProtocol != null && logicDataTunnelProtocol.componentReference == _lockNode.reference &&
                    logicDataTunnelProtocol.plugin == ELogicDataTunnelPluginType.ForceTimer &&
                    logicDataTunnelProtocol.command == ELogicDataTunnelCommandType.Response &&
                    logicDataTunnelProtocol.parameters.ContainsKey("get"))
                {

                    // The parameter is Base64-decoded and parsed into models.
                    List<ForceTimerModel> models = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");

                    if (_forceTimerGfx != null)
                    {
                        // Clears existing rows first so that a repeated response replaces the list
                        // instead of adding to it.
                        _forceTimerGfx.removeAllItemToList();

                        foreach (ForceTimerModel m in models)
                        {
                            // Each model becomes a StartEndDate row with its dates and a toggle
                            // copy.
                            var dui = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                            var rowLockChBarClone = CloneComponent();
                            // A value of "1" switches the toggle on; any other string leaves it
                            // off.
                            rowLockChBarClone.SetValue(m.Value == "1" ? true : false);
                            dui.startDateTime = m.StartDate;
                            dui.endDateTime = m.EndDate;
                            dui.uiStyle = EForceTimerRowStyle.StartEndDate;
                            dui.AddComponent(rowLockChBarClone);

                            dui.Update();
                        }

                    }
                }
                break;
        }
    }

    void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger)
    {
        // Works like the force-timer handler, but for TimerCalendar responses, and it ends with
        // rows in the StartDate style.
        switch (eChanger)
        {
            case EChanger.Model:
                break;
            case EChanger.User:

                LogicDataTunnelProtocol logicDataTunnelProtocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());

                // Filters on the TimerCalendar plugin, so force-timer replies in the same tunnel
                // are not taken up here.
                if (logicDataTunnelProtocol != null && logicDataTunnelProtocol.componentReference == _lockNode.reference &&
                    logicDataTunnelProtocol.plugin == ELogicDataTunnelPluginType.TimerCalendar &&
                    logicDataTunnelProtocol.command == ELogicDataTunnelCommandType.Response &&
                    logicDataTunnelProtocol.parameters.ContainsKey("get"))
                {

                    List<ForceTimerModel> models = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(logicDataTunnelProtocol.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");

                    if (_forceTimerGfx != null)
                    {
                        _forceTimerGfx.removeAllItemToList();

                        foreach (ForceTimerModel m in models)
                        {
                            // Each row is created with StartEndDate, receives both dates, and is
                            // then switched to the StartDate style below.
                            var dui = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);

                            var rowLockChBarClone = CloneComponent();
                            rowLockChBarClone.SetValue(m.Value == "1" ? true : false);

                            dui.startDateTime = m.StartDate;
                            dui.endDateTime = m.EndDate;
                            // Switching to StartDate matches the rows that this mode's
                            // onAddCallback creates.
                            dui.uiStyle = EForceTimerRowStyle.StartDate;
                            dui.AddComponent(rowLockChBarClone);
                            dui.Update();
                        }

                    }
                }
                break;
        }
    }

}
