/*
 * Binds one HUE group scene node to an RGB light row and keeps the two in step in both directions.
 * Value callbacks from the node's color, intensity and virtual power children carry an EChanger
 * tag. Controller changes update the row, the open color popup and the feedback bar, while Model
 * changes are passed on through the client controller with DispatchNodeValue. Row events go the
 * other way: they write switch, brightness and picker colors into those child nodes, or send a
 * tunnel request for a group without virtual power. The color popup is built on demand, and its
 * fields are shared with the reload and close handlers. Destroy removes the node, edit-mode and
 * reload subscriptions and closes any open popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static syvelin.Eden.SceneGraph;
using UnityEngine;
using syvelin.Unity;

public class hueGroupMVController : IBaseMVController
{
	private syvelin.Eden.SceneGraph.HUEGroup _hueGroupNode;

	private syvelin.Eden.IEveClientController _eve;

	private syvelinIGui3dEveRowHUEProController _hueLightGfx;

	/// <summary>
	/// Color picker inside the open popup. It is set on a popup click and nulled on close or
	/// Destroy, and UpdatePresentation and the color callback check it before use.
	/// </summary>
	private syvelinIGui3dEveRGBProController rgbPopUp;

	private bool _isListViewCmp;

	/// <summary>
	/// False while the popup is open; during that time the row's brightness handler does not write
	/// the intensity node.
	/// </summary>
	private bool popUpisClose = true;

	private syvelinIGui3dEvePopUpProController _popupGfx;

	private syvelin.Eden.SceneGraph.Icon _iconPopUp;

	private msSceneController _msSceneController;

	/// <summary>
	/// Holds the anonymous reload delegate added in the constructor so Destroy can remove that same
	/// instance. A newly written lambda would not compare equal to it.
	/// </summary>
	private mSceneControllerEvent _onReloadScene;

	public syvelin.Eden.SceneGraph.HUEGroup HUEGroupNode
	{
		get
		{
			return _hueGroupNode;
		}
	}

	public syvelin.Eden.IEveClientController Eve
	{
		get
		{
			return _eve;
		}
	}

	public syvelinIGui3dEveRowHUEProController HUELightGfx
	{
		get
		{
			return _hueLightGfx;
		}
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get
		{
			return _hueLightGfx;
		}
	}

	public string referenceID
	{
		get
		{
			if (_hueGroupNode != null)
			{
				return _hueGroupNode.reference;
			}
			return "-1";
		}
	}

	public syvelin.Eden.SceneGraph.Base nodeBase
	{
		get
		{
			return _hueGroupNode;
		}
	}

	public hueGroupMVController(syvelin.Eden.SceneGraph.HUEGroup hueGroupNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowHUEProController hueLightGfx, syvelin.Unity.ResourcesManager m_resources, syvelin.Eden.SceneGraph.Icon iconPopUp, bool isListViewCmp = false, msSceneController msSceneController = null)
	{
		_hueGroupNode = hueGroupNode;
		_eve = eve;
		_hueLightGfx = hueLightGfx;
		_iconPopUp = iconPopUp;
		_msSceneController = msSceneController;
		_isListViewCmp = isListViewCmp;
		// The current mode is applied before any null check below, so it runs even when the
		// constructor returns early.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode = (msUtilityEvent)Delegate.Combine(msUtility.onChangeEditMode, new msUtilityEvent(onChangeEditMode));
		// On scene reload, an open popup's GameObject is destroyed and the reference dropped.
		global::msSceneController.onReloadScene = (mSceneControllerEvent)Delegate.Combine(global::msSceneController.onReloadScene, _onReloadScene = delegate
		{
			if (_popupGfx != null)
			{
				UnityEngine.Object.Destroy(_popupGfx.item.gameObject);
			}
			_popupGfx = null;
		});
		// All remaining wiring needs the node, the row and the resources. The edit-mode and reload
		// subscriptions above stay in place either way, so Destroy is still needed after an early
		// return.
		if (!(_hueGroupNode != null) || _hueLightGfx == null || !(m_resources != null))
		{
			return;
		}
		_hueLightGfx.baseItemRow.boldText = _hueGroupNode.boldText;
		_hueLightGfx.text.text = _hueGroupNode.name;
		if (_hueGroupNode.color != null)
		{
			_hueLightGfx.setColor(syvelinMathUtility.ColorFromUint32(_hueGroupNode.color.value), true);
		}
		if (_hueGroupNode.virtualPower != null)
		{
			syvelin.Eden.SceneGraph.Switch virtualPower = _hueGroupNode.virtualPower;
			virtualPower.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Combine(virtualPower.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onSwitchColorChange));
			// Any non-zero value counts as on, so both 1 and 2 show the switch as on.
			if (_hueGroupNode.virtualPower.value == 0)
			{
				_hueLightGfx.SetSwitchState(false);
			}
			else
			{
				_hueLightGfx.SetSwitchState(true);
			}
		}
		syvelinIGui3dEveRowHUEProController switchRow = _hueLightGfx;
		switchRow.onSwitchChangeValue = (syvelinGui3dEveHUERowProEvent)Delegate.Combine(switchRow.onSwitchChangeValue, (syvelinGui3dEveHUERowProEvent)delegate(syvelinIGui3dEveRowHUEProController sender)
		{
			// Without a virtual power child, the switch state goes out as an RGBLight request
			// addressed to the color node's reference. It carries "True" or "False" from
			// bool.ToString under the key switchValue. With a virtual power child, the state is
			// written as 1 or 0 instead. A group with neither child does nothing.
			if (_hueGroupNode.virtualPower == null && _hueGroupNode.color != null)
			{
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("switchValue", sender.SwitchValue.ToString());
				LogicDataTunnelProtocol sendPackage = new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.RGBLight, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _hueGroupNode.color.reference, dictionary);
				msUtility.logicDataTunnelManager().SendMessage(sendPackage);
			}
			else if (_hueGroupNode.virtualPower != null)
			{
				if (sender.SwitchValue)
				{
					_hueGroupNode.virtualPower.SetValue(1);
				}
				else
				{
					_hueGroupNode.virtualPower.SetValue(0);
				}
			}
		});
		syvelinIGui3dEveRowHUEProController colorPopUpRow = _hueLightGfx;
		colorPopUpRow.onColorPopUpClick = (syvelinGui3dEveHUERowProEvent)Delegate.Combine(colorPopUpRow.onColorPopUpClick, (syvelinGui3dEveHUERowProEvent)delegate
		{
			// Marks the popup as open first, so slider moves on the row stop writing intensity
			// while the picker is shown.
			popUpisClose = false;
			_popupGfx = msFactory.CreatePopUp();
			if (_iconPopUp != null)
			{
				_popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
				if (_iconPopUp.enableColors)
				{
					_popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
				}
				else
				{
					_popupGfx.iconColor = Color.white;
				}
				_popupGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
				_popupGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
			}
			_popupGfx.title = _hueGroupNode.name;
			// The popup sits at z -2 in list view and at -1 otherwise.
			_popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, isListViewCmp ? (-2) : (-1));
			rgbPopUp = msFactory.CreateColor(_popupGfx.title);
			// The picker is one row shorter than the popup, placed one row lower and 0.001 lower
			// in z than the popup.
			rgbPopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow());
			rgbPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(), _popupGfx.item.transform.localPosition.z - 0.001f);
			_popupGfx.list.AddItem(rgbPopUp);
			// Only map-style scenes get the brightness control, which starts at the row's current
			// brightness.
			if (_hueGroupNode.scene.isGuiMapStyle)
			{
				rgbPopUp.SetBrightness(_hueLightGfx.Brightness());
				rgbPopUp.withBrightness = true;
			}
			else
			{
				rgbPopUp.withBrightness = false;
			}
			if (_hueGroupNode.color != null)
			{
				rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(_hueGroupNode.color.value));
			}
			// The loop over presets wires at most twelve entries, one per defined preset.
			List<ColorPreset> presets = _hueGroupNode.scene.colorPresets;
			// Closing hides the popup layer unless in list view. It then sets every preset's value
			// handler to null, which removes all handlers on them, and resets the popup fields so
			// the row's brightness handler writes again.
			_popupGfx.onClosePopUp = (syvelinGui3dEvePopUpProEvent)delegate
			{
				if (!isListViewCmp)
				{
					syvelin.Unity.Gui.System.HideLayerPopUp();
				}
				foreach (ColorPreset item in presets)
				{
					item.onValueChangeCallback = null;
				}
				rgbPopUp = null;
				popUpisClose = true;
				_popupGfx = null;
			};
			// Fills picker slots in list order, so slot n shows preset n.
			int presetIndex = 0;
			foreach (ColorPreset preset in presets)
			{
				rgbPopUp.SetPresetColor(presetIndex, syvelinMathUtility.ColorFromUint32(preset.value));
				presetIndex++;
			}
			syvelinIGui3dEveRGBProController presetChangeRgb = rgbPopUp;
			presetChangeRgb.onColorPresetChangeCallback = (syvelinGui3dEveColorProPresetEvent)Delegate.Combine(presetChangeRgb.onColorPresetChangeCallback, (syvelinGui3dEveColorProPresetEvent)delegate(syvelinIGui3dEveRGBProController picker, int id, Color color)
			{
				// Keeps the picked hue and saturation but uses the preset button's shade alpha as
				// brightness before saving. For example, a button alpha of 0.4 stores the color at
				// brightness 0.4.
				HSBColor hSBColor = new HSBColor(color);
				hSBColor.b = picker.GetPresetButton(id).shadeAlpha;
				Color presetColor = hSBColor.ToColor();
				presets[id].SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(presetColor)));
			});
			syvelinIGui3dEveRGBProController mouseUpRgb = rgbPopUp;
			mouseUpRgb.onMouseUpCallback = (syvelinGui3dEveColorUpEvent)Delegate.Combine(mouseUpRgb.onMouseUpCallback, (syvelinGui3dEveColorUpEvent)delegate(syvelinIGui3dEveRGBProController picker, Color color)
			{
				// Alpha is set to 0 before conversion, so the stored value never carries the
				// picker's alpha.
				if (_hueGroupNode.color != null)
				{
					_hueGroupNode.color.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0f))));
				}
			});
			syvelinIGui3dEveRGBProController presetClickRgb = rgbPopUp;
			presetClickRgb.onColorPresetClickCallback = (syvelinGui3dEveColorProPresetEvent)Delegate.Combine(presetClickRgb.onColorPresetClickCallback, (syvelinGui3dEveColorProPresetEvent)delegate(syvelinIGui3dEveRGBProController picker, int id, Color color)
			{
				if (_hueGroupNode.color != null)
				{
					_hueGroupNode.color.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0f))));
				}
			});
			for (int i = 0; i < Math.Min(12, presets.Count); i++)
			{
				ColorPreset colorPreset = presets[i];
				colorPreset.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Combine(colorPreset.onValueChangeCallback, (Base.PtrOnValueChangeCallback)delegate(syvelin.Eden.SceneGraph.Base senders, EChanger eChanger)
				{
					switch (eChanger)
					{
					case EChanger.Controller:
					{
						// The slot is the preset's position in the scene list, found with IndexOf;
						// a preset not in the list (index -1) is skipped.
						ColorPreset changedPreset = senders as ColorPreset;
						if (changedPreset != null)
						{
							int changedIndex = senders.scene.colorPresets.IndexOf(changedPreset);
							if (changedIndex >= 0)
							{
								rgbPopUp.SetPresetColor(changedIndex, syvelinMathUtility.ColorFromUint32(changedPreset.value));
							}
						}
						break;
					}
					case EChanger.Model:
						_eve.DispatchNodeValue(senders);
						break;
					}
				});
			}
			// Refreshes the picker once, after its color and presets are set, and then shows the
			// popup layer.
			rgbPopUp.Update();
			syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
		});
		syvelinIGui3dEveRowHUEProController brightnessRow = _hueLightGfx;
		brightnessRow.onBrightnessValueChange = (syvelinGui3dEveHUERowProEvent)Delegate.Combine(brightnessRow.onBrightnessValueChange, (syvelinGui3dEveHUERowProEvent)delegate(syvelinIGui3dEveRowHUEProController senderBr)
		{
			// While the popup is open, the row's brightness is not written back.
			if (popUpisClose)
			{
				// Alpha is zeroed before the HSB conversion, and only the brightness component
				// goes to the intensity node.
				Color32 color = senderBr.getBrightness();
				color.a = 0;
				HSBColor hSBColor = new HSBColor(color);
				if (_hueGroupNode.intensity != null)
				{
					_hueGroupNode.intensity.SetValue(hSBColor.b);
				}
			}
		});
		syvelinIGui3dEveRowHUEProController componentRow = _hueLightGfx;
		componentRow.onClickComponentCallback = (syvelinGui3dEveRowChildComponentProEvent)Delegate.Combine(componentRow.onClickComponentCallback, new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions));
		_hueLightGfx.baseItemRow.isTimed = _hueGroupNode.isTimed;
		_hueLightGfx.lightType = HueLightType.RGB;
		HUEGroup groupNode = _hueGroupNode;
		// These node subscriptions are removed one by one in Destroy, which is why they use named
		// methods rather than lambdas.
		groupNode.onGuiBehaviourChangeCallback = (Base.PtrOnGuiBehaviourChangeCallback)Delegate.Combine(groupNode.onGuiBehaviourChangeCallback, new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback));
		if (_hueGroupNode.color != null)
		{
			syvelin.Eden.SceneGraph.RGBLight colorNode = _hueGroupNode.color;
			colorNode.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Combine(colorNode.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onColorValueChangeCallback));
		}
		if (_hueGroupNode.intensity != null)
		{
			syvelin.Eden.SceneGraph.Slider intensity = _hueGroupNode.intensity;
			intensity.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Combine(intensity.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onBrightnessChange));
		}
		_hueGroupNode.ComputeGuiBehaviour();
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode = (msUtilityEvent)Delegate.Remove(msUtility.onChangeEditMode, new msUtilityEvent(onChangeEditMode));
		global::msSceneController.onReloadScene = (mSceneControllerEvent)Delegate.Remove(global::msSceneController.onReloadScene, _onReloadScene);
		if (_hueGroupNode != null)
		{
			if (_hueGroupNode.color != null)
			{
				syvelin.Eden.SceneGraph.RGBLight color = _hueGroupNode.color;
				color.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Remove(color.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onColorValueChangeCallback));
			}
			if (_hueGroupNode.intensity != null)
			{
				syvelin.Eden.SceneGraph.Slider intensity = _hueGroupNode.intensity;
				intensity.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Remove(intensity.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onBrightnessChange));
			}
			HUEGroup hueGroupNode = _hueGroupNode;
			hueGroupNode.onGuiBehaviourChangeCallback = (Base.PtrOnGuiBehaviourChangeCallback)Delegate.Remove(hueGroupNode.onGuiBehaviourChangeCallback, new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback));
			if (_hueGroupNode.virtualPower != null)
			{
				syvelin.Eden.SceneGraph.Switch virtualPower = _hueGroupNode.virtualPower;
				virtualPower.onValueChangeCallback = (Base.PtrOnValueChangeCallback)Delegate.Remove(virtualPower.onValueChangeCallback, new Base.PtrOnValueChangeCallback(onSwitchColorChange));
			}
			// Preset handlers are cleared by setting them to null, which also covers presets wired
			// by a popup that is still open.
			if (_hueGroupNode.scene != null && _hueGroupNode.scene.colorPresets != null)
			{
				foreach (ColorPreset colorPreset in _hueGroupNode.scene.colorPresets)
				{
					colorPreset.onValueChangeCallback = null;
				}
			}
		}
		// The close handler is detached before ClosePopUp so it cannot run from here; the popup
		// state is reset directly below instead.
		if (_popupGfx != null)
		{
			_popupGfx.onClosePopUp = null;
			_popupGfx.ClosePopUp(false);
			_popupGfx = null;
		}
		rgbPopUp = null;
		popUpisClose = true;
		// Once these are null, isValid returns false, so any value callback that still arrives
		// does nothing.
		_eve = null;
		_hueGroupNode = null;
		_hueLightGfx = null;
	}

	/// <summary>
	/// Updates the row, and also the picker and popup while they exist; each one is skipped when
	/// null.
	/// </summary>
	public void UpdatePresentation()
	{
		if (_hueLightGfx != null)
		{
			_hueLightGfx.Update();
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

	private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
	{
		_hueLightGfx.IsHide = sender.isHide;
		_hueLightGfx.IsDisable = sender.isDisable;
	}

	private void onColorValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
	{
		if (!isValid())
		{
			return;
		}
		syvelin.Eden.SceneGraph.RGBLight rgbLight = sender as syvelin.Eden.SceneGraph.RGBLight;
		// For a Controller change, the feedback bar follows the node's waiting state, and the
		// node's color is shown with brightness taken from the intensity node when there is one.
		// For example, with intensity 0.3 the hue and saturation come from the color value and the
		// brightness is 0.3. For a Model change, the node is dispatched and the feedback bar
		// shown.
		switch (eChanger)
		{
		case EChanger.Controller:
		{
			_hueLightGfx.isFeedbackBarVisible = rgbLight.isWaitingResponse;
			HSBColor hSBColor = new HSBColor(syvelinMathUtility.ColorFromUint32(rgbLight.value));
			if (_hueGroupNode.intensity != null)
			{
				hSBColor.b = _hueGroupNode.intensity.value;
			}
			_hueLightGfx.setColor(hSBColor.ToColor(), false);
			if (rgbPopUp != null)
			{
				rgbPopUp.SetColor(hSBColor.ToColor());
			}
			break;
		}
		case EChanger.Model:
			_eve.DispatchNodeValue(sender);
			_hueLightGfx.isFeedbackBarVisible = true;
			break;
		}
	}

	/// <summary>
	/// EditUI opens an edit controller whose remove action detaches the group and refreshes the
	/// scene controller when present. Favorites adds the group to the current favorite node and
	/// shows the confirm bar. Other modes do nothing.
	/// </summary>
	private void onBuildOptions()
	{
		switch (msUtility.editMode)
		{
		case EEditMode.EditUI:
		{
			editUIMVController editUIMVController = new editUIMVController(_hueGroupNode, _hueLightGfx, true);
			editUIMVController.onRemoveClicked = (editorUIMVControllerActionEvent)delegate(editUIMVController sender)
			{
				_hueGroupNode.parent.RemoveChild(_hueGroupNode);
				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
			break;
		}
		case EEditMode.Favorites:
			_msSceneController.AddFavoriteToCurrentNode(_hueGroupNode);
			_hueLightGfx.baseItemRow.isConfirmActionBarVisible = true;
			break;
		}
	}

	private void onSwitchColorChange(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
	{
		if (!isValid())
		{
			return;
		}
		syvelin.Eden.SceneGraph.Switch powerSwitch = sender as syvelin.Eden.SceneGraph.Switch;
		// Controller changes redraw the switch from virtualPower, where 0 means off and any other
		// value on. Model changes are dispatched and show the feedback bar.
		switch (eChanger)
		{
		case EChanger.Controller:
			_hueLightGfx.isFeedbackBarVisible = powerSwitch.isWaitingResponse;
			if (_hueGroupNode.virtualPower != null)
			{
				if (_hueGroupNode.virtualPower.value == 0)
				{
					_hueLightGfx.SetSwitchState(false);
				}
				else
				{
					_hueLightGfx.SetSwitchState(true);
				}
			}
			break;
		case EChanger.Model:
			_eve.DispatchNodeValue(sender);
			_hueLightGfx.isFeedbackBarVisible = true;
			break;
		}
	}

	private void onBrightnessChange(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
	{
		if (!isValid())
		{
			return;
		}
		syvelin.Eden.SceneGraph.Slider slider = sender as syvelin.Eden.SceneGraph.Slider;
		switch (eChanger)
		{
		case EChanger.Controller:
			_hueLightGfx.isFeedbackBarVisible = slider.isWaitingResponse;
			if (_hueGroupNode.intensity != null)
			{
				// Keeps the row's current hue and saturation and uses the slider value as the
				// brightness.
				HSBColor hSBColor = new HSBColor(_hueLightGfx.GetColor);
				hSBColor.b = slider.value;
				_hueLightGfx.setColor(hSBColor.ToColor(), true);
			}
			break;
		case EChanger.Model:
			_eve.DispatchNodeValue(sender);
			_hueLightGfx.isFeedbackBarVisible = true;
			break;
		}
	}

	private void onChangeEditMode(EEditMode mode)
	{
		// The confirm bar is hidden on every mode change; only Favorites can show it again, and
		// modes not listed below get only this reset.
		if (_hueLightGfx != null)
		{
			_hueLightGfx.baseItemRow.isConfirmActionBarVisible = false;
		}
		switch (mode)
		{
		case EEditMode.Info:
			if (_hueLightGfx != null)
			{
				_hueLightGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Normal:
			if (_hueLightGfx != null)
			{
				_hueLightGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Recording:
			if (_hueLightGfx != null)
			{
				_hueLightGfx.isTimerMode = false;
			}
			break;
		// These timer modes and EditUI put the row in timer mode.
		case EEditMode.Timer:
		case EEditMode.EditUI:
		case EEditMode.ForceTimer:
		case EEditMode.TimerCalendar:
			if (_hueLightGfx != null)
			{
				_hueLightGfx.isTimerMode = true;
			}
			break;
		case EEditMode.Favorites:
			if (_hueLightGfx != null)
			{
				_hueLightGfx.isTimerMode = true;
				// The confirm bar shows when the current favorite list already holds a node with
				// the same reference as this group.
				if (_msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
				{
					_hueLightGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Where((Base x) => x.reference == _hueGroupNode.reference).Count() > 0;
				}
			}
			break;
		}
	}

	/// <summary>
	/// True only when the row, the client controller and the node are all set; every value callback
	/// checks this first.
	/// </summary>
	private bool isValid()
	{
		if (_hueLightGfx != null && _eve != null)
		{
			return _hueGroupNode != null;
		}
		return false;
	}
}
