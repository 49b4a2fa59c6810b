/*
 * Parameterless callback interface for the player reaching the end of its media.
 */
namespace UMP
{
    public interface IPlayerEndReachedListener
    {
        void OnPlayerEndReached();
    }
}
