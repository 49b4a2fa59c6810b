/*
 * Parameterless callback interface for the player entering its playing state.
 */
namespace UMP
{
    public interface IPlayerPlayingListener
    {
        void OnPlayerPlaying();
    }
}
