/*
 * Runs a scrollable list of 3D GUI items that are parented under one driver object, which is moved
 * to scroll them inside a parent item. Adding, removing and reordering items update the content
 * size (_driverSize) and a centering offset (_driverOffset). Dragging, momentum and a timed
 * snap-back then move the driver within those bounds. Init must run first, since nearly every
 * member reads the parent, driver, cursor or draggable set there. Update and LateUpdate must be
 * called every frame, because momentum, snap-back, visibility culling, the crop-camera viewport
 * and the start, update and stop position callbacks are all advanced from them.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dListController : syvelinIGui3dListController, syvelinIGui3dBaseController {

	/// <summary>
	/// _list and _listSelection are parallel lists, kept index-aligned by every add and remove.
	/// _listSelection holds each item's GameObject, so a clicked object can be mapped back to its
	/// list index.
	/// </summary>
	private List<syvelinIGui3dBaseController> _list = new List<syvelinIGui3dBaseController>();
	private List<GameObject> _listSelection = new List<GameObject>();
	private syvelinGui3dMeshText _textItem;

	private syvelinMomentumScrolling _momentumScrollig = new syvelinMomentumScrolling();
	/// <summary>
	/// Timer for the snap-back that pulls an overscrolled driver back into bounds. It runs 1 second
	/// when momentum hits an edge and 0.25 seconds when the pointer is released at an edge.
	/// </summary>
	private syvelinStateMachineTimer _alignOverflow = new syvelinStateMachineTimer();
	private syvelinGui3dListOnSelectionChangeCallback _on_selection_change_callback;

	private syvelinIGui3dItem _parent;
	private syvelinIGui3dItem _cursor;

	private syvelinDraggableCallbacks _draggable;
	private GameObject _driver;
	/// <summary>
	/// Bit 1 means a release happened and the stop callback is still owed. Update sends it on the
	/// first frame with no movement, then clears the value.
	/// </summary>
	private int _driver_status;
	/// <summary>
	/// Content extent in driver space. x is the width and grows to the right. y is the height,
	/// stored as a negative number because items are laid out downward from y = 0. z is the depth
	/// at which added items are placed.
	/// </summary>
	private Vector3 _driverSize = Vector3.zero;
	/// <summary>
	/// Centering offset used when the content is smaller than the parent on an axis. It is zero on
	/// axes where the content is at least as large as the parent.
	/// </summary>
	private Vector3 _driverOffset = Vector3.zero;
	private Vector3 _driverNormalizedPosition = Vector3.zero;

	private Vector3 _overflowSize = Vector3.zero;
	/// <summary>
	/// Overflow bitmask set by computeOverflow. Bits 1, 2 and 4 mean the driver must return to its
	/// start position on x, y or z. Bits 16, 32 and 64 mean its far edge has come inside the parent
	/// on that axis.
	/// </summary>
	private int _overflow;
	/// <summary>
	/// Enables culling in updateVisibility. It is set once content exceeds the parent on an axis,
	/// and nothing in this class clears it.
	/// </summary>
	private bool _visibilityUpdate;

	private syvelinAlignUtility.EMode _eAlignMode = syvelinAlignUtility.EMode.Center;
	private Camera _alignCamera;
	private bool _alignCameraExend;

	private Camera _viewportCamera;
	private bool _viewportUpdate;

	private Color _selectionColor = Color.white;
	private int _selectedIndex = -1;
	private int _lastIndex = -1;
	/// <summary>
	/// When false, selecting the already-selected index is ignored. While true, every selection
	/// call fires the callback again.
	/// </summary>
	private bool _bReselect = true;
	private bool _cursorEnabled = true;

	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateStartCallback;
	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateCallback;
	private syvelinGui3dListOnContentUpdateChangeCallback _onContentUpdateStopCallback;

	public syvelinIGui3dItem item {
		get { return _parent; }
	}

	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}

	public float zHeight {
		get { return 0.0f; }
	}

	/// <summary>
	/// Unlocking the axis also sets the x momentum time to 0.4, and locking it sets that time to 0.
	/// The y property below does the same for the y component.
	/// </summary>
	public bool scrollHorizontal {
		get { return !_draggable.lockX; }
		set {
			_draggable.lockX = !value;
			_momentumScrollig.time = new Vector3 (value == true ? 0.4f : 0.0f, _momentumScrollig.time.y, _momentumScrollig.time.z);
		}
	}

	public bool scrollVertical {
		get { return !_draggable.lockY; }
		set {
			_draggable.lockY = !value;
			_momentumScrollig.time = new Vector3 (_momentumScrollig.time.x, value == true ? 0.4f : 0.0f, _momentumScrollig.time.z);
		}
	}

	public GameObject driver {
		get { return _driver; }
	}

	public Vector3 driverSize {
		get { return _driverSize; }
	}

	public Vector3 driverNormalizedPosition {
		get { return _driverNormalizedPosition; }
	}

	public Vector3 driverOffset {
		get { return _driverOffset; }
		set {
			if(_driverOffset != value) {
				_driverOffset = value;
			}
		}
	}

	/// <summary>
	/// Writes the size to both the parent's mesh and the parent item, then recenters content that
	/// is smaller than the new size. The mesh itself is not rebuilt here; onScreenChanged calls
	/// mesh.Update afterwards.
	/// </summary>
	public Vector3 size {
		get { return _parent.mesh.size; }
		set {
			_parent.mesh.size = value;
			_parent.size = value;
			update_driver_offset ();
		}
	}

	public List<syvelinIGui3dBaseController> children {
		get { return _list; }
	}

	/// <summary>
	/// Closes the gap left by the removed item. It shifts every later item by the vertical distance
	/// between the removed item and its next neighbour, then shrinks the content height by the same
	/// amount. The item is only detached from the driver, not destroyed.
	/// </summary>
	public void RemoveGui3dItem(syvelinIGui3dBaseController oItem) {
		if (_list.Count == 0) {
			return;
		}

		int index = _list.IndexOf (oItem);
		if (index == -1) {
			return;
		}

		int neighbor_index_prev = -1;
		int neighbor_index_next = -1;
		float diff = 0.0f;

		// Items run downward, so diff is negative. For example, removing the item at y = 0 when
		// the next one is at -0.2 gives diff = -0.2. Later items then move up by 0.2, and a
		// _driverSize.y of -1.0 becomes -0.8.
		if (index == 0) {
			if (_list.Count > 1) {
				neighbor_index_next = 1;
				Vector3 pos = _list [index].item.transform.localPosition;
				diff = _list [neighbor_index_next].item.transform.localPosition.y - pos.y;
				for (int i = neighbor_index_next; i < _list.Count; ++i) {
					_list [i].item.transform.Translate (0.0f, -diff, 0.0f);
				}
			} else {
				// Removing the only item subtracts the whole height, which resets _driverSize.y to
				// 0.
				diff = _driverSize.y;
			}
		} else if(index == _list.Count - 1) {
			if(_list.Count > 1) {
				neighbor_index_prev = index - 1;
				Vector3 pos1 = _list [index].item.transform.localPosition;
				Vector3 pos2 = _list [neighbor_index_prev].item.transform.localPosition;
				diff = pos1.y - pos2.y;
			}
		} else {
			neighbor_index_prev = index - 1;
			neighbor_index_next = index + 1;
			Vector3 pos = _list [index].item.transform.localPosition;
			diff = _list [neighbor_index_next].item.transform.localPosition.y - pos.y;
			for (int i = neighbor_index_next; i < _list.Count; ++i) {
				_list [i].item.transform.Translate (0.0f, -diff, 0.0f);
			}
		}

		_driverSize.y -= diff;
		// Content now shorter than the parent is recentered vertically.
		if (-_driverSize.y < size.y) {
			_driverOffset.y = size.y * 0.5f - _driverSize.y * -0.5f;
		}

		_list.RemoveAt (index);
		_listSelection.RemoveAt (index);
		_selectedIndex = -1;
		_lastIndex = -1;
		// The cursor may be parented to the removed item. It is moved back to the driver first so
		// that detaching the item does not carry the cursor away.
		_cursor.gameObject.transform.parent = _driver.transform;
		update_cursor ();
		oItem.item.transform.parent = null;

		driver_position_updated (1);
	}

	/// <summary>
	/// Destroy also destroys child objects. The cursor is reparented to the driver first so it
	/// survives when the item it sits on is destroyed.
	/// </summary>
	public void RemoveAllItems(bool bDestroy = true) {
		_driverOffset = Vector3.zero;
		_driverSize = Vector3.zero;
		_driverSize.z = -0.001f;
		_cursor.gameObject.transform.parent = _driver.transform;
		for(int i = 0; i < _list.Count; i++) {
			syvelinIGui3dBaseController child = _list[i];
			if(bDestroy) {
				UnityEngine.Object.Destroy(child.item.gameObject);
			} else {
				child.item.transform.parent = null;
			}
		}
		_list.Clear();
		_listSelection.Clear();
		_selectedIndex = -1;
		_lastIndex = -1;
		update_cursor ();

		driver_position_updated (1);
	}

	/// <summary>
	/// Places the item at pos in driver space and grows the content extent to include pos + size.
	/// The width grows rightward and the height grows downward. Both centering offsets are then
	/// recomputed, and finally the item is wired for clicks and an update callback is fired.
	/// </summary>
	public void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 pos, Vector3 size, bool inverted = false) {
		oItem.item.selectionCallbacks.lostClickIfDragged = true;
		oItem.item.gameObject.transform.parent = _driver.transform;
		oItem.item.gameObject.transform.localPosition = new Vector3 (pos.x, pos.y, _driverSize.z);

		if(pos.x + size.x > _driverSize.x) {
			_driverSize.x = pos.x + size.x;
		}

		// Narrower content is centered. For example, a parent width of 2 with content 1.2 wide
		// gives offset.x = (2 - 1.2) * 0.5 = 0.4.
		if (_driverSize.x < _parent.size.x) {
			_driverOffset.x = (_parent.size.x - _driverSize.x) * 0.5f;
		} else {
			_visibilityUpdate = true;
			_driverOffset.x = 0.0f;
		}

		if(pos.y - size.y < _driverSize.y) {
			_driverSize.y = pos.y - size.y;
		}

		// _driverSize.y is negative, so this tests whether the content height is smaller than the
		// parent height. For example, a height of -0.6 in a parent 1 tall gives offset.y = (1 -
		// 0.6) * 0.5 = 0.2.
		if (_driverSize.y > -_parent.size.y) {
			_driverOffset.y = (_parent.size.y - -_driverSize.y) * 0.5f;
		} else {
			_visibilityUpdate = true;
			_driverOffset.y = 0.0f;
		}

		oItem.item.layer = _driver.layer;

		// Inverted items are inserted at the front. The stored selected and last indices are then
		// bumped so they keep pointing at the same items.
		if (!inverted) {
			_list.Add (oItem);
			_listSelection.Add (oItem.item.gameObject);
		} else {
			_list.Insert (0, oItem);
			_listSelection.Insert (0, oItem.item.gameObject);
			if (_selectedIndex != -1) {
				_selectedIndex++;
			}
			if (_lastIndex != -1) {
				_lastIndex++;
			}
		}
		syvelinSelectionCallbacks sel_callbacks = oItem.item.selectionCallbacks;
		sel_callbacks.onClickedCallback += onItemClicked;

		// Selection events reported by this child are re-parsed through the parent item's own
		// selection callbacks.
		if(oItem.item.selectable.parentNotify == true) {
			syvelinSelectable sel = oItem.item.selectable;
			sel.onChildrenNotify += delegate(syvelinSelectionManager.SelectionData oData) {
				_parent.selectionCallbacks.Parse (oData, _parent.gameObject);
			};
		}

		driver_position_updated (1);
	}

	/// <summary>
	/// Stacks the items top-down from y = 0 in list order and stretches each one to the list width.
	/// An item found in heights takes that height; any other item keeps its current height. For
	/// example, heights 0.3 and 0.5 place the items at 0 and -0.3, and _driverSize.y becomes -0.8.
	/// </summary>
	public void ReorderVertically(Dictionary<syvelinIGui3dBaseController, float> heights) {
		_driverOffset = Vector3.zero;
		_driverSize.x = size.x;
		float contentHeight = 0.0f;
		for(int i = 0; i < _list.Count; ++i) {
			syvelinIGui3dBaseController item = _list [i];
			Vector3 sz = item.item.size;
			Vector3 pos = item.item.transform.localPosition;
			pos.y = -contentHeight;
			sz.x = size.x;
			if(heights.ContainsKey (item) == true) {
				sz.y = heights [item];
			}
			contentHeight += sz.y;
			item.item.transform.localPosition = pos;
			item.item.size = sz;
		}
		_driverSize.y = -contentHeight;
		driver_position_updated (1);
	}

	/// <summary>
	/// Lays the items out left to right from x = 0 and gives each one the list height. Width
	/// overrides come from the dictionary, and the total becomes _driverSize.x.
	/// </summary>
	public void ReorderHorizontally(Dictionary<syvelinIGui3dBaseController, float> widths) {
		_driverOffset = Vector3.zero;
		_driverSize.y = size.y;
		float contentWidth = 0.0f;
		for (int i = 0; i < _list.Count; ++i) {
			syvelinIGui3dBaseController item = _list [i];
			Vector3 sz = item.item.size;
			Vector3 pos = item.item.transform.localPosition;
			pos.x = contentWidth;
			sz.y = size.y;
			if(widths.ContainsKey (item) == true) {
				sz.x = widths [item];
			}
			contentWidth += sz.x;
			item.item.transform.localPosition = pos;
			item.item.size = sz;
		}
		_driverSize.x = contentWidth;
		driver_position_updated (1);
	}

	/// <summary>
	/// Derives the content size from the union of the items' mesh bounds. The new Bounds starts at
	/// the origin, so the union always includes it. It also tracks the smallest x (maxAbsX) and the
	/// largest y (maxAbsY) of the item positions, so content can be shifted to start at x = 0 and y
	/// = 0.
	/// </summary>
	public void ReorderFromContentSize() {
		_driverOffset = Vector3.zero;
		Bounds maxBounds = new Bounds ();
		float maxAbsX = float.MaxValue;
		float maxAbsY = float.MinValue;
		for (int i = 0; i < _list.Count; ++i) {
			syvelinIGui3dBaseController item = _list [i];
			Vector3 pos = item.item.transform.localPosition;
			maxBounds.Encapsulate (item.item.mesh.bounds);
			if (pos.x < maxAbsX) {
				maxAbsX = pos.x;
			}
			if (pos.y > maxAbsY) {
				maxAbsY = pos.y;
			}
		}
		_driverSize.x = maxBounds.size.x;
		_driverSize.y = -maxBounds.size.y;
		bool bAlignX = true;
		bool bAlignY = true;
		// Content already starting to the right of 0 is not shifted on x. For example, a leftmost
		// item at -0.5 and a top item at 0.2 cause a translation of (0.5, -0.2).
		if (maxAbsX > 0.0f) {
			bAlignX = false;
			maxAbsX = 0.0f;
		}
		if (maxAbsY < 0.0f) {
			bAlignY = false;
			_driverSize.y += maxAbsY;
			maxAbsY = 0.0f;
		}
		if (bAlignX == true || bAlignY == true) {
			for(int i = 0; i < _list.Count; ++i) {
				_list [i].item.transform.Translate (-maxAbsX, -maxAbsY, 0.0f);
			}
		}
		driver_position_updated (1);
	}

	/// <summary>
	/// The crop camera becomes an orthographic camera that renders only the parent's layer. It is
	/// registered with the main selection manager. Its rect is fitted to the parent on the next
	/// LateUpdate.
	/// </summary>
	public void AttachCropCamera(Camera oCamera) {
		_viewportCamera = oCamera;
		_viewportCamera.gameObject.layer = _parent.layer;
		_viewportCamera.cullingMask = (1 << _parent.layer);
		_viewportCamera.orthographic = true;
		_viewportCamera.orthographicSize = 1.0f;
		_viewportUpdate = true;
		syvelinGui3dSystem.mainSelectionManager.syvelinRegisterViewport(_viewportCamera);
	}

	/// <summary>
	/// Returns the attached camera, or null if none is attached. Its layer and culling mask are
	/// reset to layer 0 only.
	/// </summary>
	public Camera DetachCropCamera() {
		Camera ret = _viewportCamera;
		if(_viewportCamera != null) {
			_viewportUpdate = false;
			syvelinGui3dSystem.mainSelectionManager.syvelinUnRegisterViewport(_viewportCamera);
			_viewportCamera.gameObject.layer = 0;
			_viewportCamera.cullingMask = (1 << 0);
			_viewportCamera = null;
		}
		return ret;
	}

	/// <summary>
	/// Stores the camera and mode, then applies the alignment at once, using the camera's current
	/// pixel size.
	/// </summary>
	public void AttachAlignCamera(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend = false) {
		_alignCamera = oCamera;
		_eAlignMode = eMode;
		_alignCameraExend = extend;
		if(_alignCamera != null) {
			onScreenChanged ((float)_alignCamera.pixelWidth, (float)_alignCamera.pixelHeight);
		}
	}

	public Camera DetachAlignCamera() {
		Camera ret = _alignCamera;
		_alignCamera = null;
		return ret;
	}

	public void SelectItem(GameObject oObj) {
		int newIdx = _listSelection.IndexOf (oObj);
		SelectItemByIndex (newIdx);
	}

	/// <summary>
	/// Out-of-range indices are clamped: negative values mean no selection, and values past the end
	/// mean the last item. With an empty list, Count - 1 is -1, so any index clears the selection.
	/// The previous selection is recorded as lastIndex before the cursor moves.
	/// </summary>
	public void SelectItemByIndex(int index) {
		if (_bReselect == false && index == _selectedIndex) {
			return;
		}

		if (index < 0) {
			index = -1;
		}

		if (index > _list.Count - 1) {
			index = _list.Count - 1;
		}

		_lastIndex = _selectedIndex;
		syvelinIGui3dBaseController lastItem = _lastIndex == -1 ? null : _list [_lastIndex];
		syvelinIGui3dBaseController newItem = index == -1 ? null : _list [index];

		_selectedIndex = index;
		update_cursor ();

		if(_on_selection_change_callback != null) {
			// When the same item is selected again, the callback receives null as the previous
			// item instead of that item twice.
			if(newItem == lastItem) {
				lastItem = null;
			}
			_on_selection_change_callback (this, newItem, lastItem);
		}
	}

	public Color selectionColor {
		get { return _selectionColor; }
		set { 
			if (value != _selectionColor) {
				_selectionColor = value;
				_cursor.mesh.color = _selectionColor;
			}
		}
	}

	public syvelinIGui3dItem cursor {
		get { return _cursor; }
	}

	public bool cursorEnabled {
		get{ return _cursorEnabled; }
		set { 
			_cursorEnabled = value;
			update_cursor ();
		}
	}

	public int selectedIndex {
		get { return _selectedIndex; }
	}

	public syvelinIGui3dBaseController selectedItem {
		get { 
			if(_selectedIndex == -1) {
				return null;
			}
			return _list [_selectedIndex];
		}
	}

	public int lastIndex {
		get { return _lastIndex; }
	}

	public syvelinIGui3dBaseController lastItem {
		get {
			if(_lastIndex == -1) {
				return null;
			}
			return _list [_lastIndex];
		}
	}

	public syvelinGui3dListOnSelectionChangeCallback onSelectionChangeCallback {
		get { return _on_selection_change_callback; }
		set { _on_selection_change_callback = value; }
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStartCallback {
		get { return _onContentUpdateStartCallback; }
		set { _onContentUpdateStartCallback = value; }
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateCallback {
		get { return _onContentUpdateCallback; }
		set { _onContentUpdateCallback = value; }
	}

	public syvelinGui3dListOnContentUpdateChangeCallback onContentUpdateStopCallback {
		get { return _onContentUpdateStopCallback; }
		set { _onContentUpdateStopCallback = value; }
	}

	public void ForceUpdate() {
		forceUpdate ();
	}

	public syvelinDraggableCallbacks draggable {
		get { return _draggable; }
	}

	/// <summary>
	/// Must run before any other member. It sets the parent, driver and cursor and creates the
	/// draggable. All drag axes start locked, so scrolling stays off until scrollHorizontal or
	/// scrollVertical is set. The cursor starts hidden and non-interactive, tinted with the skin
	/// selection color.
	/// </summary>
	public void Init(syvelinIGui3dItem oParent, GameObject oDriver, syvelinIGui3dItem oCursor) {
		_parent = oParent;
		_driver = oDriver;
		_driverSize = Vector3.zero;
		_driverSize.z = -0.001f;
		_selectionColor = syvelinGui3dSystem.skin.selectionColor;
		_cursor = oCursor;
		_cursor.gameObject.SetActive (false);
		_cursor.isInteractive = false;
		_cursor.mesh.color = _selectionColor;
		_cursor.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
		_cursor.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
		_cursor.mesh.Update ();
		_draggable = new syvelinDraggableCallbacks ();
		_draggable.local = true;
		_draggable.lockX = true;
		_draggable.lockY = true;
		_draggable.lockZ = true;
		_alignOverflow.duration = 1.0f;

		_textItem = new syvelinGui3dMeshText (0);
		_textItem.Init ();
		_textItem.gameObject.name = "_textItem";
		_textItem.color = syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent = _parent.transform;
		// The text item is placed slightly toward negative z, in front of the parent's surface.
		_textItem.gameObject.transform.localPosition = new Vector3 (0.0f, 0.0f, -0.01f);
	}

	public void Term(){
		_textItem.Term ();
	}

	/// <summary>
	/// A click on any item selects it by its GameObject. An object not found in the list clears the
	/// selection.
	/// </summary>
	private void onItemClicked(syvelinSelectionManager.SelectionData oData) {
		SelectItem (oData.objectOver);
	}

	/// <summary>
	/// Moves the parent to the aligned screen position of the align camera, if one is set. With
	/// extend on, the parent is first resized: to the viewport's world height for top corners, or
	/// to the full viewport for Center. The alignment is then computed again, since the bounds have
	/// changed. The crop viewport is always flagged for a refresh.
	/// </summary>
	public void onScreenChanged(float w, float h) {
		if (_alignCamera != null) {

			Vector3 align = syvelinAlignUtility.ObjectBoundsToScreen (_eAlignMode, _alignCamera, _parent.gameObject.transform.position, _parent.bounds);
			if (_alignCameraExend == true) {
				Vector3 minVp = _alignCamera.ViewportToWorldPoint (new Vector3 (0.0f, 0.0f, 0.0f));
				Vector3 maxVp = _alignCamera.ViewportToWorldPoint (new Vector3 (1.0f, 1.0f, 0.0f));
				Vector3 vpSizeWorld = maxVp - minVp;

				switch (_eAlignMode) {
					case syvelinAlignUtility.EMode.TopLeft: {
					
							size = new Vector3 (_parent.mesh.size.x, vpSizeWorld.y, _parent.mesh.size.z);
							_parent.mesh.Update ();
						}
						break;
					case syvelinAlignUtility.EMode.TopRight: {
						
							size = new Vector3 (_parent.mesh.size.x, vpSizeWorld.y, _parent.mesh.size.z);
							_parent.mesh.Update ();
						}
						break;
					case syvelinAlignUtility.EMode.Center: {
						
							size = new Vector3 (vpSizeWorld.x, vpSizeWorld.y, _parent.mesh.size.z);
							_parent.mesh.Update ();
						}
						break;
					default:
						Debug.LogError ("MUST BE IMPLEMENTED");
						break;
				}
				align = syvelinAlignUtility.ObjectBoundsToScreen (_eAlignMode, _alignCamera, _parent.gameObject.transform.position, _parent.bounds);
			}

			_parent.gameObject.transform.position = align;
		}
		_viewportUpdate = true;
	}

	/// <summary>
	/// A new press halts any glide and any snap-back, so the driver stays where the pointer grabbed
	/// it.
	/// </summary>
	public void onDown() {
		_momentumScrollig.Stop (0);
		_alignOverflow.Stop ();
	}

	/// <summary>
	/// Flags that a stop callback is owed, then kills momentum on each axis that is already out of
	/// bounds. If any axis is out and no momentum remains, a short 0.25-second snap-back starts.
	/// </summary>
	public void onUp() {
		_driver_status = 1;
		if (isOverflowX) {
			_momentumScrollig.Stop (1);
		}
		if (isOverflowY) {
			_momentumScrollig.Stop (2);
		}
		if (isOverflowZ) {
			_momentumScrollig.Stop (3);
		}
		if (isOverflow && !_momentumScrollig.isActive) {
			_alignOverflow.Stop ();
			computeOverflowSize ();
			_alignOverflow.duration = 0.25f;
			_alignOverflow.Start ();
		}
	}

	public void onDragStart() {
		driver_position_updated (0);
	}

	/// <summary>
	/// While the pointer is dragged past an edge, the driver is pulled 75% of the way back toward
	/// the aligned position on each event. This gives a resisting, rubber-band feel.
	/// </summary>
	public void onDrag() {
		computeOverflow ();
		if (isOverflow) {
			computeOverflowSize ();
			_driver.transform.localPosition = Vector3.Lerp (_driver.transform.localPosition, computeOverflowAlignPosition (), 0.75f);
		}
		updateVisibility ();
		driver_position_updated (1);
	}

	/// <summary>
	/// The last drag delta seeds the momentum glide before the normal release handling runs.
	/// </summary>
	public void onDragEnd() {
		_momentumScrollig.Start (_draggable.GetDeltaPosition ());
		onUp ();
	}

	/// <summary>
	/// The crop viewport is fitted after positions settle in the frame, and only when something
	/// flagged it.
	/// </summary>
	public void LateUpdate() {
		if(_viewportUpdate == true && _viewportCamera != null) {
			matchViewportWithParent ();
			_viewportUpdate = false;
		}
	}

	/// <summary>
	/// Advances the snap-back and the momentum. Either one moving the driver triggers culling and
	/// an update callback. A frame with no movement after a release sends the single stop callback.
	/// </summary>
	public void Update() {
		bool bNotifyChange = false;
		bool bVisibilityUpdate = false;
		if (_alignOverflow.Update ()) {
			bVisibilityUpdate = true;
			computeOverflowSize ();
			Vector3 overflowPos = computeOverflowAlignPosition ();
			// Each frame lerps from the current position toward the target by the normalized time.
			// The driver approaches the target quickly and reaches it when t hits 1. Only the axes
			// that are out of bounds are touched.
			float t = _alignOverflow.GetNormalizedTime ();
			Vector3 incPosition = _driver.transform.localPosition;
			if(isOverflowX) {
				incPosition.x = Mathf.Lerp(incPosition.x, overflowPos.x, t);
			}
			if(isOverflowY) {
				incPosition.y = Mathf.Lerp(incPosition.y, overflowPos.y, t);
			}
			if(isOverflowZ) {
				incPosition.z = Mathf.Lerp(incPosition.z, overflowPos.z, t);
			}
			_driver.transform.localPosition = incPosition;
			bNotifyChange = true;
		}
		// Momentum that carries the driver out of bounds is stopped on that axis. It then hands
		// over to a 1-second snap-back, unless one is already running.
		if (_momentumScrollig.Update ()) {
			bVisibilityUpdate = true;
			_driver.transform.Translate (_momentumScrollig.deltaPosition);
			computeOverflow ();
			if(isOverflowX) {
				_momentumScrollig.Stop (1);
			}
			if(isOverflowY) {
				_momentumScrollig.Stop (2);
			}
			if(isOverflowZ) {
				_momentumScrollig.Stop (3);
			}
			if (isOverflow && !_alignOverflow.isActive) {
				computeOverflowSize ();
				_alignOverflow.duration = 1.0f;
				_alignOverflow.Start ();
			}
			bNotifyChange = true;
		}
		if (bVisibilityUpdate == true) {
			updateVisibility ();
		}
		// Any move of the parent transform refits the crop viewport on the next LateUpdate.
		if (_parent.gameObject.transform.hasChanged == true) {
			_parent.gameObject.transform.hasChanged = false;
			_viewportUpdate = true;
		}
		if(bNotifyChange == true) {
			driver_position_updated (1);
		} else if((_driver_status & 1) == 1) {
			_driver_status = 0;
			driver_position_updated (2);
		}
	}

	private bool isOverflow {
		get { return _overflow != 0; }
	}

	private bool isOverflowX {
		get { return ((_overflow & 1) == 1) || ((_overflow & 16) == 16); }
	}

	private bool isOverflowY {
		get { return ((_overflow & 2) == 2) || ((_overflow & 32) == 32); }
	}

	private bool isOverflowZ {
		get { return ((_overflow & 4) == 4) || ((_overflow & 64) == 64); }
	}

	/// <summary>
	/// Runs a press-and-release cycle and then a partial snap, so that content changes are applied
	/// immediately without a drag.
	/// </summary>
	private void forceUpdate() {
		onDown ();
		computeOverflow ();
		onUp ();
		computeOverflow ();
		computeOverflowSize ();
		_driver.transform.localPosition = Vector3.Lerp (_driver.transform.localPosition, computeOverflowAlignPosition (), 0.75f);
		updateVisibility ();
		update_cursor ();
	}

	/// <summary>
	/// Checks only the unlocked axes. On x, content wider than parSX overflows when the driver sits
	/// right of 0 (bit 1) or when its right edge has moved inside (bit 16). For example, parent
	/// width 2, content width 3 and driver at -1.5 give -1.5 + 3 - 2 = -0.5, so bit 16 is set.
	/// </summary>
	private void computeOverflow() {
		_overflow = 0;
		Vector3 driverPos = _driver.transform.localPosition;
		if (_draggable.lockX == false) {
			float parSX = _parent.size.x + _driverOffset.x;
			if (_driverSize.x > parSX) {
				if (driverPos.x > 0.0f) {
					_overflow |= 1;
				} else if (driverPos.x + _driverSize.x - parSX < 0.0f) {
					_overflow |= 16;
				}
			} else {
				// Content that fits is always pulled back to its start, where the target is the
				// centering offset.
				_overflow |= 1;
			}
		}
		if (_draggable.lockY == false) {
			float parSY = _parent.size.y + _driverOffset.y;
			// Y mirrors x, using the negative height. Content taller than parSY overflows when the
			// driver is below 0 (bit 2) or when its bottom edge has risen inside (bit 32).
			if (_driverSize.y < -parSY) {
				if (driverPos.y < 0.0f) {
					_overflow |= 2;
				} else if (driverPos.y + _driverSize.y + parSY > 0.0f) {
					_overflow |= 32;
				}
			} else {
				_overflow |= 2;
			}
		}
		// Z has no fit test and depends only on the driver position.
		if (_draggable.lockZ == false) {
			float parSZ = _parent.size.z + _driverOffset.z;
			if (driverPos.z < 0.0f) {
				_overflow |= 4;
			} else if (driverPos.z + _driverSize.z + parSZ > 0.0f) {
				_overflow |= 64;
			}
		}
	}

	/// <summary>
	/// Computes the target driver position for each overflow bit. Bit 1 targets offset.x. Bit 16
	/// targets parSX - width, putting the right edges flush; for example, 2 - 3 = -1. On y, bit 2
	/// targets -offset.y. Bit 32 targets -height - parSY; for example, a height of -3 in a parent 1
	/// tall gives 3 - 1 = 2, so the bottoms line up.
	/// </summary>
	private void computeOverflowSize() {
		_overflowSize = Vector3.zero;
		if (_draggable.lockX == false) {
			float parSX = _parent.size.x + _driverOffset.x;
			if ((_overflow & 1) == 1) {
				_overflowSize.x = 0.0f + _driverOffset.x;
			} else if ((_overflow & 16) == 16) {
				_overflowSize.x = -_driverSize.x + parSX;
			}
		}
		if (_draggable.lockY == false) {
			float parSY = _parent.size.y + _driverOffset.y;
			if ((_overflow & 2) == 2) {
				_overflowSize.y = 0.0f - _driverOffset.y;
			} else if ((_overflow & 32) == 32) {
				_overflowSize.y = -_driverSize.y - parSY;
			}
		}
		if (_draggable.lockZ == false) {
			float parSZ = _parent.size.z + _driverOffset.z;
			if ((_overflow & 4) == 4) {
				_overflowSize.z = 0.0f - _driverOffset.z;
			} else if ((_overflow & 64) == 64) {
				_overflowSize.z = -_driverSize.z - parSZ;
			}
		}
	}

	/// <summary>
	/// Replaces only the overflowing components of the current driver position. Axes that are in
	/// range keep their value.
	/// </summary>
	private Vector3 computeOverflowAlignPosition() {
		Vector3 aligned = _driver.transform.localPosition;
		if ((_overflow & 1) == 1) {
			aligned.x = _overflowSize.x;
		} else if ((_overflow & 16) == 16) {
			aligned.x = _overflowSize.x;
		}
		if ((_overflow & 2) == 2) {
			aligned.y = _overflowSize.y;
		} else if ((_overflow & 32) == 32) {
			aligned.y = _overflowSize.y;
		}
		if ((_overflow & 4) == 4) {
			aligned.z = _overflowSize.z;
		} else if ((_overflow & 64) == 64) {
			aligned.z = _overflowSize.z;
		}
		return aligned;
	}

	/// <summary>
	/// Deactivates items well outside the parent. Each item's bounds are widened by its own size on
	/// each side, so a margin of one item stays active around the visible area. With both axes
	/// locked, nothing is changed.
	/// </summary>
	private void updateVisibility() {
		if (_visibilityUpdate == false) {
			return;
		}
		// With both axes scrollable, an item stays active only when it overlaps the parent on both
		// x and y. The single-axis branches below also include the item's text bounds and use
		// strict comparisons.
		if(_draggable.lockX == false && _draggable.lockY == false) {
			foreach(syvelinIGui3dBaseController item in _list) {
				int c = 0;
				float x = item.item.size.x;
				float y = item.item.size.y;
				if(item.item.bounds.max.x + x >= _parent.bounds.min.x) {
					if(item.item.bounds.min.x - x <= _parent.bounds.max.x) {
						c++;
					}
				}
				if(item.item.bounds.max.y + y >= _parent.bounds.min.y) {
					if(item.item.bounds.min.y - y <= _parent.bounds.max.y) {
						c++;
					}
				}
				item.item.isActive = c == 2 ? true : false;
			}
		} else if(_draggable.lockX == false) {
			Vector3 max = _parent.bounds.max;
			Vector3 min = _parent.bounds.min;
			for(int i = 0; i < _list.Count; i++) {
				syvelinIGui3dBaseController item = _list[i];
				float x = item.item.size.x;
				Bounds bounds = item.item.bounds;
				bounds.Encapsulate(item.text.textBounds);
				float maxx = bounds.max.x + x;
				float minx = bounds.min.x - x;
				item.item.isActive = (maxx > min.x && minx < max.x);
			}
		} else if(_draggable.lockY == false) {
			Vector3 max = _parent.bounds.max;
			Vector3 min = _parent.bounds.min;
			for(int i = 0; i < _list.Count; i++) {
				syvelinIGui3dBaseController item = _list[i];
				float y = item.item.size.y;
				Bounds bounds = item.item.bounds;
				bounds.Encapsulate(item.text.textBounds);
				float maxy = bounds.max.y + y;
				float miny = bounds.min.y - y;
				item.item.isActive = (maxy > min.y && miny < max.y);
			}
		}
	}

	/// <summary>
	/// Projects the parent's bounds into main-camera viewport coordinates and fits the crop
	/// camera's rect to the part that is on screen. Bits 0 to 3 mark the top, bottom, right and
	/// left edges that lie inside 0..1. Bits 13 and 14 survive only when no edge is on screen.
	/// </summary>
	private void matchViewportWithParent() {
		Rect viewPort = _viewportCamera.rect;
		Vector3 offset = Vector3.zero;
		Vector3 parentWorldMin = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera> ().WorldToViewportPoint (_parent.bounds.min);
		Vector3 parentWorldMax = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera> ().WorldToViewportPoint (_parent.bounds.max);
		int component = (1 << 13) | (1 << 14);
		if (Mathf.Clamp (parentWorldMax.y, 0.0f, 1.0f) == parentWorldMax.y) { // upper
			component |= (1 << 0);
			component &= ~(1 << 13 | 1 << 14);
		}
		if (Mathf.Clamp (parentWorldMin.y, 0.0f, 1.0f) == parentWorldMin.y) { // down
			component |= (1 << 1);
			component &= ~(1 << 13 | 1 << 14);
		}
		if (Mathf.Clamp (parentWorldMax.x, 0.0f, 1.0f) == parentWorldMax.x) { // right
			component |= (1 << 2);
			component &= ~(1 << 13 | 1 << 14);
		}
		if (Mathf.Clamp (parentWorldMin.x, 0.0f, 1.0f) == parentWorldMin.x) { // left
			component |= (1 << 3);
			component &= ~(1 << 13 | 1 << 14);
		}
		// Both edges on screen give a rect spanning them. Only the top edge gives a rect from 0 up
		// to it, and only the bottom edge gives a rect from it up to 1. Neither edge gives the
		// full height. Width follows the same rules.
		if ((component & (1 << 0 | 1 << 1)) == (1 << 0 | 1 << 1)) { //down && up && 
			viewPort.height = parentWorldMax.y - parentWorldMin.y;
			viewPort.y = parentWorldMin.y;
		} else if ((component & (1 << 0)) == (1 << 0)) {
			viewPort.y = 0.0f;
			viewPort.height = parentWorldMax.y;
		} else if ((component & (1 << 1)) == (1 << 1)) {
			viewPort.y = parentWorldMin.y;
			viewPort.height = 1.0f - parentWorldMin.y;
		} else {
			viewPort.y = 0.0f;
			viewPort.height = 1.0f;
		}
		if ((component & (1 << 2 | 1 << 3)) == (1 << 2 | 1 << 3)) { //right && left && 
			viewPort.width = parentWorldMax.x - parentWorldMin.x;
			viewPort.x = parentWorldMin.x;
		} else if ((component & (1 << 2)) == (1 << 2)) { //right
			viewPort.x = 0.0f;
			viewPort.width = parentWorldMax.x;
		} else if ((component & (1 << 3)) == (1 << 3)) { // left
			viewPort.x = parentWorldMin.x;
			viewPort.width = 1.0f - parentWorldMin.x;
		} else {
			viewPort.x = 0.0f;
			viewPort.width = 1.0f;
		}
		// With no edge on screen, the rect collapses to zero size. Otherwise the camera is placed
		// at the world point of the rect's center, 1 unit toward negative z from the parent.
		if ((component & (1 << 13 | 1 << 14)) == (1 << 13 | 1 << 14)) {
			viewPort.width = viewPort.height = 0.0f;
			viewPort.y = viewPort.x = 0.0f;
		} else {
			offset = syvelin.Unity.Gui.System.mainCamera.camera.GetComponent<Camera> ().ViewportToWorldPoint (new Vector3 (viewPort.x + viewPort.width * 0.5f, viewPort.y + viewPort.height * 0.5f, 0.0f));
			offset.z = _parent.gameObject.transform.position.z - 1.0f;
		}

		_viewportCamera.rect = viewPort;
		_viewportCamera.transform.position = offset;

		// The orthographic size follows the rect height. For example, a rect with y 0.2 and height
		// 0.5 gets orthographicSize 0.5.
		float oldOrthSize = 1.0f;
		if (viewPort.y < 0.0f) {
			oldOrthSize = Mathf.Lerp (viewPort.height, 0.0f, -viewPort.y / viewPort.height);
		} else if (viewPort.y + viewPort.height > 1.0f) {
			oldOrthSize = Mathf.Lerp (viewPort.height, 0.0f, (viewPort.y - (1.0f - viewPort.height)) / viewPort.height);
		} else {
			oldOrthSize = viewPort.height;
		}
		_viewportCamera.orthographicSize = oldOrthSize;
	}

	/// <summary>
	/// Shows the cursor only when it is enabled and an item is selected. The cursor is parented to
	/// the selected item, so it moves and culls with that item, and it is resized to match the
	/// item.
	/// </summary>
	private void update_cursor() {

		if (_cursorEnabled) {
			if (_selectedIndex == -1) {
				_cursor.gameObject.SetActive (false);
				return;
			}
			_cursor.gameObject.SetActive (true);
			syvelinIGui3dBaseController selected = _list [_selectedIndex];
			_cursor.gameObject.transform.parent = selected.item.gameObject.transform;
			// _driverSize.z is -0.001, so the cursor sits at +0.0005 in the item's local space.
			// That is half the depth offset, on the opposite side from where items are placed in
			// the driver.
			_cursor.gameObject.transform.localPosition = new Vector3 (0.0f, 0.0f, _driverSize.z * -0.5f);
			_cursor.size = selected.item.size;
		} else {
			_cursor.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// phase selects the callback: 0 start, 1 update, 2 stop. Any other value only refreshes the
	/// normalized position.
	/// </summary>
	private void driver_position_updated(int phase) {
		// Turns the driver position into a scroll fraction. For example, content 3 wide in a
		// parent 2 wide gives a divisor of -1, so a driver at -0.5 reads 0.5. A height of -3 in a
		// parent 1 tall gives a divisor of 2, so a driver at y 1 reads 0.5. A zero divisor, where
		// content equals the parent size, is replaced by 1.
		_driverNormalizedPosition = _driver.transform.localPosition;
		Vector3 parentSize = _parent.size;
		float depth = -(_driverSize.x - parentSize.x);
		_driverNormalizedPosition.x /= (depth == 0 ? 1.0f : depth);
		depth = -(_driverSize.y + parentSize.y);
		_driverNormalizedPosition.y /= (depth == 0 ? 1.0f : depth);
		_driverNormalizedPosition.z = 0.0f;

		switch(phase) {
		case 0: {
			if(_onContentUpdateStartCallback != null) {
				_onContentUpdateStartCallback (this, _driverNormalizedPosition);
			}
		}
			break;
		case 1: {
			if(_onContentUpdateCallback != null) {
				_onContentUpdateCallback (this, _driverNormalizedPosition);
			}
		}
			break;
		case 2: {
			if(_onContentUpdateStopCallback != null) {
				_onContentUpdateStopCallback (this, _driverNormalizedPosition);
			}
		}
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Recomputes the centering offsets after the parent is resized, using the same rules
	/// AddGui3dItem applies. The visibility flag is not changed here.
	/// </summary>
	private void update_driver_offset() {
		if (_driverSize.x < _parent.size.x) {
			_driverOffset.x = (_parent.size.x - _driverSize.x) * 0.5f;
		} else {
			_driverOffset.x = 0.0f;
		}
		if (-_driverSize.y < _parent.size.y) {
			_driverOffset.y = (_parent.size.y - -_driverSize.y) * 0.5f;
		} else {
			_driverOffset.y = 0.0f;
		}
	}
}
