/*
 * Drives a tabbed slideshow: it builds a background item, a centred text, two arrow buttons and a
 * row of tab buttons under the owner object. Arrow clicks, horizontal drags and quick swipe
 * gestures become changes of the current tab. Drawing the pages is left to listeners, which
 * receive a two-slot description (tab index, delta, x position, rotation) of the current page, the
 * resource, and its neighbour, the shadow. onAwake must run before other members because it
 * creates the items they dereference, and Update then relayouts, refreshes tab highlighting and
 * re-dispatches the resting layout.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Of the setters here, currentID clamps and raises onChangedCallback, the two enable flags push
/// isActive to their items, and the rest only store the value.
/// </summary>
public interface syvelinIGui3dEveSlideshowProController : syvelinIGui3dBaseController
{
	syvelinIGui3dItem item { get; }
	syvelinIGui3dMeshText text { get; }
	float zHeight { get; }

	syvelinGui3dEveSlideshowProController.EMode mode { get; set; }
	int currentID { get; set; }
	int previousID { get; }
	int tabsCount { get; }
	bool isArrowEnabled { get; set; }
	bool isTabsEnabled { get; set; }
	Vector3 visibleSize { get; }
	
	syvelinGui3dEveSlideshowProEvent onChangedCallback { get; set; }
	syvelinGui3dEveSlideshowProChangeEvent onInteractStartCallback { get; set; }
	syvelinGui3dEveSlideshowProChangeEvent onInteractCallback { get; set; }
	syvelinGui3dEveSlideshowProChangeEvent onInteractEndCallback { get; set; }
	
	syvelinIGui3dButtonProController AddTab(string uName);
	List<syvelinIGui3dButtonProController> Tabs { get; }
	void ClearAllTabs();
	string GetTabName(int id);
	void Update();
};

public class syvelinGui3dEveSlideshowProController : syvelinIGui3dEveSlideshowProController
{
	/// <summary>
	/// Translate slides the two pages sideways during a drag; Rotate turns them about the y axis by
	/// up to 90 degrees.
	/// </summary>
	public enum EMode
	{
		Translate,
		Rotate
	};

	// The z-height for this controller.
	private float _zHeight = 0.0f;
	
	// Owner behaviour.
	private MonoBehaviour _behaviour = null;
	// List of tabs.
	private List<syvelinIGui3dButtonProController> _tabs = new List<syvelinIGui3dButtonProController>();
	// Previous tab id.
	private int _previousID = -1;
	// Current tab id.
	private int _currentID = -1;
	// Base item controller.
	private syvelinGui3dItem _baseItem = null;
	// Text item.
	private syvelinGui3dMeshText _textItem = null;
	// Right arrow button.
	private syvelinIGui3dButtonProController _nextButton = null;
	// Left arrow button.
	private syvelinIGui3dButtonProController _prevButton = null;
	// Visualisation mode.
	private EMode _mode = EMode.Translate;
	// True if is arrows enabled.
	private bool _isArrowEnabled = false;
	// True if is tabs enabled.
	private bool _isTabsEnabled = false;
	// Tab selection height.
	private float _tab_selection_height = 0.025f;
	// Switch callback.
	private syvelinGui3dEveSlideshowProEvent _onChangedCallback = null;
	// On Interact start callback.
	private syvelinGui3dEveSlideshowProChangeEvent _onInteractStartCallback = null;
	// On Interact callback.
	private syvelinGui3dEveSlideshowProChangeEvent _onInteractCallback = null;
	// On Interact end callback.
	private syvelinGui3dEveSlideshowProChangeEvent _onInteractEndCallback = null;
	// Visible ids.
	private int[] _visibleIndices = { -1, -1 };
	/// <summary>
	/// These pick which of the two slots in the visible arrays holds the current page and which its
	/// neighbour; a completed flip swaps them, so listeners must read slots through the indices
	/// array rather than assume slot 0 is current.
	/// </summary>
	private int _resourceID = 0;
	private int _shadowID = 1;
	// Visible positions.
	private float[] _visiblePositions = new float[2];
	// Visible quaternions.
	private Quaternion[] _visibleQuaternions = new Quaternion[] { Quaternion.identity, Quaternion.identity };
	// Visible deltas.
	private float[] _visibleDeltas = new float[2];
	// Start position when drag start.
	private float _startPosition = 0.0f;
	// Offset position when drag start.
	private float _offsetPosition = 0.0f;

	public syvelinIGui3dItem item { get
	{ 
		return _baseItem; 
	}}
	public syvelinIGui3dMeshText text { get
	{ 
		return _textItem; 
	}}
	public float zHeight { get
	{ 
		return _zHeight; 
	}}
	public EMode mode { 
		get
		{ 
			return _mode; 
		} 
		set 
		{
			_mode = value;
		} 
	}
	
	public int currentID { 
		get 
		{ 
			return _currentID; 
		} 
		set 
		{
			// The value is clamped to [0, Count-1]: with 3 tabs, 5 becomes 2 and -4 becomes 0.
			// With no tabs, both checks run and any value ends as -1.
			int id = value;

			if(id < 0)
			{ 
				id = 0;
			}
			if(id > (_tabs.Count-1))
			{ 
				id = _tabs.Count - 1;
			}
			// Only a real change updates state: the old id becomes previousID, highlighting
			// follows, and onChangedCallback fires after both ids are stored.
			if(_currentID != id)
			{
				_previousID = _currentID;
				_currentID = id;

				update_tabs_selection();

				if(_onChangedCallback != null)
				{
					_onChangedCallback(this);
				}
			}
		} 
	}
	public int previousID { 
		get 
		{ 
			return _previousID; 
		}
	}
	public int tabsCount { 
		get 
		{ 
			return _tabs.Count; 
		}
	}
	public bool isArrowEnabled { 
		get
		{ 
			return _isArrowEnabled; 
		} 
		set 
		{
			_isArrowEnabled = value;
			// The arrow buttons are created in onAwake, so this setter must not run before it.
			_prevButton.item.isActive = value;
			_nextButton.item.isActive = value;
		} 
	}
	public bool isTabsEnabled { 
		get
		{ 
			return _isTabsEnabled; 
		} 
		set 
		{
			_isTabsEnabled = value;
			// Tabs added later take the flag in AddTab, so the flag and each tab's active state
			// stay in step.
			foreach(syvelinIGui3dButtonProController i in _tabs)
			{
				i.item.isActive = _isTabsEnabled;
			}
		}
	}
	public Vector3 visibleSize { 
		get
		{ 
			Vector3 size = _baseItem.size;
			if(_isTabsEnabled)
			{
				// With tabs shown, three tab heights are taken off the usable height: with the
				// default 0.025, a height of 1 reports 0.925.
				size.y -= (_tab_selection_height * 3.0f);
			}
			return size;
		} 
	}

	/// <summary>
	/// New tabs sit under the base item, start at the text's local position and are non-interactive
	/// toggles, so they only display selection; their size and place come from the next
	/// update_presentation.
	/// </summary>
	public syvelinIGui3dButtonProController AddTab(string name)
	{
		syvelinIGui3dButtonProController item = syvelin.Unity.Gui.System.CreateButton();
		item.item.name = name;
		item.item.transform.parent = _baseItem.transform;
		item.item.transform.localPosition = _textItem.transform.localPosition;
		item.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		item.onGfxStateCallback += onGfxTab;
		item.toggle = true;
		item.label = "";
		item.item.isInteractive = false;
		item.item.isActive = _isTabsEnabled;
		_tabs.Add(item);
		return item;
	}
	public List<syvelinIGui3dButtonProController> Tabs { 
		get 
		{
			return _tabs;
		}
	}
	public void ClearAllTabs()
	{
		// Each tab's GameObject is destroyed before the list is emptied; currentID and previousID
		// keep their values.
		for(int i=0;i<_tabs.Count;i++)
		{
			UnityEngine.Object.Destroy(_tabs[i].item.gameObject);
		}
		_tabs.Clear();
	}
	public string GetTabName(int id)
	{
		// Any id outside the list, including -1, yields an empty string instead of throwing.
		if(id > -1 && id < _tabs.Count) return _tabs[id].item.name;
		return "";
	}
	
	/// <summary>
	/// Layout runs first so tabs are sized before selection is refreshed; update_tabs_content then
	/// dispatches onInteractStartCallback with the resting layout on every call.
	/// </summary>
	public void Update()
	{
		update_presentation();
		update_tabs_selection();
		update_tabs_content();
	}
	
	public syvelinGui3dEveSlideshowProEvent onChangedCallback
	{
		get
		{
			return _onChangedCallback;
		}
		set
		{
			_onChangedCallback = value;
		}
	}
	public syvelinGui3dEveSlideshowProChangeEvent onInteractStartCallback
	{
		get
		{
			return _onInteractStartCallback;
		}
		set
		{
			_onInteractStartCallback = value;
		}
	}
	public syvelinGui3dEveSlideshowProChangeEvent onInteractCallback
	{
		get
		{
			return _onInteractCallback;
		}
		set
		{
			_onInteractCallback = value;
		}
	}
	public syvelinGui3dEveSlideshowProChangeEvent onInteractEndCallback
	{
		get
		{
			return _onInteractEndCallback;
		}
		set
		{
			_onInteractEndCallback = value;
		}
	}
	
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		GameObject ownerObject = _behaviour.gameObject;
		
		// Create base item.
		_baseItem = new syvelinGui3dItem();
		// The base item wraps the owner object and its BoxCollider; its events drive relayout,
		// layer and transparency propagation, drags and gestures.
		_baseItem.Init(ownerObject, ownerObject.GetComponent<BoxCollider>(), this, 0);
		
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.selectionCallbacks.onDragStartCallback += onDragStart;
		_baseItem.selectionCallbacks.onDragCallback += onDrag;
		_baseItem.selectionCallbacks.onDragEndCallback += onDragEnd;
		_baseItem.isGesturable = true;
		_baseItem.onGestureCallback += onGesture;

		// Trick for proper scaling.
		syvelinSelectable selectableObj = _baseItem.selectable;
		// Selection data from child objects is parsed against the base item's GameObject, so
		// pressing on the text, arrows or tabs still feeds the base item's drag callbacks.
		selectableObj.onChildrenNotify += (delegate(syvelinSelectionManager.SelectionData oData)
		{ 
			_baseItem.selectionCallbacks.Parse(oData, _baseItem.gameObject); 
		});

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		// Create text.
		Vector3 textOffset = new Vector3(0.0f, 0.0f, -0.001f);
		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = ownerObject.transform;
		_textItem.gameObject.transform.localPosition = textOffset;
		
		// Create left arrow button.
		_prevButton = syvelin.Unity.Gui.System.CreateButton();
		_prevButton.item.name = "_prevButton";
		_prevButton.label = "";
		_prevButton.toggle = false;
		// The icon entry packs texture size in x and y and texture offset in z and w.
		Vector4 coord = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		_prevButton.item.mesh.textureSize = new Vector3(coord.x, coord.y);
		_prevButton.item.mesh.textureOffset = new Vector3(coord.z, coord.w);
		_prevButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		_prevButton.onGfxStateCallback += onGfxButtonsNavigation;
		_prevButton.onClickedCallback += (sender) =>
		{
			// The setter clamps, so clicking at the first tab leaves currentID unchanged; the
			// following calls still re-highlight and dispatch the resting layout.
			currentID = currentID - 1;
			update_tabs_selection();
			update_tabs_content();
		};
		_prevButton.item.transform.parent = ownerObject.transform;
		_prevButton.item.transform.localPosition = textOffset;

		// Create right arrow button.
		_nextButton = syvelin.Unity.Gui.System.CreateButton();
		_nextButton.item.name = "_nextButton";
		_nextButton.label = "";
		_nextButton.toggle = false;
		coord = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");
		_nextButton.item.mesh.textureSize = new Vector3(coord.x, coord.y);
		_nextButton.item.mesh.textureOffset = new Vector3(coord.z, coord.w);
		_nextButton.item.mesh.scale = new Vector3(0.5f, 0.5f, 0.0f);
		_nextButton.onGfxStateCallback += onGfxButtonsNavigation;
		_nextButton.onClickedCallback += (sender) =>
		{
			// Mirror of the left arrow; at the last tab the clamp keeps the id.
			currentID = currentID + 1;
			update_tabs_selection();
			update_tabs_content();
		};
		_nextButton.item.transform.parent = ownerObject.transform;
		_nextButton.item.transform.localPosition = textOffset;

		// zHeight reports the text's depth offset, -0.001, relative to the base item.
		_zHeight = textOffset.z;
	}
	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		for(int i=0;i<_tabs.Count;i++)
		{
			_tabs[i].item.layer = oObj.layer;
		}
		// Tabs, both arrows and the text follow the base object's new layer.
		_nextButton.item.layer = _textItem.gameObject.layer = _prevButton.item.layer = oObj.layer;
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	private void onTransparencyChanged(float transparency)
	{
		for(int i=0;i<_tabs.Count;i++)
		{
			_tabs[i].item.transparency = transparency;
		}
		// Transparency set on the base item is copied to every tab, both arrows and the text.
		_nextButton.item.transparency = _textItem.transparency = _prevButton.item.transparency = transparency;
	}
	private void onDragStart(syvelinSelectionManager.SelectionData oData)
	{
		// The pointer is projected back into the world at the item's screen depth, so its x
		// compares directly with the item's world x.
		Vector3 item_position = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
		Vector3 current_position = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, item_position.z));
		// _startPosition is where the drag began, as a fraction of the width from the item's x.
		// _offsetPosition is what to add to a pointer x to get an item x that moves with the
		// pointer. For example, an item at x 0 with width 2 and the pointer at 0.5 gives 0.25 and
		// -0.5.
		_startPosition = (current_position.x - _baseItem.transform.position.x) / _baseItem.size.x;
		_offsetPosition = _baseItem.transform.position.x - current_position.x;

		// Resource.
		_visibleIndices[_resourceID] = _currentID;
		_visiblePositions[_resourceID] = _baseItem.transform.position.x;
		_visibleQuaternions[_resourceID] = Quaternion.identity;

		// Shadow.
		_visibleIndices[_shadowID] = _previousID;
		_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
		_visibleQuaternions[_shadowID] = Quaternion.identity;

		_visibleDeltas[_resourceID] = 0.0f;
		_visibleDeltas[_shadowID] = 1.0f;

		// Dispatch event.
		if(_onInteractStartCallback != null)
		{
			_onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
		}
	}
	private void onDrag(syvelinSelectionManager.SelectionData oData)
	{
		Vector3 item_position = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
		Vector3 current_position = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, item_position.z));
		// position is how far the pointer has moved toward lower world x, in widths. Continuing
		// the example, a pointer now at -0.5 gives 0.25 - (-0.25) = 0.5, a half-page drag toward
		// the next tab.
		float position = _startPosition - (current_position.x - _baseItem.transform.position.x) / _baseItem.size.x;
		int id = _currentID;
		
		// Resource.
		_visibleIndices[_resourceID] = _currentID;
		// The resource delta is the absolute drag distance and the shadow delta its complement, so
		// the two sum to 1 before the edge cases below.
		_visibleDeltas[_resourceID] = (position < 0.0f) ? -position : position;

		// Shadow.
		_visibleDeltas[_shadowID] = 1.0f - _visibleDeltas[_resourceID];

		if(position > 0.0f)
		{
			id++;

			// At the last tab there is no next page, so the shadow index is -1. The resource delta
			// becomes Lerp(0.5, 0, 1 - p) = p/2, so a half-page drag yields 0.25. In Translate the
			// page follows only 25% of the way toward the pointer.
			if(_currentID == (_tabs.Count - 1))
			{
				_visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0.0f, _visibleDeltas[_shadowID]);
				if(_mode == EMode.Translate)
				{
					_visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + current_position.x, 0.25f);
				} else {
					_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				}
				_visibleIndices[_shadowID] = -1;
			} else {

				if(_mode == EMode.Translate)
				{
					_visiblePositions[_resourceID] = _offsetPosition + current_position.x;
				}
				_visibleIndices[_shadowID] = id;
			}
			
			// In Translate the neighbour sits exactly one width to the right of the current page.
			if(_mode == EMode.Translate)
			{
				_visiblePositions[_shadowID] = _visiblePositions[_resourceID] + _baseItem.size.x;
			} else {

				// Resource.
				_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				// In Rotate the current page turns from 0 to 90 degrees about y in proportion to
				// its delta. distance is the base size projected onto the turned direction, and
				// the shadow is placed there with an angle from asin. At delta 0 the direction is
				// (1,0,0), distance equals the width, d is 0 and the shadow stands at 90 degrees.
				_visibleQuaternions[_resourceID] = Quaternion.Lerp(Quaternion.identity, Quaternion.Euler(0.0f, 90.0f, 0.0f), _visibleDeltas[_resourceID]);
				float radian = _visibleQuaternions[_resourceID].eulerAngles.y * Mathf.Deg2Rad;
				Vector3 normal = new Vector3(Mathf.Cos(radian), 0.0f, Mathf.Sin(radian)).normalized;
				float distance = Vector3.Dot(_baseItem.size, normal);
				
				// Shadow.
				_visiblePositions[_shadowID] = _baseItem.transform.position.x + distance;
				float d = (_baseItem.size.x - distance) / _baseItem.size.x;
				float deg = 0.0f;
				// A d of 1 or more keeps the shadow at 0 degrees.
				if(d < 1.0f)
				{
					deg = Mathf.Asin(-d) * Mathf.Rad2Deg + 90.0f;
				}
				_visibleQuaternions[_shadowID] = Quaternion.Euler(0.0f, deg, 0.0f);
			}
			
			// Reset gesture if deltas near to one.
			if(position >= 0.5f)
			{
				// Past half a page the pending gesture on the base item is invalidated.
				_baseItem.InvalidateGesture();
			}
		} else if(position < 0.0f) {

			id--;

			// At the first tab the same damping as at the last tab applies, with shadow index -1;
			// both modes move the page 25% toward the pointer.
			if(_currentID == 0)
			{
				_visibleDeltas[_resourceID] = Mathf.Lerp(0.5f, 0.0f, _visibleDeltas[_shadowID]);
				if(_mode == EMode.Translate)
				{
					_visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + current_position.x, 0.25f);
				} else {
					_visiblePositions[_resourceID] = Mathf.Lerp(_baseItem.transform.position.x, _offsetPosition + current_position.x, 0.25f);
				}
				_visibleIndices[_shadowID] = -1;
			} else {
				
				if(_mode == EMode.Translate)
				{
					_visiblePositions[_resourceID] = _offsetPosition + current_position.x;
				} else {
					_visiblePositions[_resourceID] = _offsetPosition + current_position.x;
				}
				_visibleIndices[_shadowID] = id;
			}
			
			if(_mode == EMode.Translate)
			{
				// In Translate the previous page trails one width to the left.
				_visiblePositions[_shadowID] = _visiblePositions[_resourceID] - _baseItem.size.x;
			} else {

				// Resource.
				float d = (_baseItem.size.x - ((_visiblePositions[_resourceID] - _baseItem.transform.position.x))) / _baseItem.size.x;
				float deg = 0.0f;
				if(d < 1.0f)
				{
					deg = Mathf.Asin(-d) * Mathf.Rad2Deg + 90.0f;
				}
				_visibleQuaternions[_resourceID] = Quaternion.Euler(0.0f, deg, 0.0f);

				// Shadow.
				_visiblePositions[_shadowID] = _baseItem.transform.position.x;
				// The shadow, held at the base x, turns by the resource delta: a delta of 0.5 also
				// gives 60 degrees.
				d = (_baseItem.size.x * _visibleDeltas[_resourceID]) / _baseItem.size.x;
				deg = 0.0f;
				if(d < 1.0f)
				{
					deg = Mathf.Asin(-d) * Mathf.Rad2Deg + 90.0f;
				}
				_visibleQuaternions[_shadowID] = Quaternion.Euler(0.0f, deg, 0.0f);
			}
			
			// Reset gesture if deltas near to one.
			if(position <= -0.5f)
			{
				_baseItem.InvalidateGesture();
			}
		} else {

			// Without movement no neighbour is in view.
			_visibleIndices[_shadowID] = -1;
		}

		// Dispatch event.
		if(_onInteractCallback != null)
		{
			_onInteractCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
		}
	}
	private void onDragEnd(syvelinSelectionManager.SelectionData oData)
	{
		Vector3 item_position = oData.camera.WorldToScreenPoint(_baseItem.transform.position);
		Vector3 current_position = oData.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, item_position.z));
		// Same measure as onDrag. A release at or beyond half a page flips when a neighbour
		// exists; otherwise the pages settle back.
		float position = _startPosition - (current_position.x - _baseItem.transform.position.x) / _baseItem.size.x;
		int id = _currentID;

		if(position > 0.0f)
		{
			if(position >= 0.5f)
			{
				// Do flip.
				if(_currentID != (_tabs.Count - 1)){

					id++;

					int t = _resourceID;
					_resourceID = _shadowID;
					_shadowID = t;
				}

				if(_mode == EMode.Translate)
				{
					_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
				} else {
					_visiblePositions[_shadowID] = _baseItem.transform.position.x;
				}
				_baseItem.InvalidateGesture();
			} else {
				// Below half a page the neighbour returns to one width to the right.
				_visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
			}
		} else if(position < 0.0f) {
			if(position <= -0.5f)
			{
				// Do flip.
				if(_currentID != 0){
					
					id--;
					
					int t = _resourceID;
					_resourceID = _shadowID;
					_shadowID = t;
				}

				// After a backward flip, or a refused one at the first tab, the other slot is
				// parked one width to the right.
				_visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
				_baseItem.InvalidateGesture();
			} else {
				if(_mode == EMode.Translate)
				{
					_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
				} else {
					_visiblePositions[_shadowID] = _baseItem.transform.position.x;
				}
			}
		}
		
		// The setter clamps, updates previousID and fires onChangedCallback before the slots below
		// are reset; when id is unchanged nothing fires.
		currentID = id;
		
		// Resource.
		_visibleIndices[_resourceID] = _currentID;
		_visiblePositions[_resourceID] = _baseItem.transform.position.x;
		_visibleDeltas[_resourceID] = 0.0f;
		
		// Shadow.
		_visibleDeltas[_shadowID] = 1.0f;
		
		if(_mode == EMode.Rotate)
		{
			_visibleQuaternions[_resourceID] = Quaternion.identity;
			_visibleQuaternions[_shadowID] = Quaternion.Euler(0.0f, 90.0f, 0.0f);
		}
		
		// Dispatch event.
		if(_onInteractEndCallback != null)
		{
			_onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
		}
	}
	private void onGesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
	{
		int id = _currentID;

		// Only gestures lasting at most 0.1 seconds flip: Right goes to the previous tab and Left
		// to the next.
		if(sender.duration <= 0.1f)
		{
			if(eGesture == syvelinGestureCallbacks.EGesture.Right)
			{ /* Do flip to right */
				// Resource.
				_visibleIndices[_resourceID] = _currentID;
				_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				
				// Shadow.
				_visibleIndices[_shadowID] = _previousID;
				_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
				
				// At the first tab there is nothing to go back to, so the shadow x is set to -1
				// and the method returns without dispatching an event.
				if(_currentID == 0)
				{
					_visiblePositions[_shadowID] = -1.0f;
					return;
				}
				
				// Mirrors onDragEnd's backward flip: swap slots, park the outgoing page one width
				// right, then commit through the setter.
				id--;
				
				int t = _resourceID;
				_resourceID = _shadowID;
				_shadowID = t;
				
				_visiblePositions[_shadowID] = _baseItem.transform.position.x + _baseItem.size.x;
				
				currentID = id;
				
				// Resource.
				_visibleIndices[_resourceID] = _currentID;
				_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				_visibleDeltas[_resourceID] = 0.0f;
				
				// Shadow.
				_visibleDeltas[_shadowID] = 1.0f;
				
				if(_mode == EMode.Rotate)
				{
					_visibleQuaternions[_resourceID] = Quaternion.identity;
					_visibleQuaternions[_shadowID] = Quaternion.Euler(0.0f, 90.0f, 0.0f);
				}
				
				// Dispatch event.
				if(_onInteractEndCallback != null)
				{
					_onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
				}
			} else if(eGesture == syvelinGestureCallbacks.EGesture.Left) {
				/* Do flip to left */
				// Resource.
				_visibleIndices[_resourceID] = _currentID;
				_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				
				// Shadow.
				_visibleIndices[_shadowID] = _previousID;
				
				// At the last tab the same early return applies, before any slot swap.
				if(_currentID == (_tabs.Count-1))
				{
					_visiblePositions[_shadowID] = -1.0f;
					return;
				}
				
				id++;
				
				int t = _resourceID;
				_resourceID = _shadowID;
				_shadowID = t;
				
				if(_mode == EMode.Translate)
				{
					_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
				} else {
					_visiblePositions[_shadowID] = _baseItem.transform.position.x;
				}
				currentID = id;
				
				// Resource.
				_visibleIndices[_resourceID] = _currentID;
				_visiblePositions[_resourceID] = _baseItem.transform.position.x;
				_visibleDeltas[_resourceID] = 0.0f;
				
				// Shadow.
				_visibleDeltas[_shadowID] = 1.0f;
				
				if(_mode == EMode.Rotate)
				{
					_visibleQuaternions[_resourceID] = Quaternion.identity;
					_visibleQuaternions[_shadowID] = Quaternion.Euler(0.0f, 90.0f, 0.0f);
				}
				
				// Dispatch event.
				if(_onInteractEndCallback != null)
				{
					_onInteractEndCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
				}
			}
		}
	}
	private void onGfxTab(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// Tab colour depends only on the selected state, whatever eState says: white when
		// selected, translucent grey otherwise.
		if(sender.selected)
		{
			sender.item.mesh.color = Color.white;
		} else {
			sender.item.mesh.color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
		}
	}
	private void onGfxButtonsNavigation(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		// Only these four states recolour the arrows. LongDown also dims the label text and
		// redraws it, and any other state leaves the mesh as it is.
		switch(eState)
		{
		case syvelinGui3dButtonProController.EGfxState.Selected:
			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;
			sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
			break;
		case syvelinGui3dButtonProController.EGfxState.LongDown:
			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor * 0.5f;
			sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
			sender.text.Update();
			break;
		case syvelinGui3dButtonProController.EGfxState.NotSelected:
			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundSelectedColor * 0.5f;
			sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			break;
		case syvelinGui3dButtonProController.EGfxState.Disable:
			sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
			sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			break;
		}
	}

	/// <summary>
	/// Rebuilds the resting layout: current page at the base x, previous page one width left,
	/// deltas 0 and 1, no rotation. It reports this through onInteractStartCallback rather than the
	/// end callback.
	/// </summary>
	private void update_tabs_content()
	{
		// Resource.
		_visibleIndices[_resourceID] = _currentID;
		_visiblePositions[_resourceID] = _baseItem.transform.position.x;
		_visibleQuaternions[_resourceID] = Quaternion.identity;
		
		// Shadow.
		_visibleIndices[_shadowID] = _previousID;
		_visiblePositions[_shadowID] = _baseItem.transform.position.x - _baseItem.size.x;
		_visibleQuaternions[_shadowID] = Quaternion.identity;
		
		_visibleDeltas[_resourceID] = 0.0f;
		_visibleDeltas[_shadowID] = 1.0f;
		
		// Dispatch event.
		if(_onInteractStartCallback != null)
		{
			_onInteractStartCallback(this, _visibleIndices, _visibleDeltas, _visiblePositions, _visibleQuaternions);
		}
	}
	private void update_tabs_selection()
	{
		// Ids outside the list, such as the initial -1, are skipped. The current tab is marked
		// before the previous one is cleared.
		if(_currentID > -1 && _currentID < _tabs.Count)
		{
			_tabs[_currentID].selected = true;
		}

		if(_previousID > -1 && _previousID < _tabs.Count)
		{
			_tabs[_previousID].selected = false;
		}
	}
	private void update_presentation()
	{		
		// Update arrows and text.
		_prevButton.item.isActive = _isArrowEnabled;
		_nextButton.item.isActive = _isArrowEnabled;
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();
		
		// Update tabs.
		Vector3 s = Vector3.one;
		Vector3 size = _baseItem.size;
		Vector3 offset = _textItem.transform.localPosition;

		// Tabs split the full width evenly into a strip one tab-height tall near the bottom. For
		// example, base size (2, 1) with 4 tabs gives 0.5 by 0.025 tabs at x 0, 0.5, 1 and 1.5 and
		// y -0.95.
		if(_tabs.Count > 0)
		{
			// Note: Calculate visible tabs size.
			size.x /= (float)_tabs.Count;
			size.y = _tab_selection_height;
			offset.y = -(_baseItem.size.y - _tab_selection_height * 2.0f);

			// Note: Cast to fit mask.
			float mesh_ratio = (size.x/size.y);
			// A tab wider than tall has its x scale divided by the width-to-height ratio,
			// otherwise its y scale is multiplied by it. A 0.5 by 0.025 tab has ratio 20, giving a
			// scale of (0.05, 1, 1).
			if(mesh_ratio >= 1.0f)
			{
				s.x /= mesh_ratio;
			} else {
				s.y *= mesh_ratio;
			}

			for(int i=0;i<_tabs.Count;i++)
			{
				offset.x = i * size.x;
				_tabs[i].item.mesh.scale = s;
				_tabs[i].item.size = size;
				_tabs[i].item.transform.localPosition = offset;
			}
		}

		// Update prev button.
		s = new Vector3(0.3f, 0.3f, 0.0f);
		size = _baseItem.size;
		size.x = _baseItem.size.y;
		_prevButton.item.mesh.scale = s;
		_prevButton.item.size = size;
		offset = _prevButton.item.transform.localPosition;
		offset.x = 0.0f;
		offset.y = 0.0f;
		_prevButton.item.transform.localPosition = offset;

		// Update next button.
		_nextButton.item.mesh.scale = s;
		_nextButton.item.size = size;
		offset.x = _baseItem.size.x - size.x;
		_nextButton.item.transform.localPosition = offset;

		// Tabs take the base item's layer on every layout pass, besides the propagation in
		// onLayerChanged.
		for(int i=0;i<_tabs.Count;i++)
		{
			_tabs[i].item.layer = _baseItem.layer;
		}
	}
}
