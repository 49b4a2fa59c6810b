/*
 * Callback interface that reports player buffering progress as a float percentage.
 */
namespace UMP
{
    public interface IPlayerBufferingListener
    {
        void OnPlayerBuffering(float percentage);
    }
}
