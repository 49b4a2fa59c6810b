/*
 * Builds and lays out a composite row: a base row item carries the label, with an optional row
 * icon on the left, a component button on the right that hosts a text field, a toggle flag showing
 * checkmark textures, and a drop-down that takes the button's place when enabled. onAwake must run
 * first, because it creates every child, parents it and wires its callbacks; the properties and
 * setters afterwards reach into those children. Size, screen and icon changes all funnel into
 * update_presentation, which recomputes child sizes and positions from the base item's size and
 * then fits the label through overflowScale. User actions come out through four events that pass
 * this controller back.
 */
using syvelin.Unity.Gui;
using UnityEngine;


public class syvelinGui3dEveCustomRowProController : syvelinIGui3dEveCustomRowProController
{
    //Params
    private float _iconScale = 1;
    private float _iconRowScale = 1;
    /// <summary>
    /// Kind of row for the caller; it is stored here but not read by this class's layout or event
    /// code.
    /// </summary>
    EEditLoginRow _rowType = EEditLoginRow.Unknown;
    public EEditLoginRow rowType {get {return _rowType;} set {_rowType = value;}}

    //Components
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();   
    private syvelinIGui3dButtonProController _icon, _iconRow;
    private syvelinIGui3dTextProController oText;
    private syvelinIGui3dButtonProController _flag;
    private syvelinIGui3dDropDownProController _dropDown;
    /// <summary>
    /// A null _iconRowModel skips laying out the row icon, and a null _iconModel keeps the icon
    /// width out of the label fitting; either null also stops the gfx state handlers from
    /// re-texturing.
    /// </summary>
    private IconModel _iconModel, _iconRowModel;
    private object _userData;
    public object userData {get {return _userData;} set {_userData = value;}}

    //Private data
    private bool _flagValue = false;
    private bool _isDropDown = false;
    private bool _withoutIcon = false;
    private bool _isOnlyText = false;

    //Events    
    private syvelinGui3dEveCustomRowProEvent _onClickedComponent;
    private syvelinGui3dEveCustomRowFlagProEvent _onFlagValueChange;
    private syvelinGui3dEveCustomRowProEvent _onClickedRow;
    private syvelinGui3dEveCustomRowTextChangeProEvent _onTextChange;

    //Properties
    public bool isTextEditable {get {return oText.text.editable;} set {oText.text.editable = value;}}
    public bool isGesturable {get{return _baseItem.item.isGesturable;}set{_baseItem.item.isGesturable = value;}}
    /// <summary>
    /// Setting it refreshes the text mesh at once so the change shows without waiting for the next
    /// layout pass.
    /// </summary>
    public bool isPassword {get{return oText.text.password;}set{oText.text.password = value;oText.text.Update();}}
    public bool flag {get{return _flag.item.isActive;}set{_flag.item.isActive = value;}}
    public bool flagValue {get{return _flagValue;}}
    public bool isDropDown {
        get{ return _isDropDown; }
        // Clears flag, password and editability first so update_presentation takes the
        // non-editable icon path and sizes the drop-down, since the new _isDropDown is already
        // stored; only then is the drop-down shown and the component button hidden. The text field
        // is hidden either way, and turning the mode off does not bring the flag or editability
        // back.
        set{
            oText.item.isActive = false;
            _isDropDown = value;
            flag = false;
            isPassword = false;
            isTextEditable = false;
            update_presentation();
            _dropDown.item.isActive = value;
            _icon.item.isActive = !value;
        }
    }
    public bool withoutIcon {get {return _withoutIcon;} set {_withoutIcon = value;}}
    public bool isOnlyText{
        get{return _isOnlyText;}
        set{
            // Only-text rows stop the text field taking input; update_presentation then clears its
            // background and shifts its text offset.
            _isOnlyText = value;
            oText.item.isInteractive = !value;
        }
    }
    /// <summary>
    /// Forwards to the base row and refreshes it so the arrow changes at once.
    /// </summary>
    public bool isArrowSubMenuVisible{get{return _baseItem.isArrowSubMenuVisible;}set{_baseItem.isArrowSubMenuVisible = value;_baseItem.Update();}}
    /// <summary>
    /// Covers clicks on the component button only; the text field reaches onClickedComponent
    /// through its own click handler.
    /// </summary>
    public bool isComponentClickable {get{return _icon.item.isInteractive;}set{_icon.item.isInteractive = value;}}
    public bool isRequiredField{get{return _baseItem.isRequiredField;}set{_baseItem.isRequiredField = value;}}
    public bool isConfirmActionBarVisible{get{return _baseItem.isConfirmActionBarVisible;}set{_baseItem.isConfirmActionBarVisible = value;}}
    //Getter
    public syvelinIGui3dDropDownProController dropDown{get {return _dropDown;} }
    //Events
    public syvelinGui3dEveCustomRowProEvent onClickedComponent { get {return _onClickedComponent;} set {_onClickedComponent = value;} }
    public syvelinGui3dEveCustomRowFlagProEvent onFlagValueChange { get {return _onFlagValueChange;} set {_onFlagValueChange = value;} }
    public syvelinGui3dEveCustomRowProEvent onClickedRow { get {return _onClickedRow;} set {_onClickedRow = value;} }
    public syvelinGui3dEveCustomRowTextChangeProEvent onTextChange { get {return _onTextChange;} set {_onTextChange = value;} }
    private bool _isAutoSearchRow = false;
    public bool isAutoSearchRow {get{return _isAutoSearchRow;}set{_isAutoSearchRow = value;}}

