/*
 * Drives a row made of a base row controller plus one extra button drawn on top of it, and keeps
 * that button's size, position, layer, transparency and enabled state in step with the row.
 * onAwake must run first, because it creates the button, and all later calls read the button.
 * onAwake also wires the row item's screen, layer, size and transparency callbacks.
 * update_presentation redoes the layout on each Update, on screen or size changes, and when
 * IsDisable or IsHide changes. A click on the button raises onClickComponentCallback in timer mode
 * and onMapTemplatePopUpClick otherwise.
 */
using UnityEngine;



public class syvelinGui3dEveRowMapTemplateProController : syvelinIGui3dEveRowMapTemplateProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Owned row that does the real row drawing; item, text and the feedback and arrow flags
    /// forward to it, and its setup and teardown follow onAwake and onDestroy.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    
    private syvelinIGui3dButtonProController _mapTemplateButton; 
    /// <summary>
    /// Last icon given to SetIcon; it may be null.
    /// </summary>
    private IconModel _icon = null;

    private syvelinGui3dEveRowMapTemplateProEvent _onMapTemplatePopUpClick = null;
    public syvelinGui3dEveRowMapTemplateProEvent onMapTemplatePopUpClick
    {
        get { return _onMapTemplatePopUpClick; }
        set { _onMapTemplatePopUpClick = value; }
    }

    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }

    /// <summary>
    /// Chooses which event a button click raises; it is read at click time, so switching it needs
    /// no rebuild.
    /// </summary>
    private bool _isTimerMode = false;
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set { _isTimerMode = value; }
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

    private bool _isDisable = false;
    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            // The equality guard skips a full relayout when the same value is assigned again; the
            // base row gets the new value before update_presentation reads it.
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

    private bool _isHide = false;
    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            // Same guard as IsDisable; update_presentation turns the hidden flag into the button
            // mesh's isTrasparent.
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
	    get {return _baseItem;}
    }
	public syvelinIGui3dItem item
	{
		get {return _baseItem.item;}
	}
	public syvelinIGui3dMeshText text
	{
		get {return _baseItem.text;}
	}

    /// <summary>
    /// Depth of the button in front of the row, set once in onAwake to -0.001.
    /// </summary>
    private float _zHeight = 0; 
	
    public float zHeight
    {
        get { return _zHeight; }
    }

    /// <summary>
    /// Redoes the whole layout on every call, with no check for changes.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    
    public void onAwake(MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        // Subscribes through item, so _baseItem.onAwake must already have run.
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.anchor = TextAnchor.MiddleLeft;
        item.mesh.textureSize = new Vector2(1, 2);

        Vector3 v3Pos = new Vector3(0, 0, -0.001f);

        _mapTemplateButton = syvelin.Unity.Gui.System.CreateButton();
        // Parenting to the row item makes the button move with the row; only z is set here, and
        // update_presentation sets x and y.
        _mapTemplateButton.item.gameObject.transform.parent = item.transform;
        _mapTemplateButton.item.gameObject.transform.localPosition = new Vector3(_mapTemplateButton.item.gameObject.transform.localPosition.x, _mapTemplateButton.item.gameObject.transform.localPosition.y, v3Pos.z);
        _mapTemplateButton.text.text = "";
        _mapTemplateButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
        _mapTemplateButton.item.mesh.color = Color.white;
        _mapTemplateButton.onGfxStateCallback = (_sender, eState) =>
        {
        };

        // Timer mode calls the component callback with no arguments; otherwise the pop-up event
        // gets this controller as sender. A handler that is not set is skipped.
        _mapTemplateButton.onClickedCallback += (sender) => 
        {
            if(_isTimerMode)
            {
                if(_onClickComponentCallback != null)
                    _onClickComponentCallback();
            }
            else{
                if(_onMapTemplatePopUpClick != null)
                    _onMapTemplatePopUpClick(this);
            }
        };

        _zHeight = v3Pos.z; 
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
        // Copies the new layer to both the button and the base item so they render on the same
        // layer.
        _mapTemplateButton.item.layer = _baseItem.item.layer = oObj.layer; 
    }
    
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    
    private void onTransparencyChanged(float transparency)
    {
        // When disabled, pushes the given transparency toward 1 by the skin's disableFactor:
        // transparency 0.2 and factor 0.5 give 1 - 0.8 * 0.5 = 0.6.
        if(_isDisable)
            _mapTemplateButton.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
        else
            _mapTemplateButton.item.transparency = transparency;
    }
    
    private void update_presentation()
    {
        // Each visual style lays out the button from the row's current size.
        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:

                 Vector3 iSize = _baseItem.item.size;
                // In row style the button size comes from the row width through
                // CalculateComponentSize, x is row width minus button width, and y is -rowHeight/2
                // + buttonHeight/2: row height 0.1 and button height 0.04 give y = -0.05 + 0.02 =
                // -0.03.
                _mapTemplateButton.item.size = (Vector3)msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                _mapTemplateButton.item.gameObject.transform.localPosition = new Vector3((iSize.x - _mapTemplateButton.item.size.x),
                                                                                  -iSize.y / 2.0f + _mapTemplateButton.item.size.y / 2.0f,
                                                                                  -0.001f);
                _mapTemplateButton.item.mesh.scale = msUtility.CalculateScale(_mapTemplateButton.item.size, 0.75f);
                _mapTemplateButton.item.mesh.Update();

                // The text start x and the button width go to TextOverFlowScale with the row
                // width, and the result becomes the base row's overflowScale before its text is
                // redrawn.
                var textBoundaries = new System.Collections.Generic.List<float>();
                textBoundaries.Add(_baseItem.text.offset.x); // x coordinate whe the text start
                textBoundaries.Add(_mapTemplateButton.item.size.x); // x coordinate when buttons start

                _baseItem.overflowScale = msUtility.TextOverFlowScale(textBoundaries, (_baseItem.item.size.x));

                _baseItem.text.Update();
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                
                // Icon style makes the button as large as the row, so both position offsets come
                // out as zero.
                Vector3 nIconStyleSize = _baseItem.item.size;
                _mapTemplateButton.item.size = nIconStyleSize; 
                _mapTemplateButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _mapTemplateButton.item.size.x)/2.0f,
                                                                                  -(nIconStyleSize.y - _mapTemplateButton.item.size.y) / 2.0f,
                                                                                  -0.001f);
                _mapTemplateButton.item.mesh.scale = msUtility.CalculateScale(_mapTemplateButton.item.size, 0.75f);
                _mapTemplateButton.item.mesh.Update();                
                break;

                case syvelinGui3dItem.EVisualStyle.SummaryStyle:

                 // Summary style repeats the icon-style layout.
                 Vector3 nSummaryStyleSize = _baseItem.item.size;
                _mapTemplateButton.item.size = nSummaryStyleSize; 
                _mapTemplateButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _mapTemplateButton.item.size.x)/2.0f,
                                                                                  -(nSummaryStyleSize.y - _mapTemplateButton.item.size.y) / 2.0f,
                                                                                  -0.001f);
                _mapTemplateButton.item.mesh.scale = msUtility.CalculateScale(_mapTemplateButton.item.size, 0.75f);
                _mapTemplateButton.item.mesh.Update();                
                break;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        _baseItem.Update();
        
        // Hiding only marks the button mesh transparent; the button stays in place.
        if(_isHide){
            _mapTemplateButton.item.mesh.isTrasparent = true;
        }
        else{
            _mapTemplateButton.item.mesh.isTrasparent = false;
        }
        
        // Disabled uses the same blend as onTransparencyChanged on the base item's transparency
        // and turns off button input. Enabled copies the base transparency and turns input back
        // on. In both cases the flag is passed to the base row.
        if(_isDisable)
        {
            _mapTemplateButton.item.transparency =  1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _mapTemplateButton.item.isInteractive = false;
        }
        else 
        {
            _mapTemplateButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _mapTemplateButton.item.isInteractive = true;
        }
    }
    
    /// <summary>
    /// Null clears the stored icon but keeps the button's current texture and colour; otherwise the
    /// icon's texture, size, offset and colour replace the skin texture set in onAwake.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _icon = icon; 
        if (icon != null) 
        { 
            _mapTemplateButton.item.mesh.texture = _icon.Icon;
            _mapTemplateButton.item.mesh.textureSize = _icon.IconTextureSize;
            _mapTemplateButton.item.mesh.textureOffset = _icon.IconTextureOffset;
            _mapTemplateButton.item.mesh.color = _icon.IconTextureColor;
            _mapTemplateButton.item.mesh.Update(); 
        }
    }
}
