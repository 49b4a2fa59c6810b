/*
 * Event payload that carries the player's new cache level as a float.
 */
namespace UMP.Wrappers
{
    internal struct PlayerBuffering
    {
        public float NewCache;
    }
}
