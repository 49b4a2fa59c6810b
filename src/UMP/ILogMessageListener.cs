/*
 * Callback interface that receives one PlayerManagerLogs.PlayerLog message per call.
 */
namespace UMP
{
    public interface ILogMessageListener
    {
        void OnLogMassage(PlayerManagerLogs.PlayerLog message);
    }
}
