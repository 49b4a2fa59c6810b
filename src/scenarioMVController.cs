/*
 * Binds one Scenario scene-graph node to one GUI widget, either a list row or an icon, and keeps
 * the two in step. The constructor chooses the widget and copies the node's value and flags into
 * it. It also subscribes to node, widget and global edit-mode events; Destroy removes the node and
 * edit-mode subscriptions and any open editor panel. User changes go from the widget to the node's
 * SetValue; node changes marked Model are passed to the eve client, and those marked Controller
 * are drawn back into the widget. A click runs onBuildOptions, which acts on the global edit mode:
 * it opens a weekly timer editor over the shared timers copy, opens force-timer or calendar lists
 * loaded and saved by get/set requests over the scene's logic-data tunnel, or handles edit-UI and
 * favourites. Tunnel replies come back through the logicDataTunnel value callback and are matched
 * on the node reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;
using syvelin;
using System.Globalization;

/// <summary>
/// All behaviour is chosen per instance by which widget the constructor received; isIcon records
/// that choice for the event handlers.
/// </summary>
public class scenarioMVController : IBaseMVController
{
    /// <summary>
    /// The bound node. Destroy sets it to null along with _eve and both widgets, which makes
    /// isValid return false so that late value callbacks do nothing.
    /// </summary>
    syvelin.Eden.SceneGraph.Scenario _scenarioNode;
    syvelin.Eden.IEveClientController _eve;
    /// <summary>
    /// Row widget. When the constructor receives it as non-null, the row is used and any icon
    /// passed alongside it gets no event wiring.
    /// </summary>
    syvelinIGui3dEveRowScenarioProController _scenarioGfx;
    /// <summary>
    /// Icon widget. It is used only when no row was given and the node is non-null.
    /// </summary>
    syvelinIGui3dEveIconProController _scenarioGfxIcon;
    /// <summary>
    /// Weekly timer editor panel while it is open, otherwise null. It is created in the Timer
    /// branch of onBuildOptions, and either its back callback or Destroy destroys its GameObject
    /// and clears the field; onTimerChange and the calendar-days reply check it for null first.
    /// </summary>
    syvelinIGui3dEveTimerProController _timerGfx;
    /// <summary>
    /// Shared by both the ForceTimer and TimerCalendar editors, so only one of them can be held at
    /// a time. Its back callback and Destroy destroy the panel and clear the field.
    /// </summary>
    syvelinIGui3dEveForceTimerProController _forceTimerGfx;

    /// <summary>
    /// Working copy of the node's weekly timers used by the timer editor handlers. They look up a
    /// week by the editor's currentTimer index, change it, and write it back with
    /// _scenarioNode.SetTimer. It is rebuilt when the editor opens and on every Controller-side
    /// timer change.
    /// </summary>
    syvelin.Eden.SceneWeekTimerCollection timers;

    /// <summary>
    /// Optional scene controller. It is needed for the favourites actions and for the refresh after
    /// a removal in edit-UI mode; those paths check it for null.
    /// </summary>
    msSceneController _msSceneController;
    /// <summary>
    /// True only when the constructor took the icon path. It stays false both for a row and for the
    /// case where neither widget could be wired.
    /// </summary>
    bool isIcon;
    public syvelin.Eden.SceneGraph.Scenario ScenarioNode
    {
        get { return _scenarioNode; }
    }
    public syvelin.Eden.IEveClientController Eve
    {
        get { return _eve; }
    }
    public syvelinIGui3dEveRowScenarioProController ScenarioGfx
    {
        get { return _scenarioGfx; }
    }
    public syvelinIGui3dEveIconProController ScenarioGfxIcon
    {
        get { return _scenarioGfxIcon; }
    }
    /// <summary>
    /// Returns the row when one is set, otherwise the icon, which is null when neither exists or
    /// after Destroy.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx {
        get {
            if (_scenarioGfx != null)
            {
                return _scenarioGfx;
            }
            else
            {
                return _scenarioGfxIcon;
            }
        }
    }
    /// <summary>
    /// Falls back to the literal "-1" when no node is bound, for example after Destroy, so callers
    /// always get a string.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (_scenarioNode != null)
            {
                return _scenarioNode.reference;
            }
            return "-1";
        }
    }
    public syvelin.Eden.SceneGraph.Base nodeBase { get { return _scenarioNode; } }

    /// <summary>
    /// Wiring order matters here: the current edit mode is applied first, then the widget is given
    /// the node's state, and then the node's GUI behaviour is computed after its callback is
    /// attached. Both widgets default to null, and only one is wired.
    /// </summary>
    public  scenarioMVController(syvelin.Eden.SceneGraph.Scenario scenarioNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowScenarioProController scenarioGfx, syvelinIGui3dEveIconProController scenarioGfxIcon = null, msSceneController msSceneController = null)
    {
        _scenarioNode = scenarioNode;
        _eve = eve;
        _scenarioGfx = scenarioGfx;
        _scenarioGfxIcon = scenarioGfxIcon;
        _msSceneController = msSceneController;

        // Applies the edit mode that is already active before listening for later changes, so
        // isTimerMode and the confirm bar start out correct. The subscription keeps this
        // controller referenced from msUtility until Destroy removes it.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_scenarioGfx != null)
        {
            this.isIcon = false;
            // The second test of _scenarioGfx is redundant inside this branch; the node check is
            // the one that counts, and a null node leaves the row unwired.
            if (_scenarioNode != null && _scenarioGfx != null)
            {
                _scenarioGfx.baseItemRow.boldText = _scenarioNode.boldText;
                _scenarioGfx.baseItemRow.overflowScale = new Vector3(0.8f, 1f);

                // The feedback bar shows while the node is still waiting for a response to an
                // earlier value change.
                _scenarioGfx.isFeedbackBarVisible = _scenarioNode.isWaitingResponse;
                _scenarioGfx.baseItemRow.isTimed = _scenarioNode.isTimed;

                // Hide and disable states reach the row through onGuiBehaviourChangeCallback. This
                // must be attached before the ComputeGuiBehaviour call at the end of this branch
                // so that the first result is not missed.
                _scenarioNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

                _scenarioNode.onValueChangeCallback += onValueChangeCallback;
                // Row to node: a true widget value writes byte 1 and a false one writes byte 0.
                // The node then reports the change to onValueChangeCallback, which decides by the
                // EChanger value whether to dispatch it.
                _scenarioGfx.onValueChangeCallback += delegate (syvelinIGui3dEveRowScenarioProController sender)
                {
                    if (sender.GetValue())
                    {
                        _scenarioNode.SetValue((byte)1);
                    }
                    else
                    {
                        _scenarioNode.SetValue((byte)0);
                    }
                };
                // A click on the row opens whatever editor the current global edit mode calls for;
                // see onBuildOptions.
                _scenarioGfx.onClickComponentCallback += onBuildOptions;
                _scenarioNode.onTimerChangeCallback += onTimerChange;

                // Node value 0 clears the widget, and both 1 and 2 set it. Any other value leaves
                // the widget as it was.
                if (_scenarioNode.value == 0)
                {
                    _scenarioGfx.SetValue( false);
                }
                else if (_scenarioNode.value == 1)
                {
                    _scenarioGfx.SetValue(true);
                }
                else if (_scenarioNode.value == 2)
                {
                    _scenarioGfx.SetValue(true);
                }
                // Runs after every subscription above, so any behaviour change it raises is
                // applied to the row at once.
                _scenarioNode.ComputeGuiBehaviour();
            }
        }
        else if (_scenarioNode != null && scenarioGfxIcon != null)
        {
            this.isIcon = true;
            _scenarioNode.onValueChangeCallback += onValueChangeCallback;
            _scenarioGfxIcon.boldText = _scenarioNode.boldText;
            _scenarioGfxIcon.isFeedbackBarVisible = _scenarioNode.isWaitingResponse;
            _scenarioGfxIcon.onValueChange += delegate (syvelinIGui3dEveIconProController sender)
            {
                if (_scenarioGfxIcon.GetValue())
                {
                    _scenarioNode.SetValue((byte)0);
                }
                else
                {
                    _scenarioNode.SetValue((byte)1);
                }
            };
            _scenarioGfxIcon.onClickComponentCallback += onBuildOptions;
            _scenarioNode.onTimerChangeCallback += onTimerChange;
            _scenarioNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

            // Same mapping as the row: 0 gives false, and 1 or 2 give true.
            if (_scenarioNode.value == 0)
            {
                _scenarioGfxIcon.SetValue(false);
            }
            else if (_scenarioNode.value == 1)
            {
                _scenarioGfxIcon.SetValue(true);
            }
            else if(_scenarioNode.value == 2)
            {
                _scenarioGfxIcon.SetValue(true);
            }
            // Called after onGuiBehaviourChangeCallback is attached on the line above the node
            // setup, so the first hide or disable state reaches the icon.
            _scenarioNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Releases this controller. It detaches the edit-mode and node subscriptions, tears down any
    /// open editor panel and clears all references. Handlers that were attached to the widgets
    /// themselves are not removed here.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_scenarioNode != null)
        {
            _scenarioNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _scenarioNode.onValueChangeCallback -= onValueChangeCallback;
            _scenarioNode.onTimerChangeCallback -= onTimerChange;
        }
        // The timer panel's calendar-days listener lives on the scene's logic-data tunnel, so it
        // is detached through _scenarioNode before the node reference is cleared below.
        if (_timerGfx != null)
        {
            _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }
        // _forceTimerGfx may belong to either the ForceTimer or the TimerCalendar editor, so both
        // tunnel listeners are removed. Removing a delegate that was never added has no effect.
        if (_forceTimerGfx != null)
        {
            _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
            GameObject.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }
        // From here on isValid returns false, so any value callback that still arrives is ignored.
        _eve = null;
        _scenarioNode = null;
        _scenarioGfx = null;
        _scenarioGfxIcon = null;
    }

    /// <summary>
    /// Forwards a per-frame or refresh update to whichever widget exists; both checks are
    /// independent, so nothing happens after Destroy.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_scenarioGfx != null)
        {
            _scenarioGfx.Update();
        }
        if (_scenarioGfxIcon != null)
        {
            _scenarioGfxIcon.Update();
        }
    }

    /// <summary>
    /// Copies the node's hide and disable flags onto the active widget. It relies on isIcon
    /// matching the widget that was wired, since the constructor subscribes this only on a wired
    /// path.
    /// </summary>
    void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender) {
        if(isIcon)
        {
            _scenarioGfxIcon.IsHide = sender.isHide;
            _scenarioGfxIcon.IsDisable = sender.isDisable;
        }
        else
        {
            _scenarioGfx.IsHide = sender.isHide;
            _scenarioGfx.IsDisable = sender.isDisable;
        }
        
    }
    /// <summary>
    /// Two-way value sync. For a Model change (the node was set from this side, for example from a
    /// widget click) the new value is sent out through _eve and the feedback bar is shown. For a
    /// Controller change the widget is redrawn from the node and the bar follows isWaitingResponse.
    /// </summary>
    void onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
    {

        // Guards against callbacks that arrive after Destroy, or on a controller whose widget or
        // client is missing.
        if (!isValid())
        {
            return;
        }
        // The cast result is only used in the Controller branch; a sender of another type would
        // make it null there.
        syvelin.Eden.SceneGraph.Scenario scenario = sender as syvelin.Eden.SceneGraph.Scenario;
        if(eChanger == syvelin.Eden.SceneGraph.EChanger.Model)
        {
            // The feedback bar is turned on unconditionally here and is only switched off again
            // when a Controller change reports that the node is no longer waiting.
            _eve.DispatchNodeValue(sender);
            if(!isIcon)
            {
                _scenarioGfx.isFeedbackBarVisible = true;
            }
            else
            {
                _scenarioGfxIcon.isFeedbackBarVisible = true;
            }
        }
        else if (eChanger == syvelin.Eden.SceneGraph.EChanger.Controller)
        {
            if (!isIcon)
            {
                _scenarioGfx.isFeedbackBarVisible = scenario.isWaitingResponse;
            }
            else
            {
                _scenarioGfxIcon.isFeedbackBarVisible = scenario.isWaitingResponse;
            }

            if (!isIcon)
            {
                if (scenario.value == 0)
                {
                    _scenarioGfx.SetValue(false);
                }
                else if (scenario.value == 1)
                {
                    _scenarioGfx.SetValue(true);
                }
                else if (scenario.value == 2)
                {
                    _scenarioGfx.SetValue(true);
                }
            }
            else
            {
                if (scenario.value == 0)
                {
                    _scenarioGfxIcon.SetValue(false);
                }
                else if (scenario.value == 1)
                {
                    _scenarioGfxIcon.SetValue(true);
                }
                else if (scenario.value == 2)
                {
                    _scenarioGfxIcon.SetValue(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs when the widget is clicked, and does different work for each global edit mode. Info,
    /// Normal, Recording and Zwave do nothing. Timer opens the weekly editor. EditUI opens the edit
    /// controller, Favorites adds the node to the current favourites, and ForceTimer and
    /// TimerCalendar open a list editor loaded by a tunnel "get" request and saved by a "set"
    /// request on back.
    /// </summary>
    void onBuildOptions() {

        if (_scenarioGfx != null)
        {
            switch (msUtility.editMode)
            {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Zwave:

                    return;
                case EEditMode.Timer:

                    // Takes a fresh working copy of the node's weekly timers for this editing
                    // session. The handlers below look up weeks in this copy by index.
                    timers = new SceneWeekTimerCollection(_scenarioNode.GetTimers());
                    // The panel name is built from the row label, so rows with different labels
                    // get differently named panels.
                    _timerGfx = msFactory.CreateTimer("_timer_" + _scenarioGfx.baseItemRow.label);
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    // Keeps the x and y from AlignToScreen and forces z to -1 so that the panel
                    // sits at a fixed depth apart from the list. The same three steps are repeated
                    // whenever the screen changes.
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
                    _timerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
                    };
                    // The panel follows the layer and transparency of whatever it is attached to,
                    // and starts on the row's layer.
                    _timerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _timerGfx.item.layer = Obj.layer;
                    };
                    _timerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _timerGfx.item.transparency = transparency;
                    };
                    _timerGfx.item.layer = _scenarioGfx.item.layer;
                    _timerGfx.label = _scenarioGfx.baseItemRow.label;
                    // Sunrise/sunset modes are offered in events only when msUtility reports them
                    // available.
                    _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                    // Adds one tab per weekly timer name. currentTimer is then set to 0, the first
                    // tab, and every handler below treats currentTimer as an index into timers; a
                    // value of -1 means no tab, and they do nothing.
                    foreach (string key in _scenarioNode.GetTimers().GetAllTimersWeekNames())
                    {
                            _timerGfx.AddTimer(key);
                    }
                    _timerGfx.currentTimer = 0;

                    // Fills the day view. It fetches the events of the selected week that match
                    // the current day mask and adds a summary for each, tagged with its Event
                    // object so that later edits can find it. Bit 128 of an event's mask is the
                    // enabled flag: a mask of 0x83 shows as enabled, and 0x03 shows as disabled.
                    syvelinGui3dEveTimerProControllerEvent oOnDayCallback = delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                List<SceneWeekTimer.Event> events = timerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);

                                for (int i = 0; i < events.Count; i++)
                                {
                                    SceneWeekTimer.Event evenA = events[i];
                                    syvelinIGui3dEveEventSummaryProController evenSummary = sender.AddEvent(evenA.daysMask, evenA.hour, evenA.minutes, evenA.mode, ((evenA.daysMask & 128) == 128 ? false : true));
                                    sender.SetEventUserData(evenSummary, evenA);
                                    // Each summary gets its own copy of this scenario's row as a
                                    // visual marker, forced to the off state.
                                    syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                                    cloned.SetValue(false);
                                    evenSummary.AddComponent(cloned);

                                    evenSummary.Update();
                                }
                            }
                        }
                    };
                    // The same filler serves both the initial day selection and a rebuild of the
                    // day view.
                    _timerGfx.onDayCallback += oOnDayCallback;
                    _timerGfx.onDayRebuildCallback += oOnDayCallback;
                    // New event from the editor. The summary's weekday bits are combined with the
                    // enable bit and added to the current week, and the week is written back. For
                    // example, maskDays 0x05 that is not disabled becomes 0x05 | 128 = 133, while
                    // a disabled one stays 5.
                    _timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {

                        if (sender.currentTimer > -1)
                        {

                            byte daysMask = (byte)summary.maskDays;
                            daysMask |= (byte)(summary.disable ? 0 : 128);
                          

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                // The third argument is always 0 and the last is always "1" in
                                // every AddEvent call in this file.
                                SceneWeekTimer.Event evenA = timerWeek.AddEvent(summary.hours, summary.minutes, 0, daysMask, summary.mode, "1");

                                // Links the summary to the new Event so that remove and edit can
                                // find it again through GetEventUserData.
                                sender.SetEventUserData(summary, evenA);

                                // Writes the whole changed week back to the node; the node's timer
                                // callback then reaches onTimerChange.
                                _scenarioNode.SetTimer(timerWeek);
                            }
                        }
                    };
                    // Removes the Event linked to this summary from the current week and writes
                    // the week back. Summaries with no linked Event are ignored.
                    _timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Edits are done as a remove followed by an add, and the summary is then
                    // relinked to the new Event. Time and days come from the edit dialog, the mode
                    // from the summary, and the enable bit from summary.disable: edit mask 0x01 on
                    // an enabled summary gives 0x81, and on a disabled one gives 0x01.
                    _timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = edit.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);
                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Value-only edit. The stored hour, minutes and full days mask, including its
                    // enable bit, are kept from the old Event, and only the summary's mode is
                    // taken as new.
                    _timerGfx.onEventEditValueCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    byte hour = evenA.hour;
                                    byte minutes = evenA.minutes;
                                    byte daysMask = evenA.daysMask;

                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(hour, minutes, 0, daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // State toggle. It rebuilds the event from the summary's own time and days
                    // with the enable bit recomputed, so turning off an event with mask 0x85
                    // stores 0x05.
                    _timerGfx.onEventStateCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = summary.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Mode change. It follows the same rebuild as the state toggle, so the stored
                    // mode becomes summary.mode while time, days and the enable bit come from the
                    // summary.
                    _timerGfx.onEventModeCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = summary.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // Closing the editor stops listening for calendar-day replies and destroys the
                    // panel. timers is kept until the next open or timer change replaces it.
                    _timerGfx.onBackCallback = delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };
                    // Sends the selected calendar dates as a JSON array of strings formatted with
                    // the invariant culture. Two dates give ["d1","d2"], and none gives "[]". The
                    // request is sent under the Timer plugin with the key "days_set" and addressed
                    // by the node reference.
                    _timerGfx.onCalendarDaysChangeCallback += delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        DateTime[] days = sender.selectedDateInCalendar;
                        string daysJson = "[";
                        foreach (DateTime day in days)
                        {
                            daysJson += "\"" + day.ToString(CultureInfo.InvariantCulture) + "\",";
                        }
                        if (days != null && days.Length != 0)
                        {
                            // Drops the trailing comma added after the last date; it is skipped
                            // when there are no dates, so "[" is not cut.
                            daysJson = daysJson.Substring(0, daysJson.Length - 1);
                        }
                        daysJson += "]";
                        Dictionary<string, string> daysParameters = new Dictionary<string, string>();
                        daysParameters.Add("days_set", daysJson);
                        LogicDataTunnelProtocol daysProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, daysParameters);
                        msUtility.logicDataTunnelManager().SendMessage(daysProtocol);
                    };
                    // Detail dialog for a single event, handed to the timer panel. It starts
                    // inactive, and both its back and delete actions simply hide it again.
                    syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                    oEventGfx.onBackCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        int daysMask = senders.maskDays;
                        string maskString = "";

                        // Bits 0x01 to 0x40 of the days mask are Monday to Sunday in that order,
                        // as these labels show. Bit 128 is the separate enable bit used by the
                        // timer handlers.
                        if ((daysMask & 0x01) == 0x01) maskString += "MO ";
                        if ((daysMask & 0x02) == 0x02) maskString += "TU ";
                        if ((daysMask & 0x04) == 0x04) maskString += "WE ";
                        if ((daysMask & 0x08) == 0x08) maskString += "TH ";
                        if ((daysMask & 0x10) == 0x10) maskString += "FR ";
                        if ((daysMask & 0x20) == 0x20) maskString += "SA ";
                        if ((daysMask & 0x40) == 0x40) maskString += "SU ";
                        oEventGfx.item.Show(false, true, 0, true);
                    };
                    oEventGfx.onDeleteCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        oEventGfx.item.Show(false, true, 0, true);
                    };

                    oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    // Placed 0.1 further along negative z than the timer panel, and this offset is
                    // recomputed from the panel on screen changes, so the dialog must be
                    // positioned after the panel.
                    oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx.item.onScreenChangedCallback = delegate (float w, float h)
                    {
                        oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    oEventGfx.item.isActive = false;

                    // Runs only after every handler is attached, so any day or event callback
                    // these calls raise already finds them.
                    _timerGfx.SetEventController(oEventGfx);
                    oEventGfx.Update();

                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();


                    // The listener is attached before the "days_get" request is sent, so that the
                    // reply cannot arrive unheard. The reply is handled in
                    // onCalendarDaysLogicDataMessage.
                    _scenarioNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;
                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("days_get", "");
                    LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request,msUtility.InstanceID(),LogicDataTunnelProtocol.EVELogicID,_scenarioNode.reference,parameters);
                    msUtility.logicDataTunnelManager().SendMessage(protocol);
                    break;
                // The edit controller is only held in a local variable; its remove action detaches
                // the node from its parent and, when a scene controller exists, refreshes the
                // current view.
                case EEditMode.EditUI:
                    editUIMVController editUI = new editUIMVController(_scenarioNode, _scenarioGfx, true);
                    editUI.onRemoveClicked = (editUIMVController sender) =>
                    {
                        _scenarioNode.parent.RemoveChild(_scenarioNode);
                        if (_msSceneController != null) _msSceneController.RefreshCurrentNode();
                    };

                    break;
                // Adds this node to the current favourites and shows the confirm bar. Without a
                // scene controller nothing happens.
                case EEditMode.Favorites:
                    if (_msSceneController != null)
                    {
                        _msSceneController.AddFavoriteToCurrentNode(_scenarioNode);
                        _scenarioGfx.baseItemRow.isConfirmActionBarVisible = true;
                    }
                    break;
                // Opens the force-timer list. Rows carry a start and an end date. The list loads
                // through a ForceTimer "get" request and is sent back as "set" when the panel is
                // closed.
                case EEditMode.ForceTimer:
                    _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj,int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };
                    _forceTimerGfx.item.layer = _scenarioGfx.item.layer;
                    _forceTimerGfx.label = _scenarioGfx.baseItemRow.label;
                    // On back, every row is stamped with this node's reference and serialised to
                    // JSON. It is sent as "set", and then the panel is destroyed and its tunnel
                    // listener detached.
                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> items = sender.GetData();
                        foreach (ForceTimerModel item in items)
                        {
                            item.ComponentID = _scenarioNode.reference;
                        }

                        string json = ForceTimerModel.ToJSON(items);
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters.Add("set", json);
                        LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, parameters);
                        msUtility.logicDataTunnelManager().SendMessage(protocol);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                    };
                    // Adds an empty start/end row showing an off copy of this scenario's row.
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row  = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                        cloned.SetValue(false);
                        row.AddComponent(cloned);
                        row.Update();
                    };
                    // Attached before the "get" request, as with the calendar days, so that the
                    // reply reaches onForceTimerLogicDataMessage.
                    _scenarioNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                    Dictionary<string, string> forceTimerGetParameters = new Dictionary<string, string>();
                    forceTimerGetParameters.Add("get", "");
                    LogicDataTunnelProtocol forceTimerGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request,msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference,forceTimerGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(forceTimerGetRequest);
                    break;
                // Calendar list. It uses the same panel type and flow as ForceTimer, but sends
                // under the TimerCalendar plugin and adds rows in the start-date-only style.
                case EEditMode.TimerCalendar:
                    _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };
                    _forceTimerGfx.item.layer = _scenarioGfx.item.layer;
                    _forceTimerGfx.label = _scenarioGfx.baseItemRow.label;
                    // The save path is identical to the force-timer one except for the
                    // TimerCalendar plugin and the listener that is detached.
                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> items = sender.GetData();
                        foreach (ForceTimerModel item in items)
                        {
                            item.ComponentID = _scenarioNode.reference;
                        }

                        string json = ForceTimerModel.ToJSON(items);
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters.Add("set", json);
                        LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, parameters);
                        msUtility.logicDataTunnelManager().SendMessage(protocol);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                    };
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
                        syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                        cloned.SetValue(false);
                        row.AddComponent(cloned);
                        row.Update();
                    };
                    // The reply is handled in onTimerCalendarLogicDataMessage, which rebuilds the
                    // rows in the start-date style.
                    _scenarioNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                    Dictionary<string, string> calendarGetParameters = new Dictionary<string, string>();
                    calendarGetParameters.Add("get", "");
                    LogicDataTunnelProtocol calendarGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, calendarGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(calendarGetRequest);
                    break;
            }
        }
        else if (_scenarioGfxIcon != null)
        {

            // Icon path. It follows the row path, but labels and layers come from the node name
            // and the icon. Its Timer editor neither requests calendar days nor sends selected
            // days, and its EditUI controller gets no remove action.
            switch (msUtility.editMode)
            {
                case EEditMode.Info:
                case EEditMode.Normal:
                case EEditMode.Recording:
                case EEditMode.Zwave:

                    return;
                case EEditMode.Timer:

                    // Same working copy as in the row Timer branch; the handlers below are
                    // line-for-line copies of the row ones.
                    timers = new SceneWeekTimerCollection(_scenarioNode.GetTimers());
                    // The panel name and label come from the node name, since the icon has no row
                    // label.
                    _timerGfx = msFactory.CreateTimer("_timer_" + _scenarioNode.name);
                    _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
                    _timerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
                    };
                    _timerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _timerGfx.item.layer = Obj.layer;
                    };
                    _timerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _timerGfx.item.transparency = transparency;
                    };
                    _timerGfx.item.layer = _scenarioGfxIcon.item.layer;
                    _timerGfx.label = _scenarioNode.name;
                    _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                    foreach (string key in _scenarioNode.GetTimers().GetAllTimersWeekNames())
                    {
                        _timerGfx.AddTimer(key);
                    }
                    _timerGfx.currentTimer = 0;

                    // Same day filler as in the row path: events of the selected week matching the
                    // day mask, with bit 128 shown as enabled.
                    syvelinGui3dEveTimerProControllerEvent oOnDayCallback1 = delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                List<SceneWeekTimer.Event> events = timerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);

                                for (int i = 0; i < events.Count; i++)
                                {
                                    SceneWeekTimer.Event evenA = events[i];
                                    syvelinIGui3dEveEventSummaryProController evenSummary = sender.AddEvent(evenA.daysMask, evenA.hour, evenA.minutes, evenA.mode, ((evenA.daysMask & 128) == 128 ? false : true));
                                    sender.SetEventUserData(evenSummary, evenA);
                                    syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                                    cloned.SetValue(false);
                                    evenSummary.AddComponent(cloned);

                                    evenSummary.Update();
                                }
                            }
                        }
                    };
                    _timerGfx.onDayCallback += oOnDayCallback1;
                    _timerGfx.onDayRebuildCallback += oOnDayCallback1;
                    // Same create rule as the row path: the weekday bits are combined with 128
                    // unless the summary is disabled.
                    _timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {

                        if (sender.currentTimer > -1)
                        {

                            byte daysMask = (byte)summary.maskDays;
                            daysMask |= (byte)(summary.disable ? 0 : 128);


                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = timerWeek.AddEvent(summary.hours, summary.minutes, 0, daysMask, summary.mode, "1");

                                sender.SetEventUserData(summary, evenA);

                                _scenarioNode.SetTimer(timerWeek);
                            }
                        }
                    };
                    // Removes the linked Event and writes the week back, exactly as in the row
                    // path.
                    _timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Remove-then-add edit with the enable bit taken from summary.disable, as in
                    // the row path.
                    _timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = edit.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);
                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Keeps the stored hour, minutes and days mask and changes only the mode, as
                    // in the row path.
                    _timerGfx.onEventEditValueCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    byte hour = evenA.hour;
                                    byte minutes = evenA.minutes;
                                    byte daysMask = evenA.daysMask;

                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(hour, minutes, 0, daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Rebuilds the event from the summary with a recomputed enable bit, as in the
                    // row path.
                    _timerGfx.onEventStateCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = summary.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }

                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };
                    // Mode change, rebuilt the same way as the state toggle.
                    _timerGfx.onEventModeCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
                    {
                        if (sender.currentTimer > -1)
                        {
                            int daysMask = summary.maskDays;

                            if (summary.disable)
                            {
                                daysMask &= ~128;
                            }
                            else
                            {
                                daysMask |= 128;
                            }
                            syvelin.Eden.SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evenA = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (evenA != null)
                                {
                                    timerWeek.RemoveEvent(evenA);
                                    SceneWeekTimer.Event evenB = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)daysMask, summary.mode, "1");
                                    sender.SetEventUserData(summary, evenB);

                                    _scenarioNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // Unlike the row version, there is no tunnel listener to detach here, since
                    // this branch never attaches one.
                    _timerGfx.onBackCallback = delegate (syvelinIGui3dEveTimerProController sender)
                    {
                        GameObject.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };
                    // Event detail dialog for the icon path. It is set up and hidden in the same
                    // way as in the row branch.
                    syvelinIGui3dEventProController oEventGfx1 = syvelin.Unity.Gui.System.CreateEvent();
                    oEventGfx1.onBackCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        int daysMask = senders.maskDays;
                        string maskString = "";

                        if ((daysMask & 0x01) == 0x01) maskString += "MO ";
                        if ((daysMask & 0x02) == 0x02) maskString += "TU ";
                        if ((daysMask & 0x04) == 0x04) maskString += "WE ";
                        if ((daysMask & 0x08) == 0x08) maskString += "TH ";
                        if ((daysMask & 0x10) == 0x10) maskString += "FR ";
                        if ((daysMask & 0x20) == 0x20) maskString += "SA ";
                        if ((daysMask & 0x40) == 0x40) maskString += "SU ";
                        oEventGfx1.item.Show(false, true, 0, true);
                    };
                    oEventGfx1.onDeleteCallback += delegate (syvelinIGui3dEventProController senders)
                    {
                        oEventGfx1.item.Show(false, true, 0, true);
                    };

                    oEventGfx1.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx1.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx1.item.transform.localPosition = new Vector3(oEventGfx1.item.transform.localPosition.x, oEventGfx1.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    oEventGfx1.item.onScreenChangedCallback = delegate (float w, float h)
                    {
                        oEventGfx1.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        oEventGfx1.item.AlignToScreen(msScreen.AlignmentMode);
                        oEventGfx1.item.transform.localPosition = new Vector3(oEventGfx1.item.transform.localPosition.x, oEventGfx1.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };
                    oEventGfx1.item.isActive = false;

                    _timerGfx.SetEventController(oEventGfx1);
                    oEventGfx1.Update();

                    // The editor is filled only after all handlers are attached; no calendar-day
                    // request follows in this branch.
                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();

                    break;
                // The edit controller is created against the icon widget, with no remove handler
                // assigned.
                case EEditMode.EditUI:
                    editUIMVController editUI = new editUIMVController(_scenarioNode, _scenarioGfxIcon, true);
                    break;
                // Adds the node to the favourites and shows the icon's confirm bar, but only with
                // a scene controller.
                case EEditMode.Favorites:
                    if (_msSceneController != null)
                    {
                        _msSceneController.AddFavoriteToCurrentNode(_scenarioNode);
                        _scenarioGfxIcon.isConfirmActionBarVisible = true;
                    }
                    break;
                // Force-timer list for the icon. It matches the row version apart from the layer
                // and label sources.
                case EEditMode.ForceTimer:
                    _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };
                    _forceTimerGfx.item.layer = _scenarioGfxIcon.item.layer;
                    _forceTimerGfx.label = _scenarioNode.name;
                    // Saves through a ForceTimer "set" and tears down the panel, the same as the
                    // row version.
                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> items = sender.GetData();
                        foreach (ForceTimerModel item in items)
                        {
                            item.ComponentID = _scenarioNode.reference;
                        }

                        string json = ForceTimerModel.ToJSON(items);
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters.Add("set", json);
                       LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer , ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, parameters);
                        msUtility.logicDataTunnelManager().SendMessage(protocol);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                    };
                    // Adds an empty start/end row with an off clone of the scenario.
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                        cloned.SetValue(false);
                        row.AddComponent(cloned);
                        row.Update();
                    };
                    // Attach-before-request order, as in the row path.
                    _scenarioNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                    Dictionary<string, string> forceTimerGetParameters = new Dictionary<string, string>();
                    forceTimerGetParameters.Add("get", "");
                    LogicDataTunnelProtocol forceTimerGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request,msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference,forceTimerGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(forceTimerGetRequest);
                    break;
                // Calendar list for the icon. It matches the row version apart from the layer and
                // label sources.
                case EEditMode.TimerCalendar:
                    _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                    _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    _forceTimerGfx.item.onScreenChangedCallback += delegate (float w, float h)
                    {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
                    {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
                    {
                        _forceTimerGfx.item.transparency = transparency;
                    };
                    _forceTimerGfx.item.layer = _scenarioGfxIcon.item.layer;
                    _forceTimerGfx.label = _scenarioNode.name;
                    // Saves through a TimerCalendar "set" and detaches
                    // onTimerCalendarLogicDataMessage.
                    _forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        List<ForceTimerModel> items = sender.GetData();
                        foreach (ForceTimerModel item in items)
                        {
                            item.ComponentID = _scenarioNode.reference;
                        }

                        string json = ForceTimerModel.ToJSON(items);
                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                        parameters.Add("set", json);
                        LogicDataTunnelProtocol protocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, parameters);
                        msUtility.logicDataTunnelManager().SendMessage(protocol);

                        GameObject.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _scenarioNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                    };
                    // Adds an empty row in the start-date style.
                    _forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
                    {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
                        syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                        cloned.SetValue(false);
                        row.AddComponent(cloned);
                        row.Update();
                    };
                    // Attach-before-request order, so the reply reaches
                    // onTimerCalendarLogicDataMessage.
                    _scenarioNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                    Dictionary<string, string> calendarGetParameters = new Dictionary<string, string>();
                    calendarGetParameters.Add("get", "");
                    LogicDataTunnelProtocol calendarGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _scenarioNode.reference, calendarGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(calendarGetRequest);
                    break;
            }

        }
     }

    /// <summary>
    /// Timer changes on the node. The widget's timed marker and the open editor's feedback bar are
    /// refreshed first. A Model change is then sent out through _eve, while a Controller change
    /// replaces timers with a fresh copy and repaints the open editor, so the editor shows the
    /// node's current state.
    /// </summary>
    void onTimerChange(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger) {
        if (_scenarioGfx != null)
        {
            _scenarioGfx.baseItemRow.isTimed = _scenarioNode.isTimed;
        }
        else if (_scenarioGfxIcon != null)
        {
            _scenarioGfxIcon.isTimed = _scenarioNode.isTimed;
        }
        if (_timerGfx != null)
        {
            // Shows the bar while the node still awaits a response for this particular week.
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        if(eChanger == syvelin.Eden.SceneGraph.EChanger.Model)
        {
            _eve.DispatchTimer(oTimer);
        }
        else if (eChanger == syvelin.Eden.SceneGraph.EChanger.Controller)
        {
            // The copy is replaced even when no editor is open, so the next handler lookup by
            // index sees the latest weeks.
            timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());
            if (_timerGfx != null)
            {
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();
            }
        }
    }
    /// <summary>
    /// Builds a fresh standalone scenario row named after the node. It copies the icon and current
    /// value from whichever widget exists, drops the background and uses the summary visual style.
    /// The callers in this file override the value to false afterwards.
    /// </summary>
    syvelinIGui3dEveRowScenarioProController CloneComponent()
    {
        syvelinIGui3dEveRowScenarioProController cloner = msFactory.CreateScenario(_scenarioNode.name);

        if (_scenarioGfx != null)
        {
            cloner.SetIcon(_scenarioGfx.GetIcon());
            cloner.SetValue(_scenarioGfx.GetValue());
            cloner.baseItemRow.withoutBackground = true;
            cloner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        }
        else if (_scenarioGfxIcon != null)
        {
            cloner.SetIcon(_scenarioGfxIcon.icon);
            cloner.SetValue(_scenarioGfxIcon.GetValue());
            cloner.baseItemRow.withoutBackground = true;
            cloner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        }
        return cloner;
    }
    /// <summary>
    /// Applies a global edit mode to the widget. The confirm bar is cleared first, and then
    /// isTimerMode is false for Info, Normal and Recording and true for the editor modes and
    /// Favorites. In Favorites the confirm bar shows when this node is already in the current
    /// favourite list.
    /// </summary>
    void onChangeEditMode(EEditMode mode)
    {
        // Cleared for every mode, so only Favorites, below, can turn it back on.
        if (_scenarioGfx != null)
        {
            _scenarioGfx.baseItemRow.isConfirmActionBarVisible = false;
        }
        if (_scenarioGfxIcon != null)
        {
            _scenarioGfxIcon.isConfirmActionBarVisible = false;
        }

        switch (mode)
        {
            case EEditMode.Info:
                if(_scenarioGfx != null)
                {
                    _scenarioGfx.isTimerMode = false;
                }
                else if (_scenarioGfxIcon != null)
                {
                    _scenarioGfxIcon.isTimerMode = false;
                }

                break;
            case EEditMode.Normal:

                if (_scenarioGfx != null)
                {
                    _scenarioGfx.isTimerMode = false;
                }
                else if (_scenarioGfxIcon != null)
                {
                    _scenarioGfxIcon.isTimerMode = false;
                }

                break;
            case EEditMode.Recording:

                if (_scenarioGfx != null)
                {
                    _scenarioGfx.isTimerMode = false;
                }
                else if (_scenarioGfxIcon != null)
                {
                    _scenarioGfxIcon.isTimerMode = false;
                }

                break;
            // These four modes share the same timer-mode presentation, which is also used by
            // Favorites.
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.TimerCalendar:

                if (_scenarioGfx != null)
                {
                    _scenarioGfx.isTimerMode = true;
                }
                else if (_scenarioGfxIcon != null)
                {
                    _scenarioGfxIcon.isTimerMode = true;
                }

                break;
            case EEditMode.Favorites:

                if (_scenarioGfx != null)
                {
                    _scenarioGfx.isTimerMode = true;

                    if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                    {
                        // Shows the bar when at least one favourite has the same reference, for
                        // example reference "12" against a list holding "12". It is skipped
                        // entirely when the scene controller, the favourite node or its list is
                        // null.
                        _scenarioGfx.baseItemRow.isConfirmActionBarVisible = (_msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _scenarioNode.reference).Count() > 0);
                    }
                }
                else if (_scenarioGfxIcon != null)
                {
                    _scenarioGfxIcon.isTimerMode = true;

                    if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
                    {
                        _scenarioGfxIcon.isConfirmActionBarVisible = (_msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _scenarioNode.reference).Count() > 0);
                    }
                }
                break;
            // Leaves isTimerMode at whatever the previous mode set.
            case EEditMode.Zwave:
                break;
        }
    }
    /// <summary>
    /// Checks that the client, the node and the widget matching isIcon are all still present;
    /// Destroy makes this false.
    /// </summary>
    private bool isValid()
    {
        if (!isIcon)
        {
            return _scenarioGfx != null && _eve != null && _scenarioNode != null;
        }
        else
        {
            return _eve != null && _scenarioGfxIcon != null && _scenarioNode != null;
        }
    }

    /// <summary>
    /// Handles calendar-day replies. Only Controller-side tunnel changes are read, the tunnel JSON
    /// is parsed and the message must name this node's reference. A Timer-plugin Response that
    /// carries "days_get" has its Base64 payload decoded, its JSON array parsed into dates, and the
    /// dates placed in the open timer editor.
    /// </summary>
    void onCalendarDaysLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Controller)
        {
            // The tunnel is shared by every listener on the scene, so each handler re-parses the
            // latest JSON and filters it by reference, plugin, command and key.
            LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (protocol != null && protocol.componentReference == _scenarioNode.reference)
            {
                if (protocol.plugin == ELogicDataTunnelPluginType.Timer && protocol.command == ELogicDataTunnelCommandType.Response  && protocol.parameters.ContainsKey("days_get"))
                {
                    // Starts empty, so an empty list decodes to an empty selection; an empty
                    // decoded payload skips the update entirely.
                    DateTime[] all = new DateTime[] { };
                    string inData = LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["days_get"]);
                    if (!String.IsNullOrEmpty(inData))
                    {
                        List<object> items = syvelinJson.ParseAsArray(inData);

                        if (items != null)
                        {
                            // Each array element is cast to string by the foreach, so the parsed
                            // array is expected to hold only strings.
                            foreach (string item in items)
                            {

                                // The array grows by one slot per item. A string that TryParse
                                // rejects leaves that slot as DateTime.MinValue, so the count of
                                // dates always equals the count of items.
                                Array.Resize(ref all, all.Length+1);
                                DateTime.TryParse(item, CultureInfo.InvariantCulture, DateTimeStyles.None, out all[all.Length - 1]);
                            }
                        }
                        // The reply may arrive after the editor was closed, in which case the
                        // dates are dropped.
                        if (_timerGfx != null)
                        {
                            _timerGfx.selectedDateInCalendar = all;
                        }

                        syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                    }
                }
            }
        }
    }
    /// <summary>
    /// Force-timer "get" reply. It applies the same Controller, reference, plugin, Response and key
    /// checks as the days reply. The payload is decoded from Base64 and parsed into models, and the
    /// open panel's list is replaced with one start/end row per model, each with an off copy of the
    /// scenario.
    /// </summary>
    void onForceTimerLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Controller)
        {
            LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (protocol != null && protocol.componentReference == _scenarioNode.reference)
            {
                if (protocol.plugin == ELogicDataTunnelPluginType.ForceTimer && protocol.command == ELogicDataTunnelCommandType.Response  && protocol.parameters.ContainsKey("get"))
                {
                    List<ForceTimerModel> items = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");
                    if (_forceTimerGfx != null)
                    {
                        // Clears the existing rows first, so that repeated replies do not
                        // duplicate entries.
                        _forceTimerGfx.removeAllItemToList();

                        foreach (ForceTimerModel item in items)
                        {
                            syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                            syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                            cloned.SetValue(false);
                            row.startDateTime = item.StartDate;
                            row.endDateTime = item.EndDate;
                            row.uiStyle = EForceTimerRowStyle.StartEndDate;
                            row.AddComponent(cloned);
                            row.Update();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Calendar "get" reply. It follows the same flow as the force-timer reply, but under the
    /// TimerCalendar plugin. The rows take both dates from the model and are then switched to the
    /// start-date style.
    /// </summary>
    void onTimerCalendarLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.Controller)
        {
            LogicDataTunnelProtocol protocol = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (protocol != null && protocol.componentReference == _scenarioNode.reference)
            {
                if (protocol.plugin == ELogicDataTunnelPluginType.TimerCalendar && protocol.command == ELogicDataTunnelCommandType.Response  && protocol.parameters.ContainsKey("get"))
                {
                    List<ForceTimerModel> items = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(protocol.parameters["get"]));

                    syvelin.Console.WriteLine("DATA ARRIVED");
                    if (_forceTimerGfx != null)
                    {
                        _forceTimerGfx.removeAllItemToList();

                        foreach (ForceTimerModel item in items)
                        {
                            syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                            syvelinIGui3dEveRowScenarioProController cloned = CloneComponent();
                            cloned.SetValue(false);
                            row.startDateTime = item.StartDate;
                            row.endDateTime = item.EndDate;
                            // The row is created in the start/end style and switched to the
                            // start-date style here, before the component is added and the row
                            // updated.
                            row.uiStyle = EForceTimerRowStyle.StartDate;
                            row.AddComponent(cloned);
                            row.Update();
                        }
                    }
                }
            }
        }
    }
}
