/*
 * Enumerations for UPnP media and the logic data tunnel: item, folder and device kinds, UPnP
 * command names, and the commands, message types and plugins a tunnel message can carry.
 */
using UnityEngine;

public enum EUPnPItemType
{
    Folder,
    Item,
    Unknown
}

/// <summary>
/// Unknown is 0 here, unlike the neighbouring enums, where Unknown comes last.
/// </summary>
public enum EUPnPType {
	  Unknown,
	  Base,
	  MethodBase,
	  Browse,
	  Device,
	  Play,
	  Pause,
	  Stop,
	  NextTrack,
	  PreviousTrack,
	  Volume,
	  Mute,
	  ThumbsUp,
	  ThumbsDown,
	  Bookmark,
	  Power,
	  VolumeUp,
	  VolumeDown,
	  Preset1,
	  Preset2,
	  Preset3,
	  Preset4,
	  Preset5,
	  Preset6,
	  AuxInput,
	  ShuffleOff,
	  ShuffleOn,
	  RepeatOff,
	  RepeatOne,
	  RepeatAll,
	  PlayPause,
	  AddFavorite,
	  RemoveFavorite,
	  PlayModeNormal,
	  PlayModeRepeatAll,
	  PlayModeRepeatOne,
	  PlayModeShuffleNoRepeat,
	  PlayModeShuffle,
	  PlayModeShuffleRepeatOne,
	  PlayUrl,
	  PlayerInfo,
    PlayerMode
}

public enum EUPnPItemFolderType
{
	Audio,
	Video,
	Image,
	Other
}

public enum EUPnPDeviceType
{
	Server,
	Player,
	Unknown
}

public enum ELogicDataTunnelManagerCommand
{
    RefreshUPnPGraph,
    Unknown
}

public enum ELogicDataTunnelCommand
{
    UPnPPlayersDevice,
    UPnPServersDevice,
    UPnPExecuteCommand,
    
    Unknown
}

/// <summary>
/// LogicDataTunnelManager decodes a message into UPnP results only when its type is Response and
/// its plugin is UPnP.
/// </summary>
public enum ELogicDataTunnelCommandType
{
    Request,
    Response,
    Unknown
}

/// <summary>
/// Unknown is last, so its value, 15, equals the number of named plugins before it.
/// </summary>
public enum ELogicDataTunnelPluginType
{
    GoTo,
    UPnP,
    Form,
    Message,
    PowerMeter,
	Alexa,
	Onvif,
	Bot,
	RGBLight,
	ForceTimer,
    Timer,
	CheckIn,
	TimerCalendar,
    LogicPing,
	RemoteScenario,
    Unknown
}
