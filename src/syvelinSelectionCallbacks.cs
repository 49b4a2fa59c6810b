/*
 * Turns a stream of SelectionData states for one GameObject into higher-level events: focus, down,
 * long down, move, drag start, drag, drag end, up, click, lost click and lost focus. Parse and
 * ParseBroadcast keep the history of the current press in the _status bit field and in a pixel
 * anchor taken when the press starts. Each call reads syvelinHIDManager's position and touch IDs
 * as needed, updates the bits and invokes whichever assigned delegates match. A press reaches the
 * click check only when its bits end as exactly down and up. Parse also tracks focus and press
 * duration, while ParseBroadcast accepts every state without checking which object is current.
 */
using UnityEngine;

/// Use this class to handle one object callbacks
public class syvelinSelectionCallbacks
{
    public delegate void syvelinOnFocusCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnDownCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnLongDownCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnMoveCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnUpCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnDragStartCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnDragCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnDragEndCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnClickedCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnLostClickCallback(syvelinSelectionManager.SelectionData oData);
    public delegate void syvelinOnLostFocusCallback(syvelinSelectionManager.SelectionData oData);

    /// <summary>
    /// Bits of _status. Down and Up record that the current press saw each state. LastDown marks
    /// that the press's first Down has been handled, so repeated Down states do not fire onDown
    /// again. DragStarted and Drag are always set and cleared together. LongDown, once set, keeps
    /// the press from matching the exact Down|Up click test.
    /// </summary>
    private const int cStatusDown        = 1;
    private const int cStatusUp          = 2;
    private const int cStatusClicked     = 4;
    private const int cStatusLastDown    = 8;
    private const int cStatusDragStarted = 16;
    private const int cStatusLongDown    = 256;
    private const int cStatusDrag        = 65536;

    /// <summary>
    /// Offset of the pointer from _v2pixelTolleranceInit, the anchor captured at the first Down of
    /// a press or when the first touch ID changes. It is zeroed on release.
    /// </summary>
    private Vector2 _v2pixelDelta = Vector2.zero;
    private Vector2 _v2pixelTolleranceInit = Vector2.zero;
    private Vector2 _v2PixelTollerance = new Vector2( 25, 25 );
    private bool _lostClickIfDragged = false;
    private bool _enableLongDown = false;
    /// <summary>
    /// Seconds a press must last before onLongDownCallback fires. Parse uses it only when
    /// _enableLongDown is true.
    /// </summary>
    private float _downThresholdTime = 0.5f;

    private syvelinOnFocusCallback       _onFocusCallback = null;
    private syvelinOnDownCallback        _onDownCallback = null;
    private syvelinOnLongDownCallback    _onLongDownCallback = null;
    private syvelinOnMoveCallback        _onMoveCallback = null;
    private syvelinOnUpCallback          _onUpCallback = null;
    private syvelinOnDragStartCallback   _onDragStartCallback = null;
    private syvelinOnDragCallback        _onDragCallback = null;
    private syvelinOnDragEndCallback     _onDragEndCallback = null;
    private syvelinOnClickedCallback     _onClickedCallback = null;
    private syvelinOnLostClickCallback   _onLostClickCallback = null;
    private syvelinOnLostFocusCallback   _onLostFocusCallback = null;

    private GameObject  _object;
    /// <summary>
    /// Object that holds focus. It is set to _object on a matching Down and cleared on LostFocus,
    /// and on Up it is compared with objectOver to choose between click and lost click.
    /// </summary>
    private GameObject  _focused = null;
    /// <summary>
    /// Set on the Move call that crosses the drag threshold. It stays true after Up clears the drag
    /// bits, so the click check in the same call can still tell that this press was dragged.
    /// </summary>
    private bool        _dragStarted = false;
    private int         _status = 0;
    /// <summary>
    /// _startDownTime is Time.time at the first Down of a press. _downTime is recomputed from it at
    /// the end of every Parse call, so downTime keeps counting after release until the next press
    /// restarts it.
    /// </summary>
    private float       _startDownTime;
    private float       _downTime;
    
