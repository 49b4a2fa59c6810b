/// <summary>
/// Log entry types, event log states and the keys of system information fields.
/// </summary>
public enum ELogType
{
    Error,
    Info,
    Warning
}

public enum EventLogState
{
    /// <summary>
    /// The order differs from ELogType: 0 here is Warning, but ELogType 0 is Error, so convert
    /// between them by name.
    /// </summary>
    Warning,
    Error,
    Info,
    None
}

public enum EEveSystemInfoEnum
{
    EveServerName,
    EveRemoteVersion,
    EveServerVersion,
    ConnectionName,
    EveServerSerial,
    HostAddress,
    LicenseID,
    TimeStamp,
    ClientPriority,
    LocalAddress,
    RemoteAddress,
    CurrentAddress,
    ScreenHeight,
    ScreenWidth,
    CurrentScreenResolution,
    DeviceModel,
    DeviceName,
    LogicVersion,
    LogicStatus
}
