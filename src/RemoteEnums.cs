/// <summary>
/// Enumerations for remote control views: tuner press and release, navigator keys, keypad sides,
/// the player's mode, state and item kinds, and the UPnP commands a remote player sends.
/// </summary>
public enum ECommandTuner
{
    MouseDownPlus,
    MouseDownMinus,
    MouseUpPlus,
    MouseUpMinus
}

public enum ENavigatorCommand
{
    up,
    down,
    left,
    rigth,
    function0,
    function1,
    function2,
    function3,
    preset0,
    preset1,
    preset2,
    preset3,
    preset4,
    preset5,
    click,
    unknow
}

public enum EKeyPadType
{
    KeyPadLeft,
    KeyPadRight
}

public enum ERemotePlayerCurrentMode
{
    Normal,
    RepeatAll,
    RepeatOne,
    ShuffleNoRepeat,
    Shuffle,
    ShuffleRepeatOne,
    ShuffleRepeat,
    Unknown
}

public enum ERemotePlayerCurrentState
{
    Play,
    Pause,
    Stop,
    Unknown
}

public enum ERemotePlayerItemType
{
    Device,
    File,
    Folder,
    Service,
    Unknown
}

/// <summary>
/// The PlayMode members follow the order of the first six modes of ERemotePlayerCurrentMode, but
/// start at 7 instead of 0, so map between the two enums by name.
/// </summary>
public enum EmsUPnPCommand
{
    Play,
    Pause,
    Stop,
    NextTrack,
    PreviousTrack,
    Volume,
    Mute,
    PlayModeNormal,
    PlayModeRepeatAll,
    PlayModeRepeatOne,
    PlayModeShuffleNoRepeat,
    PlayModeShuffle,
    PlayModeShuffleRepeatOne,
    PlayUrl,
    Browse,
    DevicesList,
    Ack,
    UPnPGraph,
    PlayerInfo,
    PlayerMode,
    SearchRadio,
    Services,
    Unknown
}
