/*
 * Lays out a grid of image buttons on a 3D GUI item. The MonoBehaviour creates one controller in
 * its field initializer and forwards Awake and OnDestroy to it. onAwake builds the background item
 * and a centred text child, then subscribes to the item's screen, layer, size and transparency
 * callbacks. CreateMatrix adds or destroys buttons to match xCount times yCount, BestFit sizes the
 * background to the grid's aspect, and update_presentation places every button in a cell of the
 * background. CreateMatrix uses _baseItem, so it needs onAwake to have run first, and it does not
 * lay out buttons itself.
 */
using System;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

public class syvelinGui3dEveRemoteControlButtonMatrixPro : MonoBehaviour
{
	public syvelinIGui3dEveRemoteControlButtonMatrixProController syvelinController
	{ get { return _controller; } }
	
	/// <summary>
	/// Turning off useGUILayout skips Unity's OnGUI layout pass for this component.
	/// </summary>
	private void Awake() {
		useGUILayout = false;
		_controller.onAwake( this );
	}
	
	private void OnDestroy() {
		_controller.onDestroy( );
	}
	
	private syvelinGui3dEveRemoteControlButtonMatrixProController _controller = new syvelinGui3dEveRemoteControlButtonMatrixProController( );
}

public class syvelinGui3dEveRemoteControlButtonMatrixProController : syvelinIGui3dEveRemoteControlButtonMatrixProController, syvelinIGui3dBaseController
{
	public List<syvelinIGui3dEveImageProController>	buttons { get { return _buttons; } }
	public syvelinIGui3dItem item { get { return _baseItem; } }
	public syvelinIGui3dMeshText text { get { return _textItem; } }
	public float zHeight { get { return _zHeight; } }
	public int count { get { return _buttons.Count; } }
	/// <summary>
	/// xCount and yCount are both zero until CreateMatrix is first called.
	/// </summary>
	public byte xCount { get{ return _matrix[ 0 ]; } }
	public byte yCount { get{ return _matrix[ 1 ]; } }
	public byte maxCount { get{ return (byte) Mathf.Max( _matrix[0], _matrix[1] ); } }
	
	public void Update( )
	{
		update_presentation( );
	}
	
	public void BestFit( Vector3 maxSize )
	{
		best_fit( maxSize );
	}
	
	public void CreateMatrix( byte xCount, byte yCount )
	{
		create_matrix( xCount, yCount );
	}
	
	/// <summary>
	/// An out-of-range id returns null instead of throwing.
	/// </summary>
	public syvelinIGui3dEveImageProController GetButton( int id )
	{	
		if( id < 0 ) { return null; }
		if( id >= _buttons.Count ) { return null; }
		return _buttons[ id ];
	}
	
	/// <summary>
	/// Returns -1 when the button is not in the list.
	/// </summary>
	public int GetButtonID( syvelinIGui3dEveImageProController btn )
	{	
		return _buttons.IndexOf( btn );
	}

	public void onAwake( MonoBehaviour behaviour )
	{
		_behaviour = behaviour;
		GameObject theGameObject = _behaviour.gameObject;		
		_baseItem = new syvelinGui3dItem( );
		_baseItem.Init( theGameObject, theGameObject.GetComponent<BoxCollider>( ), this, 0 );
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;		
		_baseItem.onSizeChangedCallback += onSizeChanged;		
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		Vector3 myPosition = new Vector3( 0, 0, -0.001f ); // move a little text over the z axis for avoid z-fing
		_textItem = new syvelinGui3dMeshText( 0 ); _textItem.Init( );
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = theGameObject.transform;
		_textItem.gameObject.transform.localPosition = myPosition;

		// The text sits at -0.001 and everything placed at _this_zHeight sits at -0.002, one step
		// closer again. Example: before any button exists, zHeight is -0.002 + 0 = -0.002.
		myPosition.z += ( -0.001f ); // move a little text over the z axis for avoid z-fing
		_this_zHeight = myPosition.z;
		_zHeight = _this_zHeight + _button_zHeight;
	}

	public void onDestroy( )
	{	_textItem.Term( );
		_baseItem.Term( );
	}

	private void	onScreenChanged( float w, float h )
	{	update_presentation( );
	}

	private void	onLayerChanged( GameObject oObj, int previousLayer )
	{
		_textItem.gameObject.layer = oObj.layer;
		for( int i = 0; i < _buttons.Count; i++ ) { _buttons[ i ].item.layer = oObj.layer;  }
	}
	
	private void	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{	update_presentation( );
	}

	private void	onTransparencyChanged( float transparency )
	{	_textItem.transparency = transparency;
		for( int i = 0; i < _buttons.Count; i++ ) { _buttons[ i ].item.transparency = transparency; }
	}
	
