/*
 * Turns touch or pointer input into selection events for GameObjects that carry syvelinSelectable.
 * Each Update runs compute on every queued DispatchData, or on syvelinHIDManager's live state when
 * the queue is empty. compute raycasts through the registered viewport cameras from highest depth
 * down and falls back to this GameObject's own Camera, which must exist. The hit decides which
 * object becomes current on a press. Later Drag, Stationary and Up states go to that object's
 * syvelinSelectable, and LostFocus goes to the previously pressed object when a different one is
 * pressed. Each event also goes to onSelectionManageCallBack, and each hit goes to onHitCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinSelectionManager : MonoBehaviour
{
	/// <summary>
	/// Viewport cameras kept sorted by depth, highest first, so the topmost camera is tried first
	/// in raycasts.
	/// </summary>
	private List<Camera>											_listViewport = new List<Camera>();

    public class DispatchData
    {
        public int                                                                  touchCount;
        public TouchPhase                                            phase = TouchPhase.Stationary;
        public Vector2                                     pixelPosition = Vector2.zero;
    }

    /// <summary>
    /// Input injected through syvelinDispacthStatus. While it holds entries, it replaces the live
    /// HID state for that frame.
    /// </summary>
    private Queue<DispatchData>                                                 _queueEvents = new Queue<DispatchData>();

    /// <summary>
    /// Queues one input sample. It is processed on the next Update, in call order.
    /// </summary>
    public void syvelinDispacthStatus( int touchCount, TouchPhase phase, Vector2 pixelPosition )
    {
        DispatchData oDispatchData = new DispatchData();
        oDispatchData.touchCount = touchCount;
        oDispatchData.phase = phase;
        oDispatchData.pixelPosition = pixelPosition;
        _queueEvents.Enqueue( oDispatchData );
    }

    /// <summary>
    /// Runs the same camera search as compute but only fills hitInfo. syvelinHitInfo and the
    /// selection state are left unchanged.
    /// </summary>
    public bool syvelinGetFirstObjectUnderScreen( Vector2 pixelPosition, out RaycastHit hitInfo )
    {
        return get_obejct_from_pixel_screen( pixelPosition, out hitInfo );
    }

    /// <summary>
    /// Bit flags combined in SelectionData.eState. Drag and DragIdle are combinations, so a test
    /// against them needs every part present; Init is 0.
    /// </summary>
    public enum EState                          // status for init,up,overdown,drag,move,idle,lostfocus
    {
        Init = 0,
        Up   = 4,
        Down = 8,
        Over = 16,
        Move = 32,
        Stationary = 64,
        LostFocus = 128,

        Drag = Down | Move,
        DragIdle = Down | Stationary
    }

    /// <summary>
    /// Snapshot handed to each selectable and to onSelectionManageCallBack. It carries the manager,
    /// this manager's own Camera (not necessarily the camera that hit), the state flags and the
    /// last object hit.
    /// </summary>
    public class SelectionData
    {
        private syvelinSelectionManager                             _selectionManager;
        private Camera                                         _camera;
        private EState                                        _eState;
        private GameObject                                      _objectOver;

        public syvelinSelectionManager selectionManager { get{return _selectionManager;} }
        public Camera camera { get{return _camera;} }
        public EState eState { get{return _eState;} }
        public GameObject objectOver { get{return _objectOver;} }

        public SelectionData( syvelinSelectionManager oSelectionManager, Camera camera, EState estate, GameObject objectOver )
        {
            _selectionManager = oSelectionManager;
            _camera = camera;
            _eState = estate;
            _objectOver = objectOver;
        }
    }

    private RaycastHit                                          _hitInfo;
    private syvelinOnSelectionManageCallBack                        _onSelectionManageCallBack;
    private syvelinOnSelectionManageHitCallBack                     _onHitCallback;
    private bool                                                _ComputeOver;
    /// <summary>
    /// Object last pressed. It is not cleared on release, so LostFocus reaches it only when a
    /// different object is pressed later.
    /// </summary>
    private GameObject                                          _previousObject;
    /// <summary>
    /// _currObject is the selectable being pressed now and is null between presses. _overObject is
    /// the last object hit and is kept when a raycast misses.
    /// </summary>
    private GameObject                                          _currObject;
    private GameObject                                          _overObject;
    private bool                                                _userInteracting;

    public syvelinOnSelectionManageCallBack onSelectionManageCallBack { get{return _onSelectionManageCallBack;} set { _onSelectionManageCallBack = value; } }
    public syvelinOnSelectionManageHitCallBack onHitCallback { get{return _onHitCallback;} set { _onHitCallback = value; } }
    public RaycastHit syvelinHitInfo { get { return _hitInfo; } }
    /// <summary>
    /// True from a press on a selectable until the Up that ends it.
    /// </summary>
    public bool syvelinIsUserInteracting { get { return _userInteracting; } }

    public GameObject syvelinCurrentObject
    {
        get { return _currObject; }
    }

    public GameObject syvelinPreviousObject
    {
        get { return _previousObject; }
    }

    public void syvelinRegisterViewport( Camera oCamera )
    {
		_listViewport.Add( oCamera );
		// The comparator orders by descending depth: cameras at depths 0, 2 and 1 end up as 2, 1,
		// 0. Adding a camera twice keeps both entries, and each unregister removes only one of
		// them.
		_listViewport.Sort( ( x, y ) => ( x.depth == y.depth ) ? 0 : ( x.depth < y.depth ) ? 1 : -1 );
    }

	public void syvelinUnRegisterViewport( Camera oCamera )
    {
		_listViewport.Remove( oCamera );
    }

	/// <summary>
	/// Registers the viewport's syvelinCamera and sorts the list the same way.
	/// </summary>
	public void syvelinRegisterViewport( syvelinGuiViewport oViewport )
    {
		_listViewport.Add( oViewport.syvelinCamera  );
		_listViewport.Sort( ( x, y ) => ( x.depth == y.depth ) ? 0 : ( x.depth < y.depth ) ? 1 : -1 );
    }

	public void syvelinUnRegisterViewport( syvelinGuiViewport oViewport )
    {
		_listViewport.Remove( oViewport.syvelinCamera  );
    }

    private void Awake()
    {
    }

    private void Start ()
    {
    }

    private void Update()
    {
        // All queued samples are processed in one frame, each in its own compute call. The live
        // HID state is read only in frames with no queued input.
        if( _queueEvents.Count > 0 )
        {
            while( _queueEvents.Count != 0 )
            {
                DispatchData oDispatchData = _queueEvents.Dequeue();
                this.compute( oDispatchData.touchCount, oDispatchData.phase, oDispatchData.pixelPosition );
            }
        }
        else
        {
            this.compute( syvelinHIDManager.touchCount, syvelinHIDManager.phase, syvelinHIDManager.position );
        }
    }

    private bool get_obejct_from_pixel_screen( Vector2 pixelPosition, out RaycastHit hitInfo )
    {
        hitInfo = new RaycastHit();
        bool haveToCompute = false;
        Vector3 v3PixelPosition = new Vector3( pixelPosition.x, pixelPosition.y );

		// Viewports are tried in depth order. Inactive ones (judged by their own activeSelf flag)
		// and ones whose pixel rect does not contain the point are skipped, and the first whose
		// raycast hits within its culling mask wins.
		Camera cameraToCompute = this.GetComponent<Camera>();
		for( int i =0; i < _listViewport.Count; ++i )
		{
			if( !_listViewport[i].gameObject.activeSelf )
				continue;
            if( _listViewport[i].pixelRect.Contains(v3PixelPosition) )
            {
				haveToCompute = Physics.Raycast( _listViewport[i].ScreenPointToRay(pixelPosition), out hitInfo, Mathf.Infinity, _listViewport[i].cullingMask );
                if( haveToCompute )
                {
                    cameraToCompute = _listViewport[i];
                    break;
                }
            }
		}

        if( haveToCompute )
        {
            // When the hit came from a camera with syvelinGui3dPerspectiveCameraPro and a lower depth
            // than this object's camera, a hit from this object's camera replaces it.
            if( cameraToCompute.GetComponent<syvelinGui3dPerspectiveCameraPro>() != null )
            {
                if( cameraToCompute.depth < this.GetComponent<Camera>().depth )
                {
                    if( this.GetComponent<Camera>().pixelRect.Contains(v3PixelPosition) )
                    {
                        RaycastHit hitNewInfo = new RaycastHit();
                        if( Physics.Raycast( this.GetComponent<Camera>().ScreenPointToRay(pixelPosition), out hitNewInfo, Mathf.Infinity, this.GetComponent<Camera>().cullingMask ) )
                        {
                            hitInfo = hitNewInfo;
                        }
                    }
                }
            }
        }
        else
        {
            // When no viewport hit, this object's camera is tried, but only if its rect contains
            // the point; otherwise false is returned.
            if( this.GetComponent<Camera>().pixelRect.Contains(v3PixelPosition) )
            {
                haveToCompute = Physics.Raycast( this.GetComponent<Camera>().ScreenPointToRay(pixelPosition), out hitInfo, Mathf.Infinity, this.GetComponent<Camera>().cullingMask );
            }
        }

        return haveToCompute;
    }

    /// <summary>
    /// Processes one input sample in a fixed order: find the hit, update the over object, decide
    /// the transition of the current object, then send the events.
    /// </summary>
    private void compute( int touchCount, TouchPhase phase, Vector2 pixelPosition )
    {
        EState mask = EState.Init;
        // Example: touchCount 1 with phase Moved gives Down|Move, which equals EState.Drag.
        // touchCount 0 gives Up, plus Move if the phase is Moved.
        EState eStatus = ( ( touchCount > 0 ) ? EState.Down : EState.Up );
        if( phase == TouchPhase.Moved )
        {
            eStatus |= EState.Move;
        }
        GameObject objectToCancel = null;

        bool haveToCompute = false;
        Vector3 v3PixelPosition = new Vector3( pixelPosition.x, pixelPosition.y );
		Camera cameraToCompute = this.GetComponent<Camera>();
		for( int i =0; i < _listViewport.Count; ++i )
		{
			if( !_listViewport[i].gameObject.activeSelf )
				continue;
            if( _listViewport[i].pixelRect.Contains(v3PixelPosition) )
            {
                haveToCompute = Physics.Raycast( _listViewport[i].ScreenPointToRay(pixelPosition), out _hitInfo, Mathf.Infinity, _listViewport[i].cullingMask );
                if( haveToCompute )
                {
                    cameraToCompute = _listViewport[i];
                    break;
                }
            }
		}

        if( haveToCompute )
        {
            // Same override as in get_obejct_from_pixel_screen: a hit from a lower-depth camera
            // carrying syvelinGui3dPerspectiveCameraPro is replaced by this camera's own hit, when
            // there is one.
            if( cameraToCompute.GetComponent<syvelinGui3dPerspectiveCameraPro>() != null )
            {
                if( cameraToCompute.depth < this.GetComponent<Camera>().depth )
                {
                    if( this.GetComponent<Camera>().pixelRect.Contains(v3PixelPosition) )
                    {
                        RaycastHit hitNewInfo = new RaycastHit();
                        if( Physics.Raycast( this.GetComponent<Camera>().ScreenPointToRay(pixelPosition), out hitNewInfo, Mathf.Infinity, this.GetComponent<Camera>().cullingMask ) )
                        {
                            _hitInfo = hitNewInfo;
                        }
                    }
                }
            }
        }

        if( !haveToCompute )
        {
            if( this.GetComponent<Camera>().pixelRect.Contains(v3PixelPosition) )
            {
                haveToCompute = Physics.Raycast( this.GetComponent<Camera>().ScreenPointToRay(pixelPosition), out _hitInfo, Mathf.Infinity, this.GetComponent<Camera>().cullingMask );
            }
        }

        bool sendCallBack = false;
        if( haveToCompute )
        {
            if( _onHitCallback != null ) 
            {
                _onHitCallback( _hitInfo );
            }
            // The hit object is remembered even when it has no selectable. It becomes objectOver
            // in every SelectionData sent afterwards.
            _overObject = _hitInfo.transform.gameObject;

            if( ( eStatus & EState.Up ) == EState.Up )
            {
                mask |= EState.Over;
                sendCallBack = true;
            }
        }

        bool sendCallBackTrig = false;
        if( _currObject == null )
        {
            if( ( eStatus & EState.Down ) == EState.Down )
            {
                if( haveToCompute )
                {
                    _currObject = _hitInfo.transform.gameObject;
                    // Only objects with syvelinSelectable become current. A press on anything else
                    // starts no interaction.
                    if( _currObject.GetComponent<syvelinSelectable>() == null )
                    {
                        _currObject = null;
                    }
                    else
                    {
                        // Move is stripped so the press start always reaches the selectable as
                        // plain Down, even if the first sampled phase was Moved.
                        eStatus &= ~EState.Move;
                        sendCallBackTrig = true;
                        _userInteracting = true;
                    }
                }
            }
        }
        else
        {
            // While an object is current, only three inputs send anything: Up, Down with Moved
            // (Drag), and Down with Stationary. Down with any other phase, such as Began, sends
            // nothing.
            if( ( eStatus & EState.Up ) == EState.Up )
            {
                _userInteracting = false;
                sendCallBackTrig = true;
                // The released object still receives this Up after _currObject is cleared. Its
                // data carries _overObject, so a receiver can compare the object under the pointer
                // with the one that was pressed, as syvelinSelectionCallbacks.Parse does with its
                // focused object.
                objectToCancel = _currObject;
                eStatus &= ~EState.Move;
                _currObject = null;
            }
            else if( ( eStatus & EState.Drag ) == EState.Drag )
            {
                sendCallBackTrig = true;
            }
            else if( ( eStatus & EState.Down ) == EState.Down && phase == TouchPhase.Stationary )
            {
                // Down|Stationary equals EState.DragIdle.
                eStatus |= EState.Stationary;
                sendCallBackTrig = true;
            }
        }

        if( sendCallBack && _ComputeOver )
        {
            SelectionData oNewData = new SelectionData( this, this.GetComponent<Camera>(), mask, _overObject );
            // Over events go to the hit object's syvelinSelectable, so every hit object is expected to
            // carry one.
            _overObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( oNewData );
            
            if( onSelectionManageCallBack != null ) 
            {
                onSelectionManageCallBack( oNewData );
            }
        }
        if( sendCallBackTrig )
        {
            SelectionData oNewData = new SelectionData( this, this.GetComponent<Camera>(), eStatus, _overObject );
            // The release goes to the released object. The else path runs for a press start, for
            // Drag and for Stationary while _currObject is set.
            if( objectToCancel != null )
            {
                objectToCancel.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( oNewData );
                if( onSelectionManageCallBack != null ) 
                {
                    onSelectionManageCallBack( oNewData );
                }
            }
            else
            {
                // When a different object is pressed than last time, the previous one first gets
                // LostFocus and then the new one gets its event. Pressing the same object again
                // sends no LostFocus.
                if( _previousObject != _currObject )
                {
                    if( _previousObject != null )
                    {
                        SelectionData oLostFocusData = new SelectionData( this, this.GetComponent<Camera>(), EState.LostFocus , _overObject );
                        _previousObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( oLostFocusData );
                        if( onSelectionManageCallBack != null ) 
                        {
                            onSelectionManageCallBack( oLostFocusData );
                        }
                    }
                    _previousObject = _currObject;
                }
                _currObject.GetComponent<syvelinSelectable>().syvelinOnSelctionManager( oNewData );
                if( onSelectionManageCallBack != null ) 
                {
                    onSelectionManageCallBack( oNewData );
                }
            }
        }
    }
}
