/*
 * Stores a named method with optional input arguments as string pairs. argsIN stays null when none
 * are given, and argsOUT is null after construction.
 */
using System.Collections.Generic;

public class UPnPMethods
{
	private string _name = "";
	private Dictionary<string, string> _argsIN;
	private Dictionary<string, string> _argsOUT;

	public UPnPMethods(string name, Dictionary<string, string> argsIN = null)
	{
		_name = name;
		_argsIN = argsIN;
		_argsOUT = null;
	}

	public string name{
		get { return _name; }
	}

	public Dictionary<string, string> argsIN{
		get { return _argsIN; }
	}

	public Dictionary<string, string> argsOUT{
		get { return _argsOUT; }
	}
}
