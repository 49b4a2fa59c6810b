/*
 * Wraps a GameObject and its BoxCollider as a 3D GUI item. It keeps the collider, a
 * syvelinGui3dMesh and the pivot in step, so the item extends right and down from its position.
 * Init must be called first: it builds the mesh and adds a syvelinSelectable whose selection data
 * flows into syvelinSelectionCallbacks. Init also subscribes to the global screen-change event,
 * which Term removes. The size, layer, transparency, interactivity and activity setters raise
 * their callback only when the value actually changes. Show and the InTime methods animate through
 * clip components added to the GameObject on demand, while drag and gesture handling are attached
 * or detached by toggling isDraggable and isGesturable.
 */
using UnityEngine;
using System;
using syvelin;
using syvelin.Unity;


// -----------------------------------------------------------------------
public class syvelinGui3dItem : syvelinIGui3dItem {
    private GameObject _obj;
    private BoxCollider _c_collider;
    private syvelinIGui3dBaseController _base_controller;
    private syvelinSelectable _c_selectable;
    private Transform _transform;
    private syvelinAnimator _animator;
    /// <summary>
    /// Created in Init and shared by the drag and gesture handlers, which subscribe to its events
    /// only while enabled.
    /// </summary>
    private syvelinSelectionCallbacks _selecion_callbacks;
    /// <summary>
    /// Non-null exactly while the item is draggable; isDraggable and dragInfo read this field.
    /// </summary>
    private syvelinDraggableCallbacks _draggable_callbacks;
    private syvelinGestureCallbacks _gesture_callbacks;
    /// <summary>
    /// The mesh size follows the collider size through _update_collider_size.
    /// </summary>
    private syvelinGui3dMesh _gui3dMesh;
    /// <summary>
    /// Each clip field holds the running animation of its kind, or null when there is none. End
    /// callbacks reset the field to null.
    /// </summary>
    private syvelinIAnimationClip _animationClipShow;
    private syvelinIAnimationClip _animationClipScale;
    private syvelinIAnimationClip _animationClipPosition;
    private syvelinIAnimationClip _animationClipRotation;
    private syvelinOnLayerChangedCallback _onLayerChangedCallback;
    private syvelinOnSizeChangedCallback _onSizeChangedCallback;
    /// <summary>
    /// Raised before deactivation, while _onActiveCallback is raised after activation; see
    /// isActive.
    /// </summary>
    private syvelinOnObjectCallback _onWillbeDeactivatedCallback;
    private syvelinOnObjectCallback _onActiveCallback;
    private syvelinOnTransparencyCallback _onTransparencyCallback;
    private syvelinOnScreenChangedCallback _onScreenChangedCallback;
    private syvelinOnGestureCallback _onGestureCallback;
    private syvelinOnShowCallback _onShowStartCallback;
    private syvelinOnShowCallback _onShowEndCallback;
    private syvelinOnInteractiveCallback _onInteractiveCallback;
    private float _zheight;
    private bool _bReadOnly;
    /// <summary>
    /// The lock flags are also kept here, so axes chosen with SetDragAxes before dragging is
    /// enabled still apply once the drag handler is created.
    /// </summary>
    private bool _lockX;
    private bool _lockY;
    private bool _lockZ;

    // events
    public syvelinOnLayerChangedCallback onLayerChangedCallback { get { return _onLayerChangedCallback; } set { _onLayerChangedCallback = value; } }
    public syvelinOnSizeChangedCallback onSizeChangedCallback { get { return _onSizeChangedCallback; } set { _onSizeChangedCallback = value; } }
    public syvelinOnObjectCallback onWillbeDeactivatedCallback { get { return _onWillbeDeactivatedCallback; } set { _onWillbeDeactivatedCallback = value; } }
    public syvelinOnObjectCallback onActiveCallback { get { return _onActiveCallback; } set { _onActiveCallback = value; } }
    public syvelinOnTransparencyCallback onTransparencyCallback { get { return _onTransparencyCallback; } set { _onTransparencyCallback = value; } }
    public syvelinOnScreenChangedCallback onScreenChangedCallback { get { return _onScreenChangedCallback; } set { _onScreenChangedCallback = value; } }
    public syvelinOnGestureCallback onGestureCallback { get { return _onGestureCallback; } set { _onGestureCallback = value; } }
    public syvelinOnShowCallback onShowStartCallback { get { return _onShowStartCallback; } set { _onShowStartCallback = value; } }
    public syvelinOnShowCallback onShowEndCallback { get { return _onShowEndCallback; } set { _onShowEndCallback = value; } }
    public syvelinOnInteractiveCallback onInteractiveCallback { get { return _onInteractiveCallback; } set { _onInteractiveCallback = value; } }


