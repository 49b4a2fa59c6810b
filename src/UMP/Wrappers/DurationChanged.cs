/*
 * Event payload that carries a media's new duration as a 64-bit long.
 */
namespace UMP.Wrappers
{
    internal struct DurationChanged
    {
        public long NewDuration;
    }
}
