/*
 * Runs a numeric tuner row built on a base row controller, with a minus button, a plus button and
 * a value text created as children of the base row's item. onAwake must run first: it sets up the
 * base row, subscribes to its screen, layer, size and transparency events, and wires the press,
 * click and long-press handlers that change the stored double value. Every value change, style
 * change and item event ends in update_presentation, which picks one of three layouts from the
 * item's visual style. Editing goes through the buttons, through a numeric pad opened from the
 * value text, or through the map-style toggle that grows the row into an expanded overlay and
 * shrinks it back.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class syvelinGui3dEveRowTunerProController : syvelinIGui3dEveRowTunerProController, syvelinIGui3dBaseController
{

    /// <summary>
    /// Behaviour passed to onAwake. co_Manager uses it to start and stop the hold-to-repeat
    /// coroutines by name, and while it is null that method does nothing.
    /// </summary>
    private MonoBehaviour _behaviour;
    /// <summary>
    /// Owns the shared item: its item is the parent of all three children, its visual style chooses
    /// the layout branch, and its item events trigger a relayout.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dButtonProController _buttonLeft;
    private syvelinIGui3dButtonProController _buttonRight;
    private syvelinIGui3dTextProController _textValue;
    /// <summary>
    /// Non-null only while a pad is open. Both open paths check for null first, so at most one pad
    /// exists; the close and save handlers destroy it and clear this field so a later press can
    /// open a new one.
    /// </summary>
    private syvelinIGui3dEveNumericPadProController _numericPad;

    /// <summary>
    /// When non-null and non-empty, the value is shown through msUtility.AsTextFormatString, and
    /// the decimal-separator and measurement-unit formatting is skipped.
    /// </summary>
    private List<msTextFormat> _textFormat = new List<msTextFormat>();
    /// <summary>
    /// Local z given to the numeric pad on every layout pass that finds a pad open.
    /// </summary>
    private float _zHeigthNumericPad = -0.2f;
    private float _maxValue = 5.0f;
    private float _minValue = 30.00f;
    /// <summary>
    /// Amount one minus or plus press subtracts or adds, and the step passed to RoundWithStep in
    /// SetValue.
    /// </summary>
    private float _increment = 0.1f;
    /// <summary>
    /// Digit count passed to RoundWithStep inside SetValue. The button handlers round first with 6
    /// digits and then SetValue rounds again with this count.
    /// </summary>
    private int _numberOfDigit = 1;

    private string _measurementUnit = "";

    /// <summary>
    /// Set in onAwake. Only its NumberDecimalSeparator is read, when IconStyle and SummaryStyle
    /// format the value.
    /// </summary>
    private CultureInfo _cultureInfo;

    /// <summary>
    /// The three icons are stored by setIcons. When the left or right icon is non-null, that
    /// button's graphics-state handler only recolours it and keeps the current texture.
    /// </summary>
    private IconModel _componentIcon;
    private IconModel _rightIcon;
    private IconModel _leftIcon;

    /// <summary>
    /// Current value. SetValue rounds and clamps it; IconStyle and SummaryStyle layouts clamp it
    /// again before showing it.
    /// </summary>
    private double _actualValue;
    private bool _disableAllInteraction;
    private bool _forceTextValueFontSize;
    /// <summary>
    /// Z offset of the child items, set at the end of onAwake and exposed through zHeight.
    /// </summary>
    private float _zHeight;
    private bool _isVertical;
    private bool _valueChangeOnUp = true;
    /// <summary>
    /// Raised after a button release, after a numeric pad save, and from DispatchEvents. It is not
    /// raised by SetValue.
    /// </summary>
    private syvelinGui3dEveRowTunerProEvent _onValueChangeCallback;
    /// <summary>
    /// Raised instead of editing when the value text is clicked in timer mode.
    /// </summary>
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    private syvelinGui3dEveRowProEvent _onClickedCallback;

    private bool _isHide;
    private bool _isDisable;
    /// <summary>
    /// While true, the button handlers do nothing, neither click path opens the numeric pad, and
    /// the value-text click raises _onClickComponentCallback instead.
    /// </summary>
    private bool _isTimerMode;
    /// <summary>
    /// While true, setBaseItemUIView and onScreenChanged leave the visual style alone, and
    /// IconStyle shows the value text instead of the component icon.
    /// </summary>
    private bool _isTimerRow;

    /// <summary>
    /// Whether the minus and plus buttons show in IconStyle and SummaryStyle. A map-style click
    /// toggles it; the overlay event and a screen change clear it.
    /// </summary>
    private bool _areLateralButtonsActive;
    /// <summary>
    /// Handed to ShowOverlayCamera when the row expands. When invoked, it collapses the buttons and
    /// shrinks the row back.
    /// </summary>
    private OverlayLayerEvent _onOverlayEvent;

    private bool _editMode;
    /// <summary>
    /// When true, IconStyle shows the value rather than the icon, and setIcons does not put the
    /// component icon on the value text.
    /// </summary>
    private bool _keepOpen;


    /// <summary>
    /// Setting this re-runs the layout, so an open pad moves to the new z at once.
    /// </summary>
    public float zHeigthNumericPad
    {
        get { return _zHeigthNumericPad; }
        set
        {
            _zHeigthNumericPad = value;
            update_presentation();
        }
    }

    /// <summary>
    /// Valid only after onAwake has created the value text.
    /// </summary>
    public syvelinIGui3dMeshText textValue
    {
        get { return this._textValue.text; }
    }

    public int numberOfDigit
    {
        get { return _numberOfDigit; }
        set { _numberOfDigit = value; }
    }

    public float maxValue
    {
        get { return _maxValue; }
        set { _maxValue = value; }
    }

    public float minValue
    {
        get { return _minValue; }
        set { _minValue = value; }
    }

    public float increment
    {
        get { return _increment; }
        set { _increment = value; }
    }

    public List<msTextFormat> TextFormat
    {
        get { return _textFormat; }
        set { _textFormat = value; }
    }

    public string measurementUnit
    {
        get { return _measurementUnit; }
        set { _measurementUnit = value; }
    }

    public bool forceTextValueFontSize
    {
        get { return _forceTextValueFontSize; }
        set { _forceTextValueFontSize = value; }
    }

    #region syvelinGui3dEveRowProController Properties

    /// <summary>
    /// Gives callers the base row itself, for members this class does not forward.
    /// </summary>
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
    /// Zero until onAwake finishes.
    /// </summary>
    public float zHeight
    {
        get { return this._zHeight; }
    }

    public bool isFeedbackBarVisible
    {
        get { return this._baseItem.isFeedbackBarVisible; }
        set { this._baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible
    {
        get { return this._baseItem.isArrowSubMenuVisible; }
        set { this._baseItem.isArrowSubMenuVisible = value; }
    }

    public bool isVertical
    {
        get { return _isVertical; }
        set { _isVertical = value; }
    }

    public syvelinGui3dEveRowTunerProEvent onValueChangeCallback
    {
        get { return _onValueChangeCallback; }
        set { this._onValueChangeCallback = value; }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { this._onClickComponentCallback = value; }
    }

    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get { return _onClickedCallback; }
        set { this._onClickedCallback = value; }
    }

    /// <summary>
    /// Public entry point to a full relayout.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #endregion

    #region Hide - Disable

    /// <summary>
    /// Acts only on a real change: it forwards the flag to the base row, then relayouts so the
    /// value text takes its hidden transparency.
    /// </summary>
    public bool IsHide
    {
        get { return this._isHide; }
        set
        {
            if (this._isHide != value)
            {
                this._isHide = value;
                this._baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    /// <summary>
    /// On a real change it forwards the flag, sets DisableAllInteraction to the same value, then
    /// relayouts. Disabling therefore also sets _disableAllInteraction, so the layout pass leaves
    /// the children non-interactive.
    /// </summary>
    public bool IsDisable
    {
        get { return this._isDisable; }
        set
        {
            if (this._isDisable != value)
            {
                this._isDisable = value;
                this._baseItem.IsDisable = value;
                DisableAllInteraction(value);
                update_presentation();
            }
        }
    }

    #endregion

    #region TimerEraryMode

    /// <summary>
    /// A plain setter with no relayout, so the new mode shows on the next update_presentation call.
    /// </summary>
    public bool isTimerMode
    {
        get { return this._isTimerMode; }
        set { this._isTimerMode = value; }
    }

    #endregion

    #region TimerMode

    public bool isTimerRow
    {
        get { return _isTimerRow; }
        set { _isTimerRow = value; }
    }

    #endregion

    #region SummaryMode

    public bool valueChangeOnUp
    {
        get { return this._valueChangeOnUp; }
        set { this._valueChangeOnUp = value; }
    }

    /// <summary>
    /// Re-runs the layout, so IconStyle switches between icon and value at once.
    /// </summary>
    public bool keepOpen
    {
        get { return this._keepOpen; }
        set
        {
            this._keepOpen = value;
            update_presentation();
        }
    }

    #endregion
    /// <summary>
    /// Must run before any other member that touches the children or the base item, because it
    /// creates all of them and subscribes to the base item's events.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        try
        {
            // GetCultureInfo throws for a null or unknown name. In that case the catch below falls
            // back to en-US, so _cultureInfo is never left null.
            _cultureInfo = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
        }
        catch (Exception)
        {
            _cultureInfo = CultureInfo.GetCultureInfo("en-US");
        }

        this._behaviour = behaviour;

        // The base row is woken first because the subscriptions and parenting below dereference
        // its item.
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // Z offset for the buttons: slightly in front of the row's own plane. The value text uses
        // -0.002 and later -0.005 or -0.01.
        Vector3 position = new Vector3(0,0,-0.001f);

        // Keeps the button's x and y local position and replaces only z, after reparenting under
        // the base item.
        _buttonLeft = syvelin.Unity.Gui.System.CreateButton();
        _buttonLeft.item.name = "_buttonLeft";
        _buttonLeft.item.gameObject.transform.parent = this._baseItem.item.transform;
        _buttonLeft.item.gameObject.transform.localPosition =
        new Vector3(_buttonLeft.item.gameObject.transform.localPosition.x,
            _buttonLeft.item.gameObject.transform.localPosition.y,
            position.z);


        _buttonLeft.text.text = "";
        // The atlas entry's x and y are used as texture size and its z and w as texture offset, so
        // one Vector4 selects the icon from the shared texture.
        _buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        Vector4 transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
        _buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        // Initial scale only; RowStyle and SummaryStyle recompute the mesh scale from the button
        // size on every layout pass.
        _buttonLeft.item.mesh.scale = new Vector3(0.7f, 0.7f, 0);
        _buttonLeft.item.mesh.Update();
        // Default icons swap to the selected atlas with the selection colour when Selected and
        // back to the plain atlas in white when NotSelected. A custom left icon keeps its texture
        // and only switches between its two colours. Other states change nothing, but the mesh is
        // still refreshed.
        _buttonLeft.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if (!_isTimerMode)
            {
                if (_leftIcon == null)
                {
                    if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                    {
                        _buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
                        transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("less");
                        _buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                        _buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                        _buttonLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                    {
                        _buttonLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
                        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("less");
                        _buttonLeft.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                        _buttonLeft.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                        _buttonLeft.item.mesh.color = Color.white;
                    }
                }
                else
                {
                    if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                    {
                        _buttonLeft.item.mesh.color = _leftIcon.IconSelectedTextureColor;
                    }
                    else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                    {
                        _buttonLeft.item.mesh.color = _leftIcon.IconTextureColor;
                    }
                }
            }
            // Runs in timer mode too, so the mesh is refreshed even when no property changed.
            _buttonLeft.item.mesh.Update();
        };
        // The value changes on press. The value-change callback is raised only on release, so
        // listeners get one event per press-and-release.
        _buttonLeft.onDownCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                // The float increment widens to double with its binary error (0.1f is about
                // 0.1000000015), so the raw difference carries that error until it is rounded to 6
                // digits below.
                _actualValue -= increment;
                SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
                // Starts the repeat coroutine by name on _behaviour. The coroutine must exist on
                // that behaviour for anything to repeat.
                co_Manager(ECommandTuner.MouseDownMinus);
            }
        };

        // Stops the repeat and then raises the value-change callback with the value the press and
        // any repeat left behind.
        _buttonLeft.onUpCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                // This stops every coroutine running on _behaviour, including any started there by
                // other code.
                co_Manager(ECommandTuner.MouseUpMinus);
                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this);
                }
            }
        };

        // Mirrors the left button but uses the "plus" atlas entry and increments.
        _buttonRight = syvelin.Unity.Gui.System.CreateButton();
        _buttonRight.item.name = "_buttonRight";
        _buttonRight.item.gameObject.transform.parent = this._baseItem.item.transform;
        _buttonRight.item.gameObject.transform.localPosition =
            new Vector3(_buttonRight.item.gameObject.transform.localPosition.x,
                _buttonRight.item.gameObject.transform.localPosition.y,
                position.z);


        _buttonRight.text.text = "";
        _buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
        _buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
        _buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
        _buttonRight.item.mesh.Update();
        _buttonRight.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender,
            syvelinGui3dButtonProController.EGfxState eState)
        {
            if (!_isTimerMode)
            {
                if (_rightIcon == null)
                {
                    if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                    {
                        _buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIconsSelected.texture;
                        transformUV = syvelin.Unity.Gui.System.skin.eveIconsSelected.Get("plus");
                        _buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                        _buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                        _buttonRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    }
                    else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                    {
                        _buttonRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveIcons.texture;
                        transformUV = syvelin.Unity.Gui.System.skin.eveIcons.Get("plus");
                        _buttonRight.item.mesh.textureSize = new Vector2(transformUV.x, transformUV.y);
                        _buttonRight.item.mesh.textureOffset = new Vector2(transformUV.z, transformUV.w);
                        _buttonRight.item.mesh.color = Color.white;
                    }
                }
                else
                {
                    if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                    {
                        _buttonRight.item.mesh.color = _rightIcon.IconSelectedTextureColor;
                    }
                    else if (eState == syvelinGui3dButtonProController.EGfxState.NotSelected)
                    {
                        _buttonRight.item.mesh.color = _rightIcon.IconTextureColor;
                    }
                }
            }
            _buttonRight.item.mesh.Update();
        };
        // Set here after the callback is attached; RowStyle and SummaryStyle overwrite it from the
        // button size.
        _buttonRight.item.mesh.scale = new Vector3(0.7f, 0.7f, 0);

        // Same flow as the minus press: add the increment, round to 6 digits, let SetValue round
        // and clamp, then start repeating.
        _buttonRight.onDownCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                _actualValue += increment;
                SetValue(syvelinMathUtility.RoundWithStep(this._actualValue, this._increment, 6));
                co_Manager(ECommandTuner.MouseDownPlus);
            }
        };

        _buttonRight.onUpCallback = delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                co_Manager(ECommandTuner.MouseUpPlus);
                if (_onValueChangeCallback != null)
                {
                    _onValueChangeCallback(this);
                }
            }
        };

        // The value text starts at the left button's x and y; update_presentation repositions it
        // on the first layout pass.
        _textValue = syvelin.Unity.Gui.System.CreateText();
        _textValue.item.name = "_textValue";
        _textValue.item.gameObject.transform.parent = this._baseItem.item.transform;
        _textValue.item.gameObject.transform.localPosition = new Vector3(_buttonLeft.item.gameObject.transform.localPosition.x,
                    _buttonLeft.item.gameObject.transform.localPosition.y, -0.002f);



        _textValue.text.text = "";
        // The value item's own mesh starts with no texture and a fully transparent colour, so only
        // the text shows until setIcons gives it a component icon.
        _textValue.item.mesh.texture = null;
        _textValue.item.mesh.color = new Color32(0, 0, 0, 0);
        _textValue.text.richText = true;
        _textValue.text.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _textValue.text.anchor = TextAnchor.MiddleLeft;
        _textValue.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _textValue.text.overflow = true;
        _textValue.text.Update();
        _textValue.item.mesh.texture = null;
        _textValue.item.mesh.color = new Color32(0, 0, 0, 0);
        // The value text must be interactive to get the click and long-press handlers below, and
        // long-down must be enabled for the second handler to fire.
        _textValue.item.isInteractive = true;
        _textValue.item.selectionCallbacks.enableLongDown = true;
        // In map style, a click toggles the buttons, so a long press opens the numeric pad
        // instead. Outside map style, or in timer mode, it does nothing.
        _textValue.item.selectionCallbacks.onLongDownCallback +=
            delegate(syvelinSelectionManager.SelectionData oData)
            {
                if (this._baseItem.isMapStyle)
                {
                    if (!_isTimerMode)
                    {
                        if (_numericPad == null)
                        {
                            // The pad starts from GetValue, which returns the clamped value, and
                            // takes the row's layer so it renders with it.
                            _numericPad = msFactory.CreateEveNumericPad("_numPad");
                            _numericPad.SetText(GetValue());
                            _numericPad.item.layer = this._baseItem.item.layer;
                            // Sizes the new pad to the app screen and sets its z, because every
                            // layout branch handles a non-null pad.
                            update_presentation();

                            // Closing discards the entry: it destroys the pad and clears the field
                            // without touching the value.
                            _numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                            {
                                GameObject.Destroy(sender.item.gameObject);
                                _numericPad = null;
                            };
                            // The parsed value goes through SetValue, so it is rounded and
                            // clamped. The value-change callback fires even when parsing fails and
                            // the value is unchanged.
                            _numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                            {
                                bool ok = false;
                                double newRate = sender.GetValue(out ok);
                                if (ok == true)
                                {
                                    SetValue(newRate);
                                }

                                if (_onValueChangeCallback != null)
                                {
                                    _onValueChangeCallback(this);
                                }

                                GameObject.Destroy(sender.item.gameObject);
                                _numericPad = null;
                            };
                            // Refreshes the pad after both handlers are attached.
                            _numericPad.Update();
                        }
                    }
                }
            };
        // In map style, a click toggles the expanded view; outside map style it opens the numeric
        // pad. In timer mode both styles raise _onClickComponentCallback instead.
        _textValue.item.selectionCallbacks.onClickedCallback +=
            delegate(syvelinSelectionManager.SelectionData oData)
            {
                if (_baseItem.isMapStyle)
                {
                    if (!_isTimerMode)
                    {
                        // Flips the button flag before the style switch, so the expanded layout
                        // already shows the buttons. A second click hides them and shrinks the row
                        // back.
                        _areLateralButtonsActive = !_areLateralButtonsActive;
                        setBaseItemUIView();
                    }
                    else
                    {
                        if (_onClickComponentCallback != null)
                        {
                            _onClickComponentCallback();
                        }
                    }
                    // In map style this relayout runs in both modes.
                    update_presentation();
                }
                else
                {
                    // Outside map style, a single click opens the pad, using the same setup and
                    // handlers as the long-press path.
                    if (!_isTimerMode)
                    {
                        if (_numericPad == null)
                        {
                            _numericPad = msFactory.CreateEveNumericPad("_numPad");
                            _numericPad.SetText(GetValue());
                            _numericPad.item.layer = this._baseItem.item.layer;
                            update_presentation();

                            _numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                            {
                                GameObject.Destroy(sender.item.gameObject);
                                _numericPad = null;
                            };
                            _numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                            {
                                bool ok = false;
                                double newRate = sender.GetValue(out ok);
                                if (ok == true)
                                {
                                    SetValue(newRate);
                                }

                                if (_onValueChangeCallback != null)
                                {
                                    _onValueChangeCallback(this);
                                }

                                GameObject.Destroy(sender.item.gameObject);
                                _numericPad = null;
                            };
                            _numericPad.Update();
                        }
                    }
                    else
                    {
                        if (_onClickComponentCallback != null)
                        {
                            _onClickComponentCallback();
                        }
                    }   
                }
            };

        // Passed to ShowOverlayCamera when the row expands. Clearing the flag first keeps the
        // shrunken row from showing the buttons.
        _onOverlayEvent += () =>
        {
            _areLateralButtonsActive = false;
            setBaseItemUIView();
        };

        // Records the buttons' z offset as this row's zHeight.
        _zHeight = position.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// A screen change collapses any expanded view of a non-timer row: every style except RowStyle
    /// is forced to IconStyle on the main layer with the overlay camera hidden, and then the layout
    /// is refreshed.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        if (!isTimerRow)
        {
            if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
            {
                _areLateralButtonsActive = false;
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _editMode = false;
                this.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
            }
        }
        update_presentation();
    }

    /// <summary>
    /// Keeps the children and any open pad on the same layer as the base item. The previous layer
    /// is not used.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_numericPad != null)
        {
            _numericPad.item.layer = oObj.layer;
        }

        this._textValue.item.layer = this._buttonLeft.item.layer = this._buttonRight.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// When disabled, the value text is faded from the base item's transparency, while the buttons
    /// take the raw value. Example: base 0.2 and disableFactor 0.5 give 1 - 0.8 * 0.5 = 0.6 for the
    /// text.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            this._textValue.item.transparency =
                1f - (1f - this._baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
            this._buttonLeft.item.transparency = this._buttonRight.item.transparency = transparency;
        }
        else
        {
            this._textValue.item.transparency = this._buttonLeft.item.transparency = this._buttonRight.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Lays out the children for the current visual style, applies the hidden and disabled rules,
    /// then copies the style to the base row and updates it. Any style other than the three handled
    /// cases skips straight to the hidden and disabled rules.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            #region RowStyle

            // Row layout packs from the right edge: plus button, then value text, then minus
            // button, each placed just left of the one before. The y formula puts each child
            // relative to the row; with row height 2 and child height 1, y is -0.5.
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                Vector3 size = _baseItem.item.size;

                // Both buttons get the same size from the row width, so the layout below treats
                // them as matching.
                _buttonRight.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                this._buttonRight.item.gameObject.transform.localPosition = new Vector3(
                    this._baseItem.item.size.x - this._buttonRight.item.size.x,
                    -size.y / 2 + this._buttonRight.item.size.y / 2,
                    this._buttonRight.item.gameObject.transform.localPosition.z);
                // Icon scale follows the new button size at a factor of 0.75.
                _buttonRight.item.mesh.scale = msUtility.CalculateScale(_buttonRight.item.size, 0.75f);
                _buttonRight.item.mesh.Update();

                // The font size is derived from the value item's size before that size is
                // recomputed below, so it uses the size from the previous pass.
                if (_forceTextValueFontSize == false)
                {
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size,
                        msUtility.EFontSize.large, 1f);
                }
                _textValue.text.anchor = TextAnchor.MiddleCenter;
                _textValue.text.Update();

                // The measured text width decides the value item's width, so the layout follows
                // the shown digits.
                Vector3 mesureText = _textValue.text.MeasureText(this._textValue.text.text);

                // Narrow text keeps its measured width but no less than the minus button. Wide
                // text is capped at half the row minus twice the smaller side of the plus button.
                // Example: row width 10 with 1 x 1 buttons gives a limit of 3, so width 2 stays 2
                // and width 0.5 grows to 1.
                if (mesureText.x <
                    (this._baseItem.item.size.x / 2) - (this._buttonRight.item.size.y * 2))
                {
                    float origX = mesureText.x;
                    // Reads the minus button's size before it is reassigned further down, so this
                    // comparison uses the size from the previous pass.
                    if (mesureText.x < _buttonLeft.item.size.x)
                    {
                        origX = _buttonLeft.item.size.x;
                    }
                    _textValue.item.size = new Vector3(origX, _baseItem.item.size.y, 0);
                }
                else
                {
                    // Picks the smaller of the plus button's width and height for the cap.
                    if (_buttonRight.item.size.x > _buttonRight.item.size.y)
                    {
                        this._textValue.item.size = new Vector3(
                        (this._baseItem.item.size.x / 2) - (this._buttonRight.item.size.y * 2),
                        this._baseItem.item.size.y, 0);
                    }
                    else
                    {
                        this._textValue.item.size = new Vector3(
                        (this._baseItem.item.size.x / 2) - (this._buttonRight.item.size.x * 2),
                        this._baseItem.item.size.y, 0);
                    }
                }
                
                this._textValue.item.gameObject.transform.localPosition = new Vector3(
                    this._baseItem.item.size.x - this._buttonRight.item.size.x - this._textValue.item.size.x,
                    -size.y / 2 + this._textValue.item.size.y / 2, -0.005f);
                this._textValue.text.Update();

                // The minus button is sized only after the value width is fixed, because its x
                // depends on that width.
                _buttonLeft.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                this._buttonLeft.item.gameObject.transform.localPosition = new Vector3(
                    this._baseItem.item.size.x -this._buttonRight.item.size.x - this._textValue.item.size.x - this._buttonLeft.item.size.x,
                    -size.y / 2 + this._buttonLeft.item.size.y / 2,
                    this._buttonLeft.item.gameObject.transform.localPosition.z);
                _buttonLeft.item.mesh.scale = msUtility.CalculateScale(_buttonLeft.item.size, 0.75f);
                _buttonLeft.item.mesh.Update();

                // Passes the label offset and the three child widths, with the row width, to
                // TextOverFlowScale, which sets the base row's overflow scale from them.
                List<float> listOfElements = new List<float>();
                listOfElements.Add(this._baseItem.text.offset.x);
                listOfElements.Add(this._buttonRight.item.size.x);
                listOfElements.Add(this._textValue.item.size.x);
                listOfElements.Add(this._buttonLeft.item.size.x);

                this._baseItem.overflowScale = msUtility.TextOverFlowScale(listOfElements, this._baseItem.item.size.x);
                _baseItem.text.Update();


                // An open pad is stretched to the app screen and realigned on every pass, so
                // screen changes resize it too.
                if (_numericPad != null)
                {
                    _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                    _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
                        _numericPad.item.transform.localPosition.y,
                        _zHeigthNumericPad);
                }

                break;

            #endregion

            #region IconStyle

            // Compact icon layout. Both buttons are sized to the whole row and pushed one button
            // width outside it, to the right and the left, and are made active only when the flag
            // is set.
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                Vector3 iconStyleSize = _baseItem.item.size;

                if (!_areLateralButtonsActive)
                {
                    _buttonRight.item.isActive = false;
                    _buttonRight.item.transform.localPosition = new Vector3(_buttonRight.item.size.x,
                        _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonRight.item.size = _baseItem.item.size;
                }
                else
                {
                    _buttonRight.item.isActive = true;
                    _buttonRight.item.transform.localPosition = new Vector3(_buttonRight.item.size.x,
                        _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonRight.item.size = _baseItem.item.size;
                }
                // The icon shows instead of the value unless the buttons are open, keepOpen is
                // set, or this is a timer row. setIcons reapplies the stored icons because the
                // branch has just cleared the text.
                if (!_areLateralButtonsActive && !_keepOpen && !_isTimerRow)
                {
                    _textValue.text.text = "";
                    _textValue.text.Update();
                    _textValue.item.mesh.isEmpty = false;
                    _textValue.item.mesh.Update();
                    setIcons(_componentIcon, _rightIcon, _leftIcon);
                }
                else
                {
                    // Clamps the stored value itself, not only the shown text.
                    if (_actualValue < minValue)
                    {
                        _actualValue = minValue;
                    }
                    else if (_actualValue > maxValue)
                    {
                        _actualValue = maxValue;
                    }
                    if (_textFormat != null && _textFormat.Count > 0)
                    {
                        _textValue.text.text = msUtility.AsTextFormatString(_actualValue.ToString(), _textFormat);
                    }
                    else
                    {
                        // ToString follows the current culture, and any "." is then swapped for
                        // the separator of _cultureInfo. With separator ",", 2.5 is shown as
                        // "2,5", followed by a space and the unit when one is set.
                        string doubleAsString = _actualValue.ToString().Replace(".", _cultureInfo.NumberFormat.NumberDecimalSeparator);

                        if (measurementUnit != "")
                        {
                            _textValue.text.text = doubleAsString + " " + measurementUnit;
                        }
                        else
                        {
                            _textValue.text.text = doubleAsString;
                        }
                    }

                    // The mesh's isEmpty flag is set while the value text shows and cleared while
                    // the icon shows.
                    _textValue.item.mesh.isEmpty = true;
                    _textValue.item.mesh.Update();
                }

                if (_forceTextValueFontSize == false)
                {
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size,
                        msUtility.EFontSize.medium, 1f);
                }
                _textValue.text.anchor = TextAnchor.MiddleCenter;
                // The value text fills the whole row and is centred, so the icon and the number
                // share one footprint.
                this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
                this._textValue.item.gameObject.transform.localPosition = new Vector3(
                    (this._baseItem.item.size.x - this._textValue.item.size.x) / 2,
                    -iconStyleSize.y / 2 + this._textValue.item.size.y / 2, -0.005f);
                this._textValue.text.Update();

                // Like the plus button, but it sits one width to the left of the row's origin.
                if (!_areLateralButtonsActive)
                {
                    _buttonLeft.item.isActive = false;
                    _buttonLeft.item.transform.localPosition = new Vector3(-_buttonLeft.item.size.x,
                        _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonLeft.item.size = _baseItem.item.size;
                }
                else
                {
                    _buttonLeft.item.isActive = true;
                    _buttonLeft.item.transform.localPosition = new Vector3(-_buttonLeft.item.size.x,
                        _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonLeft.item.size = _baseItem.item.size;
                }

                if (_numericPad != null)
                {
                    _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                    _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
                        _numericPad.item.transform.localPosition.y,
                        _zHeigthNumericPad);
                }

                break;

            #endregion

            #region SummaryStyle

            // Expanded layout. Open buttons take a quarter of the row width each, the minus button
            // at the left edge and the plus button at the right. Closed buttons cover the whole
            // row and stay inactive.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                Vector3 summaryStyleSize = _baseItem.item.size;

                if (!_areLateralButtonsActive)
                {
                    this._buttonRight.item.isActive = false;
                    this._buttonRight.item.transform.localPosition = new Vector3(0, _textValue.item.transform.localPosition.y,
                    _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonRight.item.size = _baseItem.item.size;
                    _buttonRight.item.mesh.scale = msUtility.CalculateScale(_buttonRight.item.size, 0.75f);
                    _buttonRight.item.mesh.Update();
                }
                else
                {
                    this._buttonRight.item.isActive = true;
                    this._buttonRight.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _buttonRight.item.size.x, _textValue.item.transform.localPosition.y,
                    _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonRight.item.size = new Vector3(this._baseItem.item.size.x / 4, this._baseItem.item.size.y);
                    _buttonRight.item.mesh.scale = msUtility.CalculateScale(_buttonRight.item.size, 0.75f);
                    _buttonRight.item.mesh.Update();
                }

                // In this expanded layout the icon replaces the value only in timer mode with the
                // buttons closed; otherwise the value shows, formatted as in IconStyle.
                if (!_areLateralButtonsActive && _isTimerMode)
                {
                    _textValue.text.text = "";
                    _textValue.text.Update();
                    _textValue.item.mesh.isEmpty = false;
                    _textValue.item.mesh.Update();
                    setIcons(_componentIcon, _rightIcon, _leftIcon);
                }
                else
                {
                    if (_actualValue < minValue)
                    {
                        _actualValue = minValue;
                    }
                    else if (_actualValue > maxValue)
                    {
                        _actualValue = maxValue;
                    }
                    if (_textFormat != null && _textFormat.Count > 0)
                    {
                        _textValue.text.text = msUtility.AsTextFormatString(_actualValue.ToString(), _textFormat);
                    }
                    else
                    {
                        string doubleAsString = _actualValue.ToString().Replace(".", _cultureInfo.NumberFormat.NumberDecimalSeparator);

                        if (measurementUnit != "")
                        {
                            _textValue.text.text = doubleAsString + " " + measurementUnit;
                        }
                        else
                        {
                            _textValue.text.text = doubleAsString;
                        }
                    }

                    _textValue.item.mesh.isEmpty = true;
                    _textValue.item.mesh.Update();
                }

                // Uses the larger font preset with a 1.3 factor, so the expanded view shows a
                // bigger number than the compact view.
                if (_forceTextValueFontSize == false)
                {
                    _textValue.text.fontSize = msUtility.CalculateFontSize(this._textValue.item.size,
                        msUtility.EFontSize.large, 1.3f);
                }
                _textValue.text.anchor = TextAnchor.MiddleCenter;
                // The value spans the full expanded row, so the quarter-width buttons overlap its
                // ends.
                this._textValue.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y);
                this._textValue.item.gameObject.transform.localPosition = new Vector3(
                    (this._baseItem.item.size.x - this._textValue.item.size.x) / 2,
                    -summaryStyleSize.y / 2 + this._textValue.item.size.y / 2, -0.01f);
                this._textValue.text.Update();

                // The minus button stays at x 0 in both states; only its size, active flag and
                // scale change.
                if (!_areLateralButtonsActive)
                {
                    _buttonLeft.item.isActive = false;
                    _buttonLeft.item.transform.localPosition = new Vector3(0, _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonLeft.item.size = _baseItem.item.size;
                    _buttonLeft.item.mesh.scale = msUtility.CalculateScale(_buttonLeft.item.size, 0.75f);
                    _buttonLeft.item.mesh.Update(); 
                }
                else
                {
                    _buttonLeft.item.isActive = true;
                    _buttonLeft.item.size = new Vector3(this._baseItem.item.size.x / 4, this._baseItem.item.size.y);
                    _buttonLeft.item.transform.localPosition = new Vector3(0, _textValue.item.transform.localPosition.y,
                        _baseItem.item.transform.localPosition.z - 0.001f);
                    _buttonLeft.item.mesh.scale = msUtility.CalculateScale(_buttonLeft.item.size, 0.75f);
                    _buttonLeft.item.mesh.Update(); 
                }

                if (_numericPad != null)
                {
                    _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                    _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
                        _numericPad.item.transform.localPosition.y,
                        _zHeigthNumericPad);
                }

                if (!_isTimerRow && _editMode)
                {
                    this._baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                    update_presentation();
                    _editMode = false;
                    this.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                }

                break;

                #endregion
        }


        // Freeze Component
        if (_isHide)
        {
            _textValue.item.transparency = 1.0f;
            _textValue.item.mesh.isTrasparent = true;
            _textValue.item.mesh.Update();
        }
        else
        {
            _textValue.item.transparency = 0.0f;
            _textValue.item.mesh.isTrasparent = false;
            _textValue.item.mesh.Update();
        }

        // Disable Component
        if (this._isDisable)
        {
            // Disabled applies the same fade formula as onTransparencyChanged to all three
            // children. Their interactivity is switched off only when the disable-all flag is
            // clear.
            _buttonLeft.item.transparency = _buttonRight.item.transparency = _textValue.item.transparency =
                1f - (1f - this._baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
            if (!this._disableAllInteraction)
            {
                _buttonLeft.item.isInteractive = _buttonRight.item.isInteractive = _textValue.item.isInteractive = false;
            }
            _baseItem.IsDisable = this._isDisable;
        }
        else
        {
            // When enabled and not hidden, the children copy the base item's transparency. When
            // hidden, the text keeps the 1.0 set above.
            if (!this._isHide)
            {
                _buttonLeft.item.transparency = _buttonRight.item.transparency = _textValue.item.transparency = this._baseItem.item.transparency;
            }

            // Skipped while DisableAllInteraction(true) is in force, so that call keeps the
            // children non-interactive across layouts.
            if (!this._disableAllInteraction)
            {
                _buttonLeft.item.isInteractive = _buttonRight.item.isInteractive = _textValue.item.isInteractive = true;
            }
            _baseItem.IsDisable = this._isDisable;
        }

        // The base row gets the style last and updates after the children are placed, so its own
        // layout sees the final sizes.
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        this._baseItem.Update();
    }

    /// <summary>
    /// Rounds with the increment step and _numberOfDigit, clamps to the range, then refreshes the
    /// text and layout. It does not raise the value-change callback.
    /// </summary>
    public void SetValue(double newValue)
    {
        _actualValue = syvelinMathUtility.RoundWithStep(newValue, this._increment, this._numberOfDigit);
        // The lower bound is checked first. With range 0 to 10, a value of -3 becomes 0 and 12
        // becomes 10.
        if (_actualValue < this.minValue)
        {
            _actualValue = this.minValue;
        }
        else if (_actualValue > this.maxValue)
        {
            _actualValue = this.maxValue;
        }
        // Refreshes the text and then the whole layout, so every SetValue call costs a full
        // relayout.
        setVisualValue(this._actualValue);
    }

    /// <summary>
    /// Writes the value to the text before the layout runs. In map style without a text format the
    /// text is cleared here, and the layout then sets what that style shows.
    /// </summary>
    private void setVisualValue(double value)
    {
        if (_textFormat != null && _textFormat.Count > 0)
        {
            _textValue.text.text = msUtility.AsTextFormatString(value.ToString(), _textFormat);
        }
        else
        {
            if (!_baseItem.isMapStyle)
            {
                if (measurementUnit != "")
                {
                    // Unlike the layout branches, this uses value.ToString() without swapping the
                    // decimal separator.
                    _textValue.text.text = value.ToString() + " " + measurementUnit;
                }
                else
                {
                    _textValue.text.text = value.ToString();
                }
            }

            else
            {
                _textValue.text.text = "";
            }
        }

        _textValue.text.Update();
        update_presentation();
    }

    /// <summary>
    /// Returns the value clamped to the range without changing the stored value. With range 1 to 5
    /// and a stored 7, it returns 5.
    /// </summary>
    public double GetValue()
    {
        if (this._actualValue < this.minValue)
        {
            return this.minValue;
        }
        if (this._actualValue > this.maxValue)
        {
            return this.maxValue;
        }

        return this._actualValue;
    }


    /// <summary>
    /// Maps a press to starting the matching repeat coroutine and a release to stopping coroutines
    /// on _behaviour.
    /// </summary>
    private void co_Manager(ECommandTuner eCommand)
    {
        if (_behaviour != null)
        {
            switch (eCommand)
            {
                case ECommandTuner.MouseDownMinus:
                    _behaviour.StartCoroutine("co_Decrement");
                    break;
                case ECommandTuner.MouseDownPlus:
                    _behaviour.StartCoroutine("co_Increment");
                    break;
                case ECommandTuner.MouseUpMinus:
                    _behaviour.StopAllCoroutines();
                    break;
                case ECommandTuner.MouseUpPlus:
                    _behaviour.StopAllCoroutines();
                    break;

            }
        }
    }

    /// <summary>
    /// Sets the flag the layout checks before changing interactivity, forwards the disabled state
    /// to the base row, and switches all three children at once.
    /// </summary>
    public void DisableAllInteraction(bool value)
    {
        this._disableAllInteraction = value;
        this._baseItem.IsDisable = value;
        this._buttonLeft.item.isInteractive = !value;
        this._buttonRight.item.isInteractive = !value;
        this._textValue.item.isInteractive = !value;
    }

    /// <summary>
    /// Stores all three icons, nulls included. Non-null button icons are applied at once. The
    /// component icon goes onto the value text only in map style with keepOpen off, and the text is
    /// then cleared so the icon shows alone.
    /// </summary>
    public void setIcons(IconModel componentIcon, IconModel rightIcon, IconModel leftIcon)
    {
        _componentIcon = componentIcon;
        _leftIcon = leftIcon;
        _rightIcon = rightIcon;
        if (_leftIcon != null)
        {
            _buttonLeft.item.mesh.texture = _leftIcon.Icon;
            _buttonLeft.item.mesh.color = _leftIcon.IconTextureColor;
            _buttonLeft.item.mesh.textureOffset = _leftIcon.IconTextureOffset;
            _buttonLeft.item.mesh.textureSize = _leftIcon.IconTextureSize;
            _buttonLeft.item.mesh.Update();
        }
        if (_rightIcon != null)
        {
            _buttonRight.item.mesh.texture = _rightIcon.Icon;
            _buttonRight.item.mesh.color = _rightIcon.IconTextureColor;
            _buttonRight.item.mesh.textureOffset = _rightIcon.IconTextureOffset;
            _buttonRight.item.mesh.textureSize = _rightIcon.IconTextureSize;
            _buttonRight.item.mesh.Update();
        }

        // A null component icon leaves the value text's current mesh unchanged.
        if (_componentIcon != null && _baseItem.isMapStyle && !_keepOpen )
        {
            _textValue.item.mesh.texture = _componentIcon.Icon;
            _textValue.item.mesh.textureOffset = _componentIcon.IconTextureOffset;
            _textValue.item.mesh.textureSize = _componentIcon.IconTextureSize;
            _textValue.item.mesh.color = _componentIcon.IconTextureColor;
            _textValue.item.mesh.Update();
            _textValue.text.text = "";
            _textValue.text.Update();
        }
    }

    /// <summary>
    /// Lets callers raise the value-change callback by hand, for example after a SetValue call,
    /// which raises no event itself.
    /// </summary>
    public void DispatchEvents()
    {
        if (_onValueChangeCallback != null)
        {
            _onValueChangeCallback(this);
        }
    }

    /// <summary>
    /// Toggles the expanded overlay: IconStyle grows to SummaryStyle on the overlay layer,
    /// SummaryStyle shrinks back to IconStyle on the main layer. Timer rows never change style
    /// here, and any other style is left alone.
    /// </summary>
    private void setBaseItemUIView()
    {
        if (!_isTimerRow)
        {
            if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
            {
                Debug.Log("Show");
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                // The anchor is taken half the scaled width to the right and half the scaled
                // height down, then the new position is set back from it. Example: x 0, width 1,
                // scale 1 gives anchor 0.5; width 4 gives new x -1.5, so the row grows to the left
                // while y stays put. Z moves 0.1 closer.
                Vector3 cornerPosition = _baseItem.item.transform.position;
                cornerPosition = new Vector3(cornerPosition.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x,
                    cornerPosition.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
                _baseItem.item.size = new Vector3(_baseItem.item.size.x * 4, _baseItem.item.size.y);
                _baseItem.item.transform.position = new Vector3(cornerPosition.x - (_baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x),
                    cornerPosition.y + ((_baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y)), _baseItem.item.transform.position.z - 0.1f);
                _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                // The overlay camera gets _onOverlayEvent, which later collapses the buttons and
                // runs this method again to shrink the row.
                syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onOverlayEvent);
                _baseItem.Update();
            }
            else if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle)
            {
                Debug.Log("Hide");
                _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                // The reverse trace: x -1.5 with width 4 gives anchor 0.5; width 1 gives new x 0.
                // The row returns to where it was, and z moves back by 0.1.
                Vector3 cornerPosition = _baseItem.item.transform.position;
                cornerPosition = new Vector3(cornerPosition.x + _baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x,
                    cornerPosition.y - _baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y);
                _baseItem.item.size = new Vector3(_baseItem.item.size.x / 4, _baseItem.item.size.y);
                _baseItem.item.transform.position = new Vector3(cornerPosition.x - (_baseItem.item.size.x / 2 * _baseItem.item.transform.lossyScale.x),
                    cornerPosition.y + ((_baseItem.item.size.y / 2 * _baseItem.item.transform.lossyScale.y)), _baseItem.item.transform.position.z + 0.1f);
                _baseItem.Update();  
            }
        }
    }


}
