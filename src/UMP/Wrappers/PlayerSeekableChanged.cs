/*
 * Event payload that holds the player's new seekable flag as an int.
 */
namespace UMP.Wrappers
{
    internal struct PlayerSeekableChanged
    {
        public int NewSeekable;
    }
}
