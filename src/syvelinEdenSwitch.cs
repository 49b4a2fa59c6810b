/*
 * Drives an on-screen switch bound to one Eden parameter. Its byte value arrives through the
 * parameter controller's data callback and is drawn as the button's graphic state. Clicking
 * changes the value, either by toggling or, in modal view mode, by picking from a pop-up box of
 * buttons. When a timer collection is assigned, a long press opens the shared weekly-timer panel:
 * the weeks are first read with timer_get messages unless a timer response has already arrived,
 * and closing the panel writes every week back with timer_set messages. _callCounter is shared by
 * the read and save paths, rising with each message sent and falling with each acknowledgement.
 * All callbacks are registered in Awake, which needs a syvelinGui3dButton on the same GameObject.
 */
using syvelin.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using syvelin.Unity.Gui;
using fastJSON;
using syvelinTimerWeek = syvelin.Eden.SceneWeekTimer;
using syvelinTimerWeekCollection = syvelin.Eden.SceneWeekTimerCollection;

public class syvelinEdenSwitch : MonoBehaviour
{
    /// <summary>
    /// Exposes the parameter controller created with this component; its data callback brings
    /// values in and its SendValue sends them out.
    /// </summary>
    public syvelinIEdenParameterController syvelinIEdenParameterController
    {
        get
        {
            return this._edenController;
        }
    }

    /// <summary>
    /// Gives access to the timer callbacks registered in Awake; timer responses and acks must
    /// arrive through these for the panel to fill and the save loader to close.
    /// </summary>
    public IEdenLogicCommandsCallback logicTimersCallbacks
    {
        get
        {
            return this._edenLogicTimersCallbacks;
        }
    }

    public syvelinIEdenConponentGui syvelinIEdenConponentGui
    {
        get
        {
            return this._componentGui;
        }
    }

    /// <summary>
    /// While this is null, every timer feature is off: the long press returns early, show_timers
    /// returns, and all three timer callbacks do nothing.
    /// </summary>
    public syvelinTimerWeekCollection syvelinTimerWeekCollection
    {
        set
        {
            this._timers = value;
        }
    }

    /// <summary>
    /// Optional; when it is set and recording, set_value reports each chosen value to it.
    /// </summary>
    public syvelinIRecorder syvelinIRecorder
    {
        set
        {
            this._recorder = value;
        }
    }

