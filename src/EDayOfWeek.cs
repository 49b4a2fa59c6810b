/// <summary>
/// Bit index in a timer event's day mask. Bit 7 (0x80) marks a disabled event.
/// </summary>
public enum EDayOfWeek
{
    DISABLE = 7
}
