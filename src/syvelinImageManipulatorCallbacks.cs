/*
 * Turns pointer input into proposed moves and scales for one object and hands them to callbacks
 * instead of writing the transform. Init supplies the transform, and then Parse runs each frame
 * with selection data: one pointer moves the object, while two touches, or the left and right
 * mouse buttons together, scale it. Any change in pointer count restarts the gesture. A gesture
 * starts only once a pixel tolerance tracker reports exit; its begin step snapshots the transform,
 * and its update steps derive new values from that snapshot. When pointers lift after a begin, the
 * stop callback receives the last values.
 */
using UnityEngine;

///<summary>
///collecter for touch point
///</summary>
public class syvelinImageManipulatorCallbacks
{
	///<summary>
	///ImageManipulator callback delegate function
	///</summary>
	public delegate void syvelinImageManipulatorOnMoveCallback(syvelinImageManipulatorCallbacks sender, Vector3 position);
	
	///<summary>
	///ImageManipulator callback delegate function
	///</summary>
	public delegate void syvelinImageManipulatorOnTransformCallback(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
	
	///<summary>
	///ImageManipulator callback delegate function
	///</summary>
	public delegate void syvelinImageManipulatorOnStopCallback(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
	
	///<summary>
	///ImageManipulator callback delegate function
	///</summary>
	public delegate void syvelinImageManipulatorOnStartCallback(syvelinImageManipulatorCallbacks sender, Vector3 localScale, Quaternion rot, Vector3 position);
	
	///<summary>
	///ImageManipulator callbacks
	///</summary>
	private syvelinImageManipulatorOnMoveCallback _onMoveCallback;
	/// <summary>
	/// Start-move and start-transform share one delegate type but are stored and fired separately,
	/// by on_begin_move and by the two transform begin steps.
	/// </summary>
	private syvelinImageManipulatorOnTransformCallback _onTransformCallback;
	private syvelinImageManipulatorOnStopCallback _onStopCallback;
	private syvelinImageManipulatorOnStartCallback _onStartMoveCallback;
	private syvelinImageManipulatorOnStartCallback _onStartTransformCallback;
	
	public syvelinImageManipulatorOnMoveCallback onMoveCallback { get { return _onMoveCallback; } set { _onMoveCallback = value; } }
	public syvelinImageManipulatorOnTransformCallback onTransformCallback { get { return _onTransformCallback; } set { _onTransformCallback = value; } }
	public syvelinImageManipulatorOnStopCallback onStopCallback { get { return _onStopCallback; } set { _onStopCallback = value; } }
	public syvelinImageManipulatorOnStartCallback onStartMoveCallback { get { return _onStartMoveCallback; } set { _onStartMoveCallback = value; } }
	public syvelinImageManipulatorOnStartCallback onStartTransformCallback { get { return _onStartTransformCallback; } set { _onStartTransformCallback = value; } }
	
	/// <summary>
	/// Tracker 0 follows the single pointer or the two-touch midpoint. Tracker 1 follows the vector
	/// between two touches, so a pinch that keeps its midpoint still can still start a transform.
	/// </summary>
	private syvelinPixelTolerance m_pixelTolerance0 = new syvelinPixelTolerance();
	private syvelinPixelTolerance m_pixelTolerance1 = new syvelinPixelTolerance();
	
	public syvelinPixelTolerance pixelTolerance{get{return m_pixelTolerance0;}}
	public bool isWorking{get{return (m_pixelTolerance0.toleranceExit != 0 || m_pixelTolerance1.toleranceExit != 0);}}
	
	private Vector3 _maxSize = new Vector3(2.0f, 2.0f, 2.0f);
	private Vector3 _minSize = new Vector3(1.0f, 1.0f, 1.0f);
	
	public Vector3 maxSize {get {return _maxSize;} set {_maxSize = value;}}
	public Vector3 minSize {get {return _minSize;} set {_minSize = value;}}
	
	private Transform m_transform;
	private Camera m_oCamera;
	
	/// <summary>
	/// Pointer count from the previous Parse. Any change re-inits the trackers and arms a new
	/// begin, and Reset zeroes it so the next frame with a pointer down counts as a change.
	/// </summary>
	private int m_lastTouchCount;
	private bool m_bUpdated;
	
	private Vector3 m_lastScale;
	private Quaternion m_lastRotation;
	private Vector3 m_lastPosition;
	
	/// <summary>
	/// True until a gesture passes its tolerance; the first passing frame runs the begin step and
	/// clears it, and later frames run the update step.
	/// </summary>
	private bool m_bFirstUpdate = true;
	
	private Vector3 m_position = Vector3.zero;
	private Vector3 m_scale = Vector3.zero;
	private Quaternion m_rot = Quaternion.identity;
	private Vector3 m_v0 = Vector3.zero;
	private Vector3 m_v1 = Vector3.zero;
	private Vector3 m_vDelta = Vector3.zero;
	private Vector3 m_vAverage = Vector3.zero;
	
	public void Init(GameObject oObj)
	{
		m_transform = oObj.transform;
	}
	
	public void Reset()
	{
		m_lastTouchCount = 0;
	}
	
	public void Parse(syvelinSelectionManager.SelectionData oData)
    {
    	if(oData.eState == syvelinSelectionManager.EState.LostFocus) return;
    	
    	// A gesture has begun and HID reports no touches, so the stop callback gets the last
    	// proposed values once and the next gesture is re-armed.
    	if(syvelinHIDManager.touchCount == 0 && m_bFirstUpdate == false)
    	{
			if(syvelin.Unity.syvelinSystem.isTouch == true)
				on_update_end_transform_by_mouse();
			else
				on_update_end_transform_by_mouse();
			m_bFirstUpdate = true;
		}
    	
    	m_oCamera = oData.camera;
    	
    	int iTouchCount = 0;
		if(syvelin.Unity.syvelinSystem.isTouch == true)
		{
	    	iTouchCount = syvelinHIDManager.touchCount;
	    	switch(iTouchCount)
	    	{
	    		case 1:
	    			if(m_lastTouchCount != iTouchCount)
	    			{
	    				m_bFirstUpdate = true;
	    				m_pixelTolerance0.Init(syvelinHIDManager.position);
	    				m_pixelTolerance1.Init(syvelinHIDManager.position);
	    			}
	    			m_pixelTolerance0.Update(syvelinHIDManager.position);
	    			if(m_pixelTolerance0.toleranceExit != 0)
	    			{
	    				if(m_bFirstUpdate == true)
	    				{
	    					m_bFirstUpdate = false;
	    					on_begin_move();
	    				}
	    				else
	    					on_update_move();
	    			}
	    			break;
	    		case 2:
	    			// Midpoint and separation of the two touches in screen pixels, each tracked
	    			// against its own starting value.
	    			Vector2 v0 = Vector2.Lerp(Input.touches[0].position, Input.touches[1].position, 0.5f);
	    			Vector2 v1 = Input.touches[1].position - Input.touches[0].position;
	    			if(m_lastTouchCount != iTouchCount)
	    			{
	    				m_bFirstUpdate = true;
	    				m_pixelTolerance0.Init(v0);
	    				// Copies tracker 0's range before Init so both trackers use the same
	    				// threshold.
	    				m_pixelTolerance1.pixelToleranceRange = m_pixelTolerance0.pixelToleranceRange;
	    				m_pixelTolerance1.Init(v1);
	    			}
	    			m_pixelTolerance0.Update(v0);
	    			m_pixelTolerance1.Update(v1);
	    			if(m_pixelTolerance0.toleranceExit != 0 || m_pixelTolerance1.toleranceExit != 0)
	    			{
	    				if(m_bFirstUpdate == true)
	    				{
	    					m_bFirstUpdate = false;
	    					on_begin_trasform();
	    				}
	    				else
	    					on_update_transform();
	    			}
	    			break;
	    	}
	    }
	    else
	    {
	    	iTouchCount = syvelinHIDManager.touchCount;
	    	// In mouse mode the right button adds one: the right button alone counts as 1 and
	    	// drags like a move, while left together with right counts as 2 and scales.
	    	if(Input.GetMouseButton(1) == true)
	    		iTouchCount += 1;
	    	
	    	switch(iTouchCount)
	    	{
	    		case 1:
	    			if(m_lastTouchCount != iTouchCount)
	    			{
	    				m_bFirstUpdate = true;
	    				m_pixelTolerance0.Init(syvelinHIDManager.position);
	    				m_pixelTolerance1.Init(syvelinHIDManager.position);
	    			}
	    			m_pixelTolerance0.Update(syvelinHIDManager.position);
	    			if(m_pixelTolerance0.toleranceExit != 0)
	    			{
	    				if(m_bFirstUpdate == true)
	    				{
	    					m_bFirstUpdate = false;
	    					on_begin_move();
	    				}
	    				else
	    					on_update_move();
	    			}
	    			break;
				case 2:
	    			if(m_lastTouchCount != iTouchCount)
	    			{
	    				m_bFirstUpdate = true;
	    				m_pixelTolerance0.Init(syvelinHIDManager.position);
	    				m_pixelTolerance1.Init(syvelinHIDManager.position);
	    			}
	    			m_pixelTolerance0.Update(syvelinHIDManager.position);
	    			if(m_pixelTolerance0.toleranceExit != 0)
	    			{
	    				if(m_bFirstUpdate == true)
	    				{
	    					m_bFirstUpdate = false;
	    					on_begin_trasform_by_mouse();
	    				}
	    				else
	    					on_update_transform_by_mouse();
	    			}
	    			break;
	    	}
	    }
    	m_lastTouchCount = iTouchCount;
	}
	
	private void on_begin_move()
	{
    	m_scale = m_transform.localScale;
    	m_rot = m_transform.rotation;
    	m_position = m_transform.position;
    	// Offset from the object to the grab point on the near plane; updates subtract it so the
    	// object keeps that offset under the pointer. For example, object at (0,0,1) and grab at
    	// (1,0,1) with the pointer now at (3,0,1) gives (2,0,1).
    	m_v0 = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane)) - m_position;
    	
    	if(_onStartMoveCallback != null)
    		_onStartMoveCallback.Invoke(this, m_scale, m_rot, m_position);
	}
	
