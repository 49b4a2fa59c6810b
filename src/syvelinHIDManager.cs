using syvelin.Unity;

using UnityEngine;

///<summary>
///collecter for touch point
///</summary>
public class syvelinHIDManager : MonoBehaviour {
	///<summary>
	///HID idle callback delegate function
	///</summary>
	public delegate void syvelinOnIdleCallback(syvelinHIDManager sender, bool isIdle);

	///<summary>
	///multi touch input is possible or not
	///</summary>
	public static bool multiTouchEnabled { get { return Input.multiTouchEnabled; } }

	///<summary>
	///touch key count
	///</summary>
	public static int touchCount { get { return _touchCount; } }

	///<summary>
	///touch key id array
	///</summary>
	public static int[] touchIDs { get { return _fingersID; } }

	///<summary>
	///touch key id array
	///</summary>
	public static int[] lastTouchIDs { get { return _lastFingersID; } }

    private static int[] _lastFingersID = null;
    private static int[] _fingersID = null;

    /// <summary>
    /// Touches beyond this many are ignored; the finger id arrays are sized to it.
    /// </summary>
    private static int _touchCountMax = 10;

	///<summary>
	///touch key count
	///</summary>
    private static int _touchCount = -1;

	///<summary>
	///tap count of touch or mouse button click
	///</summary>
	public static int tapCount { get { return _tapCount; } }
    
	///<summary>
	///first touch key state
	///</summary>
    private static TouchPhase _phase = TouchPhase.Canceled;

	///<summary>
	///first touch key position
	///</summary>
	public static Vector2 position { get { return _position; } }

	///<summary>
	///first touch key position of last update
	///</summary>
    private static Vector2 _lastPosition = Vector2.zero;

	///<summary>
	///first touch key position
	///</summary>
    private static Vector2 _position = Vector2.zero;
    
	///<summary>
	///first touch key delta position
	///</summary>
	public static Vector2 deltaPosition { get { return _deltaPosition; } }

	///<summary>
	///first touch key delta position
	///</summary>
    private static Vector2 _deltaPosition = Vector2.zero;

	///<summary>
	///first touch key speed;
	///</summary>
    private static Vector2 _speed = Vector2.zero;

	///<summary>
	///when no input from last update
	///</summary>
    private static bool _noInputFromLastUpdate = true;

	///<summary>
	///spent time from last update 
	///</summary>
	public static float deltaTime { get { return _deltaTime; } }

	///<summary>
	///first touch key delta time
	///</summary>
    private static float _deltaTime = 0.0f;

	///<summary>
	///previous zoom scale
	///</summary>
    private static float _prevZoom = 0.0f;
    
	///<summary>
	///delta zoom scale
	///</summary>
	public static float deltaZoom { get { return _deltaZoom; } }

	///<summary>
	///delta zoom scale
	///</summary>
    private static float _deltaZoom = 0.0f;

	///<summary>
	///offset zoom scale
	///</summary>
    private static float _offsetZoom = 0.0f;

	///<summary>
	///touch tap count
	///</summary>
    private static int _tapCount = 0;
    private static float _clickTime = 0.0f;
    private static float _clickTimeDown = 0.0f;
    private static float _clickTimeUp = 0.0f;
    private static float _multipleClicksTime = 0.0f;
    private static float _multipleClicksThresholdTime = 0.5f;
    
	///<summary>
	///speed between touch key
	///</summary>
	public static Vector2 speed { get { return _speed; } }

	///<summary>
	///first touch key state
	///</summary>
	public static TouchPhase phase { get { return _phase; } }

	///<summary>
	///idle called state
	///</summary>
    private static bool _idleCalled = false;

	///<summary>
	///idle time
	///</summary>
    private static float _idleTime = 0.0f;
    private static float _idleThreshold = 15.0f;

	///<summary>
	///HID idle callback
	///</summary>
    private static syvelinOnIdleCallback _onIdleCallback = null;
    
	///<summary>
	///spent time from last input
	///</summary>
	public static float idleTime { get {return _idleTime;} }

	///<summary>
	///idle time threshold
	///</summary>
	public static float idleThreshold {get {return _idleThreshold;} set {_idleThreshold = value;}}

	///<summary>
	///HID idle callback
	///</summary>
	public static syvelinOnIdleCallback onIdleCallback {get {return _onIdleCallback;} set {_onIdleCallback = value;}}
	
