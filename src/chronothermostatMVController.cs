/*
 * Presents a TimedThermostat scene-graph node as a row widget and, on request, as a popup and as
 * timer, force-timer and timer-calendar editing screens. When the node reports a change marked
 * EChanger.Model it is forwarded to the eve client, and a change marked EChanger.View is copied
 * back into whichever widgets are open. Widget toggles write byte 1 or 0 back into the node. The
 * constructor subscribes to two static events (edit-mode change and scene reload) and to node
 * callbacks, so Destroy has to run to detach them. The timer screens talk to the logic data tunnel
 * by subscribing to scene.logicDataTunnel.onValueChangeCallback, sending a request, and keeping
 * only responses whose component reference, plugin and command match.
 */
using System;
using System.Collections.Generic;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin;
using syvelin.Unity;
using System.Globalization;

public class chronothermostatMVController : IBaseMVController
{
    
    /// <summary>
    /// Node being presented. The constructor skips all widget wiring when it is null, and Destroy
    /// sets it back to null.
    /// </summary>
    private TimedThermostat _chronothermostatNode;
    /// <summary>
    /// Receives DispatchNodeValue for value changes and DispatchTimer for timer changes, but only
    /// for changes marked EChanger.Model.
    /// </summary>
    private syvelin.Eden.IEveClientController _eve;
    /// <summary>
    /// Row widget shown in the list. Both ChronoThermostatGfx and baseGfx return this same
    /// instance.
    /// </summary>
    private syvelinIGui3dEveRowChronothermostatProController _chronothermostatGfx;
    /// <summary>
    /// Thermostat widget inside the popup. It is non-null only from a popup click until the popup
    /// is closed, the scene is reloaded, or Destroy runs.
    /// </summary>
    private syvelinIGui3dEveChronothermostatProController _chronothermostatGfxPopUp;
    /// <summary>
    /// Popup container, rebuilt on every popup click. The close handler and Destroy reset it to
    /// null.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popupGfx;

    /// <summary>
    /// Icon whose texture, color, offset and size decorate the popup header.
    /// </summary>
    private Icon tmpIcon;
    private ResourcesManager _m_resources;

    /// <summary>
    /// Weekly timer screen opened in Timer edit mode. While it is non-null,
    /// onCalendarDaysLogicDataMessage is subscribed to the tunnel.
    /// </summary>
    private syvelinIGui3dEveTimerProController _timerGfx;
    /// <summary>
    /// Screen shared by the ForceTimer and TimerCalendar modes. Which tunnel handler is attached
    /// depends on which of the two modes created it.
    /// </summary>
    private syvelinIGui3dEveForceTimerProController _forceTimerGfx;
    /// <summary>
    /// Collection built from the node's week timers. Every timer-screen handler looks up the
    /// selected week here by index, and it is rebuilt whenever the node reports a timer change
    /// marked EChanger.View.
    /// </summary>
    private SceneWeekTimerCollection timers;
    private msSceneController _msSceneController;
    /// <summary>
    /// When true, closing the popup leaves the popup layer visible instead of calling
    /// HideLayerPopUp.
    /// </summary>
    private bool _isListViewCmp;
    /// <summary>
    /// Holds the exact delegate added to the static reload event, so Destroy can remove that same
    /// instance.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;

    /// <summary>
    /// Each popup click replaces this with a fresh IconModel, so the value passed to the
    /// constructor lasts only until the first popup opens.
    /// </summary>
    private IconModel _iconSwitch = new IconModel();
    
    public TimedThermostat ChronoThermostatNode
    {
        get { return _chronothermostatNode; }
    }

    public syvelin.Eden.IEveClientController Eve
    {
        get { return _eve; }
    }


    public syvelinIGui3dEveRowChronothermostatProController ChronoThermostatGfx
    {
        get { return _chronothermostatGfx; }
    }
    
