/*
 * Builds a button with an icon beside its label on top of a base button controller, and can swap
 * in a second icon. The MonoBehaviour forwards Awake and OnDestroy to the controller. onAwake
 * styles the base button and wraps its click, down and up callbacks. Without pulse mode, each
 * click toggles between the first icon and icon2. In pulse mode, down shows icon2 and up restores
 * the first icon. After the icon swap, the consumer's own callback is invoked. update_presentation
 * keeps the icon square at the button's height, moves the label beside it, and widens the button
 * to fit the icon and text, or to minWidth.
 */
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRemoteControlButtonPro : MonoBehaviour
{
	public syvelinIGui3dEveRemoteControlButtonProController syvelinController
	{ get { return _controller; } }
	
	private void Awake() {
		useGUILayout = false;
		_controller.onAwake( this );
	}
	
	private void OnDestroy() {
		_controller.onDestroy( );
	}
	
	private syvelinGui3dEveRemoteControlButtonProController _controller = new syvelinGui3dEveRemoteControlButtonProController( );
}

public class syvelinGui3dEveRemoteControlButtonProController : syvelinIGui3dEveRemoteControlButtonProController, syvelinIGui3dBaseController
{
	public syvelinIGui3dButtonProController button { get { return _base; } }
	public syvelinIGui3dImageProController icon { get { return _icon; } }
	public float minWidth { get { return _minWidth; } set { _minWidth = value; } }
	
	public int ID { get { return id; } set { id = value; } }
	public syvelinGui3dEveRemoteControlButtonProEvent onClickedCallback { get { return _onClickedCallback; } set { _onClickedCallback = value; } }
	public syvelinGui3dEveRemoteControlButtonProEvent onUpCallback { get { return _onUpCallback; } set { _onUpCallback = value; } }
	public syvelinGui3dEveRemoteControlButtonProEvent onDownCallback { get { return _onDownCallback; } set { _onDownCallback = value; } }
	
	public Texture2D icon2 { get{ return _icon2; } set{ _icon2 = value; } }
	public Vector3 iconTextureSize2 { get{ return _iconTextureSize2; } set{ _iconTextureSize2 = value; } }
	public Vector3 iconTextureOffset2 { get{ return _iconTextureOffset2; } set{ _iconTextureOffset2 = value; } }

	/// <summary>
	/// Both setters also write the saved first-icon fields, so a later swap back restores the new
	/// values. The icon2 properties only store their values and apply nothing until a swap.
	/// </summary>
	public Vector3 iconTextureSize { get{ return _icon.imageTextureSize; } set{ _icon.imageTextureSize = value; _iconTextureSize = value; } }
	public Vector3 iconTextureOffset { get{ return _icon.imageTextureOffset; } set{ _icon.imageTextureOffset = value; _iconTextureOffset = value; } }
	public Color32 iconColor2 { get{ return _iconColor2; } set{ _iconColor2 = value; } }
	
	public bool isPulse { get{ return _isPulse; } set{ _isPulse = value; } }
	public syvelinIGui3dItem item { get{ return _base.item; } }
	public syvelinIGui3dMeshText text { get{ return _base.text; } }
	/// <summary>
	/// The icon depth of -0.001 is added to the base button's depth.
	/// </summary>
	public float zHeight { get { return _base.zHeight + _zHeight; } }


	/// <summary>
	/// The base button updates first, so layout reads its current size.
	/// </summary>
	public void Update()
	{	_base.Update();
		update_presentation( );
	}
	
