/*
 * A scene component owns a favorites-row controller and passes Unity's Awake and OnDestroy calls
 * to it. The controller wraps a base row controller and adds one button as a child of the row.
 * Depending on timer mode, disable state and edit mode, a button click either ends recording,
 * fires the component callback, or opens a timing-scheduler popup. The popup is closed through its
 * back button or its option-bar button. update_presentation lays out the button and the popup and
 * applies the hide and disable state. It runs every Update, on screen and size changes, and
 * whenever isDisable or isHide changes.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// Only a shell: the controller already exists from the field initializer when Awake forwards to
/// it.
/// </summary>
[AddComponentMenu("Gui_Collection/3d/syvelinGui3dEveFavoritesRowPro")]
public class syvelinGui3dEveFavoritesRowPro : MonoBehaviour {
	//---------------------------------------------------------------------
	// PUBLIC PROPERTIES
	//---------------------------------------------------------------------

	public syvelinIGui3dEveFavoritesRowProController syvelinController {
		get { 
			return _controller; 
		}
	}
	//---------------------------------------------------------------------
	// MONOBEHAVIOUR IMPLEMENTATION
	//---------------------------------------------------------------------
	
	private void Awake() {
		// onAwake creates _favoritesButton, and every controller member that uses the button
		// depends on that, so this must run first.
		useGUILayout = false;
		_controller.onAwake (this);
	}
	
	private void OnDestroy() {
		_controller.onDestroy ();
	}
	//---------------------------------------------------------------------
	// PRIVATE VARIABLES
	//---------------------------------------------------------------------
	
	private syvelinGui3dEveFavoritesRowProController _controller = new syvelinGui3dEveFavoritesRowProController();
}


/// <summary>
/// Changes to the row's screen, size, layer and transparency reach this controller through
/// callbacks registered in onAwake.
/// </summary>
public class syvelinGui3dEveFavoritesRowProController : syvelinIGui3dEveFavoritesRowProController, syvelinIGui3dBaseController
{
	//---------------------------------------------------------------------
	// PUBLIC PROPERTIES
	//---------------------------------------------------------------------

	public syvelinGui3dEveFavoritesRowProEvent onFavoritesPopUpClick{
		get{ return _onFavoritesPopUpClick; }
		set{ _onFavoritesPopUpClick = value; }
	}
	public syvelinGui3dEveFavoritesRowProEvent onFavoritesPopUpClose{
		get{ return _onFavoritesPopUpClose; }
		set{ _onFavoritesPopUpClose = value; }
	}
	public syvelinGui3dEveFavoritesRowProEvent onStartRecordingModeClick
	{
		get{ return _onStartRecordingModeClick; }
		set{ _onStartRecordingModeClick = value; }
	}
	public syvelinGui3dEveFavoritesRowProEvent onEndRecordingModeClick
	{
		get{ return _onEndRecordingModeClick; }
		set{ _onEndRecordingModeClick = value; }
	}
	public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback{
		get { return _onClickComponentCallback; }
		set { _onClickComponentCallback = value; }
	}
	/// <summary>
	/// The value lives only in the base row; no copy is kept here.
	/// </summary>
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
	/// <summary>
	/// Setting the same value does nothing; a change is passed to the base row and then relaid out,
	/// which sets the button's opacity and interactivity.
	/// </summary>
	public bool isDisable
	{
		get { return _isDisable; }
		set { 
			if (_isDisable != value) {
				_isDisable = value;
				_baseItem.IsDisable = value;
				update_presentation ();
			}
		}
	}
	/// <summary>
	/// A change is passed to the base row and relaid out; update_presentation then marks the button
	/// mesh transparent while hidden.
	/// </summary>
	public bool isHide
	{
		get { return _isHide; }
		set {
			if (_isHide != value) {
				_isHide = value;
				_baseItem.IsHide = value;
				update_presentation ();
			}
		}
	}

	/// <summary>
	/// No relayout is needed, because only the click handler reads this flag.
	/// </summary>
	public bool isTimerMode
	{
		get { return _isTimerMode; }
		set {
			_isTimerMode = value;
		}
	}
	//---------------------------------------------------------------------
	// syvelinIGui3dRowControllerCommon PROPERTIES
	//---------------------------------------------------------------------
	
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
	/// <summary>
	/// onAwake sets this to -0.001, the button's z offset in front of the row.
	/// </summary>
	public float zHeight
	{
		get { return _zHeight; }
	}

	/// <summary>
	/// SetIcon replaces this when it gets a non-null icon.
	/// </summary>
	private IconModel iconRemoteControl = new IconModel ();	
	//---------------------------------------------------------------------
	// syvelinIGui3dBaseController IMPLEMENTATION
	//---------------------------------------------------------------------

	public void Update()
	{
		// Runs the whole layout every frame, not just when something changes.
		update_presentation ();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		// The base row must be awake first, because its item and text are used below.
		_baseItem.onAwake (behaviour);

		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		_baseItem.text.anchor = TextAnchor.MiddleLeft;
		_baseItem.item.mesh.textureSize = new Vector2 (1.0f, 2.0f);

		Vector3 zPos = new Vector3 (0.0f, 0.0f, -0.001f);

		// The button is parented to the row, so it moves with it, and the localPosition set in
		// update_presentation is relative to the row.
		_favoritesButton = syvelin.Unity.Gui.System.CreateButton ();
		_favoritesButton.item.name = "_favoritesButton";
		_favoritesButton.item.transform.parent = _baseItem.item.transform;
		_favoritesButton.text.text = "";
		_favoritesButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveRemoteTexture;
		_favoritesButton.item.mesh.color = Color.white; 

		_favoritesButton.onGfxStateCallback = (sender, eState) => {};
		// In timer mode every click goes to the component callback, even while disabled. Otherwise
		// a disabled row ignores clicks. In Favorites edit mode a click ends recording. In any
		// other mode it opens the scheduler before reporting the popup click.
		_favoritesButton.onClickedCallback += (sender) => { 
			if(!_isTimerMode)
			{
				if(!_isDisable)
				{
					if(msUtility.editMode == EEditMode.Favorites)
					{
						if(_onEndRecordingModeClick != null)
							_onEndRecordingModeClick(this);
					}
					else{
						OpenTimingScheduler();

						if(_onFavoritesPopUpClick != null)
							_onFavoritesPopUpClick(this);
					}
				}
			}
			else{
				if(_onClickComponentCallback != null)
					_onClickComponentCallback();
			}
		};   
		// Applies the same hide and disable state that update_presentation applies later.
		if(isHide)
			_favoritesButton.item.mesh.isTrasparent = true;
		else
			_favoritesButton.item.mesh.isTrasparent = false;
		if (isDisable) {
			// Disabled opacity is the row's opacity scaled by the skin's disableFactor; e.g. row 0.2
			// and factor 0.5 give 1 - (1 - 0.2) * 0.5 = 0.6.
			_favoritesButton.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
			_favoritesButton.item.isInteractive = false;
		} else {
			_favoritesButton.item.transparency = _baseItem.item.transparency;
			_favoritesButton.item.isInteractive = true;
		}
		_zHeight = zPos.z;
	}

	public void onDestroy()
	{
		_baseItem.onDestroy ();
	}
	//---------------------------------------------------------------------
	// PRIVATE METHODS
	//---------------------------------------------------------------------

	private void onScreenChanged(float w, float h){
		update_presentation ();
	}
	
	private void onLayerChanged(GameObject oObj, int previousLayer){
		// The row item and the button both take the layer of the object that changed.
		_favoritesButton.item.layer = _baseItem.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){
		update_presentation ();
	}
	
	/// <summary>
	/// Uses the same disabled-opacity formula as update_presentation, but with the transparency
	/// passed in.
	/// </summary>
	private void onTransparencyChanged(float transparency){
		if (isDisable) {
			_favoritesButton.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
		} else 
			_favoritesButton.item.transparency = transparency;
	}
	
	private void update_presentation()
	{
		// Row and Summary styles put the button against the row's right edge, centred vertically.
		// For example, a row 10 wide and 4 high with a 2x2 button places it at x 8 and y -1. The
		// text overflow scale then counts the text offset and the button width, so the label fits
		// in the space left over.
		switch (_baseItem.item.eVisualStyle) {
		case syvelinGui3dItem.EVisualStyle.RowStyle:
			Vector3 _sItemSize = _baseItem.item.size;
			
			_favoritesButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x,1);
			_favoritesButton.item.gameObject.transform.localPosition = new Vector3 (_sItemSize.x - _favoritesButton.item.size.x, -_sItemSize.y / 2 + _favoritesButton.item.size.y / 2, -0.001f);
			
			_favoritesButton.item.mesh.scale = msUtility.CalculateScale(_favoritesButton.item.size,0.75f);
			_favoritesButton.item.mesh.Update ();
				
			List<float> _list = new List<float> ();
			_list.Add (_baseItem.text.offset.x);
			_list.Add (_favoritesButton.item.size.x);
			
			_baseItem.overflowScale = msUtility.TextOverFlowScale (_list, _baseItem.item.size.x);
			_baseItem.text.Update ();
		
			break;
		// The button takes the whole row size, so both position offsets come to zero.
		case syvelinGui3dItem.EVisualStyle.IconStyle:
			Vector3 Size = _baseItem.item.size;

			_favoritesButton.item.size = Size;
			_favoritesButton.item.gameObject.transform.localPosition = new Vector3 ((_baseItem.item.size.x - _favoritesButton.item.size.x) / 2, -(Size.y - _favoritesButton.item.size.y) / 2, -0.001f);
			
			_favoritesButton.item.mesh.scale = msUtility.CalculateScale (_favoritesButton.item.size, 0.75f);
			_favoritesButton.item.mesh.Update ();
			break;
		// The same layout as RowStyle.
		case syvelinGui3dItem.EVisualStyle.SummaryStyle:
			Vector3 _sumItemSize = _baseItem.item.size;
			
			_favoritesButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x,1);
			_favoritesButton.item.gameObject.transform.localPosition = new Vector3 (_sumItemSize.x - _favoritesButton.item.size.x, -_sumItemSize.y / 2 + _favoritesButton.item.size.y / 2, -0.001f);
			
			_favoritesButton.item.mesh.scale = msUtility.CalculateScale(_favoritesButton.item.size,0.75f);
			_favoritesButton.item.mesh.Update ();
			
			List<float> sum_list = new List<float> ();
			sum_list.Add (_baseItem.text.offset.x);
			sum_list.Add (_favoritesButton.item.size.x);
			
			_baseItem.overflowScale = msUtility.TextOverFlowScale (sum_list, _baseItem.item.size.x);
			_baseItem.text.Update ();
			
			break;
		}
		
		// While open, the scheduler fills the app screen and sits one unit lower in z than the
		// row.
		if(_timingScheduler != null)
		{
			_timingScheduler.item.size = new Vector3(msScreen.AppWidth,msScreen.AppHeight);
			_timingScheduler.item.AlignToScreen(msScreen.AlignmentMode);
			_timingScheduler.item.transform.position = new Vector3(_timingScheduler.item.transform.position.x,_timingScheduler.item.transform.position.y,_baseItem.item.transform.position.z -1);
		}
		if(isHide)
			_favoritesButton.item.mesh.isTrasparent = true;
		else
			_favoritesButton.item.mesh.isTrasparent = false;
		if (isDisable) {
			_favoritesButton.item.transparency = 1 - (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
			_baseItem.IsDisable = isDisable;
			_favoritesButton.item.isInteractive = false;
		} else {
			_favoritesButton.item.transparency = _baseItem.item.transparency;
			_baseItem.IsDisable = isDisable;
			_favoritesButton.item.isInteractive = true;
		}
		_baseItem.item.eVisualStyle = item.eVisualStyle;
		// The base row refreshes last, so it sees the disable state set just above.
		_baseItem.Update ();
	}
	/// <summary>
	/// A null icon leaves the button unchanged; any other icon replaces its texture, texture size,
	/// offset and colour, and clears its text.
	/// </summary>
	public void SetIcon(IconModel icon)
	{
		if (icon != null) {
			iconRemoteControl = icon;

			_favoritesButton.item.mesh.texture = iconRemoteControl.Icon;
			_favoritesButton.item.mesh.textureSize = iconRemoteControl.IconTextureSize;
			_favoritesButton.item.mesh.textureOffset = iconRemoteControl.IconTextureOffset;
			_favoritesButton.item.mesh.color = iconRemoteControl.IconTextureColor;
			_favoritesButton.text.text = "";
			_favoritesButton.text.Update ();
		}
	}

	/// <summary>
	/// An open popup is first reported closed and destroyed, so at most one scheduler exists at a
	/// time.
	/// </summary>
	private void OpenTimingScheduler()
	{
		if(_timingScheduler != null)
		{
			if(_onFavoritesPopUpClose != null)
				_onFavoritesPopUpClose(this);

			GameObject.Destroy (_timingScheduler.item.gameObject);
			_timingScheduler = null;
		}
		
		// The new popup copies the row's transparency, layer and label, and turns day selection
		// off.
		_timingScheduler = msFactory.CreateTimingScheduler ("_timingScheduler");
		_timingScheduler.item.transparency = _baseItem.item.transparency;
		_timingScheduler.item.layer = _baseItem.item.layer;
		_timingScheduler.item.name = "_timingScheduler";
		_timingScheduler.label = _baseItem.label;
		_timingScheduler.setOptionIcon (IconModel.Rec);
		_timingScheduler.enableDays = false;
		// The option-bar button reports start-recording before popup-close, then destroys the
		// popup.
		_timingScheduler.onOptionBarButtonClickedCallback += (syvelinIGui3dTimingSchedulerProController a) =>
		{ 
			if(_onStartRecordingModeClick != null)
				_onStartRecordingModeClick(this);
			if(_onFavoritesPopUpClose != null)
				_onFavoritesPopUpClose(this);

			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		}; 
		
		// Back closes the popup without starting recording.
		_timingScheduler.onBackCallback += (syvelinIGui3dTimingSchedulerProController a) =>
		{	
			if(_onFavoritesPopUpClose != null)
				_onFavoritesPopUpClose(this);

			GameObject.Destroy(_timingScheduler.item.gameObject);
			_timingScheduler = null;
		};
		// Sizes and places the new popup at once instead of waiting for the next Update.
		update_presentation ();
	}
	
	/// <summary>
	/// Does nothing while no popup is open or the item is null.
	/// </summary>
	public void addItemToList( syvelinIGui3dBaseController item)
	{
		if(_timingScheduler != null && item != null)
		{
			_timingScheduler.addItem(item);
		}
		
	}

	public void removeItemToList(syvelinIGui3dBaseController item)
	{
		if(_timingScheduler != null && item != null)
		{
			_timingScheduler.removeItem(item);
		}
	}

	/// <summary>
	/// Returns null while no popup is open; otherwise it returns the popup's own item list.
	/// </summary>
	public List<syvelinIGui3dBaseController> children
	{
		get { if(_timingScheduler != null)
				return _timingScheduler.GetItems(); 
			return null;
		}
	}
	//---------------------------------------------------------------------
	// syvelinIGui3dRowControllerCommon PRIVATE VARIABLES
	//---------------------------------------------------------------------
	
	private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();


	private syvelinIGui3dButtonProController _favoritesButton;
	
	/// <summary>
	/// Null while no popup is open; every path that destroys the popup also clears this.
	/// </summary>
	private syvelinIGui3dTimingSchedulerProController _timingScheduler;
	
	private syvelinGui3dEveFavoritesRowProEvent _onFavoritesPopUpClick;
	private syvelinGui3dEveFavoritesRowProEvent _onFavoritesPopUpClose;

	private syvelinGui3dEveFavoritesRowProEvent _onStartRecordingModeClick;
	private syvelinGui3dEveFavoritesRowProEvent _onEndRecordingModeClick;
	
	private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

	private bool _isDisable;
	private bool _isHide;
	private bool _isTimerMode;
	private float _zHeight;
}
