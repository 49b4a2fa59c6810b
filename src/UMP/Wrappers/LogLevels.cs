/*
 * Internal native log levels; value 1 is unused, so Notice, Warning and Error run from 2 to 4.
 */
namespace UMP.Wrappers
{
    internal enum LogLevels : int
    {
        Debug = 0,
        Notice = 2,
        Warning = 3,
        Error = 4
    }
}
