/*
 * Event payload that carries the media's new length as a long value.
 */
namespace UMP.Wrappers
{
    internal struct PlayerLengthChanged
    {
        public long NewLength;
    }
}
