/*
 * Callback interface that passes the video width and height once the player is prepared.
 */
namespace UMP
{
    public interface IPlayerPreparedListener
    {
        void OnPlayerPrepared(int videoWidth, int videoHeight);
    }
}