    /// <summary>
    /// Exposes the row widget through the shared base interface. It is the same object as
    /// ChronoThermostatGfx.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get { return _chronothermostatGfx; }
    }

    public string referenceID
    {
        // Returns "-1" when no node is set, for example after Destroy has cleared it.
        get { return _chronothermostatNode != null ? _chronothermostatNode.reference : "-1"; }
    }

    public Base nodeBase
    {
        get { return _chronothermostatNode; }
    }
    
    
    /// <summary>
    /// Keeps the node, widgets and resources, then applies the current edit mode. Reload handling
    /// is registered before the row is wired, and row wiring happens only when both the node and
    /// the row widget exist. Optional arguments: isListViewCmp controls popup-layer hiding and
    /// msSceneController is refreshed after an EditUI removal.
    /// </summary>
    public chronothermostatMVController( TimedThermostat chronothermostatNode
        , syvelin.Eden.IEveClientController eve, 
        syvelinIGui3dEveRowChronothermostatProController chronothermostatGfx, ResourcesManager m_resources, 
        Icon popUpIcon, 
        IconModel iconSwitch, bool isListViewCmp = false, msSceneController msSceneController = null)
    {
        _chronothermostatNode = chronothermostatNode;
        _eve = eve;
        _chronothermostatGfx = chronothermostatGfx;
        tmpIcon = popUpIcon;
        _m_resources = m_resources;
        _msSceneController = msSceneController;
        _isListViewCmp = isListViewCmp;

        // Applying the current edit mode now sets the row's isTimerMode before the subscription
        // below starts reporting later changes.
        onChangeEditMode(msUtility.editMode);

        msUtility.onChangeEditMode += onChangeEditMode;

        _iconSwitch = iconSwitch;
		
        // On scene reload, the popup widget loses its three callbacks and its reference, and the
        // row toggle is resynced from the node mode. The popup game object is destroyed if one
        // exists. The assignment inside the += stores the lambda so Destroy can unsubscribe it.
        global::msSceneController.onReloadScene += _onReloadScene = () => {
            if (_chronothermostatGfxPopUp != null && _chronothermostatNode != null)
            {
                _chronothermostatGfxPopUp.onTemperatureChangeCallback = null;
                _chronothermostatGfxPopUp.onTemperaturesChangeCallback = null;
                _chronothermostatGfxPopUp.onStateChangeCallback = null;
                _chronothermostatGfxPopUp = null;

                // Only mode 0 (off) and mode 1 (on) change the toggle here. Any other mode value
                // leaves the row showing what it already had.
                if (_chronothermostatNode.mode == 0)
                {
					_chronothermostatGfx.SetValue (false);
                }
                else if (_chronothermostatNode.mode == 1)
                {
					_chronothermostatGfx.SetValue (true);
                }
            }

            if (_popupGfx != null)
            {
                UnityEngine.Object.Destroy(_popupGfx.item.gameObject);
            }

        };
            
        //Chronotermostat chequeo si existe el nodo y el objeto de interface
        if (_chronothermostatNode != null && _chronothermostatGfx != null)
        {
            // Copies the node's presentation flags into the row: bold label, feedback bar while a
            // response is pending, and the timed marker.
            _chronothermostatGfx.baseItemRow.boldText = _chronothermostatNode.boldText;
            
            _chronothermostatGfx.isFeedbackBarVisible = _chronothermostatNode.isWaitingResponse;
            
            _chronothermostatGfx.baseItemRow.isTimed = _chronothermostatNode.isTimed;

            // Same mode-to-toggle mapping as above. A mode of 2 leaves the toggle at its prior
            // state.
            if (_chronothermostatNode.mode == 0)
            {
				_chronothermostatGfx.SetValue (false);
            }
            else if (_chronothermostatNode.mode == 1)
            {
				_chronothermostatGfx.SetValue(true);
            }
            
            //Chronotermostat subscribe events.
            _chronothermostatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            // Routes node changes to the row: Model changes are dispatched to eve, View changes
            // update the toggle.
            _chronothermostatNode.onValueChangeCallback += onValueChangeCallback;
            // A user toggle on the row becomes byte 1 (true) or 0 (false) on the node. This lambda
            // captures the constructor parameter, not the field, so it still refers to the
            // original node after Destroy clears _chronothermostatNode.
            _chronothermostatGfx.onValueChangeCallback += (sender) => {
            
                if(sender.GetValue())
                {
                    chronothermostatNode.SetValue((byte)1);
                }    
                else
                {
                    chronothermostatNode.SetValue((byte)0);
                }
            };
                
            // Builds a new popup on each click: a header from tmpIcon, a thermostat widget with
            // five icons, the node's range and temperatures, and handlers that write state and
            // temperatures back to the node.
            _chronothermostatGfx.onChronothermostatPopUpClick += (syvelinIGui3dEveRowChronothermostatProController sender) =>
            {
                _popupGfx = msFactory.CreatePopUp();
                _popupGfx.iconTexture = _m_resources.GetTexture2D(tmpIcon.srcId);
                // With enableColors off, the header icon is drawn plain white regardless of the
                // icon's stored color.
                if (tmpIcon.enableColors) {
                    _popupGfx.iconColor = new UnityEngine.Color32(tmpIcon.color.r, tmpIcon.color.g, tmpIcon.color.b, tmpIcon.color.a);
                } else
                {
                    _popupGfx.iconColor = (UnityEngine.Color32) UnityEngine.Color.white;
                }
                // Offset and size come from the first two entries of the icon's texture transform
                // arrays.
                _popupGfx.iconTextureOffset = new UnityEngine.Vector2(tmpIcon.textureTransform.offset[0], tmpIcon.textureTransform.offset[1]);
                _popupGfx.iconTextureSize = new UnityEngine.Vector2(tmpIcon.textureTransform.size[0], tmpIcon.textureTransform.size[1]);
                _popupGfx.title = _chronothermostatNode.name;
                
                // Only z is changed, to -1. The popup keeps its x and y.
                _popupGfx.item.transform.localPosition = new UnityEngine.Vector3(_popupGfx.item.transform.localPosition.x
                                                                    , _popupGfx.item.transform.localPosition.y
                                                                    , -1);

                // The widget is titled with the node name, which was just copied into the popup
                // title.
                _chronothermostatGfxPopUp = msFactory.CreateChronothermostat(_popupGfx.title);

                // A fresh IconModel is built for every popup, so no earlier popup's switch icon is
                // reused.
                _iconSwitch = new IconModel();
               
                // The node must carry at least five icons. Index 0 is the switch's on image, 1 its
                // off image, 2 auto, 3 eco and 4 comfort. Fewer entries throw when the popup
                // opens.
                var texOn = m_resources.GetTexture2D(_chronothermostatNode.icons[0].srcId);
                var texOff = m_resources.GetTexture2D(_chronothermostatNode.icons[1].srcId);
                var sizeOn = new UnityEngine.Vector3(_chronothermostatNode.icons[0].textureTransform.size[0], _chronothermostatNode.icons[0].textureTransform.size[1]);
                var offsetOn = new UnityEngine.Vector3(_chronothermostatNode.icons[0].textureTransform.offset[0], _chronothermostatNode.icons[0].textureTransform.offset[1]);
                var sizeOff = new UnityEngine.Vector3(_chronothermostatNode.icons[1].textureTransform.size[0], _chronothermostatNode.icons[1].textureTransform.size[1]);
                var offsetOff = new UnityEngine.Vector3(_chronothermostatNode.icons[1].textureTransform.offset[0], _chronothermostatNode.icons[1].textureTransform.offset[1]);
                // Default colors: white for on, the GUI skin's selection color for off. Each is
                // replaced by the icon's own RGBA when that icon has enableColors set.
                UnityEngine.Color32 colorOn = UnityEngine.Color.white;
                UnityEngine.Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                if (_chronothermostatNode.icons[0].enableColors) {
                    colorOn = new UnityEngine.Color32(_chronothermostatNode.icons[0].color.r, _chronothermostatNode.icons[0].color.g, _chronothermostatNode.icons[0].color.b, _chronothermostatNode.icons[0].color.a);    
                }
                if (_chronothermostatNode.icons[1].enableColors) {
                    colorOff = new UnityEngine.Color32(_chronothermostatNode.icons[1].color.r, _chronothermostatNode.icons[1].color.g, _chronothermostatNode.icons[1].color.b, _chronothermostatNode.icons[1].color.a);
                }
            
                // The switch icon gets both halves: the on texture, size, offset and color
                // followed by the off ones. The trailing arguments are an empty string, two false
                // flags, -1 and Normal edit mode.
                _iconSwitch.Init(    texOn, sizeOn, offsetOn, colorOn 
                                    , texOff, sizeOff, offsetOff, colorOff, string.Empty, false, false, -1, EEditMode.Normal);
            
                IconModel iconmodeAuto = new IconModel();
                var texAuto = m_resources.GetTexture2D(_chronothermostatNode.icons[2].srcId);
                var sizeAuto = new UnityEngine.Vector3(_chronothermostatNode.icons[2].textureTransform.size[0], _chronothermostatNode.icons[2].textureTransform.size[1]);
                var offsetAuto = new UnityEngine.Vector3(_chronothermostatNode.icons[2].textureTransform.offset[0], _chronothermostatNode.icons[2].textureTransform.offset[1]);
                UnityEngine.Color32 colorAuto = UnityEngine.Color.white;
                if (_chronothermostatNode.icons[2].enableColors)
                {
                    colorAuto = new UnityEngine.Color32(_chronothermostatNode.icons[2].color.r, _chronothermostatNode.icons[2].color.g, _chronothermostatNode.icons[2].color.b, _chronothermostatNode.icons[2].color.a);
                }
                // Single-state icon: the second half is null texture, zero size and offset, and a
                // clear color.
                iconmodeAuto.Init(texAuto, sizeAuto, offsetAuto, colorAuto, null
                    , new UnityEngine.Vector3(0,0,0)
                    , new UnityEngine.Vector3(0,0,0), UnityEngine.Color.clear, string.Empty, false, false, -1, EEditMode.Normal);
            
                IconModel iconEco = new IconModel();
                var texEco = m_resources.GetTexture2D(_chronothermostatNode.icons[3].srcId);
                var sizeEco = new UnityEngine.Vector3(_chronothermostatNode.icons[3].textureTransform.size[0], _chronothermostatNode.icons[3].textureTransform.size[1]);
                var offsetEco = new UnityEngine.Vector3(_chronothermostatNode.icons[3].textureTransform.offset[0], _chronothermostatNode.icons[3].textureTransform.offset[1]);
                UnityEngine.Color32 colorEco = UnityEngine.Color.white;
                if(_chronothermostatNode.icons[3].enableColors)
                {
                    colorEco = new UnityEngine.Color32(_chronothermostatNode.icons[3].color.r, _chronothermostatNode.icons[3].color.g, _chronothermostatNode.icons[3].color.b, _chronothermostatNode.icons[3].color.a);
                }

                iconEco.Init(texEco, sizeEco, offsetEco, colorEco, null
                    , new UnityEngine.Vector3(0,0,0)
                    , new UnityEngine.Vector3(0,0,0), UnityEngine.Color.clear, string.Empty, false, false, -1, EEditMode.Normal);
            
            
                IconModel iconComfort = new IconModel();
                var texComfort = m_resources.GetTexture2D(_chronothermostatNode.icons[4].srcId);
                var sizeComfort = new UnityEngine.Vector3(_chronothermostatNode.icons[4].textureTransform.size[0], _chronothermostatNode.icons[4].textureTransform.size[1]);
                var offsetComfort = new UnityEngine.Vector3(_chronothermostatNode.icons[4].textureTransform.offset[0], _chronothermostatNode.icons[4].textureTransform.offset[1]);
                UnityEngine.Color32 colorComfort = UnityEngine.Color.white;
                if(_chronothermostatNode.icons[4].enableColors)
                {
                    colorComfort = new UnityEngine.Color32(_chronothermostatNode.icons[4].color.r, _chronothermostatNode.icons[4].color.g, _chronothermostatNode.icons[4].color.b, _chronothermostatNode.icons[4].color.a);
                }

                iconComfort.Init(texComfort, sizeComfort, offsetComfort, colorComfort, null
                    , new UnityEngine.Vector3(0,0,0)
                    , new UnityEngine.Vector3(0,0,0), UnityEngine.Color.clear, string.Empty, false, false, -1, EEditMode.Normal);
                // Argument order is comfort, auto, eco, switch, which differs from the order of
                // the icons array (switch, auto, eco, comfort).
                _chronothermostatGfxPopUp.SetIcon(iconComfort, iconmodeAuto, iconEco, _iconSwitch);

                // The widget takes the popup's width and the popup's height minus one row height.
                // It sits one row lower and 0.001 nearer in z. Example: popup at y=0, z=-1 with
                // row height h puts the widget at y=-h, z=-1.001.
                _chronothermostatGfxPopUp.item.size = new UnityEngine.Vector3((_popupGfx.item.size).x
                                                                , _popupGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
                _chronothermostatGfxPopUp.item.transform.localPosition = new UnityEngine.Vector3(_popupGfx.item.transform.localPosition.x
                                                                                             , _popupGfx.item.transform.localPosition.y 
                                                                                            - msUtility.CalculateHeightRow(0.0f)
                                                                                            , _popupGfx.item.transform.localPosition.z - 0.001f);
                _popupGfx.list.AddItem(_chronothermostatGfxPopUp);

                // Range and step are copied from the node before values are set, so the
                // temperatures below are shown against the node's limits.
                _chronothermostatGfxPopUp.valueMin = _chronothermostatNode.min;
                _chronothermostatGfxPopUp.valueMax = _chronothermostatNode.max;
                _chronothermostatGfxPopUp.valueStep = _chronothermostatNode.step;

                if (_chronothermostatNode.mode == 0)
                {
                    _chronothermostatGfxPopUp.SetValue(false);
                }
                else if (_chronothermostatNode.mode == 1)
                {
                    _chronothermostatGfxPopUp.SetValue(true);
                }

                // The node's temperatures are loaded after the on/off state, using the SetValue
                // overload that takes them.
                _chronothermostatGfxPopUp.SetValue(_chronothermostatNode.temperatures);

                syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
                // On close, the popup handler is detached first. If writing the temperatures
                // raises onValueChangeCallback, it then reaches only the row handler. The layer
                // stays visible in list-view mode, and both popup references are cleared.
                _popupGfx.onClosePopUp = (senders) =>
                {
                    _chronothermostatNode.onValueChangeCallback -= onPopUpValueChangeCallback;
                    _chronothermostatNode.SetValue(_chronothermostatGfxPopUp.GetTemperaturesValue());
                    if (!_isListViewCmp) {
                        syvelin.Unity.Gui.System.HideLayerPopUp ();    
                    }
                    
                    _chronothermostatGfxPopUp = null;
                    _popupGfx = null;
                };
                
                // The popup's state switch writes byte 1 or 0 to the node, the same way the row
                // toggle does.
                _chronothermostatGfxPopUp.onStateChangeCallback = (sende) => {
            
                    if(sende.GetStateValue())
                    {
                        _chronothermostatNode.SetValue((byte)1);
                    }    
                    else
                    {
                        _chronothermostatNode.SetValue((byte)0);
                    }
                };
                
                // Subscribed last, once the widget is built, so node changes can reach the popup
                // only after it exists. The close handler and Destroy remove it again.
                _chronothermostatNode.onValueChangeCallback += onPopUpValueChangeCallback;
            };
            
            //Chronotermostat subscribe events.
            _chronothermostatGfx.onClickComponentCallback += onBuildOptions;
            
            _chronothermostatGfx.text.text = _chronothermostatNode.name;

            //Cronothermostat timer events
            _chronothermostatNode.onTimerChangeCallback += onTimerChange;
            
            // Asks the node to compute its GUI behaviour now that the handler above is attached,
            // so hide and disable can reach the row through it.
            _chronothermostatNode.ComputeGuiBehaviour();
			
        }
        
    }

    /// <summary>
    ///Destroy event
    /// </summary>
    public void Destroy()
    {
        // The two static events hold this instance through its delegates. Both must be removed, or
        // the controller keeps receiving edit-mode and reload notifications after teardown.
        msUtility.onChangeEditMode -= onChangeEditMode;
        global::msSceneController.onReloadScene -= _onReloadScene;

        if (_chronothermostatNode != null)
        {
            _chronothermostatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _chronothermostatNode.onValueChangeCallback -= onValueChangeCallback;
            
            // Removed even if the popup was never opened. Removing a delegate that is not
            // subscribed does nothing.
            _chronothermostatNode.onValueChangeCallback -= onPopUpValueChangeCallback;
 
            _chronothermostatNode.onTimerChangeCallback -= onTimerChange;
 
        }

        // The calendar-days tunnel handler is detached before the timer screen object is
        // destroyed.
        if (_timerGfx != null)
        {
            _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
            UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
            _timerGfx = null;
        }

        // Both tunnel handlers are removed because this one field serves both the ForceTimer and
        // TimerCalendar screens, and only one of them was subscribed.
        if (_forceTimerGfx != null)
        {
            _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
            _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
            
            UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
            _forceTimerGfx = null;
        }

        // onClosePopUp is cleared before ClosePopUp(false), so closing here does not run the
        // handler that writes popup temperatures into the node.
        if (_popupGfx != null)
        {
            _popupGfx.onClosePopUp = null;
            _popupGfx.ClosePopUp(false);
            if (!_isListViewCmp)
            {
                syvelin.Unity.Gui.System.HideLayerPopUp();
            }
            
            _chronothermostatGfxPopUp = null;
            _popupGfx = null;

        }
        
        // With these cleared, isValid returns false and onValueChangeCallback returns immediately.
        _eve = null;
        _chronothermostatNode = null;
        _chronothermostatGfx = null;
        _chronothermostatGfxPopUp = null;
 
    }

    /// <summary>
    ///Update presentation of reference
    /// </summary>
    public void UpdatePresentation()
    {
        // Refreshes the row and, while one is open, the popup widget. Either may be null after
        // Destroy or close.
        if (_chronothermostatGfx != null)
        {
            _chronothermostatGfx.Update();
        }
        if (_chronothermostatGfxPopUp != null)
        {
            _chronothermostatGfxPopUp.Update();
        }
    }

    #region boH Callbacks
    
        /// <summary>
        /// Copies the node's hide and disable flags onto the row each time the node recomputes
        /// them.
        /// </summary>
        private void onGuiBehaviourChangeCallback(Base sender)
        {
            _chronothermostatGfx.IsHide = sender.isHide;
            _chronothermostatGfx.IsDisable = sender.isDisable;
        }

        /// <summary>
        /// Handles a node value change. A Model change is sent to eve and the feedback bar is
        /// turned on. A View change sets the bar from isWaitingResponse and the toggle from mode.
        /// Nothing happens once isValid fails.
        /// </summary>
        private void onValueChangeCallback(Base sender, EChanger eChanger)
        {
            if (!isValid()) return;

            TimedThermostat chrono = (sender as TimedThermostat);
            switch (eChanger)
            {
                case EChanger.Model:

                    _eve.DispatchNodeValue(sender);
                    _chronothermostatGfx.isFeedbackBarVisible = true;
                    break;
                case EChanger.View:

                    _chronothermostatGfx.isFeedbackBarVisible = _chronothermostatNode.isWaitingResponse;

                    // Unlike the constructor, any non-zero mode shows as on here. Mode 2, for
                    // example, turns the toggle on.
                    if (chrono.mode == 0)
                    {
						_chronothermostatGfx.SetValue (false);
                    }
                    else
                    {
						_chronothermostatGfx.SetValue (true);
                    }
                   
                    break;
            }

        }

        /// <summary>
        /// Popup counterpart of the row handler. A Model change is dispatched to eve. A View change
        /// updates only the popup's on/off state (0 off, anything else on), not its temperatures.
        /// It has no isValid guard, so _eve must still be set whenever a Model change arrives.
        /// </summary>
        private void onPopUpValueChangeCallback(Base senders, EChanger eChanger)
        {
            TimedThermostat chrono = (senders as TimedThermostat);
            switch(eChanger)
            {
                case EChanger.Model:

                    _eve.DispatchNodeValue(senders);
                    break;
                case EChanger.View:
                    if (_chronothermostatGfxPopUp != null)
                    {
                        if (chrono.mode == 0)
                        {
							_chronothermostatGfxPopUp.SetValue (false);
                        }
                        else
                        {
							_chronothermostatGfxPopUp.SetValue (true);
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Chronothermostat events
        /// </summary>

        private void onBuildOptions()
        {
            // The edit mode is read at click time, so the same row opens a different editor in
            // each mode. Modes that are not listed, and Favorites, do nothing.
            EEditMode editMode = msUtility.editMode;
            switch(editMode)
            {
                case EEditMode.Timer:
                {
                    
                    // Rebuilt from the node each time the timer screen opens. Every handler below
                    // edits week timers through this collection.
                    timers = new SceneWeekTimerCollection(_chronothermostatNode.GetTimers());

                    // The screen name is "_timer_" followed by the row label.
                    _timerGfx = msFactory.CreateTimer("_timer_"+_chronothermostatGfx.baseItemRow.label);
                    // The screen fills the app area and sits at z=-1. The handler below reapplies
                    // size, alignment and z whenever the screen changes.
                    _timerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _timerGfx.item.transform.localPosition = new UnityEngine.Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
                    _timerGfx.item.onScreenChangedCallback += (w, h) => {
                        _timerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _timerGfx.item.transform.localPosition = new UnityEngine.Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);                        
                    };
                    // The timer screen follows the layer and transparency changes reported on its
                    // item.
                    _timerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                        _timerGfx.item.layer = Obj.layer;
                    };
                    _timerGfx.item.onTransparencyCallback += (float transparency) => {
                        _timerGfx.item.transparency = transparency;                        
                    };


                    // Starts on the row's layer so it renders with the row it was opened from.
                    _timerGfx.item.layer = _chronothermostatGfx.item.layer;

                    _timerGfx.label = _chronothermostatGfx.baseItemRow.label;

                    _timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;

                    // Adds one timer tab per week-timer name. currentTimer = 0 then selects the
                    // first one.
                    foreach (var timerName in _chronothermostatNode.GetTimers().GetAllTimersWeekNames())
                    {
                        _timerGfx.AddTimer(timerName);
                    }
                    _timerGfx.currentTimer = 0;

                    // Fills the selected day with events. It takes the week timer at currentTimer
                    // and lists its events matching currentDayMask. For each event it adds a
                    // summary, links the event object to it, and attaches a cloned row that shows
                    // the event value as on or off.
                    syvelinGui3dEveTimerProControllerEvent addEventDay = (sender) =>
                    {
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                var availableEvents = timerWeek.GetEventsByDaysMask((byte)sender.currentDayMask);
                                for (var it = 0; it < availableEvents.Count; it++)
                                {
                                    var ev = availableEvents[it];

                                    // Bit 0x80 of daysMask marks an enabled event, and the last
                                    // argument is true when that bit is clear. Example: 0x81 gives
                                    // false and 0x01 gives true. The other handlers set 0x80 only
                                    // for summaries that are not disabled.
                                    syvelinIGui3dEveEventSummaryProController eventSummary = sender.AddEvent(ev.daysMask
                                                                    , ev.hour, ev.minutes, ev.mode, (ev.daysMask & 0x80) == 0x80 ? false : true);

                                    // Links the scene event to its summary so the edit, remove,
                                    // state and mode handlers can find it again with
                                    // GetEventUserData.
                                    sender.SetEventUserData(eventSummary, ev);

                                    // byte.Parse throws FormatException when the stored value is
                                    // not a number. A value of 0 shows as off and any other number
                                    // as on.
                                    byte value = byte.Parse(ev.value);
                                    
                                    syvelinIGui3dEveRowChronothermostatProController chronothermometer = CloneComponent();

									if (value == 0)
									{
										chronothermometer.SetValue (false);
									}
									else
									{
										chronothermometer.SetValue (true);
									}
                                    eventSummary.AddComponent(chronothermometer);
                                    eventSummary.Update();
                                }
                            }
                        }
                    };


                    // Selecting a day and rebuilding a day both run the same fill handler.
                    _timerGfx.onDayCallback +=  addEventDay;                    
                    _timerGfx.onDayRebuildCallback += addEventDay;

                    // Creates a scene event for a new summary. Its day mask is the summary's days
                    // plus 0x80 unless disabled, and its value starts at "0". Example: maskDays
                    // 0x05 not disabled gives 0x85. The node is then updated with the changed week
                    // timer.
                    _timerGfx.onCreateEventSummary += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                        if (sender.currentTimer > -1)
                        {
                            byte days = (byte)summary.maskDays;
                            days |= (byte)((summary.disable) ? 0x00 : 0x80);

                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event evnt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, days, summary.mode, "0");
                                sender.SetEventUserData(summary, evnt);
                                // SetTimer pushes the whole edited week timer to the node. The
                                // onTimerChange handler is subscribed to the node's timer changes.
                                _chronothermostatNode.SetTimer(timerWeek);
                            }
                        }
                    };

                    // Deletes the linked scene event and pushes the week timer. A summary with no
                    // linked event changes nothing.
                    _timerGfx.onEventRemoveCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (ev != null) {
                                    timerWeek.RemoveEvent(ev);
                                    _chronothermostatNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // An edit rebuilds the event from the editor's time and days and keeps the old
                    // value. Bit 0x80 follows the summary's disable flag. Example: edit.maskDays
                    // 0x83 with disable set gives 0x03. The summary is re-linked to the new event,
                    // because the old one has been removed.
                    _timerGfx.onEventEditCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary) => {
                        if (sender.currentTimer > -1)
                        {
                            int days = edit.maskDays;
                            if (summary.disable)
                            {
                                days &= ~0x80;
                            }
                            else
                            {
                                days |= 0x80;
                            }

                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (ev != null) {
                                    string value = ev.value;
                                    timerWeek.RemoveEvent(ev);
                                    SceneWeekTimer.Event evnt = timerWeek.AddEvent(edit.hours, edit.minutes, 0, (byte)days, summary.mode, value);
                                    sender.SetEventUserData(summary, evnt);
                                    _chronothermostatNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // A value change keeps the event's hour, minutes and day mask. The event is
                    // re-added with the summary's current mode and value, then re-linked to its
                    // summary.
                    _timerGfx.onEventEditValueCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                        
                        if (sender.currentTimer > -1)
                        {
                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);

                                if (ev != null) {
                                    byte hours = ev.hour;
                                    byte minutes = ev.minutes;
                                    byte days = ev.daysMask;
                                    timerWeek.RemoveEvent(ev);
                                    SceneWeekTimer.Event evnt = timerWeek.AddEvent(hours, minutes, 0, days, summary.mode, summary.GetValue());
                                    sender.SetEventUserData(summary, evnt);
                                    _chronothermostatNode.SetTimer(timerWeek);
                                }
                            }
                        }

                    };

                    // Enabling or disabling a summary recomputes 0x80 from its disable flag and
                    // re-adds the event with the summary's time and mode and the old value.
                    _timerGfx.onEventStateCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                        if (sender.currentTimer > -1)
                        {
                            int days = summary.maskDays;
                            if (summary.disable)
                            {
                                days &= ~0x80;
                            }
                            else
                            {
                                days |= 0x80;
                            }

                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (ev != null) {
                                    string value = ev.value;
                                    timerWeek.RemoveEvent(ev);
                                    SceneWeekTimer.Event evnt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)days, summary.mode, value);
                                    sender.SetEventUserData(summary, evnt);
                                    _chronothermostatNode.SetTimer(timerWeek);
                                }
                            }
                        }

                    };

                    // A mode change follows the same steps as a state change: mask from the
                    // summary with 0x80 recomputed, then remove, re-add with the old value,
                    // re-link and push.
                    _timerGfx.onEventModeCallback += (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary) => {
                        if (sender.currentTimer > -1)
                        {
                            int days = summary.maskDays;
                            if (summary.disable)
                            {
                                days &= ~0x80;
                            }
                            else
                            {
                                days |= 0x80;
                            }

                            SceneWeekTimer timerWeek = timers.GetTimerWeekByIndex(sender.currentTimer);
                            if (timerWeek != null)
                            {
                                SceneWeekTimer.Event ev = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
                                if (ev != null)
                                {
                                    string value = ev.value;
                                    timerWeek.RemoveEvent(ev);
                                    SceneWeekTimer.Event evnt = timerWeek.AddEvent(summary.hours, summary.minutes, 0, (byte)days, summary.mode, value);
                                    sender.SetEventUserData(summary, evnt);
                                    _chronothermostatNode.SetTimer(timerWeek);
                                }
                            }
                        }
                    };

                    // Leaving the timer screen detaches the calendar-days handler, destroys the
                    // screen and clears the field. Destroy relies on that null to skip this
                    // teardown.
                    _timerGfx.onBackCallback = (syvelinIGui3dEveTimerProController sender) =>
                    {
                        _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onCalendarDaysLogicDataMessage;
                        UnityEngine.Object.Destroy(_timerGfx.item.gameObject);
                        _timerGfx = null;
                    };

                    // Sends the calendar's selected dates as "days_set" in a Timer request. Each
                    // date is quoted and formatted with the invariant culture. The trailing comma
                    // is cut only when there was at least one date, so two dates give ["a","b"]
                    // and none give [].
                    _timerGfx.onCalendarDaysChangeCallback += (syvelinIGui3dEveTimerProController sender) =>
                    {
                        DateTime[] nowDateTimes = sender.selectedDateInCalendar;
                        string str = "[";
                        foreach (var dateTime in nowDateTimes)
                        {
                            str += "\"" + dateTime.ToString(CultureInfo.InvariantCulture) + "\",";
                        }
                        if (nowDateTimes != null && nowDateTimes.Length > 0)
                        {
                            str = str.Substring(0, str.Length - 1);
                        }
                        str += "]";
                        var daysParameters = new System.Collections.Generic.Dictionary<string, string>();
                        daysParameters.Add("days_set", str);
                        LogicDataTunnelProtocol oLogicDataTunnelProtocol = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, 
                            ELogicDataTunnelCommandType.Request, 
                            msUtility.InstanceID(),
                            LogicDataTunnelProtocol.EVELogicID,
                            _chronothermostatNode.reference,
                            daysParameters);
                        msUtility.logicDataTunnelManager().SendMessage(oLogicDataTunnelProtocol);
                    };

                    // Event editor used by the timer screen. Its back and delete actions both hide
                    // its item.
                    var oEventGfx = syvelin.Unity.Gui.System.CreateEvent();

                    oEventGfx.onBackCallback += (senders) =>
                    {

                        int days = senders.maskDays;

                        string nowDays = "";

                        if ((days & 0x01) == 0x01)
                        {
                            nowDays += "MO ";
                        }

                        if ((days & 0x02) == 0x02)
                        {
                            nowDays += "TU ";
                        }

                        if ((days & 0x04) == 0x04)
                        {
                            nowDays += "WE ";
                        }

                        if ((days & 0x08) == 0x08)
                        {
                            nowDays += "TH ";
                        }

                        if ((days & 0x10) == 0x10)
                        {
                            nowDays += "FR ";
                        }

                        if ((days & 0x20) == 0x20)
                        {
                            nowDays += "SA ";
                        }

                        if ((days & 0x40) == 0x40)
                        {
                            nowDays += "SU ";
                        }

                        oEventGfx.item.Show(false, true);
                    };
                    oEventGfx.onDeleteCallback += (senders) =>
                    {
                        oEventGfx.item.Show(false, true);
                    };

                    // The editor's z is 0.1 below the timer screen's z. With the timer at -1 that
                    // gives -1.1. On screen change its width comes from the main camera's
                    // worldViewDelta.x, not AppWidth.
                    oEventGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);

                    oEventGfx.item.onScreenChangedCallback = (w, h) =>
                    {
                        oEventGfx.item.size = new UnityEngine.Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, msScreen.AppHeight);
                        oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        oEventGfx.item.transform.localPosition = new UnityEngine.Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, _timerGfx.item.transform.localPosition.z - 0.1f);
                    };

                    // The editor starts inactive and is handed to the timer screen, which takes
                    // ownership of showing it.
                    oEventGfx.item.isActive = false;
                    _timerGfx.SetEventController(oEventGfx);

                    oEventGfx.Update();

                    // Selects today, clears and redispatches the event list, then redraws the
                    // screen.
                    _timerGfx.SelectToday();
                    _timerGfx.RemoveAllEvents();
                    _timerGfx.DispatchEvents();
                    _timerGfx.Update();

                    // The response handler is subscribed before "days_get" is sent, so a reply
                    // that arrives straight away is not missed.
                    _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback += onCalendarDaysLogicDataMessage;
                    var daysGetParameters = new System.Collections.Generic.Dictionary<string, string>();
                    daysGetParameters.Add("days_get", "");
                    LogicDataTunnelProtocol daysGetRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer, 
                                                                                    ELogicDataTunnelCommandType.Request, 
                                                                                    msUtility.InstanceID(),
                                                                                    LogicDataTunnelProtocol.EVELogicID,
                                                                                    _chronothermostatNode.reference,
                        daysGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(daysGetRequest);
                    break;
                }
                
                case EEditMode.EditUI:
                    
                    // The remove action detaches the node from its parent and, when a scene
                    // controller was supplied, refreshes its current node.
                    var eui = new editUIMVController(_chronothermostatNode, _chronothermostatGfx, true);
                    eui.onRemoveClicked += (sender) =>
                    {
                      _chronothermostatNode.parent.RemoveChild(_chronothermostatNode);
                      if (_msSceneController != null)
                      {
                          _msSceneController.RefreshCurrentNode();
                      }
                    };
                    break;

                case EEditMode.ForceTimer:

                    // The force-timer screen is set up like the timer screen: full app size, z=-1,
                    // and it follows the row's layer and transparency.
                    _forceTimerGfx = msFactory.CreateForceTimer("_forceTimer");
                    _forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    _forceTimerGfx.item.onScreenChangedCallback += (w, h) => {
                        _forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                        _forceTimerGfx.item.transparency = transparency;
                    };


                    _forceTimerGfx.item.layer = _chronothermostatGfx.item.layer;

                    _forceTimerGfx.label = _chronothermostatGfx.baseItemRow.label;

                    // On back, every row model is stamped with the node reference, serialized with
                    // ForceTimerModel.ToJSON, and sent as "set" on the ForceTimer plugin. The
                    // screen is then destroyed and its response handler detached.
                    _forceTimerGfx.onBackCallback = (sender) =>
                    {
                        var models = sender.GetData();
                        foreach (var forceTimerModel in models)
                        {
                            forceTimerModel.ComponentID = _chronothermostatNode.reference;
                        }


                        string jsonModels = ForceTimerModel.ToJSON(models);

                        var setParameters = new System.Collections.Generic.Dictionary<string, string>();
                        setParameters.Add("set", jsonModels);
                        var oLogicDataTunnelProtocol = new LogicDataTunnelProtocol(   ELogicDataTunnelPluginType.ForceTimer,
                            ELogicDataTunnelCommandType.Request,
                            msUtility.InstanceID(),
                            LogicDataTunnelProtocol.EVELogicID,
                            _chronothermostatNode.reference,
                            setParameters);
                        msUtility.logicDataTunnelManager().SendMessage(oLogicDataTunnelProtocol);

                        UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onForceTimerLogicDataMessage;
                    };

                    // Adding a row creates a start-and-end-date entry holding a cloned row. The
                    // clone shows on only when the node mode is 1.
                    _forceTimerGfx.onAddCallback = (sender) => 
                    {
                        var ourForceTimerRowPro = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
                        var clone = CloneComponent();
                        clone.SetValue(_chronothermostatNode.mode == 1 ? true : false);
                        ourForceTimerRowPro.AddComponent(clone);
                        ourForceTimerRowPro.Update();
                    };

                    // The response handler is subscribed before the "get" request, so
                    // onForceTimerLogicDataMessage can fill the list.
                    _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback += onForceTimerLogicDataMessage;
                    var parameters = new System.Collections.Generic.Dictionary<string, string>();
                    parameters.Add("get", "");
                    LogicDataTunnelProtocol forceTimerGetRequest = new LogicDataTunnelProtocol(   ELogicDataTunnelPluginType.ForceTimer,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVELogicID,
                        _chronothermostatNode.reference,
                        parameters);
                    msUtility.logicDataTunnelManager().SendMessage(forceTimerGetRequest);
                    break;

                case EEditMode.TimerCalendar:

                    // Timer-calendar mode reuses the force-timer screen and field, but uses the
                    // TimerCalendar plugin and start-date-only rows.
                    _forceTimerGfx = msFactory.CreateForceTimer("_timerCalendar");
                    _forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    _forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    _forceTimerGfx.item.onScreenChangedCallback += (w, h) => {
                        _forceTimerGfx.item.size = new UnityEngine.Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        _forceTimerGfx.item.AlignToScreen(msScreen.AlignmentMode);
                        _forceTimerGfx.item.transform.localPosition = new UnityEngine.Vector3(_forceTimerGfx.item.transform.localPosition.x, _forceTimerGfx.item.transform.localPosition.y, -1);
                    };
                    _forceTimerGfx.item.onLayerChangedCallback += (UnityEngine.GameObject Obj, int previousLayer) => {
                        _forceTimerGfx.item.layer = Obj.layer;
                    };
                    _forceTimerGfx.item.onTransparencyCallback += (float transparency) => {
                        _forceTimerGfx.item.transparency = transparency;
                    };


                    _forceTimerGfx.item.layer = _chronothermostatGfx.item.layer;

                    _forceTimerGfx.label = _chronothermostatGfx.baseItemRow.label;

                    // Same save path as force-timer mode, sent on the TimerCalendar plugin, and it
                    // detaches onTimerCalendarLogicDataMessage.
                    _forceTimerGfx.onBackCallback = (sender) =>
                    {
                        var models = sender.GetData();
                        foreach (var forceTimerModel in models)
                        {
                            forceTimerModel.ComponentID = _chronothermostatNode.reference;
                        }


                        string jsonModels = ForceTimerModel.ToJSON(models);

                        var setParameters = new System.Collections.Generic.Dictionary<string, string>();
                        setParameters.Add("set", jsonModels);
                        var oLogicDataTunnelProtocol = new LogicDataTunnelProtocol(   ELogicDataTunnelPluginType.TimerCalendar,
                            ELogicDataTunnelCommandType.Request,
                            msUtility.InstanceID(),
                            LogicDataTunnelProtocol.EVELogicID,
                            _chronothermostatNode.reference,
                            setParameters);
                        msUtility.logicDataTunnelManager().SendMessage(oLogicDataTunnelProtocol);

                        UnityEngine.Object.Destroy(_forceTimerGfx.item.gameObject);
                        _forceTimerGfx = null;
                        _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;
                    };

                    _forceTimerGfx.onAddCallback = (sender) => 
                    {
                        var ourForceTimerRowPro = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
                        var clone = CloneComponent();
                        clone.SetValue(_chronothermostatNode.mode == 1 ? true : false);
                        ourForceTimerRowPro.AddComponent(clone);
                        ourForceTimerRowPro.Update();
                    };
                    
                // Subscribed before "get" is sent, so the calendar reply reaches
                // onTimerCalendarLogicDataMessage.
                _chronothermostatNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
                    var calendarGetParameters = new System.Collections.Generic.Dictionary<string, string>();
                calendarGetParameters.Add("get", "");
                    LogicDataTunnelProtocol calendarGetRequest = new LogicDataTunnelProtocol(   ELogicDataTunnelPluginType.TimerCalendar,
                        ELogicDataTunnelCommandType.Request,
                        msUtility.InstanceID(),
                        LogicDataTunnelProtocol.EVELogicID,
                        _chronothermostatNode.reference,
                        calendarGetParameters);
                    msUtility.logicDataTunnelManager().SendMessage(calendarGetRequest);
                    break;
                
                case EEditMode.Favorites:
                    
                   break;
            }

        }

        /// <summary>
        /// Handles a node timer change. The row's timed marker is always refreshed, and the
        /// feedback bar is shown while the node awaits a response for that timer. A Model change is
        /// sent to eve. A View change rebuilds the collection and redraws the timer screen if one
        /// is open.
        /// </summary>
        private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
        {
            _chronothermostatGfx.baseItemRow.isTimed = _chronothermostatNode.isTimed;

            if (_timerGfx != null)
                _timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
            
            switch (eChanger)
            {
                case EChanger.Model:

                    _eve.DispatchTimer(oTimer);
                    break;

                case EChanger.View:
                  // Rebuilding keeps later lookups by index in line with the node's current
                  // timers.
                  timers = new SceneWeekTimerCollection(sender.GetTimers());
                
                  if (_timerGfx != null)
                  {
                  	 _timerGfx.RemoveAllEvents();
                  	 _timerGfx.DispatchEvents();
                     _timerGfx.Update();
                  }
                  break;
            }
        }

    #endregion
    
    #region Private
        /// <summary>
        /// Makes a background-less summary-style row with the same label and icon. It starts with
        /// the current row value, which callers usually overwrite with SetValue.
        /// </summary>
        private syvelinIGui3dEveRowChronothermostatProController CloneComponent()
        {
            syvelinIGui3dEveRowChronothermostatProController clone = msFactory.CreateChronotermostatRow(_chronothermostatGfx.baseItemRow.label);
            clone.SetIcon(_chronothermostatGfx.GetIcon());
			clone.SetValue (_chronothermostatGfx.GetValue ());
            clone.baseItemRow.withoutBackground = true;
            clone.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            return clone;
        }
        
        //EditorMode
        void onChangeEditMode(EEditMode mode)
        {
            switch (mode)
            {
                case EEditMode.Info:

                    if (_chronothermostatGfx != null)
                    {
                        _chronothermostatGfx.isTimerMode = false;
                    }
                    break;

                case EEditMode.Normal:

                    if (_chronothermostatGfx != null)
                    {
                        _chronothermostatGfx.isTimerMode = false;
                    }
                    break;

                case EEditMode.Recording:

                    if (_chronothermostatGfx != null)
                    {
                        _chronothermostatGfx.isTimerMode = false;
                    }
                    break;

                case EEditMode.Timer:
                case EEditMode.EditUI:
                case EEditMode.ForceTimer:
                case EEditMode.Favorites:
                case EEditMode.TimerCalendar:
                    if (_chronothermostatGfx != null)
                    {
                        _chronothermostatGfx.isTimerMode = true;
                    }
                    break;
                
                case EEditMode.Zwave:
                    break;
            }
        }
    
        /// <summary>
        /// Method for check if current presenter are valid.
        /// </summary>
        bool isValid()
        {
            if (_chronothermostatGfx == null || _eve == null || _chronothermostatNode == null) return false;

            return true;
        }


      /// <summary>
      /// Handles a tunnel update only when it is marked View and its JSON parses into a Timer
      /// Response for this node's reference. The base64 "days_get" payload is a JSON array of date
      /// strings, which is loaded into the open timer screen's calendar.
      /// </summary>
      private void onCalendarDaysLogicDataMessage (syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger) {
	        switch (eChanger) {
	        case syvelin.Eden.SceneGraph.EChanger.View:
                var receivedMessage = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
		        if (receivedMessage != null && receivedMessage.componentReference == _chronothermostatNode.reference 

		            && receivedMessage.plugin == ELogicDataTunnelPluginType.Timer && receivedMessage.command == ELogicDataTunnelCommandType.Response)
		        {
		            if (receivedMessage.parameters.ContainsKey ("days_get")) {

                        // The array grows by one slot per entry, so three strings give length 3.
                        // An entry that fails invariant-culture parsing stays at
                        // DateTime.MinValue, because TryParse writes the default when it fails.
                        DateTime[] setDates = new DateTime[0];
		                string jsonModels = LogicDataTunnelProtocol.DecodeBase64(receivedMessage.parameters["days_get"]);

		                if (String.IsNullOrEmpty (jsonModels) == false) {
                            var models = syvelinJson.ParseAsArray(jsonModels);

			                if (models != null)
			                {
			                    foreach (string date in models)
			                    {
			                        Array.Resize(ref setDates, setDates.Length + 1);
			                        DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out setDates[setDates.Length - 1]);
			                    }
			                }

                            // Dates are parsed even with no timer screen open, but they are
                            // applied only when one is.
                            if (_timerGfx != null)
                            {
                                _timerGfx.selectedDateInCalendar = setDates;
                            }
						    syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
		                }
		            }
		        }
	            break;
	        }
	    }
        
        
        /// <summary>
        /// Handles only View updates whose parsed message is a ForceTimer Response for this node.
        /// The base64 "get" payload is turned into ForceTimerModel entries, and the open screen's
        /// list is replaced with one start-and-end-date row per model.
        /// </summary>
        private void onForceTimerLogicDataMessage (syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger) {
	        switch (eChanger) {
	        case syvelin.Eden.SceneGraph.EChanger.View:
                var receivedMessage = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
		        if (receivedMessage != null && receivedMessage.componentReference == _chronothermostatNode.reference 

		            && receivedMessage.plugin == ELogicDataTunnelPluginType.ForceTimer && receivedMessage.command == ELogicDataTunnelCommandType.Response)
		        {
		            if (receivedMessage.parameters.ContainsKey ("get")) {
		                List<ForceTimerModel> models = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(receivedMessage.parameters["get"]));

			            syvelin.Console.WriteLine("DATA ARRIVED");
                        if (_forceTimerGfx != null)
                        {

			                _forceTimerGfx.removeAllItemToList();
			                foreach (var model in models)
			                {
			                    var ourForceTimerRowPro = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
			                    var ourChronothermostat = CloneComponent();
			                    // A model value of exactly "1" shows as on. Any other string,
			                    // including "01", shows as off.
			                    ourChronothermostat.SetValue(model.Value == "1" ? true : false);
			                    ourForceTimerRowPro.startDateTime = model.StartDate;
			                    ourForceTimerRowPro.endDateTime = model.EndDate;
			                    ourForceTimerRowPro.uiStyle = EForceTimerRowStyle.StartEndDate;
			                    ourForceTimerRowPro.AddComponent(ourChronothermostat);
			                    ourForceTimerRowPro.Update();
			                }
                        }
		            }
		        }
	            break;
	        }
	    }

        /// <summary>
        /// Same handling as the force-timer reply, but for TimerCalendar. Rows are created as
        /// start-and-end-date rows and then switched to the start-date style.
        /// </summary>
        private void onTimerCalendarLogicDataMessage (syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger) {
	        switch (eChanger) {
	        case syvelin.Eden.SceneGraph.EChanger.View:
                var receivedMessage = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
		        if (receivedMessage != null && receivedMessage.componentReference == _chronothermostatNode.reference 

		            && receivedMessage.plugin == ELogicDataTunnelPluginType.TimerCalendar && receivedMessage.command == ELogicDataTunnelCommandType.Response)
		        {
		            if (receivedMessage.parameters.ContainsKey ("get")) {
		                List<ForceTimerModel> models = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(receivedMessage.parameters["get"]));

			            syvelin.Console.WriteLine("DATA ARRIVED");
                        if (_forceTimerGfx != null)
                        {
                            _forceTimerGfx.removeAllItemToList();
			                foreach (var model in models)
			                {
			                    var ourForceTimerRowPro = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
			                    var ourChronothermostat = CloneComponent();
			                    ourChronothermostat.SetValue(model.Value == "1" ? true : false);
			                    ourForceTimerRowPro.startDateTime = model.StartDate;
			                    ourForceTimerRowPro.endDateTime = model.EndDate;
			                    ourForceTimerRowPro.uiStyle = EForceTimerRowStyle.StartDate;
			                    ourForceTimerRowPro.AddComponent(ourChronothermostat);
			                    ourForceTimerRowPro.Update();
			                }
                        }
		            }
		        }
	            break;
	        }
	    }

    #endregion
}