    public syvelinOnFocusCallback       onFocusCallback       { get {return _onFocusCallback;}       set {_onFocusCallback = value;} }
    public syvelinOnDownCallback        onDownCallback        { get {return _onDownCallback;}        set {_onDownCallback = value;} }
    public syvelinOnLongDownCallback    onLongDownCallback    { get {return _onLongDownCallback;}        set {_onLongDownCallback = value;} }
    public syvelinOnMoveCallback        onMoveCallback        { get {return _onMoveCallback;}        set {_onMoveCallback = value;} }
    public syvelinOnUpCallback          onUpCallback          { get {return _onUpCallback;}          set {_onUpCallback = value;} }
    public syvelinOnDragStartCallback   onDragStartCallback   { get {return _onDragStartCallback;}   set {_onDragStartCallback = value;} }
    public syvelinOnDragCallback        onDragCallback        { get {return _onDragCallback;}        set {_onDragCallback = value;} }
    public syvelinOnDragEndCallback     onDragEndCallback     { get {return _onDragEndCallback;}     set {_onDragEndCallback = value;} }
    public syvelinOnClickedCallback     onClickedCallback     { get {return _onClickedCallback;}     set {_onClickedCallback = value;} }
    public syvelinOnLostClickCallback   onLostClickCallback   { get {return _onLostClickCallback;}   set {_onLostClickCallback = value;} }
    public syvelinOnLostFocusCallback   onLostFocusCallback   { get {return _onLostFocusCallback;}   set {_onLostFocusCallback = value;} }
    
    public GameObject gameObject { get{return _object;} }
    public bool lostClickIfDragged { get{return _lostClickIfDragged;} set {_lostClickIfDragged = value;} }
    public bool enableLongDown { get{return _enableLongDown;} set {_enableLongDown = value;} }
    public float downThresholdTime { get{return _downThresholdTime;} set {_downThresholdTime = value;} }
    public float downTime { get{ return _downTime; } }
    public Vector2 pixelDelta { get{return _v2pixelDelta;} }
    public Vector2 pixelTollerance { get{return _v2PixelTollerance;} set {_v2PixelTollerance = value;} }

    /// <summary>
    /// Pixel tolerance starts from syvelinGui3dSystem.pixelTollerance and overrides the 25x25 field
    /// default. It can be changed later through pixelTollerance.
    /// </summary>
    public syvelinSelectionCallbacks( GameObject oObject, bool lostClickIfDragged = false )
    {
        _lostClickIfDragged = lostClickIfDragged;
        _object = oObject;
        _v2PixelTollerance = syvelinGui3dSystem.pixelTollerance;
    }

