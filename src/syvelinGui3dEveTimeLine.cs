/*
 * A horizontal range selector over a 24-hour span: a MonoBehaviour hosts a controller that wraps a
 * base button and adds three child buttons under it, a bar and two draggable end handles. Dragging
 * a handle resizes the bar between the handle centres, relabels it as "from: H:MM to: H:MM" and
 * snaps the handle to a step grid through updatePosWithStep. Dragging the bar moves both handles
 * with it. Every Update re-lays out the children from the base size, and clicking a handle opens a
 * numeric pad, with at most one open at a time, held in _numericPad.
 */
using UnityEngine;
using syvelin.Unity;




/// <summary>
/// Unity component that owns the controller and passes its Awake and OnDestroy on to onAwake and
/// onDestroy.
/// </summary>
public class syvelinGui3dEveTimeLinePro : MonoBehaviour
{
	//------------------------
	// Properties
	//------------------------
	public syvelinIGui3dEveTimeLineProController 		syvelinController
	{
		get { return ( _controller); }
	}

	//------------------------
	// UNITY METHODS
	//------------------------
	void Awake ()
	{
		// Turns off Unity's OnGUI layout pass for this component.
		useGUILayout = false;
		// The controller builds its child buttons here, so syvelinController is not usable before
		// Awake has run.
		_controller.onAwake ( this);
	}
	void OnDestroy ()
	{
		_controller.onDestroy ();
	}
	/// <summary>
	/// Created with the component, so each component has its own controller.
	/// </summary>
	private syvelinGui3dEveTimeLineProController 		_controller = new syvelinGui3dEveTimeLineProController ();
}

//------------------------
// syvelinGui3dEveTimeLineProController
//------------------------
public class syvelinGui3dEveTimeLineProController : syvelinIGui3dEveTimeLineProController, syvelinIGui3dBaseController
{
	//--------------------------
	// Properties
	//--------------------------
	public syvelinIGui3dItem 								item
	{
		// item and text forward to the wrapped base button, so the events hooked in onAwake are
		// the base button's.
		get { return (  _base.item); }
	}
	public syvelinIGui3dMeshText 							text
	{
		get { return ( _base.text); }
	}
	public float 										zHeight 
	{ 
		// Children sit in front of the base button, so the reported depth adds this control's own
		// offset (set to minus 0.001 at the end of onAwake).
		get { return ( _base.zHeight + _zHeight); }
	}

	//--------------------------
	// Class Methods
	//--------------------------
	public void Update ()
	{
		_base.Update ();
		// The base updates first, then update_presentation lays out the children from the base's
		// current size on every call.
		update_presentation ();
	}

	/// <summary>
	/// Local z given to the numeric pad each time update_presentation runs.
	/// </summary>
	public float 										zHeigthNumericPad
	{
		set { _zHeigthNumericPad = value; }
		get { return ( _zHeigthNumericPad); }
	}
	/// <summary>
	/// Last value worked out by updatePosWithStep, in the _min.._max range.
	/// </summary>
	private float 										_value;
	public float 										step
	{
		set { _step = value;}
		get { return ( _step); }
	}
	/// <summary>
	/// Snap step in the same units as _min and _max. A step of 0 turns snapping off.
	/// </summary>
	private float 										_step = (1.0f * 30.0f);
	private float 										_min = (0.0f);
	/// <summary>
	/// The range 0..1440 spans the same track as the 0..24 hour labels, so a value divided by 60
	/// gives the labelled hour: 450 reads as "7:30", and the step of 30 is half an hour.
	/// </summary>
	private float 										_max = ((24.0f * 60.0f)); 
	private float										_zHeight;