    public enum EVisualStyle {
        IconStyle,
        RowStyle,
        SummaryStyle,
    }

    public EVisualStyle eVisualStyle {
        get {
            return _eVisualStyle;
        }
        set {
            _eVisualStyle = value;
        }
    }


    /// <summary>
    /// Destroys each running clip and clears its field, so the next animation call of that kind
    /// adds a new clip component.
    /// </summary>
    public void StopAllAnimations() {
        if (_animationClipShow != null) {
            _animationClipShow.Destroy();
            _animationClipShow = null;
        }

        if (_animationClipScale != null) {
            _animationClipScale.Destroy();
            _animationClipScale = null;
        }

        if (_animationClipPosition != null) {
            _animationClipPosition.Destroy();
            _animationClipPosition = null;
        }

        if (_animationClipRotation != null) {
            _animationClipRotation.Destroy();
            _animationClipRotation = null;
        }
    }

    /// <summary>
    /// Here transparency 0 means fully shown and 1 fully hidden, since the show clip runs from 1 to
    /// 0. An animated call that asks for the state the item already has (show while active, hide
    /// while inactive) cancels any running fade, snaps transparency and returns without firing the
    /// show callbacks.
    /// </summary>
    public void Show(bool bShow = true, bool bAnimated = true, float delay = 0f, bool bDisableOnEnd = true) {
        if (bAnimated) {
            if (isActive) {
                if (bShow) {
                    if (_animationClipShow != null) {
                        _animationClipShow.Destroy();
                        _animationClipShow = null;
                    }

                    transparency = 0f;
                    return;
                }
            }
            else {
                if (!bShow) {
                    if (_animationClipShow != null) {
                        _animationClipShow.Destroy();
                        _animationClipShow = null;
                    }

                    transparency = 1f;
                    return;
                }
            }

            
            // Activating first lets a fade-in run on a visible object. For a hide, the object
            // stays active until the clip ends.
            isActive = true;
            if (_animationClipShow == null) {
                // The fade component is added only when no fade is running, and is reused
                // otherwise. Its duration comes from the skin's showFadeTime.
                _animationClipShow = _obj.AddComponent<syvelinAnimationClipTransparency>().syvelinAnimationClip;
                _animationClipShow.userData = this;
                _animationClipShow.duration = syvelinGui3dSystem.skin.showFadeTime;
            }

            if (bShow) {
                // Stopping first lets a new request take over a fade in progress; the clip then
                // restarts from start 1 rather than from the current transparency.
                _animationClipShow.Stop();

                _animationClipShow.start = 1f;
                _animationClipShow.end = 0f;
                _animationClipShow.onStartCallback = delegate {
                    if (_onShowStartCallback != null) {
                        _onShowStartCallback(true);
                    }
                };
                _animationClipShow.onEndCallback = delegate {
                    if (_onShowEndCallback != null) {
                        _onShowEndCallback(true);
                    }
                    // Clearing the field when the fade ends means the next animated Show adds a
                    // fresh clip component.
                    _animationClipShow = null;
                };
                _animationClipShow.Start(delay);
            }
            else {
                _animationClipShow.Stop();
                
                _animationClipShow.start = 0f;
                _animationClipShow.end = 1f;
                _animationClipShow.onStartCallback = delegate {
                    if (_onShowStartCallback != null) {
                        _onShowStartCallback(false);
                    }

                };
                _animationClipShow.onEndCallback = delegate {
                    if (_onShowEndCallback != null) {
                        _onShowEndCallback(false);
                    }
                    // With bDisableOnEnd false, the item stays active but fully transparent after
                    // hiding.
                    if (bDisableOnEnd) {
                        isActive = false;
                    }
                    _animationClipShow = null;
                };
                _animationClipShow.Start(delay);
            }
        }
        else {
            // The non-animated path stops and removes the fade component, fires the start and end
            // callbacks back to back, then switches activity.
            if (_animationClipShow != null) {
                _animationClipShow.Stop();
                UnityEngine.Object.Destroy(_obj.GetComponent<syvelinAnimationClipTransparency>());
                _animationClipShow = null;
            }

            if(_onShowStartCallback != null) {
                _onShowStartCallback(bShow);
            }

            if (_onShowEndCallback != null) {
                _onShowEndCallback(bShow);
            }

            isActive = bShow;
        }
    }

