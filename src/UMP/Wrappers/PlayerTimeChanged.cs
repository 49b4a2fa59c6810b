/*
 * Event payload that carries the player's new time as a long value.
 */
namespace UMP.Wrappers
{
    internal struct PlayerTimeChanged
    {
        public long NewTime;
    }
}
