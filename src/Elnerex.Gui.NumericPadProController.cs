/*
 * Builds a 3D numeric keypad under the behaviour's GameObject: a background item, a centred text
 * mesh, ten digit buttons, a grid-line chart and two blank option buttons beside the 0 key.
 * onAwake must run first, because it creates every child object that the other methods touch. A
 * digit click stores the digit in lastNumber and then fires onNumberCallback with the pad itself,
 * so the handler reads the digit back from the pad. Screen and size changes, and each Update,
 * rerun update_presentation to lay the buttons out in a 3-by-4 grid, while layer and transparency
 * changes are copied to the children.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;

public class syvelinGui3dNumericPadProController : syvelinIGui3dNumericPadProController, syvelinIGui3dBaseController
{
	private MonoBehaviour 						_behaviour;
	private syvelinGui3dItem						_baseItem;
	private syvelinGui3dMeshText					_textItem;
	/// <summary>
	/// The index equals the digit shown: element b is named and labelled b.ToString(), and its
	/// click handler reports b.
	/// </summary>
	private syvelinIGui3dButtonProController[]		_numbers			= new syvelinIGui3dButtonProController[10];
	private syvelinIGui3dButtonProController		_optionLeft;
	private syvelinIGui3dButtonProController		_optionRight;
	private syvelinGui3dMeshChart					_lines;
	private Vector3[]							_linesPoints		= new Vector3[8];
	private Color[]								_linesColors		= new Color[8];
	/// <summary>
	/// Stays -1 until the first digit click, then holds the most recent digit from 0 to 9.
	/// </summary>
	private int 								_lastNumber			= -1;
	private syvelinGui3dNumericPadProNumberEvent	_onNumberCallback;

	public syvelinIGui3dItem item	{ get { return _baseItem; } }
	public syvelinIGui3dMeshText text	{ get { return _textItem; } }
	public float zHeight 			{ get { return 0.0f; } }
	public syvelinIGui3dButtonProController[] numbers	{ get { return _numbers; } }
	public int lastNumber			{ get { return _lastNumber; } }
	public syvelinGui3dNumericPadProNumberEvent onNumberCallback	{ get { return _onNumberCallback; } set { _onNumberCallback = value; } }
	public syvelinIGui3dButtonProController optionLeft	{ get { return _optionLeft; } }
	public syvelinIGui3dButtonProController optionRight	{ get { return _optionRight; } }

	// syvelinIGui3dBaseController
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour	= behaviour;

		var oObj = _behaviour.gameObject;

		// base
		_baseItem = new syvelinGui3dItem();
		// The four callbacks hooked below are what keep the children in step when the base item's
		// screen, layer, size or transparency changes.
		_baseItem.Init( oObj, oObj.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;
		_baseItem.mesh.color			= syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture			= syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Every child is offset 0.001 units along negative z, so it does not share the
		// background's depth.
		var  presentationOffset		= new Vector3( 0.0f, 0.0f, -0.001f );

		// text
		_textItem = new syvelinGui3dMeshText( 0);
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= "";
		_textItem.anchor				= TextAnchor.MiddleCenter;
		_textItem.color					= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent			= oObj.transform;
		_textItem.gameObject.transform.localPosition	= presentationOffset;

		// numbers
		for ( byte  b = 0 ; b < _numbers.Length ; ++b )
		{
			var oButton		= syvelin.Unity.Gui.System.CreateButton();
			oButton.item.gameObject.name			= b.ToString();
			oButton.item.gameObject.transform.parent		= oObj.transform;
			oButton.item.gameObject.transform.localPosition	= presentationOffset;
			oButton.label							= oButton.item.gameObject.name;
			oButton.item.mesh.texture				= syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			// Gfx state drives the look: Selected makes the button opaque with the selected
			// colours, and NotSelected makes it transparent again with the normal colours.
			// LongDown halves the normal colours, and since Unity's Color times float scales alpha
			// too, it fades them. Disable uses the disabled colours, and every case refreshes the
			// label.
			oButton.onGfxStateCallback				+= new syvelinGui3dButtonProGfxEvent( ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
			{
				switch ( eState )
				{
				case syvelinGui3dButtonProController.EGfxState.Selected:		sender.item.mesh.isTrasparent = false;	sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;		sender.text.color = syvelin.Unity.Gui.System.skin.textSelectedColor;	sender.text.Update();	break;
				case syvelinGui3dButtonProController.EGfxState.LongDown:	sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;				sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;		sender.text.Update();	break;
				case syvelinGui3dButtonProController.EGfxState.NotSelected:		sender.item.mesh.isTrasparent = true;	sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;			sender.text.color = syvelin.Unity.Gui.System.skin.textColor;			sender.text.Update();	break;
				case syvelinGui3dButtonProController.EGfxState.Disable:			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;			sender.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;	sender.text.Update();	break;
				}
			} );
			oButton.Update();
			_numbers[b]	= oButton;
		}
		// Each of the ten handlers writes its own digit into _lastNumber before invoking the
		// callback, and that order matters because the callback receives only the pad.
		_numbers[0].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 0;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[1].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 1;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[2].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 2;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[3].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 3;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[4].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 4;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[5].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 5;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[6].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 6;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[7].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 7;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[8].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 8;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );
		_numbers[9].onClickedCallback	+= new syvelinGui3dButtonProEvent( ( sender) =>
		{
			_lastNumber	= 9;
			if ( _onNumberCallback != null )	_onNumberCallback( this );
		} );

		// lines
		_lines = new syvelinGui3dMeshChart( 0);
		_lines.Init();
		_lines.gameObject.name		= "_lines";
		_lines.gameObject.transform.parent		= oObj.transform;
		_lines.gameObject.transform.localPosition	= presentationOffset;
		_lines.gameObject.transform.Rotate( 0.0f, 0.0f, 90.0f );
		_lines.eType	= EChartType.MixedLine;
		_lines.color	= syvelin.Unity.Gui.System.skin.lineColor;
		// The eight points form four pairs whose x values all start at zero; update_presentation
		// moves only the odd ones to the full width, so each pair spans the pad horizontally.
		for ( byte  b = 0 ; b < _linesColors.Length ; ++b )	{ _linesColors[b]	= Color.white;	_linesPoints[b]	= Vector3.zero; }

		// option left
		_optionLeft = syvelin.Unity.Gui.System.CreateButton();
		_optionLeft.item.name			= "_optionLeft";
		_optionLeft.item.transform.parent		= oObj.transform;
		// No texture, a clear colour and an empty gfx handler leave the option buttons invisible
		// by default, though they remain active.
		_optionLeft.item.mesh.texture	= null;
		_optionLeft.item.mesh.color		= Color.clear;
		_optionLeft.onGfxStateCallback	+= new syvelinGui3dButtonProGfxEvent( ( sender,a) =>
		{
		});
		_optionLeft.text.text = "";
		_optionLeft.text.Update();
		_optionLeft.item.isActive		= true;

		// option right
		_optionRight = syvelin.Unity.Gui.System.CreateButton();
		_optionRight.item.name			= "_optionRight";
		_optionRight.item.transform.parent		= oObj.transform;
		_optionRight.item.mesh.texture	= null;
		_optionRight.item.mesh.color	= Color.clear;
		_optionRight.onGfxStateCallback	+= new syvelinGui3dButtonProGfxEvent( ( sender,a) =>
		{
		});
		_optionRight.text.text = "";
		_optionRight.text.Update();
		_optionRight.item.isActive		= true;
	}

	public void onDestroy()
	{
		_lines.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	public void Update()
	{
		update_presentation();
	}

	private void onScreenChanged( float w, float h)			{ update_presentation(); }
	private void onLayerChanged( GameObject oObj,int previousLayer)
	{
		// Every child takes the pad's new layer; previousLayer is not read.
		for ( byte  b = 0 ; b < _numbers.Length ; ++b )		_numbers[b].item.layer	= oObj.layer;
		_lines.gameObject.layer			= _textItem.gameObject.layer	= oObj.layer;
		_optionLeft.item.layer	= _optionRight.item.layer	= oObj.layer;
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize,Vector3 previousSize)		{ update_presentation(); }
	private void onTransparencyChanged( float transparency)
	{
		// The same transparency value is pushed to the buttons, the lines and the text.
		for ( byte  b = 0 ; b < _numbers.Length ; ++b )		_numbers[b].item.transparency	= transparency;
		_lines.transparency	= _textItem.transparency	= transparency;
		_optionLeft.item.transparency	= _optionRight.item.transparency	= transparency;
	}

	private void update_presentation()
	{
		// The text is fitted to the whole pad before the buttons are laid over it.
		_textItem.containerSize	= _baseItem.size;
		_textItem.Update();

		var  scale		= Vector3.one;
		var  size		= _baseItem.size;
		var  position	= _textItem.transform.localPosition;

		// Cell size for the 3-by-4 grid; for example, a 30 by 40 pad gives 10 by 10 cells.
		size.x /= 3;		// button 3 x 4
		size.y /= 4;

		// Mesh scale offsets a non-square cell: a 12 by 10 cell (ratio 1.2) gets scale.x 1/1.2,
		// about 0.83, while a 10 by 20 cell (ratio 0.5) gets scale.y 0.5.
		var ratio = size.x / size.y;
		if ( ratio >= 1 )		scale.x /= ratio;
		else					scale.y *= ratio;
		// Only y is reset here, and x and z come from the text position. Because y starts one row
		// up, the first b % 3 == 0 step brings it to 0. With 10 by 10 cells, digits 1 to 3 land at
		// y 0, digits 4 to 6 at -10 and digits 7 to 9 at -20, with x values of 0, 10 and 20.
		position.y = size.y;
		for ( var  b = 0 ; b < 0+9 ; ++b )
		{
			if ( b % 3 == 0 )
			{
				position.y -= size.y;
				position.x	= 0;
			}
			else
				position.x += size.x;
			_numbers[b+1].item.mesh.scale		= scale;
			_numbers[b+1].item.size				= size;
			_numbers[b+1].item.transform.localPosition	= position;
		}
		// Zero takes the middle column of the fourth row, for example x 10 and y -30 with 10 by 10
		// cells.
		position.x	= size.x;	position.y -= size.y;
		_numbers[0].item.mesh.scale	= scale;
		_numbers[0].item.size		= size;
		_numbers[0].item.transform.localPosition = position;

		// lines
		_linesPoints[1].x	= _linesPoints[3].x	= _linesPoints[5].x	= _linesPoints[7].x	= _baseItem.size.x;
		_linesPoints[0].y	= _linesPoints[1].y	= 0.0f;
		_linesPoints[2].y	= _linesPoints[3].y	= -size.y;
		_linesPoints[4].y	= _linesPoints[5].y	= size.y * -2;
		_linesPoints[6].y	= _linesPoints[7].y	= size.y * -3;
		_lines.SetMixedLine( _linesPoints, _linesColors);
		_lines.Update();

		// options
		_optionLeft.item.size					= size;
		// The option buttons fill the fourth-row cells under 7 and 9, on either side of the 0 key;
		// both use the left button's height, which equals the cell height because each was just
		// given the same size.
		_optionLeft.item.transform.localPosition	= new Vector3( _numbers[7].item.transform.localPosition.x, _numbers[7].item.transform.localPosition.y - _optionLeft.item.size.y, _numbers[7].item.transform.localPosition.z);
		_optionRight.item.size				= size;
		_optionRight.item.transform.localPosition	= new Vector3( _numbers[9].item.transform.localPosition.x, _numbers[9].item.transform.localPosition.y - _optionLeft.item.size.y, _numbers[9].item.transform.localPosition.z);
	}
}
