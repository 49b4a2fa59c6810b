/*
 * Callback interface that receives a prepared path string plus an isPreparing flag.
 */
namespace UMP
{
    public interface IPathPreparedListener
    {
        void OnPathPrepared(string path, bool isPreparing);
    }
}