    //Interface
    public syvelinIGui3dItem item {get{return _baseItem.item;}}
    public syvelinIGui3dMeshText text {get{return _baseItem.text;}}
    private float _zHeight;
    public float zHeight { get { return _zHeight; } }

    public void Update()
    {
        update_presentation();        
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // vZero also supplies zHeight at the end of onAwake, so zHeight stays zero.
        Vector3 vZero = new Vector3(0, 0, 0);

        //Base        
        _baseItem.onAwake(behaviour);
        // Screen and size changes re-run the layout; layer and transparency changes are copied to
        // every child so the composite renders as one item.
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        
        _baseItem.item.transform.localPosition = vZero;
        // Moves the label 0.001 along negative z relative to its current position, separating it
        // from the row background's depth.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, 
                                                             _baseItem.text.transform.localPosition.y, 
                                                             _baseItem.text.transform.localPosition.z - 0.001f);
        _baseItem.text.text = "test"; 
        _baseItem.text.Update();   

        // While the row's options are shown, the icon, text field and flag stop taking input;
        // onHideOptions switches all three back on.
        _baseItem.onShowOptions += delegate(syvelinIGui3dEveRowProController sender)
        {
            _icon.item.isInteractive = false;
            oText.item.isInteractive = false;
            _flag.item.isInteractive = false;
        };

        _baseItem.onHideOptions += delegate(syvelinIGui3dEveRowProController sender)
        {
            _icon.item.isInteractive = true;
            oText.item.isInteractive = true;
            _flag.item.isInteractive = true;
        };
        
        _baseItem.onClickedCallback += delegate(syvelinIGui3dEveRowProController sender)
        {
            if(_onClickedRow != null)
            {
                _onClickedRow(this);
            }
        };

        // Label overflow is set once here; the width the label may use is applied later through
        // overflowScale in update_presentation.
        _baseItem.PercentualAreaRegion = 100;
        _baseItem.text.overflow = false;
        _baseItem.text.eOverflow = syvelinGui3dMeshText.EOverFlow.Continue;
        _baseItem.text.Update();

        //Icon
        _icon = syvelin.Unity.Gui.System.CreateButton();
        _icon.item.transform.parent = _baseItem.item.transform;
        _icon.item.mesh.texture = null;
        _icon.item.mesh.color = new Color32(0, 0, 0, 0);
        _icon.item.name = "_icon";
        _icon.text.text =  "";
        _icon.text.Update();

