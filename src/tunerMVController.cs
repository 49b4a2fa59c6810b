/*
 * Binds one scene-graph tuner node to its 3D row widget and keeps the two in step. Widget edits
 * are written to the node. Node value and timer events either refresh the widget or are forwarded
 * to the client controller, and hide/disable changes are mirrored. A row click opens an editor
 * chosen by the global edit mode: a weekly timer editor, a UI edit controller, a favorites marker,
 * or a force-timer or timer-calendar list. The timer editors exchange requests and replies through
 * the scene's logic data tunnel, tagged and filtered by this node's reference. Handlers attached
 * in the constructor and when an editor opens are detached by Destroy, which also destroys any
 * editor still open.
 */
using UnityEngine;
using System;
using syvelin.Unity;
using syvelin.Eden;
using System.Collections.Generic;
using System.Linq;
using syvelin;

public class tunerMVController : IBaseMVController
{
	private syvelin.Eden.SceneGraph.Tuner _tunerNode;
	private IEveClientController _eve;
	private syvelinIGui3dEveRowTunerProController _tunerGfx;
	private syvelinIGui3dEveTimerProController _timerGfx;
	private syvelinIGui3dEveForceTimerProController _forceTimerGfx;
	/// <summary>
	/// Working copy of the node's weekly timers, rebuilt each time the timer editor opens and on
	/// User-side timer changes. The editor callbacks edit the week they fetch from it by index and
	/// push that week back with SetTimer.
	/// </summary>
	private SceneWeekTimerCollection timers;
	/// <summary>
	/// Optional. The EditUI removal, the Favorites add and the favorites highlight in
	/// onChangeEditMode skip their scene-controller calls when it is null.
	/// </summary>
	private msSceneController _msSceneController;

	public syvelin.Eden.SceneGraph.Tuner TunerNode { get { return _tunerNode;} }
	public IEveClientController Eve { get { return _eve; } }
	public syvelinIGui3dEveRowTunerProController TunerGfx { get { return _tunerGfx; } }

	public syvelinIGui3dBaseController baseGfx { get { return _tunerGfx; } }
	/// <summary>
	/// Falls back to "-1" when no node is bound, which includes after Destroy has cleared it.
	/// </summary>
	public string referenceID { get { if (_tunerNode != null) return _tunerNode.reference; else return "-1";} }
	public syvelin.Eden.SceneGraph.Base nodeBase { get { return _tunerNode; } }

	public tunerMVController (syvelin.Eden.SceneGraph.Tuner tunerNode, IEveClientController eve, syvelinIGui3dEveRowTunerProController tunerGfx, msSceneController msSceneController = null)
	{
		_tunerNode = tunerNode;
		_eve = eve;
		_tunerGfx = tunerGfx;
		_msSceneController = msSceneController;

		// Applied once before subscribing so the widget reflects the mode already active when the
		// row is built; later mode switches arrive through the event.
		this.onChangeEditMode (msUtility.editMode);
		msUtility.onChangeEditMode += this.onChangeEditMode;

		// Without both a node and a widget nothing is bound, and the controller only follows
		// edit-mode changes.
		if (null != _tunerNode && null != _tunerGfx)
		{
			if (_tunerNode.viewMode == SceneGraph.EComponentGuiViewMode.KeepOpened)
			{
				tunerGfx.keepOpen = true;
			}
			_tunerGfx.baseItemRow.boldText = _tunerNode.boldText;
			_tunerGfx.isFeedbackBarVisible = _tunerNode.isWaitingResponse;
			_tunerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
			_tunerNode.onValueChangeCallback += onValueChangeCallback;
			_tunerGfx.minValue = _tunerNode.min;
			_tunerGfx.maxValue = _tunerNode.max;
			_tunerGfx.increment = _tunerNode.step;
			_tunerGfx.numberOfDigit = _tunerNode.digits;
			// A non-empty TextFormat list is used instead of the plain suffix. Either way, the
			// initial value goes through RoundWithStep with the node's step and digits.
			if(_tunerNode.TextFormat.Count > 0)
			{
				_tunerGfx.TextFormat = msUtility.AsMSTextFormat(_tunerNode.TextFormat);
				_tunerGfx.SetValue(msUtility.RoundWithStep(_tunerNode.value, _tunerNode.step, _tunerNode.digits));
			}
			else
			{
				_tunerGfx.measurementUnit = _tunerNode.suffix;
				_tunerGfx.SetValue(msUtility.RoundWithStep(_tunerNode.value, _tunerNode.step, _tunerNode.digits));
			}
			// Widget edits flow back to the node, converted from the widget's value to float.
			_tunerGfx.onValueChangeCallback += (sender) =>
			{
				_tunerNode.SetValue((float)sender.GetValue());
			};
			// A click on the row opens whichever editor belongs to the edit mode at that moment
			// (see onBuildOptions).
			_tunerGfx.onClickComponentCallback += onBuildOptions;

			_tunerGfx.baseItemRow.isTimed = _tunerNode.isTimed;
			_tunerNode.onTimerChangeCallback += onTimerChange;

			// Runs after onGuiBehaviourChangeCallback is attached, so a hide or disable change it
			// raises reaches the widget; the widget is then refreshed once.
			_tunerNode.ComputeGuiBehaviour ();
			_tunerGfx.Update ();
		}
	}

