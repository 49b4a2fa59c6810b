/*
 * A settings row that pairs a base row controller with a toggle button placed over it, keeps a
 * boolean on/off state, and swaps the button's texture between an off icon and an on icon. onAwake
 * must run first: it stores the MonoBehaviour, subscribes to the base row's screen, layer, size
 * and transparency events, and creates the button as a child of the row with its click and
 * graphic-state callbacks. A click either changes the state according to the switch mode and
 * raises the value-change callback, or, in timer mode, only raises the component-click callback.
 * update_presentation lays the button out for the row's visual style and pushes the hide, disable
 * and transparency settings into both the button and the base row.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowSwitchProController : syvelinIGui3dEveRowSwitchProController, syvelinIGui3dBaseController
{    
	/// <summary>
	/// Returns the off icon first and then the on icon; either entry can be null after SetIcon was
	/// given null.
	/// </summary>
	public List<IconModel> GetIcons()
	{
		List<IconModel> icons = new List<IconModel>();
		icons.Add(_iconOff);
		icons.Add(_iconOn);
		
		return icons;
	}
	
	/// <summary>
	/// Only a real change is forwarded to the base row and followed by a re-layout; assigning the
	/// current value does nothing, and the blink coroutine is not re-evaluated here.
	/// </summary>
	public bool IsHide
    {
        set
        {
			if (_isHide!=value)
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
	
	/// <summary>
	/// Only a real change is forwarded; update_presentation then sets the button's transparency and
	/// interactivity from this flag unless DisableAllInteraction is active.
	/// </summary>
	public bool IsDisable
    {
        set
        {
			if  (_isDisable!=value)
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

	/// <summary>
	/// While true, clicks neither change the state nor swap icons and only raise
	/// onClickComponentCallback; setting it triggers no refresh.
	/// </summary>
	public bool isTimerMode
    {
        set
        {
			_isTimerMode = value;
        }
		
		get
		{
			return _isTimerMode;
		}
    }
	
	/// <summary>
	/// Each assignment runs co_Manager, which uses the MonoBehaviour stored by onAwake, so this
	/// must not be set before onAwake.
	/// </summary>
	public bool isBlinking
    {
        set
        {
			_isBlinking = value;
			co_Manager();
        }
		
		get
		{
			return _isBlinking;
		}
    }
	
	public syvelinIGui3dMeshText switchText
    {
        get{ return _switch.text; }
    }
	
	/// <summary>
	/// Read only inside the click handler, so a change takes effect from the next click.
	/// </summary>
	public EGfxSwitchMode switchMode
	{
		get{ return _switchMode; }
		set{ _switchMode = value; }
	}
	
	public syvelinGui3dEveRowProController baseItemRow {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text {
        get{ return _baseItem.text; }
	}
    
	/// <summary>
	/// Local z offset given to the button in onAwake (-0.001); 0 until then.
	/// </summary>
	public float zHeight {
        get { return _zHeight; }
    }

    /// <summary>
    /// The created button; null until onAwake has run.
    /// </summary>
    public syvelinIGui3dBaseController component {
        get { return _switch; }
    }

    public bool isFeedbackBarVisible {
        get { return _baseItem.isFeedbackBarVisible; }
        set { _baseItem.isFeedbackBarVisible = value; }
    }

    public bool isArrowSubMenuVisible {
        get { return _baseItem.isArrowSubMenuVisible; }
        set { _baseItem.isArrowSubMenuVisible = value; }
    }
	
	public syvelinGui3dEveRowSwitchProEvent onValueChangeCallback
    {
        get{ return _onValueChangeCallback; }
        set{ _onValueChangeCallback = value; }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get{ return _onClickComponentCallback; }
        set{ _onClickComponentCallback = value; }
    }
	
	public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get{ return _onClickedCallback; }
        set{ _onClickedCallback = value; }
    }

    public syvelinGui3dEveRowSwitchProEvent onBuildTimerInterface
    {
        get{ return _onBuildTimerInterface; }
        set{ _onBuildTimerInterface = value; }
    }

    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// The behaviour is kept because co_Manager starts and stops coroutines on it.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
		
		_baseItem.onAwake(behaviour);
		
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
		
		// A small negative local z places the button just off the row's plane; the same value is
		// later stored in _zHeight.
		Vector3 fdWorldPosition = new Vector3(0, 0, -0.001f);
		
		_switch = syvelin.Unity.Gui.System.CreateButton();
		_switch.item.name = "_switch";
		// Parenting to the row transform makes the button move with the row; its x and y are set
		// by update_presentation.
		_switch.item.gameObject.transform.parent = _baseItem.item.transform;
		_switch.item.gameObject.transform.localPosition = new Vector3( _switch.item.gameObject.transform.localPosition.x, _switch.item.gameObject.transform.localPosition.y, fdWorldPosition.z);
		_switch.text.text = "";
		_switch.toggle = true;
		_switch.item.selectable.parentNotify = true;
		// Picks the icon from sender.selected and copies its texture, size, offset and colour to
		// the button mesh; in timer mode, or when that icon is null, the mesh is left unchanged.
		_switch.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			if(!_isTimerMode)
			{
				if(sender.selected)
				{
					if(_iconOn!=null)
					{
						_switch.item.mesh.texture = _iconOn.Icon;
						_switch.item.mesh.textureSize = _iconOn.IconTextureSize;
						_switch.item.mesh.textureOffset = _iconOn.IconTextureOffset;
						_switch.item.mesh.color = _iconOn.IconTextureColor;
						_switch.item.mesh.Update();
					}
				}
				else
				{
					if(_iconOff!=null)
					{
						_switch.item.mesh.texture = _iconOff.Icon;
						_switch.item.mesh.textureSize = _iconOff.IconTextureSize;
						_switch.item.mesh.textureOffset = _iconOff.IconTextureOffset;
						_switch.item.mesh.color = _iconOff.IconTextureColor;
						_switch.item.mesh.Update();
					}
				}
			}
		};
		_switch.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
		{
			if(!_isTimerMode)
			{
				if(_switchMode==EGfxSwitchMode.Normal)
				{
					// Normal flips the state; SendOnlyOff and SendOnlyOn force one value, so
					// repeated clicks keep sending the same state.
					_switchState = !_switchState;
				}
				else if(_switchMode==EGfxSwitchMode.SendOnlyOff)
				{
					_switchState = false;
				}
				else if(_switchMode==EGfxSwitchMode.SendOnlyOn)
				{
					_switchState = true;
				}
				// The button's selected flag is kept equal to _switchState so the drawn state
				// matches GetValue.
				sender.selected = _switchState;
				
				if(_onValueChangeCallback!=null)
				{
					// The listener receives this controller and can read the new state through
					// GetValue.
					_onValueChangeCallback(this);
				}
			}
			else
			{
				if(_onClickComponentCallback!=null)
				{
					// Timer mode ignores the switch mode entirely and leaves _switchState
					// untouched.
					_onClickComponentCallback();
				}
			}
		};
		
		_zHeight = fdWorldPosition.z;
	}

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// The button follows the row onto the row object's new layer; previousLayer is not used.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        _switch.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

	private void onTransparencyChanged(float transparency)
	{
		if(_isDisable)
		{
			// Disabled: opacity scaled by the skin disable factor, e.g. 0.2 with factor 0.5 gives
			// 1 - 0.8*0.5 = 0.6.
			_switch.item.transparency = 1f - (1f-transparency)*(1f-syvelin.Unity.Gui.System.skin.disableFactor);
		}
		else
		{
			// When enabled, the button takes the row's transparency unchanged.
			_switch.item.transparency = transparency;
		}
	}

    /// <summary>
    /// Called from Update and from every screen or size change, so it must be cheap to repeat; it
    /// recomputes the button's size, scale and position from the current row size each time.
    /// </summary>
    private void update_presentation()
    {
        syvelinGui3dItem.EVisualStyle eStyle = item.eVisualStyle;
        switch (eStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 fdRowSize = _baseItem.item.size;
				    Vector3 fdComponentLocalPosition = _switch.item.gameObject.transform.localPosition;
				    
				    // Switch

				    _switch.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1); 
				    // The mesh scale is derived from the new button size with a factor of 0.75,
				    // and Update applies it before the button is positioned.
				    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
				    _switch.item.mesh.Update();
				    // Puts the button against the row's right side: a row 10 wide and 2 high with
				    // a 1×1 button gives x = 10 − 0.5 − 0.5 = 9 and y = −1 + 0.5 = −0.5, keeping
				    // the current z.
				    _switch.item.gameObject.transform.localPosition = new Vector3(fdRowSize.x-_switch.item.size.x/2.0f-_switch.item.size.x*0.5f,-fdRowSize.y/2.0f+_switch.item.size.y/2.0f,fdComponentLocalPosition.z);

				    //Row

				    List<float> dim = new List<float>();
				    dim.Add(_baseItem.text.offset.x);
				    dim.Add(_switch.item.size.x);
				    // The label's overflow scale is computed from its x offset plus the button
				    // width measured against the row width, so the button's space is counted when
				    // fitting the text.
				    _baseItem.overflowScale = msUtility.TextOverFlowScale(dim, _baseItem.item.size.x);
				    _baseItem.text.Update();
				    
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 fdRowSize = _baseItem.item.size;
                    Vector3 fdComponentLocalPosition = _switch.item.gameObject.transform.localPosition;

                    // Switch

                    _switch.item.size = fdRowSize;                    
                    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                    _switch.item.mesh.Update();
                    // The button fills the whole row here, so y works out to −h/2 + h/2 = 0 and x
                    // is 0.
                    _switch.item.gameObject.transform.localPosition = new Vector3(0, -fdRowSize.y/2.0f+_switch.item.size.y/2.0f, fdComponentLocalPosition.z);
                }
                break;
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    Vector3 fdRowSize = _baseItem.item.size;
                    Vector3 fdComponentLocalPosition = _switch.item.gameObject.transform.localPosition;

                    // Switch

                    _switch.item.size = fdRowSize;
                    _switch.item.mesh.scale = msUtility.CalculateScale(_switch.item.size, 0.75f);
                    _switch.item.mesh.Update();
                    // Same layout as the icon style: a full-size button centred at x = 0, y = 0.
                    _switch.item.gameObject.transform.localPosition = new Vector3(0, -fdRowSize.y / 2.0f + _switch.item.size.y / 2.0f, fdComponentLocalPosition.z);
                }
                break;
        }

		// Hiding only switches the mesh's isTrasparent flag; the button stays active and keeps its
		// layout.
		if(_isHide)
		{
			_switch.item.mesh.isTrasparent = true;
		}
		else
		{
			_switch.item.mesh.isTrasparent = false;
		}
		

		if (_isDisable)
		{
			// Update _switch transparency
			_switch.item.transparency = 1f - (1f-_baseItem.item.transparency)*(1f-syvelin.Unity.Gui.System.skin.disableFactor);

			// After DisableAllInteraction(true) this block is skipped, so the base row's disable
			// flag and the button's interactivity are left as DisableAllInteraction set them.
			if(!_disableInteraction)
			{
				// Update ItemRow
				_baseItem.IsDisable = _isDisable;
				
				// Disable interaction _switch port
				_switch.item.isInteractive = false;
			}
		}
		else
		{
			// Update _switch transparency
			_switch.item.transparency = _baseItem.item.transparency;

			if(!_disableInteraction)
			{
				// Update ItemRow
				_baseItem.IsDisable = _isDisable;
				
				// Enable interaction _switch port
				_switch.item.isInteractive = true;
			}
		}

		_baseItem.item.eVisualStyle = item.eVisualStyle;
		// The base row refreshes last, after its disable flag has been set above.
		_baseItem.Update();
	}

	/// <summary>
	/// Sets the state and applies the matching icon directly, without raising onValueChangeCallback
	/// and regardless of timer mode.
	/// </summary>
	public void SetValue(bool newValue)
	{
		_switchState = newValue;
		_switch.selected = _switchState;
		
		if(_switch.selected)
		{
			if(_iconOn!=null)
			{
				_switch.item.mesh.texture = _iconOn.Icon;
				_switch.item.mesh.textureSize = _iconOn.IconTextureSize;
				_switch.item.mesh.textureOffset = _iconOn.IconTextureOffset;
				_switch.item.mesh.color = _iconOn.IconTextureColor;
				_switch.item.mesh.Update();
			}
		}
		else
		{
			if(_iconOff!=null)
			{
				_switch.item.mesh.texture = _iconOff.Icon;
				_switch.item.mesh.textureSize = _iconOff.IconTextureSize;
				_switch.item.mesh.textureOffset = _iconOff.IconTextureOffset;
				_switch.item.mesh.color = _iconOff.IconTextureColor;
				_switch.item.mesh.Update();
			}
		}
	}
	
	public bool GetValue()
	{
		return _switchState;
	}

	/// <summary>
	/// Parameters are ordered off then on; both are stored even when null, and the icon for the
	/// current state is applied only if it is not null.
	/// </summary>
	public void SetIcon(IconModel iconOff, IconModel iconOn)
	{
		_iconOn = iconOn;
		_iconOff = iconOff;
		
		if(!_switchState)
		{
			if(iconOff!=null)
			{
				_switch.item.mesh.texture = iconOff.Icon;
				_switch.item.mesh.textureSize = iconOff.IconTextureSize;
				_switch.item.mesh.textureOffset = iconOff.IconTextureOffset;
				_switch.item.mesh.color = iconOff.IconTextureColor;
				_switch.item.mesh.Update();
			}
		}
		else
		{
			if(iconOn!=null)
			{
				_switch.item.mesh.texture = iconOn.Icon;
				_switch.item.mesh.textureSize = iconOn.IconTextureSize;
				_switch.item.mesh.textureOffset = iconOn.IconTextureOffset;
				_switch.item.mesh.color = iconOn.IconTextureColor;
				_switch.item.mesh.Update();
			}
		}
	}
	
	/// <summary>
	/// Sets the row's and the button's interactivity directly and makes update_presentation stop
	/// changing them; passing false makes both interactive again, and the next update_presentation
	/// reapplies the disable state.
	/// </summary>
	public void DisableAllInteraction(bool value)
	{
		_disableInteraction = value;
		item.isInteractive = !value;
		_switch.item.isInteractive = !value;
	}

    public string GetValueAsString()
    {
        if(_switchState)
            return "1";

        // Anything other than an on state, including before the first click, yields "0".
        return "0";
    }

	/// <summary>
	/// Blinking runs only while enabled and visible: all coroutines on the stored MonoBehaviour are
	/// stopped, then "coBlink" is started by name on it if the row is active. In every other case
	/// all coroutines are stopped and the row's transparency is set to 0.
	/// </summary>
	private void co_Manager()
	{
		if(_isBlinking==true && _isDisable==false && _isHide==false)
		{
			_behaviour.StopAllCoroutines();

			if(_baseItem.item.isActive)
				_behaviour.StartCoroutine("coBlink");
		}
		else
		{
			_behaviour.StopAllCoroutines();
			_baseItem.item.transparency = 0;
		}
	}

    private syvelinIGui3dButtonProController _switch;
    /// <summary>
    /// The base row that supplies item, text, size and events; it is constructed with the field,
    /// but only onAwake sets it up.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    /// <summary>
    /// Both icons start as new IconModel instances, so the null checks only matter after SetIcon
    /// was given null.
    /// </summary>
    private IconModel _iconOn = new IconModel();
    private IconModel _iconOff = new IconModel();
	private MonoBehaviour _behaviour;
	private bool _isHide = false;
	private bool _isDisable = false;
	private bool _isTimerMode = false;
	private bool _isBlinking = false;
	/// <summary>
	/// Set by DisableAllInteraction; while true, update_presentation leaves all interactivity flags
	/// alone.
	/// </summary>
	private bool _disableInteraction = false;
	private EGfxSwitchMode _switchMode = EGfxSwitchMode.Normal;
	private float _zHeight = 0;
	/// <summary>
	/// Source of truth for GetValue and GetValueAsString; changed by clicks outside timer mode and
	/// by SetValue.
	/// </summary>
	private bool _switchState = false;
	private syvelinGui3dEveRowSwitchProEvent _onValueChangeCallback;
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
	private syvelinGui3dEveRowProEvent _onClickedCallback;
	private syvelinGui3dEveRowSwitchProEvent _onBuildTimerInterface;
}