	public void onAwake( MonoBehaviour behaviour )
	{	_base.onAwake( behaviour );
		_base.onGfxStateCallback += onGfxState;
		_base.text.text = "text"; _base.text.Update( );
		_base.item.mesh.texture = null; _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture; _base.item.mesh.Update( );
		// The swap only happens when icon2 is set. The consumer's click callback runs in every
		// mode.
		_base.onClickedCallback += delegate( syvelinIGui3dButtonProController sender )
			{
				if( !_isPulse )
				{
					// _switchState records whether icon2 is shown, so each click alternates
					// between the first icon and icon2.
					if( _switchState )
					{
						if( this.icon2 != null )
						{
							// Restores the first icon from the fields kept when icon2 was shown.
							_switchState = false;
							icon.image = this._iconTexture;
							icon.imageColor = _iconColor;
							icon.imageTextureOffset = _iconTextureOffset;
							icon.imageTextureSize = _iconTextureSize;
						}
					}
					else
					{
						if( this.icon2 != null )
						{
							_switchState = true;
							// The current icon state is saved here so that the next click can
							// restore it.
							_iconTexture = this._icon.image;
							_iconColor = this._icon.imageColor;
							_iconTextureOffset = this._icon.imageTextureOffset;
							_iconTextureSize = this._icon.imageTextureSize;
							this._icon.image = _icon2;
							this._icon.imageColor = _iconColor2;
							this._icon.imageTextureOffset = _iconTextureOffset2;
							this._icon.imageTextureSize = _iconTextureSize2;
						}
					}					
				}

				if( _onClickedCallback != null ) { _onClickedCallback( this ); }
			};
		
		// In pulse mode, pressing saves the current icon and shows icon2 for as long as the button
		// is held.
		_base.onDownCallback += delegate( syvelinIGui3dButtonProController sender )
			{				
				if( _isPulse && this.icon2 != null )
				{
					_iconTexture = this._icon.image;
					_iconColor = this._icon.imageColor;
					_iconTextureOffset = this._icon.imageTextureOffset;
					_iconTextureSize = this._icon.imageTextureSize;
					this._icon.image = _icon2;
					this._icon.imageColor = _iconColor2;
					this._icon.imageTextureOffset = _iconTextureOffset2;
					this._icon.imageTextureSize = _iconTextureSize2;		
				}			
			
				if( _onDownCallback != null ) { _onDownCallback( this ); }
			};
		
		// Releasing puts back the icon state saved on the press.
		_base.onUpCallback += delegate( syvelinIGui3dButtonProController sender )
			{	
				if( _isPulse && this.icon2 != null )
				{
					icon.image = this._iconTexture;
					icon.imageColor = _iconColor;
					icon.imageTextureOffset = _iconTextureOffset;
					icon.imageTextureSize = _iconTextureSize;
				}
			
				if( _onUpCallback != null ) { _onUpCallback( this ); }
			};	
		
		// These subscriptions go on the base button's item, because the item property forwards to
		// it.
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;		
		item.onSizeChangedCallback += onSizeChanged;		
		item.onTransparencyCallback += onTransparencyChanged;
		
		Vector3 myPosition = Vector3.zero;
		myPosition.z = ( -0.001f ); // move a little text over the z axis for avoid z-fing
		
		_icon = syvelin.Unity.Gui.System.CreateImage( );
		_icon.item.transform.parent = _base.item.transform;
		_icon.item.name = "_icon";
		// The font size is 0.3 of msUtility.CalculateHeightRow(0).
		_icon.text.text = ""; _icon.text.fontSize = msUtility.CalculateHeightRow( 0 ) * 0.3f; _icon.text.Update( );
		// The icon's own mesh is made fully transparent, so only its image shows.
		_icon.item.mesh.texture = null; _icon.item.mesh.color = new Color( 0, 0, 0, 0 );
		_icon.image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_icon.letterBox = true;
		
		_icon.item.isInteractive = false;
		// A click selection on the icon itself also reaches the consumer's click callback. It
		// skips the icon toggle that the base button's handler performs.
		_icon.item.selectionCallbacks.onClickedCallback += delegate( syvelinSelectionManager.SelectionData oData )
			{ if( _onClickedCallback != null ) { _onClickedCallback( this ); } };

		_zHeight = myPosition.z;
	}

	public void onDestroy( )
	{	_base.onDestroy( );
	}

	private void	onScreenChanged( float w, float h )
	{	update_presentation( );
	}

	private void	onLayerChanged( GameObject oObj, int previousLayer )
	{	_icon.item.layer = _base.item.layer = oObj.layer;
	}
	
	private void	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{	update_presentation( );
	}

	private void	onTransparencyChanged( float transparency )
	{	_icon.item.transparency = _base.item.transparency = transparency;
	}
	
