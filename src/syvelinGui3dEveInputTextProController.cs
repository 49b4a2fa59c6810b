/*
 * Drives an editable text field and a clickable icon laid inside a base row controller, switching
 * between a compact icon and a wider, typeable field. onAwake creates both children, parents them
 * to the row item and subscribes to the row's screen, layer, size and transparency callbacks; size
 * and screen changes call update_presentation, which lays out both children for the row's visual
 * style (or a fixed layout when always open) and applies hide and disable state. In map-style rows
 * a tap opens edit mode: the row widens to three times its width, switches to SummaryStyle and
 * moves to the overlay layer. On the keyboard's Done action the row shrinks back, and the typed
 * text is committed to _actualValue. _editMode, _alwaysOpen and the row's visual style are state
 * shared by the click path, the keyboard handler and update_presentation. The children are created
 * only in onAwake, so onAwake must run before IsHide, IsDisable, isTimerMode, isPassword, Update
 * or SetValue.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Linq.Expressions;


/// <summary>
/// Unityインタフェース改善化スクリプト
/// </summary>
public class syvelinGui3dEveInputTextProController : syvelinIGui3dEveInputTextProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The row that owns the item, the label text and the visual style; most properties here
    /// forward to it, and the field and icon are parented under its item.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    private IconModel _inputIcon;
    private syvelinIGui3dTextProController _inputText;
    private syvelinIGui3dButtonProController _icon;

    /// <summary>
    /// Committed value returned by GetValue. It can differ from the field's live text while the
    /// user types, and changes only through SetValue or the keyboard Done action.
    /// </summary>
    private string _actualValue = "";
    /// <summary>
    /// Set in OnClickOnText when a map-style row opens for typing, and cleared by the overlay close
    /// callback, the always-open layout and the SummaryStyle branch of update_presentation.
    /// </summary>
    private bool _editMode;
    private OverlayLayerEvent _onCloseEditMode;
    private float _zHeight;
    private bool _isHide;
    private bool _isDisable;
    private bool _isTimerMode;
    private bool _isPassword;
    /// <summary>
    /// Selects which child forwards taps (the field when true, the icon when false) and makes
    /// update_presentation use the fixed open layout. Setting it does not relayout until the next
    /// update_presentation.
    /// </summary>
    private bool _alwaysOpen;
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;

    private syvelinIGui3dEveInputTextProEvent _onValueChange = null;

    /// <summary>
    /// Gets the base item row.
    /// </summary>
    /// <value>The base item row.</value>
    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }

    /// <summary>
    /// Gets the item.
    /// </summary>
    /// <value>The item.</value>
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem.item;
        }
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }

    /// <summary>
    /// Gets the height of the z.
    /// </summary>
    /// <value>The height of the z.</value>
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }

    public void Update()
    {
        // Rebuilds the whole layout on each call, including font sizes and text mesh updates.
        update_presentation();
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is feedback bar visible.
    /// </summary>
    /// <value><c>true</c> if this instance is feedback bar visible; otherwise, <c>false</c>.</value>
    public bool isFeedbackBarVisible
    {
        get
        {
            return _baseItem.isFeedbackBarVisible;
        }
        set
        {
            _baseItem.isFeedbackBarVisible = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the sub menu arrow of this instance is visible.
    /// </summary>
    /// <value><c>true</c> if the sub menu arrow is visible; otherwise, <c>false</c>.</value>
    public bool isArrowSubMenuVisible
    {
        get
        {
            return _baseItem.isArrowSubMenuVisible;
        }
        set
        {
            _baseItem.isArrowSubMenuVisible = value;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is hidden.
    /// </summary>
    /// <value><c>true</c> if this instance is hide; otherwise, <c>false</c>.</value>
    public bool IsHide
    {
        get
        {
            return _isHide;
        }
        set
        {
            // The equality guard skips the base row update and the relayout when the value is
            // unchanged.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is disable.
    /// </summary>
    /// <value><c>true</c> if this instance is disable; otherwise, <c>false</c>.</value>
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
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is timer mode.
    /// </summary>
    /// <value><c>true</c> if this instance is timer mode; otherwise, <c>false</c>.</value>
    public bool isTimerMode
    {
        set
        {
            _isTimerMode = value;
            // The icon stays interactive so taps still reach OnClickOnText, which in timer mode
            // only invokes onClickComponentCallback; the field itself is made non-editable while
            // timer mode is on.
            _icon.item.isInteractive = true;
            _inputText.editable = !value;
        }
        get
        {
            return _isTimerMode;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is password.
    /// </summary>
    /// <value><c>true</c> if this instance is password; otherwise, <c>false</c>.</value>
    public bool isPassword
    {
        get
        {
            return _isPassword;
        }
        set
        {
            _isPassword = value;
            _inputText.text.password = value;
            // Updating the text mesh right away makes the masking change visible without waiting
            // for a relayout.
            _inputText.text.Update();
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is always open.
    /// </summary>
    /// <value><c>true</c> if this instance is always open; otherwise, <c>false</c>.</value>
    public bool isAlwaysOpen
    {
        set
        {
            _alwaysOpen = value;
        }

        get
        {
            return _alwaysOpen;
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
        }
    }

    /// <summary>
    /// Occurs when a value changes.
    /// </summary>
    /// <value>The on value change.</value>
    public syvelinIGui3dEveInputTextProEvent onValueChange
    {
        get
        {
            return _onValueChange;
        }
        set
        {
            _onValueChange = value;
        }
    }

    // unity events

    /// <summary>
    /// Awake the specified behaviour.
    /// </summary>
    /// <param name="behaviour">Behaviour.</param>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        // These subscriptions keep the children in step with the row: screen and size changes
        // relayout, layer changes are copied and transparency is recomputed.
        _baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);

        // Only the z component is used, to set _zHeight at the end of onAwake.
        Vector3 vPos = new Vector3(0f, 0f, -0.001f);

        _inputText = syvelin.Unity.Gui.System.CreateText();
        // Parenting makes the field move with the row; its local position is set in
        // update_presentation.
        _inputText.item.transform.parent = _baseItem.item.transform;

        _inputText.editable = true;

        _inputText.text.text = "";
        _inputText.text.anchor = TextAnchor.MiddleLeft;
        _inputText.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;

        // Keyboard handler for the field; every keyboard action other than Done is ignored.
        _inputText.onKeyboardCallback += delegate (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                // Collapse path, the reverse of the expansion in OnClickOnText: it applies only to
                // a map-style row currently in SummaryStyle.
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle && _baseItem.isMapStyle == true)
                {
                    _icon.item.isActive = true;
                    _inputText.item.isActive = false;

                    // Returns the row from the overlay layer that OnClickOnText moved it to;
                    // onLayerChanged then copies the layer to both children.
                    _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;

                    if (_alwaysOpen == false)
                    {
                        Vector3 pos = _baseItem.item.transform.position;
                        // pos becomes the row point offset by half the scaled width and minus half
                        // the scaled height, which stays fixed while the width shrinks.
                        pos = new Vector3(pos.x + ((_baseItem.item.size.x / 2f) * _baseItem.item.transform.lossyScale.x), pos.y - ((_baseItem.item.size.y / 2f) * _baseItem.item.transform.lossyScale.y));
                        // Example with scale 1: a row of width 3 at x 0 gives a fixed point at x
                        // 1.5; the width becomes 1, so the new x is 1.5 − 0.5 = 1.0. z moves back
                        // by 0.1, undoing the −0.1 step taken on expansion.
                        _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3f, _baseItem.item.size.y);
                        _baseItem.item.transform.position = new Vector3(
                            pos.x - ((_baseItem.item.size.x / 2f) * _baseItem.item.transform.lossyScale.x),
                            pos.y + ((_baseItem.item.size.y / 2f) * _baseItem.item.transform.lossyScale.y),
                            _baseItem.item.transform.position.z + 0.1f);
                        _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    }

                    update_presentation();
                }

                // onValueChange fires only when a handler is set and the text really changed; the
                // new text is stored either way.
                if (_actualValue != _inputText.text.text)
                {
                    // The comparison uses the committed value, so after SetValue or an earlier
                    // Done, pressing Done without edits fires nothing.
                    _actualValue = _inputText.text.text;
                    if (_onValueChange != null)
                    {
                        _onValueChange(this);
                    }
                }
            }
        };

        _inputText.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDropDownColor;

        _inputText.item.mesh.cornerMask = 15;
        _inputText.item.mesh.cornerRadius = 0.01f;
        _inputText.item.mesh.cornerResolution = 10;
        _inputText.item.mesh.Update();

        // Field taps open editing only when always open; otherwise the icon takes taps. This
        // handler is also called directly from OnClickOnText, where _alwaysOpen is false, so that
        // call does not loop back.
        _inputText.item.selectionCallbacks.onClickedCallback +=
            delegate (syvelinSelectionManager.SelectionData oData)
            {
                if (_alwaysOpen == true)
                {
                    OnClickOnText(oData);
                }
            };

        _inputText.Update();

        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.name = "_icon";
        _icon.item.transform.parent = _baseItem.item.transform;

        _icon.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        // The icon starts with a clear color and no texture, so it shows nothing until SetIcon
        // assigns one.
        _icon.item.mesh.color = Color.clear;

        _icon.item.mesh.texture = null;

        _icon.text.text = "";
        _icon.text.Update();

        // Routes icon taps to OnClickOnText only when not always open, so exactly one child
        // forwards taps at a time.
        _icon.item.selectionCallbacks.onClickedCallback +=
            delegate (syvelinSelectionManager.SelectionData oData)
            {
                if (_alwaysOpen == false)
                {
                    OnClickOnText(oData);
                }
            };

        // Passed to ShowOverlayCamera in OnClickOnText; when it runs, the keyboard is hidden and
        // edit mode ends.
        _onCloseEditMode += delegate ()
        {
            syvelin.Unity.Gui.System.HideKeyboard();
            _editMode = false;
        };

        _zHeight = vPos.z;
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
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
        // Keeps both children on the row's layer, so the move between the main and overlay layers
        // applies to the whole control.
        _icon.item.layer = _inputText.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable == true)
        {
            // Disabled state pushes transparency toward 1. Example: transparency 0.2 and
            // disableFactor 0.5 give 1 − 0.8 × 0.5 = 0.6.
            _icon.item.transparency = _inputText.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _icon.item.transparency = _inputText.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Sizes and places the field, with the icon stacked on it, according to the row's visual style
    /// or the always-open layout. It then applies hide and disable state and refreshes the row. The
    /// SummaryStyle branch can call this method again.
    /// </summary>
    private void update_presentation()
    {
        if (_alwaysOpen == false)
        {
            switch (item.eVisualStyle)
            {
                case syvelinGui3dItem.EVisualStyle.RowStyle:
                    {
                        // Row layout: the field takes half the row width minus four camera pixels
                        // and half its height. It sits at the right edge with a four-pixel margin
                        // and is centred vertically. Example: a 2×1 row with pixel size 0.01 gives
                        // width 0.96, x = 2 − 0.96 − 0.04 = 1.0, y = −(1 − 0.5)/2 = −0.25.
                        _inputText.item.size = new Vector3(_baseItem.item.size.x / 2f - syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4f
                            , _baseItem.item.size.y / 2f);
                        _inputText.item.transform.localPosition = new Vector3(
                            _baseItem.item.size.x - _inputText.item.size.x - (syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4f)
                            , -((_baseItem.item.size.y - _inputText.item.size.y) / 2f),
                            -0.002f);

                        _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size,
                            msUtility.EFontSize.large,
                            1.7f);

                        _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0F, 0F);

                        _inputText.text.Update();

                        // In every branch the icon matches the field's size and x/y and is placed
                        // 0.002 further along −z, so it covers the field exactly.
                        _icon.item.size = _inputText.item.size;
                        _icon.item.transform.localPosition = new Vector3(
                            _inputText.item.transform.localPosition.x,
                            _inputText.item.transform.localPosition.y,
                            _inputText.item.transform.localPosition.z - 0.002f);

                        _icon.item.isActive = false;

                        // The label's offset and the field width are passed as the widths
                        // competing with the label for the row width.
                        List<float> oTextCollision = new List<float>();
                        oTextCollision.Add(_baseItem.text.offset.x);
                        oTextCollision.Add(_inputText.item.size.x);

                        _baseItem.overflowScale = msUtility.TextOverFlowScale(oTextCollision, _baseItem.item.size.x);

                        _baseItem.text.Update();
                    }
                    break;

                case syvelinGui3dItem.EVisualStyle.IconStyle:
                    {
                        _inputText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                        _inputText.item.transform.localPosition = new Vector3(
                            _baseItem.item.size.x - _inputText.item.size.x,
                            -((_baseItem.item.size.y - _inputText.item.size.y) / 2f),
                            -0.002f);

                        _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size,
                            msUtility.EFontSize.large,
                            1.7f);

                        _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0F, 0F);

                        _inputText.text.Update();

                        // Icon layout: the field fills the row but cannot be typed in, and the
                        // visible icon covers it and receives taps.
                        _inputText.editable = false;
                        _icon.item.isActive = true;

                        _icon.item.size = _inputText.item.size;
                        _icon.item.transform.localPosition = new Vector3(
                            _inputText.item.transform.localPosition.x,
                            _inputText.item.transform.localPosition.y,
                            _inputText.item.transform.localPosition.z - 0.002f);
                    }
                    break;

                case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                    {
                        _inputText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
                        _inputText.item.transform.localPosition = new Vector3(
                            _baseItem.item.size.x - _inputText.item.size.x,
                            -((_baseItem.item.size.y - _inputText.item.size.y) / 2f),
                            -0.002f);

                        _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size,
                            msUtility.EFontSize.large,
                            1.7f);

                        _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.04f, 0F, 0F);

                        _inputText.text.Update();

                        // If still in edit mode, the row is switched to IconStyle and laid out
                        // again through the IconStyle branch. The method then leaves edit mode,
                        // returns to the main layer and shows the icon in place of the field.
                        if (_editMode == true)
                        {
                            item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                            update_presentation();

                            _editMode = false;
                            item.layer = syvelin.Unity.Gui.System.mainLayerID;
                            _icon.item.isActive = true;
                            _inputText.item.isActive = false;
                        }
                        else
                        {
                            // Outside the edit-mode branch the icon is hidden in summary style.
                            _icon.item.isActive = false;
                        }

                        _icon.item.size = _inputText.item.size;
                        _icon.item.transform.localPosition = new Vector3(
                            _inputText.item.transform.localPosition.x,
                            _inputText.item.transform.localPosition.y,
                            _inputText.item.transform.localPosition.z - 0.002f);
                    }
                    break;
            }
        }
        else
        {
            // Always-open layout: the row is forced into SummaryStyle without background, and the
            // field stays active and editable with the icon hidden. Because this path never reads
            // the style, edit mode is simply cleared.
            _baseItem.forceCircleBackground = false;
            _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
            _baseItem.withoutBackground = true;
            _inputText.item.isActive = true;

            _inputText.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
            _inputText.item.transform.localPosition = new Vector3(
                _baseItem.item.size.x - _inputText.item.size.x,
                -((_baseItem.item.size.y - _inputText.item.size.y) / 2f),
                -0.002f);

            _inputText.text.fontSize = msUtility.CalculateFontSize(_inputText.item.size,
                msUtility.EFontSize.large,
                1.7f);

            // A larger text inset (0.1 of a row height, against 0.04 in the other layouts).
            _inputText.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.1f, 0F, 0F);

            _inputText.text.Update();

            _inputText.editable = true;

            _icon.item.size = _inputText.item.size;
            _icon.item.transform.localPosition = new Vector3(
                _inputText.item.transform.localPosition.x,
                _inputText.item.transform.localPosition.y,
                _inputText.item.transform.localPosition.z - 0.002f);

            _icon.item.isActive = false;

            _editMode = false;
            item.layer = syvelin.Unity.Gui.System.mainLayerID;
        }

        if (_isHide == true)
        {
            // Hiding only marks the field mesh transparent; the row's own hiding goes through
            // _baseItem.IsHide in the property setter.
            _inputText.item.mesh.isTrasparent = true;
        }
        else
        {
            _inputText.item.mesh.isTrasparent = false;
        }

        if (_isDisable == true)
        {
            // Same disabled transparency formula as onTransparencyChanged, applied to the row's
            // current transparency, and the field stops taking taps.
            _inputText.item.transparency = 1f - (1f - _baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _inputText.item.isInteractive = false;
        }
        else
        {
            _inputText.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _inputText.item.isInteractive = true;
        }

        // After every branch, the row label's overflow scale is recomputed from a single zero
        // width against the row width.
        _baseItem.overflowScale = msUtility.TextOverFlowScale(new List<float>() { 0 }, _baseItem.item.size.x);

        _baseItem.text.Update();

        _inputText.Update();

        _baseItem.item.eVisualStyle = this.item.eVisualStyle;

        // The base row is refreshed last, after the field and label meshes are updated.
        _baseItem.Update();
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public string GetValue()
    {
        return _actualValue;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void SetValue(string value)
    {
        // The field text and the committed value are set together, and onValueChange is not
        // raised.
        _actualValue = value;
        _inputText.text.text = value;
        _inputText.text.Update();
    }

    /// <summary>
    /// Set icon
    /// </summary>
    /// <param name="icon">icon line.</param>
    public void SetIcon(IconModel icon)
    {
        // A null icon is stored but leaves the icon mesh and child visibility unchanged.
        _inputIcon = icon;
        if (icon != null)
        {
            _icon.item.mesh.texture = _inputIcon.Icon;
            _icon.item.mesh.textureSize = _inputIcon.IconTextureSize;
            _icon.item.mesh.textureOffset = _inputIcon.IconTextureOffset;
            _icon.item.mesh.color = _inputIcon.IconTextureColor;

            _icon.item.mesh.Update();

            // Showing the icon hides the field, the same swap used when the row collapses.
            _icon.item.isActive = true;
            _inputText.item.isActive = false;
        }
    }

    private void OnClickOnText(syvelinSelectionManager.SelectionData oData)
    {
        // In timer mode a tap only invokes onClickComponentCallback and never opens the field.
        if (_isTimerMode == true)
        {
            if (_onClickComponentCallback != null)
            {
                _onClickComponentCallback();
            }
        }
        else if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle && _baseItem.isMapStyle == true)
        {
            // Expansion path for a map-style row in IconStyle. Rows in other styles ignore the tap
            // unless in timer mode.
            _icon.item.isActive = false;
            _inputText.item.isActive = true;

            if (_alwaysOpen == false)
            {
                Vector3 pos = _baseItem.item.transform.position;
                pos = new Vector3(pos.x + ((_baseItem.item.size.x / 2f) * _baseItem.item.transform.lossyScale.x), pos.y - ((_baseItem.item.size.y / 2f) * _baseItem.item.transform.lossyScale.y));
                // Mirror of the collapse in the keyboard handler: the same corner stays fixed
                // while the width triples. Example: width 1 at x 1.0 gives a fixed point at 1.5
                // and a new x of 1.5 − 1.5 = 0. z moves forward by 0.1.
                _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3f, _baseItem.item.size.y);
                _baseItem.item.transform.position = new Vector3(
                    pos.x - ((_baseItem.item.size.x / 2f) * _baseItem.item.transform.lossyScale.x),
                    pos.y + ((_baseItem.item.size.y / 2f) * _baseItem.item.transform.lossyScale.y),
                    _baseItem.item.transform.position.z - 0.1f);
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

                // Called before _editMode is set below; with _editMode already true, the
                // SummaryStyle branch would switch the row straight back to IconStyle.
                update_presentation();
            }

            // The overlay camera receives _onCloseEditMode, so closing the overlay hides the
            // keyboard and clears edit mode.
            syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseEditMode);
            _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
            _editMode = true;
            _inputText.editable = true;
            // A tap that came through the icon is forwarded to the field's own click handler so
            // the keyboard opens at once.
            if (_alwaysOpen == false)
            {
                // A tap that came through the icon is forwarded to the field's own click handler
                // so the keyboard opens at once.
                _inputText.item.selectionCallbacks.onClickedCallback(oData);
            }
            _inputText.Update();
        }
    }
}
