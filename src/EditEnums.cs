/// <summary>
/// Choices for editing screens: the rows of the login and settings editor, the edit modes, the
/// title bar modes and the row styles.
/// </summary>
public enum EEditLoginRow
{
    Title,
    IpAddress,
    Username,
    Password,
    ColorImage,
    ColorText,
    Photo,
    Pin,
    DeleteLogin,
    ScreenOrientation,
    AutoSearch,
    /// <summary>
    /// Unknown is not the last member. It is 11 and AlwaysOnScreen is 12, so Unknown cannot serve
    /// as a count or an upper bound.
    /// </summary>
    Unknown,
    AlwaysOnScreen,
    AutoLogoutOnUpToBackground,
    AppVersion,
    UseFX,
    Name,
    Surname,
    AccessScheduling,
    AccessZones,
    ZwaveInclusion,
    ZwaveExclusion,
    ZwaveReset,
    ZwaveDevices,
    AddComponent,
    AddIcon,
    PowerConsumption,
    ScaleSize,
    IsArabic,
    AutoResolveIP,
    IdleTime,
    ScreenHeight,
    ScreenWidth,
    ForceExit,
    QRCodeAccess,
    MultiEVE,
    HaveNotch,
    SaveAccounts,
    RestoreAccounts,
    EnableNotification,
    Language,
    SupportEmail,
    FullScreen,
    Backup,
    BackupRestore
}

public enum EEditMode
{
    /// <summary>
    /// Timer is 0, so an unset EEditMode reads as Timer.
    /// </summary>
    Timer,
    Info,
    Normal,
    Recording,
    Zwave,
    EditUI,
    ForceTimer,
    Favorites,
    TimerCalendar
}

public enum ELogin2TitelBarMode
{
    Normal,
    Back,
    Edit
}

public enum ELoginRowStyle
{
    Normal,
    Small
}
