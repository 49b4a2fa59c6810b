/*
 * Adds a remote button at the end of a row controller. The MonoBehaviour forwards Awake and
 * OnDestroy to the controller. onAwake creates the button as a child of the row item. A click
 * calls the pop-up callback, or the component callback in timer mode. update_presentation sizes
 * and places the button according to the row's visual style, then applies the hide and disable
 * state to it and to the base row. isDisable and isHide only act when the value changes, and then
 * re-run the layout. SetIcon swaps the button's texture, texture size, offset and colour.
 */
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRemoteControlRowPro : MonoBehaviour
{
	public syvelinIGui3dEveRowRemoteControlProController syvelinController { get { return _controller; } }
	
	private void Awake() {
		useGUILayout = false;
		_controller.onAwake(this);
	}
	
	private void OnDestroy() {
		_controller.onDestroy();
	}

	private syvelinGui3dEveRowRemoteControlProController _controller = new syvelinGui3dEveRowRemoteControlProController();
}

public class syvelinGui3dEveRowRemoteControlProController : syvelinIGui3dEveRowRemoteControlProController, syvelinIGui3dBaseController
{	
	public syvelinGui3dEveRemoteControlRowProEvent onRemoteControlPopUpClick { get { return _onRemoteControlPopUpClick; } set { _onRemoteControlPopUpClick = value; } }
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return this._onClickComponentCallback; } set { _onClickComponentCallback = value; } }
	
	public bool isFeedbackBarVisible { get{ return _baseItem.isFeedbackBarVisible; } set{ _baseItem.isFeedbackBarVisible = value; } }
	public bool isArrowSubMenuVisible { get{ return _baseItem.isArrowSubMenuVisible; } set{ _baseItem.isArrowSubMenuVisible = value; } }
	/// <summary>
	/// Setting the same value again does nothing. A change is pushed to the base row and the layout
	/// is redone.
	/// </summary>
	public bool isDisable { get{ return _isDisable; } set{ if( this._isDisable != value ) { this._isDisable = value; _baseItem.IsDisable = value; update_presentation( ); } } }
	public bool isHide { get{ return _isHide; } set{ if( this._isHide != value ) { this._isHide = value; _baseItem.IsHide = value; update_presentation( ); } } }
	/// <summary>
	/// Timer mode triggers no layout. The click handler reads it at the moment of each click.
	/// </summary>
	public bool isTimerMode { get{ return _isTimerMode; } set{ this._isTimerMode = value; } }
	
	public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
	public syvelinIGui3dItem item { get { return _baseItem.item; } }
	public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
	public float zHeight { get { return _zHeight; } }
	
    /// <summary>
    /// This holds a default IconModel until SetIcon receives a non-null one.
    /// </summary>
    private IconModel iconRemoteControl = new IconModel();

	public void Update()
	{
		update_presentation();
	}
	
	public void onAwake(MonoBehaviour behaviour)
	{
		_baseItem.onAwake(behaviour);
		
		item.onScreenChangedCallback		+= onScreenChanged;
		item.onLayerChangedCallback			+= onLayerChanged;
		
		item.onSizeChangedCallback			+= onSizeChanged;
		item.onTransparencyCallback			+= onTransparencyChanged;
		
		_baseItem.text.anchor = TextAnchor.MiddleLeft;
		this._baseItem.item.mesh.textureSize = new Vector2( 1, 2 ); // the texture is very small
		Vector3 myPosition = new Vector3( 0, 0, -0.001f ); // move a little text over the z axis for avoid z-fing

		this._remoteButton = syvelin.Unity.Gui.System.CreateButton( );
		this._remoteButton.item.gameObject.transform.parent = this._baseItem.item.transform;
		// Only z changes, putting the button in front of the row's surface.
		this._remoteButton.item.gameObject.transform.localPosition = new Vector3( _remoteButton.item.gameObject.transform.localPosition.x, _remoteButton.item.gameObject.transform.localPosition.y, myPosition.z );
		_remoteButton.text.text = "";
		_remoteButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture; _remoteButton.item.mesh.color = new Color( 1, 1, 1, 1 );
		// Because this is assigned with = rather than +=, any earlier graphics-state handlers on
		// the button are replaced by one that does nothing.
		_remoteButton.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState ) { };
		// The click goes to exactly one callback, chosen by _isTimerMode, and only if that
		// callback is set.
		_remoteButton.onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				if( !_isTimerMode ) { if( this._onRemoteControlPopUpClick != null ) { this._onRemoteControlPopUpClick( this ); } }
				else { if( this._onClickComponentCallback != null ) { _onClickComponentCallback( ); } }
			};
		
		if( this._isHide ) { _remoteButton.item.mesh.isTrasparent = true; }
		else { _remoteButton.item.mesh.isTrasparent = false; }
		
		if( this._isDisable )
		{
			// A disabled row uses 1 - (1 - transparency) times (1 - disableFactor) and blocks input,
			// e.g. transparency 0 and factor 0.5 give 0.5.
			_remoteButton.item.transparency = 1f - ( 1f - _baseItem.item.transparency ) * ( 1f - syvelin.Unity.Gui.System.skin.disableFactor );
			_remoteButton.item.isInteractive = false;
		}
		else
		{
			_remoteButton.item.transparency = _baseItem.item.transparency;
			_remoteButton.item.isInteractive = true;
		}

		_zHeight = myPosition.z;
	}
	
	public void onDestroy()
	{
		_baseItem.onDestroy();
	}
	
	private void	onScreenChanged( float w, float h )
	{	update_presentation();
	}

	private void	onLayerChanged( GameObject oObj, int previousLayer )
	{	_remoteButton.item.layer = _baseItem.item.layer = oObj.layer;
	}
	
	private void	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{	update_presentation();
	}

	private void	onTransparencyChanged( float transparency )
	{
		// This uses the same disabled formula as onAwake, with the new transparency in place of
		// the row's current one.
		if( this._isDisable ) { _remoteButton.item.transparency = 1f - ( 1f - transparency ) * ( 1f - syvelin.Unity.Gui.System.skin.disableFactor ); }
		else { _remoteButton.item.transparency = transparency; }
	}
	
	private void update_presentation() {
		syvelinGui3dItem.EVisualStyle eVisualStyle = _baseItem.item.eVisualStyle;
		
		switch( eVisualStyle )
		{
			case syvelinGui3dItem.EVisualStyle.RowStyle:
			{
				Vector3 mySize = _baseItem.item.size;
				
				// In the row style, the button sits at the right edge and lines up with the row's
				// bottom. Example: a (1, 0.2) row with a 0.1 button gives x = 0.9, y = -0.1 + 0.05
				// = -0.05.
				this._remoteButton.item.size = msUtility.CalculateComponentSize( this._baseItem.item.size.x, 1 );
				this._remoteButton.item.gameObject.transform.localPosition = new Vector3( mySize.x - this._remoteButton.item.size.x,
	                                                                              -mySize.y / 2f + this._remoteButton.item.size.y / 2f, // y
	                                                                             - 0.001f ); // z
			    this._remoteButton.item.mesh.scale = msUtility.CalculateScale( this._remoteButton.item.size, 0.75f );
			    this._remoteButton.item.mesh.Update( );
				
				// The text's left offset and the button width go to TextOverFlowScale with the row
				// width, and the result becomes the row's overflow scale.
				List<float> tone = new List<float>();
				tone.Add(this._baseItem.text.offset.x);
				tone.Add(this._remoteButton.item.size.x);
		    	this._baseItem.overflowScale = msUtility.TextOverFlowScale( tone, _baseItem.item.size.x );
				
				this._baseItem.text.Update();
				
				break;
			}
			// In the icon style, the button is given the row's size, so both centring terms come
			// out as 0.
			case syvelinGui3dItem.EVisualStyle.IconStyle:
			{
				Vector3 mySize = _baseItem.item.size;
				
				this._remoteButton.item.size = mySize;
				this._remoteButton.item.gameObject.transform.localPosition = new Vector3( ( _baseItem.item.size.x - this._remoteButton.item.size.x ) / 2f,
	                                                                              -( mySize.y - this._remoteButton.item.size.y ) / 2f,
	                                                                             - 0.001f );
				this._remoteButton.item.mesh.scale = msUtility.CalculateScale( this._remoteButton.item.size, 0.75f );
			    this._remoteButton.item.mesh.Update( );

				break;
			}
			// The summary style changes no layout, but the hide and disable state below is still
			// applied.
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			{
				break;
			}
		}

		if( this._isHide ) { _remoteButton.item.mesh.isTrasparent = true; }
		else { _remoteButton.item.mesh.isTrasparent = false; }
		
		// IsDisable is set on the base row before its Update runs at the end.
		if( this._isDisable )
		{
			this._remoteButton.item.transparency = 1f - ( 1f - _baseItem.item.transparency ) * ( 1f - syvelin.Unity.Gui.System.skin.disableFactor );
            _baseItem.IsDisable = _isDisable;			
			this._remoteButton.item.isInteractive = false;
		}
		else
		{
			_remoteButton.item.transparency = _baseItem.item.transparency;
			_baseItem.IsDisable = _isDisable;
			_remoteButton.item.isInteractive = true;
		}

		_baseItem.item.eVisualStyle = item.eVisualStyle;
		_baseItem.Update( );
	}
	
	/// <summary>
	/// A null icon is ignored and leaves the current texture in place. Otherwise the button's text
	/// is cleared so only the icon shows.
	/// </summary>
	public void SetIcon( IconModel icon )
	{
		if( icon != null )
		{
			this.iconRemoteControl = icon;
			
			this._remoteButton.item.mesh.texture = iconRemoteControl.Icon;
			this._remoteButton.item.mesh.textureSize = iconRemoteControl.IconTextureSize;
			this._remoteButton.item.mesh.textureOffset = iconRemoteControl.IconTextureOffset;
			this._remoteButton.item.mesh.color = iconRemoteControl.IconTextureColor;
			
			this._remoteButton.text.text = "";
			this._remoteButton.text.Update( );
		}
	}
    
	private syvelinIGui3dButtonProController	_remoteButton;
	private syvelinGui3dEveRemoteControlRowProEvent	_onRemoteControlPopUpClick;
	private syvelinGui3dEveRowChildComponentProEvent	_onClickComponentCallback;
	private bool	_isDisable;
	private bool	_isHide;
	private bool	_isTimerMode;
	private float	_zHeight;
	private syvelinGui3dEveRowProController	_baseItem = new syvelinGui3dEveRowProController();
}