	private void on_update_move()
	{
		m_bUpdated = true;
    	m_lastScale = m_transform.localScale;
    	m_lastRotation = m_transform.rotation;
    	// Only the position is derived; scale and rotation pass through from the current
    	// transform.
    	m_lastPosition = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane)) - m_v0;
    	
    	if(_onMoveCallback != null)
    		_onMoveCallback.Invoke(this, m_lastPosition);
	}
	
	private void on_begin_trasform()
	{
    	m_scale = m_transform.localScale;
    	m_rot = m_transform.rotation;
    	m_position = m_transform.position;
    	m_v0 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, m_oCamera.nearClipPlane));
    	m_v1 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, m_oCamera.nearClipPlane));
    	// Starting world-space separation and midpoint, which each update compares against.
    	m_vDelta = m_v1 - m_v0;
    	m_vAverage = Vector3.Lerp(m_v0, m_v1, 0.5f);
    	
    	if(_onStartTransformCallback != null)
    		_onStartTransformCallback.Invoke(this, m_scale, m_rot, m_position);
	}
	
	private void on_update_transform()
	{
		m_bUpdated = true;
    	Vector3 v0 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, m_oCamera.nearClipPlane));
    	Vector3 v1 = m_oCamera.ScreenToWorldPoint(new Vector3(Input.touches[1].position.x, Input.touches[1].position.y, m_oCamera.nearClipPlane));
    	Vector3 v0v1 = v1 - v0;
    	Vector3 vAverage = Vector3.Lerp(v0, v1, 0.5f);
    	
    	// Ratio of the current separation to the starting one: touches 0.1 apart at begin and 0.2
    	// apart now give 2, which doubles the starting scale.
    	float fScale = v0v1.magnitude / m_vDelta.magnitude;
    	Vector3 vScale = m_scale * fScale;
    	
    	// Rotation stays at its begin value, so turning the touches does not rotate the object.
    	m_lastRotation = m_rot;
    	
    	// Scales the object's offset from the starting midpoint and re-anchors it at the current
    	// midpoint. Object at x 1, midpoint at 0, factor 2 and the midpoint moved to 0.5 give x
    	// 2.5.
    	Vector3 vPos = m_position - m_vAverage;
		Vector3 vNewPos = vAverage + vPos * fScale;
		m_lastScale = vScale;
		m_lastPosition = vNewPos;
    	
    	if(_onTransformCallback != null)
    		_onTransformCallback.Invoke(this, vScale, m_lastRotation, vNewPos);
	}
	
    private void on_begin_trasform_by_mouse()
    {
    	m_scale = m_transform.localScale;
    	m_rot = m_transform.rotation;
    	m_position = m_transform.position;
    	Vector3 v0 = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane);
    	m_v0 = m_oCamera.ScreenToWorldPoint(v0);
    	// Offset from the grab point to the object; updates push the position along it in
    	// proportion to the drag.
    	m_vDelta = m_position - m_v0;
    	
    	if(_onStartTransformCallback != null)
    		_onStartTransformCallback.Invoke(this, m_scale, m_rot, m_position);
    }
    
    private void on_update_transform_by_mouse()
    {
    	m_bUpdated = true;
    	Vector3 v0 = new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane);
    	Vector3 v1 = m_oCamera.ScreenToWorldPoint(v0) - m_v0;
    	
    	// A downward drag along world up becomes a positive factor. Dragging 0.2 units down gives
    	// 0.2, which grows the scale by 20% and moves the object 0.2 of the offset away from the
    	// grab point; a factor of -1 gives zero scale.
    	float f0 = -Vector3.Dot(Vector3.up, v1);
    	m_lastScale = m_scale + m_scale * f0;
    	
    	m_lastRotation = m_rot;
    	
    	m_lastPosition = m_position + m_vDelta * f0;
    	
    	if(_onTransformCallback != null)
    		_onTransformCallback.Invoke(this, m_lastScale, m_lastRotation, m_lastPosition);
    }
    
    private void on_update_end_transform_by_mouse()
    {
    	// Reports the values stored by the last update step, not the live transform.
    	if(_onStopCallback != null)
    		_onStopCallback.Invoke(this, m_lastScale, m_lastRotation, m_lastPosition);
    }
};
