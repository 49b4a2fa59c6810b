/*
 * Builds a settings-row widget that pairs a label row with a value slider and draws it in one of
 * three visual styles of the base row item. A MonoBehaviour shell creates the controller and
 * forwards Awake and OnDestroy to it. onAwake creates the slider and a value text as children of
 * the row and wires every event handler. In RowStyle the slider sits in the row's right half, and
 * IconStyle shows only the rounded value or an icon. Clicking an icon row widens it threefold into
 * SummaryStyle on the overlay layer until the close handler shrinks it back. A long press opens a
 * full-screen numeric pad whose saved value goes into the slider, and update_presentation re-lays
 * out the children after every state, size or screen change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Unity component that owns one controller per GameObject and exposes it through its interface;
/// the controller is built by the field initializer, so it exists before Awake runs.
/// </summary>
public class syvelinGui3dEveRowSliderPro : MonoBehaviour {
	
	// needed for editor
	private syvelinGui3dEveRowSliderProController _controller = new syvelinGui3dEveRowSliderProController();
	
	// access to controller
	public syvelinIGui3dEveRowSliderProController syvelinController {
		get{
			return _controller;
		}
	}

	// mono behaviors
	void Awake() { useGUILayout = false; _controller.onAwake(this); }
	void OnDestroy()	{ _controller.onDestroy(); }
}



/// <summary>
/// Controller holding all row state; the slider and value text are created and linked only in
/// onAwake, so properties that reach oSlider throw a NullReferenceException before that call.
/// </summary>
public class syvelinGui3dEveRowSliderProController: syvelinIGui3dEveRowSliderProController, syvelinIGui3dBaseController {
	
	//-----------------------------------------------------------------------------------------// 
	// children
	//-----------------------------------------------------------------------------------------// 
	private syvelinIGui3dTextProController _sliderValue = null;
	/// <summary>
	/// Numeric pad opened by a long press; it is non-null only while a pad is open, and that is
	/// what blocks a second pad from being created.
	/// </summary>
	private syvelinIGui3dEveNumericPadProController _numericPad = null;

	//-----------------------------------------------------------------------------------------// 
	// control data
	//-----------------------------------------------------------------------------------------// 
	private syvelinIGui3dSliderProController oSlider  = null;
	/// <summary>
	/// Set after a click expands an icon row into SummaryStyle; while it is set, a SummaryStyle
	/// presentation pass runs the close handler.
	/// </summary>
	private bool										 _editMode								 = false;
	/// <summary>
	/// In timer mode the change, release and expand handlers do nothing, and clicks go to
	/// onClickComponentCallback instead.
	/// </summary>
	private bool _isTimerMode = false;

	/// <summary>
	/// Set by DisableAllInteraction; while true, update_presentation leaves the slider's
	/// interactivity as that method set it.
	/// </summary>
	private bool _disableAllInteraction = false;
	/// <summary>
	/// Decimal places passed to Math.Round for the label and for the numeric pad's start value; 0
	/// shows whole numbers.
	/// </summary>
	private int _digits = 0;

	/// <summary>
	/// Icon used for the label in map style; only a non-null SetIcon argument replaces it.
	/// </summary>
	private IconModel sliderIcon = new IconModel();
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
	/// <summary>
	/// Local z the open numeric pad is placed at on every presentation pass.
	/// </summary>
	private float _zHeigthNumericPad = -0.2f;
	/// <summary>
	/// Text appended after the rounded value in the label.
	/// </summary>
	private string _suffix = "";

	//-----------------------------------------------------------------------------------------// 
	// special properties
	//-----------------------------------------------------------------------------------------// 
	private float _zHeight								 = 0;
	private syvelinGui3dEveRowSliderProEvent  _onValueChangeCallback = null;
	/// <summary>
	/// Fired on drag release and on numeric pad save, in both places before onValueChangeCallback.
	/// </summary>
	private syvelinGui3dEveRowSliderProEvent  _onSliderUpCallback = null;
	/// <summary>
	/// Called with no arguments for clicks made in timer mode.
	/// </summary>
	private syvelinGui3dEveRowChildComponentProEvent  _onClickComponentCallback = null;
	/// <summary>
	/// Handler built in onAwake that collapses an expanded SummaryStyle row; it is handed to
	/// ShowOverlayCamera when the row expands and is also called from update_presentation while
	/// _editMode is set.
	/// </summary>
	private OverlayLayerEvent							_onCloseSliderMode						 = null;
	private syvelinGui3dEveRowProEvent _onClickedCallback = null;


	// z height for numeric pad editing
	public float zHeigthNumericPad
	{
		get {
			return this._zHeigthNumericPad;
		}
		set {
			this._zHeigthNumericPad = value;
			// Repositions an open pad right away; this needs onAwake to have run.
			this.update_presentation();
		}
	}
	public bool isTimerMode {
		get {
			return this._isTimerMode;
		}
		set {
			// The slider's handler accepts input only outside timer mode; the other timer checks
			// live in the event handlers.
			this._isTimerMode = value;
			this.oSlider.handler.item.isInteractive = !value;
		}
	}
	public string suffix
	{
		get {
			return _suffix;
		}
		set {
			// No repaint here; the label picks up the new suffix on the next slider change or
			// IconStyle presentation pass.
			_suffix = value;
		}
	}
	public int digits
	{
		get {
			return this._digits;
		}
		set {
			// Also read lazily, on the next label update or the next time a numeric pad opens.
			this._digits = value;
		}
	}
	public syvelinGui3dEveRowProController baseItemRow
	{
		get {
			return this._baseItem;
		}
	}

	//-----------------------------------------------------------------------------------------// 
	// base properties
	//-----------------------------------------------------------------------------------------// 
	public syvelinIGui3dItem item 
	{
		get {
			return _baseItem.item;
		}
	}

	// text
	public syvelinIGui3dMeshText text 
	{
		get {
			return _baseItem.text;
		}
	}
	
	// z height from behind sub menu
	public float zHeight
	{
		get {
			return _zHeight;
		}
	}

	// feedback bar for events
	public bool isFeedbackBarVisible      
	{
		get {
			return _baseItem.isFeedbackBarVisible;
		}
		set {
			_baseItem.isFeedbackBarVisible = value;
		}
	}
	
	// arrow bar for submenu
	public bool isArrowSubMenuVisible      
	{
		get {
			return _baseItem.isArrowSubMenuVisible;
		}
		set {
			_baseItem.isArrowSubMenuVisible = value;
		}
	}
	
	// delegate event when slider value changes
	public syvelinGui3dEveRowSliderProEvent onValueChangeCallback
	{
		get {
			return _onValueChangeCallback;
		}
		set {
			_onValueChangeCallback = value;
		}
	}
	
	// delegate event when slider up
	public syvelinGui3dEveRowSliderProEvent onSliderUpCallback
	{
		get {
			return _onSliderUpCallback;
		}
		set {
			_onSliderUpCallback = value;
		}
	}
	
	// delegate events when touch or mouse over anly child compoment in this row
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
	{
		get {
			return _onClickComponentCallback;
		}
		set {
			_onClickComponentCallback = value;
		}
	}
	
	// delegate event when the row is clicked!
	public syvelinGui3dEveRowProEvent onClickedCallback
	{
		get {
			return _onClickedCallback;
		}
		set {
			_onClickedCallback = value;
		}
	}
	
	// update event
	public void Update() { 
		// Rebuilds the presentation in full on every call, which includes collapsing an expanded
		// row if _editMode is set.
		this.update_presentation();
	}
	
	// hide requested by service menu
	private bool _isHide = false;
	public bool IsHide
	{
		set 
		{
			// The equality guard skips propagation and re-layout when the state is unchanged.
			if( _isHide != value )
			{
				_isHide = value;
				_baseItem.IsHide = value;
				this.update_presentation();
			}
		}
		get 
		{
			return _isHide;
		}
	}

	// disable requested by service menu
	private bool _isDisable = false;
	public bool IsDisable
	{
		set 
		{
			if( _isDisable != value )
			{
				_isDisable = value;
				_baseItem.IsDisable = value;
				// DisableAllInteraction also sets _disableAllInteraction, so while the row is
				// disabled through here update_presentation leaves slider interactivity alone;
				// re-enabling clears the flag again.
				this.DisableAllInteraction(value);
				this.update_presentation();
			}
		}
		get 
		{
			return _isDisable;
		}
	}

	// write from right to left
	private bool _isRightToLeft = false;
	public bool isRightToLeft
	{
		set 
		{
			if( _isRightToLeft != value )
			{
				_isRightToLeft = value;
				// The flip only affects where the slider is placed in RowStyle and SummaryStyle.
				this.update_presentation();
			}
		}
		get 
		{
			return _isRightToLeft;
		}
	}

	// forward slider functions
	public float min
	{
		set 
		{
			// Range and step live in the slider itself, so these need onAwake to have created it.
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

	public float value
	{
		get 
		{
			// Read-only here; writes go through SetValue.
			return oSlider.value;
		}
	}

	//-----------------------------------------------------------------------------------------//
	// init and destroy
	//-----------------------------------------------------------------------------------------//
	public void onAwake(MonoBehaviour behaviour) {
		// The base row must be awake first, since its item receives the event subscriptions below
		// and parents the children.
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback 	        += 	this.onScreenChanged;
		_baseItem.item.onLayerChangedCallback           +=   this.onLayerChanged;
		_baseItem.item.onSizeChangedCallback	        += 	this.onSizeChanged;
		_baseItem.item.onTransparencyCallback	        += 	this.onTransparencyChanged;

		// allow longDownCallback
		_baseItem.enableLongDown = true;
		_baseItem.onLongDownCallback  += (	
		                                   syvelinIGui3dEveRowProController a
		                                   ) => {
			// The null check keeps repeated long presses from stacking pads.
			if( 	_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle 
			    &&	_numericPad == null ) {
				_numericPad 	= msFactory.CreateEveNumericPad("_numPad");
				// The pad starts with the current value rounded to digits, e.g. 3.456 with digits
				// 1 shows 3.5.
				_numericPad.SetText( Math.Round(oSlider.value,digits) );
				// The pad shares the row's layer, and onLayerChanged keeps it in sync afterwards.
				_numericPad.item.layer = _baseItem.item.layer;
				update_presentation();
				
				
				_numericPad.onCloseNumericPad = (
				                                  syvelinIGui3dEveNumericPadProController sender
				                                  ) => {
					// Closing discards the pad without touching the slider; clearing the field
					// lets the next long press open a new one.
					UnityEngine.Object.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				_numericPad.onSaveNumericPad  = (
				                                  syvelinIGui3dEveNumericPadProController sender
				                                  ) => {
					bool isParsable = false;
					float sliderValue = (float) sender.GetValue( out isParsable );
					// An unparsable entry leaves the slider unchanged, yet both callbacks below
					// still fire, slider-up first and then value-change, the same order as a drag
					// release.
					if( isParsable ) {
						oSlider.SetValue( sliderValue );
					}
					if( _onSliderUpCallback != null ) {
						_onSliderUpCallback(this);
					}
					if( _onValueChangeCallback != null ) {
						_onValueChangeCallback(this);
					}
					UnityEngine.Object.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				// The pad is updated, then the following presentation pass sizes it to the full
				// app screen and places it at _zHeigthNumericPad.
				_numericPad.Update();
				update_presentation();
			}
		};

		// close slider mode
		_onCloseSliderMode += (	
		                       	) => {
			// Runs only for a row that is currently expanded and not in timer mode, so extra calls
			// on an IconStyle row do nothing.
			if( _isTimerMode == false 
				&& _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle ) {
				// edit mode done before the resize, whose layout would otherwise run this again
				_editMode						= false;
				// cleanup background row
				_baseItem.item.layer 		    = syvelin.Unity.Gui.System.mainLayerID;
				syvelin.Unity.Gui.System.ShowOverlayCamera( false, false, null );
				// set new row position to old
				Vector3 oldPosition =	_baseItem.item.transform.position;
				// Reverses the click expansion: the centre is computed from the top-left position,
				// the width is divided by three, and the position is reset around the same centre,
				// with z moved by +0.1 to undo the -0.1 of expansion.
				oldPosition = new Vector3(oldPosition.x 	+	_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x
				                          , 
				                          oldPosition.y		-	_baseItem.item.size.y/2 * _baseItem.item.transform.lossyScale.y	
				                          );	
				// set new row position and size
				_baseItem.item.size				=	new Vector3(_baseItem.item.size.x/3
				                                              , 
				                                              _baseItem.item.size.y);
				_baseItem.item.transform.position= new Vector3(oldPosition.x 	- 	_baseItem.item.size.x/2 
				                                            						* 	_baseItem.item.transform.lossyScale.x
				                                            , 
				                                            oldPosition.y		+	_baseItem.item.size.y/2 	
				                                            						* 	_baseItem.item.transform.lossyScale.y
				                                            ,					
				                                            _baseItem.item.transform.position.z + 0.1f);	
				// set visual style
				_baseItem.item.eVisualStyle		= syvelinGui3dItem.EVisualStyle.IconStyle;
				
				this.update_presentation();
			}
		};
		
		// area percentage when slider value changed
		_baseItem.PercentualAreaRegion = 50;
		                        
		// set this row for editing slider value
		_baseItem.onClickedCallback  +=  (
		                                  syvelinIGui3dEveRowProController sender
		                                  ) => {
			// In timer mode the row never expands, and a click is forwarded only in map style.
			if( _isTimerMode == false ) {
				if( _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle ) {
					// increase background row
					Vector3 oldPosition =	_baseItem.item.transform.position;
					// Expansion keeps the centre: with scale 1, x 0 and width 2, the centre is at
					// 1; the width becomes 6 and x becomes 1-3 = -2, so the row grows equally on
					// both sides, and z moves by -0.1.
					oldPosition = new Vector3(oldPosition.x 	+	_baseItem.item.size.x/2 * _baseItem.item.transform.lossyScale.x
					                          , 
					                          oldPosition.y		-	_baseItem.item.size.y/2 * _baseItem.item.transform.lossyScale.y	
					                          );	
					// set new row position and size
					_baseItem.item.size				=	new Vector3(_baseItem.item.size.x*3
					                                              , 
					                                              _baseItem.item.size.y);
					_baseItem.item.transform.position= new Vector3(oldPosition.x 	- 	_baseItem.item.size.x/2 
					                                             					* 	_baseItem.item.transform.lossyScale.x
					                                           	 , 
					                                            oldPosition.y		+	_baseItem.item.size.y/2 	
					                                            					* 	_baseItem.item.transform.lossyScale.y
					                                            ,					
					                                            _baseItem.item.transform.position.z - 0.1f);	
					// set visual style
					_baseItem.item.eVisualStyle		= syvelinGui3dItem.EVisualStyle.SummaryStyle;
					
					// This runs before _editMode is set; otherwise this SummaryStyle pass would
					// collapse the row at once.
					this.update_presentation();
					
					// The close handler is handed to the overlay, and the row stays on the overlay
					// layer until that handler restores the main layer.
					syvelin.Unity.Gui.System.ShowOverlayCamera(true,true,this._onCloseSliderMode);
					_baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
					
					// edit mode active
					_editMode						= true;
				}
			} else { // catch click if in timer mode
				// only if touch on slider button parent!!! but not complete button ( no justify )
				if( _baseItem.isMapStyle && _onClickComponentCallback != null ) {
					_onClickComponentCallback();
				}
			}

		};

		//-----------------------------------------------------------------------------------------//
		// create slider
		//-----------------------------------------------------------------------------------------//
		Vector3 						deltaPosition 		= new Vector3(0.0f,0.0f,-0.001f);
		oSlider				 		= 	syvelin.Unity.Gui.System.CreateSlider();
		oSlider.item.name 			= "oSlider";
		oSlider.item.transform.parent = _baseItem.item.transform;
		// The slider body starts with no texture, a fully transparent colour and no interactivity
		// until update_presentation enables it.
		oSlider.item.mesh.texture 	= null;
		oSlider.item.mesh.color		= new Color(0,0,0,0);
		oSlider.item.isInteractive	= 	false;
		
		// add callback routines	
		oSlider.onChangeCallback   	   +=
			(
			 syvelinIGui3dSliderProController sender
		     ) => {
				// Refreshes the label live while dragging; RowStyle has no visible label, so it is
				// skipped there.
				if( _isTimerMode == false ) {
					if(		_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle 
					   ||	_baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle) {
						if( _baseItem.isMapStyle == false ) {
							_sliderValue.text.text = (Math.Round(sender.value,_digits)).ToString() + _suffix;
						} else {
							// Map style shows the icon texture instead of text.
							_sliderValue.text.text = "";
						}
						_sliderValue.text.Update();
					}
				}
				
			};
			
		// send event, when mouse button released
		oSlider.handler.onUpCallback   	   += (
   												syvelinIGui3dButtonProController sender
												) => {
			// A release fires slider-up and then value-change; timer mode suppresses both.
			if( _isTimerMode == false ) {
				if( _onSliderUpCallback != null ) {
					_onSliderUpCallback(this);
				}
				if( _onValueChangeCallback != null ) {
					_onValueChangeCallback(this);
				}
			}
		};
			                                               

		// set this row for editing slider value
		oSlider.item.selectionCallbacks.onClickedCallback += (syvelinSelectionManager.SelectionData oData) => {
			// In timer mode a click on the slider is reported as a component click.
			if( this._isTimerMode && this._onClickComponentCallback != null ) {
				this._onClickComponentCallback();
			}
		};
		
		// get button to recognize clicks
		oSlider.handler.longDown = true;
		oSlider.handler.onLongDownCallback  += (	
		                                        syvelinIGui3dButtonProController a
		                                        ) => {
			// This path opens the pad only in RowStyle, where the slider is visible; otherwise it
			// matches the row's long press.
			if( _baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.RowStyle 
			   &&	_numericPad == null ) {
				_numericPad 	= msFactory.CreateEveNumericPad("_numPad");
				_numericPad.SetText( Math.Round(oSlider.value,digits) );
				_numericPad.item.layer = _baseItem.item.layer;
				update_presentation();
				
				
				_numericPad.onCloseNumericPad = (
				                                  syvelinIGui3dEveNumericPadProController sender
				                                  ) => {
					UnityEngine.Object.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				_numericPad.onSaveNumericPad  = (
				                                  syvelinIGui3dEveNumericPadProController sender
				                                  ) => {
					bool isParsable = false;
					float sliderValue = (float) sender.GetValue( out isParsable );
					if( isParsable ) {
						oSlider.SetValue( sliderValue );
					}
					if( _onSliderUpCallback != null ) {
						_onSliderUpCallback(this);
					}
					if( _onValueChangeCallback != null ) {
						_onValueChangeCallback(this);
					}
					UnityEngine.Object.Destroy(sender.item.gameObject);
					_numericPad = null;
				};
				_numericPad.Update();
				update_presentation();
			}
		};


		//-----------------------------------------------------------------------------------------//
		// create value text for values and icons
		//-----------------------------------------------------------------------------------------//
		_sliderValue 				= 	syvelin.Unity.Gui.System.CreateText();
		_sliderValue.item.transform.parent = _baseItem.item.transform;
		_sliderValue.item.name 			= "_sliderValue";
		_sliderValue.text.anchor 		= TextAnchor.MiddleCenter;
		_sliderValue.text.text 			= "";
		_sliderValue.text.Update();
		_sliderValue.item.isActive		= false;
		_sliderValue.item.mesh.color	=  Color.clear;
		_sliderValue.text.eOverflow 	= syvelinGui3dMeshText.EOverFlow.Continue;
		_sliderValue.text.overflow		= true;
		_sliderValue.item.isInteractive = false;

		// needed to correct the sort order in unity, because text is part of mesh
		_sliderValue.item.mesh.Update();

		// zHeight reports the slider's z offset.
		_zHeight					=	deltaPosition.z;
	}
	
	public void onDestroy() {
		_baseItem.onDestroy();
	}

	//-----------------------------------------------------------------------------------------//
	// delegate events
	//-----------------------------------------------------------------------------------------//
			
	// screen based changes
	private void onScreenChanged	( 	float w,float h ) {
		update_presentation();
	}
	
	// layer based changes
	private void onLayerChanged	( 	GameObject oObj, int previousLayer ) {
		// Layer changes on the row are copied to every child, including an open pad, so all
		// children follow the row between the main and overlay layers.
		if( _numericPad != null ) {
			_numericPad.item.layer = oObj.layer;
		}
		_baseItem.item.layer  						= 	oObj.layer;
		_sliderValue.item.layer				    	= 	oObj.layer;
		oSlider.item.layer							= 	oObj.layer;
	}

	// forward function
	private void onSizeChanged	( 	syvelinIGui3dItem oObj, Vector3 newSize,Vector3 previousSize) 
	{
		update_presentation();
	}
	
	// forward function
	private void onTransparencyChanged( float transparency ) 
	{
		// When disabled, the incoming opacity is scaled by the skin's disableFactor. For
		// example, transparency 0.2 with factor 0.5 gives 1-0.8*0.5=0.6.
		if( _isDisable ) {

			if( _numericPad != null ) {
				_numericPad.item.transparency = 1.0f-(1.0f-transparency)*(1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
			}


			// The label and the slider get the same scaled value, and so does the pad when it is
			// open.
			_sliderValue.item.transparency    =	oSlider.item.transparency = 1.0f-( 1.0f-transparency)*(1.0f-syvelin.Unity.Gui.System.skin.disableFactor); 
		} else {

			// When enabled, the children take the incoming transparency unchanged.
			if( _numericPad != null ) {
				_numericPad.item.transparency = transparency;
			}

			_sliderValue.item.transparency    =	oSlider.item.transparency = transparency; 
		}
	}

	//-----------------------------------------------------------------------------------------//
	// presentation
	//-----------------------------------------------------------------------------------------//
	private void update_presentation()  {

		// do things depending on ui visual style
		switch( this.item.eVisualStyle )
		{
			// row style
			case syvelinGui3dItem.EVisualStyle.RowStyle:
				// visibility of components of this pro item
				if( oSlider.item.isActive == false ) {
					// RowStyle shows the slider beside the row text and hides the label; the
					// isActive checks only write flags that differ.
					oSlider.item.isActive			= 	true;
				}
				if( _sliderValue.item.isActive == true ) {
					_sliderValue.item.isActive		= 	false;
				}

				// set text parameter
				oSlider.item.size		 		=   new Vector3(_baseItem.item.size.x/2,
																msUtility.CalculateHeightRow( 0 )*0.9f,
																_baseItem.item.size.z);
				// For a 4×1 row and a 2×0.9 slider, LTR puts the slider origin at (2,-0.05); RTL
				// rotates it 180° and puts it at (4,-0.95), so it covers the same right half, x
				// 2..4, but runs the other way.
				if( this._isRightToLeft  ) {
					oSlider.item.transform.localEulerAngles = new Vector3(0,0,180);
					oSlider.item.transform.localPosition 	= new Vector3(_baseItem.item.size.x,
					                                                                    -_baseItem.item.size.y
					                                                                    	+ (_baseItem.item.size.y
					                                                                    		- oSlider.item.size.y)/2,
					                                                                    -0.002f);
				} else {
					oSlider.item.transform.localEulerAngles = new Vector3(0,0,0);
					oSlider.item.transform.localPosition 	= new Vector3(_baseItem.item.size.x/2,
					                                                                    -(_baseItem.item.size.y
					                                                                    	- oSlider.item.size.y)/2,
					                                                                    -0.002f);				
				}
				
				// The base row's text overflow scale is derived from the text offset and the
				// slider width, measured against the row width.
				List<float> fTextLengths                  =   new List<float>();
				fTextLengths.Add(_baseItem.text.offset.x);
				fTextLengths.Add(oSlider.item.size.x );
				
				_baseItem.overflowScale	=	msUtility.TextOverFlowScale(fTextLengths, _baseItem.item.size.x);
				_baseItem.text.Update();
				
				// update number pad
				if( _numericPad != null ) {
					// The open pad is kept full-screen and at _zHeigthNumericPad on every pass, in
					// every style.
					_numericPad.item.size  					= new Vector3(msScreen.AppWidth,msScreen.AppHeight);
					_numericPad.item.AlignToScreen(msScreen.AlignmentMode);
					_numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
					                                                               _numericPad.item.transform.localPosition.y,
					                                                               _zHeigthNumericPad);
				}
			break;
				
			// icon style
			case syvelinGui3dItem.EVisualStyle.IconStyle:
				// visibility of components of this pro item
				_sliderValue.item.isActive		= 	true;

				// set text or icon value
				if( _baseItem.isMapStyle == false ) {
					// For example, value 42.6 with digits 0 and suffix "%" shows "43%".
					_sliderValue.text.text = (Math.Round(oSlider.value,_digits)).ToString() + _suffix;
				} else {
					_sliderValue.item.mesh.texture = sliderIcon.Icon;
					_sliderValue.item.mesh.textureOffset = sliderIcon.IconTextureOffset;
					_sliderValue.item.mesh.textureSize = sliderIcon.IconTextureSize;
					_sliderValue.item.mesh.color = sliderIcon.IconTextureColor;
					_sliderValue.text.text = "";
				}
				                    
				if( oSlider.item.isActive == true ) {
					oSlider.item.isActive		= 	false;
				}
				
				//set text parameter
				    _sliderValue.item.size		=  _baseItem.item.size; 
				// The label gets the row's size, so this offset works out to (0,0,-0.001).
				_sliderValue.item.transform.localPosition = new Vector3((_baseItem.item.size.x
				                                                                 - _sliderValue.item.size.x )/2,
				                                                                -( _baseItem.item.size.y
				                                                                  	-  _sliderValue.item.size.y )/2,
				                                                                -0.001f);
				// Font size is 30% of the smaller of row width and row height; e.g. width 2 and
				// row height 1 give 0.6 and 0.3, so 0.3 is used.
				float fontSize = _baseItem.item.size.x *0.3f; 
				if( msUtility.CalculateHeightRow( 0 )*0.3f < fontSize ) {
					fontSize = msUtility.CalculateHeightRow( 0 )*0.3f;
				}
				_sliderValue.text.fontSize 		= 	fontSize;
				
				// update
				_sliderValue.Update();
				_sliderValue.text.Update();

				// update number pad
				if( _numericPad != null ) {
					_numericPad.item.size  					= new Vector3(msScreen.AppWidth,msScreen.AppHeight);
					_numericPad.item.AlignToScreen(msScreen.AlignmentMode);
					_numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
					                                                               _numericPad.item.transform.localPosition.y,
					                                                               _zHeigthNumericPad);
				}
			break;
				
			// summary style
			case syvelinGui3dItem.EVisualStyle.SummaryStyle:
				// visibility of components of this pro item
				_baseItem.item.mesh.texture	   	= 	null;

				if( _sliderValue.item.isActive == true ) {
					_sliderValue.item.isActive		= 	false;
				}
				if( oSlider.item.isActive == false ) {
					oSlider.item.isActive			= 	true;
				}
			
				// set text parameter
				oSlider.item.size		 		=	_baseItem.item.size;
				// RTL rotates the full-size slider 180° about an origin placed at the row's
				// opposite corner (W,-H), so it covers the same rectangle reversed.
				if( this._isRightToLeft  ) {
					oSlider.item.transform.localEulerAngles = new Vector3(0,0,180);
					oSlider.item.transform.localPosition 	= new Vector3(_baseItem.item.size.x,
					                                                                    -_baseItem.item.size.y,
					                                                                    -0.002f);
				} else {
					oSlider.item.transform.localEulerAngles = new Vector3(0,0,0);
					oSlider.item.transform.localPosition 	= new Vector3(0,0,-0.002f);			
				}
				

				
				// in case of changed slider value, let edit this row to the right place
				if( _editMode ) {
					_onCloseSliderMode();
				}
				// update number pad
				if( _numericPad != null ) {
					_numericPad.item.size  					= new Vector3(msScreen.AppWidth,msScreen.AppHeight);
					_numericPad.item.AlignToScreen(msScreen.AlignmentMode);
					_numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x,
					                                                               _numericPad.item.transform.localPosition.y,
					                                                               _zHeigthNumericPad);
				}
			break;
		}

		// set forced hidden item
		if( _isHide ) {	
			// When hidden, the slider mesh is marked transparent and the label is fully
			// transparent; the disabled branch below recomputes the label's transparency, while
			// the enabled branch leaves it hidden.
			oSlider.item.mesh.isTrasparent = true;
			_sliderValue.item.transparency = 1.0f;
		} else {
			oSlider.item.mesh.isTrasparent = false;
			_sliderValue.item.transparency = 0.0f;
		}
		
		// set forced disabled item
		if( _isDisable ) {
			// coloring
			oSlider.filledAreaColor 	= new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 0.5f);

			// locking
			if( _disableAllInteraction == false ) {
				// Interactivity follows the disabled state only when DisableAllInteraction has not
				// taken over.
				oSlider.item.isInteractive	    = 	false;
			}
			// transparency
			_sliderValue.item.transparency  = 	1.0f-(1.0f-_baseItem.item.transparency) * (1.0f-syvelin.Unity.Gui.System.skin.disableFactor);
			
			// The disabled state is pushed to the base row on every pass, in both branches.
			_baseItem.IsDisable				= 	this._isDisable;
		} else {
			// coloring
			oSlider.filledAreaColor 	= new Color(oSlider.filledAreaColor.r, oSlider.filledAreaColor.g, oSlider.filledAreaColor.b, 1.0f);

			// locking
			if( _disableAllInteraction == false ) {
				oSlider.item.isInteractive	    = 	true;
			}
			
			// transparency
			if( _isHide == false ) {
				_sliderValue.item.transparency  = 	_baseItem.item.transparency;
			}
			
			_baseItem.IsDisable				= 	this._isDisable;
		}
		
		// call area update
		_baseItem.Update();
	}

	//-----------------------------------------------------------------------------------------//
	// methods for childs
	//-----------------------------------------------------------------------------------------//
	public void DisableAllInteraction( bool value ) {
		// Switches the slider and its handler together and marks the base row disabled, then
		// re-lays out.
		_disableAllInteraction = value;
		_baseItem.IsDisable = value;
		oSlider.item.isInteractive = !value;
		oSlider.handler.item.isInteractive = !value;
		this.update_presentation();
	}

	public void SetValue( float value ) {
		// The label is refreshed by the next IconStyle presentation pass.
		this.oSlider.SetValue( value );
	}

	// set image in map mode
	public void SetIcon( IconModel icon ) {
		// A null icon is ignored; otherwise it is stored for later IconStyle passes and applied at
		// once only in map style.
		if( icon != null ) {
			sliderIcon = icon;
			if( _baseItem.isMapStyle ) {
				_sliderValue.item.mesh.texture = icon.Icon;
				_sliderValue.item.mesh.textureOffset = icon.IconTextureOffset;
				_sliderValue.item.mesh.textureSize = icon.IconTextureSize;
				_sliderValue.item.mesh.color = icon.IconTextureColor;
			}
		}
	}

}