    /// <summary>
    /// Call once per state update for this object. When oCurrent is given, it replaces
    /// selectionManager.syvelinCurrentObject as the object a Down must match; Up, LostFocus and
    /// Move are handled without that match.
    /// </summary>
    public void Parse( syvelinSelectionManager.SelectionData oData, GameObject oCurrent = null )
    {
        // When the first touch ID differs from the previous one, the drag bits are dropped and the
        // anchor moves to the current position, so movement is measured from where the new touch
        // starts rather than from the old anchor.
        if( syvelinHIDManager.lastTouchIDs[0] != syvelinHIDManager.touchIDs[0] )
        {
            _status &= ~( cStatusDrag | cStatusDragStarted );
            _v2pixelTolleranceInit = syvelinHIDManager.position;
            _v2pixelDelta = Vector2.zero;
        }
        // Down, Up and LostFocus form one else-if chain, so a state carrying several of them is
        // handled only as the first match. Move is tested separately below, so Down|Move (the
        // manager's Drag) runs both the Down block and the Move block.
        if( ( oData.eState & syvelinSelectionManager.EState.Down ) == syvelinSelectionManager.EState.Down  )
        {
            if(  ( oCurrent == null && oData.selectionManager.syvelinCurrentObject == _object )
                || ( oCurrent != null && oCurrent == _object )
              )
            {
                _status |= cStatusDown;
                
                if( _focused != _object )
                {
                    _focused = _object;
                    if( _onFocusCallback != null )
                    {
                        _onFocusCallback( oData );
                    }
                }
                
                // Only the first Down of a press passes this test, because LastDown stays set
                // until Up. It clears the drag and long-down bits left by the previous press, sets
                // the anchor and starts the timer before onDown fires.
                if( ( _status & cStatusLastDown ) != cStatusLastDown )
                {
                    _dragStarted = false;
                    _status &= ~( cStatusDrag | cStatusDragStarted | cStatusLongDown );
                    _v2pixelTolleranceInit = syvelinHIDManager.position;
                    _v2pixelDelta = Vector2.zero;

                    _startDownTime = Time.time;
                    _downTime = 0;

                    if( _onDownCallback != null )
                    {
                        _onDownCallback( oData );
                    }
                    _status |= cStatusLastDown;
                    _startDownTime = Time.time;
                    _downTime = 0;
                }
            }
        }
        else
        if( ( oData.eState & syvelinSelectionManager.EState.Up ) == syvelinSelectionManager.EState.Up )
        {
            // Up is accepted whatever object is current. Clearing LastDown lets the next Down
            // start a new press.
            _status |= cStatusUp;
            _status &= ~cStatusLastDown;

            if( ( _status & ( cStatusDrag | cStatusDragStarted ) ) == ( cStatusDrag | cStatusDragStarted ) )
            {
                _status &= ~( cStatusDrag | cStatusDragStarted );
                // With lostClickIfDragged, a dragged press must reach Clicked so the lost click is reported.
                if( _lostClickIfDragged )
                {
                    _status &= ~cStatusLongDown;
                }
                
                if( _onDragEndCallback != null )
                {
                    _onDragEndCallback( oData );
                }
            }
            _v2pixelDelta = Vector2.zero;

            // Press duration, visible to the onUp callback through downTime. For example, a Down
            // at Time.time 3.0 and an Up at 3.4 give 0.4.
            _downTime = Time.time - _startDownTime;

            if( _onUpCallback != null )
            {
                _onUpCallback( oData );
            }
            // Releasing over the focused object leads toward a click. Releasing anywhere else
            // fires onLostClick at once and adds no Clicked bit, so the end-of-call check does not
            // match and the bits stay set until the next press sets Down and Up again.
            if( _focused == oData.objectOver )
            {
                // Exactly Down|Up is needed. A press that held long, or dragged without
                // lostClickIfDragged, still carries the LongDown bit and gets no Clicked bit.
                if( _status == ( cStatusDown | cStatusUp ) )
                {
                    _status |= cStatusClicked;
                }
            }
            else
            {
                if( _onLostClickCallback != null )
                {
                    _onLostClickCallback( oData );
                }
            }
        }
        else
        if( ( oData.eState & syvelinSelectionManager.EState.LostFocus ) == syvelinSelectionManager.EState.LostFocus )
        {
            // LostFocus only clears focus; the press bits in _status are left as they are.
            _focused = null;
            if( _onLostFocusCallback != null )
            {
                _onLostFocusCallback( oData );
            }
        }
        if( ( oData.eState & syvelinSelectionManager.EState.Move ) == syvelinSelectionManager.EState.Move )
        {
            if( _onMoveCallback != null )
            {
                _onMoveCallback( oData );
            }
            // Movement is measured only until a drag starts. Once DragStarted is set, this block
            // is skipped, so onDragStart fires once per drag and _v2pixelDelta stops updating.
            if( ( _status & cStatusDragStarted ) != cStatusDragStarted )
            {
                // Example with a 25x25 tolerance: anchor (100,100) and position (110,130) give
                // delta (10,30). The x value 10 is below 25, but the y value 30 reaches 25, so the
                // drag starts on the y test.
                _v2pixelDelta = syvelinHIDManager.position - _v2pixelTolleranceInit;

                Vector2 absDelta = _v2pixelDelta;
                if( absDelta.x < 0 )
                {
                    absDelta.x *= -1;
                }

                if( absDelta.y < 0 )
                {
                    absDelta.y *= -1;
                }
                _dragStarted = false;

                if( absDelta.x >= _v2PixelTollerance.x )
                {
                    // Starting a drag also sets LongDown. That blocks the long-down callback for
                    // this press and keeps the Up check from matching Down|Up exactly.
                    _status |= cStatusDrag | cStatusDragStarted | cStatusLongDown;
                    
                    _dragStarted = true;
                }
                
                // The y test adds bits only when the x test did not, so a diagonal move past both
                // thresholds still starts a single drag.
                if( absDelta.y >= _v2PixelTollerance.y )
                {
                    if( ( _status & ( cStatusDrag | cStatusDragStarted ) )
                        != ( cStatusDrag | cStatusDragStarted )
                    )
                    {
                        _status |= cStatusDrag | cStatusDragStarted | cStatusLongDown;
                        
                        _dragStarted = true;
                    }
                }
				if( _dragStarted && _onDragStartCallback != null )
				{
					_onDragStartCallback( oData );
				}
            }
            // On the Move that starts a drag, onDragStart and then onDrag fire in the same call.
            if( ( _status & ( cStatusDrag | cStatusDragStarted ) ) == ( cStatusDrag | cStatusDragStarted ) )
            {
                if( _onDragCallback != null )
                {
                    _onDragCallback( oData );
                }
            }
        }
        // Reached only when the Up branch added Clicked. With lostClickIfDragged and a dragged
        // press, this reports a lost click instead of a click, and a null objectOver suppresses
        // onClicked. In every case the press state is reset to 0 here.
        if( _status == ( cStatusDown | cStatusUp | cStatusClicked ) )
        {
            if( _dragStarted && _lostClickIfDragged )
            {
                if( _onLostClickCallback != null )
                {
                    _onLostClickCallback( oData );
                }
            }
            else
            if( oData.objectOver != null )
            {
                if( _onClickedCallback != null )
                {
                    _onClickedCallback( oData );
                }
            }
            _dragStarted = false;
            _status = 0;
        }
        else
        {
            // Long down needs the feature enabled, the press still held (LastDown), no earlier
            // long down or drag, and _downTime at or past the threshold. _downTime is updated at
            // the end of the call, so this compares the duration from the previous Parse call.
            // With 0.5 s and calls at 0.3 s and 0.6 s after Down, it fires on the call after the
            // one at 0.6 s.
            if( _downTime >= _downThresholdTime && _enableLongDown && ( _status & cStatusLongDown ) != cStatusLongDown
                && ( _status & cStatusLastDown ) == cStatusLastDown )
            {
                _status |= cStatusLongDown;

                if( _onLongDownCallback != null )
                {
                    _onLongDownCallback( oData );
                }
            }
        }
        _downTime = Time.time - _startDownTime;
    }

