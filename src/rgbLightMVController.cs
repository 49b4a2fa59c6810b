/*
 * Binds one RGB light node of the scene graph to its row in the 3D GUI and keeps the two in step.
 * The constructor copies the node's colour and power state into the row, wires the row's switch,
 * brightness, colour-popup and click events to writes on the node, and subscribes to the node's
 * value, timer and behaviour callbacks. Logic-side changes refresh the row, and Model-side changes
 * are sent on through the client controller. A click on the row opens a different editor for each
 * edit mode; the timer editors trade request and response messages with the logic side through the
 * scene's logic data tunnel, filtered by component reference. Destroy detaches the node-side and
 * static subscriptions and closes any open views, after which isValid fails and late callbacks
 * return early.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using syvelin;
using syvelin.Unity;
using syvelin.Eden;
using UnityEngine;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Node-side and static subscriptions made in the constructor and in onBuildOptions are undone in
/// Destroy or in a view's back handler. Handlers attached to the row itself are not removed in
/// Destroy; the row reference is only dropped there.
/// </summary>
public class rgbLightMVController : IBaseMVController
{
	#region ATTRIBUTS
	/// <summary>
	/// Node mirrored by this controller; set to null by Destroy, which is why referenceID and
	/// isValid test it.
	/// </summary>
	private syvelin.Eden.SceneGraph.RGBLight _rgbLightNode;
	private syvelin.Eden.IEveClientController _eve;
	private syvelinIGui3dEveRowRGBProController _rgbLightGfx;
	/// <summary>
	/// Colour picker hosted inside the popup list; set when the popup opens and nulled by its close
	/// handler and by Destroy. While set, onValueChangeCallback pushes Logic updates into it.
	/// </summary>
	private syvelinIGui3dEveRGBProController rgbPopUp;
	private bool _isListViewCmp;
	/// <summary>
	/// Popup frame opened by the colour-popup click; non-null only between that click and its close
	/// handler, Destroy or a scene reload.
	/// </summary>
	private syvelinIGui3dEvePopUpProController _popupGfx;
	private syvelin.Eden.SceneGraph.Icon _iconPopUp;
	private syvelinIGui3dEveTimerProController _timerGfx;
	/// <summary>
	/// Shared by the ForceTimer and TimerCalendar modes, so only one of those two editors is held
	/// at a time; Destroy unsubscribes both message handlers when it is set.
	/// </summary>
	private syvelinIGui3dEveForceTimerProController _forceTimerGfx;
	/// <summary>
	/// Working copy of the node's week timers that the timer view edits; edits are pushed back with
	/// SetTimer, and a Logic timer change replaces it with a fresh copy.
	/// </summary>
	private syvelin.Eden.SceneWeekTimerCollection timers;
	private msSceneController _msSceneController;
public syvelin.Eden.SceneGraph.RGBLight RGBLightNode
	{
		get
		{
			return _rgbLightNode;
		}
	}
	
	public syvelin.Eden.IEveClientController Eve
	{
		get
		{
			return _eve;
		}
	}
	
	public syvelinIGui3dEveRowRGBProController RGBLightGfx
	{
		get
		{
			return _rgbLightGfx;
		}
	}
	
	/// <summary>
	/// Exposes the same row as RGBLightGfx through the base GUI interface.
	/// </summary>
	public syvelinIGui3dBaseController baseGfx
	{
		get
		{
			return _rgbLightGfx;
		}
	}
	
	/// <summary>
	/// Falls back to "-1" when no node is bound, including after Destroy.
	/// </summary>
	public string referenceID
	{
		get
		{
			if (_rgbLightNode != null)
				return _rgbLightNode.reference;
			return "-1";
		}
	}
	
	public syvelin.Eden.SceneGraph.Base nodeBase
	{
		get
		{
			return _rgbLightNode;
		}
	}
	
	/// <summary>
	/// True while no colour popup is open; the row's brightness handler writes to the node only
	/// when this is true, so an open picker is the only writer.
	/// </summary>
	private bool popUpisClose = true;
	#endregion
	
	#region METHODS
	/// <summary>
	/// The popup click handler captures m_resources, iconPopUp and isListViewCmp, so these
	/// constructor arguments stay in use for as long as the row exists.
	/// </summary>
	public rgbLightMVController(syvelin.Eden.SceneGraph.RGBLight rgbLightNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowRGBProController rgbLightGfx, syvelin.Unity.ResourcesManager m_resources, syvelin.Eden.SceneGraph.Icon iconPopUp, bool isListViewCmp = false, msSceneController msSceneController = null)
	{
		_rgbLightNode = rgbLightNode;
		_eve = eve;
		_rgbLightGfx = rgbLightGfx;
		_iconPopUp = iconPopUp;
		_msSceneController = msSceneController;
		_isListViewCmp = isListViewCmp;
		
		// The current mode is applied once before subscribing, so the row starts in the right
		// state and later mode switches arrive through the event.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;
		
		// The reload handler is a named method so Destroy can unsubscribe it.
		global::msSceneController.onReloadScene += onReloadSceneCallback;
		
		// All three are required; when any is null the row is left unbound, but the edit-mode and
		// reload subscriptions above are still active.
		if (_rgbLightNode != null && _rgbLightGfx != null && m_resources != null)
		{
			_rgbLightGfx.baseItemRow.boldText = _rgbLightNode.boldText;
			_rgbLightGfx.text.text = _rgbLightNode.name;
			if (_rgbLightNode.UseHSL)
			{
				double hue, saturation, luminosity;
				System.Boolean useHslOut;
				// The fourth out value is read but not used; the UseHSL flag already chose this
				// branch.
				_rgbLightNode.GetHSLValue(out hue, out saturation, out luminosity, out useHslOut);
				_rgbLightGfx.setColor(new HSLColor(hue, saturation, luminosity));
			}
			else
			{
				_rgbLightGfx.setColor(syvelinMathUtility.ColorFromUint32(_rgbLightNode.value), true);
			}
			
			// With a virtual power switch the row's switch mirrors its byte value: 0 shows off,
			// any other value shows on.
			if (_rgbLightNode.virtualPower != null)
			{
				_rgbLightNode.virtualPower.onValueChangeCallback += onSwitchColorChange;
				if (_rgbLightNode.virtualPower.value == 0)
				{
					_rgbLightGfx.SetSwitchState(false);
				}
				else
				{
					_rgbLightGfx.SetSwitchState(true);
				}
			}
			// Without a virtual power switch the on/off request goes out as a tunnel message; with
			// one, the switch node's value is set directly to 1 or 0.
			_rgbLightGfx.onSwitchChangeValue += delegate (syvelinIGui3dEveRowRGBProController sender)
			{
				if (_rgbLightNode.virtualPower == null)
				{
					Dictionary<string, string> param = new Dictionary<string, string>();
					// bool.ToString sends the value as "True" or "False".
					param.Add("switchValue", sender.SwitchValue.ToString());
					
					LogicDataTunnelProtocol oLData = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.RGBLight,
						ELogicDataTunnelCommandType.Request,
						msUtility.InstanceID(),
						LogicDataTunnelProtocol.EVELogicID,
						_rgbLightNode.reference,
						param);
					msUtility.logicDataTunnelManager().SendMessage(oLData);
				}
				else
				{
					if (sender.SwitchValue)
					{
						_rgbLightNode.virtualPower.SetValue((byte)1);
					}
					else
					{
						_rgbLightNode.virtualPower.SetValue((byte)0);
					}
				}
			};
			_rgbLightGfx.onColorPopUpClick += delegate (syvelinIGui3dEveRowRGBProController sender)
			{
				// Marks the popup open so the row's brightness handler stops writing to the node
				// while the picker is shown.
				this.popUpisClose = false;
				_popupGfx = msFactory.CreatePopUp();
				// The icon is optional; without one the popup keeps whatever icon its factory
				// gives it.
				if (_iconPopUp != null)
				{
					_popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
					if (_iconPopUp.enableColors)
					{
						_popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
					}
					else
					{
						_popupGfx.iconColor = (Color32)Color.white;
					}
					_popupGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
					_popupGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
				}
				_popupGfx.title = _rgbLightNode.name;
				// In list view the popup sits at z -2 instead of -1, one unit further forward.
				_popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, (isListViewCmp) ? -2 : -1);
				rgbPopUp = msFactory.CreateColor(_popupGfx.title);
				// The picker fills the popup minus one row height and is moved down by that row
				// and 0.001 forward, so it sits under the title and in front of the frame.
				rgbPopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
				rgbPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.0f), _popupGfx.item.transform.localPosition.z - 0.001f);
				rgbPopUp.useHsl = _rgbLightNode.UseHSL;
				_popupGfx.list.AddItem(rgbPopUp, null);
				// The picker starts from the row's current brightness, so the two begin in
				// agreement.
				rgbPopUp.SetBrightness(_rgbLightGfx.Brightness());
				rgbPopUp.withBrightness = true;
		
				if (rgbLightNode.UseHSL)
				{
					rgbPopUp.SetColor(_rgbLightGfx.GetHSLColor);
				}
				else
				{
					rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(_rgbLightNode.value));
				}
				// The closures below index this list directly, so a picker slot id must equal the
				// preset's position in the scene list.
				List<ColorPreset> presets = _rgbLightNode.scene.colorPresets;
				_popupGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController s) =>
				{
					if (!isListViewCmp)
						syvelin.Unity.Gui.System.HideLayerPopUp();
					foreach (ColorPreset cp in presets)
					{
						// Assigning null drops every handler on each preset, not only the ones
						// added when this popup opened.
						cp.onValueChangeCallback = null;
					}
					rgbPopUp = null;
					this.popUpisClose = true;
					_popupGfx = null;
				};
				// Slot i is filled from presets[i] in list order, which is what lets the
				// preset-change handler below use presets[id].
				int i = 0;
				foreach (ColorPreset cp in presets)
				{
					if (rgbLightNode.UseHSL)
					{
						double hue, saturation, luminosity;
						cp.GetHSLValue(out hue, out saturation, out luminosity);
						rgbPopUp.SetPresetColor(i, new HSLColor(hue, saturation, luminosity));
					}
					else
					{
						rgbPopUp.SetPresetColor(i, syvelinMathUtility.ColorFromUint32(cp.value));
					}
					i++;
				}
				// Editing a preset swatch writes the new colour into the model preset; in RGB mode
				// the colour is first passed through HSBColor and back before packing.
				rgbPopUp.onColorPresetChangeCallback += delegate (syvelinIGui3dEveRGBProController picker, int id, Color color)
				{
					if (_rgbLightNode.UseHSL)
					{
						presets[id].SetHSLValue(picker.hslColor.H, picker.hslColor.S, picker.hslColor.L);
					}
					else
					{
						HSBColor hsbcolor = new HSBColor(color);
						Color newColor = hsbcolor.ToColor();
						presets[id].SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(newColor)));
					}
				};
				// Releasing the mouse on the picker commits the colour to the node; the RGB path
				// builds the colour with alpha 0 before packing it into the uint.
				rgbPopUp.onMouseUpCallback += delegate(syvelinIGui3dEveRGBProController picker, Color color)
				{
					if (_rgbLightNode.UseHSL)
					{
						_rgbLightNode.SetHSLValue(picker.hslColor.H, picker.hslColor.S, picker.hslColor.L, true);
					}
					else
					{
						_rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0))));
					}
				};
				// Clicking a preset swatch applies that colour to the light in the same way as a
				// mouse release.
				rgbPopUp.onColorPresetClickCallback += delegate(syvelinIGui3dEveRGBProController picker, int id, Color color)
				{
					if (_rgbLightNode.UseHSL)
						_rgbLightNode.SetHSLValue(picker.hslColor.H, picker.hslColor.S, picker.hslColor.L, true);
					else
						_rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0))));
				};
				// Wires a value-change handler on at most the first 12 presets by index, one per
				// defined preset; presets past the twelfth get no handler.
				for (int itx = 0; itx < System.Math.Min(12, presets.Count); itx++)
				{
					ColorPreset cp = presets[itx];
					// A Logic change refreshes the matching swatch in the open picker; a Model
					// change is dispatched through the client controller.
					cp.onValueChangeCallback += delegate(Base senders, EChanger eChanger)
					{
						switch (eChanger)
						{
							case EChanger.Logic:
								ColorPreset presetx = senders as ColorPreset;
								if (presetx != null)
								{
									int index = senders.scene.colorPresets.IndexOf(presetx);
									// Only presets found at index 1 or above are refreshed; index
									// 0 and a preset missing from the list (IndexOf returns -1)
									// leave the picker as it is.
									if (index > 0)
									{
										if (rgbLightNode.UseHSL)
										{
											double hue, saturation, luminosity;
											presetx.GetHSLValue(out hue, out saturation, out luminosity);
											rgbPopUp.SetPresetColor(index, new HSLColor(hue, saturation, luminosity));
										}
										else
										{
											rgbPopUp.SetPresetColor(index, syvelinMathUtility.ColorFromUint32(presetx.value));
										}
									}
								}
								break;
							case EChanger.Model:
								_eve.DispatchNodeValue(senders);
								break;
						}
					};
				}
				// The picker is updated once with all presets and handlers set before the popup
				// layer is shown.
				rgbPopUp.Update();
				syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
			};
			// Row brightness writes go to the node only while no popup is open; when one is open
			// the picker commits the colour instead.
			_rgbLightGfx.onBrightnessValueChange += delegate (syvelinIGui3dEveRowRGBProController senderBr)
			{
				if (this.popUpisClose)
				{
					if (_rgbLightNode.UseHSL)
					{
						var cl = senderBr.GetHSLColor;
						_rgbLightNode.SetHSLValue(cl.H,cl.S,cl.L, true);
					}
					else
					{
						var cl = senderBr.getColorWithBrightness();
						// Alpha is zeroed before packing, matching the writes made from the
						// picker.
						cl.a = 0;
		
						_rgbLightNode.SetValue(syvelinMathUtility.ColorUint32FromColor(cl));
					}
				}
			};
			
			// Row clicks open the editor that fits the current edit mode.
			_rgbLightGfx.onClickComponentCallback += onBuildOptions;
			
			_rgbLightGfx.baseItemRow.isTimed = _rgbLightNode.isTimed;
			_rgbLightNode.onTimerChangeCallback += onTimerChange;
			_rgbLightNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
			// The value, behaviour and timer subscriptions here are undone in Destroy.
			_rgbLightNode.onValueChangeCallback += onValueChangeCallback;
			
			// Called after the behaviour handler is attached, so any change it reports through
			// that callback reaches the row.
			_rgbLightNode.ComputeGuiBehaviour();
		}
	}
	
	/// <summary>
	/// The order matters: handlers are removed while _rgbLightNode is still set, because the timer
	/// and force-timer branches read its scene to unsubscribe, and the node is nulled last.
	/// </summary>
	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;
		global::msSceneController.onReloadScene -= onReloadSceneCallback;
		if (_rgbLightNode != null)
		{
			_rgbLightNode.onValueChangeCallback -= onValueChangeCallback;
			_rgbLightNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
			_rgbLightNode.onTimerChangeCallback -= onTimerChange;
			if (_rgbLightNode.virtualPower != null)
				_rgbLightNode.virtualPower.onValueChangeCallback -= onSwitchColorChange;
			if (_rgbLightNode.scene != null)
			{
				if (_rgbLightNode.scene.colorPresets != null)
				{
					// Clears handlers on all presets even if the popup was never opened.
					foreach (ColorPreset cp in _rgbLightNode.scene.colorPresets)
					{
						cp.onValueChangeCallback = null;
					}
				}
			}
		}
		// An open week-timer view gets its calendar-days handler removed and its game object
		// destroyed.
		if (_timerGfx != null)
		{
			_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= this.onCalendarDaysLogicDataMessage;
			UnityEngine.GameObject.Destroy(_timerGfx.item.gameObject);
			_timerGfx = null;
		}
		if (_forceTimerGfx != null)
		{
			// Both handlers are removed because the shared field may hold either the force-timer
			// or the timer-calendar view.
			_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= this.onForceTimerLogicDataMessage;
			_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= this.onTimerCalendarLogicDataMessage;
			UnityEngine.GameObject.Destroy(_forceTimerGfx.item.gameObject);
			_forceTimerGfx = null;
		}

		if (_popupGfx != null)
		{
			// The close handler is cleared first so closing from here does not run the closure set
			// when the popup was opened; the preset handlers it would clear were already reset
			// above.
			_popupGfx.onClosePopUp = null;
			_popupGfx.ClosePopUp();
			_popupGfx = null;
		}
		rgbPopUp = null;
		// Resets the popup flags so no later brightness event is blocked.
		popUpisClose = true;
		_eve = null;
		_rgbLightNode = null;
		_rgbLightGfx = null;
	}
	
	/// <summary>
	/// Refreshes whichever of the row, the picker and the popup currently exist.
	/// </summary>
	public void UpdatePresentation()
	{
		if (_rgbLightGfx != null)
		{
			_rgbLightGfx.Update();
		}
		if (rgbPopUp != null)
		{
			rgbPopUp.Update();
		}
		if (_popupGfx != null)
		{
			_popupGfx.Update();
		}
	}
	
	/// <summary>
	/// Copies the node's hidden and disabled flags straight onto the row.
	/// </summary>
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_rgbLightGfx.IsHide = sender.isHide;
		_rgbLightGfx.IsDisable = sender.isDisable;
	}
	
	/// <summary>
	/// After Destroy isValid is false, so a late callback returns here instead of touching null
	/// references.
	/// </summary>
	private void onValueChangeCallback(Base sender, EChanger eChanger)
	{
		if (!isValid())
		{
			return;
		}
		RGBLight node = sender as RGBLight;
		switch (eChanger)
		{
			case EChanger.Logic:
				// A Logic update clears the feedback bar once the node is no longer waiting for a
				// response.
				_rgbLightGfx.isFeedbackBarVisible = node.isWaitingResponse;
				if (node.UseHSL)
				{
					double hue, saturation, luminosity;
					System.Boolean useHslOut;
					node.GetHSLValue(out hue, out saturation, out luminosity, out useHslOut);
					_rgbLightGfx.setColor(new HSLColor(hue, saturation, luminosity));
					// The picker gets the packed uint colour first and the HSL colour last, so the
					// HSL value is the one applied last.
					if (rgbPopUp != null)
					{
						rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(node.value));
						rgbPopUp.SetColor(new HSLColor(hue, saturation, luminosity));
					}
				}
				else
				{
					_rgbLightGfx.setColor(syvelinMathUtility.ColorFromUint32(node.value), true);
					if (rgbPopUp != null)
					{
						rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(node.value));
					}
				}
				break;
			// A Model change is sent to the client controller and the feedback bar stays visible
			// until the Logic echo arrives.
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				_rgbLightGfx.isFeedbackBarVisible = true;
				break;
		}
	}
	
	/// <summary>
	/// Opens the editor for the current edit mode; modes without a case here do nothing on click.
	/// </summary>
	private void onBuildOptions()
	{
		EEditMode mode = msUtility.editMode;
		switch (mode)
		{
			case EEditMode.Timer:
			{
				// Builds the working collection from the node's timers; later edits change this
				// copy and push it back with SetTimer.
				timers = new syvelin.Eden.SceneWeekTimerCollection(_rgbLightNode.GetTimers());

				// The view's name carries the row label so each light gets its own timer view.
				_timerGfx = msFactory.CreateTimer("_timer_" + _rgbLightGfx.baseItemRow.label);
				_timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
				_timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
				_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
				// On screen change the view is resized to the full app area, realigned and put
				// back at z -1.
				_timerGfx.item.onScreenChangedCallback += (float w, float h) =>
				{
					_timerGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
					_timerGfx.item.AlignToScreen(msScreen.AlignmentMode);
					_timerGfx.item.transform.localPosition = new Vector3(_timerGfx.item.transform.localPosition.x, _timerGfx.item.transform.localPosition.y, -1);
				};
				_timerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
				{
					_timerGfx.item.layer = Obj.layer;
				};
				_timerGfx.item.onTransparencyCallback += delegate (float transparency)
				{
					_timerGfx.item.transparency = transparency;
				};
				// The view takes the row's layer, and the callbacks above keep its layer and
				// transparency in step afterwards.
				_timerGfx.item.layer = _rgbLightGfx.item.layer;
				_timerGfx.label = _rgbLightGfx.baseItemRow.label;
				_timerGfx.useModeInEvents = msUtility.isSunriseSunsetPresent;
				// One timer entry is added per week timer name, in the order the node returns
				// them.
				foreach (string name in _rgbLightNode.GetTimers().GetAllTimersWeekNames())
				{
					_timerGfx.AddTimer(name);
				}
				_timerGfx.currentTimer = 0;
				// This local delegate rebuilds the event list of the selected day; it serves both
				// the day-change and the day-rebuild callbacks.
				syvelinGui3dEveTimerProControllerEvent onTimerChange = delegate (syvelinIGui3dEveTimerProController sender)
				{
					// currentTimer is -1 when no timer is selected, and then nothing is listed.
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							// Only events whose day mask matches the selected day mask are listed.
							List<SceneWeekTimer.Event> events = timer.GetEventsByDaysMask((byte)sender.currentDayMask);

							for(int index = 0; index < events.Count; index++)
							{
								// Bit 7 of daysMask marks the event as active, so the last
								// AddEvent argument is true only when that bit is clear; for
								// example mask 133 (128 + 5) gives false and mask 5 gives true.
								var e= events[index];
								// Add New Event in Timer View
								syvelinIGui3dEveEventSummaryProController am = sender.AddEvent((int)e.daysMask, e.hour, e.minutes, e.mode, ((e.daysMask & (1 << 7)) == (1 << 7)) ? false : true);
								
								// Save Event in UserData
								sender.SetEventUserData(am, e);
								
								// Add Component
								syvelinIGui3dEveRowRGBProController m = CloneComponent();
								Debug.Log("Get : "+e.value);
								// The event value must hold the colour as a decimal unsigned
								// integer; uint.Parse throws on anything else.
								m.setColor(syvelinMathUtility.ColorFromUint32(uint.Parse(e.value)), true);
								List<Color32> cp = new List<Color32>();
								foreach (syvelin.Eden.SceneGraph.ColorPreset cpp in _rgbLightNode.scene.colorPresets)
								{
									cp.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(cpp.value)));
								}
								am.AddComponent(m, cp, _rgbLightNode.name);
								am.Update();
							}
						}
					}
				};
				
				_timerGfx.onDayCallback += onTimerChange;
				_timerGfx.onDayRebuildCallback += onTimerChange;
				
				// When a new Event is created in Timer View, update Model
				_timerGfx.onCreateEventSummary += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						// The view's day mask gets bit 7 added unless the summary is disabled; for
						// example maskDays 5 becomes 133 when enabled and stays 5 when disabled.
						byte maskDays = (byte)summary.maskDays;
						maskDays |= (byte)((summary.disable) ? 0 : (1 << 7));
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							// A new event starts with the value "0" until a colour is set through
							// the value-edit callback.
							SceneWeekTimer.Event e = timer.AddEvent(
								summary.hours,
								summary.minutes,
								0,
								maskDays,
								summary.mode,
								"0"
							);

							// Save Model in UserData
							sender.SetEventUserData(summary, e);
							
							// The whole edited timer is pushed to the node, which raises
							// onTimerChange.
							_rgbLightNode.SetTimer(timer);
						}
					}
				};
				
				// When a Event is removed in Timer View, update Model
				_timerGfx.onEventRemoveCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							// The model event is found through the user data stored when the
							// summary was created or last edited.
							SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (e != null)
							{
								timer.RemoveEvent(e);
								_rgbLightNode.SetTimer(timer);
							}
						}
					}
				};
				
				_timerGfx.onEventEditCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						// Days come from the editor and bit 7 from the summary's disable flag; for
						// example an editor mask of 133 with the summary disabled gives 133 & ~128
						// = 5.
						int maskDays = edit.maskDays;
						if (summary.disable)
							maskDays = maskDays & ~(1 << 7);
						else
							maskDays = maskDays |(1 << 7);

						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							SceneWeekTimer.Event m = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (m != null)
							{
								// An edit is a remove and add that keeps the stored value; the
								// summary is then pointed at the new event so later edits find it.
								string value = m.value;
								timer.RemoveEvent(m);
								SceneWeekTimer.Event e = timer.AddEvent(edit.hours, edit.minutes, (byte)(0), (byte)maskDays, summary.mode, value);
								sender.SetEventUserData(summary, e);
							_rgbLightNode.SetTimer(timer);
							}
						}
					}
				};
				
				_timerGfx.onEventEditValueCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							SceneWeekTimer.Event m = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (m != null)
							{
								// A value edit keeps the event's time and day mask and only
								// replaces the value with the one shown in the summary.
								byte timeHours = m.hour, timeMinutes = m.minutes, daysMask = m.daysMask;
								
								timer.RemoveEvent(m);
								string value = summary.GetValue();
								Debug.Log("Save: "+value);
								SceneWeekTimer.Event e = timer.AddEvent(timeHours, timeMinutes, 0, daysMask, summary.mode, value);
								sender.SetEventUserData(summary, e);
								if (_rgbLightNode != null)
								_rgbLightNode.SetTimer(timer);
							}
						}
					}
				};

				// A state toggle rebuilds the event with bit 7 set from the summary's disable
				// flag, keeping its value.
				_timerGfx.onEventStateCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int maskDays = summary.maskDays;
						if (summary.disable)
							maskDays = maskDays & ~(1 << 7);
						else
							maskDays = maskDays | (1 << 7);
							
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (e != null)
							{
								string value = e.value;
								timer.RemoveEvent(e);
								SceneWeekTimer.Event n = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, value);
								sender.SetEventUserData(summary, n);
								_rgbLightNode.SetTimer(timer);
							}
						}
					}
				};
				
				// A mode change rebuilds the event in the same way, taking the new mode from the
				// summary.
				_timerGfx.onEventModeCallback += delegate (syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary)
				{
					if (sender.currentTimer > -1)
					{
						int maskDays = summary.maskDays;
						if (summary.disable)
							maskDays = maskDays & ~(1 << 7);
						else
							maskDays = maskDays | (1 << 7);
							
						SceneWeekTimer timer = timers.GetTimerWeekByIndex(sender.currentTimer);
						if (timer != null)
						{
							SceneWeekTimer.Event e = (SceneWeekTimer.Event)sender.GetEventUserData(summary);
							if (e != null)
							{
								string value = e.value;
								timer.RemoveEvent(e);
								SceneWeekTimer.Event n = timer.AddEvent(summary.hours, summary.minutes, 0, (byte)maskDays, summary.mode, value);
								sender.SetEventUserData(summary, n);
								_rgbLightNode.SetTimer(timer);
							}
						}
					}
				};

				// Going back removes the calendar-days handler and destroys the view; the week
				// timers were already pushed on each edit.
				_timerGfx.onBackCallback = delegate (syvelinIGui3dEveTimerProController sender)
				{
					_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= this.onCalendarDaysLogicDataMessage;
					GameObject.Destroy(_timerGfx.item.gameObject);
					_timerGfx = null;
				};
				
				// Sends the selected calendar dates as a JSON-like list of invariant-culture
				// strings, for example two dates become ["d1","d2"] and no dates give [].
				_timerGfx.onCalendarDaysChangeCallback += delegate (syvelinIGui3dEveTimerProController sender)
				{
					System.DateTime[] dates = sender.selectedDateInCalendar;
					string t = "[";
					foreach (System.DateTime d in dates)
					{
						t += "\"" + d.ToString(CultureInfo.InvariantCulture) + "\",";
					}
					if (dates != null && dates.Length > 0) {
						// The trailing comma is removed only when at least one date was written.
						t = t.Substring(0, t.Length - 1);
					}
					t += "]";
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("days_set", t);
					
					LogicDataTunnelProtocol oLData = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
						ELogicDataTunnelCommandType.Request,
						msUtility.InstanceID(),
						LogicDataTunnelProtocol.EVELogicID,
						_rgbLightNode.reference,
						param);
	
					msUtility.logicDataTunnelManager().SendMessage(oLData);
				};
				
				// The single event editor is shared by all summaries of this view and starts
				// inactive; back and delete only hide it.
				var oEventGfx = syvelin.Unity.Gui.System.CreateEvent();
				{
					oEventGfx.onBackCallback += (syvelinIGui3dEventProController senders) =>
					{
						oEventGfx.item.Show(false, true, 0, true);
					};
					
					oEventGfx.onDeleteCallback += (syvelinIGui3dEventProController senders) =>
					{
						oEventGfx.item.Show(false, true, 0, true);
					};
					oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
					oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
					// The editor is placed 0.1 in front of the timer view and reapplies that
					// offset on each screen change.
					oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, (_timerGfx.item.transform.localPosition.z - 0.1f));
					oEventGfx.item.onScreenChangedCallback = (float w, float h) =>
					{
						oEventGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
						oEventGfx.item.AlignToScreen(msScreen.AlignmentMode);
						oEventGfx.item.transform.localPosition = new Vector3(oEventGfx.item.transform.localPosition.x, oEventGfx.item.transform.localPosition.y, (_timerGfx.item.transform.localPosition.z - 0.1f));
					};
					oEventGfx.item.isActive = false;
					_timerGfx.SetEventController(oEventGfx);
					oEventGfx.Update();
				}
				// The view is reset and its events dispatched, which fills the list for today
				// through the callbacks above.
				_timerGfx.SelectToday();
				_timerGfx.RemoveAllEvents();
				_timerGfx.DispatchEvents();
				_timerGfx.Update();
				
				// The handler is attached before the "days_get" request is sent so the response is
				// not missed; onCalendarDaysLogicDataMessage fills the calendar from it.
				_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback += this.onCalendarDaysLogicDataMessage;
				Dictionary<string, string> getParameters = new Dictionary<string, string>();
				getParameters.Add("days_get", "");
			
				LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.Timer,
					ELogicDataTunnelCommandType.Request,
					msUtility.InstanceID(),
					LogicDataTunnelProtocol.EVELogicID,
					_rgbLightNode.reference,
					getParameters);
				msUtility.logicDataTunnelManager().SendMessage(getRequest);
			break;
			}
			
			case EEditMode.EditUI:
				// Removing the node from its parent is followed by a refresh of the current node
				// when a scene controller was given.
				editUIMVController editUI = new editUIMVController(_rgbLightNode, _rgbLightGfx, true);
				editUI.onRemoveClicked = delegate (editUIMVController sender)
				{
					_rgbLightNode.parent.RemoveChild(_rgbLightNode);
					if (_msSceneController != null)
					{
						_msSceneController.RefreshCurrentNode();
					}
				};
				break;
			
			case EEditMode.Favorites:
				// As in the EditUI branch, the scene controller is used only if one was given.
				if (_msSceneController != null)
				{
					_msSceneController.AddFavoriteToCurrentNode(_rgbLightNode);
					_rgbLightGfx.baseItemRow.isConfirmActionBarVisible = true;
				}
				break;
			
			// The force-timer editor loads its rows from a "get" response and sends all rows back
			// as one "set" message when the user goes back.
			case EEditMode.ForceTimer:
			{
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
				_forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
				{
					_forceTimerGfx.item.layer = Obj.layer;
				};
				_forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
				{
					_forceTimerGfx.item.transparency = transparency;
				};
				_forceTimerGfx.item.layer = _rgbLightGfx.item.layer;
				_forceTimerGfx.label = _rgbLightGfx.baseItemRow.label;
				
				_forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
				{
					// Each row is stamped with this node's reference before serialising, so the
					// list sent always belongs to this light.
					List<ForceTimerModel> data = sender.GetData();
					foreach (ForceTimerModel f in data)
					{
						f.ComponentID = _rgbLightNode.reference;
					}
					string msg = ForceTimerModel.ToJSON(data);
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("set", msg);
					LogicDataTunnelProtocol oLData = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer,
						ELogicDataTunnelCommandType.Request,
						msUtility.InstanceID(),
						LogicDataTunnelProtocol.EVELogicID,
						_rgbLightNode.reference,
						param);
					msUtility.logicDataTunnelManager().SendMessage(oLData);

					// The view is destroyed and the response handler removed after sending, so
					// later responses no longer rebuild rows.
					GameObject.Destroy(_forceTimerGfx.item.gameObject);
					_forceTimerGfx = null;
					
					_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= this.onForceTimerLogicDataMessage;
				};
				
				// A new row starts with the light's current colour and the scene's preset colours
				// in its colour editor.
				_forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
				{
					syvelinIGui3dEveRowForceTimerProController c = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
					syvelinIGui3dEveRowRGBProController m = CloneComponent();
					m.setColor(syvelinMathUtility.ColorFromUint32(_rgbLightNode.value), true);
					List<Color32> cp = new List<Color32>();
					foreach (syvelin.Eden.SceneGraph.ColorPreset cpp in _rgbLightNode.scene.colorPresets)
					{
						cp.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(cpp.value)));
					}
					c.AddComponent(m, cp, _rgbLightNode.name);
					c.Update();
				};
				// Attached before the "get" request goes out, so the response can rebuild the
				// rows.
				_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback += this.onForceTimerLogicDataMessage;
				Dictionary<string, string> getParameters = new Dictionary<string, string>();
				getParameters.Add("get", "");
				LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.ForceTimer,
					ELogicDataTunnelCommandType.Request,
					msUtility.InstanceID(),
					LogicDataTunnelProtocol.EVELogicID,
					_rgbLightNode.reference,
					getParameters);
				msUtility.logicDataTunnelManager().SendMessage(getRequest);
				break;
			}
			
			// Follows the ForceTimer flow but with the TimerCalendar plugin, its own response
			// handler and rows in the StartDate style.
			case EEditMode.TimerCalendar:
			{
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
				_forceTimerGfx.item.onLayerChangedCallback += delegate (GameObject Obj, int previousLayer)
				{
					_forceTimerGfx.item.layer = Obj.layer;
				};
				_forceTimerGfx.item.onTransparencyCallback += delegate (float transparency)
				{
					_forceTimerGfx.item.transparency = transparency;
				};
				_forceTimerGfx.item.layer = _rgbLightGfx.item.layer;
				_forceTimerGfx.label = _rgbLightGfx.baseItemRow.label;
					
				_forceTimerGfx.onBackCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
				{
					List<ForceTimerModel> data = sender.GetData();
					foreach (ForceTimerModel f in data)
					{
						f.ComponentID = _rgbLightNode.reference;
					}
					string msg = ForceTimerModel.ToJSON(data);
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("set", msg);
					LogicDataTunnelProtocol oLData = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar,
						ELogicDataTunnelCommandType.Request,
						msUtility.InstanceID(),
						LogicDataTunnelProtocol.EVELogicID,
						_rgbLightNode.reference,
						param);
					msUtility.logicDataTunnelManager().SendMessage(oLData);
					
					GameObject.Destroy(_forceTimerGfx.item.gameObject);
					_forceTimerGfx = null;
					// Only the timer-calendar handler is removed here, the one attached by this
					// mode.
					_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback -= onTimerCalendarLogicDataMessage;

				};
				
				_forceTimerGfx.onAddCallback = delegate (syvelinIGui3dEveForceTimerProController sender)
				{
					syvelinIGui3dEveRowForceTimerProController c = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartDate);
					syvelinIGui3dEveRowRGBProController m = CloneComponent();
					m.setColor(syvelinMathUtility.ColorFromUint32(_rgbLightNode.value), true);
					List<Color32> cp = new List<Color32>();
					foreach (syvelin.Eden.SceneGraph.ColorPreset cpp in _rgbLightNode.scene.colorPresets)
					{
						cp.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(cpp.value)));
					}
					c.AddComponent(m, cp, _rgbLightNode.name);
					c.Update();
				};
				_rgbLightNode.scene.logicDataTunnel.onValueChangeCallback += onTimerCalendarLogicDataMessage;
				Dictionary<string, string> getParameters = new Dictionary<string, string>();
				getParameters.Add("get", "");
				LogicDataTunnelProtocol getRequest = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.TimerCalendar,
					ELogicDataTunnelCommandType.Request,
					msUtility.InstanceID(),
					LogicDataTunnelProtocol.EVELogicID,
					_rgbLightNode.reference,
					getParameters);
				msUtility.logicDataTunnelManager().SendMessage(getRequest);
				break;
			}
		}
	}

	/// <summary>
	/// Keeps the row's timed flag and the timer view's feedback bar in step with the node on every
	/// timer change.
	/// </summary>
	private void onTimerChange(Base sender, SceneWeekTimer oTimer, EChanger eChanger)
	{
		_rgbLightGfx.baseItemRow.isTimed = _rgbLightNode.isTimed;
		if (_timerGfx != null)
		{
			_timerGfx.isFeedbackBarVisible = sender.IsWaitingTimerResponse(oTimer);
		}
		switch (eChanger)
		{
			case EChanger.Logic:
				// A Logic change replaces the working copy with the node's timers and rebuilds an
				// open view from it.
				timers = new syvelin.Eden.SceneWeekTimerCollection(sender.GetTimers());
				// rebuild
				if (_timerGfx != null)
				{
					_timerGfx.RemoveAllEvents();
					_timerGfx.DispatchEvents();
					_timerGfx.Update();
				}
				break;
			case EChanger.Model:
				// A Model change, raised by SetTimer from the editor, is dispatched to the client
				// controller.
				_eve.DispatchTimer(oTimer);
				break;
		}
	}
	
	/// <summary>
	/// Builds a background-less summary-style copy of this row with the same label, icon and
	/// colour, used as the colour editor inside timer rows.
	/// </summary>
	private syvelinIGui3dEveRowRGBProController CloneComponent()
	{
		syvelinIGui3dEveRowRGBProController component = msFactory.CreateRGBRow(_rgbLightGfx.baseItemRow.label);
		component.SetIcon(_rgbLightGfx.GetIcon());
		component.setColor(_rgbLightGfx.GetColor, true);
		component.baseItemRow.withoutBackground = true;
		component.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
		return component;
	}
	
	/// <summary>
	/// Mirrors the virtual power switch onto the row and dispatches Model-side switch changes.
	/// </summary>
	private void onSwitchColorChange(Base sender, EChanger eChanger)
	{
		if (!isValid())
		{
			return;
		}
		Switch node = sender as Switch;
		switch (eChanger)
		{
			case EChanger.Logic:
				_rgbLightGfx.isFeedbackBarVisible = node.isWaitingResponse;
				if (_rgbLightNode.virtualPower != null)
				{
					if (_rgbLightNode.virtualPower.value == 0)
					{
						_rgbLightGfx.SetSwitchState(false);
					}
					else
					{
						_rgbLightGfx.SetSwitchState(true);
					}
				}
				break;
			case EChanger.Model:
				_eve.DispatchNodeValue(sender);
				_rgbLightGfx.isFeedbackBarVisible = true;
				break;
		}
	}
	
	/// <summary>
	/// Every mode change first hides the confirm bar; only the Favorites branch may show it again.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		// Default
		if (_rgbLightGfx != null)
			_rgbLightGfx.baseItemRow.isConfirmActionBarVisible = false;
		switch (mode)
		{
			// Info, Normal and Recording turn timer mode off on the row; modes without a case
			// leave it unchanged.
			case EEditMode.Info:
				if (_rgbLightGfx != null)
					_rgbLightGfx.isTimerMode = false;
				break;

			case EEditMode.Normal:
				if (_rgbLightGfx != null)
					_rgbLightGfx.isTimerMode = false;
				break;

			case EEditMode.Recording:
				if (_rgbLightGfx != null)
					_rgbLightGfx.isTimerMode = false;
				break;
				
			// These modes, and Favorites below, put the row into timer mode so a click opens an
			// editor instead of acting on the light.
			case EEditMode.Timer:
			case EEditMode.EditUI:
			case EEditMode.ForceTimer:
			case EEditMode.TimerCalendar:
				if (_rgbLightGfx != null)
					_rgbLightGfx.isTimerMode = true;
				break;
				
			case EEditMode.Favorites:
				if (_rgbLightGfx != null)
				{
					_rgbLightGfx.isTimerMode = true;
					// The confirm bar is shown only when some entry of the current favourite list
					// has this node's reference.
					if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
						_rgbLightGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where(x => x.reference == _rgbLightNode.reference).Count() > 0;
				}
				break;
		}
	}
	
	/// <summary>
	/// True only while row, client controller and node are all set, which is the case from
	/// construction until Destroy.
	/// </summary>
	private bool isValid()
	{
		return _rgbLightGfx != null && _eve != null && _rgbLightNode != null;
	}
	
	/// <summary>
	/// Destroys the popup's game object directly without going through its close handler, then
	/// drops the frame reference.
	/// </summary>
	private void onReloadSceneCallback()
	{
		if (_popupGfx != null)
		{
			GameObject.Destroy(_popupGfx.item.gameObject);
		}
		_popupGfx = null;
	}
	
	/// <summary>
	/// When DAYS arrived
	/// </summary>
	private void onCalendarDaysLogicDataMessage(Base sender_base, EChanger eChanger)
	{
		// Only Logic changes are handled; the tunnel's current JSON is parsed for this client
		// instance.
		switch (eChanger)
		{
			case EChanger.Logic:
				// Take only object that's me
				LogicDataTunnelProtocol oLData = LogicDataTunnelProtocol
					.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				// A null parse result means the message is not for this client and is ignored.
				if (oLData != null)
				{
					// Only a Timer response for this node's reference is taken; other components
					// share the same tunnel.
					if (oLData.componentReference == _rgbLightNode.reference
						&& oLData.plugin == ELogicDataTunnelPluginType.Timer
						&& oLData.command == ELogicDataTunnelCommandType.Response)
					{
						// Get Date Days inside parameters
						if (oLData.parameters.ContainsKey("days_get"))
						{
							// The array grows by one per date, and an empty or missing payload
							// leaves the calendar untouched.
							System.DateTime[] days = new System.DateTime[0];
							string data = LogicDataTunnelProtocol.DecodeBase64(oLData.parameters["days_get"]);
							if (!string.IsNullOrEmpty(data))
							{
								List<object> dates = syvelinJson.ParseAsArray(data);
								if (dates != null)
								{
									foreach (string d in dates)
									{
										System.Array.Resize(ref days, days.Length + 1);
										// A date that fails to parse stays at the default DateTime
										// value in its slot.
										System.DateTime.TryParse(d, CultureInfo.InvariantCulture, 0, out days[days.Length - 1]);
									}
								}
								// The view may have been closed before the response arrived, in
								// which case the dates are dropped.
								if (_timerGfx != null)
								{
									_timerGfx.selectedDateInCalendar = days;
								}
								syvelin.Console.WriteLine("TIMER DAYS ARRIVED");
							}
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// When FORCE TIMER DATA arrived
	/// </summary>
	private void onForceTimerLogicDataMessage(Base sender_base, EChanger eChanger)
	{
		switch (eChanger)
		{
			case EChanger.Logic:
				// Take only object that's me
				LogicDataTunnelProtocol oLData = LogicDataTunnelProtocol
					.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				if (oLData != null)
				{
					// Only a ForceTimer response for this node's reference is taken.
					if (oLData.componentReference == _rgbLightNode.reference
						&& oLData.plugin == ELogicDataTunnelPluginType.ForceTimer
						&& oLData.command == ELogicDataTunnelCommandType.Response)
					{
						// Get Data Data inside parameters
						if (oLData.parameters.ContainsKey("get"))
						{
							List<ForceTimerModel> data = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(oLData.parameters["get"]));
							syvelin.Console.WriteLine("DATA ARRIVED");
							if (_forceTimerGfx != null)
							{
								// Existing rows are cleared first so each response replaces the
								// list instead of appending to it.
								_forceTimerGfx.removeAllItemToList();
								foreach (ForceTimerModel x in data)
								{
									syvelinIGui3dEveRowForceTimerProController c = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
									syvelinIGui3dEveRowRGBProController m = CloneComponent();
									// Each row's Value must be a decimal unsigned integer colour,
									// as uint.Parse requires.
									m.setColor(syvelinMathUtility.ColorFromUint32(uint.Parse(x.Value)), true);
									List<Color32> cp = new List<Color32>();
									foreach (syvelin.Eden.SceneGraph.ColorPreset cpp in _rgbLightNode.scene.colorPresets)
									{
										cp.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(cpp.value)));
									}
									c.AddComponent(m, cp, _rgbLightNode.name);
									c.startDateTime = x.StartDate;
									c.endDateTime = x.EndDate;
									c.uiStyle = EForceTimerRowStyle.StartEndDate;
									c.Update();
								}
							}
						}
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// When TIMER CALENDAR DATA arrived
	/// </summary>
	private void onTimerCalendarLogicDataMessage(Base sender_base, EChanger eChanger)
	{
		switch (eChanger)
		{
			case EChanger.Logic:
				// Take only object that's me
				LogicDataTunnelProtocol oLData = LogicDataTunnelProtocol
					.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
				if (oLData != null)
				{
					// Only a TimerCalendar response for this node's reference is taken.
					if (oLData.componentReference == _rgbLightNode.reference
						&& oLData.plugin == ELogicDataTunnelPluginType.TimerCalendar
						&& oLData.command == ELogicDataTunnelCommandType.Response)
					{
						// Get Data Data inside parameters
						if (oLData.parameters.ContainsKey("get"))
						{
							List<ForceTimerModel> data = ForceTimerModel.FromJSON(LogicDataTunnelProtocol.DecodeBase64(oLData.parameters["get"]));
							syvelin.Console.WriteLine("DATA ARRIVED");
							if (_forceTimerGfx != null)
							{
								_forceTimerGfx.removeAllItemToList();
								foreach (ForceTimerModel x in data)
								{
									// Rows are created in the StartEndDate style and switched to
									// StartDate before Update, matching the rows this mode adds by
									// hand.
									syvelinIGui3dEveRowForceTimerProController c = _forceTimerGfx.addEvent(EForceTimerRowStyle.StartEndDate);
									syvelinIGui3dEveRowRGBProController m = CloneComponent();
									m.setColor(syvelinMathUtility.ColorFromUint32(uint.Parse(x.Value)), true);
									List<Color32> cp = new List<Color32>();
									foreach (syvelin.Eden.SceneGraph.ColorPreset cpp in _rgbLightNode.scene.colorPresets)
									{
										cp.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(cpp.value)));
									}
									c.AddComponent(m, cp, _rgbLightNode.name);
									c.startDateTime = x.StartDate;
									c.endDateTime = x.EndDate;
									c.uiStyle = EForceTimerRowStyle.StartDate;
									c.Update();
								}
							}
						}
					}
				}
				break;
		}
	}
	#endregion
}
