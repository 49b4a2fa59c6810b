/*
 * Int-backed slave type codes: Subtitle is 0 and Audio is 1.
 */
namespace UMP.Wrappers
{
    internal enum MediaSlaveType : int
    {
        Subtitle = 0,
        Audio = 1
    }
}
