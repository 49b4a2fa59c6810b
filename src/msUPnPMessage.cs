/*
 * Builds and reads the text of UPnP command messages that travel inside LogicDataTunnelProtocol
 * packets. Sending a command takes three steps. A Create…Parameters method collects the arguments
 * as a string dictionary. GetParameters passes that dictionary to the matching Encode… method and
 * stores the resulting JSON-style text under the command's lower-cased name. A
 * Create…LogicDataProtocolRequest or Response method wraps the result in a new
 * LogicDataTunnelProtocol and returns its ToString text. Every message builder reads the static
 * instance ID when it runs, and StringToEmsUPnPCommand and DecodeMessageParameters handle the
 * incoming direction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All members are static and the class holds no per-instance data, so it works as a set of helper
/// functions around one shared instance ID.
/// </summary>
internal class msUPnPMessage
{
	/// <summary>
	/// Every wrapping builder passes this value as the third LogicDataTunnelProtocol constructor
	/// argument. It is read each time a message is built, so a new value affects only strings built
	/// after it is set.
	/// </summary>
	private static string _instanceID = "";
	/// <summary>
	/// The accessors pass the value straight through with no checks, so any string, including null,
	/// is stored and used as is by later builders.
	/// </summary>
	public static string InstanceID
	{
		get
		{
			return _instanceID;
		}
		
		set
		{
			_instanceID = value;
		}
	}

	#region Method to create all enum MsUPnPCommands as string


	/// <summary>
	/// Returns a dictionary with exactly one entry when the command has a case below. The key is
	/// the enum name lower-cased and the value is the encoder's text. For example, Play with
	/// {"udn":"u1"} gives { "play" : "{\"udn\":\"u1\"}" }.
	/// </summary>
	public static Dictionary<string, string> GetParameters(EmsUPnPCommand upnp_command_type, Dictionary<string, string> parameters)
	{
		Dictionary<string, string> upnp_parameters = new Dictionary<string, string>();

		// There is no default branch, so a command with no case here, such as Unknown, falls
		// through and produces an empty dictionary, not an exception.
		switch (upnp_command_type)
		{
		case EmsUPnPCommand.Play:
			// The key made here matches the lower-case case labels in StringToEmsUPnPCommand, so a
			// receiver can map the key back to the same enum value.
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayCommand(parameters));
			break;		
		case EmsUPnPCommand.Pause:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePauseCommand(parameters));
			break;		
		case EmsUPnPCommand.Stop:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeStopCommand(parameters));
			break;
		case EmsUPnPCommand.NextTrack:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeNextTrackCommand(parameters));
			break;
		case EmsUPnPCommand.PreviousTrack:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePreviousTrackCommand(parameters));
			break;	
		case EmsUPnPCommand.Volume:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeVolumeCommand(parameters));
			break;
		case EmsUPnPCommand.Mute:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeMuteCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeNormal:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeNormalCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeRepeatAll:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeRepeatAllCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeRepeatOne:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeRepeatOneCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeShuffleNoRepeat:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeShuffleNoRepeatCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeShuffle:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeShuffleCommand(parameters));
			break;
		case EmsUPnPCommand.PlayModeShuffleRepeatOne:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayModeShuffleRepeatOneCommand(parameters));
			break;
		case EmsUPnPCommand.PlayUrl:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayURLCommand(parameters));
			break;
		// Ack is the only command built here by a Response builder
		// (CreateAckLogicDataProtocolResponse). Every other wrapping builder creates a Request.
		case EmsUPnPCommand.Ack:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeAckCommand(parameters));
			break;
		// Unlike the other commands, the value stored here is a JSON array taken from the
		// "devices" entry, not an object.
		case EmsUPnPCommand.DevicesList:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeUPnPDevicesListCommand(parameters));
			break;
		// The graph encoder ignores its input, so the "upnpgraph" entry from
		// CreateUPnPGraphRequestParameters never reaches the output text.
		case EmsUPnPCommand.UPnPGraph:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeUPnPGraphCommand(parameters));
			break;
		case EmsUPnPCommand.Browse:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeBrowseCommand(parameters));
			break;
		case EmsUPnPCommand.PlayerInfo:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayerInfoCommand(parameters));
			break;
		case EmsUPnPCommand.PlayerMode:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodePlayerModeCommand(parameters));
			break;
		// The Services encoder also ignores its input. This case and UPnPGraph are the only ones
		// that do not read the dictionary, so they are the only ones that still work when it is
		// null.
		case EmsUPnPCommand.Services:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeServicesCommand(parameters));
			break;
		case EmsUPnPCommand.SearchRadio:
			upnp_parameters.Add(upnp_command_type.ToString().ToLower(), EncodeSearchRadioCommand(parameters));
			break;
		}

		// The Add calls above would throw on a duplicate key. That cannot happen because a fresh
		// dictionary gets at most one Add.
		return upnp_parameters;
	}

	#endregion

	#region Method to encode parameters from enum MsUPnPCommands as string
	
	/// <summary>
	/// Produces an object with a single "value" field when the key is present, and "{}" otherwise.
	/// </summary>
	public static string EncodeAckCommand(Dictionary<string, string> parameters)
	{
		string validate_command_string = "";

		string value = "";

		// If the key is missing, TryGetValue leaves value as null, and the else branch replaces
		// the whole result with "{}".
		if(parameters.TryGetValue ("value", out value))
		{
			// The value is inserted without surrounding quotes, unlike the other encoders. With
			// CreateAckParameters(true) the result is {"value":True}, because bool.ToString gives
			// "True".
			validate_command_string = "{\"value\":" + value + "}";
		}
		else
		{
			validate_command_string = "{}";
		}
		return validate_command_string;
	}

	#region UPnP DevicesList
	/// <summary>
	/// Passes through a pre-built JSON array text, normally the one CreateDevicesListParameters
	/// makes. The text is not parsed or checked here.
	/// </summary>
	public static string EncodeUPnPDevicesListCommand(Dictionary<string, string> parameters)
	{
		string upnpdeviceslist_command_string = "";

		// When "devices" is missing, TryGetValue sets the out variable to null; the fallback then
		// makes the result the empty array "[]".
		if(!parameters.TryGetValue("devices", out upnpdeviceslist_command_string))
		{
			upnpdeviceslist_command_string = "[]";
		}

		return upnpdeviceslist_command_string;
	}
	#endregion UPnP DevicesList

	#region Play URL

	/// <summary>
	/// All four keys must be present, or the result is just "{}". CreatePlayURLParameters always
	/// supplies all four, so messages built by it always carry the full object.
	/// </summary>
	public static string EncodePlayURLCommand(Dictionary<string, string> parameters)
	{
		string uplay_url = "{";

		if(parameters.ContainsKey("url") && parameters.ContainsKey("udn") && parameters.ContainsKey("autostart") && parameters.ContainsKey("uriMetadata"))
		{
			// The incoming key "uriMetadata" is written under the name "uri_metadata", and its
			// value goes through LogicDataTunnelProtocol.EncodeBase64. The other three values are
			// inserted as is inside quotes, so autostart becomes "True" or "False".
			uplay_url += "\"url\":\"" + parameters["url"] + "\",\"udn\":\"" + parameters["udn"] +  "\",\"autostart\":\"" + parameters["autostart"] + "\",\"uri_metadata\":\"" + LogicDataTunnelProtocol.EncodeBase64(parameters["uriMetadata"]) + "\"";
		}
		
		uplay_url += "}";
		return uplay_url;
	}

	#endregion Play URL

	#region Play

	/// <summary>
	/// Wraps the optional "udn" entry in a one-field object. For udn "u1" the text is {"udn":"u1"},
	/// and without the key it is "{}". Other dictionary entries are ignored.
	/// </summary>
	public static string EncodePlayCommand(Dictionary<string, string> parameters)
	{
		string play = "{";
		
		// ContainsKey is checked before indexing because the indexer would throw
		// KeyNotFoundException on a missing key.
		if(parameters.ContainsKey("udn"))
		{
			play += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play += "}";
		return play;
	}

	#endregion Play

	#region Pause

	/// <summary>
	/// Output has the same shape as EncodePlayCommand. The receiver tells pause from play only by
	/// the outer "pause" key that GetParameters adds.
	/// </summary>
	public static string EncodePauseCommand(Dictionary<string, string> parameters)
	{
		string pause = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			pause += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		pause += "}";
		return pause;
	}

	#endregion Pause

	#region Stop

	/// <summary>
	/// Same udn-only shape; the outer key "stop" alone marks the action.
	/// </summary>
	public static string EncodeStopCommand(Dictionary<string, string> parameters)
	{
		string stop = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			stop += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		stop += "}";
		return stop;
	}

	#endregion Stop

	#region NextTrack

	/// <summary>
	/// Same udn-only shape; GetParameters stores it under "nexttrack".
	/// </summary>
	public static string EncodeNextTrackCommand(Dictionary<string, string> parameters)
	{
		string next_track = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			 next_track += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		next_track += "}";
		return next_track;
	}

	#endregion NextTrack

	#region PreviousTrack

	/// <summary>
	/// Same udn-only shape; GetParameters stores it under "previoustrack".
	/// </summary>
	public static string EncodePreviousTrackCommand(Dictionary<string, string> parameters)
	{
		string previous_track = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			previous_track += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		previous_track += "}";
		return previous_track;
	}


	#endregion PreviousTrack

	#region Volume

	/// <summary>
	/// Both "udn" and "value" are required; if either is missing the result is "{}". The value is
	/// written as a quoted string, so CreateVolumeParameters("u1", 0.5f) encodes to
	/// {"udn":"u1","value":"0.5"}.
	/// </summary>
	public static string EncodeVolumeCommand(Dictionary<string, string> parameters)
	{
		string volume = "{";

		if(parameters.ContainsKey("udn") && parameters.ContainsKey("value"))
		{
			volume += "\"udn\":\"" + parameters["udn"] + "\",\"value\":\"" + parameters["value"] + "\"";
		}

		volume += "}";
		return volume;
	}

	#endregion Volume

	#region Mute

	/// <summary>
	/// Same two-key rule as volume. A bool from CreateMuteParameters appears quoted, for example
	/// {"udn":"u1","value":"False"}.
	/// </summary>
	public static string EncodeMuteCommand(Dictionary<string, string> parameters)
	{
		string mute = "{";
		
		if(parameters.ContainsKey("udn") && parameters.ContainsKey("value"))
		{
			mute += "\"udn\":\"" + parameters["udn"] + "\",\"value\":\"" + parameters["value"] + "\"";
		}
		
		mute += "}";
		return mute;
	}

	#endregion Mute

	#region PlayModeNormal

	/// <summary>
	/// This play-mode encoder and the next five all produce the same udn-only text. The chosen mode
	/// is carried only by the outer key, here "playmodenormal".
	/// </summary>
	public static string EncodePlayModeNormalCommand(Dictionary<string, string> parameters)
	{
		string play_mode_normal = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_normal += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_normal += "}";
		return play_mode_normal;
	}

	#endregion PlayModeNormal

	#region PlayModeRepeatAll

	/// <summary>
	/// Outer key "playmoderepeatall"; the body is only the optional udn.
	/// </summary>
	public static string EncodePlayModeRepeatAllCommand(Dictionary<string, string> parameters)
	{
		string play_mode_repeat_all = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_repeat_all += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_repeat_all += "}";
		return play_mode_repeat_all;
	}

	#endregion PlayModeRepeatAll

	#region PlayModeRepeatOne

	/// <summary>
	/// Outer key "playmoderepeatone"; the body is only the optional udn.
	/// </summary>
	public static string EncodePlayModeRepeatOneCommand(Dictionary<string, string> parameters)
	{
		string play_mode_repeat_one = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_repeat_one += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_repeat_one += "}";
		return play_mode_repeat_one;
	}

	#endregion PlayModeRepeatOne

	#region PlayModeShuffleNoRepeat

	/// <summary>
	/// Outer key "playmodeshufflenorepeat"; the body is only the optional udn.
	/// </summary>
	public static string EncodePlayModeShuffleNoRepeatCommand(Dictionary<string, string> parameters)
	{
		string play_mode_shuffle_no_repeat = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_shuffle_no_repeat += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_shuffle_no_repeat += "}";
		return play_mode_shuffle_no_repeat;
	}

	#endregion PlayModeShuffleNoRepeat

	#region PlayModeShuffle

	/// <summary>
	/// Outer key "playmodeshuffle". The name differs from "playmodeshufflenorepeat" and
	/// "playmodeshufflerepeatone" only by a suffix, but matching elsewhere is by whole string.
	/// </summary>
	public static string EncodePlayModeShuffleCommand(Dictionary<string, string> parameters)
	{
		string play_mode_shuffle = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_shuffle += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_shuffle += "}";
		return play_mode_shuffle;
	}

	#endregion PlayModeShuffle

	#region PlayModeShuffleRepeatOne

	/// <summary>
	/// Outer key "playmodeshufflerepeatone"; the body is only the optional udn.
	/// </summary>
	public static string EncodePlayModeShuffleRepeatOneCommand(Dictionary<string, string> parameters)
	{
		string play_mode_shuffle_repeat_one = "{";
		
		if(parameters.ContainsKey("udn"))
		{
			play_mode_shuffle_repeat_one += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		
		play_mode_shuffle_repeat_one += "}";
		return play_mode_shuffle_repeat_one;
	}

	#endregion PlayModeShuffleRepeatOne

	#region UPnP UPnPGraph
	/// <summary>
	/// Always returns "{}" whatever the dictionary holds, including the "upnpGraph" array from
	/// CreateUPnPGraphParameters.
	/// </summary>
	public static string EncodeUPnPGraphCommand(Dictionary<string, string> parameters)
	{
		string upnpgraph_command_string = "{" + "}";

		return upnpgraph_command_string;
	}
	
	#endregion UPnP UPnPGraph

	#region Browse
	/// <summary>
	/// Both "udn" and "id" are needed. With only one of them the body is "{}", and the "folders"
	/// entry from CreateBrowseResponseParameters is never read here.
	/// </summary>
	public static string EncodeBrowseCommand(Dictionary<string, string> parameters)
	{
		string browse_string = "{";

		if(parameters.ContainsKey("udn") && parameters.ContainsKey("id"))
		{
			browse_string += "\"udn\":\"" + parameters["udn"] + "\",\"id\":\"" + parameters["id"] + "\"";
		}

		browse_string += "}";

		return browse_string;
	}

	#endregion Browse

	#region PlayerInfo
	/// <summary>
	/// Udn-only object, stored by GetParameters under "playerinfo".
	/// </summary>
	public static string EncodePlayerInfoCommand(Dictionary<string, string> parameters)
	{
		string player_info_string = "{";

		if(parameters.ContainsKey("udn"))
		{
			player_info_string += "\"udn\":\"" + parameters["udn"] + "\"";
		}

		player_info_string += "}";

		return player_info_string;
	}
	#endregion PlayerInfo

	#region PlayerMode
	/// <summary>
	/// Each of the two fields is optional on its own, unlike volume or browse, which need both keys
	/// or emit nothing.
	/// </summary>
	public static string EncodePlayerModeCommand(Dictionary<string, string> parameters)
	{
		string player_mode_string = "{";

		if(parameters.ContainsKey("udn"))
		{
			player_mode_string += "\"udn\":\"" + parameters["udn"] + "\"";
		}
		if(parameters.ContainsKey("playerMode"))
		{
			// A length above 1 means more than the opening brace was written, that is, udn is
			// present. This puts the comma only between two fields: only playerMode "m" gives
			// {"playerMode":"m"}, and both give {"udn":"u1","playerMode":"m"}.
			if(player_mode_string.Length > 1)
				player_mode_string += ",";
			player_mode_string += "\"playerMode\":\"" + parameters["playerMode"] + "\"";
		}

		player_mode_string += "}";

		return player_mode_string;
	}
	#endregion PlayerMode

	#region Services
	/// <summary>
	/// Always returns "{}"; the dictionary is never read.
	/// </summary>
	public static string EncodeServicesCommand(Dictionary<string, string> parameters)
	{


		string services_command_string = "{" 
		//No parameters for Services
		+ "}";

		return services_command_string;
	}
	
	#endregion Services

	#region SearchRadio

	/// <summary>
	/// Writes the optional "radioURL" entry as a quoted field under the same key name, or "{}"
	/// without it.
	/// </summary>
	public static string EncodeSearchRadioCommand(Dictionary<string, string> parameters)
	{
		string search_radio = "{";
		
		if(parameters.ContainsKey("radioURL"))
		{
			search_radio += "\"radioURL\":\"" + parameters["radioURL"] + "\"";
		}
		
		search_radio += "}";
		return search_radio;
	}
	
	#endregion

	#endregion Method to encode parameters from enum MsUPnPCommands as string

	#region Methods to create parameters for enum MsUPnPCommands

	/// <summary>
	/// The bool becomes "True" or "False" through bool.ToString, and EncodeAckCommand then inserts
	/// that text without quotes.
	/// </summary>
	public static Dictionary<string, string> CreateAckParameters(bool value)
	{
		Dictionary<string, string> ack_parameters = new Dictionary<string, string>()
		{
			{"value", value.ToString() }
		};
		return ack_parameters;
	}

	#region DevicesList
	/// <summary>
	/// Joins each device's ToString text into one array text under the key "devices", which
	/// EncodeUPnPDevicesListCommand reads back.
	/// </summary>
	public static Dictionary<string, string> CreateDevicesListParameters(List<UPnPDevice> devices)
	{
		Dictionary<string, string> devicesList_parameters = new Dictionary<string, string>();
		
		string json_upnp_devicesList = "[";
		// A comma is appended after every element, so the last one leaves a trailing comma that
		// the next step removes.
		foreach(UPnPDevice device in devices)
		{
			json_upnp_devicesList += device.ToString() + ",";
		}
		
		// For two devices the string goes "[a,b," to "[a,b" and then to "[a,b]". With no devices
		// the guard keeps the lone "[" from being cut, and the result is "[]".
		if(devices.Count > 0)
			json_upnp_devicesList = json_upnp_devicesList.Substring(0, json_upnp_devicesList.Length - 1);

		json_upnp_devicesList += "]";
		
		devicesList_parameters.Add("devices", json_upnp_devicesList);

		return devicesList_parameters;
	}
	#endregion DevicesList

	#region Play URL

	/// <summary>
	/// Always fills all four keys that EncodePlayURLCommand requires. An omitted autostart becomes
	/// "True" and an omitted uriMetadata becomes the empty string.
	/// </summary>
	public static Dictionary<string, string> CreatePlayURLParameters(string url, string udn, bool autostart = true, string uriMetadata = "")
	{
		Dictionary<string, string> playurl_parameters = new Dictionary<string, string>()
		{
			{"url", url },
			{"udn", udn },
			{"autostart", autostart.ToString() },
			{"uriMetadata", uriMetadata}
		};
		return playurl_parameters;
	}

	#endregion Play URL

	#region Play

	/// <summary>
	/// The single "udn" entry is the only key EncodePlayCommand reads. The same holds for the
	/// pause, stop, track, play-mode and player-info builders below.
	/// </summary>
	public static Dictionary<string, string> CreatePlayParameters(string udn)
	{
		Dictionary<string, string> play_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};
		return play_parameters;
	}

	#endregion Play

	#region Pause

	public static Dictionary<string, string> CreatePauseParameters(string udn)
	{
		Dictionary<string, string> pause_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return pause_parameters;
	}

	#endregion Pause

	#region Stop

	public static Dictionary<string, string> CreateStopParameters(string udn)
	{
		Dictionary<string, string> stop_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return stop_parameters;
	}

	#endregion Stop

	#region PreviousTrack

	public static Dictionary<string, string> CreatePreviousTrackParameters(string udn)
	{
		Dictionary<string, string> previous_track_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return previous_track_parameters;
	}

	#endregion PreviousTrack

	#region NextTrack

	public static Dictionary<string, string> CreateNextTrackParameters(string udn)
	{
		Dictionary<string, string> next_track_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};
		return next_track_parameters;
	}

	#endregion NextTrack

	#region Volume

	/// <summary>
	/// Produces the two keys EncodeVolumeCommand needs, so both always reach the encoded text.
	/// </summary>
	public static Dictionary<string, string> CreateVolumeParameters(string udn, float value)
	{
		// The float is formatted with the invariant culture, so a value of 0.5 always becomes
		// "0.5" whatever the locale.
		Dictionary<string, string> volume_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
			{"value", value.ToString(System.Globalization.CultureInfo.InvariantCulture) }
		};		
		return volume_parameters;
	}

	#endregion Volume

	#region Mute

	/// <summary>
	/// The bool is stored as "True" or "False" and later emitted in quotes by EncodeMuteCommand.
	/// </summary>
	public static Dictionary<string, string> CreateMuteParameters(string udn, bool value)
	{
		Dictionary<string, string> mute_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
			{"value", value.ToString() }
		};		
		return mute_parameters;
	}

	#endregion Mute

	#region PlayModeNormal

	public static Dictionary<string, string> CreatePlayModeNormalParameters(string udn)
	{
		Dictionary<string, string> play_mode_normal_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_normal_parameters;
	}

	#endregion PlayModeNormal

	#region PlayModeRepeatAll

	public static Dictionary<string, string> CreatePlayModeRepeatAllParameters(string udn)
	{
		Dictionary<string, string> play_mode_repeat_all_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_repeat_all_parameters;
	}

	#endregion PlayModeRepeatAll

	#region PlayModeRepeatOne

	public static Dictionary<string, string> CreatePlayModeRepeatOneParameters(string udn)
	{
		Dictionary<string, string> play_mode_repeat_one_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_repeat_one_parameters;
	}

	#endregion PlayModeRepeatOne

	#region PlayModeShuffleNoRepeat

	public static Dictionary<string, string> CreatePlayModeShuffleNoRepeatParameters(string udn)
	{
		Dictionary<string, string> play_mode_shuffle_no_repeat_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_shuffle_no_repeat_parameters;
	}

	#endregion PlayModeShuffleNoRepeat

	#region PlayModeShuffle

	public static Dictionary<string, string> CreatePlayModeShuffleParameters(string udn)
	{
		Dictionary<string, string> play_mode_shuffle_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_shuffle_parameters;
	}

	#endregion PlayModeShuffle

	#region PlayModeShuffleRepeatOne

	public static Dictionary<string, string> CreatePlayModeShuffleRepeatOneParameters(string udn)
	{
		Dictionary<string, string> play_mode_shuffle_repeat_one_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
		};		
		return play_mode_shuffle_repeat_one_parameters;
	}

	#endregion PlayModeShuffleRepeatOne

	#region UPnPGraph

	/// <summary>
	/// Builds the array in the same way as CreateDevicesListParameters, with the same
	/// trailing-comma trim and "[]" for an empty list, but stores it under "upnpGraph".
	/// </summary>
	public static Dictionary<string, string> CreateUPnPGraphParameters(List<UPnPDevice> devices)
	{

		Dictionary<string, string> upnpgraph_parameters = new Dictionary<string, string>();
		
		string json_upnp_graph = "[";
		foreach(UPnPDevice device in devices)
		{
			json_upnp_graph += device.ToString() + ",";
		}
		
		if(devices.Count > 0)
			json_upnp_graph = json_upnp_graph.Substring(0, json_upnp_graph.Length - 1);

		json_upnp_graph += "]";
		
		upnpgraph_parameters.Add("upnpGraph", json_upnp_graph);

		return upnpgraph_parameters;
	}
	/// <summary>
	/// The single entry has an empty value and exists only to name the request.
	/// EncodeUPnPGraphCommand ignores it and emits "{}".
	/// </summary>
	public static Dictionary<string, string> CreateUPnPGraphRequestParameters()
	{

		Dictionary<string, string> upnpgraph_request_parameters = new Dictionary<string, string>();

		upnpgraph_request_parameters.Add("upnpgraph", "");

		return upnpgraph_request_parameters;
	}
	
	#endregion UPnPGraph

	#region Browse
	/**
	 * Create input parameters for Browse request
	 */
	public static Dictionary<string, string> CreateBrowseParameters(string udn, string id)
	{
		// Supplies both keys, which EncodeBrowseCommand needs before it writes anything.
		Dictionary<string, string> browse_parameters = new Dictionary<string, string>()
		{
			{"udn", udn },
			{"id", id }
		};
		return browse_parameters;
	}

	/**
	 * Create output parameters for Browse response
	 */
	public static Dictionary<string, string> CreateBrowseResponseParameters(string jsonFolders)
	{
		// The folders text is stored unchanged under "folders", a key that no encoder in this
		// class reads.
		Dictionary<string, string> browse_response_parameters = new Dictionary<string, string>()
		{
			{"folders", jsonFolders }
		};
		return browse_response_parameters;
	}
	#endregion Browse

	#region PlayerInfo
	/**
	 * Create input parameters for PlayerInfo request
	 */
	public static Dictionary<string, string> CreatePlayerInfoParameters(string udn)
	{
		Dictionary<string, string> player_info_parameters = new Dictionary<string, string>()
		{
			{"udn", udn }
		};
		return player_info_parameters;
	}


	#endregion PlayerInfo

	#region PlayerMode
	/**
	 * Create input parameters for PlayerMode request
	 */
	public static Dictionary<string, string> CreatePlayerModeParameters(string udn, string playerMode)
	{
		// Both keys are always present, so EncodePlayerModeCommand emits both fields joined by a
		// comma.
		Dictionary<string, string> player_info_mode = new Dictionary<string, string>()
		{
			{"udn", udn },
			{"playerMode", playerMode }
		};
		return player_info_mode;
	}
	
	#endregion PlayerMode
	#endregion Methods to create parameters for enum MsUPnPCommands

	#region Methods to create LogicDataTunnelProtocol Request for specific purpose

	/**
	 * Create LogicDataTunnelProtocol request on Play UPnPCommands
	 */
	public static string CreatePlayLogicDataProtocolRequest(string udn)
	{
		// Traced for udn "u1": CreatePlayParameters gives {udn:u1}, GetParameters turns it into
		// {"play":"{\"udn\":\"u1\"}"}, and that dictionary becomes the payload of a UPnP Request
		// packet. The packet's ToString text is the return value.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.Play, CreatePlayParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on Pause UPnPCommands
	 */
	public static string CreatePauseLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.Pause, CreatePauseParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on Stop UPnPCommands
	 */
	public static string CreateStopLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.Stop, CreateStopParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on NextTrack UPnPCommands
	 */
	public static string CreateNextTrackLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.NextTrack, CreateNextTrackParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PreviousTrack UPnPCommands
	 */
	public static string CreatePreviousTrackLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PreviousTrack, CreatePreviousTrackParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on Volume UPnPCommands
	 */
	public static string CreateVolumeLogicDataProtocolRequest(string udn, float value)
	{
		// The float is turned into invariant-culture text before encoding, so the message text
		// does not depend on the sender's locale.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.Volume, CreateVolumeParameters(udn, value))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on Mute UPnPCommands
	 */
	public static string CreateMuteLogicDataProtocolRequest(string udn, bool value)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                ELogicDataTunnelCommandType.Request,
		                _instanceID,
		                LogicDataTunnelProtocol.EVEBroadcastID,
		                LogicDataTunnelProtocol.EVEBroadcastID,
		                GetParameters(EmsUPnPCommand.Mute, CreateMuteParameters(udn, value))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeNormal UPnPCommands
	 */
	public static string CreatePlayModeNormalLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeNormal, CreatePlayModeNormalParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeRepeatAll UPnPCommands
	 */
	public static string CreatePlayModeRepeatAllLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeRepeatAll, CreatePlayModeRepeatAllParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeRepeatOne UPnPCommands
	 */
	public static string CreatePlayModeRepeatOneLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeRepeatOne, CreatePlayModeRepeatOneParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeShuffleNoRepeat UPnPCommands
	 */
	public static string CreatePlayModeShuffleNoRepeatLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeShuffleNoRepeat, CreatePlayModeShuffleNoRepeatParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeShuffle UPnPCommands
	 */
	public static string CreatePlayModeShuffleLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeShuffle, CreatePlayModeShuffleParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayModeShuffleRepeatOne UPnPCommands
	 */
	public static string CreatePlayModeShuffleRepeatOneLogicDataProtocolRequest(string udn)
	{
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayModeShuffleRepeatOne, CreatePlayModeShuffleRepeatOneParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayUrl UPnPCommands
	 */
	public static string CreatePlayUrlLogicDataProtocolRequest(string udn, string url, bool autostart = true)
	{
		// Arguments are passed to CreatePlayURLParameters in its own order, whose first two
		// parameters are url and then udn. The metadata falls back to its default "", so the encoded uri_metadata
		// is the Base64 of an empty string.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayUrl, CreatePlayURLParameters(url, udn, autostart))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on Browse UPnPCommands
	 */
	public static string CreateBrowseLogicDataProtocolRequest()
	{
		return "";
	}

	/**
	 * Create LogicDataTunnelProtocol request on Devices List UPnPCommands
	 */
	public static string CreateDevicesListLogicDataProtocolRequest()
	{
		return "";
	}

	/**
	 * Create LogicDataTunnelProtocol request on UPnPGraph UPnPCommands
	 */
	public static string CreateGetUPnPGraphLogicDataProtocolRequest()
	{
		// This is the only request builder that passes EVELogicID instead of EVEBroadcastID as the
		// fourth constructor argument. The payload is {"upnpgraph":"{}"}.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVELogicID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.UPnPGraph, CreateUPnPGraphRequestParameters())).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol response on UPnPGraph UPnPCommands
	 */
	public static string CreateGetUPnPGraphLogicDataProtocolResponse()
	{
		return "";
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayerInfo UPnPCommands
	 */
	public static string CreatePlayerInfoLogicDataProtocolRequest(string udn)
	{
		// Same envelope as the other udn requests; the payload key is "playerinfo".
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayerInfo, CreatePlayerInfoParameters(udn))).ToString();
	}

	/**
	 * Create LogicDataTunnelProtocol request on PlayerMode UPnPCommands
	 */
	public static string CreatePlayerModeRequest(string udn, string playerMode)
	{
		// The payload key is "playermode", and both udn and playerMode are encoded.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Request,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.PlayerMode, CreatePlayerModeParameters(udn, playerMode))).ToString();
	}

	#endregion Methods to create LogicDataTunnelProtocol Request for specific purpose

	#region Methods to create LogicDataTunnelProtocol Response for specific purpose
	
	public static string CreateAckLogicDataProtocolResponse(bool ackValue)
	{
		// Uses the Response command type with the broadcast IDs in both ID positions. For true the
		// payload is {"ack":"{\"value\":True}"}.
		return new LogicDataTunnelProtocol(ELogicDataTunnelPluginType.UPnP,
		                                   ELogicDataTunnelCommandType.Response,
		                                   _instanceID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   LogicDataTunnelProtocol.EVEBroadcastID,
		                                   GetParameters(EmsUPnPCommand.Ack, CreateAckParameters (ackValue))).ToString();
	}
	#endregion Methods to create LogicDataTunnelProtocol Response for specific purpose

	#region Comparison of enumeIDmsUPnPCommands withsCommandType as a string to retrieve a UPnP command

	#region UPnP
	/// <summary>
	/// Maps a command name back to its enum value. Each case label is the lower-case enum name, the
	/// same text GetParameters uses as a key.
	/// </summary>
	public static EmsUPnPCommand StringToEmsUPnPCommand(string command)
	{
		// Lower-casing first makes the match case-insensitive, so "PlayModeShuffle" and
		// "playmodeshuffle" both give PlayModeShuffle. A null command throws here.
		switch (command.ToLower())
		{
		case "play":
			return EmsUPnPCommand.Play;
		case "pause":
			return EmsUPnPCommand.Pause;
		case "stop":
			return EmsUPnPCommand.Stop;
		case "nexttrack":
			return EmsUPnPCommand.NextTrack;
		case "previoustrack":
			return EmsUPnPCommand.PreviousTrack;
		case "volume":
			return EmsUPnPCommand.Volume;
		case "mute":
			return EmsUPnPCommand.Mute;
		case "playmodenormal":
			return EmsUPnPCommand.PlayModeNormal;
		case "playmoderepeatall":
			return EmsUPnPCommand.PlayModeRepeatAll;
		case "playmoderepeatone":
			return EmsUPnPCommand.PlayModeRepeatOne;
		case "playmodeshufflenorepeat":
			return EmsUPnPCommand.PlayModeShuffleNoRepeat;                                                                                                                                           	
		case "playmodeshuffle":
			return EmsUPnPCommand.PlayModeShuffle;
		case "playmodeshufflerepeatone":
			return EmsUPnPCommand.PlayModeShuffleRepeatOne;
		case "playurl":
			return EmsUPnPCommand.PlayUrl;
		case "browse":
			return EmsUPnPCommand.Browse;
		case "deviceslist":
			return EmsUPnPCommand.DevicesList;
		case "ack":
			return EmsUPnPCommand.Ack;
		case "upnpgraph":
			return EmsUPnPCommand.UPnPGraph;
		case "playerinfo":
			return EmsUPnPCommand.PlayerInfo;
		case "playermode":
			return EmsUPnPCommand.PlayerMode;
		case "services":
			return EmsUPnPCommand.Services;
		case "searchradio":
			return EmsUPnPCommand.SearchRadio;
		// Any other text, including an empty string or a name with extra characters, gives
		// Unknown. If that value is passed to GetParameters, the result is an empty dictionary.
		default:
			return EmsUPnPCommand.Unknown;
		}
	}
	#endregion UPnP

	#region CommonUtility

	/// <summary>
	/// Copies every key unchanged into a new dictionary and runs each value through
	/// LogicDataTunnelProtocol.DecodeBase64; the input dictionary is not modified.
	/// </summary>
	public static Dictionary<string, string> DecodeMessageParameters(Dictionary<string, string> parameters)
	{
		Dictionary<string, string> decoded_parameters = new Dictionary<string, string>();
		foreach(KeyValuePair<string, string> pair in parameters)
		{
			// Keys come from a dictionary and are already unique, so Add cannot hit a duplicate.
			// Any failure comes from the decoding call on a value.
			decoded_parameters.Add(pair.Key, LogicDataTunnelProtocol.DecodeBase64(pair.Value));
		}
		
		return decoded_parameters;
	}

	#endregion
	#endregion Comparison of enumeIDmsUPnPCommands withsCommandType as a string to retrieve a UPnP command
}
