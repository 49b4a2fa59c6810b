/*
 * Drives a colour row built on a base row with children created in onAwake: a colour preset
 * button, a toggle switch, a 0–100 brightness slider and a text mesh that shows the brightness
 * number. onAwake must run before most other members, because they dereference those children; it
 * also hooks the base item's screen, layer, size and transparency callbacks, which mostly rerun
 * update_presentation. update_presentation lays the children out by visual style, then applies the
 * hide and disable states and updates the base row. Colour state is held in _colorValue,
 * _hslColorValue, _brightnessValue and _switchState; setColor, the slider, the numeric pad and
 * clicks update it, and the event fields report changes.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using syvelin;
using UnityEngine;
public class syvelinGui3dEveRowRGBProController : syvelinIGui3dEveRowRGBProController
{
    #region editor
    /// <summary>
    /// Base row that owns the GameObject; item, text, feedback bar, arrow and hide/disable state
    /// are forwarded to it, and every child is parented under its transform.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Stays null until onAwake creates it, like the switch and the slider below.
    /// </summary>
    syvelinIGui3dEveButtonPresetProController _color;
    syvelinIGui3dButtonProController _switch;
    /// <summary>
    /// onAwake replaces this instance with a new one, and only that one gets Init and Term.
    /// </summary>
    syvelinGui3dMeshText _intensityValue = new syvelinGui3dMeshText(0);
    syvelinIGui3dSliderProController oSlider;
    /// <summary>
    /// Exists only while the numeric pad is open: a long press on the slider handle in row style
    /// creates it, and closing or saving the pad destroys it and sets the field back to null.
    /// </summary>
    syvelinIGui3dEveNumericPadProController _numericPad;
    
    #endregion
    #region variables
    /// <summary>
    /// Last colour passed to setColor(Color32); its alpha is 255 unless the caller passed
    /// ignoreBrightness false.
    /// </summary>
    Color32 _colorValue = Color.white;
    bool _switchState;    
    /// <summary>
    /// Brightness as a whole number on the slider's 0–100 scale; the slider, the numeric pad and
    /// both setColor overloads write it.
    /// </summary>
    int _brightnessValue;
    /// <summary>
    /// The slider overwrites only L here; H and S change only through setColor(HSLColor).
    /// </summary>
    HSLColor _hslColorValue = new HSLColor(1, 1, 1);
    /// <summary>
    /// Holds the switch's off look (Icon, IconTextureSize, IconTextureOffset, IconTextureColor) and
    /// on look (the IconSelected fields); every switch redraw reads from it.
    /// </summary>
    IconModel _iconSwitch = new IconModel();
    
    syvelinGui3dEveRGBRowProEvent _onSwitchChangeValue;
    syvelinGui3dEveRGBRowProEvent _onColorPopUpClick;
    syvelinGui3dEveRGBRowProEvent _onBrightnessValueChange;
    /// <summary>
    /// When true, clicks on the switch or colour button skip the toggle and only raise
    /// _onClickComponentCallback, the colour long press does nothing, and the slider handle is not
    /// interactive.
    /// </summary>
    bool _isTimerMode;
    /// <summary>
    /// Set by DisableAllInteraction; while true, update_presentation does not change the
    /// interactivity of the colour button or the switch, so enabling or disabling the row does not
    /// undo it.
    /// </summary>
    bool _disableAllInteraction;
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

    #region Properties

    public Color32 GetColor
    {
        get { return _colorValue; }
    }

    public HSLColor GetHSLColor
    {
        get { return _hslColorValue; }
    }

    public List<Color32> presets
    {
        get { return _presetsColor; }
    }

    List<Color32> _presetsColor = new List<Color32>(12);

    /// <summary>
    /// Local z given to the numeric pad in row-style layout while the pad exists.
    /// </summary>
    float _zHeigthNumericPad = -0.2f;

    public syvelinGui3dEveRGBRowProEvent onSwitchChangeValue
    {
        get { return _onSwitchChangeValue; }
        set { _onSwitchChangeValue = value; }
    }

    public syvelinGui3dEveRGBRowProEvent onBrightnessValueChange
    {
        get { return _onBrightnessValueChange; }
        set { _onBrightnessValueChange = value; }
    }

    public bool SwitchValue
    {
        get { return _switchState; }
    }

    public float zHeigthNumericPad
    {
        get
        {
            return _zHeigthNumericPad;
        }
        set
        {
            _zHeigthNumericPad = value;
            // Reruns layout so an open pad picks up the new z at once.
            update_presentation();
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
            // The flag is stored before the slider is touched, so if the slider call throws (for
            // example before onAwake has created it) the mode is still recorded and the error is
            // only logged.
            try
            {
                _isTimerMode = value;
                oSlider.handler.item.isInteractive = !value;               
            }
            catch (System.Exception ex)
            {
                syvelin.Console.WriteLine("ERROR !!! " + ex.Message);
            }
        }
    }

    public syvelinGui3dEveRGBRowProEvent onColorPopUpClick
    {
        get { return _onColorPopUpClick; }
        set { _onColorPopUpClick = value; }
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

    /// <summary>
    /// Public entry point for callers that changed the base item's size or style and want the
    /// children laid out again.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #endregion

    float _zHeight;
    bool _isHide;
    bool _isDisable;

    public bool IsHide
    {
        get
        {
            return _isHide;
        }

        set
        {
            // Only a real change is passed on: first to the base row, then to a relayout.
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


    #endregion
    #region privates
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Moves each child onto the item's new layer, and the pad too while it is open, so they render
    /// with the row; previousLayer is not used.
    /// </summary>
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_numericPad != null)
            _numericPad.item.layer = oObj.layer;

        _color.item.layer = oSlider.item.layer = _intensityValue.gameObject.layer = _switch.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Called when the base item's transparency changes; copies the value to each child, and to the
    /// pad while it exists.
    /// </summary>
    void onTransparencyChanged(float transparency)
    {
        // In the disabled state children get the base opacity scaled by the skin's disable factor,
        // as a transparency; for example, transparency 0.2 with factor 0.5 gives 1 - (1 - 0.2) *
        // (1 - 0.5) = 0.6.
        if (_isDisable)
        {
            if (_numericPad != null)
                _numericPad.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);

            oSlider.item.transparency = _intensityValue.transparency = _switch.item.transparency = _color.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            if(_numericPad != null)
                _numericPad.item.transparency = transparency;

            oSlider.item.transparency = _intensityValue.transparency = _switch.item.transparency = _color.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Sets each child's size, position, scale, activity, transparency and interactivity outright
    /// from the base item's size and visual style, so it can run again after any change. It then
    /// updates the base row last, so the row draws with the finished state. Setters and callbacks
    /// throughout the class call it.
    /// </summary>
    void update_presentation()
    {

        switch (item.eVisualStyle)
        {            
            // Row layout: the switch sits at the right end with the colour button just left of it,
            // the slider runs along the bottom, and the label and brightness number sit around
            // them.
            case syvelinGui3dItem.EVisualStyle.RowStyle:
               
                Vector3 parent = _baseItem.item.size;
               
                if (!_switch.item.isActive)
                    _switch.item.isActive = true;
                
                // The switch is a square half as big as the row's shorter side; for example, a 4×1
                // row gives a 0.5×0.5 switch.
                if (_baseItem.item.size.x > _baseItem.item.size.y)
                    _switch.item.size = new UnityEngine.Vector3(parent.y / 2.0f, parent.y / 2.0f);
                else
                    _switch.item.size = new UnityEngine.Vector3(parent.x / 2.0f, parent.x / 2.0f);
                   
                // x leaves one switch width at the right edge (4×1 row: 4 − 0.5 = 3.5); the
                // existing z is kept.
                _switch.item.gameObject.transform.localPosition = new Vector3(parent.x - _switch.item.size.x, -((_baseItem.item.size.y / 2) - (_switch.item.size.y)) / 2, _switch.item.transform.localPosition.z);
                _switch.item.mesh.scale = new Vector3(0.75f, 0.75f);

                _color.item.size = _switch.item.size;
                // One more switch width to the left and level with the switch; for a 4×1 row, x =
                // 4 − 2 × 0.5 = 3.0.
                _color.item.gameObject.transform.localPosition = new Vector3(parent.x - _switch.item.size.x * 2, _switch.item.transform.localPosition.y, _color.item.transform.localPosition.z);
                _color.item.mesh.scale = new Vector3(0.6f, 0.6f);
                _color.item.mesh.Update();
                _color.secondImage.scale = new Vector3(0.6f, 0.6f);
                _color.secondImage.Update();

                if (!oSlider.item.isActive)
                    oSlider.item.isActive = true;

                // The slider is as wide as the row, 0.9 of the value
                // msUtility.CalculateHeightRow(0) returns in height, and sits half the row height
                // down.
                oSlider.item.size = new Vector3(_baseItem.item.size.x, msUtility.CalculateHeightRow(0) * 0.9f, _baseItem.item.size.z);
                oSlider.item.transform.localPosition = new Vector3(0, -(_baseItem.item.size.y / 2.0f), oSlider.item.transform.localPosition.z);

                _baseItem.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.4f, _color.item.size.y / 2);
                _baseItem.text.Update();

                if (!_intensityValue.gameObject.activeSelf)
                    _intensityValue.gameObject.SetActive(true);

                // The number's box covers the row width and its top half; the offset pulls it two
                // switch widths to the left, so with the UpperRight anchor set in onAwake it ends
                // before the colour button.
                _intensityValue.containerSize = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y / 2);
                _intensityValue.offset = new Vector3(-_switch.item.size.x * 2, -_color.item.size.y / 2 + _intensityValue.textBounds.size.y / 2);
                _intensityValue.Update();

                // The open pad is sized to the whole app screen, aligned to it, and then given the
                // configured z.
                if (_numericPad != null)
                {
                    _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                    _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
                }

                break;
            // Icon layout: only the colour button stays visible, as a square of the row height,
            // placed by half the row's spare width and height (3×1 row: 1×1 button at x = 1, y =
            // 0). Its scales come from the switch's current size, although the switch is hidden
            // here.
            case syvelinGui3dItem.EVisualStyle.IconStyle:


                _color.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _color.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _color.item.size.x) / 2, (_baseItem.item.size.y - _color.item.size.y) / 2, -0.001f);
                _color.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.6f);
                _color.secondImage.scale = msUtility.CalculateScale(_switch.item.size, 0.6f);

                if (_switch.item.isActive)
                    _switch.item.isActive = false;

                if (oSlider.item.isActive)
                    oSlider.item.isActive = false;

                if (_intensityValue.gameObject.activeSelf)
                    _intensityValue.gameObject.SetActive(false);                

                break;
            // Summary style uses the same layout as icon style.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                _color.item.size = new Vector3(_baseItem.item.size.y, _baseItem.item.size.y);
                _color.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _color.item.size.x) / 2, (_baseItem.item.size.y - _color.item.size.y) / 2, -0.001f);
                _color.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.6f);
                _color.secondImage.scale = msUtility.CalculateScale(_switch.item.size, 0.6f);

                if (_switch.item.isActive)
                    _switch.item.isActive = false;

                if (oSlider.item.isActive)
                    oSlider.item.isActive = false;

                if (_intensityValue.gameObject.activeSelf)
                    _intensityValue.gameObject.SetActive(false);


                break;
        }

        // Hiding marks the meshes of the colour button, its second image, the switch and the
        // slider as transparent; the brightness text is not changed here.
        if (_isHide)
        {
            _color.item.mesh.isTrasparent = true;
            _color.secondImage.isTrasparent = true;
            _switch.item.mesh.isTrasparent = true;
            oSlider.item.mesh.isTrasparent = true;
        }
        else
        {
            _color.item.mesh.isTrasparent = false;
            _color.secondImage.isTrasparent = false;
            _switch.item.mesh.isTrasparent = false;
            oSlider.item.mesh.isTrasparent = false;
        }

        // Disabled: the colour button and the switch take the base transparency faded by the
        // skin's disable factor, the slider's fill alpha drops to 0.5, and the slider and its
        // handle stop taking input.
        if (_isDisable)
        {
            _color.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            if (!_disableAllInteraction)
                _color.item.isInteractive = false;


            _switch.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            if (!_disableAllInteraction)
                _switch.item.isInteractive = false;


            oSlider.filledAreaColor = new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 0.5f);
            oSlider.item.isInteractive = false;
            oSlider.handler.item.isInteractive = false;

            if (!_disableAllInteraction)
                oSlider.item.isInteractive = false;


            _baseItem.IsDisable = _isDisable;
        }
        else
        {
            _color.item.transparency = _baseItem.item.transparency;
            if (!_disableAllInteraction)
                _color.item.isInteractive = true;

            _switch.item.transparency = _baseItem.item.transparency;
            if (!_disableAllInteraction)
                _switch.item.isInteractive = true;

            oSlider.filledAreaColor = new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 1);
            oSlider.item.isInteractive = true;
            // The handle stays locked while timer mode is on, even with the row enabled.
            oSlider.handler.item.isInteractive = !_isTimerMode;

            if (!_disableAllInteraction)
                oSlider.item.isInteractive = true;


            _baseItem.IsDisable = _isDisable;
        }

        _baseItem.item.eVisualStyle = this.item.eVisualStyle;
        _baseItem.Update();
    }

    #endregion
    #region public
    /// <summary>
    /// Must run once before the row is used. The base row wakes first, because item and text read
    /// from it; then the callbacks are hooked and the children are created under the base
    /// transform.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        
        _baseItem.item.mesh.textureSize = new Vector2(1, 2);
        _baseItem.ignoreTextOffset = true;       

        // Only its z, a small negative offset, is used: it is given to the children and stored in
        // _zHeight.
        Vector3 itemOtSpace = new Vector3(0, 0, -0.001f);

        _color = msFactory.CreateButtonPreset();
        _color.onGfxStateCallback += delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
        {

        };
        _color.item.name = "_color";
        // Turns on long presses for the colour button, which onLongDownCallback below handles.
        _color.longDown = true;      
        _color.item.gameObject.transform.parent = _baseItem.item.transform;
        _color.item.gameObject.transform.localPosition = new Vector3(_color.item.gameObject.transform.localPosition.x, _color.item.gameObject.transform.localPosition.y, itemOtSpace.z);
        _color.text.text = "";
        _color.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePresetTexture;
        _color.Update();
        // In row style a click on the colour button works like the switch: it flips the state,
        // redraws the icon and raises onSwitchChangeValue. In other styles it raises
        // onColorPopUpClick. In timer mode it only raises onClickComponentCallback.
        _color.onClickedCallback += 
            delegate(syvelinIGui3dEveButtonPresetProController sender)
        {
            if (!_isTimerMode)
            {
                if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    if (_onColorPopUpClick != null)
                        _onColorPopUpClick(this);
                }
                else
                {

                    _switchState = !_switchState;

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

                    if (_onSwitchChangeValue != null)
                        _onSwitchChangeValue(this);

                }
            }
            else if (_onClickComponentCallback != null)
                _onClickComponentCallback();
        };

        // A long press opens the colour pop-up only in row style, where a click toggles instead;
        // other styles already open it on click.
        _color.onLongDownCallback += 
            delegate(syvelinIGui3dEveButtonPresetProController sender)
        {
            if (!_isTimerMode)
            {
                if (_baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.RowStyle)
                    return;

                if (_onColorPopUpClick != null)
                    _onColorPopUpClick(this);
            }
         
        };

        _switch = syvelin.Unity.Gui.System.CreateButton();
        _switch.item.name = "_switch";
        _switch.item.gameObject.transform.parent = _baseItem.item.transform;

        _switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, itemOtSpace.z);

        _switch.text.text = "";
        _switch.toggle = true;
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;
        _switch.item.mesh.Update();

        _switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {

        };

        // Flips the state, redraws the icon to match it and tells the listener; in timer mode it
        // only forwards the click.
        _switch.onClickedCallback += 
            delegate(syvelinIGui3dButtonProController sender)
        {
            if (!_isTimerMode)
            {
                _switchState = !_switchState;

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

                if (_onSwitchChangeValue != null)
                    _onSwitchChangeValue(this);

            }
            else if (_onClickComponentCallback != null)
                _onClickComponentCallback();
        };


        // The slider runs from 0 to 100, matching _brightnessValue. Its own mesh has no texture
        // and a zero-alpha colour.
        oSlider = syvelin.Unity.Gui.System.CreateSlider();
        oSlider.item.name = "oSlider";
        oSlider.item.transform.parent = _baseItem.item.transform;
        oSlider.item.mesh.texture = null;
        oSlider.item.mesh.color = new Color(0, 0, 0, 0);
        oSlider.min = 0;
        oSlider.max = 100;
        // Runs on every slider change: it updates brightness, HSL lightness and the shown number.
        // Listeners are told only when the handle is released (onUpCallback), not on every step.
        oSlider.onChangeCallback +=
            delegate(syvelinIGui3dSliderProController sender)
        {
            // The cast truncates, so a slider value of 42.7 gives 42.
            _brightnessValue = (int)oSlider.value;
            _hslColorValue.L = oSlider.position;
           
            _intensityValue.text = _brightnessValue.ToString();
            _intensityValue.Update();
        };

        oSlider.handler.onUpCallback +=
            delegate(syvelinIGui3dButtonProController sender)
        {
            if (_onBrightnessValueChange != null)
                _onBrightnessValueChange(this);
        };

        oSlider.handler.longDown = true;
        // In row style, a long press on the handle opens a numeric pad for typing the brightness,
        // if none is open yet. The pad starts with the slider value passed through
        // syvelinMathUtility.RoundWithStep.
        oSlider.handler.onLongDownCallback +=
            delegate(syvelinIGui3dButtonProController handlerSender)
        {
            if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
            {
                if (_numericPad == null)
                {
                    _numericPad = msFactory.CreateEveNumericPad("_numPad");
                    _numericPad.SetText(syvelinMathUtility.RoundWithStep(oSlider.value, 1d, 1));
                    _numericPad.item.layer = _baseItem.item.layer;

                    // This first layout pass sizes and places the new pad before its own Update;
                    // the pass after that applies the final layout.
                    update_presentation();               

                    // Closing destroys the pad's GameObject and clears the field, so the next long
                    // press builds a new pad.
                    _numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                    {
                        UnityEngine.Object.Destroy(sender.item.gameObject);
                        _numericPad = null;
                    };


                    // On save the brightness and slider change only if the typed value is valid,
                    // but onBrightnessValueChange is raised either way, and then the pad is
                    // destroyed like on close.
                    _numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController sender)
                    {
                        bool bValid;
                        float brightness = (float)sender.GetValue(out bValid);

                        if (bValid)
                        {
                            // Truncates, so 55.9 becomes 55.
                            _brightnessValue = (int)brightness;
                            oSlider.SetValue(_brightnessValue);
                        }

                        if (_onBrightnessValueChange != null)
                            _onBrightnessValueChange(this);

                        UnityEngine.Object.Destroy(sender.item.gameObject);
                        _numericPad = null;
                    };

                    _numericPad.Update();
                    update_presentation();
                }
            }

        };


        // The text is created after the slider callbacks but before any user input can reach them;
        // its font size is 0.3 of the row height from msUtility.
        _intensityValue = new syvelinGui3dMeshText(0);
        _intensityValue.Init();
        _intensityValue.gameObject.name = "_intensityValue";
        _intensityValue.color = syvelinGui3dSystem.skin.textColor;
        _intensityValue.transform.parent = _baseItem.item.transform;
        _intensityValue.transform.localPosition = itemOtSpace;
        _intensityValue.anchor = TextAnchor.UpperRight;
        _intensityValue.overflow = false;
        _intensityValue.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _intensityValue.text = _brightnessValue.ToString();
        _intensityValue.Update();

        // zHeight reports the z offset given to the children.
        _zHeight = itemOtSpace.z;
    }


    /// <summary>
    /// Ends the brightness text first, then the base row, whose transform holds the other children.
    /// </summary>
    public void onDestroy()
    {
        _intensityValue.Term();
        _baseItem.onDestroy();
    }

    /// <summary>
    /// With ignoreBrightness true the alpha is forced to 255. The switch is off only when the
    /// incoming colour is all zero, alpha included. Brightness becomes the HSB brightness times
    /// 100, truncated (b 0.502 gives 50), and the colour button shows the stored colour converted
    /// to HSB and back.
    /// </summary>
    public void setColor(Color32 color, bool ignoreBrightness = true)
    {
        if (ignoreBrightness)
            _colorValue = new Color32(color.r, color.g, color.b, 255);
        else
            _colorValue = color;


        if (color.r == 0 && color.g == 0 && color.b == 0 && color.a == 0)
        {
            _switchState = false;
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switchState = true;
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }

        HSBColor h = new HSBColor(_colorValue);
        _brightnessValue = (int)(h.b * 100);
        oSlider.SetValue(_brightnessValue);

        _color.shadeAlpha = 0;
        _color.item.mesh.color =h.ToColor();
        _color.item.mesh.Update();
    }

    /// <summary>
    /// The switch is off only when H, S and L are all zero. Brightness is L times 100, truncated (L
    /// 0.75 gives 75). _colorValue is not changed, so GetColor and getColorWithBrightness still use
    /// the last Color32 that was set.
    /// </summary>
    public void setColor(HSLColor color)
    {
        _hslColorValue = color;

        if (_hslColorValue.H == 0 && _hslColorValue.S == 0 && _hslColorValue.L == 0)
        {
            _switchState = false;
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switchState = true;
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }


        _brightnessValue = (int)(_hslColorValue.L * 100);
        oSlider.SetValue(_brightnessValue);

        _color.shadeAlpha = 0;
        _color.item.mesh.color = HSLColor.HSLToColor32(_hslColorValue);
        _color.item.mesh.Update();
    }


    /// <summary>
    /// Returns the stored colour with its HSB brightness replaced by the slider's; for example,
    /// brightness 40 sets b to 0.4.
    /// </summary>
    public Color32 getColorWithBrightness()
    {
        HSBColor c = new HSBColor(_colorValue);
        c.b = _brightnessValue / 100f;

        return c.ToColor();
    }

    /// <summary>
    /// Redraws the switch with the new icon in its current on or off state.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _iconSwitch = icon;

        if (icon != null)
        {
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
    }

   /// <summary>
   /// Sets the flag and the interactivity of the base item, switch, colour button and slider at
   /// once; the slider handle is left as it is.
   /// </summary>
   public void DisableAllInteraction(bool value)
    {
        _disableAllInteraction = value;
        _baseItem.item.isInteractive = !value;
        _switch.item.isInteractive = !value;
        _color.item.isInteractive = !value;
        oSlider.item.isInteractive = !value;
    }

    /// <summary>
    /// The 0–100 brightness as a float, already truncated to a whole number.
    /// </summary>
    public float Brightness()
    {
        return _brightnessValue;
    }

    public IconModel GetIcon()
    {
        return _iconSwitch;
    }

    /// <summary>
    /// Sets the state and redraws the switch without raising onSwitchChangeValue, so callers can
    /// sync the row from outside without echoing the change back.
    /// </summary>
    public void SetSwitchState(bool value)
    {
        if (value)
        {
            _switchState = true;
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;
            _switch.item.mesh.Update();
        }
        else
        {
            _switchState = false;
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;
            _switch.item.mesh.Update();
        }

    }

    #endregion

}
