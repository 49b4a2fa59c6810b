/*
 * Classifies a pointer stroke as an up, down, left or right swipe and passes the result to a
 * callback. ParseBegin stores the camera and the start point projected onto the near clip plane.
 * ParseMove appends each later point with its segment direction and heading rotation once the
 * pointer has left the pixel tolerance, and ParseEnd classifies the net displacement from the
 * first to the last point. ParseBegin must run before the other two, which use its camera, and
 * Invalidate silences the callback for the current stroke.
 */
using System.Collections.Generic;
using UnityEngine;

///<summary>
///collecter for touch point
///</summary>
public class syvelinGestureCallbacks
{
	///<summary>
	///touch gesture callback
	///void OnGestureCallback (syvelinGestureCallbacks sender, syvelinGestureCallbacks.EGesture eGesture)
	///</summary>
	public delegate void syvelinGestureOnGestureCallback(syvelinGestureCallbacks sender, EGesture eGesture);
	
    ///<summary>
    ///call back functions for count
    ///</summary>
	private syvelinGestureOnGestureCallback m_onGestureCallback;
	
	///<summary>
	///meta data of gesture
	///</summary>
	public enum EGesture
	{
		Unknown = 0,
	
		Up,
		Down,
		Right,
		Left,
	}
	
	public syvelinGestureOnGestureCallback onGestureCallback { get { return m_onGestureCallback; } set { m_onGestureCallback = value; } }
	public Vector3 direction { get { return m_v3Direction; } }
	public float angleTolerance {get {return m_fAngleTolerance;} set {m_fAngleTolerance = value;}}
	/// <summary>
	/// Seconds spent outside the pixel tolerance; ParseBegin zeroes it, and any move that is still
	/// inside the tolerance resets it to zero.
	/// </summary>
	public float duration { get { return m_gestureDuration; } }
	
	private Vector3 m_v3Direction = Vector3.zero;
    private float m_fAngleTolerance = 45.0f;

	private float m_gestureDuration;
	private syvelinPixelTolerance m_pixelTolerance = new syvelinPixelTolerance();

	
    private List<Vector3> m_aPositions = new List<Vector3>();
    private List<Vector3> m_aDirections = new List<Vector3>();
    private List<Quaternion> m_aRotation = new List<Quaternion>();
    /// <summary>
    /// Indices of points where the heading turned by at least angleTolerance degrees from the
    /// previous segment.
    /// </summary>
    private List<int> m_aIndices = new List<int>();
    

    private Camera m_oCamera;
    
    /// <summary>
    /// Set by Invalidate and cleared by ParseBegin; while it is set the stroke is still classified
    /// and direction is updated, but no callback fires.
    /// </summary>
    private bool m_bInvalidate;
    
    public void Invalidate()
    {
    	m_bInvalidate = true;
    }
    
	public void ParseBegin(syvelinSelectionManager.SelectionData oData)
    {
    	m_bInvalidate = false;
		
    	m_gestureDuration = 0.0f;
		m_oCamera = oData.camera;
		
    	m_v3Direction = Vector3.zero;
		Vector3 o0 = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane));
        m_aPositions.Add(o0);
        m_aDirections.Add(Vector3.zero);
        m_aRotation.Add(Quaternion.identity);

		m_pixelTolerance.Init(syvelinHIDManager.position);
    }
    
    public void ParseMove(syvelinSelectionManager.SelectionData oData)
    {
		m_pixelTolerance.Update(syvelinHIDManager.position);
		if(m_pixelTolerance.toleranceExit == 0)
		{
			m_gestureDuration = 0.0f;
			return;
		}
		m_gestureDuration += Time.deltaTime;
		
		Vector3 o0 = m_oCamera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, m_oCamera.nearClipPlane));
    	Vector3 o0Prev = m_aPositions[m_aPositions.Count - 1];
    	Vector3 v0Dir = o0 - o0Prev;
    	// Forward stays on the camera's view axis and up follows the segment, so successive
    	// rotations differ only by how far the stroke turned within the view plane.
    	Quaternion o0Rot = Quaternion.LookRotation(m_oCamera.transform.forward, v0Dir);
    	
        if(m_aRotation.Count > 0 && Quaternion.Angle(m_aRotation[m_aRotation.Count - 1], o0Rot) >= m_fAngleTolerance)
        	if(m_aRotation.Count >= 2)
        		m_aIndices.Add(m_aRotation.Count - 2);
        
        m_aPositions.Add(o0);
        m_aDirections.Add(v0Dir);
        m_aRotation.Add(o0Rot);
    }
    
    public void ParseEnd(syvelinSelectionManager.SelectionData oData)
    {
		if(m_pixelTolerance.toleranceExit == 0)
		{
			m_aPositions.Clear();
			m_aDirections.Clear();
			m_aRotation.Clear();
			m_aIndices.Clear();
	    	return;
		}
		if(m_aPositions.Count < 2) return;
		
		// Drops the leading zero direction and identity rotation and repeats the last entry, so
		// each index holds the segment leaving that point and both lists stay as long as the
		// position list.
		m_aDirections.RemoveAt(0);
		m_aDirections.Add(m_aDirections[m_aDirections.Count - 1]);
		m_aRotation.RemoveAt(0);
		m_aRotation.Add(m_aRotation[m_aRotation.Count - 1]);
		
    	compute_gesture();
    	
		m_aPositions.Clear();
		m_aDirections.Clear();
		m_aRotation.Clear();
		m_aIndices.Clear();
    }

    private void compute_gesture()
    {
    	EGesture eGesture = EGesture.Unknown;
    	
    	int iPointCount = m_aIndices.Count;
    	m_v3Direction = m_aPositions[m_aPositions.Count - 1] - m_aPositions[0];
    	
    	Vector3 v0 = m_v3Direction.normalized;
    	// Worked cases on the normalized net displacement: right (1,0,0) gives f0 = f1 = -π/4,
    	// Atan2 = -3π/4 and an angle of π/4, so Right; up (0,1,0) gives 7π/4, left gives 5π/4 and
    	// down gives 3π/4.
    	float fAngleUp = Mathf.PI * -0.25f;
    	float fAngleDown = Mathf.PI * 0.25f;
    	Vector3 v0Up = new Vector3(fAngleUp, fAngleDown, 0);
    	Vector3 v0Down = new Vector3(fAngleUp, fAngleUp, 0);
    	
    	float f0 = Vector3.Dot(v0Up, v0);
    	float f1 = Vector3.Dot(v0Down, v0);
    	// Atan2 lies in [-π, π], so the angle lies in [0, 2π]. An exact up-right diagonal makes f0
    	// zero with f1 negative, which gives 2π and leaves Unknown. Zero displacement normalizes
    	// to zero, Atan2(0,0) is 0, and the result is Left.
    	float fAngle = Mathf.PI + Mathf.Atan2(f0, f1);
    	if(fAngle >= 0.0f && fAngle < Mathf.PI * 0.5f) eGesture = EGesture.Right;
    	else if(fAngle >= Mathf.PI * 0.5f && fAngle < Mathf.PI) eGesture = EGesture.Down;
    	else if(fAngle >= Mathf.PI && fAngle < Mathf.PI * 1.5f) eGesture = EGesture.Left;
    	else if(fAngle >= Mathf.PI * 1.5f && fAngle < Mathf.PI * 2.0f) eGesture = EGesture.Up;
    	
    	if(m_onGestureCallback != null && !m_bInvalidate)
    		m_onGestureCallback.Invoke(this, eGesture);
    }
}
