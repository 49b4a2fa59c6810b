/*
 * Builds a 3D GUI row that shows a label next to a drop-down list, with a transparent overlay
 * button above the drop-down for timer mode. The MonoBehaviour hands itself to the controller's
 * onAwake, which sets up a row controller, creates the drop-down and the overlay as its children
 * and hooks the row item's callbacks. Item management and the selected index forward to the
 * drop-down, and its selection changes are passed on as onSelectionChangedCallback. Update and the
 * screen and size callbacks rerun update_presentation, which lays out the drop-down and the
 * overlay for the row's visual style. It then applies the hide, disable, timer and read-only
 * flags, and updates the drop-down before the row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// Unity host component: it creates the controller and calls its onAwake and onDestroy from Awake
/// and OnDestroy.
/// </summary>
public class syvelinGui3dEveSeatPro : MonoBehaviour
{
    void Awake()
    {
        useGUILayout = false;

        // Must come before any Update call, because _dropDown and _dropDownOverButton are created
        // in onAwake.
        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();

        return;
    }

    public syvelinIGui3dEveSeatProController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private syvelinGui3dEveSeatProController _controller = new syvelinGui3dEveSeatProController();

}

/// <summary>
/// Wraps a row controller and adds a drop-down with a matching overlay button; the row supplies
/// item, text and the feedback and arrow flags.
/// </summary>
public class syvelinGui3dEveSeatProController : syvelinIGui3dEveSeatProController, syvelinIGui3dBaseController
{
    #region syvelinIGui3dEveSeatPro

    /// <summary>
    /// The selection index and the item list belong to the drop-down; this controller keeps no copy
    /// of them.
    /// </summary>
    public int selectedItem
    {
        get
        {
            return _dropDown.selectedItem;
        }
        set
        {
            _dropDown.selectedItem = value;
        }
    }

    public int countItems
    {
        get
        {
            return _dropDown.countItems;
        }
    }

    public void ClearAllItems()
    {
        _dropDown.ClearAllItems();

        return;
    }

    public void AddItem(string name)
    {
        _dropDown.AddItem(name);

        return;
    }

    public void AddItem(string name, UnityEngine.Color color)
    {
        _dropDown.AddItem(name, color);

        return;
    }

    public void AddItem(string name, UnityEngine.Texture2D texture, UnityEngine.Vector4 textureTransform)
    {
        _dropDown.AddItem(name, texture, textureTransform);

        return;
    }

    public void AddItem(string name, UnityEngine.Color color, UnityEngine.Texture2D texture, UnityEngine.Vector4 textureTransform)
    {
        _dropDown.AddItem(name, color, texture, textureTransform);

        return;
    }

    /// <summary>
    /// Hides the arrow and sets the drop-down mesh's isTrasparent flag. In RowStyle,
    /// update_presentation turns the arrow back on, and it also resets isTrasparent from _isHide.
    /// </summary>
    public void DisableDropDownArrow(Boolean disable)
    {
        _dropDown.Arrow.item.isActive = !disable;
        _dropDown.item.mesh.isTrasparent = disable;

        return;
    }

    // Events

    private syvelinGui3dEveSeatProEvent _onSelectionChangedCallback;

    /// <summary>
    /// Called with this each time the drop-down reports a selection change; when it is null, the
    /// change is not passed on.
    /// </summary>
    public syvelinGui3dEveSeatProEvent onSelectionChangedCallback
    {
        get
        {
            return _onSelectionChangedCallback;
        }
        set
        {
            _onSelectionChangedCallback = value;

            return;
        }
    }

    public syvelinGui3dDropDownProController.Item GetItem(int index)
    {
        return _dropDown.GetItem(index);
    }

    /// <summary>
    /// Gives callers the underlying row controller so they can reach settings this class does not
    /// forward.
    /// </summary>
    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }

    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }

    // Controls
    private UnityEngine.MonoBehaviour _behaviour = null;
    private syvelinIGui3dDropDownProController _dropDown;
    private syvelinIGui3dButtonProController _dropDownOverButton;
    /// <summary>
    /// Holds -0.001 after onAwake; unlike the selector's controller, zHeight here does not add any
    /// base value.
    /// </summary>
    private float _zHeight;

    new public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    /// <summary>
    /// update_presentation already ends with _dropDown.Update, so the drop-down is updated twice on
    /// each call.
    /// </summary>
    public void Update()
    {
        // Update presentation
        update_presentation();

        // Update drop down behaviour
        _dropDown.Update();

        return;
    }

    // Events

    private syvelinGui3dEveRowProEvent _onClickedCallback;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    /// <summary>
    /// Each of these flags is read again by update_presentation on every Update, so a change takes
    /// effect on the next layout pass.
    /// </summary>
    private bool _isHide = false;
    private bool _isDisable = false;
    /// <summary>
    /// Only the IconStyle layout reads this flag: true selects the wide timer layout instead of the
    /// centred square.
    /// </summary>
    private bool _useTimerUI = false;
    private bool _isTimerMode = false;
    private bool _isReadOnly = false;

    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }
        set
        {
            _onClickedCallback = value;

            return;
        }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get
        {
            return _onClickComponentCallback;
        }
        set
        {
            _onClickComponentCallback = value;

            return;
        }
    }

    /// <summary>
    /// The getter reads the drop-down's interactivity, not _isReadOnly, so it also returns true
    /// while timer mode or disable has switched the drop-down off.
    /// </summary>
    public bool isReadOnly
    {
        get
        {
            return !_dropDown.item.isInteractive;
        }
        set
        {
            _isReadOnly = value;
            _dropDown.item.isInteractive = !value;
            // A read-only drop-down also loses its arrow; RowStyle layout switches the arrow back
            // on.
            if (!_dropDown.item.isInteractive)
            {
                _dropDown.Arrow.item.isActive = false;
            }
            else
            {
                _dropDown.Arrow.item.isActive = true;
            }
        }
    }

    public bool isFeedbackBarVisible
    {
        get
        {
            return _baseItem.isFeedbackBarVisible;
        }
        set
        {
            _baseItem.isFeedbackBarVisible = value;

            return;
        }
    }

    public bool isArrowSubMenuVisible
    {
        get
        {
            return _baseItem.isArrowSubMenuVisible;
        }
        set
        {
            _baseItem.isArrowSubMenuVisible = value;

            return;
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
            // The change guard skips the forward to the row and the relayout when the value is the
            // same.
            if (_isHide != value)
            {
                _isHide = value;

                _baseItem.IsHide = value;

                update_presentation();
            }

            return;
        }
    }

    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }
        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;

                _baseItem.IsDisable = value;

                update_presentation();
            }

            return;
        }
    }

    public bool useTimerUI
    {
        get
        {
            return _useTimerUI; 
        }
        set
        {
            // Only stored; the new value shows on the next update_presentation.
            _useTimerUI = value;

            return;
        }
    }

    public bool isTimerMode
    {
        get
        {
            return _isTimerMode;
        }
        set
        {
            _isTimerMode = value;

            // Timer mode swaps input: the overlay takes clicks and the drop-down stops reacting,
            // and update_presentation keeps the drop-down non-interactive while the mode lasts.
            _dropDownOverButton.item.isInteractive = value;
            _dropDown.item.isInteractive = !value;

            return;
        }
    }

    #endregion syvelinIGui3dEveSeatPro

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        // The row must be awake before its item is used to hook callbacks and parent the children.
        _baseItem.onAwake(behaviour);

        // Catch events on size changed
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // Starting label overflow scale; RowStyle layout replaces it with a value computed from
        // the drop-down width.
        _baseItem.overflowScale = new Vector3(0.45f, 1.0f);

        // Set and calculate zHeight of elements
        Vector3 localPosition = new Vector3(0.0f, 0.0f);

        localPosition.z = -0.001f;

        // Create _dropDown component that is EVisualItemsStyle.Auto
        _dropDown = syvelin.Unity.Gui.System.CreateDropDown();

        // Set mesh properties
        _dropDown.item.name = "_dropDown";
        _dropDown.item.gameObject.transform.parent = _baseItem.item.transform;
        // Only z is changed here; x and y are set by update_presentation.
        _dropDown.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, localPosition.z);
        _dropDown.item.mesh.texture = null;

        // Set drop down properties
        _dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;

        // Drop down events
        _dropDown.onSelectionChangedCallback += delegate (syvelinIGui3dDropDownProController sender)
        {
            // Passes on the change with this controller as sender instead of the drop-down.
            if (_onSelectionChangedCallback != null)
                _onSelectionChangedCallback(this);
 
            return;
        };

        // DropDown _base corners: all four rounded
        _dropDown.item.mesh.cornerMask = 15;
        _dropDown.item.mesh.cornerRadius = 0.01f;
        _dropDown.item.mesh.cornerResolution = 10;
        _dropDown.icon.item.isActive = true;
        // keepIcon and the active icon let SetIcon's texture show inside the drop-down.
        _dropDown.keepIcon = true;

        // Update mesh
        _dropDown.item.mesh.Update();

        // Create _dropDownOverButton component
        _dropDownOverButton = syvelin.Unity.Gui.System.CreateButton();

        // Set mesh properties
        _dropDownOverButton.item.name = "_dropDownOverButton";
        _dropDownOverButton.item.gameObject.transform.parent = _baseItem.item.transform;
        // The overlay starts at the drop-down's position; update_presentation later gives it the
        // same size and position but 0.002 lower z.
        _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, _dropDown.item.gameObject.transform.localPosition.y, localPosition.z);
        _dropDownOverButton.item.mesh.texture = null;
        // The overlay has an empty mesh and takes no input until isTimerMode turns it on.
        _dropDownOverButton.item.mesh.isEmpty = true;
        _dropDownOverButton.item.isInteractive = false;

        // Update text
        _dropDownOverButton.text.text = "";
        _dropDownOverButton.text.Update();

        _dropDownOverButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // Clicks count only while timer mode is on, and only when a component callback is
            // assigned.
            if (_isTimerMode && _onClickComponentCallback != null)
                _onClickComponentCallback();

            return;
        };

        _zHeight = localPosition.z;

        return;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();

        return;
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();

        return;
    }

    /// <summary>
    /// Only the drop-down receives the new layer; the overlay is not changed here.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _dropDown.item.layer = oObj.layer;

        return;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        // Update presentation
        update_presentation();

        return;
    }

    /// <summary>
    /// When disabled, transparency is rescaled by the skin disable factor. Example: with
    /// transparency 0.2 and a factor of 0.5, the result is 1 - (1 - 0.2) * (1 - 0.5) = 0.6.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            _dropDown.item.transparency = (1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor));
        }
        else
        {
            _dropDown.item.transparency = transparency;
        }


        return;
    }

    /// <summary>
    /// Lays out the drop-down and the overlay for the row's current visual style, then applies
    /// hide, disable, timer and read-only state. A style not handled by the switch skips layout but
    /// still gets that state.
    /// </summary>
    private void update_presentation()
    {
        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                // RowStyle always shows the arrow, even if isReadOnly or DisableDropDownArrow
                // turned it off.
                if (_dropDown.Arrow.item.isActive == false)
                {
                    _dropDown.Arrow.item.isActive = true;
                }
                {
                    Vector3 size = _baseItem.item.size;


                    // This square size is in effect only for the text update below; the size is
                    // replaced before positioning.
                    _dropDown.item.size = new Vector3(size.x * 0.06f, size.x * 0.06f, 0.0f);

                    _dropDown.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                    _dropDown.text.Update();


                    Vector3 localPosition = _dropDown.item.gameObject.transform.localPosition;

                    // The drop-down fills the right half minus R/4, where R is the row height from
                    // msUtility. Example: width 1.0, height 0.2 and R 0.2 give a size of 0.45 ×
                    // 0.1 at x 0.5, y -0.05, which leaves an R/4 gap on the right.
                    _dropDown.item.size = new Vector3(((size.x / 2) - (msUtility.CalculateHeightRow(0.0f) / 4)), size.y / 2, 0.0F); ;
                    _dropDown.item.gameObject.transform.localPosition = new Vector3(size.x - _dropDown.item.size.x - (msUtility.CalculateHeightRow(0.0f) / 4), -(size.y / 2) + _dropDown.item.size.y / 2, localPosition.z);


                    _dropDownOverButton.item.size = new Vector3(((size.x / 2) - (msUtility.CalculateHeightRow(0.0f) / 4)), size.y / 2, 0.0F); ;
                    // The overlay copies the drop-down rectangle, and its z sits 0.002 lower so it
                    // lies on a separate layer over the drop-down.
                    _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(size.x - _dropDownOverButton.item.size.x - (msUtility.CalculateHeightRow(0.0f) / 4), -(size.y / 2) + _dropDownOverButton.item.size.y / 2, localPosition.z - 0.002f);

                    // The label's offset and the drop-down width are passed with the row width to
                    // msUtility, so the label's overflow scale makes room for the drop-down.
                    List<float> myOverflows = new List<float>();

                    myOverflows.Add(_baseItem.text.offset.x);
                    myOverflows.Add(_dropDown.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(myOverflows, _baseItem.item.size.x);

                    // Update overflow text
                    _baseItem.text.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // The default icon layout is a clear H × H square centred horizontally with y
                    // at 0, with the arrow hidden. Example: width 1.0, height 0.2 give x 0.4.
                    if (_useTimerUI == false)
                    {
                        Vector3 size = _baseItem.item.size;

                        _dropDown.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                        _dropDown.text.Update();

                        _dropDown.item.mesh.color = UnityEngine.Color.clear;
                        _dropDown.item.mesh.Update();

                        Vector3 localPosition = _dropDown.item.gameObject.transform.localPosition;

                        _dropDown.item.size = new Vector3(size.y, size.y, 0.0F);
                        _dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -size.y / 2 + _dropDown.item.size.y / 2, localPosition.z);

                        if (_dropDown.Arrow.item.isActive)
                        {
                            _dropDown.Arrow.item.isActive = false;
                        }

                        _dropDownOverButton.item.size = new Vector3(size.y, size.y, 0.0F);
                        _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -size.y / 2 + _dropDownOverButton.item.size.y / 2, localPosition.z - 0.002f);
                    }
                    else
                    {
                        Vector3 size = _baseItem.item.size;

                        _dropDown.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                        _dropDown.text.Update();

                        Vector3 localPosition = _dropDown.item.gameObject.transform.localPosition;

                        // The timer layout is five sixths of the width and half of the height,
                        // centred horizontally. Example: 1.2 × 0.2 gives 1.0 × 0.1 at x 0.1, y
                        // -0.05. This branch leaves the mesh colour and the arrow as they are.
                        _dropDown.item.size = new Vector3(size.x - (size.x / 6), size.y / 2, 0.0F);
                        _dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -(size.y / 2) + _dropDown.item.size.y / 2, localPosition.z);

                        _dropDownOverButton.item.size = new Vector3(size.x - (size.x / 6), size.y / 2, 0.0F);
                        _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -(size.y / 2) + _dropDownOverButton.item.size.y / 2, localPosition.z - 0.002f);

                    }
                }
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:

                {
                    // SummaryStyle uses the same centred square, clear mesh and hidden arrow as
                    // the default icon layout.
                    Vector3 size = _baseItem.item.size;

                    _dropDown.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.30f;
                    _dropDown.text.Update();

                    _dropDown.item.mesh.color = UnityEngine.Color.clear;
                    _dropDown.item.mesh.Update();

                    Vector3 localPosition = _dropDown.item.gameObject.transform.localPosition;

                    _dropDown.item.size = new Vector3(size.y, size.y, 0.0F); ;
                    _dropDown.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDown.item.size.x) / 2, -size.y / 2 + _dropDown.item.size.y / 2, localPosition.z);

                    _dropDownOverButton.item.size = new Vector3(size.y, size.y, 0.0F);
                    _dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _dropDownOverButton.item.size.x) / 2, -size.y / 2 + _dropDownOverButton.item.size.y / 2, localPosition.z - 0.002f);

                    if (_dropDown.Arrow.item.isActive)
                    {
                        _dropDown.Arrow.item.isActive = false;
                    }
                }
                break;
        }

        // Hiding marks both the drop-down mesh and its icon mesh as transparent, and showing
        // clears both marks.
        if (_isHide)
        {
            _dropDown.item.mesh.isTrasparent = true;
            _dropDown.icon.item.mesh.isTrasparent = true;
        }
        else
        {
            _dropDown.item.mesh.isTrasparent = false;
            _dropDown.icon.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // The drop-down takes the row's own transparency, faded by the skin's disable factor
            // with the same formula as onTransparencyChanged.
            _dropDown.item.transparency = (1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor));

            _baseItem.IsDisable = _isDisable;

            _dropDown.item.isInteractive = false;
        }
        else
        {
            _dropDown.item.transparency = _baseItem.item.transparency;

            _baseItem.IsDisable = _isDisable;

            // When enabled, the drop-down takes input unless timer mode or read-only is set. This
            // reassignment on every layout overrides any earlier direct change to its
            // interactivity.
            _dropDown.item.isInteractive = !_isTimerMode && !_isReadOnly;
        }

        _dropDown.Update();

        // Base class
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        // The row is updated last, after its child drop-down has its final size and state.
        _baseItem.Update();

        return;
    }

    /// <summary>
    /// The drop-down value lasts only until the next Update, because update_presentation reassigns
    /// _dropDown.item.isInteractive; the row item's value is kept.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        item.isInteractive = !value;
        _dropDown.item.isInteractive = !value;

        return;
    }

    public void SetIcon(IconModel icon)
    {
        // A null icon leaves the current icon unchanged.
        if (icon != null)
        {
            _dropDown.icon.item.mesh.texture = icon.Icon;
            _dropDown.icon.item.mesh.textureOffset = icon.IconTextureOffset;
            _dropDown.icon.item.mesh.textureSize = icon.IconTextureSize;
            _dropDown.icon.item.mesh.color = icon.IconTextureColor;
            // The mesh is rebuilt only after the texture, offset, size and colour are all set.
            _dropDown.icon.item.mesh.Update();
        }
    }
}
