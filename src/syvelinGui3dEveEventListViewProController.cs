/*
 * Wraps a row controller and adds a button, parented under the row, whose click either raises a
 * list-view pop-up event or a component callback, depending on timer mode. onAwake creates that
 * button and subscribes to the row item's screen, layer, size and transparency callbacks. Those
 * callbacks, Update and the IsDisable/IsHide setters lead to update_presentation. It lays the
 * button out for the row's visual style, applies the hide and disable state, and then updates the
 * row. Several properties read or write the wrapped row directly, and SetIcon replaces the
 * button's texture settings.
 */
using UnityEngine;
using System.Collections.Generic;
using static syvelin.Unity.Gui.System;
public class syvelinGui3dEveEventListViewProController : syvelinIGui3dEveEventListViewProController, syvelinIGui3dBaseController
{
    public syvelinGui3dEveEventListViewProEvent onListViewPopUpClick
    {
        get { return _onListViewPopUpClick; }
        set { _onListViewPopUpClick = value; }
    }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }

    /// <summary>
    /// No local state: reads and writes go straight to the wrapped row.
    /// </summary>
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
        set { _isTimerMode = value;}
    }

    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            // The equality guard skips the mirror to the row and the layout pass when the value is
            // unchanged.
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

    /// <summary>
    /// Created with the controller, but it gets its MonoBehaviour only in onAwake.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Null until onAwake, so SetIcon, Update and update_presentation must not run before onAwake.
    /// </summary>
    syvelinIGui3dButtonProController _listViewButton;
    IconModel _icon;
    syvelinGui3dEveEventListViewProEvent _onListViewPopUpClick;
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    bool _isTimerMode = false;

    bool _isDisable = false;
    bool _isHide = false;
    /// <summary>
    /// Stays 0 until onAwake copies the button's z offset into it.
    /// </summary>
    float _zHeight;
    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Runs the full layout and state pass on every call, not only when something changed.
    /// </summary>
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
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);
        

        // Only the z part is used: it places the button at -0.001 along z from the row, and the
        // same value later becomes zHeight.
        Vector3 buttonOffset = new Vector3(0, 0, -0.001f);
        _listViewButton = CreateButton();
        _listViewButton.item.name = "_listViewButton";
        // Parenting to the row item makes the button's localPosition relative to the row.
        _listViewButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // Keeps the button's current local x and y and replaces only z.
        _listViewButton.item.gameObject.transform.localPosition = new Vector3(_listViewButton.item.gameObject.transform.localPosition.x, _listViewButton.item.gameObject.transform.localPosition.y, buttonOffset.z);
        _listViewButton.text.text = "";
        _listViewButton.item.mesh.texture = skin.eveRemoteTexture;
        _listViewButton.item.mesh.color = Color.white;
        _listViewButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {

        };
        _listViewButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // In timer mode the click goes to the argument-less component callback, otherwise to
            // the pop-up event with this controller; a null handler makes the click do nothing.
            if (!_isTimerMode)
            {
                if (_onListViewPopUpClick != null)
                {
                    _onListViewPopUpClick(this);
                }
            }
            else
            {
                if(_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _zHeight = buttonOffset.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Chained assignment: both the button and the row item take the new layer of oObj.
        _listViewButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// When disabled, the opacity is damped by the skin factor, e.g. 0.2 with factor 0.5 gives
    /// 1 - 0.8 * 0.5 = 0.6.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            _listViewButton.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - skin.disableFactor);
        }
        else
        {
            _listViewButton.item.transparency = transparency;
        }
    }
    void update_presentation()
    {
        // update listview pop up
        syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.item.eVisualStyle;
        // Styles not listed leave the button geometry as it is, but the hide and disable handling
        // below still runs.
        switch (eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                Vector3 size = _baseItem.item.size;
                _listViewButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                // Aligns the button's right edge with the row width and its bottom with the row's
                // bottom; e.g. a row of (4, 1) and a button of (1, 1) give (3, -0.5 + 0.5, -0.001)
                // = (3, 0, -0.001).
                _listViewButton.item.gameObject.transform.localPosition = new Vector3(size.x - _listViewButton.item.size.x, -size.y / 2.0f + _listViewButton.item.size.y / 2.0f, -0.001f);
                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);
                _listViewButton.item.mesh.Update();

                // The text x offset and the button width are passed with the row width to get the
                // row's overflowScale before the text is refreshed.
                List<float> scalingRowElement = new List<float>();
                scalingRowElement.Add(_baseItem.text.offset.x);
                scalingRowElement.Add(_listViewButton.item.size.x);
                _baseItem.overflowScale = msUtility.TextOverFlowScale(scalingRowElement, _baseItem.item.size.x);
                _baseItem.text.Update();
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                Vector3 controllerSize = _baseItem.item.size;
                // The button covers the whole controller, so the centring terms below reduce to (a
                // - a) / 2 = 0 and the position is (0, 0, -0.001).
                _listViewButton.item.size = controllerSize;
                _listViewButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _listViewButton.item.size.x) / 2, -(controllerSize.y - _listViewButton.item.size.y) / 2, -0.001f);
                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);
                _listViewButton.item.mesh.Update();

                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                Vector3 ctrlSize = _baseItem.item.size;
                _listViewButton.item.size = ctrlSize;
                _listViewButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _listViewButton.item.size.x) / 2, -(ctrlSize.y - _listViewButton.item.size.y) / 2, -0.001f);
                _listViewButton.item.mesh.scale = msUtility.CalculateScale(_listViewButton.item.size, 0.75f);
                _listViewButton.item.mesh.Update();

                break;
        }

        // isTrasparent follows _isHide on each pass.
        if (_isHide)
        {
            _listViewButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _listViewButton.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // Same damping as onTransparencyChanged, applied here to the row's current
            // transparency so both paths agree; the button is also made non-interactive while
            // disabled.
            _listViewButton.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _listViewButton.item.isInteractive = false;
        }
        else
        {
            _listViewButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _listViewButton.item.isInteractive = true;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }

    public void SetIcon(IconModel icon)
    {
        this._icon = icon;
        // With a null icon, _icon is cleared but the button keeps its current texture, size,
        // offset and colour.
        if (icon != null)
        {
            _listViewButton.item.mesh.texture = _icon.Icon;
            _listViewButton.item.mesh.textureSize = _icon.IconTextureSize;
            _listViewButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _listViewButton.item.mesh.color = _icon.IconTextureColor;
            _listViewButton.item.mesh.Update();
        }
    }

}
