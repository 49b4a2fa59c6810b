/*
 * Turns touch input on one selected GameObject into orbit, zoom and pan moves of a camera around
 * an interest point, and reports start, end, taps and gestures through optional callbacks. Parse
 * is called per selection event and reads the touch count from syvelinHIDManager. With one finger,
 * a drag that leaves the pixel tolerance box either fires one directional gesture or orbits. With
 * two fingers, whichever tolerance is left first locks the contact into zoom or pan. _eAction and
 * _lastTouchCount persist between calls, so a change in finger count restarts detection.
 */
using UnityEngine;

using syvelin.Unity;

public class syvelinPerspectiveCameraManipulatorCallbacks
{
	public enum EAction
	{
		Nothing = 0,
		Gesture,
		Orbit,
		Zoom,
		Pan,
	}
	
	public enum EDirection
	{
		Unknown = 0,
		Up,
		Down,
		Right,
		Left,
	}
	
	public delegate void syvelinOnGestureCallback( syvelinPerspectiveCameraManipulatorCallbacks sender, EDirection eDirection, Vector2 direction );
	public delegate void syvelinOnStartCallback( syvelinPerspectiveCameraManipulatorCallbacks sender );
	public delegate void syvelinOnEndCallback( syvelinPerspectiveCameraManipulatorCallbacks sender );
	public delegate void syvelinOnTapCallback( syvelinPerspectiveCameraManipulatorCallbacks sender, int count );
	public delegate void syvelinOnManipulateCallback( syvelinPerspectiveCameraManipulatorCallbacks sender, EAction eAction );
	
	private syvelinOnGestureCallback        _onGestureCallback         = null;
	private syvelinOnStartCallback          _onStartCallback           = null;
	private syvelinOnEndCallback            _onEndCallback             = null;
    private syvelinOnTapCallback            _onTapCallback             = null;
    private syvelinOnManipulateCallback     _onManipulateCallback      = null;

	private GameObject                  _object                    = null;
    private Camera                      _camera                    = null;
	/// <summary>
	/// Point the camera orbits around and zooms toward; panning moves it along with the camera.
	/// </summary>
	private Vector3                     _interest                  = Vector3.zero;
	private float                       _horizontalSpeed           = 200.0f;
	private float                       _verticalSpeed             = 200.0f;
	private float                       _zoomSpeed                 = 0.005f;
	private float                       _minDistance               = 1.0f;
	private float                       _maxDistance               = 10.0f;
	private float                       _distance                  = 0;
	/// <summary>
	/// Distance remapped from the min-to-max range into 0.2 to 1, so orbit and pan slow down as the
	/// camera nears the interest point.
	/// </summary>
	private float                       _norDistance               = 0;
	private float                       _deltaZoom                 = 0;
	private Vector2                     _deltaPan                  = Vector2.zero;
	private Vector2                     _deltaOrbit                = Vector2.zero;
	private syvelinPixelTolerance           _pixelTolerance            = null;
	private syvelinPixelTolerance           _pixelTolerancePan         = null;
	private float                       _verticalPanSpeed          = 10.0f;
	private float                       _horizontalPanSpeed        = 10.0f;
	private Quaternion                  _rotResetPose              = Quaternion.identity;
	private Vector3                     _posResetPose              = Vector3.zero;
	private Vector3                     _posInterestResetPose      = Vector3.zero;
	/// <summary>
	/// Touch count seen by the previous Parse call; a different count marks the start of a new one-
	/// or two-finger contact.
	/// </summary>
	private int                         _lastTouchCount            = 0;
	
	private Vector2                     _lastDeltaSize             = Vector2.zero;
	private Vector2                     _lastDeltaPan              = Vector2.zero;
	private EAction                     _eAction                   = EAction.Nothing;

    public syvelinOnGestureCallback onGestureCallback { get { return _onGestureCallback; } set { _onGestureCallback = value; } }
    public syvelinOnStartCallback onStartCallback { get { return _onStartCallback; } set { _onStartCallback = value; } }
    public syvelinOnEndCallback onEndCallback { get { return _onEndCallback; } set { _onEndCallback = value; } }
    public syvelinOnTapCallback onTapCallback { get { return _onTapCallback; } set { _onTapCallback = value; } }
    public syvelinOnManipulateCallback onManipulateCallback { get { return _onManipulateCallback; } set { _onManipulateCallback = value; } }

	public GameObject gameObject { get { return _object; } }
    public Camera camera { get { return _camera; } }
    public Vector3 interest { get { return _interest; } set { _interest = value; } }
	public float horizontalSpeed { get { return _horizontalSpeed; } set { _horizontalSpeed = value; } }
	public float verticalSpeed { get { return _verticalSpeed; } set { _verticalSpeed = value; } }
	public float zoomSpeed { get { return _zoomSpeed; } set { _zoomSpeed = value; } }
	public float minDistance { get { return _minDistance; } set { _minDistance = value; } }
	public float maxDistance { get { return _maxDistance; } set { _maxDistance = value; } }
	public float distance { get { return _distance; } }
	public float deltaZoom { get { return _deltaZoom; } }
	public Vector2 deltaPan { get { return _deltaPan; } }
	public Vector2 deltaOrbit { get { return _deltaOrbit; } }
	public float verticalPanSpeed { get { return _verticalPanSpeed; } set { _verticalPanSpeed = value; } }
	public float horizontalPanSpeed { get { return _horizontalPanSpeed; } set { _horizontalPanSpeed = value; } }

