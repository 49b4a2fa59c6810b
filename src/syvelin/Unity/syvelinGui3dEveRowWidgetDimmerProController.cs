/*
 * Builds a dimmer row out of a base row plus a toggle switch, a slider and a value label, which
 * onAwake creates as child objects and which therefore needs to run first. update_presentation
 * lays the children out for the row's visual style (row, icon or summary) and applies hide,
 * disable and timer state. The base item's screen, size, layer and transparency events keep the
 * children in step. A switch long press in map style expands an icon row threefold into summary
 * style on the overlay layer, and closing the overlay shrinks it back. A long press on the slider
 * handle in row style opens a numeric pad that feeds the slider.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    [Serializable]
    public class syvelinGui3dEveRowWidgetDimmerProController : syvelinIGui3dEveRowWidgetDimmerProController, syvelinIGui3dBaseController
    {
        private syvelinIGui3dButtonProController _switch;
        private syvelinIGui3dSliderProController oSlider;
        private syvelinIGui3dTextProController _textValue;
        private syvelinIGui3dEveNumericPadProController _numericPad;
        /// <summary>
        /// The base row is created along with the controller and wraps the item that every size,
        /// style, layer and transparency below is read from; its onAwake must run before anything
        /// touches item.
        /// </summary>
        private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
        /// <summary>
        /// Both icons start as empty models, so GetIcons returns two non-null entries until SetIcon
        /// is handed nulls.
        /// </summary>
        private IconModel _iconOn = new IconModel();
        private IconModel _iconOff = new IconModel();
        /// <summary>
        /// _editMode is true only between the switch long press that expands the row into summary
        /// style and the collapse that follows. _isTimerMode gates switch toggling, slider
        /// callbacks and the expand gesture.
        /// </summary>
        bool _editMode, _isHide, _isDisable, _isTimerMode;



        /// <summary>
        /// Returns the off icon first and the on icon second, matching SetIcon's parameter order;
        /// an entry is null if SetIcon was given null for it.
        /// </summary>
        public List<IconModel> GetIcons() {
            List<IconModel> lst = new List<IconModel>();
            lst.Add(_iconOff);
            lst.Add(_iconOn);
            return lst;
        }

        public bool IsHide
        {
            set
            {
                // The change check keeps repeated assignments from laying the row out again; a
                // real change is passed to the base row before the children are refreshed.
                if (_isHide != value)
                {
                    _isHide = value;
                    _baseItem.IsHide = value;
                    update_presentation();
                }
            }
            get
            {
                return _isHide;
            }
        }

        public bool IsDisable
        {
            set
            {
                // Only a change is acted on; update_presentation then dims the label and switch
                // and locks the slider, handle and switch.
                if (_isDisable != value)
                {
                    _isDisable = value;
                    _baseItem.IsDisable = value;
                    update_presentation();
                }
            }
            get
            {
                return _isDisable;
            }
        
        }

        public bool isTimerMode
        {
            set
            {
                // Only the slider handle's interactivity changes here, with no relayout, and
                // oSlider must already exist, so onAwake has to run first; update_presentation
                // reapplies the same rule later as !_isTimerMode while the row is enabled.
                _isTimerMode = value;
                if (value)
                    oSlider.handler.item.isInteractive = false;
                else
                    oSlider.handler.item.isInteractive = true; 
                
            }
            get
            {
                return _isTimerMode;
            }
        }

        private int _digits = 0;
        private float _zHeigthNumericPad = -0.2f;
        private string _suffix = "";


        public float zHeigthNumericPad
        {
            set
            {
                // The relayout moves an open numeric pad to the new z at once.
                _zHeigthNumericPad = value;
                update_presentation();
            }

            get
            {
                return _zHeigthNumericPad;
            }
        }

        public string suffix
        {
            set
            {
                // Read only when SetSliderValue formats the label; the text already shown is not
                // redrawn by this setter.
                _suffix = value;
            }

            get
            {
                return _suffix;
            }
        }

        public int digits
        {
            set
            {
                // Decimal places for Math.Round in SetSliderValue and when seeding the numeric
                // pad; Math.Round accepts 0 to 15 and throws outside that range.
                _digits = value;
            }

            get
            {
                return _digits;
            }
        }

        public float min
        {
            set
            {
                // min, max and step live on the slider itself, so these accessors need onAwake to
                // have created it.
                oSlider.min = value;
            }
            get
            {
                return oSlider.min;
            }
        
        }

        public float max
        {
            set
            {
                oSlider.max = value;
            }
            get
            {
                return oSlider.max;
            }
        }

        public float step
        {
            set
            {
                oSlider.step = value;
            }
            get
            {
                return oSlider.step;
            }

        }
        /// <summary>
        /// Same value as GetSliderValue, read straight from the slider rather than from the label.
        /// </summary>
        public float sliderValue
        {
            get
            {
                return oSlider.value;
            }
        }

        public syvelinIGui3dMeshText switchText {
            get {
                return _switch.text;
            }
        }

        private syvelinIGui3dEveRowWidgetDimmerProEvent _onSwitchValueChangeCallback;
        private syvelinIGui3dEveRowWidgetDimmerProEvent _onSliderValueChangeCallback;
        private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
        private syvelinGui3dEveRowProEvent _onClickedCallback;
        private syvelinIGui3dEveRowWidgetDimmerProEvent _onBuildTimerInterface;

        /// <summary>
        /// Chooses how a switch click changes _switchState; the click handler in onAwake applies
        /// it.
        /// </summary>
        public EGfxSwitchMode switchMode { set; get;}
       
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
                // Zero before onAwake, then the switch's -0.001 z offset.
                return _zHeight;
            }
        }
        public bool isFeedbackBarVisible
        {
            set { _baseItem.isFeedbackBarVisible = value; }
            get { return _baseItem.isFeedbackBarVisible; }
        }
        public bool isArrowSubMenuVisible
        {
            set { _baseItem.isArrowSubMenuVisible = value; }
            get { return _baseItem.isArrowSubMenuVisible; }
        }

        /// <summary>
        /// Public refresh hook; all layout goes through update_presentation.
        /// </summary>
        public void Update()
        {
            update_presentation();
        }

        /// <summary>
        /// The authoritative switch value: GetSwitchValue returns it, and both clicks and
        /// SetSwitchValue copy it into _switch.selected.
        /// </summary>
        bool _switchState = false;
        

        public syvelinIGui3dEveRowWidgetDimmerProEvent onSwitchValueChangeCallback
        {
            set { _onSwitchValueChangeCallback = value; }
            get { return _onSwitchValueChangeCallback; }
        }

        public syvelinIGui3dEveRowWidgetDimmerProEvent onSliderValueChangeCallback
        {
            set { _onSliderValueChangeCallback = value; }
            get { return _onSliderValueChangeCallback; }
        }
        public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
        {
            set { _onClickComponentCallback = value; }
            get { return _onClickComponentCallback; }
        }
        public syvelinGui3dEveRowProEvent onClickedCallback
        {
            set { _onClickedCallback = value; }
            get { return _onClickedCallback; }
        }
        public syvelinIGui3dEveRowWidgetDimmerProEvent onBuildTimerInterface
        {
            set { _onBuildTimerInterface = value; }
            get { return _onBuildTimerInterface; }
        }

        private OverlayLayerEvent _onCloseSliderMode;
        private float _zHeight = 0f;

        public void onAwake(MonoBehaviour behaviour)
        {
            // The base row must wake first, because every line below reads _baseItem.item.
            _baseItem.onAwake(behaviour);

            // Screen and size changes trigger a relayout, layer changes copy the row's layer to
            // the children, and transparency changes recompute the children's transparency.
            _baseItem.item.onScreenChangedCallback += onScreenChanged;
            _baseItem.item.onLayerChangedCallback += onLayerChanged;
            _baseItem.item.onSizeChangedCallback += onSizeChanged;
            _baseItem.item.onTransparencyCallback += onTransparencyChanged;

           
            // Handed to ShowOverlayCamera when the switch long press expands the row. It undoes
            // that expansion only if timer mode is off and the row is still in summary style,
            // returning the row to the main layer, hiding the overlay camera and going back to
            // icon style.
            _onCloseSliderMode += new OverlayLayerEvent(delegate
            {
                if (_isTimerMode == false)
                {
                    if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle)
                    {
                        _baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                        syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);


                        // The collapse keeps the corner at +x, -y fixed. With position (-2, 0),
                        // size 6 by 1 and scale 1, the corner is (1, -0.5); the width becomes 2
                        // and the centre becomes (0, 0), with z raised by 0.1 to undo the
                        // expansion's -0.1.
                        Vector3 _corner = _baseItem.item.transform.position;
                        _corner = new Vector3(_corner.x + (_baseItem.item.size.x / 2) * _baseItem.item.transform.lossyScale.x, _corner.y - (_baseItem.item.size.y / 2) * _baseItem.item.transform.lossyScale.y);
                        _baseItem.item.size = new Vector3(_baseItem.item.size.x / 3, _baseItem.item.size.y);
                        _baseItem.item.transform.position = new Vector3(_corner.x - (_baseItem.item.size.x / 2) * _baseItem.item.transform.lossyScale.x, _corner.y + (_baseItem.item.size.y / 2) * _baseItem.item.transform.lossyScale.y, _baseItem.item.transform.position.z+0.1f);
                        _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                        _editMode = false;
                        update_presentation();
                    }
                }
            });

            // Small negative z offset for the switch, also kept as _zHeight.
            Vector3 _zZ = new Vector3(0f, 0f, -0.001f);
            
            _switch = syvelin.Unity.Gui.System.CreateButton();
            _switch.item.name = "_switch";
            // Children are parented to the row's transform so they follow it; only the switch's
            // local z is set here, and the rest comes from update_presentation.
            _switch.item.gameObject.transform.parent = _baseItem.item.transform;
            _switch.item.gameObject.transform.localPosition = new Vector3(_switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, _zZ.z);
            _switch.text.text = "";
            // The switch is a toggle button whose selected state the click handler drives from
            // _switchState.
            _switch.toggle = true;
            _switch.item.selectable.parentNotify = true;
            // Swaps the switch mesh to the on or off icon as its graphics state changes; it is
            // skipped in timer mode, and a null icon leaves the mesh as it is.
            _switch.onGfxStateCallback = new syvelinGui3dButtonProGfxEvent(delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
                if (_isTimerMode == false)
                {
                    if (sender.selected)
                    {
                        if (_iconOn != null) { _switch.item.mesh.texture = _iconOn.Icon; _switch.item.mesh.textureSize = _iconOn.IconTextureSize; _switch.item.mesh.textureOffset = _iconOn.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)_iconOn.IconTextureColor; _switch.item.mesh.Update(); }
                    }
                    else
                    {
                        if (_iconOff != null) { _switch.item.mesh.texture = _iconOff.Icon; _switch.item.mesh.textureSize = _iconOff.IconTextureSize; _switch.item.mesh.textureOffset = _iconOff.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)_iconOff.IconTextureColor; _switch.item.mesh.Update(); }
                    }
                }  
            });

            // A long press on the switch in map style with timer mode off expands an icon-style
            // row into summary style. With timer mode on in map style, it only reports
            // onClickComponentCallback. Without map style, it does nothing.
            _switch.longDown = true;
            _switch.onLongDownCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController sender)
            {
                if (_isTimerMode == false && _baseItem.isMapStyle)
                {
                    if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
                    {
                        // Uses the same corner anchoring as the collapse, in reverse. With
                        // position (0, 0), size 2 by 1 and scale 1, the corner is (1, -0.5); the
                        // width triples to 6 and the centre moves to (-2, 0), so the row grows
                        // toward -x and steps 0.1 toward -z.
                        Vector3 _corner = _baseItem.item.transform.position;
                        _corner = new Vector3(_corner.x + (_baseItem.item.size.x / 2) * _baseItem.item.transform.lossyScale.x, _corner.y - (_baseItem.item.size.y / 2) * _baseItem.item.transform.lossyScale.y);
                        _baseItem.item.size = new Vector3(_baseItem.item.size.x * 3, _baseItem.item.size.y);
                        _baseItem.item.transform.position = new Vector3(_corner.x - (_baseItem.item.size.x / 2) * _baseItem.item.transform.lossyScale.x, _corner.y + (_baseItem.item.size.y / 2) * _baseItem.item.transform.lossyScale.y, _baseItem.item.transform.position.z-0.1f);
                        // The switch is hidden while the row is expanded; the summary branch of
                        // update_presentation reactivates it when edit mode ends.
                        if (_switch.item.isActive)
                        {
                            _switch.item.isActive = false;
                        }
                        _baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;
                        // This relayout runs while _editMode is still false; setting the flag
                        // afterwards keeps this call from taking the summary branch's collapse
                        // path straight away.
                        update_presentation();
                        // The overlay camera is shown with _onCloseSliderMode as its close
                        // callback. The row then moves to the overlay layer, which onLayerChanged
                        // passes on to the children.
                        syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, _onCloseSliderMode);
                        _baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                        _editMode = true;
                    }                   
                }
                else if (_baseItem.isMapStyle)
                {
                    if (_onClickComponentCallback != null)
                        _onClickComponentCallback.Invoke();
                }
            });

            _switch.onClickedCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController sender)
            {
                // In timer mode a click leaves the switch state alone and is reported as a
                // component click instead.
                if (_isTimerMode == false)
                {                
                    if (switchMode == EGfxSwitchMode.Normal)
                    {
                        // Normal toggles the state; SendOnlyOff and SendOnlyOn force it. Any other
                        // mode leaves the state as it is but still reports it.
                        _switchState = !_switchState; 
                    }
                    else if (switchMode == EGfxSwitchMode.SendOnlyOff)
                    {
                        _switchState = false;
                    }
                    else if (switchMode == EGfxSwitchMode.SendOnlyOn)
                    {
                        _switchState = true;
                    }

                    // _switchState is copied into selected after the mode rule, then listeners
                    // receive this controller and can read GetSwitchValue.
                    sender.selected = _switchState;
                    if (_onSwitchValueChangeCallback != null)
                        _onSwitchValueChangeCallback.Invoke(this);
                }
                else
                {
                    if (_onClickComponentCallback != null)
                        _onClickComponentCallback.Invoke();
                }
               
            });

            // The slider's own mesh gets no texture and a fully transparent colour, and the slider
            // starts non-interactive; update_presentation makes it interactive unless the row is
            // disabled.
            oSlider = syvelin.Unity.Gui.System.CreateSlider();
            oSlider.item.name = "oSlider";
            oSlider.item.transform.parent = _baseItem.item.transform;
            oSlider.item.mesh.texture = null;
            oSlider.item.mesh.color = new Color(0, 0, 0, 0);

            oSlider.item.isInteractive = false;

            // Releasing the handle reports to onSliderValueChangeCallback unless timer mode is on.
            oSlider.handler.onUpCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController sender)
            {
                if (_isTimerMode == false)
                {
                    if (_onSliderValueChangeCallback != null)
                        _onSliderValueChangeCallback.Invoke(this);
                }
            });

            oSlider.handler.longDown = true;
            // A long press on the handle opens a numeric pad, only in row style and only if none
            // is open. The pad is seeded with the slider value rounded to digits and placed on the
            // row's layer.
            oSlider.handler.onLongDownCallback += new syvelinGui3dButtonProEvent(delegate(syvelinIGui3dButtonProController a)
            {
                if (_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle)
                {
                    if (_numericPad == null)
                    {
                        _numericPad = msFactory.CreateEveNumericPad("_numPad");
                        _numericPad.SetText(Math.Round(oSlider.value,digits));                                           
                        _numericPad.item.layer = _baseItem.item.layer;
                        update_presentation();

                        // Closing destroys the pad's game object and clears the reference, so a
                        // later long press can open a new pad.
                        _numericPad.onCloseNumericPad = new syvelinGui3dEveNumericPadProEvent(delegate(syvelinIGui3dEveNumericPadProController sender)
                        {
                            UnityEngine.Object.Destroy(sender.item.gameObject);
                            _numericPad = null;
                        });
                        // Saving reads the pad value and applies it to the slider when the out
                        // flag is true. It always notifies onSliderValueChangeCallback, then
                        // destroys the pad and clears the reference like the close handler.
                        _numericPad.onSaveNumericPad = new syvelinGui3dEveNumericPadProEvent(delegate(syvelinIGui3dEveNumericPadProController sender)
                        {
                            bool _err;
                            float f = (float)sender.GetValue(out _err);
                            if (_err == true)
                            {
                                oSlider.SetValue(f);
                            }
                            if (_onSliderValueChangeCallback != null)
                                _onSliderValueChangeCallback.Invoke(this);
                            UnityEngine.Object.Destroy(sender.item.gameObject);
                            _numericPad = null;
                        });
                        // update_presentation runs around the pad's own Update, so the pad ends up
                        // screen-sized at _zHeigthNumericPad.
                        _numericPad.Update();
                        update_presentation();
                    }
                }
            });

            _textValue = syvelin.Unity.Gui.System.CreateText();
            _textValue.item.name = "_textValue";
            _textValue.item.transform.parent = _baseItem.item.transform;
            // The value label starts with an empty mesh; its text comes from SetSliderValue.
            _textValue.item.mesh.isEmpty = true;
            _zHeight = _zZ.z;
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
            // Keeps every child, and an open numeric pad, on the row's layer; this matters when
            // the long press moves the row to the overlay layer.
            if (_numericPad != null)
                _numericPad.item.layer = oObj.layer;
            _textValue.item.layer = _switch.item.layer = oSlider.item.layer = oObj.layer;
        }

        private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
        {
            update_presentation();
        }

        /// <summary>
        /// Applies the row's transparency to slider, label and switch, and dims them further by the
        /// skin's disable factor while disabled.
        /// </summary>
        private void onTransparencyChanged(float transparency)
        {

            if (_isDisable == true)
            {
                // When disabled, the children use 1 - (1 - transparency) * (1 - disableFactor). With
                // transparency 0 and disableFactor 0.5 that gives 0.5.
                oSlider.item.transparency = _textValue.item.transparency = _switch.item.transparency = 1f - (1f - transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
            }
            else
                oSlider.item.transparency = _textValue.item.transparency = _switch.item.transparency = transparency;
                
        }

        /// <summary>
        /// Lays out the children for the current visual style, then applies hide and disable state
        /// and refreshes the base row. It calls itself once when the summary branch falls back to
        /// icon style.
        /// </summary>
        private void update_presentation()
        {
            switch (item.eVisualStyle)
            {
                case syvelinGui3dItem.EVisualStyle.RowStyle:
                    
                    // Row style: the slider takes the right half of the row at 90% of a row
                    // height. With width 4 it is 2 wide and placed at x = 4 - 1 - 1 = 2, that is,
                    // the row width minus its own width.
                    Vector3 _size = _baseItem.item.size;
                        oSlider.item.size = new Vector3(_baseItem.item.size.x / 2, msUtility.CalculateHeightRow(0f) * 0.9f, _baseItem.item.size.z);
                        oSlider.item.transform.localPosition = new Vector3(_size.x - (oSlider.item.size.x / 2) - (oSlider.item.size.x*0.5f), 0, -0.002f);                    
                        
                        // The switch is sized by CalculateComponentSize, placed at the row width
                        // minus its own width in x, and shifted down by the height difference
                        // between row and switch.
                        _switch.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                        _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                        _switch.item.mesh.Update();
                        _switch.item.transform.localPosition = new Vector3(_size.x - (_switch.item.size.x / 2) - (_switch.item.size.x*0.5f), -(_baseItem.item.size.y - _switch.item.size.y), -0.001f);

                        // The value label fills the rest of the right half to the left of the
                        // switch. With width 4 and a switch 0.5 wide, the label is 1.5 wide and
                        // sits at x = 3.5 - 1.5 = 2.
                        _textValue.item.size = new Vector3(_baseItem.item.size.x / 2 - _switch.item.size.x, _switch.item.size.y);
                        _textValue.item.transform.localPosition = new Vector3(_switch.item.transform.localPosition.x - _textValue.item.size.x, _switch.item.transform.localPosition.y, -0.001f);
                        _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.large, 1);
                        _textValue.text.anchor = TextAnchor.MiddleRight;
                        _textValue.text.Update();

                        // Reactivates the slider if icon style had hidden it.
                        if (oSlider.item.isActive == false) { oSlider.item.isActive = true; }

                        // An open numeric pad is kept screen-sized and aligned in every style, at
                        // the z from zHeigthNumericPad.
                        if (_numericPad != null)
                        {
                            _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
                        }

                        // The widths of the value label, the label's text offset and the switch
                        // are passed with the row width to TextOverFlowScale. The result becomes
                        // the base row's overflowScale before its text is redrawn.
                        List<float> lstSizes = new List<float>();
                        lstSizes.Add(_textValue.item.size.x);
                        lstSizes.Add(_baseItem.text.offset.x);
                        lstSizes.Add(_switch.item.size.x);
                        _baseItem.overflowScale = msUtility.TextOverFlowScale(lstSizes, _baseItem.item.size.x);
                        _baseItem.text.Update();
                    
                   

                    break;
                case syvelinGui3dItem.EVisualStyle.IconStyle:

                    // Icon style: the switch takes the whole row size, centred in x and
                    // bottom-aligned in y, and keeps its current z.
                    Vector3 _size2 = _baseItem.item.size;
                    Vector3 _positionSwitch = _switch.item.gameObject.transform.localPosition;
                    
                        _switch.item.size = _size2;
                        _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                        _switch.item.mesh.Update();

                        _switch.item.gameObject.transform.localPosition = new Vector3(0, -_size2.y / 2 + _switch.item.size.y / 2, _positionSwitch.z);

                        _textValue.text.anchor = TextAnchor.MiddleLeft;
                        _textValue.text.Update();

                        // Slider and label are hidden together, keyed on the slider's active flag.
                        if (oSlider.item.isActive == true) { oSlider.item.isActive = false; _textValue.item.isActive = false; }


                        if (_numericPad != null)
                        {
                            _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
                        }
                    

                    break;
                case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                    
                    // Summary style: the switch again fills the row, and slider and label are
                    // shown together.
                    Vector3 _size3 = _baseItem.item.size;
                    Vector3 _positionSwitch2 = _switch.item.gameObject.transform.localPosition;
                    
                        _switch.item.size = _size3;
                        _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                        _switch.item.mesh.Update();

                        _switch.item.gameObject.transform.localPosition = new Vector3(0, -_size3.y / 2 + _switch.item.size.y / 2, _positionSwitch2.z);

                        _textValue.text.anchor = TextAnchor.MiddleLeft;
                        _textValue.text.Update();

                        if (oSlider.item.isActive == false) { oSlider.item.isActive = true; _textValue.item.isActive = true; }

                        // The label box uses the row's shorter side as its height and that height
                        // divided by 1.2 as its width. With a 6 by 1 row it is about 0.833 by 1 at
                        // x = 5.167, y = 0, and the slider takes the remaining 5.167 width from x
                        // = 0.
                        if (_baseItem.item.size.x >= _baseItem.item.size.y)
                        {
                            _textValue.item.size = new Vector3(_baseItem.item.size.y / 1.2f, _baseItem.item.size.y);
                        }
                        else
                        {
                            _textValue.item.size = new Vector3(_baseItem.item.size.x / 1.2f, _baseItem.item.size.x);
                        }
                        _textValue.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _textValue.item.size.x, -(_baseItem.item.size.y - _textValue.item.size.y) / 2, -0.001f); ;
                        _textValue.text.fontSize = msUtility.CalculateFontSize(_textValue.item.size, msUtility.EFontSize.medium, 1);
                        _textValue.text.Update();

                        oSlider.item.size = new Vector3(_baseItem.item.size.x - _textValue.item.size.x, _baseItem.item.size.y);
                        oSlider.item.transform.localPosition = new Vector3(0.0f, 0f, -0.002f);


                        // With _editMode set, a relayout in summary style reactivates the switch,
                        // switches the row to icon style, lays it out again, then leaves edit
                        // mode, returns to the main layer and hides the overlay camera. The inner
                        // call sees icon style, so it does not recurse further.
                        if (_editMode == true)
                        {
                            if (_switch.item.isActive == false) { _switch.item.isActive = true; }
                            item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                            update_presentation();
                            _editMode = false;
                            item.layer = syvelin.Unity.Gui.System.mainLayerID;
                            syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                        }

                        if (_numericPad != null)
                        {
                            _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
                            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
                        }
                                      

                    break;
            }
            // Hiding only marks the switch mesh transparent; slider and label are left as they are
            // here.
            if (_isHide == true)
            {
                _switch.item.mesh.isTrasparent = true;
            }
            else
            {
                _switch.item.mesh.isTrasparent = false;
            }

            // Disabled: fill alpha 0.5, label and switch dimmed with the same formula as
            // onTransparencyChanged, and slider, handle and switch locked. Enabled: full alpha and
            // plain row transparency, with the handle still locked in timer mode.
            if (_isDisable == true)
            {
                oSlider.filledAreaColor = new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 0.5f);
                _textValue.item.transparency = _switch.item.transparency = 1f - (1f - _baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
                oSlider.item.isInteractive = false;
                oSlider.handler.item.isInteractive = false;
                _baseItem.IsDisable = _isDisable;
                _switch.item.isInteractive = false;
            }
            else
            {
                oSlider.filledAreaColor = new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 1f);
                _textValue.item.transparency = _switch.item.transparency = _baseItem.item.transparency;
                oSlider.item.isInteractive = true;
                oSlider.handler.item.isInteractive = !_isTimerMode;
                _baseItem.IsDisable = _isDisable;
                _switch.item.isInteractive = true;
            }       


            _baseItem.item.eVisualStyle = item.eVisualStyle;
            // The base row is refreshed last, so it sees the style and disable state set above.
            _baseItem.Update();
        }
        
        /// <summary>
        /// Sets the state and icon directly, in timer mode too, without calling
        /// onSwitchValueChangeCallback.
        /// </summary>
        public void SetSwitchValue(bool newValue)
        {
            _switchState = newValue;
            _switch.selected = _switchState;
            if (_switch.selected)
            {
                if (_iconOn != null) { _switch.item.mesh.texture = _iconOn.Icon; _switch.item.mesh.textureSize = _iconOn.IconTextureSize; _switch.item.mesh.textureOffset = _iconOn.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)_iconOn.IconTextureColor; _switch.item.mesh.Update(); }
            }
            else
            {
                if (_iconOff != null) { _switch.item.mesh.texture = _iconOff.Icon; _switch.item.mesh.textureSize = _iconOff.IconTextureSize; _switch.item.mesh.textureOffset = _iconOff.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)_iconOff.IconTextureColor; _switch.item.mesh.Update(); }
            }
        }
        public bool GetSwitchValue()
        {
            return _switchState;
        }
        public float GetSliderValue()
        {
            return oSlider.value;
        }
        
        /// <summary>
        /// Formats the label before moving the slider: value 42.567 with digits 1 and suffix "%"
        /// shows 42.6%, and an empty or null suffix adds nothing. No callback is invoked.
        /// </summary>
        public void SetSliderValue(float value)
        {
            if (string.IsNullOrEmpty(_suffix) == false)
            {
                _textValue.text.text = Math.Round(value,digits).ToString() + _suffix;
            }
            else
            {
                _textValue.text.text = Math.Round(value, digits).ToString();
            }
            _textValue.text.Update();
            oSlider.SetValue(value);
        }

        /// <summary>
        /// Stores both icons, nulls included, and shows the one matching _switchState; a null icon
        /// leaves the mesh unchanged.
        /// </summary>
        public void SetIcon(IconModel iconOff, IconModel iconOn)
        {
            _iconOn = iconOn;
            _iconOff = iconOff;
            if (_switchState == false)
            {
                if (iconOff != null) { _switch.item.mesh.texture = iconOff.Icon; _switch.item.mesh.textureSize = iconOff.IconTextureSize; _switch.item.mesh.textureOffset = iconOff.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)iconOff.IconTextureColor; _switch.item.mesh.Update(); }
            }
            else
            {
                if (iconOn != null) { _switch.item.mesh.texture = iconOn.Icon; _switch.item.mesh.textureSize = iconOn.IconTextureSize; _switch.item.mesh.textureOffset = iconOn.IconTextureOffset; _switch.item.mesh.color = (UnityEngine.Color)iconOn.IconTextureColor; _switch.item.mesh.Update(); }
            }
        }

        /// <summary>
        /// Only the row item and the switch are affected; slider interactivity stays under
        /// update_presentation.
        /// </summary>
        public void DisableAllInteraction(bool value)
        {
            item.isInteractive = !value;
            _switch.item.isInteractive = !value;
           
        }
    }
}
