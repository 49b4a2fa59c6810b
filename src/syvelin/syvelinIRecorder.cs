/*
 * Recorder contract: Start with a uid, Add uid and string values, Stop, and ToLogicString to
 * render; isRecording and pid expose its state.
 */
namespace syvelin
{
    public interface syvelinIRecorder
    {
        bool    isRecording     { get ; }
        uint    pid             { get ; }

        void    Start           ( uint uid );
        void    Stop            ();
        void    Add             ( uint uid, string strValue );
        string  ToLogicString   ();
    }
}
