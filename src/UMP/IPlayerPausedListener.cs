/*
 * Parameterless callback interface for the player entering its paused state.
 */
namespace UMP
{
    public interface IPlayerPausedListener
    {
        void OnPlayerPaused();
    }
}
