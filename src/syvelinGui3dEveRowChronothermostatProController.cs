/*
 * Extends a generic row controller with a toggle switch button and a schedule button placed inside
 * the row. The switch state lives in _switchState: a click flips it, repaints the switch with the
 * selected or normal icon and raises onValueChangeCallback, but in timer mode the click only
 * raises onClickComponentCallback. The popup callback comes from a long press on the switch or a
 * click on the schedule button, depending on the visual style. update_presentation lays the
 * buttons out for the current style, shows the schedule button only in RowStyle, applies hide and
 * disable, then passes the style to the base row and updates it. It runs from Update, screen and
 * size changes and the IsHide and IsDisable setters.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dEveRowChronothermostatProController : syvelinIGui3dEveRowChronothermostatProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Supplies the item, the label text and the feedback-bar and arrow flags exposed below.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dButtonProController _switch;
    private syvelinIGui3dButtonProController _chronothermostatButton;
    /// <summary>
    /// Used until SetIcon replaces it.
    /// </summary>
    private IconModel _iconSwitch = new IconModel();
    /// <summary>
    /// The switch value that GetValue, GetValueAsString and the icon choice read.
    /// </summary>
    private bool _switchState = false;
    /// <summary>
    /// While true, update_presentation leaves the interactive flags alone, so a
    /// DisableAllInteraction call is not undone by the disable handling.
    /// </summary>
    private bool _disableAllInteraction = false;
    private syvelinGui3dEveChronothermostatRowProEvent _onValueChangeCallback;
    private syvelinGui3dEveChronothermostatRowProEvent _onChronothermostatPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    /// <summary>
    /// Stays 0 until onAwake sets it to the children's z offset.
    /// </summary>
    private float _zHeight = 0f;
    private bool _isHide = false;
    private bool _isDisable = false;
    /// <summary>
    /// Read at each click, so changing it has effect from the next click.
    /// </summary>
    private bool _isTimerMode = false;

    /// <summary>
    /// the switch name
    /// </summary>
    public syvelinIGui3dMeshText switchLabel { get { return _switch.text; } }

    /// <summary>
    /// Returns the current icon model, which is null after SetIcon(null).
    /// </summary>
    public IconModel GetIcon()
    {
        return _iconSwitch;
    }

    /// <summary>
    /// The callback called when switch value changed
    /// </summary>
    public syvelinGui3dEveChronothermostatRowProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { _onValueChangeCallback = value; }
    }

    /// <summary>
    /// The callback called when user clicks on chronothermostat
    /// </summary>
    public syvelinGui3dEveChronothermostatRowProEvent onChronothermostatPopUpClick
    {
        get { return _onChronothermostatPopUpClick; }
        set { _onChronothermostatPopUpClick = value; }
    }

    /// <summary>
    /// Only raised by a switch click while timer mode is on.
    /// </summary>
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    public bool isFeedbackBarVisible
    {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible
    {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }

    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

	#region IGui3dController
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    // The controller text mesh class defines all the services for setting and
    // presenting text in 3D
    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    public float zHeight
    {
        // The children's z offset: -0.001 after onAwake, 0 before.
        get { return _zHeight; }
    }

    public void Update()
    {
        // Layout only; the base row is updated at the end of update_presentation.
        update_presentation();
    }

    public bool IsHide {
        get { return _isHide; }
        set {
            // Setting the same value does nothing; a change is also passed to the base row and
            // triggers a new layout.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    public bool IsDisable {
        get { return _isDisable; }
        set {
            // Same change-only rule as IsHide; the layout then applies the disabled opacity and
            // interactivity.
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

    public bool isTimerMode {
        get {return _isTimerMode;}
        set {
            _isTimerMode = value;
        }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);

        // The switch and the schedule button sit 0.001 in front of the row on z.
        Vector3 offset = new Vector3(0, 0, -0.001f);

        // The switch takes the icon of _switchState, which SetValue may have set before onAwake;
        // SetValue and SetIcon keep texture and state in step afterwards.
        _switch = syvelin.Unity.Gui.System.CreateButton();
        _switch.item.gameObject.transform.parent = _baseItem.item.transform;
        _switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, offset.z);
        _switch.text.text = "";
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;
        _switch.item.mesh.Update();
        SetValue(_switchState);
        // Toggle and long-press modes are enabled on the switch so that the click and long-press
        // handlers below are used.
        _switch.toggle = true;
        _switch.longDown = true;

        // Replaces any earlier state handler with one that does nothing.
        _switch.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };

        _switch.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                // The state flips before onValueChangeCallback runs, so a listener calling
                // GetValue already sees the new value, while the icon is still the old one until
                // the repaint below.
                _switchState = !_switchState;
                sender.selected = _switchState;

                if (_onValueChangeCallback != null) _onValueChangeCallback(this);

                if (_switchState)
                {
                    _switch.item.mesh.texture = _iconSwitch.IconSelected;
                    _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
                    _switch.item.mesh.Update();
                }
                else
                {
                    _switch.item.mesh.texture = _iconSwitch.Icon;
                    _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconTextureColor;
                    _switch.item.mesh.Update();
                }
            }
            else
            {
                // In timer mode the switch neither flips nor repaints; the click is only reported.
                if (_onClickComponentCallback != null) _onClickComponentCallback();
            }
        };

        // The long press opens the popup outside RowStyle, where the schedule button is hidden; in
        // RowStyle the popup comes from the schedule button instead, so exactly one path is live per style.
        _switch.onLongDownCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    if (_onChronothermostatPopUpClick != null)
                        _onChronothermostatPopUpClick(this);
                }
            }
        };

        // The schedule button is created active here; update_presentation switches it off in the
        // icon and summary styles.
        _chronothermostatButton = syvelin.Unity.Gui.System.CreateButton();
        _chronothermostatButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _chronothermostatButton.item.gameObject.transform.localPosition = new Vector3(_chronothermostatButton.item.gameObject.transform.localPosition.x, _chronothermostatButton.item.gameObject.transform.localPosition.y, offset.z);
        _chronothermostatButton.text.text = "";
        _chronothermostatButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveChronothermostatTexture;
        _chronothermostatButton.item.mesh.color = Color.white;

        // Replaces any earlier state handler with one that does nothing.
        _chronothermostatButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            
        };

        _chronothermostatButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                // Mirror of the switch long-press rule: this click opens the popup in RowStyle, the
                // only style in which the button is shown.
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    if (_onChronothermostatPopUpClick != null)
                        _onChronothermostatPopUpClick(this);
                }
            }
        };

        _zHeight = offset.z;
    }

    public void onDestroy()
    {
        // Only the base row is told; the two child buttons are parented to its object.
        _baseItem.onDestroy();
    }
#endregion

#region Event Handling

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The layer reported by the event goes to the base item and both child buttons.
        _chronothermostatButton.item.layer = _switch.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            // When disabled, the children get the base opacity scaled by the skin's
            // disable factor. For example, transparency 0 and disableFactor 0.5 give 0.5.
            _chronothermostatButton.item.transparency = _switch.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _chronothermostatButton.item.transparency = _switch.item.transparency = transparency;
        }
    }
#endregion

    #region public methods

    /// <summary>
    /// Lays out the children for the base row's visual style, then applies hide and disable; any
    /// style other than the three handled here leaves the layout as it was.
    /// </summary>
    void update_presentation() {

        syvelinGui3dItem.EVisualStyle eStyle = item.eVisualStyle;
        switch (eStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                Vector3 sizeRow = _baseItem.item.size;
                _switch.item.size = new Vector3(sizeRow.x * 0.06f, sizeRow.x * 0.06f, 0);

                Vector3 rowPositionC = new Vector3();
                rowPositionC = _switch.item.gameObject.transform.localPosition;

                // The switch is a square as high as the row, drawn at 0.75 scale.
                _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                _switch.item.mesh.Update();
                // The switch sits against the right end of the row. For a row 10 wide and 1 high
                // it gets x = 10 - 1 = 9 and y = -0.5 + 0.5 = 0.
                _switch.item.gameObject.transform.localPosition = new Vector3((sizeRow.x - _switch.item.size.x), (-sizeRow.y / 2) + (_switch.item.size.y / 2), rowPositionC.z);

                if (!_chronothermostatButton.item.isActive)
                    _chronothermostatButton.item.isActive = true;


                _chronothermostatButton.item.size = _switch.item.size;

                // The schedule button takes the next slot to the left; in the same 10 by 1 row it
                // gets x = 10 - 2 = 8.
                _chronothermostatButton.item.transform.localPosition = new Vector3((sizeRow.x - (_switch.item.size.x * 2)), (-sizeRow.y / 2) + (_chronothermostatButton.item.size.y / 2), rowPositionC.z);

                _chronothermostatButton.item.mesh.scale = msUtility.CalculateScale(_chronothermostatButton.item.size, 0.5f);
                _chronothermostatButton.item.mesh.Update();

                // The label inset and the widths of both buttons go to TextOverFlowScale together
                // with the row width, to get the label's overflow scale.
                List<float> listWidth = new List<float>();
                listWidth.Add(_baseItem.text.offset.x);
                listWidth.Add(_switch.item.size.x);
                listWidth.Add(_chronothermostatButton.item.size.x);

                _baseItem.overflowScale = msUtility.TextOverFlowScale(listWidth, _baseItem.item.size.x);


                _baseItem.text.Update();
                    break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:

                Vector3 sizeIconStyle = _baseItem.item.size;

                Vector3 positionC = new Vector3();

                positionC = _switch.item.gameObject.transform.localPosition;

                // In icon style the switch keeps the row-height square but is centered
                // horizontally, and the schedule button is hidden.
                _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                _switch.item.mesh.Update();
                _switch.item.gameObject.transform.localPosition = new Vector3((sizeIconStyle.x - _switch.item.size.x) / 2, (-sizeIconStyle.y / 2) + (_switch.item.size.y / 2), positionC.z);


                if (_chronothermostatButton.item.isActive)
                    _chronothermostatButton.item.isActive = false;

                    break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:

                Vector3 sizeSummaryStyle = _baseItem.item.size;

                Vector3 positionS = new Vector3();

                positionS = _switch.item.gameObject.transform.localPosition;

                // Summary style uses the same centered switch and hidden schedule button as icon
                // style.
                _switch.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                _switch.item.mesh.Update();
                _switch.item.gameObject.transform.localPosition = new Vector3((sizeSummaryStyle.x - _switch.item.size.x) / 2, (-sizeSummaryStyle.y / 2) + (_switch.item.size.y / 2), positionS.z);


                if (_chronothermostatButton.item.isActive)
                    _chronothermostatButton.item.isActive = false;

                break;
        }

        if (_isHide)
        {
            // Hiding makes the switch mesh transparent instead of deactivating it.
            _switch.item.mesh.isTrasparent = true;
        }
        else
        {
            _switch.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // The same disabled-opacity formula as onTransparencyChanged, applied from the base
            // item's current transparency.
            _chronothermostatButton.item.transparency = _switch.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            if (!_disableAllInteraction)
            {
                _chronothermostatButton.item.isInteractive = false;
                _baseItem.IsDisable = IsDisable;
                _switch.item.isInteractive = false;
            }
        }
        else
        {
            // When enabled, the children match the base item's transparency exactly.
            _chronothermostatButton.item.transparency = _switch.item.transparency = _baseItem.item.transparency;
            if (!_disableAllInteraction)
            {
                _chronothermostatButton.item.isInteractive = true;
                _baseItem.IsDisable = IsDisable;
                _switch.item.isInteractive = true;
            }
        }

        // The style is passed to the base row before its Update, so it lays out for the same style
        // as the children.
        _baseItem.item.eVisualStyle = item.eVisualStyle;

        _baseItem.Update();
    }

    /// <summary>
    /// Set the value of the switch
    /// </summary>
    public void SetValue(bool value)
    {
        // The state is stored before the null check, so a call made before onAwake still takes
        // effect when onAwake creates the switch.
        _switchState = value;

        if (_switch == null) return;

        if (value)
        {
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }
    }

    /// <summary>
    /// Get the value of the switch
    /// </summary>
    public bool GetValue()
    {
        return _switchState;
    }

    /// <summary>
    /// Set the Icon of the row component
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        // A null icon is stored as well, and the switch mesh is then left as it is.
        _iconSwitch = icon;

        if (icon == null) return;


        // A non-null icon is applied at once in the variant that matches the current state.
        if (_switchState)
        {
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }
    }

    /// <summary>
    /// Enable or disable the all intereaction for all buttons of the component
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        // Passing false makes all three items interactive at once, even while IsDisable is true,
        // until the next update_presentation sets them again from IsDisable.
        _disableAllInteraction = value;

        item.isInteractive = !value;
        _switch.item.isInteractive = !value;
        _chronothermostatButton.item.isInteractive = !value;
    }

    /// <summary>
    /// Get the value of the switch as string
    /// </summary>
    public string GetValueAsString()
    {
        // The state as the string "1" for on and "0" for off.
        if (_switchState)
        {
            return "1";
        }
        else
        {
            return "0";
        }
    }

    #endregion
}
