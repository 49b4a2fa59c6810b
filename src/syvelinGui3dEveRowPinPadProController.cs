/*
 * Wraps a base row controller and adds a child button parented under the row's item. The button's
 * click raises one of two events, chosen by timer mode. onAwake must run first: it sets up the
 * base row, subscribes to the base item's screen, layer, size and transparency callbacks, and
 * creates the button. After that, update_presentation is the shared path for the disable and hide
 * setters, screen and size changes, and Update. It lays out the button for the row's visual style,
 * then pushes hide, disable, transparency and interactivity to the button and base row.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowPinPadProController : syvelinIGui3dEveRowPinPadProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Created in onAwake; update_presentation, SetIcon and the callbacks all dereference it, so
    /// none of them may run before onAwake.
    /// </summary>
    private syvelinIGui3dButtonProController _pinPadButton;
    private IconModel _icon;
    private syvelinGui3dEveRowPinPadProEvent _onPopUpClick;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

    /// <summary>
    /// Chooses what a button click raises: false raises onPopUpClick with this controller, true
    /// raises onClickComponentCallback with no arguments.
    /// </summary>
    private bool _isTimerMode;
    private bool _isDisable;
    private bool _isHide;

    /// <summary>
    /// Set once in onAwake to the button's local z offset of -0.001; nothing else changes it.
    /// </summary>
    private float _zHeight;

    #region  syvelinIGui3dEveRowPinPadProController Members

    public syvelinGui3dEveRowPinPadProEvent onPopUpClick
    {
        get { return _onPopUpClick; }
        set { _onPopUpClick = value; }
    }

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

    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }

    /// <summary>
    /// The setter acts only on a real change, so assigning the current value skips the base row
    /// update and the relayout.
    /// </summary>
    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    #endregion

    /// <summary>
    /// This class is not a MonoBehaviour, so Unity never calls this; it runs only when a caller
    /// invokes it, and each call redoes the full layout.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base row is set up first because the subscriptions and the button's parent below use
        // its item and text.
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);

        Vector3 vButtonOffset = new Vector3(0f, 0f, -0.001f);

        _pinPadButton = syvelin.Unity.Gui.System.CreateButton();
        _pinPadButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // Keeps the button's current x and y and replaces only z with the offset.
        _pinPadButton.item.gameObject.transform.localPosition = new Vector3(_pinPadButton.item.gameObject.transform.localPosition.x, _pinPadButton.item.gameObject.transform.localPosition.y, vButtonOffset.z);
        _pinPadButton.text.text = "";
        _pinPadButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _pinPadButton.item.mesh.color = Color.white;
        // Plain assignment, unlike the += below, so it replaces any earlier state handler with one
        // that does nothing.
        _pinPadButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };
        _pinPadButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // Each event is raised only when it has a listener, so a click with no subscriber does
            // nothing.
            if (!_isTimerMode)
            {
                if (_onPopUpClick != null)
                    _onPopUpClick(this);
            }
            else
            {
                if (_onClickComponentCallback != null)
                    _onClickComponentCallback();
            }
        };

        _zHeight = vButtonOffset.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the new layer of the changed object to both the button and the base item, so they
        // end up on the same layer.
        _pinPadButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// When disabled, the button transparency is scaled by the skin's disable factor; e.g.
    /// transparency 0.2 and factor 0.5 give 1-(1-0.2)*(1-0.5)=0.6.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
            _pinPadButton.item.transparency = 1f - (1f - transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
        else
            _pinPadButton.item.transparency = transparency;
    }

    /// <summary>
    /// Visual styles not listed in the switch leave the button's size and position unchanged, but
    /// still run the common steps after it.
    /// </summary>
    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.item.eVisualStyle;

        switch (eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    _pinPadButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    // Worked case: a row 10 wide and 4 high with a 2 by 2 button gives local
                    // position (8, -1, -0.001).
                    _pinPadButton.item.gameObject.transform.localPosition = new Vector3(size.x - _pinPadButton.item.size.x, -size.y / 2f + (_pinPadButton.item.size.y / 2), -0.001f);
                    _pinPadButton.item.mesh.scale = msUtility.CalculateScale(_pinPadButton.item.size, 0.75f);
                    _pinPadButton.item.mesh.Update();

                    // The text offset and the button width are passed with the row width to get
                    // the base row's overflowScale before the text is refreshed.
                    List<float> widths = new List<float>();
                    widths.Add(_baseItem.text.offset.x);
                    widths.Add(_pinPadButton.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(widths, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    // The button takes the whole item size, so the centering formula below gives
                    // (0, 0, -0.001); it would center a smaller button.
                    _pinPadButton.item.size = size;
                    _pinPadButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _pinPadButton.item.size.x) / 2f, -(size.y - _pinPadButton.item.size.y) / 2f, -0.001f);
                    _pinPadButton.item.mesh.scale = msUtility.CalculateScale(_pinPadButton.item.size, 0.75f);
                    _pinPadButton.item.mesh.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // Same layout as IconStyle.
                    Vector3 size = _baseItem.item.size;
                    _pinPadButton.item.size = size;
                    _pinPadButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _pinPadButton.item.size.x) / 2f, -(size.y - _pinPadButton.item.size.y) / 2f, -0.001f);
                    _pinPadButton.item.mesh.scale = msUtility.CalculateScale(_pinPadButton.item.size, 0.75f);
                    _pinPadButton.item.mesh.Update();
                }
                break;


        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();

        // Hiding only sets the button mesh's transparent flag; the base row gets its hide state
        // from the IsHide setter.
        if (_isHide)
            _pinPadButton.item.mesh.isTrasparent = true;
        else
            _pinPadButton.item.mesh.isTrasparent = false;


        // A disabled row uses the same transparency formula as onTransparencyChanged and stops the
        // button taking input; both branches push the disable state to the base row.
        if (_isDisable)
        {
            _pinPadButton.item.transparency = 1f - (1f - _baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _pinPadButton.item.isInteractive = false;
        }
        else
        {
            _pinPadButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _pinPadButton.item.isInteractive = true;
        }
    }

    public void SetIcon(IconModel icon)
    {
        // The icon is stored even when it is null. A null icon leaves the button's current
        // texture, size, offset and color as they are.
        _icon = icon;
        if (icon != null)
        {
            _pinPadButton.item.mesh.texture = _icon.Icon;
            _pinPadButton.item.mesh.textureSize = _icon.IconTextureSize;
            _pinPadButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _pinPadButton.item.mesh.color = _icon.IconTextureColor;
            _pinPadButton.item.mesh.Update();
        }
    }

    /// <summary>
    /// Created when this controller is constructed, so the properties that delegate to it never
    /// meet a null base row.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
}
