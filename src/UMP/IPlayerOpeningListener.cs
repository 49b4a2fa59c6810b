/*
 * Parameterless callback interface for the player entering its opening state.
 */
namespace UMP
{
    public interface IPlayerOpeningListener
    {
        void OnPlayerOpening();
    }
}
