using System;
using System.Collections.Generic;
using System.Text;
using syvelin;

/// <summary>
/// One message of the logic data tunnel, carried as the CharString value of the scene's
/// logicdatatunnel component:
/// {"plugin":"Timer","command":"Request","source":"instance id","destination":"EVELogic",
///  "componentReference":"1234","parameters":{"days_get":"base64"}}.
/// Parameter values travel base64 (UTF-8) encoded; ToString encodes the plain values callers
/// give, and a parsed message keeps them encoded, so readers call DecodeBase64.
/// </summary>
public class LogicDataTunnelProtocol
{
	public const string EVELogicID = "EVELogic";
	public const string EVEBroadcastID = "EVEBroadcastMessage";

	public ELogicDataTunnelPluginType plugin;
	public ELogicDataTunnelCommandType command;
	public string componentReference;
	public Dictionary<string, string> parameters;
	string m_source;
	string m_destination;

	public LogicDataTunnelProtocol(ELogicDataTunnelPluginType plugin, ELogicDataTunnelCommandType command, string source, string destination, string componentReference, Dictionary<string, string> parameters)
	{
		this.plugin = plugin;
		this.command = command;
		m_source = source;
		m_destination = destination;
		this.componentReference = componentReference;
		this.parameters = parameters ?? new Dictionary<string, string>();
	}

	/// <summary>
	/// Returns null for no message, for this instance's own message coming back, and for a message
	/// addressed to someone else (only this instance id or the broadcast id are accepted).
	/// </summary>
	public static LogicDataTunnelProtocol ToLogicDataTunnelProtocol(Dictionary<string, object> json, string instanceID)
	{
		if (json == null || !json.ContainsKey("plugin") || !json.ContainsKey("command"))
			return null;
		string source = Field(json, "source");
		string destination = Field(json, "destination");
		if (source == instanceID || (destination != instanceID && destination != EVEBroadcastID))
			return null;

		ELogicDataTunnelPluginType plugin;
		if (!Enum.TryParse(Field(json, "plugin"), true, out plugin))
			plugin = ELogicDataTunnelPluginType.Unknown;
		ELogicDataTunnelCommandType command;
		if (!Enum.TryParse(Field(json, "command"), true, out command))
			command = ELogicDataTunnelCommandType.Unknown;

		Dictionary<string, string> parameters = new Dictionary<string, string>();
		Dictionary<string, object> jsonParameters = json.ContainsKey("parameters") ? json["parameters"] as Dictionary<string, object> : null;
		if (jsonParameters != null)
		{
			foreach (KeyValuePair<string, object> item in jsonParameters)
				parameters[item.Key] = item.Value == null ? "" : item.Value.ToString();
		}
		return new LogicDataTunnelProtocol(plugin, command, source, destination, Field(json, "componentReference"), parameters);
	}

	public static LogicDataTunnelProtocol ToLogicDataTunnelProtocol(string json, string instanceID)
	{
		return string.IsNullOrEmpty(json) ? null : ToLogicDataTunnelProtocol(syvelinJson.Parse(json), instanceID);
	}

	static string Field(Dictionary<string, object> json, string key)
	{
		return json.ContainsKey(key) && json[key] != null ? json[key].ToString() : "";
	}

	public static string EncodeBase64(string value)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? ""));
	}

	public static string DecodeBase64(string value)
	{
		return string.IsNullOrEmpty(value) ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(value));
	}

	public override string ToString()
	{
		string json = "{\"plugin\":\"" + plugin + "\",\"command\":\"" + command + "\",\"source\":\"" + m_source
			+ "\",\"destination\":\"" + m_destination + "\",\"componentReference\":\"" + componentReference + "\",\"parameters\":{";
		int i = 0;
		foreach (KeyValuePair<string, string> item in parameters)
		{
			json += (i++ > 0 ? "," : "") + "\"" + item.Key + "\":\"" + EncodeBase64(item.Value) + "\"";
		}
		return json + "}}";
	}
}
