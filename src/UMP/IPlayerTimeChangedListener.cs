/*
 * Callback interface that reports the player's new time as a long value.
 */
namespace UMP
{
    public interface IPlayerTimeChangedListener
    {
        void OnPlayerTimeChanged(long time);
    }
}
