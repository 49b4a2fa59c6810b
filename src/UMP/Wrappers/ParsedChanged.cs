/*
 * Event payload that carries the new parse status as a raw int value.
 */
namespace UMP.Wrappers
{
    internal struct ParsedChanged
    {
        public int NewStatus;
    }
}
