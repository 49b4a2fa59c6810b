/*
 * Stands for one remote parameter, picked by uid, and sends values for it through the client
 * controller's driver. Each SendValue overload first marks a reply as pending, then sends. _onData
 * clears that mark when a frame with Physical or Response scope arrives. The class does not
 * subscribe to frames itself, so whatever routes frames must call onDataCallback.
 */
using syvelin.Eden;

/// <summary>
/// 
///   PARAMETER CONTROLLER
///   
/// </summary>
public class syvelinEdenParameterController : syvelinIEdenParameterController
{
    public delegate void PtrOnData(syvelin.Eden.IFrame iFrame);

    #region PRIVATES
    private string _tag = "";
    private syvelinIEdenClientController _edenDriver;
    private uint _uid;
    private bool _withoutCache = false;
    /// <summary>
    /// Starts true, so waitingResponse reads true before any send, until the first Physical or
    /// Response frame is handled.
    /// </summary>
    private bool _bWaitingResponse = true;
    /// <summary>
    /// Holds _onData from the constructor by default.
    /// </summary>
    private PtrOnData _onDataCallback;
    #endregion


    #region BUILD
    public syvelinEdenParameterController()
    {
        _onDataCallback += _onData;
    }
    #endregion

    #region PROPERTIES
    public syvelinIEdenClientController edenDriver
    {
        get
        {
            return _edenDriver;
        }
        set
        {
            _edenDriver = value;
        }
    }
    public uint uid
    {
        get
        {
            return _uid;
        }
        set
        {
            _uid = value;
        }
    }
    public string tag
    {
        get
        {
            return _tag;
        }
        set
        {
            _tag = value;
        }
    }
    public bool withoutCache
    {
        get
        {
            return _withoutCache;
        }
        set
        {
            _withoutCache = value;
        }
    }
    public bool waitingResponse
    {
        get
        {
            return _bWaitingResponse;
        }
    }
    public PtrOnData onDataCallback
    {
        get
        {
            return _onDataCallback;
        }
        // A non-null value replaces the whole chain, dropping _onData, so waitingResponse is then
        // cleared only if the new delegate does it. A null value appends _onData to the current
        // chain instead of clearing it.
        set
        {
            if (value == null)
            {
                _onDataCallback += _onData;
            }
            else
            {
                _onDataCallback = value;
            }
        }
    }
    #endregion

    #region PUBLIC
    /// <summary>
    /// Returns silently when no client controller is set. Every overload passes false as the last
    /// send argument.
    /// </summary>
    public void SendValue(string value)
    {
        if (_edenDriver == null) return;
        _bWaitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsString(_uid, value, false);
    }
    public void SendValue(float value)
    {
        if (_edenDriver == null) return;
        _bWaitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsFloat(_uid, value, false);
    }
    public void SendValue(uint value)
    {
        if (_edenDriver == null) return;
        _bWaitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsUint(_uid, value, false);
    }
    public void SendValue(byte value)
    {
        if (_edenDriver == null) return;
        _bWaitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsByte(_uid, value, false);
    }
    public void SendValue(byte[] value)
    {
        if (_edenDriver == null) return;
        _bWaitingResponse = true;
        _edenDriver.driver.eve.SendParameterValueAsArray(_uid, value, false);
    }
    #endregion

    #region PRIVATE
    /// <summary>
    /// Frames of any other scope leave the pending flag unchanged.
    /// </summary>
    void _onData(syvelin.Eden.IFrame iFrame)
    {
        if (iFrame.scope == syvelin.EProtocolDataFrameScope.Physical)
        {
            _bWaitingResponse = false;

        }
        else if (iFrame.scope == syvelin.EProtocolDataFrameScope.Response)
        {
            _bWaitingResponse = false;
        }
    }
    #endregion
}
