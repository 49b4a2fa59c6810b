/*
 * Drives a horizontal slider. The base item is the track, and a background child is the fill,
 * whose width shows where the value lies between min and max. The value, min and max setters,
 * SetFromNormalizedValue and Update go through updateSliderFromValue. Pointer down and move events
 * and raycasts instead project the HID pointer onto the track and derive the value from the hit x.
 * Both paths snap to step when it is nonzero, size the fill with fillWidth, rewrite the label from
 * onFormatInfoCallback plus suffix, optionally slide the label along the fill, and call
 * onChangedCallback.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dSliderController : syvelinIGui3dSliderController, syvelinIGui3dBaseController
{
	private syvelinGui3dItem				_baseItem;
	private syvelinGui3dMeshText			_textItem;
	private syvelinIGui3dBackgroundController	_slider;

	/// <summary>
	/// Fill size in the track's local units. The x component is the fill width, kept between 0 and
	/// the track width.
	/// </summary>
	private Vector3	_sliderLocalExtension = Vector3.zero;

	//------
	public syvelinIGui3dItem item {
		get { return _baseItem; }
	}
	
	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}
	
	public float zHeight {
		get { return 0.0f; }
	}
	
	//------
	public syvelinIGui3dItem slider {
		get { return _slider.item; }
	}


	//------------------
	private float	_min = 0;
	private float	_max = 1;
	/// <summary>
	/// Absolute distance between min and max, refreshed by both setters and exposed only through
	/// range. The fill math uses the signed max - min instead.
	/// </summary>
	private float	_range = 1;
	private float	_value = 0;
	
	/// <summary>
	/// Zero turns snapping off. Any other value rounds each new value by this step through
	/// snapTransform.
	/// </summary>
	private float	_step = 0;

	private string	_suffix = "";

	private bool	_moveInfoWithSlider = false;

	public float range {
		get { return _range; }
	}
	
	public float min {
		get { return _min; }
		// Only a value left below the new minimum is pulled up and redrawn. Lowering min leaves
		// the fill unchanged until the next Update.
		set {
			_min	= value;
			_range	= Mathf.Abs(_max - _min);
			if (_value < _min) {
				_value = _min;
				updateSliderFromValue(_value);
			}
		}
	}
	
	public float max {
		get { return _max; }
		set {
			_max	= value;
			_range	= Mathf.Abs(_max - _min);
			if (_value > _max) {
				_value = _max;
				updateSliderFromValue(_value);
			}
		}
	}
	
	public float value {
		get { return _value; }
		set {
			// The value is clamped here and again after snapping in updateSliderFromValue, since
			// rounding to the step can land outside the range.
			float v = value;
			if (v > _max) v = _max;
			if (v < _min) v = _min;
			updateSliderFromValue(v);
		}
	}
	
	public float step {
		get { return _step; }
		set { _step = value; }
	}

	public string suffix {
		get { return _suffix; }
		set { _suffix = value; }
	}
	
	public bool moveInfoWithSlider {
		get { return _moveInfoWithSlider; }
		set { _moveInfoWithSlider = value; }
	}
	
	
	public void SetFromNormalizedValue(float value) {
		// Mathf.Lerp clamps its fraction to 0..1, so inputs outside that range already give min or
		// max.
		float v = Mathf.Lerp(_min, _max, value);
		if (v > _max) v = _max;
		if (v < _min) v = _min;
		updateSliderFromValue(v);
	}
	
	public float GetNormalizedValue() {
		return syvelinMathUtility.NormalizedValueInRange(_value, _min, max);
	}
	
	/// <summary>
	/// updateSliderFromRayCastValue passes no selection data, so the pointer position is projected
	/// with the main camera.
	/// </summary>
	public void SetValueFromRayCast(RaycastHit hit) {
		updateSliderFromRayCastValue(hit);
	}

	//------
	public void Update() {
		// Reapplies the current value. Because the value equals _value, the change callback does
		// not fire, but the fill and label are redrawn.
		updateSliderFromValue(_value);
	}

	//------
	private syvelinSliderFormatInfoCallback _onFormatInfoCallback;
	public syvelinSliderFormatInfoCallback onFormatInfoCallback {
		get { return _onFormatInfoCallback; }
		set { _onFormatInfoCallback = value; }
	}

	private syvelinSliderOnChangedCallback _onChangedCallback;
	public syvelinSliderOnChangedCallback onChangedCallback {
		get { return _onChangedCallback; }
		set { _onChangedCallback = value; }
	}

	
	//----------------------------------------------------------------------------------------------
	//------ callback
	//----------------------------------------------------------------------------------------------
	
	public void onAwake(GameObject oObj) {
		//---
		_baseItem	= new syvelinGui3dItem();
		// The base item is the pointer target: both down and move selections reposition the fill.
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.onTransparencyCallback	+= onTransparencyChanged;
		_baseItem.onInteractiveCallback		+= onInteractiveChanged;
		_baseItem.selectionCallbacks.onDownCallback	+= onSliderDown;
		_baseItem.selectionCallbacks.onMoveCallback	+= onMove;
		
		//----
		_baseItem.mesh.color							= syvelinGui3dSystem.backgroundColor;
		// Starts as the full track size. The Update at the end recomputes the width from the
		// initial value 0 with min 0, which gives an empty fill.
		_sliderLocalExtension							= _baseItem.size;

		//---
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable								= false;
		_textItem.anchor								= TextAnchor.MiddleCenter;
		_textItem.color									= syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent			= oObj.transform;
		// The label sits 0.02 along negative local z, beyond the fill at 0.01, so the two keep
		// separate depths.
		_textItem.gameObject.transform.localPosition	= new Vector3(0,0,-0.02f);
		
		//---
		syvelinGui3dBackground	bkg;
		bkg												= syvelinGui3dSystem.Create3dBackground();
		bkg.transform.parent							= oObj.transform;
		bkg.transform.localPosition						= new Vector3(0,0,-0.01f);
		_slider											= bkg.syvelinController;
		_slider.item.mesh.alphaColor					= syvelinGui3dSystem.skin.selectionColor;
		_slider.item.mesh.color							= syvelinGui3dSystem.skin.selectionColor;
		// The fill starts non-interactive. After that, onInteractiveChanged makes it mirror the
		// track.
		_slider.item.isInteractive						= false;
		Update();
	}

	public void onDestroy() {
		_textItem.Term();
		_baseItem.Term();
	}

	//------
	private void onScreenChanged(float w, float h) {
		_textItem.containerSize		= _baseItem.size;
		_textItem.Update();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer) {
		int	layer = oObj.layer;
		_textItem.gameObject.layer   = layer;
		_slider.item.layer           = layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		// The fill's width is recomputed from the value for the new box width.
		_sliderLocalExtension.x	= fillWidth();
		_slider.item.size		= new Vector3(_sliderLocalExtension.x, _baseItem.size.y, _baseItem.size.z);
		_textItem.containerSize	= _baseItem.size;
		_textItem.Update();
	}

	private void onTransparencyChanged(float transparency) {
		_textItem.transparency = _slider.item.transparency = transparency;
	}

	private void onInteractiveChanged(bool isInteractive) {
		_slider.item.isInteractive = isInteractive;
	}


	//------
	private void onSliderDown(syvelinSelectionManager.SelectionData oData) {
		updateSliderFromEvent(oData);
	}
	
	private void onDrag(syvelinSelectionManager.SelectionData oData) {
		updateSliderFromEvent(oData);
	}

	private void onMove(syvelinSelectionManager.SelectionData oData) {
		updateSliderFromEvent(oData);
	}

	//------
	private void updateSliderFromValue(float value) {
		// The new value is compared in its raw form, before snapping or clamping, so a request
		// equal to the current value never reports a change.
		bool	changed	= (_value != value);

		//---
		_value		= value;
		snapTransform();
		// Snapping can push the value outside the range, so the clamps follow it. The fill width
		// is then recomputed from the final value.
		if (_value < _min) {
			_value	= _min;
			_sliderLocalExtension.x = 0;
		}
		if (_value > _max) {
			_value	= _max;
			_sliderLocalExtension.x	= _baseItem.size.x;
		}

		
		// The fill keeps its own height; only its width tracks the value.
		_sliderLocalExtension.y	= _slider.item.size.y;

		// Fraction of the range mapped onto the box width. Example: min 0, max 10, value 2.5,
		// width 2 gives a fill 0.5 wide. Equal min and max give an empty fill.
		_sliderLocalExtension.x = fillWidth();
		_slider.item.size = _sliderLocalExtension;

		if (_onFormatInfoCallback != null) {
			_textItem.text = _onFormatInfoCallback(_value) + _suffix;
		}

		if (moveInfoWithSlider) {
			// The text is rebuilt first so textBounds measures the new label.
			_textItem.Update();
			float txtWidth = _textItem.textBounds.size.x;
			if (_sliderLocalExtension.x >= txtWidth) {
				// The offset is measured from the track's center. With track 4, label 1 and fill
				// 3, the offset is 3 - 2.5 = 0.5, which centers the label at 2.5 so its right edge
				// meets the fill's end. If the fill is narrower than the label, -(4 - 1)/2 = -1.5
				// puts the label's left edge at the track's start.
				txtWidth = _sliderLocalExtension.x + (_baseItem.size.x + txtWidth)* -0.5f; 
			} else {
				txtWidth = (_baseItem.size.x - txtWidth) * -0.5f; 
			}
			_textItem.offset = new Vector3(txtWidth, 0, 0);
		}

		_textItem.Update();

		//---
		if (changed == true && _onChangedCallback != null) {
			_onChangedCallback(_value);
		}
	}

	private void updateSliderFromRayCastValue(RaycastHit hit) {
		updateSliderFromEvent(null);
	}

	private void updateSliderFromEvent(syvelinSelectionManager.SelectionData oData) {
		// Null data, as passed for a raycast, falls back to the main camera.
		Camera	c			= oData == null ? syvelin.Unity.Gui.System.mainCamera.camera : oData.camera;
		// Projecting the fill's origin gives a screen depth. Placing the pointer's x and y at that
		// depth and converting back yields a world point in the slider's plane, which is then
		// moved into the track's local space.
		Vector3	in3dPos		= c.WorldToScreenPoint(_slider.item.gameObject.transform.position);
		Vector3	pointer3dPos= new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, in3dPos.z);
		Vector3	out3dPos	= c.ScreenToWorldPoint(pointer3dPos);
		Vector3 realPos		= _baseItem.gameObject.transform.InverseTransformPoint(out3dPos);
		
		// Clamping to 0..track width keeps the fill inside the track when the pointer is past
		// either end.
		if (realPos.x < 0) realPos.x = 0;
		if (realPos.x > _baseItem.size.x) realPos.x = _baseItem.size.x;

		_sliderLocalExtension	= new Vector3(realPos.x, _slider.item.size.y, _slider.item.size.z);

		// Example: track width 2, pointer at local x 0.5, min 0 and max 10 give a value of 2.5.
		_value					= Mathf.Lerp(_min, _max, _sliderLocalExtension.x / _baseItem.size.x);
		// When snapped, the fill follows the snapped value rather than the pointer, so it jumps
		// between step positions.
		if (snapTransform()) {
			_value = Mathf.Clamp(_value, _min, _max);
			_sliderLocalExtension.x = fillWidth();
		}

		_slider.item.size		= _sliderLocalExtension;

		if (_onFormatInfoCallback != null) {
			_textItem.text = _onFormatInfoCallback(_value) + _suffix;
		}

		if (moveInfoWithSlider) {
			_textItem.Update();
			float txtWidth = _textItem.textBounds.size.x;
			if (_sliderLocalExtension.x >= txtWidth) {
				txtWidth = _sliderLocalExtension.x + (_baseItem.size.x + txtWidth)* -0.5f; 
			} else {
				txtWidth = (_baseItem.size.x - txtWidth) * -0.5f; 
			}
			_textItem.offset = new Vector3(txtWidth, 0, 0);
		}
		_textItem.Update();
		
		// Unlike updateSliderFromValue, this path notifies on every event, even when the value did
		// not change.
		if (_onChangedCallback != null) {
			_onChangedCallback(_value);
		}
	}
	
	//------
	private float	fillWidth() {
		float span = _max - _min;
		// A zero span returns an empty fill instead of dividing by zero. Mathf.Lerp clamps the
		// fraction, so the width always stays between 0 and the track width.
		return span != 0 ? Mathf.Lerp(0, _baseItem.size.x, (_value - _min) / span) : 0;
	}

	//------
	private bool	snapTransform() {
		if (_step != 0) {
			// Rounds through double and writes the result back. It returns true whenever a step is
			// set, so callers know to reclamp and recompute the fill.
			double apx		= syvelinMathUtility.RoundWithStep((double)_value, (double)_step, 6);
			_value			= (float)apx;
			return true;
		}
		return false;
	}
	
}