	public Quaternion resetPoseRotation { get { return _rotResetPose; } }
	public Vector3 resetPosePosition { get { return _posResetPose; } }
	public Vector3 resetInterestPosePosition { get { return _posInterestResetPose; } }

	/// <summary>
	/// Snapshot of camera rotation, camera position and interest for ResetPose. Before any store,
	/// ResetPose applies the identity rotation and zero positions.
	/// </summary>
	public void StoreCurrentPose( )
	{
		_rotResetPose = _camera.transform.rotation;
		_posResetPose = _camera.transform.position;
		_posInterestResetPose = _interest;
	}
	
	public void ResetPose( )
	{
		_camera.transform.rotation = _rotResetPose;
		_camera.transform.position = _posResetPose;
		_interest = _posInterestResetPose;
	}
	
	public syvelinPerspectiveCameraManipulatorCallbacks( GameObject oObj, Camera oCam )
	{
		_pixelTolerance = new syvelinPixelTolerance( );
		_pixelTolerancePan = new syvelinPixelTolerance( );
		_object = oObj;
        _camera = oCam;
	}
	
	public void Parse( syvelinSelectionManager.SelectionData oData )
	{
		// Release is reported before the selection check, so onEnd fires even while another object
		// is selected.
		if( oData.eState == syvelinSelectionManager.EState.Up )
			onEnd( );
		
		if( oData.selectionManager.syvelinCurrentObject == _object )
		{
			switch( syvelinHIDManager.touchCount )
			{
				case 1:
					// First one-finger frame: clears earlier motion, anchors the tolerance at the
					// touch point, then reports start and the tap count.
					if( _lastTouchCount != 1 )
					{
						_lastDeltaSize = Vector2.zero;
						_deltaOrbit = Vector2.zero;
						_eAction = EAction.Nothing;
						
						_pixelTolerance.Init( syvelinHIDManager.position );
						
						onStart( );
						
						onTap( syvelinHIDManager.tapCount );
					}
					
					_pixelTolerance.Update( syvelinHIDManager.position );
					// Once the finger leaves the tolerance box, the exit time decides the action.
					// An exit at the same Time.time as Init (elapsed zero) fires a single gesture,
					// latched by _eAction; any later exit orbits on every following call.
					if( _pixelTolerance.toleranceExit > 0 )
					{
						if( _pixelTolerance.toleranceExitTime <= 0 )
						{
							if( _eAction != EAction.Gesture )
							{
								_eAction = EAction.Gesture;
								onGesture( _computeGesture( syvelinHIDManager.deltaPosition.normalized ), syvelinHIDManager.deltaPosition.normalized );
							}
						}
						else
						{
							_computeDistance( );
							
							// Orbit angles in degrees come from the fraction of the screen
							// crossed: a 100 px horizontal move on a 1000 px wide screen, with
							// speed 200 and factor 0.5, gives 0.1 * 200 * 0.5 = 10 degrees about
							// world up through the interest point.
							_deltaOrbit.x = (float)syvelinHIDManager.deltaPosition.x / syvelinSystem.width;
							_deltaOrbit.y = (float)syvelinHIDManager.deltaPosition.y / syvelinSystem.height;
							
							_deltaOrbit.x *= ( _verticalSpeed * _norDistance );
							_deltaOrbit.y *= ( _horizontalSpeed * -_norDistance );
							
							_camera.transform.RotateAround( _interest, Vector3.up, _deltaOrbit.x );
							_camera.transform.RotateAround( _interest, _camera.transform.right, _deltaOrbit.y );
							
							onOrbit( );
						}
					}
				break;
				
				case 2:
					_computeDistance( );
					
					// The midpoint of the two touches drives pan and the vector between them
					// drives zoom. Input.touches is read directly, so it must hold at least two
					// touches.
					Vector2 pan = Vector2.Lerp( Input.touches[0].position, Input.touches[1].position, 0.5f );
					Vector2 size = Input.touches[0].position - Input.touches[1].position;

					if( _lastTouchCount != 2 )
					{
						_lastDeltaPan = pan;
						_lastDeltaSize = size;

						_eAction = EAction.Nothing;
						
						_pixelTolerance.Init( Vector2.zero );
						_pixelTolerancePan.Init( pan );
						
						onManipulate( );
					}
					
					switch( _eAction )
					{
						case EAction.Nothing:
							_pixelTolerance.Update( _lastDeltaSize - size );
							_pixelTolerancePan.Update( pan );

							// Zoom is tested first, so if both tolerances are left in the same
							// call the contact becomes a zoom. Storing the current span or
							// midpoint at the switch drops the motion made before the lock, so the
							// first step does not jump.
							if( _pixelTolerance.toleranceExit > 0 )
							{
								_eAction = EAction.Zoom;
								_lastDeltaSize = size;
							}
							else if( _pixelTolerancePan.toleranceExit > 0 )
							{
								_eAction = EAction.Pan;
								_lastDeltaPan = pan;
							}
							break;
							
						case EAction.Zoom:
							// Positive when the fingers pinch together. The step is scaled by the
							// current distance and negated: deltaZoom 20, distance 5 and zoomSpeed
							// 0.005 move the camera 0.5 units backward along its forward axis.
							_deltaZoom = _lastDeltaSize.magnitude - size.magnitude;
							
							if( _deltaZoom != 0 )
							{
								_lastDeltaSize = size;
								
								Vector3 forward = _camera.transform.forward;
								Vector3 trans = forward * _deltaZoom * _distance * -_zoomSpeed;
								_camera.transform.localPosition += trans;
								
								
								_computeDistance( );
								
								// Too close or too far snaps the camera onto the limit along its
								// forward axis from the interest point.
								if( _distance < _minDistance )
								{
									_camera.transform.position = _interest + ( _camera.transform.forward * -_minDistance );
									_distance = _minDistance;
								}
								else if( _distance > _maxDistance )
								{
									_camera.transform.position = _interest + ( _camera.transform.forward * -_maxDistance );
									_computeDistance( );
								}
								
								onZoom( );
							}
							break;
							
						case EAction.Pan:

							// Previous midpoint minus current, so the camera moves opposite to the
							// fingers: a 50 px move right on a 1000 px screen, with speed 10 and
							// factor 1, gives a panX of -0.5.
							_deltaPan = _lastDeltaPan - pan;
 
                            if (_deltaPan != Vector2.zero)
                            {
                                _lastDeltaPan = pan;

                                float panX = _deltaPan.x / syvelinSystem.width;
                                float panY = _deltaPan.y / syvelinSystem.height;

                                panX *= (_verticalPanSpeed * _norDistance);
                                panY *= (_horizontalPanSpeed * _norDistance);
                                
                                // Translate uses camera-local axes, so _interest is shifted by
                                // the same offset converted to world space.
                                _camera.transform.Translate(panX, panY, 0f);
                                
                                _interest += _camera.transform.TransformDirection(new Vector3(panX, panY, 0f));
                                
                                onPan();
                            }
                            break;
					}
				break;
			}
		}
		
		// Updated on every call, even while another object is selected, so coming back to this
		// object with the same finger count skips the start steps.
		_lastTouchCount = syvelinHIDManager.touchCount;
	}
	