    public void TransformInTime(Vector3 scale, Quaternion rotation, Vector3 position, float seconds = 1f) {
    }

    public void TranslateInTime(Vector3 position, float seconds = 1f) {
        // A duration of zero or less skips animation: any running clip is stopped and the position
        // is set at once.
        if (seconds > 0f) {
            if (_animationClipPosition == null) {
                _animationClipPosition = _obj.AddComponent<syvelinAnimationClipPosition>().syvelinAnimationClip;
                _animationClipPosition.userData = this;
            }

            _animationClipPosition.Stop();

            _animationClipPosition.duration = seconds;
            // Starts from the current world position, so a call made mid-move continues from where
            // the item is.
            _animationClipPosition.start = _transform.position;
            _animationClipPosition.end = position;
            _animationClipPosition.onEndCallback = delegate {
                _animationClipPosition = null;
            };

            _animationClipPosition.Start(0f);
        }
        else {
            if (_animationClipPosition != null) {
                _animationClipPosition.Stop();
            }

            // This branch leaves the clip field as it is, so a later animated call reuses that
            // component.
            _transform.position = position;
        }
    }

    public void ScaleInTime(Vector3 scale, float seconds = 1f) {
        if (seconds > 0f) {
            if (_animationClipScale == null) {
                _animationClipScale = _obj.AddComponent<syvelinAnimationClipScale>().syvelinAnimationClip;
                _animationClipScale.userData = this;
            }

            _animationClipScale.Stop();

            _animationClipScale.duration = seconds;
            // Scale animates local scale, unlike position and rotation, which use world values.
            _animationClipScale.start = _transform.localScale;
            _animationClipScale.end = scale;
            _animationClipScale.onEndCallback = delegate {
                _animationClipScale = null;
            };

            _animationClipScale.Start(0f);
        }
        else {
            if (_animationClipScale != null) {
                _animationClipScale.Stop();
            }

            _transform.localScale = scale;
        }
    }

    public void RotateInTime(Quaternion rotation, float seconds = 1f) {
        if (seconds > 0f) {
            if (_animationClipRotation == null) {
                _animationClipRotation = _obj.AddComponent<syvelinAnimationClipRotation>().syvelinAnimationClip;
                _animationClipRotation.userData = this;
            }

            _animationClipRotation.Stop();

            _animationClipRotation.duration = seconds;
            _animationClipRotation.start = _transform.rotation;
            _animationClipRotation.end = rotation;
            _animationClipRotation.onEndCallback = delegate {
                _animationClipRotation = null;
            };

            _animationClipRotation.Start(0f);
        }
        else {
            if (_animationClipRotation != null) {
                _animationClipRotation.Stop();
            }
            
            // Sets the world rotation directly, matching the world rotation the animated branch
            // starts from.
            _transform.rotation = rotation;
        }
    }

    // properties
    public GameObject gameObject { get { return _obj; } }

    public string name { 
        get { 
            return _obj.name; 
        }
        set {
            _obj.name = value;
        }
    }

    public Transform transform { get { return _transform;  } }
	/// <summary>
	/// Added lazily on first access, with its position animator bound to this transform and a
	/// default duration of 1 second.
	/// </summary>
	public syvelinAnimator animator { 
		get {
			if (_animator == null) {
				_animator = _obj.AddComponent<syvelinAnimator>();
                syvelin.syvelinIAnimatorPosition syvelinAnimatorPosition = _animator.syvelinIAnimatorPosition;
                syvelinAnimatorPosition.transform = _transform;
                syvelinAnimatorPosition.duration = 1f;
            }
            return _animator; 
		} 
	}
    public syvelinIGui3dMesh mesh { get { return _gui3dMesh; } }
    public syvelinIGui3dBaseController controller { get { return _base_controller; } }
    public syvelinSelectable selectable { get { return _c_selectable; } }
    public syvelinSelectionCallbacks selectionCallbacks { get { return _selecion_callbacks; } }
    public int layer {
        get {
            return _obj.layer;
        }
        set {
            // The callback receives the GameObject and the old layer, and fires only when the
            // layer actually changes.
            int previousLayer = _obj.layer;
            if (previousLayer != value) {
                _obj.layer = value;
                if (_onLayerChangedCallback != null) {
                    _onLayerChangedCallback(_obj, previousLayer);
                }
            }
        }
    }
    public float transparency {
        get {
            return this.mesh.transparency;
        }
        set {
            // The value is stored on the mesh; the callback lets controllers copy it to their
            // child meshes.
            if (value != this.mesh.transparency) {
                this.mesh.transparency = value;
                if (_onTransparencyCallback != null) {
                    _onTransparencyCallback(value);
                }
            }
        }
    }
    public Vector3 size { 
        get {
            return _c_collider.size;
        }
        set {
            Vector3 previousSize = _c_collider.size;
			// An unchanged size returns early. Otherwise the collider, its centre and the mesh are
			// updated before listeners receive the new and previous size.
			if (previousSize != value) {
                _update_collider_size(value);
				if (_onSizeChangedCallback != null) {
					_onSizeChangedCallback(this, value, previousSize);
				}
			}
        }
    }
    public float zHeight { get { return _zheight; } }
    public Bounds bounds {
        get {
            // A disabled collider reports empty bounds in Unity, so the collider is enabled just
            // long enough to read them.
            if (!_c_collider.enabled) {
                _c_collider.enabled = true;
                Bounds oBounds = _c_collider.bounds;
                _c_collider.enabled = false;
                return oBounds;
            }
            return _c_collider.bounds;
        }
    }

