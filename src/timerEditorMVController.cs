/*
 * Links a timer-editor scene node to its 3D row widget and, when asked, to a full-screen weekly
 * timer panel for the component that the node edits. The constructor wires node, row and global
 * edit-mode events, and Destroy must be called to unhook them. Clicking the row's timer button
 * opens the panel. The panel loads the component's week timers into the shared timers field and
 * shows each day's events as summary rows, each holding a cloned widget of the component. Every
 * add, remove or edit is written back through SetTimer. Calendar days travel over the scene's
 * logic data tunnel as days_get and days_set messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using System.Globalization;
using syvelin.Unity;
using syvelin.Unity.Gui;

public class timerEditorMVController :IBaseMVController
{
    private syvelin.Eden.SceneGraph.TimerEditor _timerEditorNode;
    private syvelin.Eden.IEveClientController _eve;
    private syvelinIGui3dEveRowTimerEditorProController _timerEditorGfx;
	/// <summary>
	/// May be null, since the constructor parameter defaults to null. Only the EditUI remove
	/// handler reads it, and that handler checks for null first.
	/// </summary>
	private msSceneController _msSceneController;
	/// <summary>
	/// Source of every icon texture that the Clone methods look up by srcId, including the srcId +
	/// "_selected" variants used for shutters.
	/// </summary>
	private ResourcesManager _m_resources;
    /// <summary>
    /// Week timers of the edited component. They are read when the panel opens and again on each
    /// user-side timer change. Every panel callback looks a week up here by the panel's
    /// currentTimer index and passes the changed week to SetTimer.
    /// </summary>
    private SceneWeekTimerCollection timers;
    /// <summary>
    /// The open timer panel, or null when none is shown. It also serves as the open flag:
    /// OpenComponentTimer builds a panel only while this is null, and the back handler and Destroy
    /// reset it.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx;

	public syvelin.Eden.SceneGraph.TimerEditor FormNode { get { return _timerEditorNode; }}
	public syvelin.Eden.IEveClientController Eve { get { return _eve; }}

	public syvelinIGui3dEveRowTimerEditorProController FormGfx { get { return _timerEditorGfx; }}

	/// <summary>
	/// Returns the same row object as FormGfx, typed as the base controller interface.
	/// </summary>
	public syvelinIGui3dBaseController baseGfx { get { return _timerEditorGfx; }}

	public string referenceID
	{
		// Falls back to "-1" when there is no node, which is also the case after Destroy has
		// cleared the field.
		get { return _timerEditorNode != null ? _timerEditorNode.reference : "-1"; }
	}

	public syvelin.Eden.SceneGraph.Base nodeBase { get { return _timerEditorNode; }}

	/// <summary>
	/// All graphic and resource arguments are stored before any handler is attached, so the
	/// callbacks wired below can use them immediately.
	/// </summary>
	public timerEditorMVController(syvelin.Eden.SceneGraph.TimerEditor timerEditorNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowTimerEditorProController timerEditorGfx,ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _timerEditorNode = timerEditorNode;
        _eve = eve;
        _timerEditorGfx = timerEditorGfx;
		_msSceneController = msSceneController;
		_m_resources = m_resources;
		

		// The current mode is applied once before subscribing, so the row starts in the correct
		// timer-mode state rather than waiting for the next mode change.
		onChangeEditMode(msUtility.editMode);
		
		// msUtility.onChangeEditMode is a static event, so it keeps a reference to this controller
		// until Destroy removes the handler.
		msUtility.onChangeEditMode += onChangeEditMode;
		
        // Node and row subscriptions are made only when both are present. Without them the
        // controller only follows edit-mode changes.
        if (_timerEditorNode != null && _timerEditorGfx != null)
        {
            _timerEditorGfx.baseItemRow.boldText = _timerEditorNode.boldText;
            _timerEditorNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _timerEditorNode.onValueChangeCallback += onValueChangeCallback;
            // Timer changes on the edited component reach onTimerChange, which either refreshes
            // the open panel or forwards the timer to the client.
            _timerEditorNode.componentToEdit.onTimerChangeCallback += onTimerChange;

            // Each click assigns a freshly generated GUID string as the node value before trying
            // to open the panel. The new string differs from any earlier value.
            _timerEditorGfx.onTimerButtonClick += (sender) => 
            { 
                _timerEditorNode.SetValue(System.Guid.NewGuid().ToString());
                OpenComponentTimer(); 
            };

            _timerEditorGfx.onClickComponentCallback += onBuildOptions;
            // Called after the callbacks are attached, so any behaviour change it reports reaches
            // onGuiBehaviourChangeCallback and sets the row's hide and disable flags.
            _timerEditorNode.ComputeGuiBehaviour();
        }
    }

	/// <summary>
	/// Undoes the constructor's subscriptions. If a timer panel is still open, it also tears the
	/// panel down the same way the panel's back button does.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;
		
		if (_timerEditorNode != null)
		{
			_timerEditorNode.onValueChangeCallback -= onValueChangeCallback;
			_timerEditorNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;

			// A C# event unsubscription needs a live component reference, so this path is skipped
			// when the node has no component.
			if(_timerEditorNode.componentToEdit != null)
				_timerEditorNode.componentToEdit.onTimerChangeCallback -= onTimerChange;

			if (_timerGfx != null)
			{
				// The tunnel handler is attached only while a panel is open, so it is removed only
				// in that case.
				_timerEditorNode.scene.logicDataTunnel.onValueChangeCallback -= this.onCalendarDaysLogicDataMessage;
				UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
				_timerGfx = null;
			}
        }
		// Clearing these fields makes isValid return false, so value or timer callbacks that still
		// arrive afterwards return early.
		_eve = null;
		_timerEditorNode = null;
		_timerEditorGfx = null;
	}

	/// <summary>
	/// Forwards a per-frame or periodic refresh to the row widget, and does nothing once Destroy
	/// has cleared it.
	/// </summary>
	public void UpdatePresentation()
	{
		if(_timerEditorGfx != null)
            _timerEditorGfx.Update();
    }

	/// <summary>
	/// Copies the node's hide and disable flags onto the row. It is subscribed only when the row
	/// exists, so the row is not null-checked here.
	/// </summary>
	private void onGuiBehaviourChangeCallback(Base sender)
    {
        _timerEditorGfx.IsHide = sender.isHide;
        _timerEditorGfx.IsDisable = sender.isDisable;
    }

	/// <summary>
	/// Only changes made on the model side are sent to the client through DispatchNodeValue.
	/// Changes marked as User stop here.
	/// </summary>
	private void onValueChangeCallback(Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if(!isValid())
			return;
		
		if (eChanger == EChanger.Model)
		{
		    _eve.DispatchNodeValue(sender);
        }
	}

	/// <summary>
	/// Timer, EditUI, ForceTimer, Favorites and TimerCalendar switch the row into timer mode.
	/// Normal, Info and Recording switch it out. Any other mode leaves the flag unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch(mode)
		{
		case EEditMode.Timer:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = true;
			break;
		case EEditMode.Normal:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = false;
			break;
		case EEditMode.EditUI:
        if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = true;
			break;
		case EEditMode.ForceTimer:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = true;
			break;
		case EEditMode.Info:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = false;
			break;
		case EEditMode.Favorites:
        if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = true;
			break;
		case EEditMode.TimerCalendar:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = true;
			break;
		case EEditMode.Recording:
			if(_timerEditorGfx != null)
				_timerEditorGfx.isTimerMode = false;
			break;
        }
	}

    

    /// <summary>
    /// Builds and shows the timer panel for the edited component, or toggles between Timer and
    /// Normal edit mode when no panel can be opened.
    /// </summary>
    private void OpenComponentTimer()
    {
        // All four conditions are required: a component exists, its type is one of the twelve
        // handled in the view switch below, no panel is already open, and the app is in timed
        // mode. If only isTimed holds, the else branch toggles the mode instead.
        if (_timerEditorNode.componentToEdit != null && isValidTimerNode(_timerEditorNode.componentToEdit) && _timerGfx == null && msUtility.isTimed == true)
        {
            //cloneo il componente con cui fare la selezione' e collego gli eventi che interrogano il form del timer
            timers = new SceneWeekTimerCollection(_timerEditorNode.componentToEdit.GetTimers());
            // The panel object is named after the component, with a "_timer_" prefix.
            _timerGfx = msFactory.CreateTimer("_timer_" + _timerEditorNode.componentToEdit.name);
            // The panel fills the app area and is pushed to local z -1 after alignment, keeping
            // its x and y.
            _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
            _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
            // The same sizing, alignment and z step are repeated on every screen change, so the
            // panel follows the current app dimensions.
            _timerGfx.item.onScreenChangedCallback += (float w, float h) =>
            {
                _timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
            };
            // Keeps the panel on whatever layer its item reports after a layer change.
            _timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
            {
                _timerGfx.item.layer = Obj.layer;
            };
            _timerGfx.item.onTransparencyCallback += (float transparency) =>
            {
                _timerGfx.item.transparency = transparency;
            };
            // The panel starts on the row's layer, so it renders with the row that opened it.
            _timerGfx.item.layer = _timerEditorGfx.item.layer;
            _timerGfx.label = _timerEditorNode.componentToEdit.name;
            // Tells the panel whether sunrise or sunset modes are available to its events.
            _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;
            // One tab is added per week-timer name, in list order. That order is the index that
            // sender.currentTimer later carries back into timers.
            foreach (string dayWeekEnum in _timerEditorNode.componentToEdit.GetTimers().GetAllTimersWeekNames())
            {
                _timerGfx.AddTimer(dayWeekEnum);
            }
            // Selects the first week timer. Every handler below ignores calls while currentTimer
            // is -1.
            _timerGfx.currentTimer = 0;

            // Fills the panel with one summary row per event of the selected week timer on the
            // selected day mask. It is used for both day selection and day rebuilds.
            syvelinGui3dEveTimerProControllerEvent onNeedUpdateView = (sender =>
            {
                if (sender.currentTimer > -1)
                {
                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        // The panel's day mask is narrowed to a byte. Convert.ToByte throws for
                        // values outside 0 to 255.
                        List<SceneWeekTimer.Event> events = timerWeek.GetEventsByDaysMask(Convert.ToByte(sender.currentDayMask));
                    
                        for (int j = 0; j < events.Count; j++)
                        {
                            SceneWeekTimer.Event evento = events[j];
                            // Bit 128 of an event's daysMask marks the event as enabled, so the
                            // last argument is true when the bit is clear. For example, 133
                            // (Monday 1, Wednesday 4, plus 128) gives false, while 5 gives true.
                            var summary = sender.AddEvent(evento.daysMask, evento.hour, evento.minutes, evento.mode, (evento.daysMask & 128) == 128 ? false : true);
                            // The summary row keeps its SceneWeekTimer.Event as user data. The
                            // remove and edit handlers read it back to find the event object to
                            // replace.
                            sender.SetEventUserData(summary, evento);

                            // Each case clones a widget of the component's type and sets it from
                            // the event's stored value string, so the row previews what the event
                            // will do.
                            switch (_timerEditorNode.componentToEdit.eType)
                            {
                                case EType.Switch:
                                    Switch switchNode = _timerEditorNode.componentToEdit as Switch;
                                    var componentSwitch = CloneComponentSwitch(switchNode);
                                    // For switch, thermostat and lock, a parsed value of 0 means
                                    // off and any other byte means on. Byte.Parse throws on text
                                    // that is not a number from 0 to 255.
                                    if (Byte.Parse(evento.value) == 0)
                                        componentSwitch.SetValue(false);
                                    else
                                        componentSwitch.SetValue(true);
                                    summary.AddComponent(componentSwitch);
                                    break;
                                case EType.TimedThermostat:
                                    TimedThermostat chronothermostatNode = _timerEditorNode.componentToEdit as TimedThermostat;
                                    var componentChronothermostat = CloneComponentChronothermostat(chronothermostatNode);
                                    if (Byte.Parse(evento.value) == 0)
                                        componentChronothermostat.SetValue(false);
                                    else
                                        componentChronothermostat.SetValue(true);
                                    summary.AddComponent(componentChronothermostat);
                                    break;
                                // Remote scenario rows are always shown in the Stop state,
                                // whatever value the event holds.
                                case EType.RemoteScenario:
                                    RemoteScenario remoteScenario = _timerEditorNode.componentToEdit as RemoteScenario;
                                    var componentRemoteScenario = CloneComponentRemoteScenario(remoteScenario);
                                    componentRemoteScenario.SetValue(ESceneRecorderState.Stop);
                                    summary.AddComponent(componentRemoteScenario);
                                    break;
                                case EType.RGBLight:
                                    RGBLight rgbNode = _timerEditorNode.componentToEdit as RGBLight;
                                    var componentRGB = CloneComponentRGB(rgbNode);
                                    // The event value is read as an unsigned 32-bit packed colour
                                    // and converted by ColorFromUint32. The same conversion is
                                    // used for the node's current value in CloneComponentRGB.
                                    componentRGB.setColor(syvelinMathUtility.ColorFromUint32(UInt32.Parse(evento.value)), true );
                                    List<Color32> colors = new List<Color32>();
                                    
                                    // The scene's colour presets are converted the same way and
                                    // offered with the row, together with the node name.
                                    foreach (var colorIn in rgbNode.scene.colorPresets)
                                    {
                                        colors.Add( syvelinMathUtility.ColorFromUint32(colorIn.value));
                                    }
                                    summary.AddComponent(componentRGB, colors,  rgbNode.name );
                                    break;
                                case EType.Lock:
                                    Lock lockNode = _timerEditorNode.componentToEdit as Lock;
                                    var componentLock = CloneComponentLock(lockNode);
                                    if (Byte.Parse(evento.value) == 0)
                                        componentLock.SetValue(false);
                                    else
                                        componentLock.SetValue(true);
                                    summary.AddComponent(componentLock);
                                    break;
                                // Pulse and scenario rows are always shown with value false,
                                // whatever the event value is.
                                case EType.Pulse:
                                    Pulse pulseNode = _timerEditorNode.componentToEdit as Pulse;
                                    var componentPulse = CloneComponentPulse(pulseNode);
                                    componentPulse.SetValue(false);
                                    summary.AddComponent(componentPulse);
                                    break;
                                case EType.Combo:
                                    Combo comboNode = _timerEditorNode.componentToEdit as Combo;
                                    var componentDropdown = CloneComponentDropDown(comboNode);
                                        
                                    // The byte value is used directly as the dropdown's selected
                                    // item index, so 2 selects the third item added in
                                    // CloneComponentDropDown.
                                    int defaultValue = Byte.Parse(evento.value) ;
                                    componentDropdown.selectedItem = defaultValue;

                                    summary.AddComponent(componentDropdown);
                                    break;
                                case EType.Scenario:
                                    Scenario scenarioNode = _timerEditorNode.componentToEdit as Scenario;
                                    var componentScenario = CloneComponentScenario(scenarioNode);
                                    componentScenario.SetValue(false);
                                    summary.AddComponent(componentScenario);
                                    break;
                                case EType.Seeker:
                                    Seeker seekerNode = _timerEditorNode.componentToEdit as Seeker;
                                    var componentSeeker = CloneComponentSeeker(seekerNode);

                                    // Values 0 to 4 map in order to Idle, PrevPlay, PrevStop,
                                    // NextPlay and NextStop. Any other byte leaves the value
                                    // copied from the node by CloneComponentSeeker.
                                    switch (Byte.Parse(evento.value))
                                    {
                                        case 0:
                                            componentSeeker.SetValue(ESeekerValue.Idle);
                                            break;
                                        case 1:
                                            componentSeeker.SetValue(ESeekerValue.PrevPlay);
                                            break;
                                        case 2:
                                            componentSeeker.SetValue(ESeekerValue.PrevStop);
                                            break;
                                        case 3:
                                            componentSeeker.SetValue(ESeekerValue.NextPlay);
                                            break;
                                        case 4:
                                            componentSeeker.SetValue(ESeekerValue.NextStop);
                                            break;
                                        default:
                                            break;
                                    }
                                    summary.AddComponent(componentSeeker);
                                    break;
                                case EType.Shutter:
                                    Shutter shutterNode = _timerEditorNode.componentToEdit as Shutter;
                                    var componentShutter = CloneComponentShutter(shutterNode);
                                    // The shutter row receives the raw byte. The same widget scale
                                    // is used in CloneComponentShutter, where 1, 2 and 3 stand for
                                    // Close, Stop and Open.
                                    var shutterValue = Byte.Parse(evento.value);
                                    componentShutter.SetValue(shutterValue);
                                    summary.AddComponent(componentShutter);
                                    break;
                                case EType.Slider:
                                    Slider sliderNode = _timerEditorNode.componentToEdit as Slider;
                                    var componentSlider = CloneComponentSlider(sliderNode);
                                    // The stored value is scaled by the clone's max, which was
                                    // copied from the node. For example, "0.5" with max 100 sets
                                    // 50.
                                    var sliderValue = float.Parse(evento.value);
                                    componentSlider.SetValue(sliderValue * componentSlider.max);
                                    summary.AddComponent(componentSlider);
                                    break;
                                case EType.Tuner:
                                    Tuner tunerNode = _timerEditorNode.componentToEdit as Tuner;
                                    var componentTuner = CloneComponentTuner(tunerNode);
                                    var tunerValue = Byte.Parse(evento.value);
                                    componentTuner.SetValue(tunerValue);
                                    summary.AddComponent(componentTuner);
                                    break;
                            }

                            // The row is refreshed only after its component has been attached, so
                            // the preview appears with the row.
                            summary.Update();
                        }
                    }
                }

                return ;
            });

            // Both day selection and day rebuild use the same fill logic.
            _timerGfx.onDayCallback += onNeedUpdateView;
            _timerGfx.onDayRebuildCallback += onNeedUpdateView;

            // Creates a model event for a newly added summary row and pushes the whole week back
            // to the component.
            _timerGfx.onCreateEventSummary += (sender, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    Byte tmDaysMask = Convert.ToByte(summary.maskDays);
                    // The enable bit is the inverse of the row's disable flag. Monday and
                    // Wednesday enabled give 1 | 4 | 128 = 133, and the same days disabled give 5.
                    tmDaysMask = Convert.ToByte(tmDaysMask | (summary.disable == true ? 0 : 128));
                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        // New events start with the value string "0", which the view switch reads
                        // as off, index 0 or position 0 depending on the component type.
                        var evento = timerWeek.AddEvent(summary.hours, summary.minutes, 0, tmDaysMask, summary.mode, "0");

                        sender.SetEventUserData(summary, evento);
                        // The changed week is handed to the component. This can raise
                        // onTimerChange, which handles User and Model changes differently.
                        _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                    }
                }
            };


            // Removes the model event linked to the summary row and sends the updated week to the
            // component.
            _timerGfx.onEventRemoveCallback += (sender, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        // The cast relies on onCreateEventSummary or the view fill having stored
                        // an Event as user data. A row without user data is ignored.
                        SceneWeekTimer.Event eventoToRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (eventoToRemove != null)
                        {
                            timerWeek.RemoveEvent(eventoToRemove);
                            _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                        }
                    }
                }
                return;
            };

            // Applies a time or day edit by replacing the event. Time and days come from the edit
            // form, while the enable bit comes from the summary row.
            _timerGfx.onEventEditCallback += (sender, edit, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    // The enable bit follows the same rule as on creation: it is cleared when
                    // disabled and set when enabled. For example, mask 3 becomes 131 when enabled.
                    int mask = edit.maskDays;

                    if (summary.disable == true)
                        mask &= ~(128);
                    else
                        mask |= (128);

                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        SceneWeekTimer.Event eventoToRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (eventoToRemove != null)
                        {
                            // The value is read before removal, so the replacement event keeps the
                            // component setting.
                            var value = eventoToRemove.value;
                            timerWeek.RemoveEvent(eventoToRemove);
                            var event_new = timerWeek.AddEvent(edit.hours, edit.minutes, 0, System.Convert.ToByte(mask), summary.mode, value);
                            // The new Event replaces the row's user data, so a later edit or
                            // removal finds the event that now exists in the week.
                            sender.SetEventUserData(summary, event_new);
                            _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                        }
                    }
                }
            };

            // Changes only the event's value and mode. Hour, minutes and the full days mask,
            // including the enable bit, are carried over from the old event.
            _timerGfx.onEventEditValueCallback += (sender, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        SceneWeekTimer.Event eventoToRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (eventoToRemove != null)
                        {
                            var hours = eventoToRemove.hour;
                            var minutes = eventoToRemove.minutes;
                            var maskDay = eventoToRemove.daysMask;

                            timerWeek.RemoveEvent(eventoToRemove);
                            var event_new = timerWeek.AddEvent(hours, minutes, 0, maskDay, summary.mode, summary.GetValue());
                            sender.SetEventUserData(summary, event_new);
                            _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                        }
                    }
                }
            };

            // Reapplies the summary's enable state. The event is rebuilt from the summary's own
            // time, days and mode, and keeps the old value.
            _timerGfx.onEventStateCallback += (sender, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    int mask = summary.maskDays;

                    if (summary.disable == true)
                        mask &= ~(128);
                    else
                        mask |= (128);

                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        SceneWeekTimer.Event eventoToRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (eventoToRemove != null)
                        {
                            var value = eventoToRemove.value;
                            timerWeek.RemoveEvent(eventoToRemove);
                            var event_new = timerWeek.AddEvent(summary.hours, summary.minutes, 0, System.Convert.ToByte(mask), summary.mode, value);
                            sender.SetEventUserData(summary, event_new);
                            _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                        }
                    }
                }
            };

            // Handles a mode change with the same rebuild as the state handler: the summary's
            // time, days, mode and enable bit are used, and the old value is kept.
            _timerGfx.onEventModeCallback += (sender, summary) =>
            {
                if (sender.currentTimer > -1)
                {
                    int mask = summary.maskDays;

                    if (summary.disable == true)
                        mask &= ~(128);
                    else
                        mask |= (128);

                    SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);

                    if (timerWeek != null)
                    {
                        SceneWeekTimer.Event eventoToRemove = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                        if (eventoToRemove != null)
                        {
                            var value = eventoToRemove.value;
                            timerWeek.RemoveEvent(eventoToRemove);
                            var event_new = timerWeek.AddEvent(summary.hours, summary.minutes, 0, System.Convert.ToByte(mask), summary.mode, value);
                            sender.SetEventUserData(summary, event_new);
                            _timerEditorNode.componentToEdit.SetTimer(timerWeek);
                        }
                    }
                }
            };


            // Closes the panel. The handler is assigned with "=", not "+=", so it replaces any
            // earlier back handler on the panel.
            _timerGfx.onBackCallback = sender =>
            {
                // Rimuovo delegate
                LogicDataTunnel sceneLdt = this._timerEditorNode.scene.logicDataTunnel;
                sceneLdt.onValueChangeCallback -= this.onCalendarDaysLogicDataMessage;

                UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
                // Clearing the field lets the next timer-button click pass the _timerGfx == null
                // check and build a new panel.
                _timerGfx = null;
                return;
            };

			// Sends the calendar days the user selected to the logic side as a days_set request
			// for this component.
			_timerGfx.onCalendarDaysChangeCallback += sender =>
            {
                DateTime[] selectedDates = sender.selectedDateInCalendar;
                string jsonDates = "[";
                foreach (DateTime d in selectedDates)
                {
                    jsonDates += ("\"" + d.ToString(CultureInfo.InvariantCulture) + "\",");
                }

                // The trailing comma is trimmed only when at least one date was written. Two dates
                // give ["d1","d2"], and no dates give [].
                if (selectedDates != null && selectedDates.Length > 0)
					jsonDates = jsonDates.Substring(0, jsonDates.Length - 1);
				jsonDates += "]";

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("days_set", jsonDates);

                // Plugin Timer, command Request, sent from this instance to the EVE logic id,
                // addressed by the component reference. The response handler filters on the same
                // plugin and reference.
                LogicDataTunnelProtocol ldtp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
            ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID,
               _timerEditorNode.componentToEdit.reference, parameters);
				
				msUtility.logicDataTunnelManager().SendMessage(ldtp);
            };

            // A separate event-detail panel is created, attached to the timer panel, and kept
            // hidden until the timer panel shows it.
            syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();

            // Closing the detail panel hides it through Show(false, ...). The panel object is kept
            // for reuse rather than destroyed.
            oEventGfx.onBackCallback += (senders =>
            {
                int mask = senders.maskDays;

                string masks = "";
                if ((mask & 1) == 1)
                    masks += "MO ";
                if ((mask & 2) == 2)
                    masks += "TU ";
                if ((mask & 4) == 4)
                    masks += "WE ";
                if ((mask & 8) == 8)
                    masks += "TH ";
                if ((mask & 16) == 16)
                    masks += "FR ";
                if ((mask & 32) == 32)
                    masks += "SA ";
                if ((mask & 64) == 64)
                    masks += "SU ";

                oEventGfx.item.Show(false, true, 0, true);
            });

            oEventGfx.onDeleteCallback += (senders =>
            {
                oEventGfx.item.Show(false, true, 0, true);
            });

            oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
            // The detail panel sits 0.1 below the timer panel's z, so -1.1 when the timer panel is
            // at -1. This is repeated on every screen change.
            oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, (_timerGfx.item.transform.localPosition.z - 0.1f));
            oEventGfx.item.onScreenChangedCallback = (float w, float h) =>
            {
                oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, (_timerGfx.item.transform.localPosition.z - 0.1f));
            };
            // The detail panel starts inactive and on the timer panel's layer.
            oEventGfx.item.isActive = false;
            oEventGfx.item.layer = _timerGfx.item.layer;
            oEventGfx.Update();

            _timerGfx.SetEventController(oEventGfx);
            //inserisco oggi e lo seleziono
            _timerGfx.SelectToday();

            _timerGfx.RemoveAllEvents();
            _timerGfx.DispatchEvents();
            _timerGfx.Update();

            // Logica per ottenere il calendario dell'interruttore ed aggiornare il selector
            LogicDataTunnel sceneLdtIn = this._timerEditorNode.scene.logicDataTunnel;
            sceneLdtIn.onValueChangeCallback += this.onCalendarDaysLogicDataMessage;

            // Richiedo i valori per l'interruttore corrente
            Dictionary<string, string> requestParameters = new Dictionary<string, string>();
            // An empty days_get parameter asks for the component's stored calendar days. The reply
            // arrives in onCalendarDaysLogicDataMessage under the same key.
            requestParameters.Add("days_get", "");

            LogicDataTunnelProtocol requestLdtp = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
                ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID,
                _timerEditorNode.componentToEdit.reference, requestParameters);

            msUtility.logicDataTunnelManager().SendMessage(requestLdtp);
        }
        else if (msUtility.isTimed == true)
        {
            if (msUtility.editMode == EEditMode.Timer)
            {
                msUtility.editMode = EEditMode.Normal;
                msUtility.SetHomeState(EEditMode.Normal);
            }
            else
            {
                msUtility.editMode = EEditMode.Timer;
                msUtility.SetHomeState(EEditMode.Timer);
            }
        }
    }

    /// <summary>
    /// Builds a standalone switch row showing the node's name, icons and value, styled as a summary
    /// entry without background.
    /// </summary>
    private syvelinIGui3dEveRowSwitchProController CloneComponentSwitch(Switch node)
    {
        var componentSwitch = msFactory.CreateSwitch(node.name);
        var iconOn = new IconModel();
        var iconOff = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        // By default the on image is white and the off image uses the skin selection colour. Each
        // default is replaced by the icon's own colour when enableColors is set.
        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;
        
        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        if (node.icons[1].enableColors)
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);

        // The first icon model holds both states, using icons[0] for on and icons[1] for off. The
        // second holds only the off image, with a clear empty second state.
        iconOn.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);
        iconOff.Init(iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     null, UnityEngine.Vector3.one, UnityEngine.Vector3.zero, UnityEngine.Color.clear,
                                     "", false, false, -1, EEditMode.Normal);

        componentSwitch.SetIcon(iconOn, iconOff);
        // Any non-zero node value shows the switch as on.
        componentSwitch.SetValue((node.value != 0));
        componentSwitch.baseItemRow.withoutBackground = true;
        componentSwitch.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentSwitch;
    }

    /// <summary>
    /// Builds a thermostat row whose single icon model holds the on and off images from icons[0]
    /// and icons[1].
    /// </summary>
    private syvelinIGui3dEveRowChronothermostatProController CloneComponentChronothermostat(TimedThermostat node)
    {
        var componentChronothermostat = msFactory.CreateChronotermostatRow(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        if (node.icons[1].enableColors)
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);
 
        componentChronothermostat.SetIcon(icon);
        // The row shows on when the node's mode is non-zero. The node's value is not used.
        componentChronothermostat.SetValue((node.mode != 0));
        componentChronothermostat.baseItemRow.withoutBackground = true;
        componentChronothermostat.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentChronothermostat;
    }

    /// <summary>
    /// Remote scenario rows have a single image taken from icons[0]. The second state is empty and
    /// transparent.
    /// </summary>
    private syvelinIGui3dEveRowRemoteScenarioProController CloneComponentRemoteScenario(RemoteScenario node)
    {
        var componentRemoteScenario = msFactory.CreateRemoteScenario(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;

        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     null, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero, new UnityEngine.Color(0,0,0,0),
                                     "", false, false, -1, EEditMode.Normal);
 
        componentRemoteScenario.SetIcon(icon);
        componentRemoteScenario.SetValue(node.value);
        componentRemoteScenario.baseItemRow.withoutBackground = true;
        componentRemoteScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentRemoteScenario;
    }

    /// <summary>
    /// Builds an RGB row with on and off images and the node's packed colour as the current colour.
    /// </summary>
    private syvelinIGui3dEveRowRGBProController CloneComponentRGB(RGBLight node)
    {
        var componentRGB = msFactory.CreateRGBRow(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        if (node.icons[1].enableColors)
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);
 
        componentRGB.SetIcon(icon);
        componentRGB.setColor(syvelinMathUtility.ColorFromUint32(node.value), true);
        componentRGB.baseItemRow.withoutBackground = true;
        componentRGB.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentRGB;
    }

    /// <summary>
    /// Builds a lock row with on and off images, where a non-zero value shows it as on.
    /// </summary>
    private syvelinIGui3dEveRowLockProController CloneComponentLock(Lock node)
    {
        var componentLock = msFactory.CreateLock(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        if (node.icons[1].enableColors)
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                    iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                    "", false, false, -1, EEditMode.Normal);
 
        componentLock.SetIcon(icon);
        componentLock.SetValue((node.value != 0));
		componentLock.baseItemRow.withoutBackground = true;
		
		// The clone is given the MD5 hash from msUtility.CalculateMD5Hash of the node's password,
		// not the password text.
		componentLock.password = msUtility.CalculateMD5Hash(node.password);
		
		componentLock.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentLock;
    }

    /// <summary>
    /// Builds a pulse row with on and off images, where a non-zero value shows it as on.
    /// </summary>
    private syvelinIGui3dEveRowPulseProController CloneComponentPulse(Pulse node)
    {
        var componentPulse = msFactory.CreatePulse(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        if (node.icons[1].enableColors)
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);
 
        componentPulse.SetIcon(icon);
        componentPulse.SetValue((node.value != 0));
        componentPulse.baseItemRow.withoutBackground = true;
        componentPulse.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentPulse;
    }

    /// <summary>
    /// Builds an icon-style dropdown with one item per description. The node's current value
    /// selects the starting item.
    /// </summary>
    private syvelinIGui3dEveRowDropDownProController CloneComponentDropDown(Combo node)
    {
        var componentDropDown = msFactory.CreateDropDown(node.name);
        componentDropDown.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        componentDropDown.Update();
        // The loop runs over descriptions and indexes icons with the same counter, so icons needs
        // at least as many entries as descriptions.
        for (int i = 0; i < node.descriptions.Count; i++)
        {
            UnityEngine.Texture2D texture = _m_resources.GetTexture2D(node.icons[i].srcId);

            Color32 color;
            if (node.icons[i].enableColors)
                color = new Color32(node.icons[i].color.r, node.icons[i].color.g, node.icons[i].color.b, node.icons[i].color.a);
            else
                color = UnityEngine.Color.white;

            // In map-style scenes the arrow is hidden and items carry empty labels, so only the
            // icons are shown.
            if (node.scene.isGuiMapStyle)
            {
                componentDropDown.DisableDropDownArrow(true);
                componentDropDown.AddItem("", color, texture, msUtility.textureTransform(node.icons[i].textureTransform.size, node.icons[i].textureTransform.offset));
            }
            else
            {
                componentDropDown.AddItem(node.descriptions[i], color, texture, msUtility.textureTransform(node.icons[i].textureTransform.size, node.icons[i].textureTransform.offset));
            }
        }

        componentDropDown.baseItemRow.withoutBackground = true;
        // Selection is set after all items are added, so the index refers to the list just built.
        componentDropDown.selectedItem = node.value;
        componentDropDown.Update();

        return componentDropDown;
    }

    /// <summary>
    /// Scenario rows use icons[0] for both states. The off state differs only by the skin selection
    /// colour, unless enableColors gives both states the icon colour.
    /// </summary>
    private syvelinIGui3dEveRowScenarioProController CloneComponentScenario(syvelin.Eden.SceneGraph.Scenario node)
    {
        var componentScenario = msFactory.CreateScenario(node.name);
        var icon = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
        {
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
            iconOff_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        }

        icon.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);

        componentScenario.SetIcon(icon);
        componentScenario.SetValue((node.value != 0));
        componentScenario.baseItemRow.withoutBackground = true;
        componentScenario.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentScenario;
    }

    /// <summary>
    /// Builds a seeker row with two icon models. Play uses icons[0] and stop uses icons[1], each
    /// with the same image in both states.
    /// </summary>
    private syvelinIGui3dEveRowSeekerProController CloneComponentSeeker(Seeker node)
    {
        var componentSeeker = msFactory.CreateSeeker(node.name);
        var iconPlay = new IconModel();
        var iconStop = new IconModel();
        UnityEngine.Texture2D iconOn_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);
        UnityEngine.Texture2D iconOff_texture2d = _m_resources.GetTexture2D(node.icons[0].srcId);

        UnityEngine.Vector3 iconOn_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize = new UnityEngine.Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset = new UnityEngine.Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

        Color32 iconOn_color = UnityEngine.Color.white;
        Color32 iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[0].enableColors)
        {
            iconOn_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
            iconOff_color = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
        }

        iconPlay.Init(iconOn_texture2d, iconOn_textureSize, iconOn_textureOffset, iconOn_color,
                                     iconOff_texture2d, iconOff_textureSize, iconOff_textureOffset, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);

        UnityEngine.Texture2D iconOn_texture2d2 = _m_resources.GetTexture2D(node.icons[1].srcId);
        UnityEngine.Texture2D iconOff_texture2d2 = _m_resources.GetTexture2D(node.icons[1].srcId);

        UnityEngine.Vector3 iconOn_textureSize2 = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOn_textureOffset2 = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);
        UnityEngine.Vector3 iconOff_textureSize2 = new UnityEngine.Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
        UnityEngine.Vector3 iconOff_textureOffset2 = new UnityEngine.Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

        // The colour defaults are reset before the stop icon, so the play icon's custom colour
        // does not carry over.
        iconOn_color = UnityEngine.Color.white;
        iconOff_color = syvelin.Unity.Gui.System.skin.selectionColor;

        if (node.icons[1].enableColors)
        {
            iconOn_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
            iconOff_color = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
        }
        iconStop.Init(iconOn_texture2d2, iconOn_textureSize2, iconOn_textureOffset2, iconOn_color,
                                     iconOff_texture2d2, iconOff_textureSize2, iconOff_textureOffset2, iconOff_color,
                                     "", false, false, -1, EEditMode.Normal);

        componentSeeker.SetIcon(iconPlay, iconStop);
        componentSeeker.SetValue(node.value);
        componentSeeker.baseItemRow.withoutBackground = true;
        componentSeeker.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        return componentSeeker;
    }

    /// <summary>
    /// Builds a shutter row from up to three icons, indexed 0 open, 1 center and 2 close. Missing
    /// indexes leave that model null.
    /// </summary>
    private syvelinIGui3dEveRowShutterProController CloneComponentShutter(Shutter node)
    {
        var componentShutter = msFactory.CreateShutter(node.name);
        IconModel open = null;
        IconModel center = null;
        IconModel close = null;

        Shutter nodeShutter = node as Shutter;
        var icons = nodeShutter.icons;
        for(int i = 0 ; i < icons.Count ; i++)
        {
            if (i == 0)
            {
                open = new IconModel();
                if (icons[i].enableColors)
                {
                     // Each icon's second state uses the texture stored under srcId + "_selected".
                     // Its colour is the icon's own colour when enableColors is set, and
                     // skin.eveSelectionColor otherwise.
                     open.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a),
                                   "", false, false, -1, EEditMode.Normal);
                }
                else
                {
                     open.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor,
                                   "", false, false, -1, EEditMode.Normal);
                }
            }
            else if (i == 2)
            {
                close = new IconModel();
                if (icons[i].enableColors)
                {
                    close.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a),
                                   "", false, false, -1, EEditMode.Normal);
                }
                else
                {
                    close.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor,
                                   "", false, false, -1, EEditMode.Normal);
                }
            }
            else if (i == 1)
            {
                center = new IconModel();
                if (icons[i].enableColors)
                {
                    center.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a),
                                   "", false, false, -1, EEditMode.Normal);
                }
                else
                {
                    center.Init(_m_resources.GetTexture2D(icons[i].srcId), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), UnityEngine.Color.white,
                                   _m_resources.GetTexture2D(icons[i].srcId + "_selected"), new UnityEngine.Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new UnityEngine.Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor,
                                   "", false, false, -1, EEditMode.Normal);
                }
            }
        }

        // Stop shows the center state, Close shows left and Open shows right. Any other value
        // falls back to center.
        if (nodeShutter.value == EShutterValue.Stop)
            componentShutter.SetIcons(open, center, close, EShutterState.center);
        else if (nodeShutter.value == EShutterValue.Close)
            componentShutter.SetIcons(open, center, close, EShutterState.left);
        else if (nodeShutter.value == EShutterValue.Open)
            componentShutter.SetIcons(open, center, close, EShutterState.right);
        else
            componentShutter.SetIcons(open, center, close, EShutterState.center);
            
        // Close, Stop and Open set widget values 1, 2 and 3. Any other node value leaves the
        // widget's value unset.
        if (node.value == EShutterValue.Close)
            componentShutter.SetValue(1);
        else if (node.value == EShutterValue.Open)
            componentShutter.SetValue(3);
        else if (node.value == EShutterValue.Stop)
            componentShutter.SetValue(2);
        
        componentShutter.baseItemRow.withoutBackground = true;
        componentShutter.isTimerRow = true;
        componentShutter.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        return componentShutter;
    }

    /// <summary>
    /// Copies the node's value, digits, suffix and range onto a new slider row. The numeric pad is
    /// placed at z -2.
    /// </summary>
    private syvelinIGui3dEveRowSliderProController CloneComponentSlider(Slider node)
    {
        var componentSlider = msFactory.CreateSlider(node.name);
        componentSlider.SetValue(node.value);
       
        componentSlider.digits = node.digits;
        componentSlider.suffix = node.suffix;
        
        componentSlider.max = node.max;
        componentSlider.min = node.min;
        componentSlider.step = node.step;
        componentSlider.zHeigthNumericPad = -2;
        componentSlider.baseItemRow.withoutBackground = true;
        componentSlider.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
        return componentSlider;
    }

    /// <summary>
    /// Copies the step, range, digits and unit before setting the value, and marks the row as a
    /// timer row.
    /// </summary>
    private syvelinIGui3dEveRowTunerProController CloneComponentTuner(Tuner node)
    {
        var componentTuner = msFactory.CreateTuner(node.name);
        componentTuner.increment = node.step;
        componentTuner.maxValue = node.max;
        componentTuner.minValue = node.min;
        componentTuner.numberOfDigit = node.digits;
        componentTuner.measurementUnit = node.suffix; 
        componentTuner.zHeigthNumericPad = -2;

        componentTuner.SetValue(node.value);
        componentTuner.baseItemRow.withoutBackground = true;
        componentTuner.isTimerRow = true;
        componentTuner.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
        return componentTuner;
    }

    /// <summary>
    /// All three references must be present. Destroy clears them, so this also tells callbacks
    /// whether the controller is still live.
    /// </summary>
    private bool isValid()
    {
        return _timerEditorGfx != null && _eve != null && _timerEditorNode != null;
    }

    /// <summary>
    /// The row's component click leaves Timer mode for Normal. In EditUI mode it opens an edit-UI
    /// controller for this node. Other modes do nothing.
    /// </summary>
    private void onBuildOptions()
    {
       switch (msUtility.editMode)
            {
                case EEditMode.Timer:
                    msUtility.editMode = EEditMode.Normal;
                    msUtility.SetHomeState(EEditMode.Normal);
                    break;
                case EEditMode.EditUI:
                    {
                        // The remove action detaches this node from its parent and asks the scene
                        // controller, when one was given, to refresh the current node.
                        var mvController = new editUIMVController(this._timerEditorNode, this._timerEditorGfx, true);

                        mvController.onRemoveClicked = (editUIMVController sender) =>
						{
                            _timerEditorNode.parent.RemoveChild(_timerEditorNode);

                            if (_msSceneController != null)
                                _msSceneController.RefreshCurrentNode();
                        };
                    }
                    break;
            }
		
    }

    /// <summary>
    /// Reacts to timer changes on the edited component. User changes reload the panel, and Model
    /// changes are forwarded to the client.
    /// </summary>
    private void onTimerChange(Base sender, SceneWeekTimer oTimer, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
		
        if(!isValid())
			return;
		
		if(_timerGfx != null)
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		
		if(eChanger == EChanger.User)
		{
			// timers is rebuilt from the component, so the week objects later passed to SetTimer
			// reflect the new state.
			timers = new SceneWeekTimerCollection(sender.GetTimers());
			
			if(_timerGfx != null)
			{
				// Clearing before dispatching stops rows from the old timers from staying beside
				// the reloaded ones.
				_timerGfx.RemoveAllEvents();
                _timerGfx.DispatchEvents();
				_timerGfx.Update();
			}
		}
		else if (eChanger == EChanger.Model)
		{
            // Model-side changes are sent through the client controller. No panel refresh is done
            // here.
            _eve.DispatchTimer(oTimer);
        }
    }

    /// <summary>
    /// The twelve accepted types are the same twelve cases the panel's view switch can clone. Any
    /// other type makes OpenComponentTimer toggle the mode instead.
    /// </summary>
    private bool isValidTimerNode(syvelin.Eden.SceneGraph.Base node)
    {
        return  node.eType == EType.Switch ||
                node.eType == EType.TimedThermostat ||
                node.eType == EType.RemoteScenario ||
                node.eType == EType.RGBLight ||
                node.eType == EType.Lock ||
                node.eType == EType.Pulse ||
                node.eType == EType.Combo ||
                node.eType == EType.Scenario ||
                node.eType == EType.Seeker ||
                node.eType == EType.Shutter ||
                node.eType == EType.Slider ||
                node.eType == EType.Tuner;
    }

    /// <summary>
    /// Handles tunnel messages while a panel is open. Only a Timer Response for this component that
    /// carries days_get updates the calendar.
    /// </summary>
    private void onCalendarDaysLogicDataMessage(Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (eChanger == syvelin.Eden.SceneGraph.EChanger.User)
		{
			Dictionary<string, object> logicDataValues = sender_base.scene.logicDataTunnel.json;


            LogicDataTunnelProtocol ldtpIn = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(logicDataValues, msUtility.InstanceID());

            // Messages for other components, plugins or commands share the tunnel and are ignored
            // by these checks.
            if (ldtpIn != null
				&& ldtpIn.componentReference == _timerEditorNode.componentToEdit.reference
				&& ldtpIn.plugin == ELogicDataTunnelPluginType.Timer
				&& ldtpIn.command == ELogicDataTunnelCommandType.Response
                && ldtpIn.parameters.ContainsKey("days_get"))
            {
                DateTime[] dates = new DateTime[0];
                // The days_get payload is Base64 text holding a JSON array of date strings. An
                // empty result leaves the calendar untouched.
                String daysJson = LogicDataTunnelProtocol.DecodeBase64(ldtpIn.parameters["days_get"]);
                if (!String.IsNullOrEmpty(daysJson))
                {
                    List<object> datesStr = syvelin.syvelinJson.ParseAsArray(daysJson);

                    if (datesStr != null)
                    {
                        // The array grows by one slot per element, so the result has exactly as
                        // many entries as the JSON array.
                        foreach (String valueEl in datesStr)
                        {
                            Array.Resize(ref dates, dates.Length + 1);
                            // Parsing uses the invariant culture, matching the format days_set
                            // sends. A string that fails to parse leaves DateTime's default value
                            // in its slot.
                            DateTime.TryParse(valueEl, CultureInfo.InvariantCulture, DateTimeStyles.None, out dates[dates.Length - 1]);
                        }
                    }

                    // The panel may have been closed while the request was pending, so the dates
                    // are applied only if it still exists.
                    if (_timerGfx != null)
                        _timerGfx.selectedDateInCalendar = dates;

                    syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                }
            }
        }
    }
}