	private void onGfxState( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
	{
	}

	/// <summary>
	/// The icon is a square whose side is the button height. Example: a height of 0.1 gives a
	/// 0.1x0.1 icon.
	/// </summary>
	private void update_presentation( )
	{
		float myIconSize = _base.item.size.y;
		_icon.item.size = new Vector3( myIconSize, myIconSize );
		_icon.item.transform.localPosition = new Vector3( 0, 0, _base.item.transform.localPosition.z - 0.001f );

		// With no image, the label is centred and the icon contributes no width.
		if( _icon.image == null )
		{
			_icon.imageColor = new Color( 0, 0, 0, 0 );
			_base.text.offset = new Vector3( 0, 0 );
			_base.text.anchor = TextAnchor.MiddleCenter;
			myIconSize = 0;
		}
		else
		{
			_base.text.offset = new Vector3( _icon.item.size.x, 0 );
			_base.text.anchor = TextAnchor.MiddleLeft;			
		}

		_base.text.Update(); 
		
		// With no label, the width is the button height plus the text bounds, or minWidth if that
		// is larger. The icon is then centred. Example: a height of 0.1 and a minWidth of 0.3 give
		// a width of 0.3 and icon x = (0.3-0.1)/2 = 0.1.
		if( _base.text.text == "" )
		{
			myIconSize = _base.item.size.y;

			if( myIconSize + _base.text.textBounds.size.x < _minWidth )
			{ _base.item.size = new Vector3( _minWidth, _base.item.size.y ); }
			else
			{ _base.item.size = new Vector3( myIconSize + _base.text.textBounds.size.x, _base.item.size.y ); }
			
			_icon.item.transform.localPosition = new Vector3( ( _base.item.size.x - _icon.item.size.x ) / 2f, _icon.item.transform.localPosition.y, _icon.item.transform.localPosition.z );
		}
		else
		{
			// With a label, a 0.05 margin is added. Example: icon 0.1 plus text 0.2 plus 0.05
			// gives 0.35, which beats a minWidth of 0.3.
			if( myIconSize + _base.text.textBounds.size.x + 0.05f < _minWidth ) // 0.05 meters offset
			{ _base.item.size = new Vector3( _minWidth, _base.item.size.y ); }
			else
			{ _base.item.size = new Vector3( myIconSize + _base.text.textBounds.size.x + 0.05f, _base.item.size.y ); }
		}

        // Both fill amounts come from the camera's pixel width, with y twice x. Each is divided by
        // the item size and subtracted from 1 to give the mesh scale.
        float xFillAmount = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 1.0f; // one pixel
        float yFillAmount = syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2.0f; // two pixels
        float xScale = 1f - ( xFillAmount / _base.item.size.x );
        float yScale = 1f - ( yFillAmount / _base.item.size.y );
        _base.item.mesh.scale = new Vector3( xScale, yScale );
        _base.item.mesh.Update( );
	}
	
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController( );
	
	private syvelinIGui3dImageProController _icon;
	private float _minWidth;
	private syvelinGui3dEveRemoteControlButtonProEvent _onClickedCallback;
	private syvelinGui3dEveRemoteControlButtonProEvent _onUpCallback;
	private syvelinGui3dEveRemoteControlButtonProEvent _onDownCallback;
	private Texture2D _icon2;
	private Texture2D _iconTexture;
	private bool _isPulse;
	/// <summary>
	/// This is true while icon2 is showing in toggle mode.
	/// </summary>
	private bool _switchState;
	private float _zHeight;
	
	/// <summary>
	/// ID stays -1 until a caller assigns one.
	/// </summary>
	private int id = -1;
	private Vector3 _iconTextureSize2 = Vector3.zero;
	private Vector3 _iconTextureOffset2 = Vector3.zero;
	private Vector3 _iconTextureSize = Vector3.zero;
	private Vector3 _iconTextureOffset = Vector3.zero;
	private Color32 _iconColor2 = new Color32( 0, 0, 0, 0 );
	private Color32 _iconColor = new Color32( 0, 0, 0, 0 );
}
