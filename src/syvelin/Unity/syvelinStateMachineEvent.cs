/*
 * Timer: callers add elapsed time and query isExpired, which compares the accumulated time with
 * expirationTime. The class itself never reads enable; it is a flag stored for callers.
 */
namespace syvelin.Unity
{
//--------------------------------------------
public class syvelinStateMachineEvent 
{
    private float _expirationTime;
    private float _currentTime;
    private bool  _enable;

    //----------------------------------
    public 
    syvelinStateMachineEvent()
    {
        _expirationTime = 0.0f;
        _currentTime    = 0.0f;
        _enable         = false;
    }

    //----------------------------------
    public bool enable          { get   { return _enable;           } set { _enable         = value; } }
    /// <summary>
    /// True right after construction, since both times start at 0. Reset clears only the
    /// accumulated time.
    /// </summary>
    public bool isExpired       { get   { return _currentTime >= _expirationTime; } }
    public float expirationTime { get   { return _expirationTime;   } set { _expirationTime = value; } }

    //----------------------------------
    public void AddTime( float time )   { _currentTime += time; }
    public void Reset()                 { _currentTime = 0; }
};
}
