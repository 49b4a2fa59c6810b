/*
 * Parameterless callback interface for the player entering its stopped state.
 */
namespace UMP
{
    public interface IPlayerStoppedListener
    {
        void OnPlayerStopped();
    }
}