    /// <summary>
    /// Only stored here; nothing in this class reads it.
    /// </summary>
    public bool readOnly {
        get {
            return _bReadOnly;
        }
        set {
            _bReadOnly = value;
        }
    }
    public bool isInteractive { 
		get {
			// Interactive only when both the selectable and the collider are enabled. The setter
			// forces both to the same value and fires the callback once if either one differed.
			return _c_selectable.enabled && _c_collider.enabled;
		}
		set {
			if (_c_selectable.enabled != value || _c_collider.enabled != value) {
                _c_selectable.enabled = _c_collider.enabled = value;
				if (_onInteractiveCallback != null) {
					_onInteractiveCallback(value);
				}
			}
		}
    }

    public bool isActive { 
		get {
			return _obj.activeSelf;
		}
        set {
			if (_obj.activeSelf != value) {
				// Activation sets the object active before notifying. Deactivation notifies first,
				// so listeners still see an active object.
				if (value) {
					_obj.SetActive(value);
					if (_onActiveCallback != null) {
						_onActiveCallback(this);
					}
				}
				else {
					if (_onWillbeDeactivatedCallback != null) {
						_onWillbeDeactivatedCallback(this);
                    }
					_obj.SetActive(value);
				}
			}
        }
    }

    /// <summary>
    /// Unlike isActive, this also reflects whether the parents are active.
    /// </summary>
    public bool isActiveInHierarchy {
        get {
            return _obj.activeInHierarchy;
        }
    }




    /// <summary>
    /// The parameters name the axes that may move, and they are stored inverted as locks. Example:
    /// SetDragAxes(true, true, false) locks only z.
    /// </summary>
    public void SetDragAxes(bool x, bool y, bool z) {
        _lockX = !x;
        _lockY = !y;
        _lockZ = !z;

        if (_draggable_callbacks != null) {
            _draggable_callbacks.lockX = _lockX;
            _draggable_callbacks.lockY = _lockY;
            _draggable_callbacks.lockZ = _lockZ;
        }
    }

    public bool isDraggable { 
        get {
            return (_draggable_callbacks != null);
        }
        set  {
            if (value) {
                if (_draggable_callbacks == null) {
                    _draggable_callbacks = new syvelinDraggableCallbacks();
                    _draggable_callbacks.lockX = _lockX;
                    _draggable_callbacks.lockY = _lockY;
                    _draggable_callbacks.lockZ = _lockZ;
                    // The null check means repeated true assignments do not add duplicate
                    // handlers.
                    _selecion_callbacks.onDragStartCallback += new syvelinSelectionCallbacks.syvelinOnDragStartCallback(_on_drag_start);
                    _selecion_callbacks.onDragCallback += new syvelinSelectionCallbacks.syvelinOnDragCallback(_on_drag);
                    _selecion_callbacks.onDragEndCallback += new syvelinSelectionCallbacks.syvelinOnDragEndCallback(_on_drag_end);
                }
            }
            else {
                if (_draggable_callbacks != null) {
                    _draggable_callbacks = null;
                    // Removing with new delegate instances works because C# delegates compare
                    // equal by target and method.
                    _selecion_callbacks.onDragStartCallback -= new syvelinSelectionCallbacks.syvelinOnDragStartCallback(_on_drag_start);
                    _selecion_callbacks.onDragCallback -= new syvelinSelectionCallbacks.syvelinOnDragCallback(_on_drag);
                    _selecion_callbacks.onDragEndCallback -= new syvelinSelectionCallbacks.syvelinOnDragEndCallback(_on_drag_end);
                }
            }
        }
    }

