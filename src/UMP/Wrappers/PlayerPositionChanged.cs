/*
 * Event payload that carries the player's new position as a float value.
 */
namespace UMP.Wrappers
{
    internal struct PlayerPositionChanged
    {
        public float NewPosition;
    }
}
