/*
 * Builds a Z-Wave device description from one XML document. Its configuration parameter list comes
 * from ZwaveDeviceConfiguration's parser, and its name comes from the
 * deviceDescription/productName element.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin;

public class ZwaveDevice
{

    private List<ZwaveDeviceConfiguration> _configurations;
    public List<ZwaveDeviceConfiguration> configurations{
        get { return _configurations;}
        set {_configurations =value;}
    }
    private string _name = "";
    public string name{
        get { return _name;}
        set {_name = value; }
    }
    public ZwaveDevice(string xml)
    {
        ZwaveDeviceConfiguration zwaveDeviceConfiguration = new ZwaveDeviceConfiguration();
        // A throwaway instance is created only to reach the parser method.
        _configurations = zwaveDeviceConfiguration.XmlToZwaveDeviceConfiguration(xml);
        NanoXMLDocument doc = msXMLUtility.xmlToNanoXMLDocument(xml);
        _name = doc.RootNode["deviceDescription"]["productName"].Value;
    }
}
