/*
 * Drives one settings row whose right-hand button shows a time interval as "YY/MM/DD hh:mm:ss"
 * text and, when not in timer mode, opens a picker popup on click. onAwake must run first: it
 * wires the base row's screen, layer, size and transparency callbacks and creates the value button
 * that the Value setter writes to. The screen and size callbacks, and the IsHide and IsDisable
 * setters, all lead to update_presentation, which lays out the button for the row's visual style
 * and sizes any open picker to the screen. Confirming the picker writes back through Value, closes
 * the popup and then raises onValueChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

using syvelin.Unity;
using Gui = syvelin.Unity.Gui;


public class syvelinGui3dEveRowTimeIntervalProController : syvelinIGui3dEveRowTimeIntervalProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The base row supplies the item, the label text and the row-level hide and disable state;
    /// this controller adds the value button as a child of that item.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinIGui3dButtonProController _textValue;
    private TimeIntervalModel _value = new TimeIntervalModel();
    /// <summary>
    /// Null whenever no picker popup is open; every path that opens or closes a picker destroys the
    /// old one and resets this to null.
    /// </summary>
    private syvelinIGui3dEveTimeIntervalPickerProController _timeIntervalPicker;
    /// <summary>
    /// Set once in onAwake to the same -0.001 z offset that is used for the value button's local
    /// position.
    /// </summary>
    private float _zHeight;
    private syvelinGui3dEveRowTimeIntervalProEvent _onValueChange;
    private bool _isHide = false;
    private bool _isDisable = false;
    /// <summary>
    /// When true, clicks on the value button open no picker; the flag is only read at click time,
    /// so changing it needs no relayout.
    /// </summary>
    private bool _isTimerMode = false;
    #region syvelinIGui3dEveRowLock Members
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public float zHeight { get { return _zHeight; } }

    public syvelinGui3dEveRowTimeIntervalProEvent onValueChange
    {
        get { return _onValueChange; }
        set { _onValueChange = value; }
    }
    public void Update()
    {
        update_presentation();
    }
    public TimeIntervalModel Value 
    { 
        get { return _value; } 
        // Requires onAwake to have run, since it writes to the value button's text. Each part is
        // zero-padded to two digits, e.g. 1 year, 2 months, 3 days, 4:05:06 gives "01/02/03
        // 04:05:06". Setting it here does not raise onValueChange; only a confirmed picker does.
        set 
        { 
            _value = value;
            _textValue.text.text = _value.Years.ToString("00")+"/"+_value.Months.ToString("00")+"/"+_value.Days.ToString("00")+
                                  " "+_value.Hours.ToString("00")+":"+_value.Minutes.ToString("00")+":"+_value.Seconds.ToString("00");

            _textValue.text.Update();
        } 
    }
    public bool IsHide
    {
        get
        {
            return _isHide;
        }
        // Acts only on a real change: the state goes to the base row, and update_presentation then
        // marks the value button's mesh transparent or not.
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
    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }
        // Uses the same change-only pattern as IsHide; update_presentation then fades the value
        // button by the skin's disable factor and makes it non-interactive.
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
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
    }
    #endregion

    /// <summary>
    /// Must run before any other member is used. The base row is initialised first because its item
    /// and text are configured and subscribed to here.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f);

        Vector3 localPosition = new Vector3(0, 0, -0.001f);

        // The value button is created here and parented to the row's item so it moves with the
        // row; all four corners are rounded with radius 0.01 at resolution 10.
        _textValue = syvelin.Unity.Gui.System.CreateButton();
        _textValue.item.gameObject.transform.parent = _baseItem.item.transform;
        _textValue.text.text = "";
        _textValue.text.anchor = TextAnchor.MiddleLeft;
        _textValue.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _textValue.text.overflow = false;
        _textValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDropDownColor;
        _textValue.item.mesh.texture = null;
        _textValue.item.mesh.cornerMask = (int)(syvelinGui3dMeshCornerMask.TopLeft | syvelinGui3dMeshCornerMask.TopRight | syvelinGui3dMeshCornerMask.BottomLeft | syvelinGui3dMeshCornerMask.BottomRight);
        _textValue.item.mesh.cornerRadius = 0.01f;
        _textValue.item.mesh.cornerResolution = 10;
        _textValue.item.mesh.Update();
        _textValue.onGfxStateCallback += (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) =>
        {
           
        };
        // Timer mode suppresses the picker; otherwise every click opens a fresh picker and
        // replaces any that is still open.
        _textValue.onClickedCallback += (syvelinIGui3dButtonProController sender) =>
        {
            if (!_isTimerMode)
            {
                OpenIntervalPickerPicker();
            }            
        };
       
        _zHeight = localPosition.z;
    }

    /// <summary>
    /// Any open picker is detached and destroyed before the base row, so no OK or cancel callback
    /// can run against a torn-down row.
    /// </summary>
    public void onDestroy()
    {
        if (_timeIntervalPicker != null)
        {
            _timeIntervalPicker.onOkCallback = null;
            _timeIntervalPicker.onCancelCallback = null;
            UnityEngine.Object.Destroy(_timeIntervalPicker.item.gameObject);
            _timeIntervalPicker = null;
        }
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Both the base item and the value button take the layer that the changed object now has.
        _textValue.item.layer = _baseItem.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Applied as given; the disable factor is only mixed in on the next run of
        // update_presentation.
        _textValue.item.transparency = transparency;
    }

    /// <summary>
    /// Rebuilds the value button's size, position and font from the base item's current size and
    /// visual style, then applies the hide and disable state and resizes any open picker.
    /// Everything is recomputed from current state on each call, so any caller can trigger it.
    /// </summary>
    private void update_presentation()
    {
        var childSize = _baseItem.item.size;

        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // RowStyle: the button takes half the row height and half the row width less
                    // four camera pixel widths, and sits at the right edge with the same gap. E.g.
                    // a row height of 0.2 gives a button height of 0.1 and y = -0.1 + 0.05 =
                    // -0.05.
                    _textValue.item.size = new Vector2(_baseItem.item.size.x / 2.0f - Gui.System.mainCamera.pixelSize.x * 4, _baseItem.item.size.y / 2.0f);
                    _textValue.item.gameObject.transform.localPosition = new Vector3(childSize.x - _textValue.item.size.x - Gui.System.mainCamera.pixelSize.x * 4,
                                                                                     -childSize.y / 2.0f + _textValue.item.size.y / 2,
                                                                                     -0.001f);
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.04f, 0, 0);
                    _textValue.text.Update();

                    // The label offset and the button width are passed with the row width to
                    // compute the base row's overflowScale before the label is redrawn.
                    List<float> offsetList = new List<float>();
                    offsetList.Add(_baseItem.text.offset.x);
                    offsetList.Add(_textValue.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // IconStyle: the button takes the full row size, so both centring offsets
                    // below work out to 0 and the button covers the row.
                    _textValue.item.size = childSize;
                    _textValue.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _textValue.item.size.x) / 2,
                                                                            -(_baseItem.item.size.y - _textValue.item.size.y) / 2,
                                                                            -0.001f);
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.04f, 0, 0);
                    _textValue.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    // SummaryStyle: the width comes from CalculateComponentSize for one component
                    // rather than half the row, and the button sits flush right with no pixel gap.
                    _textValue.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _textValue.item.gameObject.transform.localPosition = new Vector3(childSize.x - _textValue.item.size.x,
                                                                            -childSize.y / 2.0f + _textValue.item.size.y / 2,
                                                                            -0.001f);
                    _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1.7f);
                    _textValue.text.offset = new Vector3(msUtility.CalculateHeightRow(0.0f) * 0.04f, 0, 0);
                    _textValue.text.Update();

                    List<float> offsetList = new List<float>();
                    offsetList.Add(_baseItem.text.offset.x);
                    offsetList.Add(_textValue.item.size.x);
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(offsetList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
        }

        if (_isHide)
        {
            _textValue.item.mesh.isTrasparent = true;
        }
        else
        {
            _textValue.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            // Disabled fades by the skin's disable factor; e.g. row transparency 0.2 and factor
            // 0.5 gives 1-(1-0.2)*(1-0.5) = 0.6.
            _textValue.item.transparency = 1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _textValue.item.isInteractive = false;
        }
        else
        {
            _textValue.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _textValue.item.isInteractive = true;
        }

        // An open picker is stretched to the whole app screen, aligned with the current alignment
        // mode and placed at z -0.1, so it follows screen changes while it is open.
        if (_timeIntervalPicker != null)
        {
            _timeIntervalPicker.item.size = new Vector3(msScreen.AppWidth,
                                                        msScreen.AppHeight);
            _timeIntervalPicker.item.AlignToScreen(msScreen.AlignmentMode);
            _timeIntervalPicker.item.transform.localPosition = new Vector3(_timeIntervalPicker.item.transform.localPosition.x,
                                                                           _timeIntervalPicker.item.transform.localPosition.y,
                                                                           -0.1f);
            _timeIntervalPicker.Update();
        }
    }

    /// <summary>
    /// Any picker that is already open is detached and destroyed first, so only one exists at a
    /// time. The new picker starts from the current Value.
    /// </summary>
    private void OpenIntervalPickerPicker()
    {
        if (_timeIntervalPicker != null)
        {
            // Callbacks are cleared before Destroy because Unity only removes the object at the
            // end of the frame, and the old picker must not call back in the meantime.
            _timeIntervalPicker.onOkCallback = null;
            _timeIntervalPicker.onCancelCallback = null;            
            UnityEngine.Object.Destroy(_timeIntervalPicker.item.gameObject);
            _timeIntervalPicker = null;
        }

        _timeIntervalPicker = msFactory.CreateTimeIntervalPicker("_timeIntervalPicker");
        _timeIntervalPicker.Value = _value;
        _timeIntervalPicker.Update(); 
                
        // Cancel discards the picker without touching Value or raising onValueChange.
        _timeIntervalPicker.onCancelCallback += (syvelinIGui3dEveTimeIntervalPickerProController a) =>
        {
            
            if (_timeIntervalPicker != null)
            {
                _timeIntervalPicker.onOkCallback = null;
                _timeIntervalPicker.onCancelCallback = null;
                UnityEngine.Object.Destroy(_timeIntervalPicker.item.gameObject);
                _timeIntervalPicker = null;                
            }
        };
        _timeIntervalPicker.onOkCallback = (syvelinIGui3dEveTimeIntervalPickerProController s) =>
        {
            // Value is set through the property so the button text refreshes. onValueChange is
            // raised only after the picker is gone, so listeners see the new value and no open
            // popup.
            Value = _timeIntervalPicker.Value;

            _timeIntervalPicker.onOkCallback = null;
            _timeIntervalPicker.onCancelCallback = null;
            UnityEngine.Object.Destroy(_timeIntervalPicker.item.gameObject);
            _timeIntervalPicker = null;
            
            if (_onValueChange != null)
            {
                _onValueChange(this);
            }  
        };
        Gui.System.ShowLayerPopUp(_timeIntervalPicker);
        
    }
}
