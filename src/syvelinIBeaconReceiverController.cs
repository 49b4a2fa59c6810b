/*
 * Beacon receiver controller that stores five optional callbacks and relays scan and beacon events
 * to them, passing itself as the sender. Start and Stop fire the scan callbacks, and the private
 * handlers forward beacon arrival, loss and range changes. Each callback is checked for null, so
 * unset ones are skipped. onAwake and onDestroy are called by the owning syvelinIBeaconReceiver
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Unity;

//------------------------------------------------
public class syvelinIBeaconReceiverController : syvelinIIBeaconReceiverController
{
    //-----------------------------------------------
    //--- Private Data
    //-----------------------------------------------
    syvelinOnBeaconScanStartCallback    _onScanStart;
    syvelinOnBeaconScanStopCallback     _onScanStop;
    syvelinOnBeaconRangeChangedCallback _onRangeChangedCallback;
    syvelinOnBeaconArrivedCallback      _onArrivedCallback;
    syvelinOnBeaconOutOfRangeCallback   _onOutOfRangeCallback;

    //-----------------------------------------------
    //--- Public Methods
    //-----------------------------------------------
    public syvelinOnBeaconScanStartCallback onScanStart { set { _onScanStart = value; } get { return _onScanStart; } }
    /// <summary>
    /// Plain get and set pairs; assigning replaces the previous callback rather than adding to it.
    /// </summary>
    public syvelinOnBeaconScanStopCallback onScanStop { set { _onScanStop = value; } get { return _onScanStop; } }
    public syvelinOnBeaconRangeChangedCallback onRangeChangedCallback { set { _onRangeChangedCallback = value; } get { return _onRangeChangedCallback; } }
    public syvelinOnBeaconArrivedCallback onArrivedCallback { set { _onArrivedCallback = value; } get { return _onArrivedCallback; } }
    public syvelinOnBeaconOutOfRangeCallback onOutOfRangeCallback { set { _onOutOfRangeCallback = value; } get { return _onOutOfRangeCallback; } }

    //-----------------------------------------------
    //--- Public Interface
    //-----------------------------------------------
    //----------------------------------
    /// <summary>
    /// Start uniteraction
    /// </summary>
    public void Start()
    {
        // Fires only if onScanStart was set, passing this controller as the sender.
        if (_onScanStart != null)
        {
            _onScanStart(this);
        }
    }

    //----------------------------------
    /// <summary>
    /// Stop uniteraction
    /// </summary>
    public void Stop()
    {
        // Fires onScanStop with this controller when it is set; Stop does nothing else.
        if (_onScanStop != null)
        {
            _onScanStop(this);
        }
    }

    //-----------------------------------------------
    //--- Public Input
    //-----------------------------------------------
    //----------------------------------
    /// <summary>
    /// Used to initialize all controller modules
    /// </summary>
    public void onAwake()
    {
        Debug.LogError("MUST BE IMPLEMENTED");
    }

    //----------------------------------
    /// <summary>
    /// Used to destroy all creted modules
    /// </summary>
    public void onDestroy()
    {
    }

    //-----------------------------------------------
    //--- Private API
    //-----------------------------------------------
    private void
    syvelin_OnBeaconArrived
    (
        Object beacon
    )
    {
        // Forwards a single beacon to onArrivedCallback along with this controller.
        if (_onArrivedCallback != null)
        {
            _onArrivedCallback(this, beacon);
        }
    }

    private void
    syvelin_OnBeaconOutOfRange
    (
        Object beacon
    )
    {
        // Forwards a beacon that has left range to onOutOfRangeCallback.
        if (_onOutOfRangeCallback != null)
        {
            _onOutOfRangeCallback(this, beacon);
        }
    }

    private void
    syvelin_OnBeaconRangeChanged
    (
        List<Object> beacons
    )
    {
        // Passes the whole beacon list, as received, to onRangeChangedCallback.
        if (_onRangeChangedCallback != null)
        {
            _onRangeChangedCallback(this, beacons);
        }
    }
};
