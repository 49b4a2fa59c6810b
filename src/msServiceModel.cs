/*
 * Describes a linked service by name, type and icon address, and converts a JSON array of such
 * entries into a list.
 */
using System;
using System.Collections.Generic;

public class msServiceModel
{
	private string _serviceName = "";
	private string _iconURL = "";
	private msEServiceType _serviceType = msEServiceType.Unknown;

	public msServiceModel(string serviceName, msEServiceType serviceType, string iconURL = "")
	{
		_serviceName = serviceName;
		_serviceType = serviceType;
		_iconURL = iconURL;
	}

	public string serviceName{
		get { return _serviceName; }
	}

	public string iconURL{
		get { return _iconURL;}
	}

	public msEServiceType serviceType{
		get { return _serviceType; }
	}

    public override string ToString()
    {
		// The type is written as the lowercased enum name. For the five named types and Unknown,
		// these match the strings GetServiceModel accepts, so such an entry parses back to the
		// same type.
		return "{\"name\":\"" + _serviceName + "\",\"type\":\"" + _serviceType.ToString().ToLower() + "\",\"iconURL\":\"" + _iconURL + "\"}";
    }


	public static List<msServiceModel> GetServiceModel(string json)
	{
		List<msServiceModel> list = new List<msServiceModel>();
		List<object> l = syvelin.syvelinJson.ParseAsArray(json);
		if (l != null)
		{
			foreach(Dictionary<string, object> dic in l)
			{
				if (dic != null)
				{
					// Entries missing name, type or iconURL are skipped. iconURL must be present
					// here even though the constructor treats it as optional.
					if (dic.ContainsKey("name") && dic.ContainsKey("type") && dic.ContainsKey("iconURL"))
					{
						msEServiceType type = msEServiceType.Unknown;
					// Matching is case-insensitive, so "Dropbox" and "DROPBOX" both give DropBox.
					// An unrecognized name such as "box" becomes Unknown, and the entry is still
					// added.
					switch (dic["type"].ToString().ToLower())
					{
						case ("dropbox"):
							type = msEServiceType.DropBox;
							break;
						case ("drive"):
							type = msEServiceType.Drive;
							break;
						case ("onedrive"):
							type = msEServiceType.OneDrive;
							break;
						
                        case ("soundcloud"):
							type = msEServiceType.SoundCloud;
							break;
                        case ("radio"):
							type = msEServiceType.Radio;
							break;
						default:
							type = msEServiceType.Unknown;
							break;
					}
					list.Add(new msServiceModel(dic["name"].ToString(),type, dic["iconURL"].ToString()));
					}
				}
			}
		}
		return list;
	}
}
