/*
 * Places one icon button over a shared base row and keeps the button's size, position, layer,
 * transparency and interactivity in line with that row. onAwake has to run first. It sets up the
 * base row, subscribes to the row's screen, layer, size and transparency callbacks, and creates
 * the button as a child of the row's transform. Property setters and most callbacks lead into
 * update_presentation, which lays out the button for the row's current visual style, applies the
 * hide and disable state, and then updates the base row. A click raises one of two events,
 * depending on timer mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowCheckInProController : syvelinIGui3dEveRowCheckInProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// This is created in onAwake. Every member that uses it assumes onAwake has already run.
    /// </summary>
    private syvelinIGui3dButtonProController _checkInButton = null;
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private IconModel _icon = null;

    private syvelinGui3dEveRowCheckInProEvent _onCheckInPopUpClick = null;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

    /// <summary>
    /// The click handler reads this at click time, so switching modes needs no re-subscription.
    /// </summary>
    private bool _isTimerMode = false;
    private bool _isDisable = false;
    private bool _isHide = false;

    /// <summary>
    /// Holds the button's z offset from the row once onAwake has run, and 0 before that.
    /// </summary>
    private float _zHeight = 0.0f;

    public syvelinGui3dEveRowCheckInProEvent onCheckInPopUpClick { get { return _onCheckInPopUpClick; } set { _onCheckInPopUpClick = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback;} set { _onClickComponentCallback = value; } }

    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isArrowSubMenuVisible { get { return _baseItem.isArrowSubMenuVisible; } set { _baseItem.isArrowSubMenuVisible = value; } }
    public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value;  } }

    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }

        // The setter lays out the row again and passes the flag to the base row even when the
        // value does not change.
        set
        {
            _isDisable = value;
            _baseItem.IsDisable = value;
            update_presentation();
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
            _isHide = value;
            _baseItem.IsHide = value;
            update_presentation();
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

        // Only the z component is used. The button keeps its own x and y until the first layout
        // and sits 0.001 along negative z from the row's plane.
        Vector3 childPos = new Vector3(0.0f, 0.0f, -0.001f);

        _checkInButton = syvelin.Unity.Gui.System.CreateButton();
        // Parenting to the row makes the button move with it, and every position set later is
        // local to the row.
        _checkInButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _checkInButton.item.gameObject.transform.localPosition = new Vector3(_checkInButton.item.gameObject.transform.localPosition.x, _checkInButton.item.gameObject.transform.localPosition.y, childPos.z);
        _checkInButton.text.text = "";
        _checkInButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _checkInButton.item.mesh.color = Color.white;
        // Assigning with = replaces any handler the button already had with one that does nothing
        // when its graphic state changes.
        _checkInButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        // In timer mode the parameterless component callback fires. Otherwise the pop-up event
        // receives this controller. If the chosen delegate is unset, the click does nothing.
        _checkInButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                if (_onCheckInPopUpClick != null)
                {
                    _onCheckInPopUpClick(this);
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
        // The chained assignment copies the layer of the object that raised the callback to both
        // the button and the row.
        _checkInButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // This copies the raw value to both items. The disabled scaling is applied only when
        // update_presentation next runs.
        _checkInButton.item.transparency = _baseItem.item.transparency = transparency;
    }

    private void update_presentation()
    {
        // A style not listed here leaves the button's layout as it was, but the hide, disable and
        // base-row steps below still run.
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // Check In size, position, scale
                    Vector3 size = _baseItem.item.size;
                    // The button is sized from the row width and placed flush with the right edge.
                    // For example, a row of (4, 1) with a button of (0.8, 0.8) gives a local
                    // position of (3.2, -0.1).
                    _checkInButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _checkInButton.item.gameObject.transform.localPosition = new Vector3(size.x - _checkInButton.item.size.x, (-size.y / 2f) + (_checkInButton.item.size.y / 2f), -0.001f);
                    _checkInButton.item.mesh.scale = msUtility.CalculateScale(_checkInButton.item.size, 0.75f);
                    _checkInButton.item.mesh.Update();

                    // text position, scale
                    List<float> offsetsize = new List<float>();
                    offsetsize.Add(_baseItem.text.offset.x);
                    offsetsize.Add(_checkInButton.item.size.x);
                    // The text offset and the button width are passed with the row width, and the
                    // result becomes the row's overflowScale before the text is redrawn.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetsize, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    _checkInButton.item.size = size;
                    // The button takes the full row size here, so both offsets work out to 0 and
                    // the button sits at the row's origin, just in front of it.
                    _checkInButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _checkInButton.item.size.x) / 2, -(size.y - _checkInButton.item.size.y) / 2, -0.001f);
                    _checkInButton.item.mesh.scale = msUtility.CalculateScale(_checkInButton.item.size, 0.75f);
                    _checkInButton.item.mesh.Update();
                }
                break;

            // This lays out the button exactly as IconStyle does.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    _checkInButton.item.size = size;
                    _checkInButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _checkInButton.item.size.x) / 2, -(size.y - _checkInButton.item.size.y) / 2, -0.001f);
                    _checkInButton.item.mesh.scale = msUtility.CalculateScale(_checkInButton.item.size, 0.75f);
                    _checkInButton.item.mesh.Update();
                }
                break;
        }

        _checkInButton.item.mesh.isTrasparent = _isHide;
        // A disabled button shows lower opacity than the row. For example, a row transparency of 0
        // and a disableFactor of 0.5 give 1 - (1 - 0) * (1 - 0.5) = 0.5.
        _checkInButton.item.transparency = _isDisable ? 1f - (1f - _baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor) : _baseItem.item.transparency;
        _checkInButton.item.isInteractive = !_isDisable;

        // Base item visualStyle
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
    }

    public void SetIcon(IconModel icon)
    {
        _icon = icon;

        // A null icon leaves the button's texture, mapping and colour unchanged, but _icon is
        // still cleared.
        if (icon != null)
        {
            _checkInButton.item.mesh.texture = _icon.Icon;
            _checkInButton.item.mesh.textureSize = _icon.IconTextureSize;
            _checkInButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _checkInButton.item.mesh.color = _icon.IconTextureColor;
            _checkInButton.item.mesh.Update();
        }
    }
}