    private void Awake()
    {
        base.useGUILayout = false;
        // Every data frame from the parameter replaces the displayed value; see
        // syvelin_eden_OnData.
        this._edenController.onDataCallback = (syvelinEdenParameterController.PtrOnData)Delegate.Combine(this._edenController.onDataCallback, new syvelinEdenParameterController.PtrOnData(this.syvelin_eden_OnData));
        // Each acknowledgement settles one request counted by the read or save path. Example of a
        // save with three weeks: the counter starts at 3, and the third ack brings it to 0;
        // because that frame is tagged save, the shared loader is hidden. Acks tagged read that
        // reach zero leave the loader alone.
        this._edenLogicTimersCallbacks.onAckCallback = (EdenLogicTimersCallback.PtrOnAckCallback)Delegate.Combine(this._edenLogicTimersCallbacks.onAckCallback, new EdenLogicTimersCallback.PtrOnAckCallback(delegate(IEdenLogicFrame source, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            this._callCounter--;
            if (this._timers != null)
            {
                if (this._callCounter == 0)
                {
                    string tag = source.tag;
                    if (tag == "save")
                    {
                        syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0f, true);
                    }
                }
                // A timer_set ack that arrives with no request outstanding (the counter already
                // below zero) carries timer data in its raw command. Only the frame marked isEnd
                // is applied, and the counter stays decremented either way.
                if (this._callCounter < 0 && strCommandType == "timer_set")
                {
                    if (!source.isEnd)
                        return;

                    syvelinTimerWeek timerWeekByID = this._timers.GetTimerWeekByID(parameterID);
                    if (timerWeekByID != null)
                    {
                        Dictionary<string, object> args = null;
                        // The raw command is parsed as JSON shaped like {"msg":{"args":{...}}}; if
                        // the root is not an object, has no msg, or msg has no args, args stays
                        // null and the week is left unchanged.
                        Dictionary<string, object> root = JSON.Parse(source.rawCommand) as Dictionary<string, object>;
                        if (root != null && root.ContainsKey("msg"))
                        {
                            Dictionary<string, object> message = root["msg"] as Dictionary<string, object>;
                            if (message.ContainsKey("args"))
                            {
                                args = (message["args"] as Dictionary<string, object>);
                            }
                        }
                        if (args != null)
                        {
                            if (args.ContainsKey("enable"))
                            {
                                int enable;
                                // enable is read through ToString, so both numbers and numeric
                                // strings work. Any value above zero turns the week on, zero or a
                                // negative turns it off, and text that is not an integer leaves
                                // enable as it was.
                                if (int.TryParse(args["enable"].ToString(), out enable))
                                {
                                    timerWeekByID.enable = ((enable > 0) ? true : false);
                                }
                            }
                            if (args.ContainsKey("events"))
                            {
                                // events must be a JSON array; for any other shape, as
                                // List<object> yields null, and that null is passed to
                                // BuildEventsFromJson as is.
                                timerWeekByID.BuildEventsFromJson(args["events"] as List<object>);
                            }
                        }
                    }
                }
            }
        }));
        // Reading a week counts one outstanding request and asks the device for it. The payload
        // quotes referenceID, so a reference of 42 becomes {"pid":"42"}. The message is tagged
        // read, a tag the ack handler never uses to close the loader.
        this._edenLogicTimersCallbacks.onReadCallback = (EdenLogicTimersCallback.PtrOnReadCallback)Delegate.Combine(this._edenLogicTimersCallbacks.onReadCallback, new EdenLogicTimersCallback.PtrOnReadCallback(delegate(uint parameterID, uint referenceID)
        {
            if (this._timers != null)
            {
                this._callCounter++;
                this._edenController.edenDriver.driver.logic.SendMessage(parameterID, "timer_get", "{\"pid\":\"" + referenceID + "\"}", true, "read", 0);
            }
        }));
        // A timer response marks the timers as loaded, so later long presses open the panel
        // directly. If a long press is waiting, the first response hides the loader and builds the
        // panel before its own enable and events are applied to the matching week.
        this._edenLogicTimersCallbacks.onCommandCallback = (EdenLogicTimersCallback.PtrOnCommandCallback)Delegate.Combine(this._edenLogicTimersCallbacks.onCommandCallback, new EdenLogicTimersCallback.PtrOnCommandCallback(delegate(IEdenLogicFrame source, string senderCommand, uint parameterID, uint referenceID, string strCommandType, Dictionary<string, object> jsonArgs)
        {
            if (this._timers != null)
            {
                this._readyForTimers = true;
                if (this._waitingRead)
                {
                    syvelinGui3dSystem.sharedLoaderPro.item.Show(false, false, 0f, true);
                    this.show_timers();
                    this._waitingRead = false;
                }
                // Responses whose id matches no week are ignored. Unlike the ack path, the
                // arguments arrive already parsed in jsonArgs.
                syvelinTimerWeek timerWeekByID = this._timers.GetTimerWeekByID(parameterID);
                if (timerWeekByID != null)
                {
                    if (jsonArgs.ContainsKey("enable"))
                    {
                        int enable;
                        if (int.TryParse(jsonArgs["enable"].ToString(), out enable))
                        {
                            timerWeekByID.enable = ((enable > 0) ? true : false);
                        }
                    }
                    if (jsonArgs.ContainsKey("events"))
                    {
                        timerWeekByID.BuildEventsFromJson(jsonArgs["events"] as List<object>);
                    }
                }
            }
        }));
        // Requires a syvelinGui3dButton on the same GameObject; every button callback below hangs
        // off this controller.
        this._btn = base.GetComponent<syvelinGui3dButton>().syvelinController;
        this._btn.item.selectionCallbacks.onClickedCallback = (syvelinSelectionCallbacks.syvelinOnClickedCallback)Delegate.Combine(this._btn.item.selectionCallbacks.onClickedCallback, new syvelinSelectionCallbacks.syvelinOnClickedCallback(this.syvelin_OnClicked));
        this._btn.item.selectionCallbacks.onLongDownCallback = (syvelinSelectionCallbacks.syvelinOnLongDownCallback)Delegate.Combine(this._btn.item.selectionCallbacks.onLongDownCallback, new syvelinSelectionCallbacks.syvelinOnLongDownCallback(this.syvelin_OnLongDown));
        this._btn.item.mesh.onGraphicStateSaved = (syvelinGui3dMeshOnGraphicStateSavedCallback)Delegate.Combine(this._btn.item.mesh.onGraphicStateSaved, new syvelinGui3dMeshOnGraphicStateSavedCallback(this.syvelin_OnSaveCurrentState));
        syvelinGui3dButtonsBox buttonsBox = syvelinGui3dSystem.Create3dButtonsBox();
        buttonsBox.transform.parent = base.transform;
        // The box is placed at a z one unit beyond the main camera's z.
        buttonsBox.transform.position = new Vector3(0f, 0f, syvelin.Unity.Gui.System.mainCamera.camera.transform.position.z + 1f);
        this._btnBox = buttonsBox.syvelinController;
        this._btnBox.onSelectCallback = (syvelinButtonsBoxSelectCallback)Delegate.Combine(this._btnBox.onSelectCallback, new syvelinButtonsBoxSelectCallback(this.syvelin_OnBox_Select));
        this._btnBox.text.text = base.name;
        this._btnBox.item.layer = this._btn.item.layer;
        // A second, non-interactive button serves as a backing circle just behind the switch
        // (local z 0.01). refresh_gui turns it on only when enableCircle is set and tints it from
        // the current graphic state.
        this._background = syvelinGui3dSystem.Create3dButton().syvelinController;
        this._background.item.gameObject.name = "_background";
        this._background.item.transform.parent = base.transform;
        this._background.item.transform.localPosition = new Vector3(0f, 0f, 0.01f);
        this._background.item.isInteractive = false;
        this._background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
        this._background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
        // Keeps the backing the same size as the switch whenever the switch is resized.
        this._btn.item.onSizeChangedCallback = (syvelinOnSizeChangedCallback)Delegate.Combine(this._btn.item.onSizeChangedCallback, new syvelinOnSizeChangedCallback((syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) =>
        {
            this._background.item.size = newSize;
        }));
        this._background.item.isActive = false;
        // When the view settings change, the hide and interactive flags are recomputed from the
        // parameter id and value before redrawing, because refresh_gui reads isHide and
        // isInteractive.
        this._componentGui.onViewCallback = (syvelinEdenConponentGuiViewCallback)Delegate.Combine(this._componentGui.onViewCallback, new syvelinEdenConponentGuiViewCallback(delegate(uint prmID, object value)
        {
            this._componentGui.SetHideData(prmID, value);
            this._componentGui.SetInteractiveData(prmID, value);
            this.refresh_status();
        }));
    }

    private void Start()
    {
        // The box is sized once here and stays hidden until a modal click opens it.
        this._btnBox.item.size = this._btnBox.bestFitSize;
        this._btnBox.item.isActive = false;
        this.refresh_gui();
    }

    private void Update()
    {
    }

    /// <summary>
    /// OnEnable runs after Awake, so _btn and _background exist here; each enable redraws with
    /// either the waiting look or the normal look.
    /// </summary>
    private void OnEnable()
    {
        this.refresh_status();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Called for each graphic state the button mesh saves. Each call adds one box button that
    /// copies the texture region, texture, mesh colour and text colour the switch shows at that
    /// moment.
    /// </summary>
    private void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, int state)
    {
        syvelinIGui3dButtonController button = this._btnBox.CreateButton();
        button.item.mesh.textureOffset = this._btn.item.mesh.textureOffset;
        button.item.mesh.textureSize = this._btn.item.mesh.textureSize;
        button.item.mesh.texture = this._btn.item.mesh.texture;
        button.item.mesh.color = this._btn.item.mesh.color;
        button.text.color = this._btn.text.color;
    }

    /// <summary>
    /// The selected button's id becomes the new value. syvelin_OnClicked preselects the box button
    /// whose id equals the current value, so ids and values share one numbering.
    /// </summary>
    private void syvelin_OnBox_Select(syvelinIGui3dButtonController oBtn, int id)
    {
        this.set_value((byte)id);
    }

    /// <summary>
    /// Called when focus leaves the modal region opened in syvelin_OnClicked; hides the box and
    /// redraws the switch.
    /// </summary>
    private void syvelin_OnLostFocus()
    {
        this._btnBox.item.isActive = false;
        this.refresh_gui();
    }

    private void syvelin_OnLostFocusFromEvent()
    {
        this._btnBox.item.gameObject.SetActive(false);
        this._btnBox.onSelectCallback = (syvelinButtonsBoxSelectCallback) Delegate.Combine(this._btnBox.onSelectCallback, new syvelinButtonsBoxSelectCallback(this.syvelin_OnBox_Select));
    }

    /// <summary>
    /// Once timers are loaded, the panel opens at once. Otherwise one read is fired per week, each
    /// counted in _callCounter, and the loader is shown with no delay. Example: two weeks give two
    /// timer_get messages, each targeting the week's tid with the controller's uid as pid. The
    /// panel then opens from onCommandCallback when the first response arrives; if none arrives,
    /// the loader times out.
    /// </summary>
    private void syvelin_OnLongDown(syvelinSelectionManager.SelectionData oData)
    {
        if (this._timers == null)
        {
            return;
        }
        if (this._readyForTimers)
        {
            show_timers();
            return;
        }
        this._waitingRead = true;
        for (int i = 0; i < this._timers.timerWeekCount; i++)
        {
            syvelinTimerWeek timerWeekByIndex = this._timers.GetTimerWeekByIndex(i);
            this._edenLogicTimersCallbacks.onReadCallback(timerWeekByIndex.tid, _edenController.uid);
        }
        show_loader("Waiting data...", 0f);
    }

    /// <summary>
    /// In read-only mode clicks do nothing. Classic and Hidden view modes toggle the value, Modal
    /// opens the pop-up box, and any other mode changes nothing. SetBlurredBackground still runs
    /// for every mode that gets past the read-only check.
    /// </summary>
    private void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
    {
        if (this._componentGui.readOnly)
        {
            return;
        }
        syvelinEEdenConponentGuiViewMode viewMode = this._componentGui.viewMode;
        if (viewMode != syvelinEEdenConponentGuiViewMode.Classic && viewMode != syvelinEEdenConponentGuiViewMode.Hidden)
        {
            if (viewMode == syvelinEEdenConponentGuiViewMode.Modal)
            {
                this._btnBox.item.isActive = true;
                this._btnBox.SelectButton((int)this._value);
                this._btnBox.text.text = base.name;
                this._btnBox.item.size = this._btnBox.bestFitSize;
                // Dividing the local scale by the world scale cancels the parents' scaling, so the
                // box ends with a world scale of about 1 on each axis. Example: under a parent
                // scaled by 2, local 1 and world 2 give a local scale of 0.5, which is world 1.
                Vector3 worldScale = this._btnBox.item.transform.lossyScale;
                Vector3 localScale = this._btnBox.item.transform.localScale;
                localScale.x /= worldScale.x;
                localScale.y /= worldScale.y;
                localScale.z /= worldScale.z;
                this._btnBox.item.transform.localScale = localScale;
                this._btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                Vector3 center = this._btn.item.gameObject.GetComponent<Renderer>().bounds.center;
                // Moves the box half its width left of and half its height above the centre of the
                // switch's renderer, with z set to 0, then aligns it to the screen again.
                this._btnBox.item.transform.position = new Vector3(center.x - this._btnBox.item.size.x * 0.5f, center.y + this._btnBox.item.size.y * 0.5f, 0f);
                this._btnBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                // Focus leaving this region calls syvelin_OnLostFocus, which hides the box.
                syvelinGui3dSystem.ShowModalRegionUnder(this._btnBox.item, true, false, new syvelinModalRegionFocusCallback(this.syvelin_OnLostFocus));
            }
        }
        else
        {
            // Toggle: 0 becomes 1 and any other value becomes 0, so a value of 2 also goes to 0.
            this.set_value((this._value != 0) ? (byte)0 : (byte)1);
        }
        syvelinGui3dSystem.SetBlurredBackground(this._btnBox.item);
    }

    private void syvelin_eden_OnData(IFrame iFrame)
    {
        // The frame is read as one unsigned byte and stored directly rather than through
        // set_value, so nothing is sent back to the parameter and nothing is recorded.
        byte asUChar = iFrame.GetAsUChar();
        this._value = asUChar;
        this.refresh_status();
    }

    /// <summary>
    /// Sets up the shared loader with a 7 s timeout. The first timeout shows Timeout! in the
    /// warning colour and arms 2 s more; the second hides both the loader and the shared timer
    /// panel and clears the handler. showDelay goes to Show: 1.5 s by default, 0 on the timer read
    /// path.
    /// </summary>
    private void show_loader(string info, float showDelay = 1.5f)
    {
        syvelinIGui3dLoaderProController sharedLoaderPro = syvelinGui3dSystem.sharedLoaderPro;
        sharedLoaderPro.item.size = new Vector3(0.5f, 0.5f, 0f);
        sharedLoaderPro.color = syvelinGui3dSystem.skin.alertColor;
        sharedLoaderPro.onTimeoutCallback = delegate (syvelinIGui3dLoaderProController sender)
        {
            sender.message = "Timeout!";
            sender.color = syvelinGui3dSystem.skin.warningColor;
            sender.SetTimeout(2f);
            sender.onTimeoutCallback = delegate (syvelinIGui3dLoaderProController sender2)
            {
                sender2.onTimeoutCallback = null;
                sender2.item.Show(false, true, 0f, true);
                syvelinGui3dSystem.sharedTimerPro.item.Show(false, true, 0f, true);
            };
        };
        sharedLoaderPro.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        Vector3 position = sharedLoaderPro.item.transform.position;
        position.z = -1f;
        sharedLoaderPro.item.transform.position = position;
        sharedLoaderPro.message = info;
        sharedLoaderPro.Update();
        sharedLoaderPro.item.Show(true, true, showDelay, true);
        sharedLoaderPro.SetTimeout(7f);
    }

    /// <summary>
    /// Rebuilds the shared timer panel from the week collection: one entry per week name, the first
    /// week and today selected, full view width and 2 units tall. All panel handlers are attached
    /// here and cleared again in onBackCallback, so each opening starts with a fresh set.
    /// </summary>
    private void show_timers()
    {
        if (this._timers == null)
        {
            return;
        }
        syvelinIGui3dTimerProController oTimer = syvelinGui3dSystem.sharedTimerPro;
        oTimer.RemoveAllTimers();
        oTimer.label = base.name;
        string[] allTimersWeekNames = this._timers.GetAllTimersWeekNames();
        for (int i = 0; i < allTimersWeekNames.Length; i++)
        {
            oTimer.AddTimer(allTimersWeekNames[i]);
        }
        oTimer.currentTimer = 0;
        oTimer.SelectToday();
        oTimer.item.size = new Vector3(syvelinGui3dSystem.viewDelta.x, 2f, 0f);
        oTimer.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        oTimer.Update();
        oTimer.item.Show(true, true, 0f, true);
        // Closing the panel hides it, clears every handler and writes every week back.
        // _callCounter is reset to 0 and incremented once per timer_set sent, each carrying the
        // week's ToString() as payload and tagged save. The save loader appears after 1.5 s, and
        // the ack handler hides it when the counter returns to 0.
        oTimer.onBackCallback = delegate (syvelinIGui3dTimerProController sender)
        {
            sender.item.Show(false, true, 0f, true);
            sender.RemoveAllTimers();
            sender.onBackCallback = null;
            sender.onDayCallback = null;
            sender.onTimerCallback = null;
            sender.onEventAddCallback = null;
            sender.onEventRemoveCallback = null;
            sender.onEventStateCallback = null;
            sender.onEventEditCallback = null;
            sender.onEventEditValueCallback = null;
            this.show_loader("Save...", 1.5f);
            this._callCounter = 0;
            for (int j = 0; j < this._timers.timerWeekCount; j++)
            {
                syvelinTimerWeek timerWeek = this._timers.GetTimerWeekByIndex(j);
                this._callCounter++;
                this._edenController.edenDriver.driver.logic.SendMessage(timerWeek.tid, "timer_set", timerWeek.ToString(), false, "save", 0);
            }
        };
        // Fills the panel with the selected week's events for the current day mask. Bit 128 of an
        // event's daysMask marks it as enabled. Example: 0x85 is shown enabled, while 0x05 is
        // shown with its value button disabled and grey.
        oTimer.onDayCallback = delegate (syvelinIGui3dTimerProController sender)
        {
            syvelinTimerWeek timerWeek = this._timers.GetTimerWeekByName(oTimer.GetTimerName(oTimer.currentTimer));
            List<syvelinTimerWeek.Event> eventsByDaysMask = timerWeek.GetEventsByDaysMask((byte)oTimer.currentDayMask);
            for (int j = 0; j < eventsByDaysMask.Count; j++)
            {
                syvelinTimerWeek.Event oEvent = eventsByDaysMask[j];
                syvelinIGui3dEventSummaryProController summary = sender.AddEvent(oEvent.daysMask, oEvent.hour, oEvent.minutes, ((oEvent.daysMask & 128) == 128) ? false : true);
                sender.SetEventUserData(summary, oEvent);
                // byte.Parse throws unless the stored value is a decimal integer from 0 to 255, so
                // event values must keep that form.
                byte value = byte.Parse(oEvent.value);
                syvelinIGui3dButtonProController valueController = summary.valueController;
                valueController.selected = ((value > 0) ? true : false);
                valueController.disable = (((oEvent.daysMask & 128) == 128) ? false : true);
                // The value button copies the switch's own graphic state for this value, which is
                // fixed when the summary is built; disabled buttons are then greyed.
                valueController.onGfxStateCallback = delegate (syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
                {
                    syvelinGui3dMeshGraphicState graphicState = this._btn.item.mesh.GetGraphicState((int)value);
                    if (graphicState != null)
                    {
                        button.item.mesh.color = graphicState.color;
                        button.item.mesh.texture = graphicState.texture;
                        button.item.mesh.textureOffset = graphicState.textureOffset;
                        button.item.mesh.textureSize = graphicState.textureSize;
                    }
                    if (button.disable)
                    {
                        button.item.mesh.color = UnityEngine.Color.gray;
                    }
                };
                valueController.Draw();
            }
        };
        oTimer.onTimerCallback = delegate (syvelinIGui3dTimerProController sender)
        {
        };
        // A new event takes the summary's days, plus bit 128 unless the summary is disabled, and
        // starts with the switch's current value. Example: days 0x03, enabled, with _value 1
        // stores mask 0x83 and value "1".
        oTimer.onEventAddCallback = delegate (syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
        {
            int mask = summary.maskDays;
            mask |= (summary.disable ? 0 : 128);
            syvelinTimerWeek timerWeekByName = this._timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
            syvelinTimerWeek.Event oEvent = timerWeekByName.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, 0, this._value.ToString());
            sender.SetEventUserData(summary, oEvent);
            byte value = byte.Parse(oEvent.value);
            // Unlike onDayCallback, this handler re-reads oEvent.value on every draw.
            summary.valueController.onGfxStateCallback = delegate (syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
            {
                value = byte.Parse(oEvent.value);
                syvelinGui3dMeshGraphicState graphicState = this._btn.item.mesh.GetGraphicState((int)value);
                if (graphicState != null)
                {
                    button.item.mesh.color = graphicState.color;
                    button.item.mesh.texture = graphicState.texture;
                    button.item.mesh.textureOffset = graphicState.textureOffset;
                    button.item.mesh.textureSize = graphicState.textureSize;
                }
                if (eState == syvelinGui3dButtonProController.EGfxState.Disable)
                {
                    button.item.mesh.color = UnityEngine.Color.gray;
                }
            };
            summary.valueController.selected = ((value > 0) ? true : false);
            summary.valueController.Draw();
        };
        // Removing a summary deletes the event linked to it through the user data; a summary with
        // no linked event changes nothing.
        oTimer.onEventRemoveCallback = (syvelinGui3dTimerProControllerEventChange)Delegate.Combine(oTimer.onEventRemoveCallback, new syvelinGui3dTimerProControllerEventChange(delegate (syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
        {
            syvelinTimerWeek timerWeekByName = this._timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
            syvelinTimerWeek.Event oldEvent = (syvelinTimerWeek.Event) sender.GetEventUserData(summary);
            if (oldEvent != null)
            {
                timerWeekByName.RemoveEvent(oldEvent);
            }
        }));
        // Events are replaced rather than edited: the old one is removed, a new one with the same
        // value is added, and the summary is relinked so later edits find it. mask &= -129 keeps
        // every bit except 128. Example: 0x85 becomes 0x05 when disabled, and 0x05 becomes 0x85
        // when enabled.
        oTimer.onEventStateCallback = delegate (syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
        {
            int mask = summary.maskDays;
            if (summary.disable)
            {
                mask &= -129;
            }
            else
            {
                mask |= 128;
            }
            syvelinTimerWeek timerWeekByName = this._timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
            syvelinTimerWeek.Event oldEvent = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
            if (oldEvent != null)
            {
                string value = oldEvent.value;
                timerWeekByName.RemoveEvent(oldEvent);
                syvelinTimerWeek.Event oEvent = timerWeekByName.AddEvent(summary.hours, summary.minutes, 0, (byte)mask, 0, value);
                sender.SetEventUserData(summary, oEvent);
            }
        };
        // Same replace-and-relink as the state handler, but hours, minutes and days come from the
        // edit form while the enabled bit still follows the summary.
        oTimer.onEventEditCallback = delegate (syvelinIGui3dTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEventSummaryProController summary)
        {
            int mask = edit.maskDays;
            if (summary.disable)
            {
                mask &= -129;
            }
            else
            {
                mask |= 128;
            }
            syvelinTimerWeek timerWeekByName = this._timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
            syvelinTimerWeek.Event oldEvent = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
            if (oldEvent != null)
            {
                string value = oldEvent.value;
                timerWeekByName.RemoveEvent(oldEvent);
                syvelinTimerWeek.Event oEvent = timerWeekByName.AddEvent(edit.hours, edit.minutes, 0, (byte)mask, 0, value);
                sender.SetEventUserData(summary, oEvent);
            }
        };
        // A value change stores "1" when the value button is selected and "0" otherwise, so timer
        // events hold only 0 or 1 whatever values the switch itself can take. The new draw handler
        // reads the value from the summary's user data on each call, so it follows later
        // replacements.
        oTimer.onEventEditValueCallback = delegate (syvelinIGui3dTimerProController sender, syvelinIGui3dEventSummaryProController summary)
        {
            syvelinIGui3dButtonProController valueController = summary.valueController;
            syvelinTimerWeek timerWeekByName = this._timers.GetTimerWeekByName(sender.GetTimerName(sender.currentTimer));
            syvelinTimerWeek.Event oldEvent = (syvelinTimerWeek.Event)sender.GetEventUserData(summary);
            if (oldEvent != null)
            {
                byte hour = oldEvent.hour;
                byte minutes = oldEvent.minutes;
                byte daysMask = oldEvent.daysMask;
                timerWeekByName.RemoveEvent(oldEvent);
                syvelinTimerWeek.Event oEvent = timerWeekByName.AddEvent(hour, minutes, 0, daysMask, 0, (!valueController.selected) ? "0" : "1");
                sender.SetEventUserData(summary, oEvent);
            }
            valueController.onGfxStateCallback = delegate (syvelinIGui3dButtonProController button, syvelinGui3dButtonProController.EGfxState eState)
            {
                byte value = byte.Parse(((syvelinTimerWeek.Event) sender.GetEventUserData(summary)).value);
                syvelinGui3dMeshGraphicState graphicState = this._btn.item.mesh.GetGraphicState((int)value);
                if (graphicState != null)
                {
                    button.item.mesh.color = graphicState.color;
                    button.item.mesh.texture = graphicState.texture;
                    button.item.mesh.textureOffset = graphicState.textureOffset;
                    button.item.mesh.textureSize = graphicState.textureSize;
                }
                if (eState == syvelinGui3dButtonProController.EGfxState.Disable)
                {
                    button.item.mesh.color = UnityEngine.Color.gray;
                }
            };
            valueController.Draw();
        };
        oTimer.DispatchEvents();
    }

    /// <summary>
    /// Only a changed value is sent to the parameter and redrawn. While recording, the recorder
    /// gets an entry on every call, even when the current value is picked again.
    /// </summary>
    private void set_value(byte value)
    {
        if (value != this._value)
        {
            this._value = value;
            this._edenController.SendValue(this._value);
            this.refresh_status();
        }
        if (this._recorder != null && this._recorder.isRecording)
        {
            this._recorder.Add(this._edenController.uid, this._value.ToString());
        }
    }

    private void waiting_state()
    {
        Color meshColor = this._btn.item.mesh.color;
        Color textColor = this._btn.text.color;
        // Both the mesh and the text drop to 0.25 alpha while a response is pending. refresh_gui
        // sets their alpha back to 1.
        meshColor.a = (textColor.a = 0.25f);
        this._btn.item.mesh.color = meshColor;
        this._btn.text.color = textColor;
    }

    /// <summary>
    /// Draws the switch for _value at full alpha, selecting the graphic state with that index
    /// (value 1 selects state 1). When the state exists, the backing circle follows enableCircle; a
    /// coloured state moves its colour to the backing, keeping the skin's background alpha, and
    /// leaves the switch mesh white. If no state exists for the value, the mesh keeps its previous
    /// state.
    /// </summary>
    private void refresh_gui()
    {
        Color meshColor = this._btn.item.mesh.color;
        Color textColor = this._btn.text.color;
        meshColor.a = (textColor.a = 1f);
        this._btn.item.mesh.color = meshColor;
        this._btn.text.color = textColor;
        int stateIndex = (int)this._value;
        syvelinGui3dMeshGraphicState graphicState = this._btn.item.mesh.GetGraphicState(stateIndex);
        if (graphicState != null)
        {
            this._btn.item.mesh.SetGraphicState(stateIndex);
            this._background.item.isActive = this._componentGui.enableCircle;
            if (this._componentGui.enableCircle)
            {
                if (graphicState.isColored)
                {
                    this._btn.item.mesh.color = UnityEngine.Color.white;
                    this._background.item.mesh.color = new UnityEngine.Color(graphicState.color.r, graphicState.color.g, graphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
                }
                else
                {
                    this._background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
                }
            }
        }
        // Hidden view mode makes both meshes transparent regardless of isHide and leaves
        // interactivity as it was. Other modes follow isHide and isInteractive, and a
        // non-interactive switch is drawn in the disabled text colour, overriding any colour set
        // above.
        switch (this._componentGui.viewMode)
        {
            case syvelinEEdenConponentGuiViewMode.Hidden:
                this._btn.item.mesh.isTrasparent = true;
                this._background.item.mesh.isTrasparent = true;
                break;
            default:
                this._btn.item.mesh.isTrasparent = this._background.item.mesh.isTrasparent = this._componentGui.isHide;
                this._btn.item.isInteractive = this._componentGui.isInteractive;
                if (!this._componentGui.isInteractive)
                {
                    this._btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
                }
                break;
        }
    }

    /// <summary>
    /// While the parameter controller awaits a response, the switch is dimmed instead of redrawn;
    /// this runs after value changes, data frames, view changes and on enable.
    /// </summary>
    private void refresh_status()
    {
        if (this._edenController.waitingResponse)
        {
            this.waiting_state();
        }
        else
        {
            this.refresh_gui();
        }
    }

    private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();

    private EdenLogicTimersCallback _edenLogicTimersCallbacks = new EdenLogicTimersCallback();

    private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();

    /// <summary>
    /// Set by the first timer response; lets later long presses open the panel without reading.
    /// </summary>
    private bool _readyForTimers;

    /// <summary>
    /// Set by a long press that started reads; the next timer response opens the panel and clears
    /// it.
    /// </summary>
    private bool _waitingRead;

    private bool _userInteracting;

    /// <summary>
    /// Outstanding timer requests: incremented per timer_get or timer_set sent and decremented per
    /// ack. It can go below zero, which is the case in which the ack handler reads timer data.
    /// </summary>
    private int _callCounter;

    private syvelinTimerWeekCollection _timers;

    private syvelinIRecorder _recorder;

    private syvelinIGui3dButtonController _background;

    private syvelinIGui3dButtonController _btn;

    private syvelinIGui3dButtonsBoxController _btnBox;

    /// <summary>
    /// Current switch value, also used as the graphic state index and the box button id.
    /// </summary>
    private byte _value;
}