	private void _computeDistance( )
	{
		_distance = (_camera.transform.position - _interest).magnitude;
		// Lerp clamps its parameter, so distances outside the range map to 0.2 or 1: with limits 1
		// and 10, a distance of 5.5 gives 0.5 and then 0.6.
		_norDistance = ( _distance - _minDistance ) / ( _maxDistance - _minDistance );
		_norDistance = Mathf.Lerp( 0.2f, 1.0f, _norDistance );
	}
	
	private EDirection _computeGesture( Vector2 direction )
	{
		EDirection ret = EDirection.Unknown;
		
		// Picks the axis with the largest dot product. The strict comparison breaks ties in the
		// order Up, Down, Right, Left, so a zero vector yields Up; (0.6, -0.8) gives Down at 0.8.
		float fDotUp = Vector2.Dot( Vector2.up, direction );
		float fDotDown = Vector2.Dot( -Vector2.up, direction );
		float fDotRight = Vector2.Dot( Vector2.right, direction );
		float fDotLeft = Vector2.Dot( -Vector2.right, direction );
		
		float fMax = -float.MaxValue;
		if( fDotUp > fMax )
		{
			fMax = fDotUp;
			ret = EDirection.Up;
		}
		if( fDotDown > fMax )
		{
			fMax = fDotDown;
			ret = EDirection.Down;
		}
		if( fDotRight > fMax )
		{
			fMax = fDotRight;
			ret = EDirection.Right;
		}
		if( fDotLeft > fMax )
		{
			fMax = fDotLeft;
			ret = EDirection.Left;
		}

		return ret;
	}
    
    private void onEnd()
    {
        if (_onEndCallback != null)
            _onEndCallback(this);
    }
    
    private void onStart()
    {
        if (_onStartCallback != null)
            _onStartCallback(this);
    }
    
    private void onManipulate()
    {
    }
            
    private void onOrbit()
    {
        if (_onManipulateCallback != null)
            _onManipulateCallback(this, EAction.Orbit);
    }
    
    private void onZoom()
    {
    }
    
    private void onPan()
    {
    }
    
    private void onTap(int count)
    {
        if (_onTapCallback != null)
            _onTapCallback(this, count);
    }

    private void onGesture(EDirection eDirection, Vector2 direction)
    {
        if (_onGestureCallback != null)
            _onGestureCallback(this, eDirection, direction);
    }
}
