/*
 * Builds logic message frames and reports a version and the frame count. BuildMessage takes a
 * bWantsReturn flag. BuildMessageReturn takes an explicit mid and has no such flag.
 * msExpiringFrameTime is settable here, separately from the per-call msExpiringTime.
 */
namespace syvelin.Eden
{
    public interface IEdenLogicParser
    {
        string              version             { get; }
        int                 framesCount         { get; }
        int                 msExpiringFrameTime { get; set; }

        void                ClearAllMessages    ();
        IEdenLogicFrame     BuildMessage        ( uint id, string strCmdName, string jsonArgs, bool bWantsReturn = false, string tag = "", int msExpiringTime = 0 );
        IEdenLogicFrame     BuildMessageReturn  ( uint id, int mid, string strCmdName, string jsonArgs, string tag = "", int msExpiringTime = 0 );
    }
}
