/*
 * Binds one remote-scenario scene-graph node to its 3D GUI row. The constructor copies node state
 * into the row and attaches handlers on both sides, and Destroy detaches them, so Destroy must run
 * before the controller is dropped. Node changes marked Logic refresh the row and its
 * recorded-event list, while changes marked Model go to the client controller. A click on the row
 * opens a panel chosen by the global edit mode: a weekly timer editor, a UI editor, or a
 * force-timer or timer-calendar list loaded and saved through request and response messages on the
 * scene's logic data tunnel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

public class remoteScenarioMVController: IBaseMVController
{
    /// <summary>
    /// The scene-graph node this controller presents. The constructor sets it once and Destroy
    /// clears it; isValid treats a null here as a detached controller, and the node handlers then
    /// return early.
    /// </summary>
    syvelin.Eden.SceneGraph.RemoteScenario _remoteScenarioNode = null;        
    /// <summary>
    /// Client controller that receives locally made value and timer changes through
    /// DispatchNodeValue and DispatchTimer, and the logic-parameter query sent when the recorded
    /// list opens.
    /// </summary>
    syvelin.Eden.IEveClientController _eve = null;
    /// <summary>
    /// GUI row bound to the node. The constructor registers its callbacks, which carry list, value,
    /// play-mode and snapshot actions back to the node or onto the logic tunnel.
    /// </summary>
    syvelinIGui3dEveRowRemoteScenarioProController _remoteScenarioGfx = null;
    /// <summary>
    /// Weekly timer panel, non-null only while it is open after onBuildOptions ran in Timer mode.
    /// Its back callback and Destroy both destroy its GameObject and clear this field, and
    /// onTimerChange and the calendar-days handler skip their panel work while it is null.
    /// </summary>
    syvelinIGui3dEveTimerProController _timerGfx = null;
    /// <summary>
    /// Panel shared by the ForceTimer and TimerCalendar modes, since both build it with
    /// msFactory.CreateForceTimer; whichever opened last owns this field. The two tunnel response
    /// handlers fill it only while it is non-null.
    /// </summary>
    syvelinIGui3dEveForceTimerProController _forceTimerGfx = null;
	/// <summary>
	/// Working copy of the node's weekly timers, rebuilt from GetTimers when the timer panel opens
	/// and on every Logic timer change. The panel's event lambdas look weeks up in this copy by
	/// index, edit them, and push the edited week back with SetTimer.
	/// </summary>
	syvelin.Eden.SceneWeekTimerCollection timers = null;
	/// <summary>
	/// Optional. When it is present, the EditUI remove action asks it to refresh after the node has
	/// been taken out of its parent.
	/// </summary>
	msSceneController _msSceneController = null;
	syvelin.Unity.ResourcesManager _resource_manager = null;
		
	bool logicRespose = false;

	public RemoteScenario RemoteScenarioNode { get { return _remoteScenarioNode; } }
	public syvelin.Eden.IEveClientController Eve { get { return _eve; } }
	public syvelinIGui3dEveRowRemoteScenarioProController RemoteScenarioGfx { get { return _remoteScenarioGfx; } }
    	
    /// <summary>
    /// Exposes the row through the common base-controller contract, so callers that only know the
    /// interface can still reach the GUI item.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx { get { return _remoteScenarioGfx; } }
    /// <summary>
    /// Returns the node's reference string, or the literal "-1" once Destroy has cleared the node
    /// or when the controller was built without one.
    /// </summary>
    public string referenceID 
    {
        get
        {
            if (_remoteScenarioNode != null)
                return _remoteScenarioNode.reference;
            return "-1";
        }
    }
    
    public syvelin.Eden.SceneGraph.Base nodeBase { get { return _remoteScenarioNode; } }
    
    /// <summary>
    /// Stores the collaborators, then syncs the row with the current edit mode. Every node and row
    /// subscription is made only when both node and row are non-null. In that case the row ends up
    /// showing the node's bold text, timed flag, value, waiting feedback and play mode.
    /// resource_manager is kept for building the icons of list entries, and msSceneController may
    /// be omitted.
    /// </summary>
    public remoteScenarioMVController(		RemoteScenario remoteScenarioNode, 
    									syvelin.Eden.IEveClientController eve,
    									syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioGfx,
										syvelin.Unity.ResourcesManager resource_manager,
    									msSceneController msSceneController = null)
    {
        _remoteScenarioNode = remoteScenarioNode;
        _eve = eve;
        _remoteScenarioGfx = remoteScenarioGfx;
		_msSceneController = msSceneController;
		_resource_manager = resource_manager;
        
		// Called once directly for the current mode, then subscribed for later changes.
		// onChangeEditMode checks the row for null itself, which is why this step can run outside
		// the null guard below.
		onChangeEditMode(msUtility.editMode);
		// Destroy undoes this subscription by removing a newly built delegate. C# delegate removal
		// matches on target and method, so that removal takes off the delegate added here.
		msUtility.onChangeEditMode += new msUtilityEvent(onChangeEditMode);

        
        if (_remoteScenarioNode != null && _remoteScenarioGfx != null)
        {
            _remoteScenarioGfx.baseItemRow.boldText = _remoteScenarioNode.boldText;
            _remoteScenarioNode.onGuiBehaviourChangeCallback += new RemoteScenario.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);        
            _remoteScenarioNode.onValueChangeCallback += new RemoteScenario.PtrOnValueChangeCallback(onValueChangeCallback);
            _remoteScenarioGfx.baseItemRow.isTimed = _remoteScenarioNode.isTimed;
			// Opening the list asks the client controller for the node's logic parameters, then
			// rebuilds the entries from whatever component summaries the node already holds.
			// onValueChangeCallback rebuilds the list again on a later Logic change, provided the
			// node reports the list ready and the list is still active.
			_remoteScenarioGfx.onListButtonClickedCallback += new syvelinGui3dEveRowRemoteScenarioProEvent((sender)=> {
				Debug.Log("OPEN REMOTE SCENARIO LIST");
				_eve.QueryLogicParameter(_remoteScenarioNode);
				if(_remoteScenarioNode.components != null)
				{
					_remoteScenarioGfx.removeItemsToList();
					foreach(RemoteScenarioSummary it in _remoteScenarioNode.components) 
					{
						if(it != null && it.component != null) 
						{
							// CreateGfxComponent returns null for an unsupported type or for an
							// entry it could not build, so such components are skipped instead of
							// leaving an empty entry in the list.
							syvelinIGui3dRemoteScenarioEventSummaryProController n = CreateGfxComponent(it.component, _resource_manager);
							if(n != null) 
							{
								// The delete option on an entry only removes it from the on-screen
								// list. The node keeps the component until the list is closed and
								// the remaining entries are written back.
								n.onOptionClicked = new syvelinGui3dRemoteScenarioEventSummaryProControllerEvent((senders)=> { Debug.Log("REMOVE ITEM " + senders.id); sender.removeItemToList(senders); });
								// Each summary's duration is a count of milliseconds. For example,
								// 1500 becomes a 1.5-second offset on the entry, and the close
								// handler turns it back into 1500.
								n.setOffset(System.TimeSpan.FromMilliseconds( (double)it.duration ));
								sender.addItemToList(n);
							}
						}
					}
					// Play mode is applied again after the entries have been added.
					_remoteScenarioGfx.SetPlayMode(_remoteScenarioNode.playMode);
				}
			});
			// Closing the list writes the visible entries back to the node, unless its recorder
			// state is Unknown. Each entry is matched to a node summary by reference, and the
			// matched component is cloned so the node's own copy stays untouched. The entry's text
			// value is parsed into the clone according to its type, and the entry's offset becomes
			// the new duration. Any exception abandons the whole write and leaves the recorded
			// list as it was.
			_remoteScenarioGfx.onCloseListCallback += new syvelinGui3dEveRowRemoteScenarioProEvent((sender)=> {
				if(_remoteScenarioNode.value != ESceneRecorderState.Unknown)
				{
					System.Collections.Generic.List<syvelinIGui3dBaseController> items = sender.GetItems();
					List<RemoteScenarioSummary> list = new List<RemoteScenarioSummary>();				
					try 
					{
						foreach (syvelinIGui3dRemoteScenarioEventSummaryProController item in items) 
						{							
							// FirstOrDefault takes the first summary whose component reference
							// equals the entry id. With duplicate references, every matching entry
							// maps to that first summary; entries with no match are dropped from
							// the written list.
							RemoteScenarioSummary it = _remoteScenarioNode.components.FirstOrDefault( x => x.component.reference == item.id );
							syvelin.Eden.SceneGraph.Base b = (it != null) ? it.component.Clone() : null;
							if(it != null && b != null) 
							{
								string valueText = item.GetValue();
								Debug.Log("VALUE OF ITEM " + item.id + " is " + valueText);
								TimeSpan oOffset = item.getOffset();
								// Each case parses the text with the number type that the
								// component's SetValue takes: byte for Switch, Pulse, Lock,
								// Shutter, Combo, TimedThermostat, Scenario and Seeker; float for
								// Slider, Tuner and Thermostat; uint for RGBLight. A failed parse
								// leaves the clone at its cloned value, and types with no case
								// here are written back unchanged.
								switch( b.eType ) 
								{
									case syvelin.Eden.SceneGraph.EType.Switch: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as Switch).SetValue( value );
										} break;
									case syvelin.Eden.SceneGraph.EType.Pulse: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as Pulse).SetValue( value );
										} break;
									case syvelin.Eden.SceneGraph.EType.Lock: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as syvelin.Eden.SceneGraph.Lock).SetValue( value );
										} break;
									case syvelin.Eden.SceneGraph.EType.Shutter: {
											byte value = 0;
											// The byte is cast straight to EShutterValue. A C#
											// enum cast accepts any underlying number, so the text
											// "7" is stored as 7 whether or not a named member has
											// that value; Seeker values are cast to ESeekerValue
											// the same way.
											if(byte.TryParse(valueText, out value)) (b as Shutter).SetValue( (EShutterValue) value );
										} break;
										
									case syvelin.Eden.SceneGraph.EType.Combo: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as Combo).SetValue( value );
										} break;
										
									case syvelin.Eden.SceneGraph.EType.Slider: {
											float value = 0;
											if(float.TryParse(valueText, out value)) 
											{
												(b as Slider).SetValue( value );
												Debug.Log(string.Format("set value remote scenario slider to {0}", value));
											}
										} break;                                
									case syvelin.Eden.SceneGraph.EType.Tuner: {
											float value = 0;
											if(float.TryParse(valueText, out value)) (b as Tuner).SetValue( value );
										} break;                                
									case syvelin.Eden.SceneGraph.EType.Thermostat: {
											float value = 0;
											if(float.TryParse(valueText, out value)) (b as Thermostat).SetValue( value );
										} break;                                
									case syvelin.Eden.SceneGraph.EType.TimedThermostat: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as TimedThermostat).SetValue( value );
										} break;
										
									case syvelin.Eden.SceneGraph.EType.Scenario: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as Scenario).SetValue( value );
										} break;
										
									case syvelin.Eden.SceneGraph.EType.RGBLight: {
											uint value = 0;
											if(uint.TryParse(valueText, out value)) (b as RGBLight).SetValue( value );
										} break;
										
									case syvelin.Eden.SceneGraph.EType.Seeker: {
											byte value = 0;
											if(byte.TryParse(valueText, out value)) (b as Seeker).SetValue( (ESeekerValue) value );
										} break;
								}                        
								// The offset's TotalMilliseconds is truncated to int, so 2.5
								// seconds becomes 2500 and any sub-millisecond part is dropped.
								list.Add( new RemoteScenarioSummary() {
									component = b,
									duration = (int) oOffset.TotalMilliseconds
								});
							}
						}
						// The node receives the full replacement list in one call, in the order
						// the entries appear on screen.
						_remoteScenarioNode.UpdateRecordedList( list );
					}
					catch(Exception e) 
					{
						syvelin.Console.WriteLine(e.Message);
					}
				}
			});
			// A state chosen on the row first aborts the scene's recorder, then sets the node's
			// value. setLogBar then moves the global edit mode into or out of Recording to match
			// the new value.
			_remoteScenarioGfx.onValueChangeCallback += new syvelinGui3dEveRowRemoteScenarioProValueEvent((sender, eState)=>{
				ESceneRecorderState newState = sender.GetValue();
                _remoteScenarioNode.scene.sceneRecorder.Abort();
                Debug.Log("CALL SCENE RECORDER ABORT OF REF: --> " + _remoteScenarioNode.reference);
				_remoteScenarioNode.SetValue(newState);
                Debug.Log(string.Format("SET VALUE OF REF: {0} WITH VAL: {1}", _remoteScenarioNode.reference, newState));
				setLogBar();
			});
			// A click on the row's component opens the panel for the current edit mode;
			// onBuildOptions builds it.
			_remoteScenarioGfx.onClickComponentCallback += new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions);
			_remoteScenarioGfx.SetValue( _remoteScenarioNode.value );
			// The feedback bar starts visible if the node is still waiting for a response to an
			// earlier command.
			_remoteScenarioGfx.isFeedbackBarVisible = _remoteScenarioNode.isWaitingResponse;

			// The chosen play mode is written straight to the node; no dispatch to the client
			// controller happens here.
			_remoteScenarioGfx.onPlayModeCallback += new syvelinGui3dEveRowRemoteScenarioProModeEvent((sender, eState)=>{
				_remoteScenarioNode.playMode = eState;
			});
			_remoteScenarioGfx.SetPlayMode(_remoteScenarioNode.playMode);
			
			// The snapshot button sends a RemoteScenario request carrying snapshot=true for this
			// node's reference. This controller attaches no reply handler for it.
			_remoteScenarioGfx.onSnapshotClickedCallback += new syvelinGui3dEveRowRemoteScenarioProEvent((sender) => {
				Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("snapshot", "true");
                LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.RemoteScenario
                                                                            ,ELogicDataTunnelCommandType.Request
                                                                            ,msUtility.InstanceID()
                                                                            ,LogicDataTunnelProtocol.EVELogicID
                                                                            ,_remoteScenarioNode.reference
                                                                            ,parameters);
                msUtility.logicDataTunnelManager().SendMessage(msg);
			});
			
			// Timer changes keep the row's timed flag and any open timer panel current, as done in
			// onTimerChange.
			_remoteScenarioNode.onTimerChangeCallback += new Base.PtrOnTimerChangeCallback(onTimerChange);

			// Runs last, after every handler above is attached, so any GUI-behaviour callback the
			// node raises from it reaches onGuiBehaviourChangeCallback and sets the row's hidden
			// and disabled flags.
			_remoteScenarioNode.ComputeGuiBehaviour();
        }
    }
    
    // ---
    public void Destroy()
    {
        // Detaches from the edit-mode event, the node and the logic tunnel, destroys any open
        // timer or force-timer panel, and drops the references. After this, isValid is false. Each
        // removal builds a new delegate; C# removes a subscription whose target and method match,
        // so this undoes the constructor's subscriptions.
        msUtility.onChangeEditMode -= new msUtilityEvent(onChangeEditMode);
        if(this._remoteScenarioNode != null)
        {
            _remoteScenarioNode.onValueChangeCallback -= new RemoteScenario.PtrOnValueChangeCallback(onValueChangeCallback);
            _remoteScenarioNode.onGuiBehaviourChangeCallback -= new syvelin.Eden.SceneGraph.RemoteScenario.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback);
			_remoteScenarioNode.onTimerChangeCallback -= new Base.PtrOnTimerChangeCallback(onTimerChange);
			if(_remoteScenarioNode.scene != null && _remoteScenarioNode.scene.logicDataTunnel != null) 
			{
				// The tunnel handlers are detached in case a timer, force-timer or calendar panel
				// was still open when the row was destroyed.
				if(_remoteScenarioNode.scene.logicDataTunnel.onValueChangeCallback != null) {
					_remoteScenarioNode.scene.logicDataTunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onCalendarDaysLogicDataMessage);
					_remoteScenarioNode.scene.logicDataTunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onForceTimerLogicDataMessage);
					_remoteScenarioNode.scene.logicDataTunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(onTimerCalendarLogicDataMessage);
				}
			}
        }
        
		// No set message is sent here for an open force-timer or calendar panel; only that panel's
		// back callback sends one.
		if(_timerGfx != null)
		{
			GameObject.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		
		if(_forceTimerGfx != null)
		{
			GameObject.Destroy(_forceTimerGfx.item.gameObject);
			_forceTimerGfx = null;
		}
		
        // These references are cleared last, so any late node callback fails isValid and returns
        // early.
        _eve = null;
        _remoteScenarioNode = null;
        _remoteScenarioGfx = null;
    }
    
    // --
    public void UpdatePresentation() 
    {
        // Forwards a presentation refresh to the row. It does nothing once Destroy has cleared the
        // row.
        if(_remoteScenarioGfx != null) 
        {
            _remoteScenarioGfx.Update();
        }
    }
    
    /// <summary>
    /// Copies the node's hidden and disabled flags onto the row whenever the node recomputes its
    /// GUI behaviour.
    /// </summary>
    void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {
        _remoteScenarioGfx.IsHide = sender.isHide;
        _remoteScenarioGfx.IsDisable = sender.isDisable;
    }
    
    /// <summary>
    /// Handles node value changes according to their origin. On Logic, the row shows the value, its
    /// waiting flag and the matching edit mode, and the list is rebuilt if the node reports it
    /// ready and the list is open. On Model, the value is dispatched to the client controller and
    /// the feedback bar is forced on until a later Logic change sets it from isWaitingResponse.
    /// Other origins are ignored, as is any call after Destroy.
    /// </summary>
    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if(!isValid())
						return;
		
        // The cast yields null for a sender that is not a RemoteScenario; only the Logic branch
        // reads the result.
        RemoteScenario n = sender as RemoteScenario;
		switch(eChanger)
		{
			case EChanger.Logic: 
				logicRespose = true;
                _remoteScenarioGfx.isFeedbackBarVisible = n.isWaitingResponse;
                _remoteScenarioGfx.SetValue(_remoteScenarioNode.value);
				setLogBar();
				// isListReady gates the rebuild. When set, the rebuild replaces the entries drawn
				// when the list opened with those in the node's current summaries.
				if(_remoteScenarioNode.isListReady)
				{
					if(_remoteScenarioNode.components != null)
					{
						if(_remoteScenarioGfx != null && _remoteScenarioGfx.isRemoteScenarioListGfxActive)
						{
							_remoteScenarioGfx.removeItemsToList();							
							foreach(RemoteScenarioSummary it in _remoteScenarioNode.components) 
							{
								if(it != null && it.component != null) 
								{
									syvelinIGui3dRemoteScenarioEventSummaryProController gfx = CreateGfxComponent(it.component, _resource_manager);
									if(gfx != null) 
									{
										// The entry set-up matches the list-open handler: delete
										// removes only the on-screen entry, and the duration
										// becomes a millisecond offset.
										gfx.onOptionClicked = new syvelinGui3dRemoteScenarioEventSummaryProControllerEvent((senders)=> { Debug.Log("REMOVE ITEM " + senders.id); _remoteScenarioGfx.removeItemToList(senders); });
										gfx.setOffset(System.TimeSpan.FromMilliseconds( (double)it.duration ));
										_remoteScenarioGfx.addItemToList(gfx);
									}
								}
							}
							_remoteScenarioGfx.SetPlayMode(_remoteScenarioNode.playMode);
						}
					}
				}
				break;
			// Model changes are pushed through the client controller, and the row shows the new
			// value straight away with the feedback bar marking it as pending.
			case EChanger.Model: 
				_eve.DispatchNodeValue( sender );
				this._remoteScenarioGfx.isFeedbackBarVisible = true;
				this._remoteScenarioGfx.SetValue( _remoteScenarioNode.value );
				break;
		}
    }
    

    /// <summary>
    /// Opens the panel that belongs to the current global edit mode when the row's component is
    /// clicked. Timer opens a weekly timer editor bound to the node's timers, and EditUI opens an
    /// editor with a remove action. ForceTimer and TimerCalendar open a list panel and load it with
    /// a get request on the logic tunnel. Other edit modes do nothing. Each opened panel is sized
    /// to the app area, sits at z -1 and takes the row's layer.
    /// </summary>
    void onBuildOptions()
	{
		switch(msUtility.editMode)
		{
			case EEditMode.Timer:
			{
				// Working copy taken when the panel opens. Every event lambda below edits this
				// copy and then sends the whole edited week with SetTimer.
				this.timers = new syvelin.Eden.SceneWeekTimerCollection( this._remoteScenarioNode.GetTimers() );
				this._timerGfx = msFactory.CreateTimer("_timer_" + this._remoteScenarioGfx.baseItemRow.label);
				// Sized to the app area and pushed to z -1. The screen-change handler repeats the
				// same three steps, so the panel keeps covering the screen after a resize or an
				// alignment change.
				this._timerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
				this._timerGfx.item.AlignToScreen( msScreen.AlignmentMode );
				this._timerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._timerGfx.item.transform.localPosition.x, this._timerGfx.item.transform.localPosition.y, -1f);				
				this._timerGfx.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( (w, h)=>{
					this._timerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
					this._timerGfx.item.AlignToScreen( msScreen.AlignmentMode );
					this._timerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._timerGfx.item.transform.localPosition.x, this._timerGfx.item.transform.localPosition.y, -1f);
				});
				this._timerGfx.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback( (Obj, previousLayer)=>{
					this._timerGfx.item.layer = Obj.layer;
				});
				this._timerGfx.item.onTransparencyCallback += new syvelinOnTransparencyCallback( (transparency)=>{
					this._timerGfx.item.transparency = transparency;
				});
				
				this._timerGfx.item.layer = this._remoteScenarioGfx.item.layer;

				this._timerGfx.label = this._remoteScenarioGfx.baseItemRow.label;
				// Event modes offered in the panel follow msUtility.isSunriseSunsetPresent.
				this._timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

				// Adds one tab per week name held by the node's timers. currentTimer is then the
				// index passed to timers.GetTimerWeekByIndex in every handler; a value below 0
				// makes each handler do nothing.
				foreach(string s in _remoteScenarioNode.GetTimers().GetAllTimersWeekNames())
				{			
					// Add Timer with week name
					this._timerGfx.AddTimer(s);
				}

				this._timerGfx.currentTimer = 0;

				
				// Fills the panel for the selected week and days mask. Each stored event becomes a
				// summary holding a stopped clone of this row. Bit 0x80 of the event's mask is
				// passed inverted as the last AddEvent argument, so a mask of 0x81 gives false and
				// 0x01 gives true. The event object is stored as user data so later edits can find
				// and replace it.
				syvelinGui3dEveTimerProControllerEvent onDayChanged = (sender)=>{
					if(sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							List<SceneWeekTimer.Event> container = timer.GetEventsByDaysMask((byte)sender.currentDayMask);
							for(int i = 0; i < container.Count; i++)
							{
								SceneWeekTimer.Event e = container[i];
								syvelinIGui3dEveEventSummaryProController summaryEvent = sender.AddEvent(e.daysMask, e.hour, e.minutes, e.mode, ((e.daysMask & 0x80) == 0x80) ? false : true);
								sender.SetEventUserData( summaryEvent, e );
								syvelinIGui3dEveRowRemoteScenarioProController gfxRow = this.CloneComponent();
								gfxRow.SetValue( ESceneRecorderState.Stop );
								summaryEvent.AddComponent( gfxRow );
								summaryEvent.Update();
							}
						}
					}
				};
				// The same fill routine serves both a day change and a rebuild request.
				this._timerGfx.onDayCallback += onDayChanged;
				this._timerGfx.onDayRebuildCallback += onDayChanged;
				// A new summary becomes a timer event. Its day bits are kept and 0x80 is set
				// unless the summary is disabled, so days 0x05 enabled give 0x85, while disabled
				// they stay 0x05. The event is added with the fixed value string "1", linked to
				// the summary, and the whole week is sent to the node.
				this._timerGfx.onCreateEventSummary += new syvelinGui3dEveTimerProControllerEventChange( (sender, summary)=>{
					if(sender.currentTimer > -1)
					{
						byte default_params = (byte)summary.maskDays;
						default_params |= (byte)(((summary.disable)? 0x00 : 0x80));
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							SceneWeekTimer.Event oEvent = timer.AddEvent(summary.hours, summary.minutes, (byte)(0), default_params, summary.mode, (1).ToString());
							sender.SetEventUserData(summary, oEvent);
							_remoteScenarioNode.SetTimer( timer );
						}
					}
				});
				// Removal uses the event stored as the summary's user data; a summary without one
				// changes nothing.
				this._timerGfx.onEventRemoveCallback += new syvelinGui3dEveTimerProControllerEventChange((sender, summary)=>{
					if(sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null)
							{
								timer.RemoveEvent(oEvent);
								_remoteScenarioNode.SetTimer( timer );
							}
						}
					}
				});
				// Events are replaced rather than edited in place: the old one is removed and a
				// new one added with the edited time and days. The summary is relinked to the new
				// object so the next edit finds it. The 0x80 bit follows the summary's disabled
				// flag; for example, edit mask 0x83 on a disabled summary becomes 0x03. The new
				// event's value string is "1".
				this._timerGfx.onEventEditCallback += new syvelinGui3dEveTimerProControllerEventEdit((sender, edit, summary) => {
					if(sender.currentTimer > -1)
					{
						int default_params = edit.maskDays;// 0x80 -> Activate or disable ; 0x7F -> 0111 1111 -> time mask
						if(summary.disable)
						{
							default_params &= ~0x80;
						} else {
							default_params |= 0x80;// Set Activate Bit.
						}

						SceneWeekTimer oScTimer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(oScTimer != null)
						{
							SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null)
							{
								string value = oEvent.value;
								oScTimer.RemoveEvent(oEvent);
								SceneWeekTimer.Event newOEvent = oScTimer.AddEvent(edit.hours, edit.minutes, (byte)(0), (byte)default_params, summary.mode, (1).ToString());
								sender.SetEventUserData(summary, newOEvent);
								_remoteScenarioNode.SetTimer( oScTimer );
							}
						}
					}
				});
				// A value edit keeps the stored hour, minutes and mask and takes only the
				// summary's mode. The replacement again carries the value string "1".
				this._timerGfx.onEventEditValueCallback += new syvelinGui3dEveTimerProControllerEventChange((sender, summary)=>{
					if(sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null)
							{
								byte hour = oEvent.hour;
								byte minutes = oEvent.minutes;
								byte daysMask = oEvent.daysMask;
								timer.RemoveEvent(oEvent);
								SceneWeekTimer.Event newOEvent = timer.AddEvent(hour, minutes, (byte)(0), daysMask, summary.mode, (1).ToString());
								sender.SetEventUserData(summary, newOEvent);
								_remoteScenarioNode.SetTimer( timer );
							}
						}
					}
				});
				// Toggling an event rebuilds it from the summary's current time, days and mode,
				// with bit 0x80 set from its disabled flag, and keeps the old event's value
				// string.
				this._timerGfx.onEventStateCallback += new syvelinGui3dEveTimerProControllerEventChange( (sender, summary)=>{
					if(sender.currentTimer > -1)
					{ 
						int default_params = summary.maskDays;// gfx days mask
						if(summary.disable)
						{
							default_params &= ~0x80;
						} else {
							default_params |= 0x80;// Set Activate Bit.
						}
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null)
							{
								string value = oEvent.value;
								timer.RemoveEvent(oEvent);
								SceneWeekTimer.Event newOEvent = timer.AddEvent(summary.hours, summary.minutes, (byte)0, (byte)default_params, summary.mode, value);
								sender.SetEventUserData(summary, newOEvent);
								_remoteScenarioNode.SetTimer( timer );
							}
						}
					}
				});
				// A mode change rebuilds the event the same way as a state toggle: time, days, bit
				// 0x80 and mode come from the summary, and the value string comes from the old
				// event.
				this._timerGfx.onEventModeCallback += new syvelinGui3dEveTimerProControllerEventChange( (sender, summary)=>{
					if(sender.currentTimer > -1)
					{ 
						int default_params = summary.maskDays;// gfx days mask
						if(summary.disable)
						{
							default_params &= ~0x80;
						} else {
							default_params |= 0x80;// Set Activate Bit.
						}
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if(timer != null)
						{
							SceneWeekTimer.Event oEvent = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if(oEvent != null)
							{
								string value = oEvent.value;
								timer.RemoveEvent(oEvent);
								SceneWeekTimer.Event newOEvent = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)default_params, summary.mode, value);
								sender.SetEventUserData(summary, newOEvent);
								_remoteScenarioNode.SetTimer( timer );
							}
						}
					}
				});
				// Going back detaches the calendar-days handler before destroying the panel, so
				// later tunnel messages no longer reach it. The try guards a missing scene or
				// tunnel, and the panel is destroyed even when detaching fails. Timer edits were
				// already sent one at a time, so nothing is sent here.
				this._timerGfx.onBackCallback = (sender)=>{
				    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel;
				    try
				    {
				        tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
				        tunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onCalendarDaysLogicDataMessage);
				    }
				    catch(Exception e)
				    {
				        UnityEngine.Debug.Log(e.Message);
				    }
					GameObject.Destroy(sender.item.gameObject);
					this._timerGfx = null;
				};

				// Sends the calendar selection under days_set as a JSON-style array of
				// invariant-culture date strings. Two dates give ["d1","d2"]: each date is
				// appended with a trailing comma, and the last comma is cut when there was at
				// least one date. An empty selection gives [].
				this._timerGfx.onCalendarDaysChangeCallback += new syvelinGui3dEveTimerProControllerEvent( (sender)=>{
					DateTime[] dates = sender.selectedDateInCalendar;
					string days = "[";
					for(int i = 0; i < dates.Length; i++)
					{
					    days += "\"" + dates[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + "\",";
					}
					if(dates != null && dates.Length > 0)
					{
					    days = days.Substring(0, days.Length - 1);
					}
					days+="]";
                    Dictionary<string, string> query=new Dictionary<string, string>();
                    query.Add("days_set", days);
					LogicDataTunnelProtocol daysMsg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.Timer
                                                                        ,ELogicDataTunnelCommandType.Request
                                                                        ,msUtility.InstanceID()
                                                                        ,LogicDataTunnelProtocol.EVELogicID
                                                                        ,_remoteScenarioNode.reference
                                                                        ,query);
                    msUtility.logicDataTunnelManager().SendMessage(daysMsg);
				});

				// A single event editor is created for the panel, left hidden, and placed 0.1 in
				// front of the timer panel: z -1.1 with the panel at -1. Both its back and delete
				// actions hide it again.
				syvelinIGui3dEventProController oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
				oEventGfx.onBackCallback += (senders)=>{
					int mask = senders.maskDays;
					string daysMask = "";
					if((mask & 1) == 1)         daysMask += "MO ";
					if((mask & 2) == 2)         daysMask += "TU ";
					if((mask & 4) == 4)         daysMask += "WE ";
					if((mask & 8) == 8)         daysMask += "TH ";
					if((mask & 16) == 16)       daysMask += "FR ";
					if((mask & 32) == 32)       daysMask += "SA ";
					if((mask & 64) == 64)       daysMask += "SU ";
					oEventGfx.item.Show(false, true, 0f, true); 
				};
				oEventGfx.onDeleteCallback += (senders)=> { oEventGfx.item.Show(false, true, 0f, true); };
				oEventGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
				oEventGfx.item.AlignToScreen( msScreen.AlignmentMode );
				oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, this._timerGfx.item.transform.localPosition.z - 0.1f);
				oEventGfx.item.onScreenChangedCallback = (w, h) => { 
				    oEventGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight); 
				    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
				    oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, this._timerGfx.item.transform.localPosition.z - 0.1f);
				};
		        oEventGfx.item.isActive = false;
				this._timerGfx.SetEventController( oEventGfx );
				oEventGfx.Update();

				// Today is selected first, then the panel's events are cleared and regenerated so
				// the list matches the selected day.
				this._timerGfx.SelectToday();
				// generate entries.
				this._timerGfx.RemoveAllEvents();
                this._timerGfx.DispatchEvents();
				this._timerGfx.Update();

				try 
				{
				    // The days handler is attached before the days_get request goes out, so the
				    // response can reach it. A missing scene or tunnel is only logged, and the
				    // request is still sent.
				    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
				    tunnel.onValueChangeCallback += new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onCalendarDaysLogicDataMessage);
				}
				catch(Exception e)
				{
				    UnityEngine.Debug.Log(e.Message);
				}



				// query.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // An empty days_get asks the logic side for the stored calendar days;
                // onCalendarDaysLogicDataMessage loads the reply into the panel.
                parameters.Add("days_get", "");
                LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.Timer
                                                                        ,ELogicDataTunnelCommandType.Request
                                                                        ,msUtility.InstanceID()
                                                                        ,LogicDataTunnelProtocol.EVELogicID
                                                                        ,_remoteScenarioNode.reference
                                                                        ,parameters);
                msUtility.logicDataTunnelManager().SendMessage(msg);
			}
				break;
            
			case EEditMode.EditUI:
				{
					// The editor is built around this node and row. Its remove action takes the
					// node out of its parent and, if a scene controller was given, refreshes that
					// controller's current node view.
					editUIMVController editUIMV = new editUIMVController(this._remoteScenarioNode, this._remoteScenarioGfx, true);
					editUIMV.onRemoveClicked = new editorUIMVControllerActionEvent((sender)=>{
						this._remoteScenarioNode.parent.RemoveChild( this._remoteScenarioNode );
						if(this._msSceneController != null)
						{
							this._msSceneController.RefreshCurrentNode();
						}
					});
				}
				break;
			case EEditMode.ForceTimer:
			{
				// The force-timer panel gets a fixed name and is laid out like the timer panel:
				// full screen at z -1, and laid out again on screen changes.
				this._forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
				this._forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);

				this._forceTimerGfx.item.AlignToScreen( msScreen.AlignmentMode );
				this._forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._forceTimerGfx.item.transform.localPosition.x, this._forceTimerGfx.item.transform.localPosition.y, -1f);
				this._forceTimerGfx.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( (w, h)=>{
					this._forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
					this._forceTimerGfx.item.AlignToScreen( msScreen.AlignmentMode );
					this._forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._forceTimerGfx.item.transform.localPosition.x, this._forceTimerGfx.item.transform.localPosition.y, -1f);
				});
				this._forceTimerGfx.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback( (Obj, previousLayer)=>{
					this._forceTimerGfx.item.layer = Obj.layer;
				});
				this._forceTimerGfx.item.onTransparencyCallback += new syvelinOnTransparencyCallback( (transparency)=>{
					this._forceTimerGfx.item.transparency = transparency;
				});
				
				this._forceTimerGfx.item.layer = this._remoteScenarioGfx.item.layer;
				this._forceTimerGfx.label = this._remoteScenarioGfx.baseItemRow.label;
				// Back sends the whole list in one set request. Every row is stamped with this
				// node's reference, serialized with ForceTimerModel.ToJSON, and sent as a
				// ForceTimer request. The panel is then destroyed, the field cleared and the
				// response handler detached; a detach failure is only logged.
				this._forceTimerGfx.onBackCallback = (sender)=>{
				    List<ForceTimerModel> items = sender.GetData();
				    foreach(ForceTimerModel it in items)
				    { 
                        it.ComponentID = this._remoteScenarioNode.reference;
				    }
				    string value = ForceTimerModel.ToJSON(items);


                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("set", value);
                    LogicDataTunnelProtocol setMsg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.ForceTimer
                                                                                ,ELogicDataTunnelCommandType.Request
                                                                                ,msUtility.InstanceID()
                                                                                ,LogicDataTunnelProtocol.EVELogicID
                                                                                ,_remoteScenarioNode.reference
                                                                                ,parameters);
                    msUtility.logicDataTunnelManager().SendMessage(setMsg);


					GameObject.Destroy(this._forceTimerGfx.item.gameObject);
					this._forceTimerGfx = null;
					try 
					{
					    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
					    tunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onForceTimerLogicDataMessage);
					}
					catch(Exception e)
					{
					    UnityEngine.Debug.Log(e.Message);
					}
				};
				// Add appends a start-and-end-date row holding a stopped clone of this row. The
				// row stays local until back sends the list.
				this._forceTimerGfx.onAddCallback = (sender)=>{
					syvelinIGui3dEveRowForceTimerProController forceTimerItem = this._forceTimerGfx.addEvent( EForceTimerRowStyle.StartEndDate );
					syvelinIGui3dEveRowRemoteScenarioProController gfxRow = CloneComponent();
					gfxRow.SetValue( ESceneRecorderState.Stop );
					forceTimerItem.AddComponent( gfxRow );
					forceTimerItem.Update();
				};

				try 
				{
				    // Attached before the get request, so the reply can fill the panel; a missing
				    // scene or tunnel is only logged.
				    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
				    tunnel.onValueChangeCallback += new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onForceTimerLogicDataMessage);
				}
				catch(Exception e)
				{
				    UnityEngine.Debug.Log(e.Message);
				}
				
                Dictionary<string, string> query=new Dictionary<string, string>();
                // An empty get asks for the stored entries. onForceTimerLogicDataMessage then
                // clears the panel and rebuilds one row per entry.
                query.Add("get", "");
                LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.ForceTimer
                                                                            ,ELogicDataTunnelCommandType.Request
                                                                            ,msUtility.InstanceID()
                                                                            ,LogicDataTunnelProtocol.EVELogicID
                                                                            ,_remoteScenarioNode.reference
                                                                            ,query);
                msUtility.logicDataTunnelManager().SendMessage(msg);
			}
				break;
                
			case EEditMode.TimerCalendar:
			{
				// Uses the same panel type and flow as ForceTimer, but under the TimerCalendar
				// plugin type and with start-date-only rows. It reuses the _forceTimerGfx field.
				this._forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
				this._forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);

				this._forceTimerGfx.item.AlignToScreen( msScreen.AlignmentMode );
				this._forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._forceTimerGfx.item.transform.localPosition.x, this._forceTimerGfx.item.transform.localPosition.y, -1f);
				this._forceTimerGfx.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback( (w, h)=>{
					this._forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
					this._forceTimerGfx.item.AlignToScreen( msScreen.AlignmentMode );
					this._forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(this._forceTimerGfx.item.transform.localPosition.x, this._forceTimerGfx.item.transform.localPosition.y, -1f);
				});
				this._forceTimerGfx.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback( (Obj, previousLayer)=>{
					this._forceTimerGfx.item.layer = Obj.layer;
				});
				this._forceTimerGfx.item.onTransparencyCallback += new syvelinOnTransparencyCallback( (transparency)=>{
					this._forceTimerGfx.item.transparency = transparency;
				});
				
				this._forceTimerGfx.item.layer = this._remoteScenarioGfx.item.layer;
				this._forceTimerGfx.label = this._remoteScenarioGfx.baseItemRow.label;
				// Back sends the rows as a TimerCalendar set request, each stamped with this
				// node's reference, then destroys the panel and detaches the calendar response
				// handler.
				this._forceTimerGfx.onBackCallback = (sender)=>{
				    List<ForceTimerModel> items = sender.GetData();
				    foreach(ForceTimerModel it in items)
				    { 
                        it.ComponentID = this._remoteScenarioNode.reference;
				    }
				    string value = ForceTimerModel.ToJSON(items);

                    Dictionary<string, string> parameters = new Dictionary<string, string>();
                    parameters.Add("set", value);
                    LogicDataTunnelProtocol setMsg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.TimerCalendar
                                                                                ,ELogicDataTunnelCommandType.Request
                                                                                ,msUtility.InstanceID()
                                                                                ,LogicDataTunnelProtocol.EVELogicID
                                                                                ,_remoteScenarioNode.reference
                                                                                ,parameters);
                    msUtility.logicDataTunnelManager().SendMessage(setMsg);


					GameObject.Destroy(this._forceTimerGfx.item.gameObject);
					this._forceTimerGfx = null;
					try 
					{
					    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
					    tunnel.onValueChangeCallback -= new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onTimerCalendarLogicDataMessage);
					}
					catch(Exception e)
					{
					    UnityEngine.Debug.Log(e.Message);
					}
				};
				this._forceTimerGfx.onAddCallback = (sender)=>{
					// New rows use the start-date-only style and hold a stopped clone of this row.
					syvelinIGui3dEveRowForceTimerProController forceTimerItem = this._forceTimerGfx.addEvent( EForceTimerRowStyle.StartDate );
					syvelinIGui3dEveRowRemoteScenarioProController gfxRow = CloneComponent();
					gfxRow.SetValue( ESceneRecorderState.Stop );
					forceTimerItem.AddComponent( gfxRow );
					forceTimerItem.Update();
				};

				try 
				{
				    syvelin.Eden.SceneGraph.LogicDataTunnel tunnel = this._remoteScenarioNode.scene.logicDataTunnel;
				    tunnel.onValueChangeCallback += new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onTimerCalendarLogicDataMessage);
				}
				catch(Exception e)
				{
				    UnityEngine.Debug.Log(e.Message);
				}
				
                // The reply to this empty get is handled by onTimerCalendarLogicDataMessage.
                Dictionary<string, string> query=new Dictionary<string, string>();
                query.Add("get", "");
                LogicDataTunnelProtocol msg = new LogicDataTunnelProtocol(    ELogicDataTunnelPluginType.TimerCalendar
                                                                            ,ELogicDataTunnelCommandType.Request
                                                                            ,msUtility.InstanceID()
                                                                            ,LogicDataTunnelProtocol.EVELogicID
                                                                            ,_remoteScenarioNode.reference
                                                                            ,query);
                msUtility.logicDataTunnelManager().SendMessage(msg);
			}
				break;
        }
    }
    
    /// <summary>
    /// Handles a change to one of the node's weekly timers. The row's timed flag and the open
    /// panel's feedback bar follow the node first. A Logic change then replaces the working timer
    /// copy and regenerates the panel's events, while a Model change is sent to the client
    /// controller. Other origins only update the flags.
    /// </summary>
    void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
    {
		this._remoteScenarioGfx.baseItemRow.isTimed = this._remoteScenarioNode.isTimed;
		if(this._timerGfx != null)
		{
			// The bar shows while the node reports that it is waiting for a response about this
			// particular timer.
			this._timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);                        
		}
		switch(eChanger)
		{
			case EChanger.Logic:
				// The working copy is rebuilt from the node, so the panel's handlers, which look
				// weeks up by index, work on the newest data.
				this.timers = new syvelin.Eden.SceneWeekTimerCollection( sender.GetTimers() );
				if(this._timerGfx != null)
				{
					this._timerGfx.RemoveAllEvents();
					this._timerGfx.DispatchEvents();
					this._timerGfx.Update();
				}				
				break;
			case EChanger.Model:
				this._eve.DispatchTimer( oTimer );
				break;
		}
	}
        
	/// <summary>
	/// Builds a stand-alone copy of this row for use inside timer summaries and force-timer rows,
	/// with the same label, icon and current value, no background and summary style. Every caller
	/// sets its value to Stop after cloning.
	/// </summary>
	syvelinIGui3dEveRowRemoteScenarioProController CloneComponent()
	{
		syvelinIGui3dEveRowRemoteScenarioProController gfxRow = msFactory.CreateRemoteScenario(_remoteScenarioGfx.baseItemRow.label);
		gfxRow.SetIcon(_remoteScenarioGfx.GetIcon());
		gfxRow.SetValue(_remoteScenarioGfx.GetValue());
		gfxRow.baseItemRow.withoutBackground = true;
		gfxRow.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return gfxRow;
	}		

	/// <summary>
	/// Keeps the global edit mode in step with the node's recorder state. A Recording value
	/// switches the home state and edit mode to Recording. Any other value switches them back to
	/// Normal only when the mode is currently Recording, so other modes such as Timer are left
	/// alone. Does nothing without a node.
	/// </summary>
	void setLogBar()
	{
		if(_remoteScenarioNode != null)
		{
			if(_remoteScenarioNode.value == ESceneRecorderState.Recording)
			{
				msUtility.SetHomeState(EEditMode.Recording);
				msUtility.editMode = EEditMode.Recording;
			} 
			else 
			{
				if(msUtility.editMode == EEditMode.Recording) 
				{
					msUtility.SetHomeState(EEditMode.Normal);
					msUtility.editMode = EEditMode.Normal;
				}                
			}        
		}
	}        
	  
	/// <summary>
	/// Called on each global edit-mode change. The confirm-action bar is hidden in every mode.
	/// Info, Normal and Recording turn the row's timer mode off, while Timer, EditUI, ForceTimer,
	/// Favorites and TimerCalendar turn it on. Modes not listed only hide the bar.
	/// </summary>
	void onChangeEditMode(EEditMode mode)
	{
		// Reset every time
		if(_remoteScenarioGfx != null) { _remoteScenarioGfx.baseItemRow.isConfirmActionBarVisible = false; }
		switch(mode) 
		{
			case EEditMode.Info:
				if(_remoteScenarioGfx != null) {
                _remoteScenarioGfx.isTimerMode = false;}
				break;
			case EEditMode.Normal:
				if(_remoteScenarioGfx != null) {
					_remoteScenarioGfx.isTimerMode = false;
					// Returning to Normal while the row still shows Recording turns the row to
					// Stop and sets Normal as the edit mode again.
					if(_remoteScenarioGfx.GetValue() == ESceneRecorderState.Recording) { _remoteScenarioGfx.SetValue( ESceneRecorderState.Stop ); msUtility.editMode = EEditMode.Normal; }
				}
				break;
			case EEditMode.Recording:
				if(_remoteScenarioGfx != null) {
					_remoteScenarioGfx.isTimerMode = false;
				}
                break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
								
			case EEditMode.ForceTimer:
			case EEditMode.Favorites:
			case EEditMode.TimerCalendar:				
				if(_remoteScenarioGfx != null) { _remoteScenarioGfx.isTimerMode = true; }
				break;
		}
	}
	            
            
	// --
	bool isValid()
	{return ((this._remoteScenarioGfx != null)&&(this._eve != null)&&(this._remoteScenarioNode != null));}
	
	// --
	syvelinIGui3dRemoteScenarioEventSummaryProController CreateGfxComponent(Base node, ResourcesManager m_resources)
	{
		// oResult turns true only when a type case finishes building its control. The container
		// made below gets the node's reference as its id, which the close handler uses to match
		// entries back to summaries, plus a delete icon. Any failure or unsupported type destroys
		// the container and returns null.
		bool oResult = false;
		syvelinIGui3dRemoteScenarioEventSummaryProController oGfx = msFactory.CreateRemoteScenarioEventSummary("");
		oGfx.item.name = "event_summary_" + node.name;
		oGfx.id = node.reference;
		oGfx.setOptionIcon( IconModel.DeleteIcon );
		oGfx.componentLabel = node.name;
		try
		{
			// Each supported type has its own try, so an error in one case is logged with that
			// type's name. The outer catch swallows anything else, and both paths leave oResult
			// false.
			switch(node.eType)
			{
				case  syvelin.Eden.SceneGraph.EType.Switch: {
						try
						{
							Switch oSwitch = node as Switch;
							if(oSwitch != null)
							{
								// Switch icons come in pairs: icons[0] is the off image and
								// icons[1] the on image. Off defaults to white and on to the
								// skin's selection colour, unless the icon enables its own colour.
								// offIcon carries both states; onIcon carries only the on state,
								// with an empty second state.
								IconModel offIcon = new IconModel();
								IconModel onIcon = new IconModel();
								Texture2D offTexture = m_resources.GetTexture2D( oSwitch.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oSwitch.icons[1].srcId );
								Vector3 offSize = new Vector3(oSwitch.icons[0].textureTransform.size[0], oSwitch.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oSwitch.icons[0].textureTransform.offset[0], oSwitch.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oSwitch.icons[1].textureTransform.size[0], oSwitch.icons[1].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oSwitch.icons[1].textureTransform.offset[0], oSwitch.icons[1].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oSwitch.icons[0].enableColors) { offIconColor = new Color32(oSwitch.icons[0].color.r, oSwitch.icons[0].color.g, oSwitch.icons[0].color.b, oSwitch.icons[0].color.a); }
								if(oSwitch.icons[1].enableColors) { onIconColor = new Color32(oSwitch.icons[1].color.r, oSwitch.icons[1].color.g, oSwitch.icons[1].color.b, oSwitch.icons[1].color.a); }
								offIcon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								onIcon.Init(onTexture, onSize, onOffset, onIconColor, null, Vector3.one, Vector3.zero, Color.clear);
								
								syvelinIGui3dEveRowSwitchProController oControl = msFactory.CreateSwitch(oSwitch.name);									
								oControl.SetIcon( offIcon, onIcon );
								// Only a value of exactly 1 shows as on; any other byte shows off.
								oControl.SetValue((oSwitch.value == 1)? true : false);
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Switch]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Pulse: {
						try
						{
							// Pulse builds a single icon holding both images, coloured the same
							// way as Switch, and shows on only for value 1.
							Pulse oPulse = node as Pulse;
							if(oPulse != null)
							{
								IconModel icon = new IconModel();
								Texture2D offTexture = m_resources.GetTexture2D( oPulse.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oPulse.icons[1].srcId );
								Vector3 offSize = new Vector3(oPulse.icons[0].textureTransform.size[0], oPulse.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oPulse.icons[0].textureTransform.offset[0], oPulse.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oPulse.icons[1].textureTransform.size[0], oPulse.icons[1].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oPulse.icons[1].textureTransform.offset[0], oPulse.icons[1].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oPulse.icons[0].enableColors) { offIconColor = new Color32(oPulse.icons[0].color.r, oPulse.icons[0].color.g, oPulse.icons[0].color.b, oPulse.icons[0].color.a); }
								if(oPulse.icons[1].enableColors) { onIconColor = new Color32(oPulse.icons[1].color.r, oPulse.icons[1].color.g, oPulse.icons[1].color.b, oPulse.icons[1].color.a); }
								icon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								
								syvelinIGui3dEveRowPulseProController oControl = msFactory.CreatePulse(oPulse.name);									
								oControl.SetIcon( icon );
								oControl.SetValue((oPulse.value == 1)? true : false);
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                                
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Pulse]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Lock: {
						try
						{
							// Lock builds its icon like Pulse and also shows on only for value 1.
							Lock oLock = node as Lock;
							if(oLock != null)
							{
								IconModel icon = new IconModel();
								Texture2D offTexture = m_resources.GetTexture2D( oLock.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oLock.icons[1].srcId );
								Vector3 offSize = new Vector3(oLock.icons[0].textureTransform.size[0], oLock.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oLock.icons[0].textureTransform.offset[0], oLock.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oLock.icons[1].textureTransform.size[0], oLock.icons[1].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oLock.icons[1].textureTransform.offset[0], oLock.icons[1].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oLock.icons[0].enableColors) { offIconColor = new Color32(oLock.icons[0].color.r, oLock.icons[0].color.g, oLock.icons[0].color.b, oLock.icons[0].color.a); }
								if(oLock.icons[1].enableColors) { onIconColor = new Color32(oLock.icons[1].color.r, oLock.icons[1].color.g, oLock.icons[1].color.b, oLock.icons[1].color.a); }
								icon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								
								syvelinIGui3dEveRowLockProController oControl = msFactory.CreateLock(oLock.name);									
								oControl.SetIcon( icon );
								oControl.SetValue((oLock.value == 1)? true : false);
                                oControl.baseItemRow.withoutBackground = true;
								// The lock's password is handed to the control as the hash
								// returned by msUtility.CalculateMD5Hash, not as the stored text.
								oControl.password = msUtility.CalculateMD5Hash(oLock.password);
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Lock]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Shutter: {
						try
						{
							Shutter oShutter = node as Shutter;
							if(oShutter != null)
							{                        
								IconModel open = null;
								IconModel stop = null;
								IconModel close = null;
								// Icons are read by position: index 0 is open, 1 close and 2 stop.
								// Each pairs the plain texture with the texture named srcId plus
								// _selected. The selected colour is the icon's own when enabled,
								// otherwise the skin's eve selection colour. Missing positions
								// leave that icon null.
								List<Icon> lic = oShutter.icons;
								for(int i = 0; i < lic.Count; i++)
								{
									if(i == 0)
									{
										open = new IconModel();                            
										if(lic[i].enableColors)
										{
											open.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												new Color32(lic[i].color.r, lic[i].color.g, lic[i].color.b, lic[i].color.a));
										}
										else
										{
											open.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
										}
									} else if(i == 2)
									{
										stop = new IconModel();                            
										if(lic[i].enableColors)
										{
											stop.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												new Color32(lic[i].color.r, lic[i].color.g, lic[i].color.b, lic[i].color.a));
										}
										else
										{
											stop.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
										}
									} else if(i == 1)
									{
										close = new IconModel();
										if(lic[i].enableColors)
										{
											close.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												new Color32(lic[i].color.r, lic[i].color.g, lic[i].color.b, lic[i].color.a));
										}
										else
										{
											close.Init(m_resources.GetTexture2D(lic[i].srcId), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)Color.white,
												m_resources.GetTexture2D(lic[i].srcId + "_selected"), 
												new Vector3(lic[i].textureTransform.size[0], lic[i].textureTransform.size[1]), 
												new Vector3(lic[i].textureTransform.offset[0], lic[i].textureTransform.offset[1]), 
												(Color32)syvelin.Unity.Gui.System.skin.eveSelectionColor);
										}
									}
								}
								syvelinIGui3dEveRowShutterProController oControl = msFactory.CreateShutter(oShutter.name);
								// The shutter state picks both the highlighted side and the
								// numeric control value. Close gives left and 1, Stop gives centre
								// and 2, Open gives right and 3, and any other state falls back to
								// centre and 2.
								int value = -1;
								if(oShutter.value == syvelin.Eden.SceneGraph.EShutterValue.Stop)
								{
									oControl.SetIcons( open, close, stop, EShutterState.center);
									value = 2;
								} else if(oShutter.value == syvelin.Eden.SceneGraph.EShutterValue.Close)
								{
									oControl.SetIcons( open, close, stop, EShutterState.left);
									value = 1;
								} else if(oShutter.value == syvelin.Eden.SceneGraph.EShutterValue.Open) {
									oControl.SetIcons( open, close, stop, EShutterState.right);
									value = 3;
								} else {
									oControl.SetIcons( open, close, stop, EShutterState.center);
									value = 2;
								}
								oControl.SetValue(value);
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.isTimerRow = true;
								oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Shutter]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Combo: {
						try
						{
							Combo oCombo = node as Combo;
							if(oCombo != null)
							{
								syvelinIGui3dEveRowDropDownProController oControl = msFactory.CreateDropDown(oCombo.name);
								oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
								oControl.Update();
								// Adds one item per description, using icon i for description i,
								// so a shorter icon list throws and the case is logged. In map
								// style the item text is left empty and the drop-down arrow is
								// hidden.
								for(int i = 0; i < oCombo.descriptions.Count; i++)
								{	
									Texture2D icon = _resource_manager.GetTexture2D(oCombo.icons[i].srcId);
									Color32 iconcolor;
									if(oCombo.icons[i].enableColors) 
									{
										iconcolor = new Color32(oCombo.icons[i].color.r, oCombo.icons[i].color.g, oCombo.icons[i].color.b, oCombo.icons[i].color.a);
									}
									else 
									{
										iconcolor = (Color32)Color.white;
									}
									if(oCombo.scene.isGuiMapStyle)
									{
										oControl.DisableDropDownArrow (true);
										oControl.AddItem("", iconcolor, icon, msUtility.textureTransform(oCombo.icons[i].textureTransform.size, oCombo.icons[i].textureTransform.offset));
									}
									else
									{
										oControl.AddItem(oCombo.descriptions[i], iconcolor, icon, msUtility.textureTransform(oCombo.icons[i].textureTransform.size, oCombo.icons[i].textureTransform.offset));
									}
								}
                                oControl.baseItemRow.withoutBackground = true;
								// The combo's value is used directly as the selected item index.
								oControl.selectedItem = oCombo.value;
								oControl.Update();
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [DropDown]: " + e.Message);
						}
					} break;

				case  syvelin.Eden.SceneGraph.EType.Slider: {
						try
						{
							Slider oSlider = node as Slider;
							if(oSlider != null)
							{
								syvelinIGui3dEveRowSliderProController oControl = msFactory.CreateSlider(oSlider.name);
								oControl.digits = oSlider.digits;
								oControl.suffix = oSlider.suffix;
								oControl.max = oSlider.max;
								oControl.min = oSlider.min;
								oControl.step = oSlider.step;
								oControl.zHeigthNumericPad = -2f;
                                oControl.baseItemRow.withoutBackground = true;
								oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
								// The node's slider value is a 0-to-1 fraction mapped onto
								// min..max: with min 10, max 30 and value 0.25 the control shows
								// 15. Mathf.Lerp clamps the fraction, so values outside 0..1 show
								// as min or max.
								oControl.SetValue( Mathf.Lerp(oSlider.min, oSlider.max, oSlider.value) );
								oControl.Update();
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Slider]: " + e.Message);
						}
					} break;

				case  syvelin.Eden.SceneGraph.EType.Tuner: {
						try
						{
							Tuner oTuner = node as Tuner;
							if(oTuner != null)
							{
								syvelinIGui3dEveRowTunerProController oControl = msFactory.CreateTuner(oTuner.name);
								oControl.increment = oTuner.step;
								oControl.maxValue = oTuner.max;
								oControl.minValue = oTuner.min;
								oControl.numberOfDigit = oTuner.digits;
								// A non-empty TextFormat replaces the suffix as the display
								// format. Either way, the value is rounded with RoundWithStep
								// using the tuner's step and digits.
								if(oTuner.TextFormat.Count > 0)
								{
									oControl.TextFormat = msUtility.AsMSTextFormat(oTuner.TextFormat);
									oControl.SetValue( msUtility.RoundWithStep(oTuner.value, oTuner.step, oTuner.digits) );
								} 
								else 
								{
									oControl.measurementUnit = oTuner.suffix;
									oControl.SetValue( msUtility.RoundWithStep(oTuner.value, oTuner.step, oTuner.digits) );
								}
								oControl.zHeigthNumericPad = -2f;
                                oControl.baseItemRow.withoutBackground = true;
								oControl.isTimerRow = true;
								oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Tuner]: " + e.Message);
						}
					} break;

				case  syvelin.Eden.SceneGraph.EType.Thermostat: {
						try
						{
							Thermostat oThermostat = node as Thermostat;
							if(oThermostat != null)
							{
								syvelinIGui3dEveRowTunerProController oControl = msFactory.CreateTuner(oThermostat.name);
								oControl.increment = oThermostat.step;
								oControl.maxValue = oThermostat.max;
								oControl.minValue = oThermostat.min;
								// Thermostats always use one decimal digit and default to a °C
								// unit when no TextFormat is given.
								oControl.numberOfDigit = 1;
								if(oThermostat.TextFormat.Count > 0) 
								{
									oControl.TextFormat = msUtility.AsMSTextFormat(oThermostat.TextFormat);
									oControl.SetValue( msUtility.RoundWithStep(oThermostat.value, oThermostat.step, 1) );
								} 
								else 
								{
									oControl.measurementUnit = "°C";
									oControl.SetValue( msUtility.RoundWithStep(oThermostat.value, oThermostat.step, 1) );
								}
								oControl.zHeigthNumericPad = -2f;
                                oControl.baseItemRow.withoutBackground = true;
								oControl.isTimerRow = true;
								oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Thermostat]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.TimedThermostat: {
						try
						{ 
							TimedThermostat oTimedThermostat = node as TimedThermostat;
							if(oTimedThermostat != null)
							{
								IconModel icon = new IconModel();
								Texture2D offTexture = m_resources.GetTexture2D( oTimedThermostat.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oTimedThermostat.icons[1].srcId );
								Vector3 offSize = new Vector3(oTimedThermostat.icons[0].textureTransform.size[0], oTimedThermostat.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oTimedThermostat.icons[0].textureTransform.offset[0], oTimedThermostat.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oTimedThermostat.icons[1].textureTransform.size[0], oTimedThermostat.icons[1].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oTimedThermostat.icons[1].textureTransform.offset[0], oTimedThermostat.icons[1].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oTimedThermostat.icons[0].enableColors) { offIconColor = new Color32(oTimedThermostat.icons[0].color.r, oTimedThermostat.icons[0].color.g, oTimedThermostat.icons[0].color.b, oTimedThermostat.icons[0].color.a); }
								if(oTimedThermostat.icons[1].enableColors) { onIconColor = new Color32(oTimedThermostat.icons[1].color.r, oTimedThermostat.icons[1].color.g, oTimedThermostat.icons[1].color.b, oTimedThermostat.icons[1].color.a); }
								icon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								
								syvelinIGui3dEveRowChronothermostatProController oControl = msFactory.CreateChronotermostatRow(oTimedThermostat.name);	
								oControl.SetIcon( icon );
								// A timed thermostat shows on when its mode, not its value, equals
								// 1.
								oControl.SetValue((oTimedThermostat.mode == 1)? true : false);
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [TimedThermostat]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Scenario: {
						try
						{
							Scenario oScenario = node as Scenario;
							if(oScenario != null)
							{
								IconModel icon = new IconModel();
								// Scenario uses icons[0] for both states, so on and off differ
								// only by colour. When the icon enables its own colour, both
								// states take that colour. The control always starts off.
								Texture2D offTexture = m_resources.GetTexture2D( oScenario.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oScenario.icons[0].srcId );
								Vector3 offSize = new Vector3(oScenario.icons[0].textureTransform.size[0], oScenario.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oScenario.icons[0].textureTransform.offset[0], oScenario.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oScenario.icons[0].textureTransform.size[0], oScenario.icons[0].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oScenario.icons[0].textureTransform.offset[0], oScenario.icons[0].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oScenario.icons[0].enableColors) 
								{ 
									offIconColor = new Color32(oScenario.icons[0].color.r, oScenario.icons[0].color.g, oScenario.icons[0].color.b, oScenario.icons[0].color.a); 
									onIconColor = new Color32(oScenario.icons[0].color.r, oScenario.icons[0].color.g, oScenario.icons[0].color.b, oScenario.icons[0].color.a); 
								}
								icon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								syvelinIGui3dEveRowScenarioProController oControl = msFactory.CreateScenario(oScenario.name);									
								oControl.SetIcon( icon );
								oControl.SetValue( false ); 
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Scenario]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.RGBLight: {
						try
						{ 
							RGBLight oColor = node as RGBLight;
							if(oColor != null)
							{
								IconModel icon = new IconModel();
								Texture2D offTexture = m_resources.GetTexture2D( oColor.icons[0].srcId );
								Texture2D onTexture = m_resources.GetTexture2D( oColor.icons[1].srcId );
								Vector3 offSize = new Vector3(oColor.icons[0].textureTransform.size[0], oColor.icons[0].textureTransform.size[1]);
								Vector3 offOffset = new Vector3(oColor.icons[0].textureTransform.offset[0], oColor.icons[0].textureTransform.offset[1]);
								Vector3 onSize = new Vector3(oColor.icons[1].textureTransform.size[0], oColor.icons[1].textureTransform.size[1]);
								Vector3 onOffset = new Vector3(oColor.icons[1].textureTransform.offset[0], oColor.icons[1].textureTransform.offset[1]);
								Color32 offIconColor = (Color32)Color.white;
								Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
								if(oColor.icons[0].enableColors) { offIconColor = new Color32(oColor.icons[0].color.r, oColor.icons[0].color.g, oColor.icons[0].color.b, oColor.icons[0].color.a); }
								if(oColor.icons[1].enableColors) { onIconColor = new Color32(oColor.icons[1].color.r, oColor.icons[1].color.g, oColor.icons[1].color.b, oColor.icons[1].color.a); }
								icon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								
								syvelinIGui3dEveRowRGBProController oControl = msFactory.CreateRGBRow(oColor.name);								
								oControl.SetIcon( icon );
								// The stored uint is turned into a colour through
								// syvelinMathUtility.ColorFromUint32 and then Color32. The scene's
								// colour presets are converted the same way and passed along with
								// the control.
								oControl.setColor(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(oColor.value)), true);
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                                
								List<Color32> presets = new List<Color32>();
								foreach(ColorPreset preset in oColor.scene.colorPresets)
								{
									presets.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(preset.value)));
								}
								oGfx.AddComponent( oControl, presets, oColor.name);
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [RGBLight]: " + e.Message);
						}
					} break;
                    
				case  syvelin.Eden.SceneGraph.EType.Seeker: {
						try
						{ 
							Seeker oSeeker = node as Seeker;
							if(oSeeker != null)
							{
								// Seeker builds two single-image icons: onIcon from icons[0] and
								// offIcon from icons[1], each using the same texture and transform
								// for both of its states.
								IconModel onIcon = new IconModel();
								IconModel offIcon = new IconModel();

								{
									Texture2D offTexture = m_resources.GetTexture2D( oSeeker.icons[0].srcId );
									Texture2D onTexture = m_resources.GetTexture2D( oSeeker.icons[0].srcId );
									Vector3 offSize = new Vector3(oSeeker.icons[0].textureTransform.size[0], oSeeker.icons[0].textureTransform.size[1]);
									Vector3 offOffset = new Vector3(oSeeker.icons[0].textureTransform.offset[0], oSeeker.icons[0].textureTransform.offset[1]);
									Vector3 onSize = new Vector3(oSeeker.icons[0].textureTransform.size[0], oSeeker.icons[0].textureTransform.size[1]);
									Vector3 onOffset = new Vector3(oSeeker.icons[0].textureTransform.offset[0], oSeeker.icons[0].textureTransform.offset[1]);
									Color32 offIconColor = (Color32)Color.white;
									Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;
									if(oSeeker.icons[0].enableColors) 
                                    { 
                                        offIconColor = new Color32(oSeeker.icons[0].color.r, oSeeker.icons[0].color.g, oSeeker.icons[0].color.b, oSeeker.icons[0].color.a); 
                                        onIconColor = new Color32(oSeeker.icons[0].color.r, oSeeker.icons[0].color.g, oSeeker.icons[0].color.b, oSeeker.icons[0].color.a); 
                                    }
                                    onIcon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								}

								{
									Texture2D offTexture = m_resources.GetTexture2D( oSeeker.icons[1].srcId );
									Texture2D onTexture = m_resources.GetTexture2D( oSeeker.icons[1].srcId );
									Vector3 offSize = new Vector3(oSeeker.icons[1].textureTransform.size[0], oSeeker.icons[1].textureTransform.size[1]);
									Vector3 offOffset = new Vector3(oSeeker.icons[1].textureTransform.offset[0], oSeeker.icons[1].textureTransform.offset[1]);
									Vector3 onSize = new Vector3(oSeeker.icons[1].textureTransform.size[0], oSeeker.icons[1].textureTransform.size[1]);
									Vector3 onOffset = new Vector3(oSeeker.icons[1].textureTransform.offset[0], oSeeker.icons[1].textureTransform.offset[1]);
                                    Color32 offIconColor = (Color32)Color.white;
                                    Color32 onIconColor = (Color32)syvelin.Unity.Gui.System.skin.selectionColor;							
									if(oSeeker.icons[1].enableColors) 
                                    { 
                                        offIconColor = new Color32(oSeeker.icons[1].color.r, oSeeker.icons[1].color.g, oSeeker.icons[1].color.b, oSeeker.icons[1].color.a); 
                                        onIconColor = new Color32(oSeeker.icons[1].color.r, oSeeker.icons[1].color.g, oSeeker.icons[1].color.b, oSeeker.icons[1].color.a); 
                                    }
                                    offIcon.Init(offTexture, offSize, offOffset, offIconColor, onTexture, onSize, onOffset, onIconColor);
								}

								syvelinIGui3dEveRowSeekerProController oControl = msFactory.CreateSeeker(oSeeker.name);								
								oControl.SetIcon( onIcon, offIcon );
                                // Selection interaction mode is set before the value is applied.
                                oControl.interactionMode = ESeekerInteractionMode.Selection;
								oControl.SetValue( oSeeker.value );
                                oControl.baseItemRow.withoutBackground = true;
                                oControl.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
								oGfx.AddComponent( oControl );
								oResult = true;
							}
						}
						catch(Exception e)
						{
							syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Seeker]: " + e.Message);
						}
					} break;
			}            
		
		}
		catch(Exception)
		{	// skip
		}
		// A container without a control is destroyed here, so callers receive either a fully built
		// entry or null.
		if(!oResult)
		{
			GameObject.Destroy( oGfx.item.gameObject );
			oGfx = null;
		}
		
		return oGfx;
    }

    /// <summary>
    /// Reads the tunnel's latest message and acts only on a Timer response for this node that
    /// carries days_get. The payload is base64-decoded JSON, and an array of date strings becomes
    /// the panel's calendar selection. A string that fails invariant-culture parsing leaves
    /// DateTime's default value in its slot. An empty payload changes nothing, and every error is
    /// logged.
    /// </summary>
    void onCalendarDaysLogicDataMessage (Base sender_base, EChanger eChanger)
	{
		if(eChanger == EChanger.Logic)
		{
		    try
		    {
				LogicDataTunnelProtocol msg = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				if(		(msg != null)
						&&(msg.componentReference == _remoteScenarioNode.reference)
						&&(msg.plugin == ELogicDataTunnelPluginType.Timer)
						&&(msg.command == ELogicDataTunnelCommandType.Response)
						&&(msg.parameters.ContainsKey("days_get"))
				  )
				{
                    // Response.
					DateTime[] dates = new DateTime[0];

                    string json = LogicDataTunnelProtocol.DecodeBase64(msg.parameters["days_get"]);
                    if(!string.IsNullOrEmpty(json))
                    {
                        // If ParseAsArray returns null, the empty array is still applied, which
                        // clears the panel's selection.
                        List<object> oList = syvelin.syvelinJson.ParseAsArray(json);
                        if(oList != null)
                        {
                            // Each element is cast to string. A non-string element throws, and the
                            // catch then leaves the panel's selection unchanged.
                            foreach(string s in oList)
                            {
                                // The array grows by one slot per string, so its length always
                                // matches the number of entries read so far.
                                System.Array.Resize(ref dates, dates.Length + 1);
                                DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dates[dates.Length - 1]);
                            }
                        }
                        if(_timerGfx != null)
                        {
                            _timerGfx.selectedDateInCalendar = dates;
                        }
                        // The arrival is logged even when the timer panel has already closed and
                        // no selection was applied.
                        syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
                    }
				}
			}
			catch(Exception e)
			{
			    UnityEngine.Debug.Log(e.Message);
			}
		}
	}

	/// <summary>
	/// Acts only on a ForceTimer response for this node that carries get. The base64 payload is
	/// parsed with ForceTimerModel.FromJSON. If the panel is open, its rows are cleared and
	/// rebuilt: one start-and-end-date row per entry, with the entry's dates and a stopped clone of
	/// this row.
	/// </summary>
	void onForceTimerLogicDataMessage (Base sender_base, EChanger eChanger)
	{
		if(eChanger == EChanger.Logic)
		{
		    try
		    {
				LogicDataTunnelProtocol msg = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				if(		(msg != null)
						&&(msg.componentReference == _remoteScenarioNode.reference)
						&&(msg.plugin == ELogicDataTunnelPluginType.ForceTimer)
						&&(msg.command == ELogicDataTunnelCommandType.Response)
						&&(msg.parameters.ContainsKey("get"))
				  )
				{
					// If decoding or FromJSON throws, the catch logs the error and the panel keeps
					// its current rows.
					List<ForceTimerModel> oList = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(msg.parameters["get"]));
					syvelin.Console.WriteLine("DATA ARRIVED");
					if(this._forceTimerGfx != null)
					{
					    this._forceTimerGfx.removeAllItemToList();
						foreach(ForceTimerModel oForceTimer in oList)
						{
							syvelinIGui3dEveRowForceTimerProController forceTimerItem = this._forceTimerGfx.addEvent( EForceTimerRowStyle.StartEndDate );
							syvelinIGui3dEveRowRemoteScenarioProController gfxRow = CloneComponent();
							gfxRow.SetValue( ESceneRecorderState.Stop );
							forceTimerItem.startDateTime = oForceTimer.StartDate;
							forceTimerItem.endDateTime = oForceTimer.EndDate;
							forceTimerItem.uiStyle = EForceTimerRowStyle.StartEndDate;
							forceTimerItem.AddComponent( gfxRow );
							forceTimerItem.Update();
						}
					}
				}
			}
			catch(Exception e)
			{
			    UnityEngine.Debug.Log(e.Message);
			}
		}
	}
	/// <summary>
	/// Works like onForceTimerLogicDataMessage but for TimerCalendar responses. Rows are added with
	/// the start-and-end style and then switched to start-date-only through uiStyle before Update.
	/// </summary>
	void onTimerCalendarLogicDataMessage (Base sender_base, EChanger eChanger)
	{
		if(eChanger == EChanger.Logic)
		{
		    try
		    {
				LogicDataTunnelProtocol msg = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				if(		(msg != null)
						&&(msg.componentReference == _remoteScenarioNode.reference)
						&&(msg.plugin == ELogicDataTunnelPluginType.TimerCalendar)
						&&(msg.command == ELogicDataTunnelCommandType.Response)
						&&(msg.parameters.ContainsKey("get"))
				  )
				{
					List<ForceTimerModel> oList = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(msg.parameters["get"]));
					syvelin.Console.WriteLine("DATA ARRIVED");
					if(this._forceTimerGfx != null)
					{
					    this._forceTimerGfx.removeAllItemToList();
						foreach(ForceTimerModel oForceTimer in oList)
						{
							syvelinIGui3dEveRowForceTimerProController forceTimerItem = this._forceTimerGfx.addEvent( EForceTimerRowStyle.StartEndDate );
							syvelinIGui3dEveRowRemoteScenarioProController gfxRow = CloneComponent();
							gfxRow.SetValue( ESceneRecorderState.Stop );
							forceTimerItem.startDateTime = oForceTimer.StartDate;
							forceTimerItem.endDateTime = oForceTimer.EndDate;
							forceTimerItem.uiStyle = EForceTimerRowStyle.StartDate;
							forceTimerItem.AddComponent( gfxRow );
							forceTimerItem.Update();
						}
					}
				}
			}
			catch(Exception e)
			{
			    UnityEngine.Debug.Log(e.Message);
			}
		}
	}
}
