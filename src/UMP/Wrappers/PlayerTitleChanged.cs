/*
 * Event payload that holds the player's new title number as an int.
 */
namespace UMP.Wrappers
{
    internal struct PlayerTitleChanged
    {
        public int NewTitle;
    }
}
