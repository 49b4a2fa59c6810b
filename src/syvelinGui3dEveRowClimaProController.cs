/*
 * Places one icon button over a shared base row, keeps it sized and positioned for the row's
 * visual style, and mirrors the row's layer, transparency, hidden state and disabled state.
 * onAwake must run before anything else. It sets up the base row, subscribes to the row's screen,
 * layer, size and transparency callbacks, and creates the button as a child of the row. Setter and
 * callback changes lead into update_presentation, which lays out the button first, then updates
 * the base row, and only after that applies the hide and disable state. The disable and hide
 * setters do nothing when the value is unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowClimaProController : syvelinIGui3dEveRowClimaProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// This is created in onAwake. Layout, callbacks and SetIcon all use it without a null check,
    /// so they need onAwake to have run.
    /// </summary>
    private syvelinIGui3dButtonProController _climaButton = null;
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private IconModel _icon = null;

    private syvelinGui3dEveRowClimaProEvent _onClimaPopUpClick = null;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

    /// <summary>
    /// The click handler reads this when the click happens to decide which event to raise.
    /// </summary>
    private bool _isTimerMode = false;
    private bool _isDisable = false;
    private bool _isHide = false;

    private float _zHeight = 0.0f;

    public syvelinGui3dEveRowClimaProEvent onClimaPopUpClick { get { return _onClimaPopUpClick; } set { _onClimaPopUpClick = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }

    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public bool isTimerMode { get { return _isTimerMode; } set {_isTimerMode = value;} }

    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }

        set
        {
            // Setting the same value again skips both the base-row update and the relayout.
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
        get
        {
            return _isHide;
        }

        set
        {
            // As with IsDisable, the base row and the layout change only when the flag actually
            // changes.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

        // Only z is used, which places the button 0.001 along negative z from the row. That value
        // is also stored in _zHeight at the end.
        Vector3 childPos = new Vector3(0.0f, 0.0f, -0.001f);

        _climaButton = syvelin.Unity.Gui.System.CreateButton();
        _climaButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _climaButton.item.gameObject.transform.localPosition = new Vector3(_climaButton.item.gameObject.transform.localPosition.x, _climaButton.item.gameObject.transform.localPosition.y, childPos.z);
        _climaButton.text.text = "";
        _climaButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _climaButton.item.mesh.color = Color.white;
        // Assigning with = replaces any graphic-state handler on the button with one that does
        // nothing.
        _climaButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        // In timer mode the parameterless component callback fires. Otherwise the pop-up event
        // receives this controller. If the chosen delegate is null, the click is ignored.
        _climaButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                if (_onClimaPopUpClick != null)
                {
                    _onClimaPopUpClick(this);
                }
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }

        };

        _zHeight = childPos.z;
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
        // The chained assignment sets both the button and the row to the layer of the object that
        // raised the callback.
        _climaButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// When disabled, the opacity is scaled. For example, a row transparency of 0.2 and a
    /// disableFactor of 0.5 give 1 - (1 - 0.2) * (1 - 0.5) = 0.6.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            _climaButton.item.transparency = 1.0f - (1.0f - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _climaButton.item.transparency = transparency;
        }
    }

    private void update_presentation()
    {
        // A style not covered here keeps the button's previous layout, while the base-row update
        // and the state handling below still run.
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {

                    // Clima size, position, scale
                    Vector3 size = _baseItem.item.size;
                    // The button width comes from the row width, and the button is placed against
                    // the right edge. For example, a row of (4, 1) with a button of (0.8, 0.8)
                    // gives a position of (3.2, -0.1).
                    _climaButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _climaButton.item.gameObject.transform.localPosition = new Vector3(size.x - _climaButton.item.size.x, (-size.y / 2f) + (_climaButton.item.size.y / 2f), -0.001f);
                    _climaButton.item.mesh.scale = msUtility.CalculateScale(_climaButton.item.size, 0.75f);
                    _climaButton.item.mesh.Update();

                    // text position, scale
                    List<float> offsetsize = new List<float>();
                    offsetsize.Add(_baseItem.text.offset.x);
                    offsetsize.Add(_climaButton.item.size.x);
                    // The space the text's left offset and the button take up is passed with the
                    // row width, and the result is stored as the row's overflowScale.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetsize, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    // The button fills the row, so both offset expressions evaluate to 0 and the
                    // button sits on the row's origin.
                    _climaButton.item.size = size;
                    _climaButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _climaButton.item.size.x) / 2, -(size.y - _climaButton.item.size.y) / 2, -0.001f);
                    _climaButton.item.mesh.scale = msUtility.CalculateScale(_climaButton.item.size, 0.75f);
                    _climaButton.item.mesh.Update();
                }
                break;

            // This is the same full-row layout as IconStyle.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    _climaButton.item.size = size;
                    _climaButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _climaButton.item.size.x) / 2, -(size.y - _climaButton.item.size.y) / 2, -0.001f);
                    _climaButton.item.mesh.scale = msUtility.CalculateScale(_climaButton.item.size, 0.75f);
                    _climaButton.item.mesh.Update();
                }
                break;
        }

        // Base item visualStyle
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();

        // A hidden row marks the button mesh as transparent, and a visible row clears the mark.
        if (_isHide)
        {
            _climaButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _climaButton.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // This uses the same opacity scaling as onTransparencyChanged, but starts from the
            // row's current transparency so that the state set through IsDisable is reflected.
            _climaButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            // Both branches pass the current flag to the base row and set the button's
            // interactivity to its opposite.
            _baseItem.IsDisable = IsDisable;
            _climaButton.item.isInteractive = false;
        }
        else
        {
            _climaButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = IsDisable;
            _climaButton.item.isInteractive = true;
        }
    }

    public void SetIcon(IconModel icon)
    {
        _icon = icon;

        // A null icon leaves the button's texture, mapping and colour unchanged, though the stored
        // icon becomes null.
        if (icon != null)
        {
            _climaButton.item.mesh.texture = _icon.Icon;
            _climaButton.item.mesh.textureSize = _icon.IconTextureSize;
            _climaButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _climaButton.item.mesh.color = _icon.IconTextureColor;
            _climaButton.item.mesh.Update();
        }
    }
}
