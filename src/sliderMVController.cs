/*
 * Connects a scene-graph Slider node to its 3D row slider widget and keeps the two in step. The
 * constructor copies range, step, value, flags and the first icon from the node into the widget
 * and subscribes to node events and the global edit-mode event. Destroy removes those
 * subscriptions and any open timer overlay. The node holds its value as a 0..1 fraction, while the
 * widget shows it in min..max: Mathf.Lerp converts one way and NormalizedValueInRange converts
 * back. A click on the widget runs onBuildOptions, which opens a screen for the current edit mode;
 * the timer screens trade requests and responses with the logic data tunnel, matched on the node's
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// Each instance must be ended with Destroy, because the static msUtility.onChangeEditMode event
/// holds a delegate to it and keeps it reachable until that delegate is removed.
/// </summary>
public class sliderMVController : IBaseMVController {

    /// <summary>
    /// Model side of the binding; its value is used as a 0..1 fraction, and it is set to null by
    /// Destroy.
    /// </summary>
    private Slider _sliderNode;

    /// <summary>
    /// Receives the outgoing value and timer changes that the node raises with EChanger.Model.
    /// </summary>
    private IEveClientController _eve;

    /// <summary>
    /// Widget side of the binding; it shows the node's value scaled into its own min..max.
    /// </summary>
    private syvelinIGui3dEveRowSliderProController _sliderGfx;

    /// <summary>
    /// Weekly timer editor overlay; it is non-null only while the Timer-mode screen is open, and is
    /// cleared by its back callback or by Destroy.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx;
    /// <summary>
    /// Shared by the ForceTimer and TimerCalendar screens; which screen is open decides which
    /// tunnel handler is subscribed while it is set.
    /// </summary>
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx;

    /// <summary>
    /// Working copy of the node's weekly timers; built when the timer editor opens and rebuilt on
    /// each View timer change; editor callbacks change it and push the edited timer back with
    /// SetTimer.
    /// </summary>
    private SceneWeekTimerCollection timers;

    /// <summary>
    /// Used only to fetch the icon texture while the constructor runs.
    /// </summary>
    private ResourcesManager _m_resources;

    /// <summary>
    /// Optional; without it, Favorites mode does nothing and an EditUI removal skips the scene
    /// refresh.
    /// </summary>
    private msSceneController _msSceneController = null;

    public Slider SliderNode {
        get { return _sliderNode; }
    }

    public IEveClientController Eve {
        get { return _eve; }
    }

    public syvelinIGui3dEveRowSliderProController SliderGfx {
        get { return _sliderGfx; }
    }

    /// <summary>
    /// Returns the same object as SliderGfx, typed as the base widget controller.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx {
        get { return _sliderGfx; }
    }

    /// <summary>
    /// Falls back to "-1" when there is no node, for example after Destroy.
    /// </summary>
    public string referenceID {
        get {
            if (_sliderNode != null) {
                return _sliderNode.reference;
            }
            return "-1";
        }
    }

    public Base nodeBase {
        get { return _sliderNode; }
    }

    /// <summary>
    /// The edit-mode subscription is made before the null check, so it exists even when the node or
    /// widget is missing; Destroy removes it in every case.
    /// </summary>
    public sliderMVController(Slider sliderNode, IEveClientController eve, syvelinIGui3dEveRowSliderProController sliderGfx, ResourcesManager m_resources, msSceneController msSceneController = null) {
        _sliderNode = sliderNode;
        _eve = eve;
        _sliderGfx = sliderGfx;
        _m_resources = m_resources;
        _msSceneController = msSceneController;
        
        // Applies the current mode at once, because the subscription below only reports later
        // changes.
        onChangeEditMode(msUtility.editMode);
        // Changes edit mode during runtime
        msUtility.onChangeEditMode += onChangeEditMode;
        
        if(_sliderNode!=null && _sliderGfx!=null) {

			// Bold text, feedback-bar and timed flags are copied once here; afterwards the value
			// and timer callbacks keep them up to date.
			_sliderGfx.baseItemRow.boldText = _sliderNode.boldText;
            _sliderGfx.isFeedbackBarVisible = _sliderNode.isWaitingResponse;
            _sliderGfx.baseItemRow.isTimed = _sliderNode.isTimed;

            _sliderNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _sliderNode.onValueChangeCallback += onValueChangeCallback;

            // Min and max are set before SetValue so the scaled value has a range to fit. For
            // example, min 0, max 100 and node value 0.25 give Lerp 25; Mathf.Lerp clamps its
            // fraction, so a node value of 1.3 shows as 100.
            _sliderGfx.min = _sliderNode.min;
            _sliderGfx.max = _sliderNode.max;
            _sliderGfx.step = _sliderNode.step;
            _sliderGfx.digits = _sliderGfx.digits;
            _sliderGfx.isRightToLeft = _sliderNode.rightSide;
            _sliderGfx.SetValue(Mathf.Lerp(_sliderNode.min, _sliderNode.max, _sliderNode.value));

            // Scenes in map style move the numeric pad to z -2.
            if (_sliderNode.scene.isGuiMapStyle) {
                _sliderGfx.zHeigthNumericPad = -2;
            }
            
            // The icon is built from the first entry in the node's icons, so the node must have at
            // least one. Offset and size come from its texture transform and the colour bytes are
            // copied channel by channel; the second texture slot is left empty with unit scale,
            // zero offset and a clear colour.
            IconModel iconModel = new IconModel();

            Texture2D icon_texture = _m_resources.GetTexture2D(_sliderNode.icons[0].srcId);
            Vector3 icon_offset = new Vector3(_sliderNode.icons[0].textureTransform.offset[0], _sliderNode.icons[0].textureTransform.offset[1]);
            Vector3 icon_scale = new Vector3(_sliderNode.icons[0].textureTransform.size[0], _sliderNode.icons[0].textureTransform.size[1]);
            Color32 icon_color = new Color32(_sliderNode.icons[0].color.r, _sliderNode.icons[0].color.g, _sliderNode.icons[0].color.b, _sliderNode.icons[0].color.a);
			iconModel.Init(icon_texture, icon_scale, icon_offset, icon_color, null, Vector2.one, Vector2.zero, Color.clear, EEditMode.Normal);
            _sliderGfx.SetIcon(iconModel);
            

            // With noLabel set, the suffix is not copied, so the widget keeps whatever suffix it
            // already had.
            if(_sliderNode.noLabel == false) {
                _sliderGfx.suffix = _sliderNode.suffix;

            }
            _sliderGfx.digits = _sliderNode.digits;
            // On release, the widget value is mapped back to a fraction before it is stored: with
            // min 0 and max 100, a value of 25 becomes 0.25 in SetValue.
            _sliderGfx.onSliderUpCallback = sender => {

                float normalizedValue = syvelinMathUtility.NormalizedValueInRange(_sliderGfx.value, _sliderNode.min, _sliderNode.max);
                _sliderNode.SetValue(normalizedValue);
            };
            // Clicks go to onBuildOptions, which decides what to open from the edit mode at click
            // time.
            _sliderGfx.onClickComponentCallback += onBuildOptions;


            _sliderNode.onTimerChangeCallback += onTimerChange;

            // Runs after the behaviour subscription, so any hide or disable change it reports
            // already reaches onGuiBehaviourChangeCallback.
            _sliderNode.ComputeGuiBehaviour();
		}
    }

    /// <summary>
    /// Overlay clean-up reads _sliderNode.scene, so the node reference is cleared only at the end.
    /// </summary>
    public void Destroy() {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_sliderNode != null) {
            _sliderNode.onValueChangeCallback -= onValueChangeCallback;
            _sliderNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _sliderNode.onTimerChangeCallback -= onTimerChange;
        }

        if (_timerGfx != null) {
            // The calendar-days handler is subscribed only while the weekly timer editor is open,
            // so it is removed here together with that overlay.
            _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            GameObject.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        if (_forceTimerGfx != null) {
            // Both force-timer handlers are removed because either screen may own _forceTimerGfx;
            // removing a delegate that was never added leaves a C# event unchanged.
            _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
            GameObject.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }

        // After these fields are cleared, isValid returns false, so a late value callback returns
        // early.
        _eve = null;
        _sliderNode = null;
        _sliderGfx = null;
    }

    /// <summary>
    /// Forwards the refresh to the widget and does nothing once Destroy has run.
    /// </summary>
    public void UpdatePresentation() {
        if (_sliderGfx != null) {
            _sliderGfx.Update();
        }
    }

    /// <summary>
    /// No null check is needed while subscribed, because the constructor subscribes only when both
    /// node and widget exist, and Destroy unsubscribes.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender) {
        _sliderGfx.IsHide = sender.isHide;
        _sliderGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// View means the node changed from outside, so the widget is redrawn; Model means the change
    /// must go out through _eve. The feedback bar is forced on for Model and is set again from
    /// isWaitingResponse on the next View update.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger) {
        if(!isValid()) {
            return;
        }
        Slider oSlider = sender as Slider;
        switch(eChanger) {
            case EChanger.View:
                _sliderGfx.isFeedbackBarVisible = _sliderNode.isWaitingResponse;
                // Scales with the sender's own range: min 10, max 30 and value 0.5 show as 20.
                _sliderGfx.SetValue(Mathf.Lerp(oSlider.min, oSlider.max, oSlider.value));
                break;
            case EChanger.Model:

                _eve.DispatchNodeValue(sender);
                _sliderGfx.isFeedbackBarVisible = true;

                break;

        }
    }

    /// <summary>
    /// Reads the global edit mode when the click happens; Normal, Recording and Info have no case
    /// and do nothing.
    /// </summary>
    private void onBuildOptions() { 
        EEditMode editMode = msUtility.editMode;

        switch(editMode) {
            case EEditMode.Timer:


                // The editor works on this copy; every change is written back with
                // _sliderNode.SetTimer.
                timers = new SceneWeekTimerCollection(_sliderNode.GetTimers());


                // A full-screen overlay named after the row label, pushed to z -1; the
                // screen-change handler reapplies the same size, alignment and depth after a
                // resize.
                _timerGfx = msFactory.CreateTimer("_timer_" + _sliderGfx.baseItemRow.label);
                _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                _timerGfx.item.onScreenChangedCallback += //each time the screen changes dimension this is called
                    (w, h) => {
                        _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    };
                // The item's layer and transparency follow the values these callbacks report,
                // starting from the slider's own layer.
                _timerGfx.item.onLayerChangedCallback += (Obj, previousLayer) => _timerGfx.item.layer = Obj.layer;
                _timerGfx.item.onTransparencyCallback += transparency => _timerGfx.item.transparency = transparency;
                _timerGfx.item.layer = _sliderGfx.item.layer;
                _timerGfx.label = _sliderGfx.baseItemRow.label;
                // The editor's event mode setting is turned on only when msUtility reports a
                // sunrise/sunset source.
                _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                // Adds one entry per weekly timer name; currentTimer 0 then selects the first one.
                foreach (string timerName in _sliderNode.GetTimers().GetAllTimersWeekNames()) {
                    _timerGfx.AddTimer(timerName);
                }
                _timerGfx.currentTimer = 0;

                // Lists the selected timer's events for the selected days. Each summary stores its
                // event as user data, so the edit and remove callbacks can find it again. Bit 0x80
                // of daysMask means enabled: for daysMask 0x83 the bit is set and false is passed,
                // while 0x03 passes true.
                syvelinGui3dEveTimerProControllerEvent dayEvent = sender => {
                    if (sender.currentTimer > -1) {
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            List<SceneWeekTimer.Event> oDayEvents = t.GetEventsByDaysMask((byte)sender.currentDayMask);
                            for (int i = 0; i < oDayEvents.Count; ++i) {
                                SceneWeekTimer.Event e = oDayEvents[i];
                                syvelinIGui3dEveEventSummaryProController summary = sender.AddEvent(e.daysMask, e.hour, e.minutes, e.mode, (e.daysMask & 0x80) == 0x80 ? false : true);
                                sender.SetEventUserData(summary, e);

                                // Event values are stored as fraction strings; float.Parse uses
                                // the current culture, as ToString does when values are saved, and
                                // it throws on text that is not a number.
                                float value = float.Parse(e.value);

                                syvelinIGui3dEveRowSliderProController o = CloneComponent();
                                // Scales by max only: a stored "0.5" with max 100 shows 50.
                                o.SetValue(value * o.max);
                                summary.AddComponent(o);
                                summary.Update();
                            }
                        }
                    }
                };
                // The same handler serves both plain day selection and a rebuild request.
                _timerGfx.onDayCallback += dayEvent; //Each time we select a day we refresh the hours to show
                _timerGfx.onDayRebuildCallback += dayEvent; //Each time we select a day we refresh the hours to show

                
                // A new summary becomes an event with value "0". Its enabled bit comes from
                // summary.disable: maskDays 0x05 that is not disabled gives 0x85, and a disabled
                // one stays 0x05.
                _timerGfx.onCreateEventSummary += (sender, summary) => {
                    if (sender.currentTimer > -1) {
                        byte mask = (byte)summary.maskDays;
                        mask = (byte)(mask | (summary.disable==true? 0 : 128));
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = t.AddEvent(summary.hours, summary.minutes, 0, mask, summary.mode, "0");
                            sender.SetEventUserData(summary, oEvent);
                            _sliderNode.SetTimer(t);
                        }
                    }

                };

                // Removes the event held as the summary's user data and then writes the whole
                // timer back to the node.
                _timerGfx.onEventRemoveCallback += (sender, summary) => {
                    if (sender.currentTimer > -1) {
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (oEvent != null) {
                                t.RemoveEvent(oEvent);
                                _sliderNode.SetTimer(t);
                            }
                        }
                    }

                };

                // Events are replaced rather than changed in place: the old one is removed and a
                // new one is added with the old value, and the summary is pointed at the new one
                // so that later callbacks find it. Days and time come from the edit, while the
                // enabled bit comes from the summary: maskDays 0x03 gives 0x83, or 0x03 when
                // disabled.
                _timerGfx.onEventEditCallback += (sender, edit, summary) => {
                    if (sender.currentTimer > -1) {
                        int m = edit.maskDays;
                        if (summary.disable) {
                            m &= ~0x80;
                        } else {
                            m |= 0x80;
                        }
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (oEvent != null) {
                                string value = oEvent.value;
                                t.RemoveEvent(oEvent);
                                SceneWeekTimer.Event oLEvent = t.AddEvent(edit.hours, edit.minutes, 0, (byte)m, summary.mode, value);
                                sender.SetEventUserData(summary, oLEvent);
                                _sliderNode.SetTimer(t);
                            }
                        }
                    }
                };

                // Keeps hour, minute and mask and only re-stores the value, divided by the node's
                // max so it is saved as a fraction: a shown "50" with max 100 is stored as "0.5".
                _timerGfx.onEventEditValueCallback += (sender, summary) => {
                    if (sender.currentTimer > -1) {
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (oEvent != null) {
                                byte hour = oEvent.hour;
                                byte min = oEvent.minutes;
                                byte mask = oEvent.daysMask;

                                t.RemoveEvent(oEvent);

                                string value = (float.Parse(summary.GetValue()) / _sliderNode.max).ToString();

                                SceneWeekTimer.Event oLEvent = t.AddEvent(hour, min, 0, mask, summary.mode, value);
                                sender.SetEventUserData(summary, oLEvent);
                                _sliderNode.SetTimer(t);
                            }
                        }
                    }
                };

                // Follows the same replace-and-repoint pattern as the edit callback, but takes
                // days, time and mode from the summary itself.
                _timerGfx.onEventStateCallback += (sender, summary) => {
                    if (sender.currentTimer > -1) {
                        int mask = summary.maskDays;
                        if (summary.disable) {
                            mask &= ~0x80;
                        } else {
                            mask |= 0x80;
                        }
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (oEvent != null) {
                                string value = oEvent.value;
                                t.RemoveEvent(oEvent);
                                SceneWeekTimer.Event oLEvent = t.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, summary.mode, value);
                                sender.SetEventUserData(summary, oLEvent);
                                _sliderNode.SetTimer(t);
                            }
                        }
                    }
                };

                // Same as the state callback; it runs when the summary's mode changes.
                _timerGfx.onEventModeCallback += (sender, summary) => {
                    if (sender.currentTimer > -1) {
                        int mask = summary.maskDays;
                        if (summary.disable) {
                            mask &= ~0x80;
                        } else {
                            mask |= 0x80;
                        }
                        SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
                        if (t != null) {
                            SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                            if (oEvent != null) {
                                string value = oEvent.value;
                                t.RemoveEvent(oEvent);
                                SceneWeekTimer.Event oLEvent = t.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, summary.mode, value);
                                sender.SetEventUserData(summary, oLEvent);
                                _sliderNode.SetTimer(t);
                            }
                        }
                    }
                };

                // Assigned with "=", so it replaces any earlier back handler. It closes the
                // overlay and stops listening for calendar-day responses.
                _timerGfx.onBackCallback = sender => {
                    _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
                    GameObject.Destroy(_timerGfx.item.gameObject);
                    _timerGfx = null;
                };

                // Builds a JSON array of invariant-culture date strings and drops the trailing
                // comma when there is at least one. Two days give ["d1","d2"], and none give "[]".
                // The array is sent as a "days_set" Timer request for this node.
                _timerGfx.onCalendarDaysChangeCallback += sender => {
                    DateTime[] days = sender.selectedDateInCalendar;
                    string json = "[";

                    foreach (DateTime day in days) {
                        json += "\"" + day.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\",";
                    }
                    if (days != null && days.Length > 0) {
                        json = json.Substring(0, json.Length - 1);
                    }
                    json += "]";

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("days_set", json);

                    LogicDataTunnelProtocol oLDT = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(oLDT);
                };

                // Event detail panel. It starts inactive, back and delete only hide it, and it
                // sits 0.1 below the timer overlay's z, including after a resize.
                syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
                oEventGfx.onBackCallback += senders => {
                    oEventGfx.item.Show(false, true, 0.0f, true);
                };

                oEventGfx.onDeleteCallback += senders => {
                    oEventGfx.item.Show(false, true, 0.0f, true);           
                };
                oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
				oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
				oEventGfx.item.onScreenChangedCallback = //each time the screen changes dimension this is called
                    (w, h) => {
                        oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
						oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
					};

                oEventGfx.item.isActive = false;
                _timerGfx.SetEventController(oEventGfx);
                oEventGfx.Update();

                // Today is selected and the event list is rebuilt only after all the callbacks
                // above are attached, so the rebuild can fill in the day's events.
                _timerGfx.SelectToday();
                _timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
                _timerGfx.Update();

                // The response handler is attached before the "days_get" request is sent, so it is
                // already in place when the reply arrives.
                _sliderNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;
                Dictionary<string, string> paramDays = new Dictionary<string, string>();
                paramDays.Add("days_get", "");
                LogicDataTunnelProtocol oLDProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, paramDays);
                msUtility.logicDataTunnelManager().SendMessage(oLDProtocol);

                break;

            case EEditMode.EditUI:
                // The EditUI controller works on the same node and widget. Removal detaches the
                // node from its parent and refreshes the scene when a scene controller was
                // supplied.
                editUIMVController edUI = new editUIMVController(_sliderNode, _sliderGfx, true);
                edUI.onRemoveClicked = (sender) => {
                    _sliderNode.parent.RemoveChild(_sliderNode);
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;


            case EEditMode.Favorites:
                // Favorites mode needs the scene controller to record the favorite, so nothing is
                // done when none was supplied.
                if (_msSceneController != null) {
                    _msSceneController.AddFavoriteToCurrentNode(_sliderNode);
                    // onChangeEditMode hides this confirm bar again on the next mode change.
                    _sliderGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;

            case EEditMode.ForceTimer:
                // Overlay for date-range forced values, set up like the weekly editor at z -1 and
                // on the slider's layer.
                _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                _forceTimerGfx.item.onScreenChangedCallback += //each time the screen changes dimension this is called
                    (w, h) => {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                _forceTimerGfx.item.onLayerChangedCallback += (Obj, previousLayer) => _forceTimerGfx.item.layer = Obj.layer;
                _forceTimerGfx.item.onTransparencyCallback += transparency => _forceTimerGfx.item.transparency = transparency;
                _forceTimerGfx.item.layer = _sliderGfx.item.layer;
                _forceTimerGfx.label = _sliderGfx.baseItemRow.label;

                // On back, every row is stamped with this node's reference, serialised and sent as
                // a ForceTimer "set" request; then the overlay is destroyed and the response
                // handler is removed.
                _forceTimerGfx.onBackCallback = (sender) => {
                    List<ForceTimerModel> list = sender.GetData();

                    foreach(ForceTimerModel model in list) {
                        model.ComponentID = _sliderNode.reference;
                    }
                    string _json = ForceTimerModel.ToJSON(list);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("set", _json);
                    LogicDataTunnelProtocol oLDP = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(oLDP);

                    GameObject.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;
                    _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                };

                // A new row uses the StartEndDate style and carries a cloned slider set to the
                // node's current value scaled into min..max.
                _forceTimerGfx.onAddCallback = (sender) => {
                    syvelinIGui3dEveRowForceTimerProController row= _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                    syvelinIGui3dEveRowSliderProController slider = CloneComponent();
                    slider.SetValue(Mathf.Lerp(_sliderNode.min, _sliderNode.max, _sliderNode.value));
                    row.AddComponent(slider);
                    row.Update();
                };

                // Subscribes first, then asks with "get" for the stored list, which
                // onForceTimerLogicDataMessage uses to fill the rows.
                _sliderNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                Dictionary<string, string> paramForceTimer = new Dictionary<string, string>();
                paramForceTimer.Add("get", "");
                LogicDataTunnelProtocol oldForceTimer = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, paramForceTimer);
                msUtility.logicDataTunnelManager().SendMessage(oldForceTimer);
                break;

            case EEditMode.TimerCalendar:
                // Same flow as ForceTimer, but with the TimerCalendar plugin, rows that add with
                // the StartDate style, and onTimerCalendarLogicDataMessage as the response
                // handler.
                _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                _forceTimerGfx.item.onScreenChangedCallback += //each time the screen changes dimension this is called
                    (w, h) => {
                        _forceTimerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                _forceTimerGfx.item.onLayerChangedCallback += (Obj, previousLayer) => _forceTimerGfx.item.layer = Obj.layer;
                _forceTimerGfx.item.onTransparencyCallback += transparency => _forceTimerGfx.item.transparency = transparency;
                _forceTimerGfx.item.layer = _sliderGfx.item.layer;
                _forceTimerGfx.label = _sliderGfx.baseItemRow.label;

                _forceTimerGfx.onBackCallback = (sender) => {
                    List<ForceTimerModel> list = sender.GetData();

                    foreach (ForceTimerModel model in list) {
                        model.ComponentID = _sliderNode.reference;
                    }
                    string _json = ForceTimerModel.ToJSON(list);

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("set", _json);
                    LogicDataTunnelProtocol oLDP = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, param);
                    msUtility.logicDataTunnelManager().SendMessage(oLDP);

                    GameObject.Destroy(_forceTimerGfx.item.gameObject);
                    _forceTimerGfx = null;
                    _sliderNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                };

                _forceTimerGfx.onAddCallback = (sender) => {
                    syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
                    syvelinIGui3dEveRowSliderProController slider = CloneComponent();
                    slider.SetValue(Mathf.Lerp(_sliderNode.min, _sliderNode.max, _sliderNode.value));
                    row.AddComponent(slider);
                    row.Update();
                };

                _sliderNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                Dictionary<string, string> paramTimerCalendar = new Dictionary<string, string>();
                paramTimerCalendar.Add("get", "");
                LogicDataTunnelProtocol oldTimerCalendar = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _sliderNode.reference, paramTimerCalendar);
                msUtility.logicDataTunnelManager().SendMessage(oldTimerCalendar);
                break;
        }
    }

    /// <summary>
    /// isTimed is refreshed on every call. The open editor's feedback bar shows whether the node is
    /// still waiting for this timer. View rebuilds the working copy and redraws, and Model sends
    /// the timer out through _eve.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger) {



        _sliderGfx.baseItemRow.isTimed = _sliderNode.isTimed;

        if(_timerGfx != null) {
            _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
        }

        switch(eChanger) {
            case EChanger.View:

                // The rebuilt collection holds new event objects, so the editor's event list is
                // rebuilt as well, giving the summaries user data from the new copy.
                timers = new SceneWeekTimerCollection(sender.GetTimers());

                if (_timerGfx != null) {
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
    /// Creates a standalone slider that copies the widget's label, current value, digits, suffix
    /// and range, without a background and in icon style; callers then set their own value.
    /// </summary>
    private syvelinIGui3dEveRowSliderProController CloneComponent() {
        syvelinIGui3dEveRowSliderProController o = msFactory.CreateSlider(_sliderGfx.baseItemRow.label);
        o.SetValue(_sliderGfx.value);
        o.digits = _sliderGfx.digits;
        o.suffix = _sliderGfx.suffix;
        o.max = _sliderGfx.max;
        o.min = _sliderGfx.min;
        o.step = _sliderGfx.step;
        o.zHeigthNumericPad = -2f;
        o.baseItemRow.withoutBackground = true;
        o.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        return o;
    }

    /// <summary>
    /// The confirm bar is cleared on every mode change, and then the timer-mode flag is set for the
    /// new mode. Modes not listed leave the flag unchanged. Favorites shows the bar again when this
    /// node's reference is already in the current favorite list.
    /// </summary>
    private void onChangeEditMode(EEditMode mode) {
        if(_sliderGfx != null) {
            _sliderGfx.baseItemRow.isConfirmActionBarVisible = false;
        }
        switch(mode) {
            case EEditMode.Normal:
            case EEditMode.Recording:
            case EEditMode.Info:
                if(_sliderGfx != null)
                    _sliderGfx.isTimerMode = false;
                break;
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.TimerCalendar:
            case EEditMode.ForceTimer:
                if (_sliderGfx != null)
                    _sliderGfx.isTimerMode = true;
                break;
            case EEditMode.Favorites:
                if (_sliderGfx != null) {
                    _sliderGfx.isTimerMode = true;
                    if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null) {
                        _sliderGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _sliderNode.reference).Count() > 0;
                    }
                }
                break;
        }
    }

    

    /// <summary>
    /// Value callbacks need all three references, so they stop once Destroy has cleared any of
    /// them.
    /// </summary>
    private bool isValid() {
        return _sliderGfx!=null && _eve!=null && _sliderNode!=null;
    }

    /// <summary>
    /// Handles only a Timer response for this node that carries "days_get". The base64-decoded JSON
    /// array gives one slot per entry; a failed TryParse writes DateTime.MinValue, so the length
    /// still matches the entry count. If the editor has closed, the dates are not applied.
    /// </summary>
    private void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger) {
        if(eChanger==EChanger.View) {
            LogicDataTunnelProtocol oLDP = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (oLDP != null && oLDP.componentReference == _sliderNode.reference && oLDP.plugin == ELogicDataTunnelPluginType.Timer && oLDP.command == ELogicDataTunnelCommandType.Response && oLDP.parameters.ContainsKey("days_get")) {
                DateTime[] days = new DateTime[0];

                string json = LogicDataTunnelProtocol.DecodeBase64(oLDP.parameters["days_get"]);
                if (!string.IsNullOrEmpty(json)) {
                    List<object> dates = syvelinJson.ParseAsArray(json);
                    if (dates != null) {
                        foreach (string date in dates) {
                            Array.Resize(ref days, days.Length + 1);
                            DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out days[days.Length - 1]); //if we are lucky and the decoded string is a valid date i assign that date
                        }
                    }
                    if (_timerGfx != null) {
                        _timerGfx.selectedDateInCalendar = days;
                    }

                    syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                }
            }
        }
    }

    /// <summary>
    /// Handles only a ForceTimer response with "get" for this node, and replaces all rows with the
    /// decoded list. Values are used as stored, without scaling; when a value does not parse, the
    /// slider keeps the value copied by CloneComponent.
    /// </summary>
    private void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger) {
        if (eChanger == EChanger.View) {
            LogicDataTunnelProtocol oLDP = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (oLDP != null && oLDP.componentReference == _sliderNode.reference && oLDP.plugin == ELogicDataTunnelPluginType.ForceTimer && oLDP.command == ELogicDataTunnelCommandType.Response && oLDP.parameters.ContainsKey("get")) {
                List<ForceTimerModel> list = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(oLDP.parameters["get"]));

                syvelin.Console.WriteLine("DATA ARRIVED");

                if (_forceTimerGfx != null) {
                    _forceTimerGfx.removeAllItemToList();
                    
                    foreach (ForceTimerModel model in list) {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        syvelinIGui3dEveRowSliderProController slider = CloneComponent();
                        float floatValue = float.MinValue;
                        if (float.TryParse(model.Value, out floatValue)) {
                            slider.SetValue(floatValue);
                        }

                        row.startDateTime = model.StartDate;
                        row.endDateTime = model.EndDate;
                        row.uiStyle = EForceTimerRowStyle.StartEndDate;

                        row.AddComponent(slider);
                        row.Update();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the ForceTimer handler for the TimerCalendar plugin. Rows are added as StartEndDate
    /// and then switched to StartDate; the end date is still assigned.
    /// </summary>
    private void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger) {
        if (eChanger == EChanger.View) {
            LogicDataTunnelProtocol oLDP = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
            if (oLDP != null && oLDP.componentReference == _sliderNode.reference && oLDP.plugin == ELogicDataTunnelPluginType.TimerCalendar && oLDP.command == ELogicDataTunnelCommandType.Response && oLDP.parameters.ContainsKey("get")) {
                List<ForceTimerModel> list = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(oLDP.parameters["get"]));

                syvelin.Console.WriteLine("DATA ARRIVED");

                if (_forceTimerGfx != null) {
                    _forceTimerGfx.removeAllItemToList();

                    foreach (ForceTimerModel model in list) {
                        syvelinIGui3dEveRowForceTimerProController row = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        syvelinIGui3dEveRowSliderProController slider = CloneComponent();
                        float floatValue = float.MinValue;
                        if (float.TryParse(model.Value, out floatValue)) {
                            slider.SetValue(floatValue);
                        }

                        row.startDateTime = model.StartDate;
                        row.endDateTime = model.EndDate;
                        row.uiStyle = EForceTimerRowStyle.StartDate;

                        row.AddComponent(slider);
                        row.Update();
                    }
                }
            }
        }
    }
}