	//--------------------------
	// Events
	//--------------------------
	public void	onAwake ( MonoBehaviour behaviour)
	{
		// The base must be set up first, because everything below reads _base.item.
		_base.onAwake ( behaviour);

		// GUI-3D events...
		_base.onGfxStateCallback 					+= onGfxState;

		// IGui3dItem events...
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

		// item is _base.item, so these keep the children in step with the base's screen, layer,
		// size and transparency changes.
		item.onScreenChangedCallback				+= onScreenChanged;
		item.onLayerChangedCallback					+= onLayerChanged;		
		item.onSizeChangedCallback 					+= onSizeChanged;
		item.onTransparencyCallback					+= onTransparencyChanged;

		text.text = "";
		text.Update ();

		// Only the z of this vector is used, as the depth offset stored in _zHeight.
		Vector3		sizeOfMainButton = Vector3.zero;
		sizeOfMainButton.z = -0.001f;

		// init sub-gui3d... _timeLineContainer
		{
			_timeLineContainer = syvelin.Unity.Gui.System.CreateButton ();
			_timeLineContainer.item.name = "_timeLineContainer";
			// Parenting to the base makes all child positions below local to the base button.
			_timeLineContainer.item.transform.parent = _base.item.transform;
			_timeLineContainer.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			_timeLineContainer.item.mesh.texture = null;
			_timeLineContainer.onGfxStateCallback += onGfxState;
			_timeLineContainer.text.text = "";
			_timeLineContainer.text.Update ();
			// Limits dragging to the first axis, the x that all position maths in this class uses.
			_timeLineContainer.item.isDraggable = true;
			_timeLineContainer.item.SetDragAxes ( true, false, false);

			// Dragging the bar moves the handles so that their centres sit on the bar's two ends.
			// The handles are not snapped here.
			_timeLineContainer.item.selectionCallbacks.onDragCallback		+= ( syvelinSelectionManager.SelectionData oData) =>
			{
				_minResizer.item.transform.localPosition = new Vector3  (_timeLineContainer.item.transform.localPosition.x - _minResizer.item.size.x / 2.0f, _minResizer.item.transform.localPosition.y, _minResizer.item.transform.localPosition.z);
				_maxResizer.item.transform.localPosition = new Vector3  (_timeLineContainer.item.transform.localPosition.x + _timeLineContainer.item.size.x - _maxResizer.item.size.x / 2.0f, _maxResizer.item.transform.localPosition.y, _maxResizer.item.transform.localPosition.z);

				// Mathf.Lerp clamps its t to 0..1. With a base width of 1.0 and a handle width of
				// 0.05, a handle at x 0.475 gives t 0.5, which is 12 hours.
				float fromHour = Mathf.Lerp ( 0, 24, _minResizer.item.transform.localPosition.x / (_base.item.size.x - _minResizer.item.size.x));
				// Rounds to whole minutes: 7.4917 h becomes 449.5, then 450 minutes, then 7.5 h.
				fromHour = Mathf.Round ( fromHour * 60.0f) / 60.0f;
				string fromText = ((int)fromHour).ToString () + ":";
				// The fractional hour is scaled to 0..60 and rounded to the nearest minute, so 12.5
				// hours shows as "12:30".
				float fromMinute = Mathf.Lerp ( 0, 60, fromHour - (int)fromHour);
				fromText += Mathf.RoundToInt (fromMinute).ToString ("D2");

				float toHour = Mathf.Lerp ( 0, 24, _maxResizer.item.transform.localPosition.x / (_base.item.size.x - _maxResizer.item.size.x));
				toHour = Mathf.Round ( toHour * 60.0f) / 60.0f;
				string toText = ((int)toHour).ToString () + ":";
				float toMinute = Mathf.Lerp ( 0, 60, toHour - (int)toHour);
				toText += Mathf.RoundToInt (toMinute).ToString ("D2");

				_timeLineContainer.text.text = "from: " + fromText + " to: " + toText;
				_timeLineContainer.text.Update ();
			};

			_timeLineContainer.item.mesh.cornerMask = (int)syvelinGui3dMeshCornerMask.TopLeft | (int)syvelinGui3dMeshCornerMask.TopRight | (int)syvelinGui3dMeshCornerMask.BottomLeft | (int)syvelinGui3dMeshCornerMask.BottomRight;
			_timeLineContainer.item.mesh.cornerRadius = 0.01f;
			_timeLineContainer.item.mesh.cornerResolution = 20;
		}

		// init sub-gui3d... _minResizer
		{
			_minResizer = syvelin.Unity.Gui.System.CreateButton ();
			_minResizer.item.name = "_minResizer";
			_minResizer.item.transform.parent = _base.item.transform;
			_minResizer.onGfxStateCallback += onGfxState;
			_minResizer.item.mesh.color = Color.white;
			_minResizer.item.mesh.texture = null;
			_minResizer.text.text = "";
			_minResizer.text.Update ();
			_minResizer.item.isDraggable = true;
			_minResizer.item.SetDragAxes ( true, false, false);

			// updateTimeLine runs before the snap, so the bar and label use the unsnapped
			// position. The snapped position is picked up by the next updateTimeLine.
			_minResizer.item.selectionCallbacks.onDragCallback		+= ( syvelinSelectionManager.SelectionData oData) =>
			{
				updateTimeLine ();
				updateMinResizer ();
			};

			_minResizer.onClickedCallback += (sender) => 
			{

				// Only one pad can be open. A click while one is open does nothing.
				if ( _numericPad == null)
				{
					_numericPad = msFactory.CreateEveNumericPad ( "_numPad");

					_numericPad.SetText ( 0);
					_numericPad.item.layer = _base.item.layer;
					// Sizes and places the new pad right away, not only at the next Update.
					update_presentation ();

					// Close and save both destroy the pad's GameObject and clear the field, so the
					// next click can open a new pad.
					_numericPad.onCloseNumericPad = (senderNP) => 
					{
						GameObject.Destroy ( senderNP.item.gameObject);
						_numericPad = null;
					};
					_numericPad.onSaveNumericPad = (senderNP) => 
					{
						bool ok = false;
						// The result and the ok flag are read before the pad is destroyed.
						senderNP.GetValue ( out ok);
						GameObject.Destroy ( senderNP.item.gameObject);
						_numericPad = null;
					};
					_numericPad.Update ();
				}
			};




			// Only the left corners are rounded, so the handle caps the bar's left end.
			_minResizer.item.mesh.cornerMask = (int)syvelinGui3dMeshCornerMask.TopLeft | (int)syvelinGui3dMeshCornerMask.BottomLeft;
			_minResizer.item.mesh.cornerRadius = 0.01f;
			_minResizer.item.mesh.cornerResolution = 20;
		}

		// init sub-gui3d... _maxResizer
		{
			_maxResizer = syvelin.Unity.Gui.System.CreateButton ();
			_maxResizer.item.name = "_maxResizer";
			_maxResizer.item.transform.parent = _base.item.transform;
			_maxResizer.onGfxStateCallback += onGfxState;
			_maxResizer.item.mesh.color = Color.white;
			_maxResizer.item.mesh.texture = null;
			_maxResizer.text.text = "";
			_maxResizer.text.Update ();
			_maxResizer.item.isDraggable = true;
			_maxResizer.item.SetDragAxes ( true, false, false);

			_maxResizer.item.selectionCallbacks.onDragCallback		+= ( syvelinSelectionManager.SelectionData oData) =>
			{
				updateTimeLine ();
				updateMaxResizer ();
			};

			// Same numeric-pad handling as the min handle, sharing the same _numericPad field.
			_maxResizer.onClickedCallback += (sender) => 
			{

				if ( _numericPad == null)
				{
					_numericPad = msFactory.CreateEveNumericPad ( "_numPad");

					_numericPad.SetText ( 0);
					_numericPad.item.layer = _base.item.layer;
					update_presentation ();

					_numericPad.onCloseNumericPad = (senderNP) => 
					{
						GameObject.Destroy ( senderNP.item.gameObject);
						_numericPad = null;
					};
					_numericPad.onSaveNumericPad = (senderNP) => 
					{
						bool ok = false;
						senderNP.GetValue ( out ok);
						GameObject.Destroy ( senderNP.item.gameObject);
						_numericPad = null;
					};
					_numericPad.Update ();
				}
			};
			// Right corners only, mirroring the min handle.
			_maxResizer.item.mesh.cornerMask = (int)syvelinGui3dMeshCornerMask.BottomRight | (int)syvelinGui3dMeshCornerMask.TopRight;
			_maxResizer.item.mesh.cornerRadius = 0.01f;
			_maxResizer.item.mesh.cornerResolution = 20;
		}

		_zHeight = sizeOfMainButton.z;
	}
	public void onDestroy ()
	{
		// Only the base is torn down here. The child buttons are parented under the base's
		// transform.
		_base.onDestroy ();
	}
	private void onScreenChanged ( float w, float h)
	{
		update_presentation ();
	}
	private void onLayerChanged ( GameObject oObj, int previousLayer)
	{
		// An open pad follows the base onto its new layer, together with the three children.
		if ( _numericPad != null)
		{
			_numericPad.item.layer = oObj.layer;
		}
		_maxResizer.item.layer = _timeLineContainer.item.layer = _minResizer.item.layer = oObj.layer;
	}
	private void onSizeChanged ( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}
	private void onTransparencyChanged ( float transparency)
	{
		// A single transparency value is copied to all three children.
		_maxResizer.item.transparency = _timeLineContainer.item.transparency = _minResizer.item.transparency = transparency;
	}

