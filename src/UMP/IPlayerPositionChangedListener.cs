/*
 * Callback interface that reports a new player position as a float value.
 */
namespace UMP
{
    public interface IPlayerPositionChangedListener
    {
        void OnPlayerPositionChanged(float position);
    }
}