    //-------------------------------------------------------------------------

    public void ParseBroadcast( syvelinSelectionManager.SelectionData oData )
    {
        // Broadcast variant of Parse. It accepts every Down without matching the current object,
        // tracks no focus, timing or long down, and handles no LostFocus. The touch-ID reset here
        // matches Parse.
        if( syvelinHIDManager.lastTouchIDs[0] != syvelinHIDManager.touchIDs[0] )
        {
            _status &= ~( cStatusDrag | cStatusDragStarted );
            _v2pixelTolleranceInit = syvelinHIDManager.position;
            _v2pixelDelta = Vector2.zero;
        }
        // Same first-Down handling as Parse, except that LongDown is never set, so nothing but a
        // missing Down or Up can keep a press from clicking.
        if( ( oData.eState & syvelinSelectionManager.EState.Down ) == syvelinSelectionManager.EState.Down  )
        {
            _status |= cStatusDown;

            if( ( _status & cStatusLastDown ) != cStatusLastDown )
            {
                _dragStarted = false;
                _status &= ~( cStatusDrag | cStatusDragStarted );
                _v2pixelTolleranceInit = syvelinHIDManager.position;
                _v2pixelDelta = Vector2.zero;

                if( _onDownCallback != null )
                {
                    _onDownCallback( oData );
                }
                _status |= cStatusLastDown;
            }
        }
        else
        if( ( oData.eState & syvelinSelectionManager.EState.Up ) == syvelinSelectionManager.EState.Up )
        {
            _status |= cStatusUp;
            _status &= ~cStatusLastDown;

            if( ( _status & ( cStatusDrag | cStatusDragStarted ) ) == ( cStatusDrag | cStatusDragStarted ) )
            {
                _status &= ~( cStatusDrag | cStatusDragStarted );
                
                if( _onDragEndCallback != null )
                {
                    _onDragEndCallback( oData );
                }
            }
            _v2pixelDelta = Vector2.zero;
            if( _onUpCallback != null )
            {
                _onUpCallback( oData );
            }
        }
        if( ( oData.eState & syvelinSelectionManager.EState.Move ) == syvelinSelectionManager.EState.Move   )
        {
            if( _onMoveCallback != null )
            {
                _onMoveCallback( oData );
            }
            if( ( _status & cStatusDragStarted ) != cStatusDragStarted )
            {
                _v2pixelDelta = syvelinHIDManager.position - _v2pixelTolleranceInit;

                Vector2 absDelta = _v2pixelDelta;
                if( absDelta.x < 0 )
                {
                    absDelta.x *= -1;
                }

                if( absDelta.y < 0 )
                {
                    absDelta.y *= -1;
                }
                _dragStarted = false;

                if( absDelta.x >= _v2PixelTollerance.x )
                {
                    _status |= cStatusDrag | cStatusDragStarted;

                    _dragStarted = true;
                }

                if( absDelta.y >= _v2PixelTollerance.y )
                {
                    if( ( _status & ( cStatusDrag | cStatusDragStarted ) )
                        != ( cStatusDrag | cStatusDragStarted )
                        )
                    {
                        _status |= cStatusDrag | cStatusDragStarted;

                        _dragStarted = true;
                    }
                }
				if( _dragStarted && _onDragStartCallback != null )
				{
					_onDragStartCallback( oData );
				}
			}
            if( ( _status & ( cStatusDrag | cStatusDragStarted ) ) == ( cStatusDrag | cStatusDragStarted ) )
            {
                if( _onDragCallback != null )
                {
                    _onDragCallback( oData );
                }
            }
        }
        // A click needs only Down|Up here, and Up has already cleared the drag bits. A dragged
        // press therefore still fires onClicked unless lostClickIfDragged turns it into a lost
        // click. Unlike Parse, neither focus nor objectOver is checked.
        if( _status == ( cStatusDown | cStatusUp ) )
        {
            if( _dragStarted && _lostClickIfDragged )
            {
                if( _onLostClickCallback != null )
                {
                    _onLostClickCallback( oData );
                }
            }
            else
            if( _onClickedCallback != null )
            {
                _onClickedCallback( oData );
            }
            _dragStarted = false;
            _status = 0;
        }
    }
}
