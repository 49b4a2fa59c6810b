/*
 * Callback interface that passes the file path of a snapshot the player has taken.
 */
namespace UMP
{
    public interface IPlayerSnapshotTakenListener
    {
        void OnPlayerSnapshotTaken(string path);
    }
}
