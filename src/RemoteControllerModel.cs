/*
 * Keeps the ordered list of multimedia devices; AddMultimediaDevice appends to it, and
 * multimediaDevices exposes that same list for direct reading or editing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoteControllerModel
{
    List<MultimediaDeviceModel> _multimediaDevices = new List<MultimediaDeviceModel>(0);

    /****************************************************************************/
    public List<MultimediaDeviceModel> multimediaDevices
    {
        get { return _multimediaDevices; }
    }

    /****************************************************************************/
    public void Init()
    {
        // Replaces the list with a new empty one, dropping any devices added before the call.
        _multimediaDevices = new List<MultimediaDeviceModel>();
    }

    /****************************************************************************/
    public void AddMultimediaDevice(MultimediaDeviceModel multimediaDevice)
    {
        _multimediaDevices.Add(multimediaDevice);
    }
}