        // Selected uses the model's selected texture set only when IconSelected exists, and
        // otherwise nothing changes; every other state restores the plain texture set. Each swap
        // re-runs the layout.
        _icon.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                if(_iconModel != null && _iconModel.IconSelected != null)
                {
                    _icon.item.mesh.texture = _iconModel.IconSelected;
                    _icon.item.mesh.textureSize = _iconModel.IconSelectedTextureSize;
                    _icon.item.mesh.textureOffset = _iconModel.IconSelectedTextureOffset;
                    _icon.item.mesh.color = _iconModel.IconSelectedTextureColor;
                    _icon.item.mesh.Update();

                    update_presentation();
                }
            }
            else
            {
                if(_iconModel != null)
                {
                    _icon.item.mesh.texture = _iconModel.Icon;
                    _icon.item.mesh.textureSize = _iconModel.IconTextureSize;
                    _icon.item.mesh.textureOffset = _iconModel.IconTextureOffset;
                    _icon.item.mesh.color = _iconModel.IconTextureColor;
                    _icon.item.mesh.Update();

                    update_presentation();
                }
            }
        };

        // Icon clicks raise onClickedComponent; the text field raises the same event when it is
        // not editable.
        _icon.onClickedCallback += delegate(syvelinIGui3dButtonProController a)
        {
            if(_onClickedComponent != null)
            {
                _onClickedComponent(this);
            }
        };



        //IconRow
        _iconRow = syvelin.Unity.Gui.System.CreateButton();
        _iconRow.item.transform.parent = _baseItem.item.transform;
        _iconRow.item.mesh.texture = null;
        _iconRow.item.mesh.color = new Color32(0, 0, 0, 0);
        _iconRow.item.name = "_iconRow";
        _iconRow.text.text =  "";
        _iconRow.text.Update();

        // Same state-driven texture swap as the component icon, applied to the row icon from
        // _iconRowModel.
        _iconRow.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
            if(eState == syvelinGui3dButtonProController.EGfxState.Selected)
            {
                if(_iconRowModel != null && _iconRowModel.IconSelected != null)
                {
                    _iconRow.item.mesh.texture = _iconRowModel.IconSelected;
                    _iconRow.item.mesh.textureSize = _iconRowModel.IconSelectedTextureSize;
                    _iconRow.item.mesh.textureOffset = _iconRowModel.IconSelectedTextureOffset;
                    _iconRow.item.mesh.color = _iconRowModel.IconSelectedTextureColor;
                    _iconRow.item.mesh.Update();

                    update_presentation();
                }
            }
            else
            {
                if(_iconRowModel != null)
                {
                    _iconRow.item.mesh.texture = _iconRowModel.Icon;
                    _iconRow.item.mesh.textureSize = _iconRowModel.IconTextureSize;
                    _iconRow.item.mesh.textureOffset = _iconRowModel.IconTextureOffset;
                    _iconRow.item.mesh.color = _iconRowModel.IconTextureColor;
                    _iconRow.item.mesh.Update();

                    update_presentation();
                }
            }
        };

        //Text
        oText = syvelin.Unity.Gui.System.CreateText();
        oText.item.name = "oText";
        // The text field is parented to the component button rather than to the base item, so it
        // moves with the button; update_presentation resets its local position on every pass.
        oText.item.gameObject.transform.parent = _icon.item.transform;

        oText.text.password = false;
        // Font size is a fixed fraction of msUtility's row height: 0.3 here and 0.25 for the
        // drop-down.
        oText.text.fontSize = msUtility.CalculateHeightRow() * 0.3f;
        oText.placeholderValue = "";
        oText.editable = true;
        oText.text.overflow = false;
        oText.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDropDownColor;
        // Rounded-corner settings, repeated with the same values on the drop-down below.
        oText.item.mesh.cornerMask = 15;
		oText.item.mesh.cornerRadius = 0.01f;
		oText.item.mesh.cornerResolution = 10;
        oText.item.mesh.Update();
        oText.Update();
        oText.item.transform.localPosition = new Vector3(0,0,-0.002f);
        
        // Edits are reported only when the keyboard signals Done, passing the final text; other
        // keyboard actions are ignored.
        oText.onKeyboardCallback += delegate(syvelinIKeyboardManagerController manager, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            if(eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                if(_onTextChange != null)
                {
                    _onTextChange(this, textController.text.text);
                }
            }
        };
        
        // Clicks on the text field count as component clicks only while oText.editable is false.
        oText.item.selectionCallbacks.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
        {
            if(!oText.editable)
            {
                if(_onClickedComponent != null)
                {
                    _onClickedComponent(this);
                }	
            }
        };

        //Flag
        _flag = syvelin.Unity.Gui.System.CreateButton();
        _flag.item.transform.parent = _baseItem.item.transform;
        _flag.item.mesh.texture = null;
        _flag.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        _flag.toggle = true;
        _flag.item.name = "_flag";
        _flag.text.text =  "";
        _flag.text.Update();

        _flag.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
           
        };

        // Flips the stored value and its texture, then reports the new value; calling setFlagValue
        // directly raises no event.
        _flag.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            setFlagValue(!_flagValue);
            
            if(_onFlagValueChange != null)
            {
                _onFlagValueChange(this, _flagValue);
            }
        };
        _flag.item.isActive = false;
        
        // The drop-down sits under the base item at z zero and stays inactive until isDropDown
        // turns it on.
        _dropDown = syvelin.Unity.Gui.System.CreateDropDown();
        _dropDown.item.gameObject.transform.parent = _baseItem.item.transform;
        _dropDown.item.gameObject.transform.localPosition = new Vector3(_dropDown.item.gameObject.transform.localPosition.x, 
                                                                        _dropDown.item.gameObject.transform.localPosition.y, 
                                                                        vZero.z);
        _dropDown.item.mesh.texture = null;
        _dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
        _dropDown.text.Update();
        _dropDown.text.fontSize = msUtility.CalculateHeightRow() * 0.25f;
        _dropDown.item.isActive = false;
        _dropDown.keepText = true;
        _dropDown.item.mesh.cornerMask = 15;
		_dropDown.item.mesh.cornerRadius = 0.01f;
		_dropDown.item.mesh.cornerResolution = 10;
        _dropDown.item.mesh.Update();

        _zHeight = vZero.z;
    }

    /// <summary>
    /// The drop-down's selection handler and reference are cleared before the base row is torn
    /// down; code that touches _dropDown, such as the layout, isDropDown or the layer and
    /// transparency handlers, needs it non-null, so the controller is not meant for use after this.
    /// </summary>
    public void onDestroy()
    {
        _dropDown.onSelectionChangedCallback = null;
        _dropDown = null;

        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        syvelinIGui3dItem iconRow = _iconRow.item;
        syvelinIGui3dItem flag = _flag.item;
        syvelinIGui3dItem dropDown = _dropDown.item;
        syvelinIGui3dItem icon = _icon.item;

        // One chained assignment copies the new layer to the base item and all five children.
        oText.item.layer = _baseItem.item.layer = icon.layer = dropDown.layer = flag.layer = iconRow.layer = oObj.layer;;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        syvelinIGui3dItem iconRow = _iconRow.item;
        syvelinIGui3dItem flag = _flag.item;
        syvelinIGui3dItem dropDown = _dropDown.item;
        syvelinIGui3dItem icon = _icon.item;

        oText.item.transparency = _baseItem.item.transparency = icon.transparency = dropDown.transparency = flag.transparency = iconRow.transparency = transparency;
    }

    /// <summary>
    /// Every size derives from the base item's size. Example with a base of (2, 0.5), editable
    /// text, no flag and no drop-down: the icon becomes (1, 0.5) at x = 2 - 1 = 1, y = 0, and the
    /// text field becomes (1 minus four camera pixel widths, 0.333) at y = (0.333 - 0.5)/2 ≈ -0.083
    /// inside the icon.
    /// </summary>
    private void update_presentation()
    {
        Vector3 vSize = _baseItem.item.size;
        
        if(_iconRowModel != null)
        {
            // The row icon is pinned at x 0, offset down by half the leftover height, and the
            // label is pushed right by the icon width with ignoreTextOffset set.
            _iconRow.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
            _iconRow.item.mesh.scale = msUtility.CalculateScale(_iconRow.item.size, _iconRowScale);
            _iconRow.item.transform.localPosition = new Vector3(0, -(_baseItem.item.size.y - _iconRow.item.size.y)/2f, -0.001f);
            _iconRow.item.mesh.Update();            
            
            _baseItem.ignoreTextOffset = true;
            _baseItem.text.offset = new Vector3(_iconRow.item.size.x, _baseItem.text.offset.y);
        }

        //If is only text...
        if(!_isOnlyText)
        {
            // Editable text gives the button half the row width at full height; otherwise
            // msUtility sizes it from the row width and its mesh is scaled by _iconScale.
            if(isTextEditable)
            {
                _icon.item.size = new Vector3(_baseItem.item.size.x / 2f,  _baseItem.item.size.y);
            }
            else
            {
                _icon.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _icon.item.mesh.scale = msUtility.CalculateScale(_icon.item.size, _iconScale);
                _icon.item.mesh.Update();
            }
            
            oText.text.offset = new Vector3(0, 0);

            oText.text.Update();
        }
        else
        {
            // Only-text rows also use the half-width button, hide the field background with a
            // clear color and shift the text left by four times the main camera's pixelSize.x.
            _icon.item.size = new Vector3(_baseItem.item.size.x / 2f,  _baseItem.item.size.y);
            oText.item.mesh.color = Color.clear;
            oText.text.offset = new Vector3(- (syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4), 0);
            oText.text.Update();
        }

        //Set flag Size
        _flag.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
        _flag.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _flag.item.size.x,  -(_baseItem.item.size.y - _flag.item.size.y)/2f, -0.001f);
        _flag.item.mesh.scale = msUtility.CalculateScale(_flag.item.size, 0.5f);
        _flag.item.mesh.Update();


        // The text field spans the button width less four times the camera's pixelSize.x, at two
        // thirds of the button height.
        oText.item.size = new Vector3(_icon.item.size.x - (syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4),  _icon.item.size.y/1.5f);

        //Set icon position
        if(_flag.item.isActive)
        {
            _icon.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _flag.item.size.x) - _icon.item.size.x, -(_baseItem.item.size.y - _icon.item.size.y)/2f, -0.001f);
        }
        else
        {
            _icon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _icon.item.size.x, -(_baseItem.item.size.y - _icon.item.size.y)/2f, -0.001f);
        }
        
        // The text field sits at x 0 inside the button, shifted by half the height difference, and
        // 0.001 further along negative z than the button.
        oText.item.transform.localPosition = new Vector3(0, (oText.item.size.y- _icon.item.size.y)/2f, _icon.item.transform.localPosition.z - 0.001f);

        //DropDown position
        if(_isDropDown)
        {
            // With a row of (2, 0.5) and an inset p of four camera pixel widths, the drop-down is
            // (1 - p, 0.333) at x = (2 - (1 - p)) - p = 1 and y = -0.25 + 0.167 ≈ -0.083.
            _dropDown.item.size = new Vector3((vSize.x/2f)-(syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4), vSize.y/1.5f,0);
            _dropDown.item.gameObject.transform.localPosition = new Vector3((vSize.x - _dropDown.item.size.x) - (syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 4), -vSize.y/2f + (_dropDown.item.size.y/2f), -0.001f);
            _dropDown.Arrow.item.mesh.scale = msUtility.CalculateScale(_dropDown.Arrow.item.size, 0.5f);
            _dropDown.Arrow.item.mesh.Update();
        }

        //Without icon, puish the flag
        if(_withoutIcon)
        {
            // The button is deactivated again on every pass, and the flag is put back at the right
            // edge.
            _icon.item.isActive = false;
            _flag.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _flag.item.size.x), -(_baseItem.item.size.y - _flag.item.size.y)/2f, -0.001f);
            _flag.item.mesh.Update();
        }
    
        //Adjust text size
        System.Collections.Generic.List<float> list = new System.Collections.Generic.List<float>();
        list.Add(_baseItem.text.offset.x);

        if(flag) { list.Add(_flag.item.size.x); }
        if(_isDropDown) { list.Add(_dropDown.item.size.x); }
        if(_isOnlyText) { list.Add(oText.item.size.x); }

        if(_iconModel != null) { list.Add(_icon.item.size.x); }

        _baseItem.overflowScale = (msUtility.TextOverFlowScale(list, _baseItem.item.size.x));
        _baseItem.text.Update();
    }

    /// <summary>
    /// Applies the model's normal texture set and keeps the scale for later layouts, then blanks
    /// the text field's background and input. A null model is stored, but the current textures,
    /// scale and layout stay as they were.
    /// </summary>
    public void setComponentIcon(IconModel icon, float scale = 1)
    {
        _iconModel = icon;
        
        if(_iconModel != null)
        {
            _icon.item.mesh.texture = _iconModel.Icon;
            _icon.item.mesh.textureSize = _iconModel.IconTextureSize;
            _icon.item.mesh.textureOffset = _iconModel.IconTextureOffset;
            _icon.item.mesh.color = _iconModel.IconTextureColor;
            _icon.item.mesh.Update();

            _iconScale = scale;

            oText.item.mesh.texture = null;
            oText.item.mesh.color = new Color32(0, 0, 0, 0);
            oText.item.isInteractive = false;

            oText.item.mesh.Update();
            update_presentation();
        }
    }

    /// <summary>
    /// Also switches input on the text field back on, which undoes the non-interactive state set by
    /// setComponentIcon or isOnlyText.
    /// </summary>
    public void setText(string value, string placeholder, TextAnchor textAnchor = TextAnchor.MiddleCenter)
    {
        oText.text.text = value;
        oText.placeholderValue = placeholder;
        oText.text.anchor = textAnchor;
        oText.item.isInteractive = true;
        oText.Update();
    }

    public string getText()
    {
        return (oText.text.text);
    }

    /// <summary>
    /// Updates only the stored value and the checkmark texture; it neither fires onFlagValueChange
    /// nor changes the flag's visibility.
    /// </summary>
    public void setFlagValue(bool value)
    {
        _flagValue = value; 

        if(_flagValue)
        {
            _flag.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCheckmarkOnTexture;
            _flag.item.mesh.Update();
        }
        else
        {
            _flag.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCheckmarkOffTexture;
            _flag.item.mesh.Update();
        }
    }

    /// <summary>
    /// Unlike setComponentIcon, the scale is stored even for a null model; a non-null model is
    /// textured and triggers a layout that places the row icon and shifts the label.
    /// </summary>
    public void setRowIcon(IconModel icon, float scale = 1)
    {
        _iconRowModel = icon;
        _iconRowScale = scale;

        if(_iconRowModel != null)
        {
            _iconRow.item.mesh.texture = _iconRowModel.Icon;
            _iconRow.item.mesh.textureSize = _iconRowModel.IconTextureSize;
            _iconRow.item.mesh.textureOffset = _iconRowModel.IconTextureOffset;
            _iconRow.item.mesh.color = _iconRowModel.IconTextureColor;
            _iconRow.item.mesh.Update();
            update_presentation();
        }
    }
}
