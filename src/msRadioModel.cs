/*
 * Describes a radio station by name, stream address, icon address and a streaming flag, and
 * converts between that and JSON text.
 */
using System.Collections.Generic;

public class msRadioModel
{
	private bool _isStreamingURL;
	private string _name = "";
	private string _url = "";
	private string _iconURL = "";

	public msRadioModel(string name, string url, string iconURL, bool isStreamingURL = false)
	{
		_name = name;
		_url = url;
		_iconURL = iconURL;
		_isStreamingURL = isStreamingURL;
	}

	public string name{
		get { return _name; }
	}

	public string url{
		get { return _url; }
	}

	public string iconURL{
		get { return _iconURL; }
	}

	public bool isStreamingURL{
		get { return _isStreamingURL ; }
	}


    public override string ToString()
    {
		// The flag is written as the quoted text "True" or "False", which bool.TryParse in
		// GetRadioModel reads back.
		return "{\"name\":\"" + _name + "\",\"url\":\"" + _url + "\",\"iconURL\":\"" + _iconURL + "\" , \"isStreamingURL\" : \"" + _isStreamingURL.ToString() + "\"}";
    }


	public static List<msRadioModel> GetRadioModel(string json)
	{
		List<msRadioModel> list = new List<msRadioModel>();
		List<object> l = syvelin.syvelinJson.ParseAsArray(json);
		if (l != null)
		{
			foreach (Dictionary<string, object> dic in l)
			{
				if (dic != null)
				{
					// Entries lacking any of the four keys are skipped without any log.
					if (dic.ContainsKey("name") && dic.ContainsKey("url") && dic.ContainsKey("iconURL") && dic.ContainsKey("isStreamingURL"))
					{
						bool stream = false;
						// TryParse ignores case, so "true" and "True" give true. Any other text,
						// such as "yes", leaves false.
						bool.TryParse(dic["isStreamingURL"].ToString(), out stream);
						list.Add(new msRadioModel(dic["name"].ToString(), dic["url"].ToString(), dic["iconURL"].ToString(), stream));
					}
				}
			}
		}
		return list;
	}
}
