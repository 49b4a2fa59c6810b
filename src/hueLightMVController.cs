/*
 * Connects a HUELight scene node, with its optional power, intensity and colour sub-nodes, to a
 * HUE row and a colour pop-up. The constructor draws the current colour and power, wires row
 * events that write sub-node values, and subscribes to value changes of every non-null sub-node.
 * Destroy removes these node subscriptions. The colour pop-up is built on demand and held in
 * _popupGfx and _rgbPopUp until it closes; while it is open, the scene's colour presets are
 * watched as well. Changes tagged Model are dispatched to the client controller with the feedback
 * bar shown, and changes tagged Eve redraw the row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a HUE light node to its row: the power switch writes the light's power Switch (or, without
/// one, asks the RGB light plugin), the brightness writes its intensity Slider, and the colour
/// pop-up writes its RGBLight and the scene's colour presets; server values of the three sub-nodes
/// are drawn back on the row, and of the presets on the pop-up. White lights only show power and
/// brightness.
/// </summary>
public class hueLightMVController : IBaseMVController
{
    /// <summary>
    /// Null after Destroy. The value callback checks it before doing anything.
    /// </summary>
    private HUELight _hueLightNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowHUEProController _hueLightGfx;
    /// <summary>
    /// Non-null only while the colour pop-up is open, together with _rgbPopUp. It blocks a second
    /// pop-up and stops row brightness changes from being written.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popupGfx;
    private syvelinIGui3dEveRGBProController _rgbPopUp;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _hueLightGfx; } }
    public string referenceID { get { return _hueLightNode != null ? _hueLightNode.reference : "-1"; } }
    public Base nodeBase { get { return _hueLightNode; } }

    /// <summary>
    /// iconPopUp is used only for the pop-up header. isListViewCmp sets the pop-up's z to -2 and
    /// leaves the pop-up layer shown when the pop-up closes.
    /// </summary>
    public hueLightMVController(HUELight hueLightNode, IEveClientController eve, syvelinIGui3dEveRowHUEProController hueLightGfx, syvelin.Unity.ResourcesManager m_resources, Icon iconPopUp, bool isListViewCmp = false, msSceneController msSceneController = null)
    {
        _hueLightNode = hueLightNode;
        _eve = eve;
        _hueLightGfx = hueLightGfx;
        _msSceneController = msSceneController;

        // Applied before subscribing so the row starts in the current mode. It returns at once
        // when the row is null.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // Without a node or a row, the controller keeps only its edit-mode subscription.
        if (_hueLightNode == null || _hueLightGfx == null)
        {
            return;
        }
        _hueLightGfx.baseItemRow.boldText = _hueLightNode.boldText;
        _hueLightGfx.text.text = _hueLightNode.name;
        // Any light type other than White is drawn as RGB.
        _hueLightGfx.lightType = _hueLightNode.lightType == HUELightType.White ? HueLightType.White : HueLightType.RGB;
        // true is the same ignoreBrightness flag that is otherwise passed only when the intensity
        // node changes.
        showColor(true);
        showPower();

        _hueLightGfx.onSwitchChangeValue += (syvelinIGui3dEveRowHUEProController sender) =>
        {
            // The virtual power Switch takes 1 for on and 0 for off. Without it, a light that has
            // a colour node sends a Request to the RGB light plugin. The request carries
            // switchValue as "True" or "False" and is addressed by the colour node's reference. A
            // light with neither sub-node ignores the switch.
            if (_hueLightNode.virtualPower != null)
            {
                _hueLightNode.virtualPower.SetValue((byte)(sender.SwitchValue ? 1 : 0));
            }
            else if (_hueLightNode.color != null)
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("switchValue", sender.SwitchValue.ToString());
                msUtility.logicDataTunnelManager().SendMessage(new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.RGBLight, ELogicDataTunnelCommandType.Request, msUtility.InstanceID(), LogicDataTunnelProtocol.EVELogicID, _hueLightNode.color.reference, parameters));
            }
        };
        _hueLightGfx.onBrightnessValueChange += (syvelinIGui3dEveRowHUEProController sender) =>
        {
            // While the colour pop-up is open the brightness is taken from there.
            if (_popupGfx == null && _hueLightNode.intensity != null)
            {
                // Alpha is set to zero before conversion, and only the HSB brightness b is written
                // to the intensity Slider.
                Color32 brightness = sender.getBrightness();
                brightness.a = 0;
                _hueLightNode.intensity.SetValue(new HSBColor(brightness).b);
            }
        };
        _hueLightGfx.onColorPopUpClick += (syvelinIGui3dEveRowHUEProController sender) =>
        {
            // Ignored while a pop-up is already open, or when the light has no colour node to
            // edit.
            if (_popupGfx != null || _hueLightNode.color == null)
            {
                return;
            }
            _popupGfx = msFactory.CreatePopUp();
            if (iconPopUp != null && m_resources != null)
            {
                _popupGfx.iconTexture = m_resources.GetTexture2D(iconPopUp.srcId);
                _popupGfx.iconColor = iconPopUp.enableColors ? new Color32(iconPopUp.color.r, iconPopUp.color.g, iconPopUp.color.b, iconPopUp.color.a) : (Color32)Color.white;
                _popupGfx.iconTextureOffset = new Vector2(iconPopUp.textureTransform.offset[0], iconPopUp.textureTransform.offset[1]);
                _popupGfx.iconTextureSize = new Vector2(iconPopUp.textureTransform.size[0], iconPopUp.textureTransform.size[1]);
            }
            _popupGfx.title = _hueLightNode.name;
            // In a list view the pop-up sits one unit nearer, in front of the list's own pop-up.
            _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, isListViewCmp ? -2f : -1f);
            _rgbPopUp = msFactory.CreateColor(_popupGfx.title);
            // The picker fills the pop-up below one header row. Its height and y are reduced by
            // one row height, and its z is 0.001 less than the pop-up's.
            _rgbPopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow());
            _rgbPopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(), _popupGfx.item.transform.localPosition.z - 0.001f);
            _popupGfx.list.AddItem(_rgbPopUp);
            // The picker's own brightness control appears only for map-style scenes, and it is
            // seeded from the row's current brightness.
            _rgbPopUp.withBrightness = _hueLightNode.scene.isGuiMapStyle;
            if (_rgbPopUp.withBrightness)
            {
                _rgbPopUp.SetBrightness(_hueLightGfx.Brightness());
            }
            // Seeds the picker from the raw colour value. Later redraws through showColor apply
            // the intensity as brightness.
            _rgbPopUp.SetColor(syvelinMathUtility.ColorFromUint32(_hueLightNode.color.value));
            _rgbPopUp.onMouseUpCallback += (syvelinIGui3dEveRGBProController rgb, Color color) =>
            {
                // Written with alpha 0, as the RGB light expects.
                _hueLightNode.color.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0f))));
            };
            // The presets belong to the whole scene, and index i is the slot number. Their value
            // callback is added each time the pop-up opens, so both onClosePopUp and Destroy must
            // remove it.
            List<ColorPreset> presets = _hueLightNode.scene.colorPresets;
            for (int i = 0; i < presets.Count; i++)
            {
                _rgbPopUp.SetPresetColor(i, syvelinMathUtility.ColorFromUint32(presets[i].value));
                presets[i].onValueChangeCallback += onPresetValueChangeCallback;
            }
            _rgbPopUp.onColorPresetClickCallback += (syvelinIGui3dEveRGBProController rgb, int id, Color color) =>
            {
                _hueLightNode.color.SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(new Color(color.r, color.g, color.b, 0f))));
            };
            _rgbPopUp.onColorPresetChangeCallback += (syvelinIGui3dEveRGBProController rgb, int id, Color color) =>
            {
                // A preset keeps the hue and saturation picked, with the slot's shade as brightness.
                HSBColor preset = new HSBColor(color);
                // For example, picking pure red (hue 0, saturation 1) on a slot whose shade is 0.5
                // stores hue 0, saturation 1 and brightness 0.5.
                preset.b = rgb.GetPresetButton(id).shadeAlpha;
                presets[id].SetValue(syvelinMathUtility.ColorUint32FromColor(msUtility.colorToColor32(preset.ToColor())));
            };
            // In a list view the pop-up layer stays visible. The preset callbacks are removed and
            // both fields are cleared so a new pop-up can open.
            _popupGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController popup) =>
            {
                if (!isListViewCmp)
                {
                    syvelin.Unity.Gui.System.HideLayerPopUp();
                }
                presets.ForEach(x => x.onValueChangeCallback -= onPresetValueChangeCallback);
                _rgbPopUp = null;
                _popupGfx = null;
            };
            _rgbPopUp.Update();
            syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
        };
        _hueLightGfx.onClickComponentCallback += onBuildOptions;

        // subNodes skips null sub-nodes. Destroy walks the same list, so the subscribe and
        // unsubscribe sets match as long as the sub-node fields are unchanged.
        foreach (Base subNode in subNodes())
        {
            subNode.onValueChangeCallback += onValueChangeCallback;
        }
        _hueLightNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
        _hueLightNode.ComputeGuiBehaviour();
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_hueLightNode != null)
        {
            foreach (Base subNode in subNodes())
            {
                subNode.onValueChangeCallback -= onValueChangeCallback;
            }
            _hueLightNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            // Runs even when no pop-up is open; removing a handler that was never added has no
            // effect on a C# event.
            _hueLightNode.scene.colorPresets.ForEach(x => x.onValueChangeCallback -= onPresetValueChangeCallback);
        }
        if (_popupGfx != null)
        {
            // The close callback is cleared first so it does not run during ClosePopUp.
            _popupGfx.onClosePopUp = null;
            _popupGfx.ClosePopUp(false);
            _popupGfx = null;
        }
        _rgbPopUp = null;
        _eve = null;
        _hueLightNode = null;
        _hueLightGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_hueLightGfx != null)
        {
            _hueLightGfx.Update();
        }
        if (_rgbPopUp != null)
        {
            _rgbPopUp.Update();
        }
        if (_popupGfx != null)
        {
            _popupGfx.Update();
        }
    }

    private IEnumerable<Base> subNodes()
    {
        // Built anew on each call from the current fields, in the order power, intensity, colour.
        return new Base[] { _hueLightNode.virtualPower, _hueLightNode.intensity, _hueLightNode.color }.Where(x => x != null);
    }

    private void showPower()
    {
        if (_hueLightNode.virtualPower != null)
        {
            // Any non-zero power value shows the switch as on.
            _hueLightGfx.SetSwitchState(_hueLightNode.virtualPower.value != 0);
        }
    }

    /// <summary>
    /// Draws the light's colour at the brightness of its intensity node, when it has one.
    /// </summary>
    private void showColor(bool ignoreBrightness)
    {
        if (_hueLightNode.color == null)
        {
            return;
        }
        // Converts the stored colour to HSB and replaces its brightness with the intensity value.
        // For example, a stored full-brightness blue with intensity 0.3 is drawn at brightness 0.3
        // with hue and saturation unchanged. Without an intensity node, the colour's own
        // brightness is kept.
        HSBColor color = new HSBColor(syvelinMathUtility.ColorFromUint32(_hueLightNode.color.value));
        if (_hueLightNode.intensity != null)
        {
            color.b = _hueLightNode.intensity.value;
        }
        _hueLightGfx.setColor(color.ToColor(), ignoreBrightness);
        if (_rgbPopUp != null)
        {
            _rgbPopUp.SetColor(color.ToColor());
        }
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (_hueLightGfx == null || _eve == null || _hueLightNode == null)
        {
            return;
        }
        switch (eChanger)
        {
            case EChanger.Eve:
                // The feedback bar follows the waiting state of the changed sub-node. A power
                // change redraws the switch; an intensity or colour change redraws the colour,
                // passing ignoreBrightness only for intensity.
                _hueLightGfx.isFeedbackBarVisible = sender.isWaitingResponse;
                if (sender == _hueLightNode.virtualPower)
                {
                    showPower();
                }
                else
                {
                    showColor(sender == _hueLightNode.intensity);
                }
                break;
            case EChanger.Model:
                // The feedback bar stays shown until an Eve update for a sub-node sets it from
                // that sub-node's isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                _hueLightGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onPresetValueChangeCallback(Base sender, EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Eve:
                // The preset's slot is its index in the scene's preset list, which matches the
                // order used to fill the picker.
                _rgbPopUp.SetPresetColor(sender.scene.colorPresets.IndexOf((ColorPreset)sender), syvelinMathUtility.ColorFromUint32(((ColorPreset)sender).value));
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _hueLightGfx.IsHide = sender.isHide;
        _hueLightGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// In EditUI mode a click opens an edit controller whose remove action detaches the light and
    /// refreshes the current node. In Favorites mode it adds the light to the current favourite and
    /// shows the confirm bar.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_hueLightNode, _hueLightGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _hueLightNode.parent.RemoveChild(_hueLightNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                _msSceneController.AddFavoriteToCurrentNode(_hueLightNode);
                _hueLightGfx.baseItemRow.isConfirmActionBarVisible = true;
                break;
        }
    }

    /// <summary>
    /// Hides the confirm bar. In Favorites mode it shows the bar again only when the current
    /// favourite list already holds this light's reference.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if (_hueLightGfx == null)
        {
            return;
        }
        _hueLightGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _hueLightGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _hueLightGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _hueLightNode.reference);
        }
    }
}