	/// <summary>
	/// Detaches every handler this controller added and drops its references. Call it before the
	/// controller is discarded, or the global edit-mode event keeps calling into it.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= this.onChangeEditMode;
		if (_tunerNode != null)
		{
			_tunerNode.onValueChangeCallback -= onValueChangeCallback;
			_tunerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
			_tunerNode.onTimerChangeCallback -= onTimerChange;
		}
		// Tunnel handlers are attached only while an editor is open, so they are removed only when
		// that editor still exists. Both force-timer handlers are removed because either one may
		// be the one attached.
		if(_timerGfx != null)
		{
			_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
			UnityEngine.Object.Destroy (_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		if (_forceTimerGfx != null)
		{
			_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
			_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
			UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
			_forceTimerGfx = null;
		}
		// With these cleared, isValid returns false and referenceID returns "-1".
		_eve = null;
		_tunerNode = null;
		_tunerGfx = null;
	}

	public void UpdatePresentation()
	{
		if (null != _tunerGfx)
		{
			_tunerGfx.Update();
		}
	}

	/// <summary>
	/// Copies the node's hide and disable flags onto the widget whenever the node recomputes them.
	/// </summary>
	private void onGuiBehaviourChangeCallback(SceneGraph.Base sender)
	{
		_tunerGfx.IsHide = sender.isHide;
		_tunerGfx.IsDisable = sender.isDisable;
	}

	/// <summary>
	/// Ignored once the node, widget or client is gone. A User change refreshes the widget with the
	/// rounded value and shows the feedback bar while the node waits for a response. A Model change
	/// forwards the node to the client with DispatchNodeValue and always shows the feedback bar.
	/// Any other EChanger value is only logged.
	/// </summary>
	private void onValueChangeCallback(SceneGraph.Base sender, SceneGraph.EChanger eChanger)
	{
		if (! isValid ()) 
		{
			return;
		}
		syvelin.Eden.SceneGraph.Tuner sender_tuner = sender as syvelin.Eden.SceneGraph.Tuner;
		UnityEngine.Debug.Log (string.Format ("value from {0} is : {1}", eChanger, sender_tuner.value));
		switch (eChanger)
		{
		case SceneGraph.EChanger.User:
			_tunerGfx.isFeedbackBarVisible = sender_tuner.isWaitingResponse;
			_tunerGfx.SetValue(msUtility.RoundWithStep(sender_tuner.value, sender_tuner.step, sender_tuner.digits)); 
			break;
		case SceneGraph.EChanger.Model:
			_eve.DispatchNodeValue(sender);
			_tunerGfx.isFeedbackBarVisible = true;
			break;
		}
	}

	/// <summary>
	/// Branches on the global edit mode read at click time; modes without a case do nothing.
	/// </summary>
	private void onBuildOptions()
	{
		switch (msUtility.editMode) 
		{
		case EEditMode.Timer:
			{
				// Each opening takes a fresh snapshot of the node's timers and builds a new editor
				// named after the row label.
				timers = new SceneWeekTimerCollection(_tunerNode.GetTimers ());
				_timerGfx = msFactory.CreateTimer ("_timer_" + _tunerGfx.baseItemRow.label);
				_timerGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
				_timerGfx.item.AlignToScreen (msScreen.AlignmentMode);
				// The editor is sized to the app screen and set to z -1; the screen-change handler
				// repeats the same three steps so it keeps covering the screen.
				_timerGfx.item.transform.localPosition = new Vector3 (_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
				_timerGfx.item.onScreenChangedCallback += (float w, float h) =>
				{
					_timerGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
					_timerGfx.item.AlignToScreen (msScreen.AlignmentMode);
					_timerGfx.item.transform.localPosition = new Vector3 (_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1f);
				};
				// Layer and transparency changes reported by the editor item are applied back to
				// the item itself.
				_timerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
				{
					_timerGfx.item.layer = Obj.layer;
				};
				_timerGfx.item.onTransparencyCallback += (float transparency) =>
				{
					_timerGfx.item.transparency = transparency;
				};
				_timerGfx.item.layer = _tunerGfx.item.layer;
				_timerGfx.label = _tunerGfx.baseItemRow.label;
				_timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;
				// Adds one entry per week timer in the order GetAllTimersWeekNames returns them.
				// Index 0 is selected, and the callbacks below map the selected index back to a
				// week through GetTimerWeekByIndex.
				foreach (string name in _tunerNode.GetTimers().GetAllTimersWeekNames()) {
					_timerGfx.AddTimer (name);
				}
				_timerGfx.currentTimer = 0;
				// Fills the list for the selected week and day mask, and serves both day changes
				// and rebuilds; -1 means no week is selected. Each summary stores its event as
				// user data so later edits can find it, and receives a cloned tuner showing the
				// event's stored value.
				syvelinGui3dEveTimerProControllerEvent changeDayEvent = delegate(syvelinIGui3dEveTimerProController sender) {
					if (sender.currentTimer > -1) {
						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null) {
							List<SceneWeekTimer.Event> events = t.GetEventsByDaysMask ((byte)sender.currentDayMask);
							for (int i=0; i<events.Count; i++) {
								SceneWeekTimer.Event ev = events [i];
								// The last argument is true when bit 0x80 is clear. The create and
								// edit callbacks set 0x80 for summaries that are not disabled, so
								// a mask of 0x81 gives false and 0x01 gives true.
								syvelinIGui3dEveEventSummaryProController item = sender.AddEvent (ev.daysMask, ev.hour, ev.minutes, ev.mode, ((ev.daysMask & 0x80) == 0x80 ? 0 : 1) == 1 ? true : false);
								sender.SetEventUserData (item, ev);
	
								// Event values are kept as strings and read here with double.Parse
								// under the current culture.
								double eventValue = double.Parse (ev.value);
								syvelinIGui3dEveRowTunerProController comp = CloneComponent ();
								comp.SetValue (eventValue);
								item.AddComponent (comp);
								item.Update ();
							}
						}
					}
				};
				_timerGfx.onDayCallback += changeDayEvent;
				_timerGfx.onDayRebuildCallback += changeDayEvent;
				// A new summary becomes an event with value "0". Bit 0x80 is added unless the
				// summary is disabled, so days 0x05 on an enabled summary give 0x85. The event is
				// bound to the summary, and the whole week is pushed to the node.
				_timerGfx.onCreateEventSummary += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
					if (sender.currentTimer > -1)
					{
						byte maskDays = (byte)summary.maskDays;
						maskDays |= (byte)(summary.disable ? 0x00 : 0x80);

						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null)
						{
							SceneWeekTimer.Event eNew = t.AddEvent(summary.hours, summary.minutes, 0, maskDays, summary.mode, "0");
							sender.SetEventUserData (summary, eNew);
							_tunerNode.SetTimer (t);
						}
					}
				};
				// Removal goes through the event bound to the summary; a summary with no bound
				// event changes nothing.
				_timerGfx.onEventRemoveCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null)
						{
							SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData (summary);
							if (e != null)
							{
								t.RemoveEvent (e);
								_tunerNode.SetTimer (t);
							}
						}
					}
				};
				// Events are replaced, not modified. The old event is removed and a new one is
				// added with the edited time and days, the old value, and the summary's mode and
				// enable bit. Rebinding the summary to the new event lets later edits find it. For
				// example, days 0x05 give 0x85 when enabled, and 0x85 becomes 0x05 when disabled.
				_timerGfx.onEventEditCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) {
					if (sender.currentTimer > -1)
					{
						int maskDays = edit.maskDays;
						if (summary.disable)
							maskDays &= ~0x80;
						else
							maskDays |= 0x80;

						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null)
						{
							SceneWeekTimer.Event eCurrent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (eCurrent != null)
							{
								string eventValue = eCurrent.value;

								t.RemoveEvent (eCurrent);
								SceneWeekTimer.Event eNew = t.AddEvent(edit.hours, edit.minutes, 0, (byte)maskDays, summary.mode, eventValue);
								sender.SetEventUserData(summary, eNew);
								_tunerNode.SetTimer (t);
							}
						}
					}
				};
				// Keeps the stored hour, minutes and full day mask (enable bit included) and
				// replaces only the value, which is taken from the summary as a string.
				_timerGfx.onEventEditValueCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary){
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null)
						{
							SceneWeekTimer.Event eCurrent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (eCurrent != null)
							{
								byte hh = eCurrent.hour;
								byte mm = eCurrent.minutes;
								byte daysMask = eCurrent.daysMask;

								t.RemoveEvent (eCurrent);
								SceneWeekTimer.Event eNew = t.AddEvent(hh, mm, 0, daysMask, summary.mode, summary.GetValue());
								sender.SetEventUserData(summary, eNew);
								_tunerNode.SetTimer (t);
							}
						}
					}
				};
				// Toggling enable recomputes bit 0x80 from the summary while keeping the summary's
				// time and mode and the old value, using the same replace-and-rebind steps.
				_timerGfx.onEventStateCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
					if (sender.currentTimer > -1)
					{
						int maskDays = summary.maskDays;
						if (summary.disable)
							maskDays &= ~0x80;
						else
							maskDays |= 0x80;
						
						SceneWeekTimer t = timers.GetTimerWeekByIndex (sender.currentTimer);
						if (t != null) 
						{
							SceneWeekTimer.Event eCurrent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (eCurrent != null)
							{
								string eventValue = eCurrent.value;

								t.RemoveEvent (eCurrent);
								SceneWeekTimer.Event eNew = t.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, eventValue);
								sender.SetEventUserData(summary, eNew);
								_tunerNode.SetTimer (t);
							}
						}
					}
				};
				// Mode changes use the same replace-and-rebind steps, with the new mode read from
				// summary.mode and bit 0x80 recomputed from the summary's disable flag.
				_timerGfx.onEventModeCallback += delegate(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) {
					if (sender.currentTimer > -1)
					{
						int maskDays = summary.maskDays;
						if (summary.disable)
							maskDays &= ~0x80;
						else
							maskDays |= 0x80;
						
						SceneWeekTimer t = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (t != null)
						{
							SceneWeekTimer.Event eCurrent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (eCurrent != null)
							{
								string eventValue = eCurrent.value;
								
								t.RemoveEvent (eCurrent);
								SceneWeekTimer.Event eNew = t.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, eventValue);
								sender.SetEventUserData(summary, eNew);
								_tunerNode.SetTimer (t);
							}
						}
					}
				};
				_timerGfx.onBackCallback = (sender) => {

					// Unsubscribe here because the calendar-days handler is added each time this
					// editor opens; Destroy removes it only while the editor is still open.
					_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;

					// Clearing the field makes Destroy and onTimerChange skip the closed editor.
					UnityEngine.Object.Destroy (_timerGfx.item.gameObject);
					_timerGfx = null;
				};
				// Sends the selected dates under "days_set" as a JSON-style array of
				// invariant-culture strings. For example, two dates give ["d1","d2"] once the
				// trailing comma is trimmed, and no dates give [].
				_timerGfx.onCalendarDaysChangeCallback += (syvelinIGui3dEveTimerProController sender) =>
				{
					DateTime[] dates = sender.selectedDateInCalendar;
					string values = "[";
					foreach (DateTime d in dates) {
						values += "\"" + d.ToString (System.Globalization.CultureInfo.InvariantCulture) + "\",";
					}
					if (dates != null && dates.Length > 0) {
						values = values.Substring (0, values.Length - 1);
					}
					values += "]";
					Dictionary<string, string> data = new Dictionary<string, string>();
					data.Add("days_set", values);
					LogicDataTunnelProtocol logic = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _tunerNode.reference, data);
					msUtility.logicDataTunnelManager().SendMessage(logic);
				};


				// A single event-detail editor is shared by the timer editor. It starts hidden,
				// sits 0.1 below the timer editor's z, and back and delete both just hide it
				// again.
				syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
				oEventGfx.onBackCallback += (syvelinIGui3dEventProController senders) => {
					oEventGfx.item.Show(false, true, 0.0f, true);
				};
				oEventGfx.onDeleteCallback += delegate(syvelinIGui3dEventProController senders) {
					oEventGfx.item.Show(false, true, 0.0f, true);
				};
				oEventGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
				oEventGfx.item.AlignToScreen (msScreen.AlignmentMode);
				oEventGfx.item.transform.localPosition = new Vector3 (oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.100f);
				oEventGfx.item.onScreenChangedCallback = (float w, float h) => {
					oEventGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
					oEventGfx.item.AlignToScreen (msScreen.AlignmentMode);
					oEventGfx.item.transform.localPosition = new Vector3 (oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.100f);
				};
				oEventGfx.item.isActive = false;
				_timerGfx.SetEventController (oEventGfx);
				oEventGfx.Update ();
				// Today is selected and the list is cleared, dispatched and refreshed, so the
				// first view shows the current day.
				_timerGfx.SelectToday();
				_timerGfx.RemoveAllEvents ();
				_timerGfx.DispatchEvents ();
				_timerGfx.Update ();

				// send query for calendar days
				_tunerNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;
				Dictionary<string, string> dico = new Dictionary<string, string> ();
				dico.Add ("days_get", "");
				LogicDataTunnelProtocol logicDaysGet = new LogicDataTunnelProtocol (ELogicDataTunnelPluginType.Timer, ELogicDataTunnelCommandType.Request, msUtility.InstanceID (), LogicDataTunnelProtocol.EVELogicID, _tunerNode.reference, dico);
				msUtility.logicDataTunnelManager ().SendMessage (logicDaysGet);

				break;
			}
		case EEditMode.EditUI:
			// The remove action detaches the node from its parent and, when a scene controller is
			// present, asks it to refresh the current node.
			editUIMVController editTuner = new editUIMVController (_tunerNode, _tunerGfx, true);
			editTuner.onRemoveClicked = delegate(editUIMVController sender) {
				_tunerNode.parent.RemoveChild(_tunerNode);
				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
				break;
		case EEditMode.Favorites:
				// Checks _msSceneController for null, like the EditUI branch.
				if (_msSceneController != null)
				{
					_msSceneController.AddFavoriteToCurrentNode (_tunerNode);
				}
				// Shows the confirm bar as feedback; onChangeEditMode resets it on the next mode
				// change.
				_tunerGfx.baseItemRow.isConfirmActionBarVisible = true; 
			break;
		case EEditMode.ForceTimer:
		case EEditMode.TimerCalendar:
			// isForceTimer is captured by the lambdas below. The back handler therefore saves to
			// the matching plugin and removes the matching tunnel handler even if the global mode
			// has changed since.
			bool isForceTimer = msUtility.editMode == EEditMode.ForceTimer;
			if(isForceTimer)
			{
				_forceTimerGfx = msFactory.CreateForceTimer ("_forceTimer");
			}
			else
			{
				_forceTimerGfx = msFactory.CreateForceTimer ("_timerCalendar");
			}
			_forceTimerGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
			_forceTimerGfx.item.AlignToScreen (msScreen.AlignmentMode);
			_forceTimerGfx.item.transform.localPosition = new Vector3 (_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
			_forceTimerGfx.item.onScreenChangedCallback += (float w, float h) =>
			{
				_forceTimerGfx.item.size = new Vector3 (msScreen.AppWidth, msScreen.AppHeight);
				_forceTimerGfx.item.AlignToScreen (msScreen.AlignmentMode);
				_forceTimerGfx.item.transform.localPosition = new Vector3 (_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1f);
			};
			_forceTimerGfx.item.onLayerChangedCallback += (GameObject Obj, int previousLayer) =>
				{
					_forceTimerGfx.item.layer = Obj.layer;
				};
			_forceTimerGfx.item.onTransparencyCallback += (float transparency) =>
				{
					_forceTimerGfx.item.transparency = transparency;
				};
			_forceTimerGfx.item.layer = _tunerGfx.item.layer;
			_forceTimerGfx.label = _tunerGfx.baseItemRow.label;
			// On back, every model is stamped with this node's reference, serialized and sent
			// under "set". The editor is then destroyed and its tunnel handler removed.
			_forceTimerGfx.onBackCallback = new syvelinGui3dEveForceTimerProEvent( (syvelinIGui3dEveForceTimerProController sender) => {
				List<ForceTimerModel> data = sender.GetData ();
				foreach (ForceTimerModel model in data) {
					model.ComponentID = _tunerNode.reference;
				}
				string json = ForceTimerModel.ToJSON (data);
				// save
				Dictionary<string, string> dico = new Dictionary<string, string> ();
				dico.Add ("set", json);
				LogicDataTunnelProtocol logic = new LogicDataTunnelProtocol (isForceTimer ? ELogicDataTunnelPluginType.ForceTimer : ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID (), LogicDataTunnelProtocol.EVELogicID, _tunerNode.reference, dico);
				msUtility.logicDataTunnelManager ().SendMessage (logic);

				UnityEngine.Object.Destroy (_forceTimerGfx.item.gameObject);
				_forceTimerGfx = null;
				if (isForceTimer)
				{
					_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
				}
				else
				{
					_tunerNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
				}
			} );
			// Force-timer rows carry start and end dates, while calendar rows carry only a start
			// date. The cloned tuner is reset to the node's current value.
			_forceTimerGfx.onAddCallback = new syvelinGui3dEveForceTimerProEvent( (syvelinIGui3dEveForceTimerProController sender) => {
				syvelinIGui3dEveRowForceTimerProController rowItem = _forceTimerGfx.addEvent(isForceTimer ? EForceTimerRowStyle.StartEndDate : EForceTimerRowStyle.StartDate);
				syvelinIGui3dEveRowTunerProController comp = CloneComponent ();
				comp.SetValue(_tunerNode.value);
				rowItem.AddComponent (comp);
				rowItem.Update ();
			} );
			// The handler is subscribed before the "get" request so the reply that fills the list
			// is caught.
			if (isForceTimer) 
			{
				_tunerNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
			} 
			else 
			{
				_tunerNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
			}
			Dictionary<string, string> getParameters = new Dictionary<string, string> ();
			getParameters.Add ("get", "");
			LogicDataTunnelProtocol logicGet = new LogicDataTunnelProtocol (isForceTimer ? ELogicDataTunnelPluginType.ForceTimer : ELogicDataTunnelPluginType.TimerCalendar, ELogicDataTunnelCommandType.Request, msUtility.InstanceID (), LogicDataTunnelProtocol.EVELogicID, _tunerNode.reference, getParameters);
			msUtility.logicDataTunnelManager ().SendMessage (logicGet);

			break;
		}
	}

	/// <summary>
	/// Keeps the row's timed marker and the open editor's feedback bar current. A User change
	/// rebuilds the timers snapshot and repopulates the open editor. A Model change forwards the
	/// week to the client with DispatchTimer.
	/// </summary>
	private void onTimerChange(syvelin.Eden.SceneGraph.Base sender, SceneWeekTimer oTimer, SceneGraph.EChanger eChanger)
	{
		_tunerGfx.baseItemRow.isTimed = _tunerNode.isTimed;
		if (_timerGfx != null)
		{
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		}
		if (eChanger == SceneGraph.EChanger.User) 
		{
			timers = new SceneWeekTimerCollection(sender.GetTimers());
			if (_timerGfx != null) 
			{
				_timerGfx.RemoveAllEvents ();
				_timerGfx.DispatchEvents ();
				_timerGfx.Update ();
			}

		} 
		else if (eChanger == SceneGraph.EChanger.Model) 
		{
			_eve.DispatchTimer(oTimer);
		}
	}

	/// <summary>
	/// Builds a separate tuner widget with the row's label, range, step, digits, unit and current
	/// value. It has no background and uses the summary style, for placement inside timer and
	/// force-timer lists; each call creates a new widget.
	/// </summary>
	private syvelinIGui3dEveRowTunerProController CloneComponent()
	{
		syvelinIGui3dEveRowTunerProController tgfx = msFactory.CreateTuner (_tunerGfx.baseItemRow.label);
		tgfx.increment = _tunerGfx.increment;
		tgfx.maxValue = _tunerGfx.maxValue;
		tgfx.minValue = _tunerGfx.minValue;
		tgfx.numberOfDigit = _tunerGfx.numberOfDigit;
		tgfx.measurementUnit = _tunerGfx.measurementUnit;
		// Given a numeric-pad z of -2 and styled as a timer summary row.
		tgfx.zHeigthNumericPad = -2.0f;
		tgfx.SetValue(_tunerGfx.GetValue ());
		tgfx.baseItemRow.withoutBackground = true;
		tgfx.isTimerRow = true;
		tgfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return tgfx;
	}

	/// <summary>
	/// Hides the confirm bar first so it shows only when a mode turns it back on. Info, Normal and
	/// Recording clear timer mode; Timer, EditUI, TimerCalendar, ForceTimer and Favorites set it;
	/// any other mode leaves it unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		if (_tunerGfx != null)
		{
			_tunerGfx.baseItemRow.isConfirmActionBarVisible = false;
		}
		switch (mode) 
		{
		case EEditMode.Info:
			if (_tunerGfx != null)
			{
				this._tunerGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Normal:
			if (_tunerGfx != null) 
			{
				this._tunerGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Recording:
			if (_tunerGfx != null) 
			{
				this._tunerGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Timer:
		case EEditMode.EditUI:
		case EEditMode.TimerCalendar:
		case EEditMode.ForceTimer:
			if (_tunerGfx != null) 
			{
				this._tunerGfx.isTimerMode = true;
			}
			break;
		case EEditMode.Favorites:
				// In Favorites mode the confirm bar is shown again when the current favorite
				// node's list already holds an entry with this node's reference.
				if (_tunerGfx != null) 
				{
				this._tunerGfx.isTimerMode = true;
					if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
						this._tunerGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _tunerNode.reference).Count() > 0;
				}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// True only while the node, the widget and the client controller are all set; Destroy makes it
	/// false.
	/// </summary>
	private bool isValid()
	{
		return null != _tunerGfx && null != _eve && null != _tunerNode;
	}

	/// <summary>
	/// The tunnel belongs to the scene, so each message is used only on a User-side update that
	/// decodes to a Timer response for this node's reference.
	/// </summary>
	private void onCalendarDaysLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if (eChanger == syvelin.Eden.SceneGraph.EChanger.User) 
		{
			LogicDataTunnelProtocol obj = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
			if (obj != null && obj.componentReference == _tunerNode.reference && obj.plugin == ELogicDataTunnelPluginType.Timer && obj.command == ELogicDataTunnelCommandType.Response)
			{
				if (obj.parameters.ContainsKey ("days_get")) {
					DateTime[] values = new DateTime[0];
					string daysJson = LogicDataTunnelProtocol.DecodeBase64 (obj.parameters ["days_get"]);
					if (!string.IsNullOrEmpty (daysJson)) {
						List<object> ldates = syvelinJson.ParseAsArray(daysJson);
						if (ldates != null) {
							foreach (var item in ldates) {
								// The array grows by one slot per entry. A date that fails
								// TryParse leaves DateTime.MinValue in its slot, and a null parse
								// result yields an empty selection. An empty decoded string leaves
								// the editor's selection unchanged.
								Array.Resize<DateTime> (ref values, values.Length + 1);
								DateTime.TryParse ((string)item, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out values [values.Length - 1]);
							}
						}
						if (_timerGfx != null) {
							_timerGfx.selectedDateInCalendar = values;
						}

						syvelin.Console.WriteLine ("TIMER DAYS ARRIVED");
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the open force-timer list from a ForceTimer "get" response for this node, replacing
	/// any rows already shown.
	/// </summary>
	private void onForceTimerLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if (eChanger == syvelin.Eden.SceneGraph.EChanger.User) 
		{
			LogicDataTunnelProtocol tunnelObj = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
			if ((tunnelObj != null) && (tunnelObj.componentReference == _tunerNode.reference) && (tunnelObj.plugin == ELogicDataTunnelPluginType.ForceTimer) &&(tunnelObj.command == ELogicDataTunnelCommandType.Response))
			{
				if (tunnelObj.parameters.ContainsKey ("get")) {
					List<ForceTimerModel> datas = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(tunnelObj.parameters ["get"]));

					syvelin.Console.WriteLine ("DATA ARRIVED");
					if (_forceTimerGfx != null) {
						_forceTimerGfx.removeAllItemToList();
						foreach (ForceTimerModel model in datas) {
							syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent (EForceTimerRowStyle.StartEndDate);
							syvelinIGui3dEveRowTunerProController comp = CloneComponent ();
							// When the value fails to parse, SetValue is skipped and the row keeps
							// the value CloneComponent copied from the main widget.
							float modelValue = float.MinValue;
							if (float.TryParse(model.Value, out modelValue))
							{
								comp.SetValue (modelValue);
							}

							item.startDateTime = model.StartDate;
							item.endDateTime = model.EndDate;
							item.uiStyle = EForceTimerRowStyle.StartEndDate;
							item.AddComponent (comp);
							item.Update ();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Matches the force-timer handler but accepts TimerCalendar responses. Rows are created as
	/// StartEndDate and then switched to StartDate before they are updated.
	/// </summary>
	private void onTimerCalendarLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
	{
		if (eChanger == syvelin.Eden.SceneGraph.EChanger.User) 
		{
			LogicDataTunnelProtocol tunnelObj = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
			if ((tunnelObj != null) && (tunnelObj.componentReference == _tunerNode.reference) && (tunnelObj.plugin == ELogicDataTunnelPluginType.TimerCalendar) &&(tunnelObj.command == ELogicDataTunnelCommandType.Response))
			{
				if (tunnelObj.parameters.ContainsKey ("get")) {
					List<ForceTimerModel> datas = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(tunnelObj.parameters ["get"]));

					syvelin.Console.WriteLine ("DATA ARRIVED");
					if (_forceTimerGfx != null) {
						_forceTimerGfx.removeAllItemToList();
						foreach (ForceTimerModel model in datas) {
							syvelinIGui3dEveRowForceTimerProController item = _forceTimerGfx.addEvent (EForceTimerRowStyle.StartEndDate);
							syvelinIGui3dEveRowTunerProController comp = CloneComponent ();
							float modelValue = float.MinValue;
							if (float.TryParse(model.Value, out modelValue))
							{
								comp.SetValue (modelValue);
							}

							item.startDateTime = model.StartDate;
							item.endDateTime = model.EndDate;
							item.uiStyle = EForceTimerRowStyle.StartDate;
							item.AddComponent (comp);
							item.Update ();
						}
					}
				}
			}
		}
	}
}
