/*
 * Builds and lays out a light-control row on top of a base row controller. The row holds a color
 * preset button, a toggle switch, a 0–100 brightness slider with a numeric readout, and a numeric
 * pad that opens on demand. onAwake must run before almost any other member, because it creates
 * the children, parents them under the base item and subscribes to its screen, layer, size and
 * transparency events. Clicks and slider releases update _switchState and the readout, then raise
 * the public event callbacks. update_presentation arranges the children for the current visual
 * style, reapplies hide and disable state, and finally refreshes the base row.
 */
using UnityEngine;
using syvelin.Unity;
using System;
using syvelin;


// Warning => ETouchLayer
using tTouchLayer = System.UInt32;
// Warning => ETouchLayer


public class syvelinGui3dEveRowHUEProController :
    syvelinIGui3dEveRowHUEProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// The wrapped row: item, text, feedback bar, arrow, hide and disable state are delegated to
    /// it, and its item's transform is the parent of every child created in onAwake.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Readout showing the slider value as a whole number; onAwake assigns a fresh instance and
    /// initializes it before use.
    /// </summary>
    syvelinGui3dMeshText _intensityValue = new syvelinGui3dMeshText( 0 );
    /// <summary>
    /// The child controls stay null until onAwake creates them, so properties and methods that
    /// touch them throw if called earlier.
    /// </summary>
    syvelinIGui3dEveButtonPresetProController _color = null;
    syvelinIGui3dButtonProController _switch = null;
    syvelinIGui3dSliderProController oSlider = null;
    /// <summary>
    /// Non-null only while a numeric pad is open; both pad callbacks set it back to null, and
    /// layout, layer and transparency code check it before touching the pad.
    /// </summary>
    syvelinIGui3dEveNumericPadProController _numericPad = null;
    /// <summary>
    /// The two switch appearances (Icon for off, IconSelected for on), each with texture, size,
    /// offset and color; SetIcon replaces it.
    /// </summary>
    IconModel _iconSwitch = new IconModel();
    //
    Color32 _colorValue = Color.white;
    /// <summary>
    /// On/off state of the light. Clicks flip it, setColor and SetSwitchState set it, and each
    /// change also swaps the switch mesh to the matching icon set.
    /// </summary>
    bool _switchState = false;
    syvelinGui3dEveHUERowProEvent _onSwitchChangeValue = null;
    syvelinGui3dEveHUERowProEvent _onColorPopUpClick = null;
    syvelinGui3dEveHUERowProEvent _onBrightnessValueChange = null;
    /// <summary>
    /// While true, clicks on the color button or switch no longer toggle or open the popup; they
    /// only raise _onClickComponentCallback.
    /// </summary>
    bool _isTimerMode = false;
    /// <summary>
    /// While true, update_presentation leaves every child's isInteractive untouched, so its
    /// disable/enable pass cannot undo DisableAllInteraction.
    /// </summary>
    bool _disableAllInteraction = false;
    HueLightType _lightType = HueLightType.RGB;
    /// <summary>
    /// Starts empty with room for 12 entries; presets returns this same list, so callers edit it in
    /// place.
    /// </summary>
    System.Collections.Generic.List<Color32> _presetsColor = new System.Collections.Generic.List<Color32>(12);
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    /// <summary>
    /// Set in onAwake to the z offset shared by the children, -0.001.
    /// </summary>
    float _zHeight = 0.0f;
    /// <summary>
    /// Local z the open numeric pad is moved to on each layout pass.
    /// </summary>
    float _zHeigthNumericPad = -0.2f;
    bool _isHide = false;
    bool _isDisable = false;

    // Methods
    //**************************************************************
    //**************************************************************
    public Color32 GetColor
    {
        get
        {
            return _colorValue;
        }
    }
    //**************************************************************
    //**************************************************************
    public System.Collections.Generic.List<Color32> presets
    {
        get
        {
            return _presetsColor;
        }
    }
    //**************************************************************
    //**************************************************************
    public syvelinGui3dEveHUERowProEvent onSwitchChangeValue
    {
        get
        {
            return _onSwitchChangeValue;
        }
        set
        {
            _onSwitchChangeValue = value;
        }
    }
    //**************************************************************
    //**************************************************************
    public syvelinGui3dEveHUERowProEvent onBrightnessValueChange
    {
        get
        {
            return _onBrightnessValueChange;
        }
        set
        {
            _onBrightnessValueChange = value;
        }
    }
    //**************************************************************
    //**************************************************************
    public void Update( )
    {
        // Public entry to rerun the full layout and state pass.
        update_presentation( );
    }
    //**************************************************************
    //**************************************************************
    public bool SwitchValue
    {
        get
        {
            return _switchState;
        }
    }
    //**************************************************************
    //**************************************************************
    public float zHeigthNumericPad
    {
        get
        {
            return _zHeigthNumericPad;
        }
        set
        {
            _zHeigthNumericPad = value;
            // Relayout right away so an open pad moves to the new z.
            update_presentation( );
        }
    }
    //**************************************************************
    //**************************************************************
    public bool isTimerMode
    {
        get
        {
            return _isTimerMode;
        }
        set
        {
            // _isTimerMode is assigned before the slider is touched, so if the slider does not
            // exist yet the flag still changes and only the exception is logged.
            try
            {
                _isTimerMode = value;

                // Only the slider handle is locked; the color and switch buttons stay clickable
                // but take the timer-mode branch of their click handlers.
                oSlider.handler.item.isInteractive = !value;
            }
            catch ( Exception pEx )
            {
                syvelin.Console.WriteLine( "ERROR !!! " + pEx.Message );
            }
        }
    }
    //**************************************************************
    //**************************************************************
    public HueLightType lightType
    {
        get
        {
            return _lightType;
        }
        set
        {
            _lightType = value;

            // RGB lights show the color button and White lights hide it; any other value leaves it
            // as it was.
            switch ( _lightType )
            {
                case HueLightType.RGB:
                    _color.item.isActive = true;
                    break;
                case HueLightType.White:
                    _color.item.isActive = false;
                    break;
            }
        }
    }
    //**************************************************************
    //**************************************************************
    public syvelinGui3dEveHUERowProEvent onColorPopUpClick
    {
        get
        {
            return _onColorPopUpClick;
        }
        set
        {
            _onColorPopUpClick = value;
        }
    }
    //**************************************************************
    //**************************************************************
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
    //**************************************************************
    //**************************************************************
    // IBaseController interface.
    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _baseItem;
        }
    }
    //**************************************************************
    //**************************************************************
    public syvelinIGui3dItem item
    {
        get
        {
            // Same object as _baseItem.item; update_presentation reads its eVisualStyle to choose
            // the layout.
            return _baseItem.item;
        }
    }
    //**************************************************************
    //**************************************************************
    public syvelinIGui3dMeshText text
    {
        get
        {
            return _baseItem.text;
        }
    }
    //**************************************************************
    //**************************************************************
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }
    //**************************************************************
    //**************************************************************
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
    //**************************************************************
    //**************************************************************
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
    //**************************************************************
    //**************************************************************
    public bool IsHide
    {
        get
        {
            return _isHide;
        }
        set
        {
            // Acts only on a real change: the base row is updated, then the layout pass sets
            // isTrasparent on the child meshes.
            if ( _isHide != value )
            {
                _isHide = value;

                _baseItem.IsHide = value;

                update_presentation( );
            }
        }
    }
    //**************************************************************
    //**************************************************************
    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }
        set
        {
            // Acts only on a real change; the layout pass then dims the children and sets their
            // interactivity unless DisableAllInteraction is active.
            if ( _isDisable != value )
            {
                _isDisable = value;

                _baseItem.IsDisable = value;

                update_presentation( );
            }
        }
    }
    //**************************************************************  
    //**************************************************************
    public void onAwake( MonoBehaviour behaviour )
    {
        // The base row must wake first, because its item is both the source of the events
        // subscribed below and the parent of every child.
        _baseItem.onAwake( behaviour );

        // These handlers keep the children in step when the row's screen, layer, size or
        // transparency changes.
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.item.mesh.textureSize = new Vector2( 1.0f, 2.0f );

        _baseItem.ignoreTextOffset = true;

        // Shared local offset; its z places each child just off the row's plane and is also stored
        // in _zHeight.
        Vector3 _pos = new Vector3( 0, 0, -0.001f );
        _color = msFactory.CreateButtonPreset( );

        // Empty handler for the color button's gfx state changes.
        _color.onGfxStateCallback += delegate ( syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState )
        {
            return;
        };

        _color.item.name = "_color";
        // Enables the long-press notification used by the popup handler below.
        _color.longDown = true;

        _color.item.gameObject.transform.parent = _baseItem.item.transform;

        // Keeps the button's current x and y and changes only z; update_presentation sets the
        // final x and y.
        _color.item.gameObject.transform.localPosition = new Vector3( _color.item.gameObject.transform.localPosition.x,
                                                                      _color.item.gameObject.transform.localPosition.y,
                                                                      _pos.z );

        // Empty label so the button shows only its preset texture and color.
        _color.text.text = "";

        _color.item.mesh.texture = syvelin.Unity.Gui.System.skin.evePresetTexture;

        _color.Update( );

        // In RowStyle a tap on the color swatch toggles the light exactly like the switch does; in
        // other styles it asks for the color popup. In timer mode both paths are replaced by
        // _onClickComponentCallback.
        _color.onClickedCallback += delegate ( syvelinIGui3dEveButtonPresetProController sender )
        {
            if ( _isTimerMode == false )
            {
                if ( item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle )
                {
                    _switchState = !_switchState;

                    if ( _switchState == true )
                    {
                        _switch.item.mesh.texture = _iconSwitch.IconSelected;
                        _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                        _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                        _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;

                        _switch.item.mesh.Update( );
                    }
                    else
                    {
                        _switch.item.mesh.texture = _iconSwitch.Icon;
                        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                        _switch.item.mesh.color = _iconSwitch.IconTextureColor;

                        _switch.item.mesh.Update( );
                    }

                    if ( _onSwitchChangeValue != null )
                    {
                        _onSwitchChangeValue( this );
                    }
                }
                else
                {
                    if ( _onColorPopUpClick != null )
                    {
                        _onColorPopUpClick( this );
                    }
                }
            }
            else
            {
                if ( _onClickComponentCallback != null )
                {
                    _onClickComponentCallback.Invoke( );
                }
            }
        };

        // Long press opens the color popup only in RowStyle outside timer mode; in every other
        // case it is ignored.
        _color.onLongDownCallback += delegate ( syvelinIGui3dEveButtonPresetProController sender )
        {
            if ( _isTimerMode == false )
            {
                if ( item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle )
                {
                    if ( _onColorPopUpClick != null )
                    {
                        _onColorPopUpClick( this );
                    }
                }
            }
        };

        // The on/off switch, a toggle button drawn with the icons from _iconSwitch.
        _switch = syvelin.Unity.Gui.System.CreateButton( );

        _switch.item.name = "_switch";

        _switch.item.gameObject.transform.parent = _baseItem.item.transform;

        _switch.item.gameObject.transform.localPosition = new Vector3( _switch.item.gameObject.transform.localPosition.x,
                                                                      _switch.item.gameObject.transform.localPosition.y,
                                                                      _pos.z );

        _switch.text.text = "";

        _switch.toggle = true;

        // Starts with the off icon, matching the initial _switchState of false.
        _switch.item.mesh.texture = _iconSwitch.Icon;
        _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
        _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
        _switch.item.mesh.color = _iconSwitch.IconTextureColor;

        _switch.item.mesh.Update( );


        // Assigning with = replaces any handler already attached to the switch's gfx state
        // callback with one that does nothing.
        _switch.onGfxStateCallback = delegate ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
        {
            return;
        };

        // Flips _switchState, redraws the matching icon and notifies _onSwitchChangeValue. In
        // timer mode the state stays unchanged and only _onClickComponentCallback runs.
        _switch.onClickedCallback += delegate ( syvelinIGui3dButtonProController sender )
        {
            if ( _isTimerMode == false )
            {
                _switchState = !_switchState;

                if ( _switchState == true )
                {
                    _switch.item.mesh.texture = _iconSwitch.IconSelected;
                    _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;

                    _switch.item.mesh.Update( );
                }
                else
                {
                    _switch.item.mesh.texture = _iconSwitch.Icon;
                    _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                    _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                    _switch.item.mesh.color = _iconSwitch.IconTextureColor;

                    _switch.item.mesh.Update( );
                }

                if ( _onSwitchChangeValue != null )
                {
                    _onSwitchChangeValue( this );
                }
            }
            else
            {
                if ( _onClickComponentCallback != null )
                {
                    _onClickComponentCallback.Invoke( );
                }
            }
        };

        // Brightness slider, parented to the row and laid out in its lower half by
        // update_presentation.
        oSlider = syvelin.Unity.Gui.System.CreateSlider( );

        oSlider.item.name = "oSlider";

        oSlider.item.transform.parent = _baseItem.item.transform;

        // No texture and a fully transparent color, so the slider's own mesh draws nothing.
        oSlider.item.mesh.texture = null;
        oSlider.item.mesh.color = new Color( 0f, 0f, 0f, 0f );
        // The 0–100 range matches setColor, which stores HSB brightness times 100.
        oSlider.min = 0;
        oSlider.max = 100.0f;

        // While dragging, only the readout changes: Convert.ToInt32 rounds, so 42.6 shows 43, and
        // a midpoint such as 42.5 rounds to the even 42.
        oSlider.onChangeCallback += delegate ( syvelinIGui3dSliderProController sender )
        {
            _intensityValue.text = Convert.ToInt32( oSlider.value ).ToString( );
            _intensityValue.Update( );
        };

        // Listeners hear about brightness once, when the handle is released, rather than on every
        // step of the drag.
        oSlider.handler.onUpCallback += delegate ( syvelinIGui3dButtonProController sender )
        {
            if ( _onBrightnessValueChange != null )
            {
                _onBrightnessValueChange( this );
            }
        };

        // Long press on the handle opens the numeric pad below.
        oSlider.handler.longDown = true;

        oSlider.handler.onLongDownCallback += delegate( syvelinIGui3dButtonProController handler )
        {
            if ( item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle )
            {
                // At most one pad exists at a time; a long press while one is open does nothing.
                if ( _numericPad == null )
                {
                    _numericPad = msFactory.CreateEveNumericPad( "_numPad" );
                    _numericPad.SetText( syvelinMathUtility.RoundWithStep( oSlider.value, 1.0, 1 ) );

                    // Renders on the row's layer; onLayerChanged keeps this in sync while the pad
                    // stays open.
                    _numericPad.item.layer = _baseItem.item.layer;

                    // Sizes the new pad to the whole app screen and places it at
                    // _zHeigthNumericPad.
                    update_presentation( );

                    // Closing destroys the pad object and clears the field, so the next long press
                    // builds a new pad.
                    _numericPad.onCloseNumericPad = delegate ( syvelinIGui3dEveNumericPadProController sender )
                    {
                        GameObject.Destroy( sender.item.gameObject );
                        _numericPad = null;
                    };

                    // Saving applies the entered value only when the pad reports a valid parse.
                    _numericPad.onSaveNumericPad = delegate ( syvelinIGui3dEveNumericPadProController sender )
                    {
                        bool _result;

                        float _val = (float)sender.GetValue( out _result );

                        if ( _result == true )
                        {
                            oSlider.SetValue( _val );
                        }

                        // Calls the handle's release callback directly, so
                        // _onBrightnessValueChange fires just as for a drag, even when the value
                        // was rejected.
                        if ( oSlider.handler.onUpCallback != null )
                        {
                            oSlider.handler.onUpCallback( oSlider.handler );
                        }

                        GameObject.Destroy( sender.item.gameObject );
                        _numericPad = null;
                    };

                    _numericPad.Update( );

                    update_presentation( );
                }
            }
        };

        // -----------

        _intensityValue = new syvelinGui3dMeshText( 0 );
        // Init must run before the gameObject and transform members below are used.
        _intensityValue.Init( );
        _intensityValue.gameObject.name = "_intensityValue";
        _intensityValue.color = syvelinGui3dSystem.skin.textColor;
        _intensityValue.transform.parent = _baseItem.item.transform;
        _intensityValue.transform.localPosition = _pos;
        // Anchored at the upper right, so the offset set in update_presentation measures leftward
        // from the right edge of its container.
        _intensityValue.anchor = TextAnchor.UpperRight;
        _intensityValue.overflow = false;
        // Font size is 30% of a standard row height.
        _intensityValue.fontSize = msUtility.CalculateHeightRow( 0 ) * 0.3f;
        // The (int) cast truncates, so 42.6 first shows 42, while the change handler above rounds
        // it to 43.
        _intensityValue.text = ( (int)oSlider.value ).ToString( );
        _intensityValue.Update( );

        // Exposes the children's z offset through zHeight.
        _zHeight = _pos.z;

        // -----------
    }
    //**************************************************************  
    //**************************************************************
    public void onDestroy( )
    {
        // Releases the readout, then hands cleanup to the base row.
        _intensityValue.Term( );
        _baseItem.onDestroy( );
    }
    //**************************************************************
    //**************************************************************
    void onScreenChanged( float w, float h )
    {
        // The numeric pad's size depends on the app screen size, so a screen change needs a full
        // relayout.
        update_presentation( );
    }
    //**************************************************************
    //**************************************************************
    void onLayerChanged( GameObject oObj, int previousLayer )
    {
        // Moves an open pad to the row's new layer.
        if ( _numericPad != null )
        {
            _numericPad.item.layer = oObj.layer;
        }

        // The chained assignment copies oObj.layer into the slider, color button, switch and
        // readout alike.
        _intensityValue.gameObject.layer = _switch.item.layer = oSlider.item.layer = _color.item.layer = oObj.layer;
    }
    //**************************************************************
    //**************************************************************
    void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
    {
        update_presentation( );
    }
    //**************************************************************
    //**************************************************************
    void onTransparencyChanged( float transparency )
    {
        if ( _isDisable )
        {
            if ( _numericPad != null )
            {
                // Disabled children are dimmed by the skin's disableFactor; for example factor 0.5
                // with transparency 0.2 gives 0.6. The incoming opacity is scaled here, while the
                // enabled branch passes it through unchanged.
                _numericPad.item.transparency = 1.0f - ( 1.0f - transparency ) * ( 1.0f - syvelin.Unity.Gui.System.skin.disableFactor );
            }

            // The chained assignment applies one dimmed value to the slider, switch, color button
            // and readout.
            _intensityValue.transparency = _color.item.transparency = _switch.item.transparency = oSlider.item.transparency = 1.0f - ( 1.0f - transparency ) * ( 1.0f - syvelin.Unity.Gui.System.skin.disableFactor );
        }
        else
        {
            if ( _numericPad != null )
            {
                _numericPad.item.transparency = transparency;
            }

            _intensityValue.transparency = _color.item.transparency = _switch.item.transparency = oSlider.item.transparency = transparency;
        }
    }
    //**************************************************************
    //**************************************************************
    void update_presentation( )
    {
        // Each style decides which children are shown and where they go; the hide and disable pass
        // after the switch applies to every style.
        switch ( item.eVisualStyle )
        {
            // ---------------------------------------------------------
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                // Layout example for a 4 x 1 row: the switch becomes 0.5 x 0.5 at (3.5, 0), the
                // color button goes to x = 3, and the slider sits at y = -0.5.
                Vector3 _size = _baseItem.item.size;

                if ( _switch.item.isActive == false )
                {
                    _switch.item.isActive = true;
                }

                // The switch is a square half the row's shorter side, so a 4 x 1 row gets 0.5 x
                // 0.5.
                if ( _baseItem.item.size.x > _baseItem.item.size.y )
                {
                    _switch.item.size = new Vector3( _size.y / 2.0f, _size.y / 2.0f );
                }
                else
                {
                    _switch.item.size = new Vector3( _size.x / 2.0f, _size.x / 2.0f );
                }

                // Right-aligned: x = row width - switch width. y = -(height/2 - switch height)/2,
                // which is 0 when the switch fills half the row height.
                _switch.item.gameObject.transform.localPosition = new Vector3( ( _size.x - _switch.item.size.x ),
                                                                               -( _baseItem.item.size.y / 2.0f - _switch.item.size.y ) / 2.0f,
                                                                               _switch.item.transform.localPosition.z );
                _switch.item.mesh.scale = new Vector3( 0.75f, 0.75f );

                _color.item.size = _switch.item.size;
                // The color button gets the switch's size and sits one switch width to its left,
                // on the same y.
                _color.item.gameObject.transform.localPosition = new Vector3( ( _size.x - _switch.item.size.x * 2.0f ),
                                                                                _switch.item.transform.localPosition.y,
                                                                                _color.item.transform.localPosition.z );

                _color.item.mesh.scale = new Vector3( 0.6f, 0.6f );
                _color.item.mesh.Update( );

                _color.secondImage.scale = new Vector3( 0.6f, 0.6f );
                _color.secondImage.Update( );

                if ( oSlider.item.isActive == false )
                {
                    oSlider.item.isActive = true;
                }

                // Slider spans the full row width at 0.9 of a standard row height, placed at minus
                // half the row height, in the lower half.
                oSlider.item.size = new Vector3( _baseItem.item.size.x, msUtility.CalculateHeightRow( 0 ) * 0.9f, _baseItem.item.size.z );
				oSlider.item.transform.localPosition = new Vector3( 0, -( _baseItem.item.size.y / 2.0f ), oSlider.item.transform.localPosition.z );

                // Moves the title right by 0.4 row heights and up by half the color button's
                // height, into the upper half.
                _baseItem.text.offset = new Vector3( msUtility.CalculateHeightRow( 0 ) * 0.4f, _color.item.size.y / 2.0f );
                _baseItem.text.Update( );

                if ( _intensityValue.gameObject.activeSelf == false )
                {
                    _intensityValue.gameObject.SetActive( true );
                }

                // Readout box covers the upper half of the row; the x offset of two switch widths
                // keeps its right-anchored text left of the color button.
                _intensityValue.containerSize = new Vector3( _baseItem.item.size.x, _baseItem.item.size.y / 2.0f );
                _intensityValue.offset = new Vector3( -_switch.item.size.x * 2.0f, -_color.item.size.y / 2.0f + _intensityValue.textBounds.size.y / 2.0f );
                _intensityValue.Update( );

                if ( _numericPad != null )
                {
                    // The pad covers the whole app screen, is aligned with the screen mode, and
                    // keeps only its z from _zHeigthNumericPad.
                    _numericPad.item.size = new Vector3( msScreen.AppWidth, msScreen.AppHeight );
                    _numericPad.item.AlignToScreen( msScreen.AlignmentMode );
                    _numericPad.item.transform.localPosition = new Vector3( _numericPad.item.transform.localPosition.x,
                                                                            _numericPad.item.transform.localPosition.y,
                                                                            _zHeigthNumericPad );
                }

                break;
            // ---------------------------------------------------------
            case syvelinGui3dItem.EVisualStyle.IconStyle:

                // Only the color button remains, as a square of the row's height centered in the
                // row; a 3 x 1 row puts it at (1, 0).
                _color.item.size = new Vector3( _baseItem.item.size.y, _baseItem.item.size.y );

                _color.item.gameObject.transform.localPosition = new Vector3( ( _baseItem.item.size.x - _color.item.size.x ) / 2.0f,
                                                                               ( _baseItem.item.size.y - _color.item.size.y ) / 2.0f,
                                                                               -0.001f );

                // The scale is computed from the switch's size, which keeps whatever the last
                // RowStyle layout gave it.
                _color.item.mesh.scale = msUtility.CalculateScale( _switch.item.size, 0.6f );

                _color.secondImage.scale = msUtility.CalculateScale( _switch.item.size, 0.6f );

                // Hides the switch, slider and readout; the next RowStyle layout turns them back
                // on.
                if ( _switch.item.isActive == true )
                {
                    _switch.item.isActive = false;
                }

                if ( oSlider.item.isActive == true )
                {
                    oSlider.item.isActive = false;
                }

                if ( _intensityValue.gameObject.activeSelf == true )
                {
                    _intensityValue.gameObject.SetActive( false );
                }

                break;

            // ---------------------------------------------------------
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:

                // Same layout as IconStyle: a centered square color button, with switch, slider
                // and readout hidden.
                _color.item.size = new Vector3( _baseItem.item.size.y, _baseItem.item.size.y );

                _color.item.gameObject.transform.localPosition = new Vector3( ( _baseItem.item.size.x - _color.item.size.x ) / 2.0f,
                                                                               ( _baseItem.item.size.y - _color.item.size.y ) / 2.0f,
                                                                               -0.001f );

                _color.item.mesh.scale = msUtility.CalculateScale( _switch.item.size, 0.6f );

                _color.secondImage.scale = msUtility.CalculateScale( _switch.item.size, 0.6f );

                if ( _switch.item.isActive == true )
                {
                    _switch.item.isActive = false;
                }

                if ( oSlider.item.isActive == true )
                {
                    oSlider.item.isActive = false;
                }

                if ( _intensityValue.gameObject.activeSelf == true )
                {
                    _intensityValue.gameObject.SetActive( false );
                }

                break;
        }

        // ---------------------------------------------------------
        // ---------------------------------------------------------
        if ( _isHide == true )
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

        // Disabled children use the same dimming formula as onTransparencyChanged, applied here to
        // the base item's current transparency; base 0 with disableFactor 0.3 gives 0.3.
        if ( _isDisable == true )
        {
            _color.item.transparency = 1.0f - ( 1.0f - _baseItem.item.transparency ) * ( 1.0f - syvelin.Unity.Gui.System.skin.disableFactor );

            if ( _disableAllInteraction == false )
            {
                _color.item.isInteractive = false;
            }

            _switch.item.transparency = 1.0f - ( 1.0f - _baseItem.item.transparency ) * ( 1.0f - syvelin.Unity.Gui.System.skin.disableFactor );

            if ( _disableAllInteraction == false )
            {
                _switch.item.isInteractive = false;
            }

            oSlider.item.transparency = 1.0f - ( 1.0f - _baseItem.item.transparency ) * ( 1.0f - syvelin.Unity.Gui.System.skin.disableFactor );

            if ( _disableAllInteraction == false )
            {
                oSlider.item.isInteractive = false;
            }

            // Both branches push the disable state to the base row before it redraws.
            _baseItem.IsDisable = _isDisable;
        }
        else
        {
            _color.item.transparency = _baseItem.item.transparency;

            if ( _disableAllInteraction == false )
            {
                _color.item.isInteractive = true;
            }

            _switch.item.transparency = _baseItem.item.transparency;

            if ( _disableAllInteraction == false )
            {
                _switch.item.isInteractive = true;
            }

            oSlider.item.transparency = _baseItem.item.transparency;

            if ( _disableAllInteraction == false )
            {
                oSlider.item.isInteractive = true;
            }

            _baseItem.IsDisable = _isDisable;
        }

        // item is _baseItem.item, so this writes back the style read at the top; the base row then
        // redraws last, after every child is placed.
        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update( );
    }
    //**************************************************************
    //**************************************************************
    public void setColor( Color32 color, bool ignoreBrightness = true )
    {
        // Opaque copy of the input, used only for the color button's hue and saturation.
        Color32 _color32 = new Color32( color.r, color.g, color.b, 255 );

        // Only fully transparent black (0,0,0,0) turns the switch off; any other color, including
        // opaque black (0,0,0,255), turns it on.
        if ( color.r == 0 && color.g == 0 && color.b == 0 && color.a == 0 )
        {
            _switchState = false;
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;

            _switch.item.mesh.Update( );
        }
        else
        {
            _switchState = true;
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;

            _switch.item.mesh.Update( );
        }

        // The HSB brightness of the input sets the slider (b 0.5 gives 50) and the button's
        // shadeAlpha, which Brightness returns.
        HSBColor _hsbColor = new HSBColor( color );

        oSlider.SetValue( _hsbColor.b * 100.0f );
        _color.shadeAlpha = _hsbColor.b;

        // The swatch shows hue and saturation at full brightness, so a dim input color still shows
        // its hue.
        HSBColor _color32HSB = new HSBColor( _color32 );

        _color32HSB.b = 1.0f;

        _color.item.mesh.color = _color32HSB.ToColor( );
        _color.item.mesh.Update( );

        // With ignoreBrightness true, GetColor returns the full-brightness swatch color; otherwise
        // it returns the input exactly, alpha included.
        if ( ignoreBrightness == true )
        {
            _colorValue = _color.item.mesh.color;
        }
        else
        {
            _colorValue = color;
        }
    }
    //**************************************************************
    //**************************************************************
    public Color32 getBrightness( )
    {
        // Rebuilds a color from the swatch's hue and saturation, using oSlider.position rather
        // than oSlider.value as the HSB brightness.
        HSBColor _hsbColor = new HSBColor( _color.item.mesh.color );

        _hsbColor.b = oSlider.position;

        Color32 _brightnessColor = _hsbColor.ToColor( );

        return _brightnessColor;
    }
    //**************************************************************
    //**************************************************************
    public void SetIcon( IconModel icon )
    {
        // A null icon is stored, but the switch mesh is left as it is.
        _iconSwitch = icon;

        if ( icon != null )
        {
            if ( _switchState == true )
            {
                _switch.item.mesh.texture = _iconSwitch.IconSelected;
                _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;

                _switch.item.mesh.Update( );
            }
            else
            {
                _switch.item.mesh.texture = _iconSwitch.Icon;
                _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
                _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
                _switch.item.mesh.color = _iconSwitch.IconTextureColor;

                _switch.item.mesh.Update( );
            }
        }
    }
    //**************************************************************
    //**************************************************************
    public void DisableAllInteraction( bool value ) 
    {
        // Sets the flag first so later layout passes leave interactivity alone. Passing false
        // makes every child interactive at once, even while the row is disabled, until the next
        // layout pass applies the disable state.
        _disableAllInteraction = value;

        item.isInteractive = !value;

        _switch.item.isInteractive = !value;
        _color.item.isInteractive = !value;
        oSlider.item.isInteractive = !value;
    }
    //**************************************************************
    //**************************************************************
    public float Brightness( )
    {
        // Returns the brightness stored by setColor; slider drags handled here do not change it.
        return _color.shadeAlpha;
    }
    //**************************************************************
    //**************************************************************
    public IconModel GetIcon( )
    {
        return _iconSwitch;
    }
    //**************************************************************
    //**************************************************************
    public void SetSwitchState( bool value )
    {
        // Sets the state and redraws the icon without raising _onSwitchChangeValue, unlike a
        // click.
        if ( value == true )
        {
            _switchState = true;
            _switch.item.mesh.texture = _iconSwitch.IconSelected;
            _switch.item.mesh.textureSize = _iconSwitch.IconSelectedTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconSelectedTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconSelectedTextureColor;

            _switch.item.mesh.Update( );
        }
        else
        {
            _switchState = false;
            _switch.item.mesh.texture = _iconSwitch.Icon;
            _switch.item.mesh.textureSize = _iconSwitch.IconTextureSize;
            _switch.item.mesh.textureOffset = _iconSwitch.IconTextureOffset;
            _switch.item.mesh.color = _iconSwitch.IconTextureColor;

            _switch.item.mesh.Update( );
        }
    }
}