    /// <summary>
    /// Null whenever the item is not draggable.
    /// </summary>
    public syvelinIDraggableCallbacksInfo dragInfo { get { return _draggable_callbacks; } }

    /// <summary>
    /// Does nothing while gestures are disabled.
    /// </summary>
    public void InvalidateGesture() {
        if (_gesture_callbacks != null) {
            _gesture_callbacks.Invalidate();
        }
    }

    public bool isGesturable {
        get {
            return (_gesture_callbacks != null);
        }
        set {
            if (value) {
                if (_gesture_callbacks == null) {
                    // The recognizer is fed down, up and move events from the selection callbacks,
                    // and reports recognized gestures through _on_gesture.
                    _gesture_callbacks = new syvelinGestureCallbacks();
                    _gesture_callbacks.onGestureCallback += new syvelinGestureCallbacks.syvelinGestureOnGestureCallback(_on_gesture);
                    _selecion_callbacks.onDownCallback += new syvelinSelectionCallbacks.syvelinOnDownCallback(_on_gesture_down);
                    _selecion_callbacks.onUpCallback += new syvelinSelectionCallbacks.syvelinOnUpCallback(_on_gesture_up);
                    _selecion_callbacks.onMoveCallback += new syvelinSelectionCallbacks.syvelinOnMoveCallback(_on_gesture_move);
                }
            }
            else {
                if (_gesture_callbacks != null) {
                    // Disabling drops the recognizer along with any partial gesture it held.
                    _gesture_callbacks = null;
                    _selecion_callbacks.onDownCallback -= new syvelinSelectionCallbacks.syvelinOnDownCallback(_on_gesture_down);
                    _selecion_callbacks.onUpCallback -= new syvelinSelectionCallbacks.syvelinOnUpCallback(_on_gesture_up);
                    _selecion_callbacks.onMoveCallback -= new syvelinSelectionCallbacks.syvelinOnMoveCallback(_on_gesture_move);
                }
            }
        }
    }


    /// <summary>
    /// Bounds are read while the item is active. An inactive item is activated for the alignment
    /// and deactivated afterwards, which fires the activity callbacks both ways.
    /// </summary>
    public void AlignToScreen(syvelinAlignUtility.EMode eMode) {
        bool isActiveState = isActive;
        if (!isActiveState) {
            isActive = true;
        }
        _transform.position = syvelinAlignUtility.ObjectBoundsToScreen(eMode, syvelin.Unity.Gui.System.mainCamera.camera, _transform.position, this.bounds);
        if(!isActiveState) {
            isActive = false;
        }
    }

    /// <summary>
    /// Relies on the top-left pivot set by _update_collider_size, so for an unrotated, unscaled
    /// item pos.x places the left edge and pos.y the top edge. Example: width 2 overhanging
    /// viewMax.x 10 puts pos.x at 8; height 1 below viewMin.y -5 puts pos.y at -4. The right and
    /// bottom checks run last, so an item larger than the view ends up aligned to those edges.
    /// </summary>
    public void MoveInsideScreen() {
        Bounds oBounds = this.bounds;
        Vector3 pos = _transform.position;
        Vector3 worldMax = oBounds.max;
        Vector3 worldMin = oBounds.min;
        Vector3 viewMax = syvelin.Unity.Gui.System.mainCamera.worldViewMax;
        Vector3 viewMin = syvelin.Unity.Gui.System.mainCamera.worldViewMin;

        if (worldMin.x < viewMin.x) {
            pos.x = viewMin.x;
        }

        if (worldMax.x > viewMax.x) {
            pos.x = viewMax.x - oBounds.size.x;
        }

        if (worldMax.y > viewMax.y) {
            pos.y = viewMax.y;
        }

        if (worldMin.y < viewMin.y) {
            pos.y = viewMin.y + oBounds.size.y;
        }

        _transform.position = pos;
    }