	private void create_matrix( byte xCount, byte yCount )
	{
		// If the dimensions are unchanged, the call returns here, so repeating it does not rebuild
		// the buttons.
		if( _matrix[ 0 ] == xCount && _matrix[ 1 ] == yCount ) { return; }
		
		_matrix[ 0 ] = xCount; _matrix[ 1 ] = yCount;
		
		// The byte operands are promoted to int, so the product cannot overflow: at most 255 * 255
		// = 65025.
		int myCount = _matrix[ 0 ] * _matrix[ 1 ];
		
		// A zero in either dimension destroys every button and resets the button depth, so zHeight
		// falls back to the text depth.
		if( myCount == 0 )
		{
			for( int i = 0; i < _buttons.Count; i++ )
			{
				UnityEngine.Object.Destroy( _buttons[ i ].item.gameObject );
				_button_zHeight = 0;
			}
			_buttons.Clear( );
		}
		else
		{
			Vector3 myPosition = new Vector3( 0, 0, -0.001f ); // move a little text over the z axis for avoid z-fing
			
			if( myCount > _buttons.Count )
			{				
				// Only the missing indices are created, so existing buttons keep their state. Each
				// new button is named after its index.
				for( int i = _buttons.Count; i < myCount; i++ )
				{					
					syvelinIGui3dEveImageProController myButton = msFactory.CreateImage( );
					
					myButton.item.name = i.ToString( );
					myButton.item.transform.parent = _baseItem.transform;
					// This position is temporary. update_presentation, run through Update or
					// BestFit, places the button in its cell.
					myButton.item.transform.localPosition = myPosition;

					myButton.item.layer = _baseItem.layer;
					myButton.item.transparency = _baseItem.transparency;

					// The last button created sets the depth used in zHeight.
					_button_zHeight = myButton.item.zHeight;
					
					_buttons.Add( myButton );
				}								
			}
			else
			{
				// Trailing buttons beyond the new count are destroyed, and their entries are then
				// removed from the list.
				for( int i = myCount; i < _buttons.Count; i++ ) { UnityEngine.Object.Destroy( _buttons[ i ].item.gameObject ); }
				_buttons.RemoveRange( myCount, _buttons.Count - myCount );
			}
		}
		
		_zHeight = _this_zHeight + _button_zHeight;
	}
	
	/// <summary>
	/// Scales maxSize by each dimension over the larger one, and the depth is always 0. Example: a
	/// 4x2 grid with maxSize (1,1) gives a size of (1, 0.5, 0).
	/// </summary>
	private void best_fit( Vector3 maxSize )
	{	float x = _matrix[ 0 ];
		float y = _matrix[ 1 ];

		float maxC = Mathf.Max( _matrix[ 0 ], _matrix[ 1 ] );
		_baseItem.size = new Vector3( x / maxC * maxSize.x, y / maxC * maxSize.y, 0f * maxSize.z );
		update_presentation( );
	}
	
	/// <summary>
	/// The text spans the whole background. Each cell is the background size divided by the column
	/// and row counts.
	/// </summary>
	private void update_presentation( )
	{
		Vector3 mySize = _baseItem.size;
		_textItem.containerSize = mySize; _textItem.Update( );
		
		if( _buttons.Count > 0 )
		{	
			Vector3 myScale = Vector3.one;
			Vector3 myPosition = Vector3.zero;
			myPosition.z = _this_zHeight;
						
			mySize.x /= _matrix[ 0 ];
			mySize.y /= _matrix[ 1 ];
			
			// The scale shrinks the wider axis so each button stays square within its cell.
			// Example: a 0.5x0.25 cell has a ratio of 2, so the scale is (0.5,1), or (0.45,0.9)
			// after _offset.
			float widthToHeight = mySize.x / mySize.y;			
			if( widthToHeight >= 1f ) { myScale.x /= widthToHeight; }
			else { myScale.y *= widthToHeight; }

			// y starts one cell high, so the first row lands at y=0. Each index where i % xCount
			// == 0 starts a new row one cell lower, with x back at 0. Example: with 3 columns, i=4
			// sits at x=w, y=-h.
			myPosition.y = mySize.y;
			for( int i = 0; i < _buttons.Count; i++ )
			{	
				if( i % _matrix[ 0 ] == 0 )
				{ myPosition.y -= mySize.y; myPosition.x = 0; }
				else
				{ myPosition.x += mySize.x; }

				_buttons[ i ].item.mesh.scale = myScale * _offset; // mesh scale to avoid  scale animation
				_buttons[ i ].item.size = mySize;
				_buttons[ i ].item.transform.localPosition = myPosition;
				_buttons[ i ].imageScale = myScale * _offset;
				_buttons[ i ].Update( );
			}
		}
	}
	
	private MonoBehaviour	_behaviour;
	private syvelinGui3dItem	_baseItem;
	private syvelinGui3dMeshText	_textItem;
	private float		_this_zHeight;
	private float		_button_zHeight;
	private float		_zHeight;
	private List<syvelinIGui3dEveImageProController>	_buttons = new List<syvelinIGui3dEveImageProController>( );
	private byte[]		_matrix = new byte[ 2 ];
	/// <summary>
	/// A factor of 0.9 leaves a gap between neighbouring buttons.
	/// </summary>
	private float		_offset = 0.9f;
}