	private void onGfxState ( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
	}

	private void update_presentation ()
	{
		if ( _numericPad != null)
		{
			// The pad covers the whole app area and is aligned with the screen's alignment mode.
			_numericPad.item.size = new Vector3 ( msScreen.AppWidth, msScreen.AppHeight);
			_numericPad.item.AlignToScreen ( msScreen.AlignmentMode);
			_numericPad.item.transform.localPosition = new Vector3 ( _numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, _zHeigthNumericPad);
		}
		// The y of textureSize is the base height in row units, for example 2 when the base is two
		// rows tall.
		_base.item.mesh.textureSize = new Vector2 ( 1, _base.item.size.y / msUtility.CalculateHeightRow ());

		_timeLineContainer.item.size = _base.item.size;
		// The bar was just given the base's size, so y works out to 0. A z of -0.001 puts the bar
		// in front of the base.
		_timeLineContainer.item.transform.localPosition = new Vector3 (0.0f, -(_base.item.size.y - _timeLineContainer.item.size.y), -0.001f);


		// Handles are a quarter of a row wide and as tall as the base. Their z of -0.005 puts them
		// in front of the bar.
		Vector3 tempSize = new Vector3 ( msUtility.CalculateHeightRow () / 4.0f, _base.item.size.y);
		_minResizer.item.size = tempSize;
		_minResizer.item.transform.localPosition = new Vector3 (0.0f,  0.0f, -0.005f);

		_maxResizer.item.size = tempSize;
		// The max handle starts flush with the right edge, so its x is at most base width minus
		// handle width.
		_maxResizer.item.transform.localPosition = new Vector3 (_base.item.size.x - _maxResizer.item.size.x, 0.0f, -0.005f);

		// Runs after the handles are reset, so the bar is sized from the current handle
		// positions.
		updateTimeLine ();
	}
	private void updateTimeLine ()
	{
		if (
			( _maxResizer.item.transform.localPosition.x - _maxResizer.item.size.x > _minResizer.item.transform.localPosition.x)
			 && ((_minResizer.item.transform.localPosition.x + _minResizer.item.size.x) < (_maxResizer.item.transform.localPosition.x))
				) 
		{
			float left = _minResizer.item.transform.localPosition.x;
			float right = (_base.item.size.x - _maxResizer.item.transform.localPosition.x);
			// The width works out to max.x - min.x. Starting at the min handle's centre, the bar
			// ends at the max handle's centre.
			_timeLineContainer.item.size = new Vector3 ( (_base.item.size.x) - (left + right), _timeLineContainer.item.size.y);
			_timeLineContainer.item.transform.localPosition = new Vector3 ( _minResizer.item.transform.localPosition.x + _minResizer.item.size.x / 2.0f, _timeLineContainer.item.transform.localPosition.y, _timeLineContainer.item.transform.localPosition.z);
		} 
		else 
		{
			float left = _minResizer.item.transform.localPosition.x;
			float right = (_base.item.size.x - _maxResizer.item.transform.localPosition.x);
			_timeLineContainer.item.size = new Vector3 ( (_base.item.size.x) - (left + right), _timeLineContainer.item.size.y);
			_timeLineContainer.item.transform.localPosition = new Vector3 ( _minResizer.item.transform.localPosition.x + _minResizer.item.size.x / 2.0f, _timeLineContainer.item.transform.localPosition.y, _timeLineContainer.item.transform.localPosition.z);
		}

		// Uses the same conversion as the bar-drag handler, so both paths show the same label for
		// the same handle positions.
		float fromHour = Mathf.Lerp ( 0, 24, _minResizer.item.transform.localPosition.x / (_base.item.size.x - _minResizer.item.size.x));
		fromHour = Mathf.Round ( fromHour * 60.0f) / 60.0f;
		string fromText = ((int)fromHour).ToString () + ":";
		float fromMinute = Mathf.Lerp ( 0, 60, fromHour - (int)fromHour);
		fromText += Mathf.RoundToInt (fromMinute).ToString ("D2");

		float toHour = Mathf.Lerp ( 0, 24, _maxResizer.item.transform.localPosition.x / (_base.item.size.x - _maxResizer.item.size.x));
		toHour = Mathf.Round ( toHour * 60.0f) / 60.0f;
		string toText = ((int)toHour).ToString () + ":";
		float toMinute = Mathf.Lerp ( 0, 60, toHour - (int)toHour);
		toText += Mathf.RoundToInt (toMinute).ToString ("D2");

		_timeLineContainer.text.text = "from: " + fromText + " to: " + toText;
		_timeLineContainer.text.Update ();
	}
	private void updateMinResizer ()
	{
		updatePosWithStep ( _minResizer);
	}
	private void updateMaxResizer ()
	{
		updatePosWithStep ( _maxResizer);
	}
	private void updatePosWithStep ( syvelinIGui3dBaseController item)
	{
		Vector3 tempoItemPos = item.item.transform.localPosition;
		// Largest x that keeps the whole handle inside the base.
		float restricteX = _base.item.size.x - item.item.size.x;

		// Clamps x to 0..restricteX before it is turned into a value.
		if (tempoItemPos.x < 0.0f) 
		{
			tempoItemPos.x = 0.0f;
		} 
		else if (tempoItemPos.x > restricteX) 
		{
			tempoItemPos.x = restricteX;
		}

		// With restricteX 0.95 and x 0.3, f is about 0.3158, giving a value of about 454.7 over
		// 0..1440.
		float f = tempoItemPos.x / restricteX;
		_value = Mathf.Lerp ( _min, _max, f);

		// RoundWithStep snaps the value to the step grid. The result is clamped again in case the
		// snap lands outside the range.
		if ( _step != 0.0f)
		{
			double roundedSliderValue = syvelinMathUtility.RoundWithStep ( _value, _step, 6);
			_value = (float)roundedSliderValue;

			// clamp...
			if ( _value < _min)
				_value = _min;
			if ( _value > _max)
				_value = _max;

			// Turns the snapped value back into a position: 450 out of 1440 times 0.95 gives x
			// 0.296875.
			f = (_value - _min) / (_max - _min);
			tempoItemPos.x = f * restricteX;
		}
		// Only x changes. The handle keeps its y and z.
		item.item.transform.localPosition = tempoItemPos;
	}

	/// <summary>
	/// The base button is created with the controller. The three children and their callbacks are
	/// only set up in onAwake.
	/// </summary>
	private	syvelinGui3dButtonProController		_base = new syvelinGui3dButtonProController ();
	private syvelinIGui3dButtonProController	_timeLineContainer; 
	private syvelinIGui3dButtonProController 	_minResizer;
	private syvelinIGui3dButtonProController 	_maxResizer;
	private syvelinIGui3dEveNumericPadProController		_numericPad;

	/// <summary>
	/// Negative z puts the pad in front of the time line.
	/// </summary>
	private float 								_zHeigthNumericPad = (-0.2f);
}
