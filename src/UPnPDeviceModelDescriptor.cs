/// <summary>
/// Read-only record of a device model's name, number and web address; number and address default to
/// empty strings.
/// </summary>
public class UPnPDeviceModelDescriptor
{
	private string _name = "";
	private string _number = "";
	private string _webURL = "";

	public UPnPDeviceModelDescriptor(string name, string number = "", string webURL = "")
	{
		_name = name;
		_number = number;
		_webURL = webURL;
	}

	public string name{
		get{ return _name;}
	}

	public string number{
		get{ return _number;}
	}

	public string webURL{
		get{ return _webURL;}
	}
}