    /// <summary>
    /// The collider becomes a trigger and the mesh starts at the collider size.
    /// _update_collider_size then recentres the collider into the top-left pivot layout and
    /// rebuilds the mesh.
    /// </summary>
    public void Init(GameObject oObj, BoxCollider oCollider, syvelinIGui3dBaseController oController, int stencil = 0) {
        _obj = oObj;
        _transform = oObj.transform;
        _base_controller = oController;
        _c_collider = oCollider;
        _c_collider.isTrigger = true;
        _gui3dMesh = new syvelinGui3dMesh(stencil);
        _gui3dMesh.Init(_obj);
        _gui3dMesh.size = _c_collider.size;
        _c_selectable = _obj.AddComponent<syvelinSelectable>();
        _c_selectable.parentNotify = true;
        // Selection data from the added component reaches _on_selection, which hands it to the
        // selection callbacks created next.
        _c_selectable.onSelectionCallBack += new syvelinSelectable.syvelinOnSelection(_on_selection);

        _selecion_callbacks = new syvelinSelectionCallbacks(oObj);

        _update_collider_size(_c_collider.size);
        
        // This global subscription keeps the item reachable from the system until Term removes it.
        syvelin.Unity.syvelinSystem.onScreenChangedCallback += new syvelin.Unity.syvelinSystem.PtrOnScreenChanged(_on_screen_changed);
    }

    /// <summary>
    /// Clears every outgoing callback so controllers stop receiving events, then terminates the
    /// mesh. The GameObject and the components added in Init are not destroyed here.
    /// </summary>
    public void Term() {
        syvelin.Unity.syvelinSystem.onScreenChangedCallback -= new syvelin.Unity.syvelinSystem.PtrOnScreenChanged(_on_screen_changed);

        onActiveCallback = null;
        onGestureCallback = null;
        onInteractiveCallback = null;
        onLayerChangedCallback = null;
        onScreenChangedCallback = null;
        onShowEndCallback = null;
        onShowStartCallback = null;
        onSizeChangedCallback = null;
        onTransparencyCallback = null;
        onWillbeDeactivatedCallback = null;

        _gui3dMesh.Term();
    }

    // private
    private void _on_selection(syvelinSelectionManager.SelectionData oData) {
        // All pointer input enters here and is dispatched to whichever drag and gesture handlers
        // are currently subscribed.
        _selecion_callbacks.Parse(oData);
    }

	private void _on_drag_start(syvelinSelectionManager.SelectionData oData) {
		if (_draggable_callbacks != null) {
			_draggable_callbacks.ParseBegin(oData, _transform);
        }
    }

	private void _on_drag(syvelinSelectionManager.SelectionData oData) {
        if (_draggable_callbacks != null) {
            _draggable_callbacks.ParseDrag(oData, _transform);
            // The handler's computed position is written to the world position on every drag
            // event.
            _transform.position = _draggable_callbacks.position;
        }
    }

	private void _on_drag_end(syvelinSelectionManager.SelectionData oData) {
        if (_draggable_callbacks != null) {
			_draggable_callbacks.ParseEnd(oData, _transform);
        }
    }

	private void _on_gesture_down(syvelinSelectionManager.SelectionData oData) {
        if (_gesture_callbacks != null) {
            _gesture_callbacks.ParseBegin(oData);
        }
    }

	private void _on_gesture_up(syvelinSelectionManager.SelectionData oData) {
        if (_gesture_callbacks != null) {
            _gesture_callbacks.ParseEnd(oData);
        }
    }

	private void _on_gesture_move(syvelinSelectionManager.SelectionData oData) {
        if (_gesture_callbacks != null) {
            _gesture_callbacks.ParseMove(oData);
        }
    }

	private void _on_gesture(syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture) {
		// Passes the sender and recognized gesture through unchanged.
		if (_onGestureCallback != null) {
			_onGestureCallback(sender, eGesture);
		}
	}

    private void _on_screen_changed() {
        if (_onScreenChangedCallback != null) {
            // Passes the system's new width and height on to the item's own screen-change
            // listener.
            _onScreenChangedCallback(syvelin.Unity.syvelinSystem.width, syvelin.Unity.syvelinSystem.height);
        }
    }

    private void _update_collider_size(Vector3 value) {
        _c_collider.size = value;
        // Example: size (4, 2, 0.1) gives centre (2, -1, 0.1), so the box spans x 0..4 and y -2..0
        // from the pivot, making the transform position the top-left corner.
        _c_collider.center = new Vector3(value.x * 0.5f, -value.y * 0.5f, value.z);
        _gui3dMesh.size = _c_collider.size;
        _gui3dMesh.Update();
    }

    /// <summary>
    /// Items default to RowStyle; the style is only stored and returned here.
    /// </summary>
    private EVisualStyle _eVisualStyle = EVisualStyle.RowStyle;
}