    /// <summary>
    /// Static state is shared by every instance, so each Awake resets it for all of them.
    /// </summary>
    void Awake () 
    {
        _touchCount = 0;
        _phase = TouchPhase.Stationary;
        _fingersID = new int[_touchCountMax];
        _lastFingersID = new int[_touchCountMax];
        for (int i = 0; i < _touchCountMax; i++)
        {
            _fingersID[i] = 0;
            _lastFingersID[i] = 0;
        }
	}
	
    void Start () 
    {
	}
	
    void Update () 
    {
        _deltaTime = Time.deltaTime;

        if(syvelinSystem.isTouch == true)
        {
            // Clamped below so the fixed-size finger id arrays are never overrun.
            _touchCount = Input.touchCount; // limit touch count
            if (_touchCount > 0)
            {
                if (_touchCount > _touchCountMax)
                    _touchCount = _touchCountMax;

                for (int i = 0; i < _touchCount; i++)
                    _fingersID[i] = Input.touches[i].fingerId;

                // Only the first touch drives phase, position, tap count and speed.
                Touch cTouch = Input.touches[0]; 
                _phase = cTouch.phase;
                _tapCount = cTouch.tapCount;
                _deltaTime = cTouch.deltaTime;
                _position = cTouch.position;
                _deltaPosition = cTouch.deltaPosition;
                _noInputFromLastUpdate = false;
                // A zero touch deltaTime would divide to infinity, so speed falls back to zero.
                _speed = _deltaTime != 0.0f ? _deltaPosition / _deltaTime : Vector2.zero;
            }
            else
            {
                // The ids of the touches just released stay in lastTouchIDs until the next
                // release.
                for (int i = 0; i < _touchCountMax && !_noInputFromLastUpdate; i++)
                {
                    _lastFingersID[i] = _fingersID[i];
                    _fingersID[i] = 0;
                }
                _noInputFromLastUpdate = true;
            }
        }
        else
        {
            // Must be saved before the new mouse position is read below, or deltaPosition would
            // always be zero.
            _lastPosition = _position;
            _deltaZoom = Input.GetAxis("Mouse ScrollWheel") * syvelinSystem.width;
            // Once the accumulated click time reaches the threshold, the tap count restarts, so
            // the next click counts as one.
            if( _multipleClicksTime >= _multipleClicksThresholdTime )
            {
                _multipleClicksTime = 0.0f;
                _tapCount = 0;
            }
            
            if(Input.GetMouseButtonDown(0))
                _clickTimeDown = Time.time;
            
            // A press while a touch is already counted falls through to the up and move checks.
            if(Input.GetMouseButtonDown(0) && _touchCount == 0)
            {
                _touchCount = 1;
                _phase = TouchPhase.Began;
            }
            else if(Input.GetMouseButtonUp(0))
            {
                _clickTimeUp = Time.time;
                _clickTime = _clickTimeUp - _clickTimeDown;
                // Adds the held time of this click; while nonzero the timer also grows each frame
                // below, e.g. two 0.1 s clicks 0.2 s apart give 0.4 s, still under 0.5 s.
                _multipleClicksTime += _clickTime;
                
                _tapCount++;
                
                _touchCount = 0;
                _phase = TouchPhase.Ended;
            }
            else
            {
                if(_multipleClicksTime != 0.0f)
                    _multipleClicksTime += Time.deltaTime;
                
                if (_position.x != Input.mousePosition.x || _position.y != Input.mousePosition.y)
                    _phase = TouchPhase.Moved;
                else
                    _phase = TouchPhase.Stationary;
            }
            _position = Input.mousePosition;
            _deltaPosition = _position - _lastPosition;
            _speed = _deltaTime != 0.0f ? _deltaPosition / _deltaTime : Vector2.zero;
        }

        // Idle time only grows with no touch or held mouse button, and each transition raises the
        // callback just once.
        if (_touchCount > 0)
        {
            _idleTime = 0.0f;
            if (_idleCalled == true)
            {
                if(_onIdleCallback != null)
                    _onIdleCallback(this, false);
                _idleCalled = false;
            }
        }
        else
        {
            _idleTime += _deltaTime;
            // With the default threshold, the idle callback fires after 15 seconds without input.
            if (_idleTime >= _idleThreshold && _idleCalled == false)
            {
                _idleCalled = true;
                if (_onIdleCallback != null)
                    _onIdleCallback(this, true);
            }
        }
    }
}
