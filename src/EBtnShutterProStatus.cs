/// <summary>
/// Value of the shutter row's three buttons: left (down, Close), centre (Stop), right (up, Open),
/// the numbers the row's SetValue and GetValue use.
/// </summary>
public enum EBtnShutterProStatus
{
    Downwards = 1,
    Stop = 2,
    Upwards = 3
}
