/*
 * Holds one discovered UPnP device's identity, icons, model details, type and supported commands,
 * and builds JSON text from them by string concatenation. ToString writes a single device object,
 * and UPnPDeviceListToJSON joins several of those into an array, so the array's shape depends
 * entirely on ToString. UPnPIconModel is a read-only record filled through its constructor.
 */
using syvelin;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UPnPDevice
{
	private List<UPnPIconModel> _icons = new List<UPnPIconModel>();
	public List<UPnPIconModel> icons{
		get{ return _icons; }
		set{ _icons = value; }
	}

	/// <summary>
	/// Starts with an empty-named model, so ToString can read its fields before any model is
	/// assigned.
	/// </summary>
	private UPnPDeviceModelDescriptor _model = new UPnPDeviceModelDescriptor("") ;
	public UPnPDeviceModelDescriptor model{
		get{ return _model; }
		set{ _model = value; }
	}

	private EUPnPDeviceType _device_type = EUPnPDeviceType.Unknown;
	public EUPnPDeviceType deviceType{
		get{ return _device_type; }
		set{ _device_type = value; }
	}

	private List<EmsUPnPCommand> _methods = new List<EmsUPnPCommand>();
	public List<EmsUPnPCommand> methods{
		get{ return _methods; }
		set{ _methods = value; }
	}

	private string _name = "";
	public string name{
		get{ return _name; }
		set{ _name = value; }
	}

	private string _ip = "";
	public string ip{
		get{ return _ip; }
		set{ _ip = value; }
	}

	private string _udn = "";
	public string udn{
		get{ return _udn; }
		set{ _udn = value; }
	}

	public override string ToString()
	{
		string js = "";
		// String fields pass through CheckInUser.EscapeJson. Icon height and width are written as
		// quoted strings, not as JSON numbers.
		js += "{\"name\":\"" + CheckInUser.EscapeJson(_name) + "\", \"ip\":\"" + CheckInUser.EscapeJson(ip) + "\",\"udn\":\"" + CheckInUser.EscapeJson(udn) + "\",\"icons\":[";
        foreach(UPnPIconModel device in _icons){
			js += "{\"name\":\"" + CheckInUser.EscapeJson(device.name) + "\",\"url\":\"" + CheckInUser.EscapeJson(device.url) + "\",\"height\":\"" + device.height + "\",\"width\":\"" + device.width + "\"},";
		}
		// Each element is followed by a comma, so the last character is cut: with two icons the
		// text ends in '},' and becomes '}'. An empty list leaves '[' untouched.
		if (_icons.Count >0){
			js = js.Substring(0,js.Length-1);
		}
		js += "]";

		// The model is built as a separate JSON object string and passed through
		// LogicDataTunnelProtocol.EncodeBase64. The result is stored as a quoted value, not as an
		// inline object.
		js += ",\"model\":\"" + LogicDataTunnelProtocol.EncodeBase64("{\"name\":\"" + CheckInUser.EscapeJson(_model.name) + "\",\"number\":\"" + CheckInUser.EscapeJson(_model.number) + "\",\"webURL\":\"" + CheckInUser.EscapeJson(_model.webURL) + "\"}") + "\"";

		js += ",\"device_type\":\"" + _device_type.ToString().ToLower() + "\"";

		js += ",\"methods\":[";
		foreach (EmsUPnPCommand cmd in _methods){
			js += "{\"name\":\"" + cmd.ToString().ToLower()  + "\"},";
		}
		if (_methods.Count >0){
			js = js.Substring(0,js.Length-1);
		}
		js += "]}";

		return js;
	}

	public static string UPnPDeviceListToJSON(List<UPnPDevice> devs)
	{
		string js = "[";
		foreach(UPnPDevice dev in devs){
			js += dev.ToString() + ",";
		}
		// Uses the same trailing-comma trim as ToString, so an empty list yields [].
		if (devs.Count >0)
			js = js.Substring(0,js.Length-1);
		js += "]";
		return js;
	}
}

public class UPnPIconModel
{
	private string _name = "";
	private string _url = "";
	private int _height = -1;
	private int _width = -1;

	public UPnPIconModel(string url, int height, int width, string name = "")
	{
		_name = name;
		_height = height;
		_width = width;
		_url = url;
	}

	public string url{
		get { return _url;}
	}

	public string name{
		get { return _name;}
	}

	public int height{
		get { return _height;}
	}

	public int width{
		get { return _width;}
	}
}
