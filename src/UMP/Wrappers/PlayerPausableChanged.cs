/*
 * Event payload that holds the player's new pausable flag as an int.
 */
namespace UMP.Wrappers
{
    internal struct PlayerPausableChanged
    {
        public int NewPausable;
    }
}
