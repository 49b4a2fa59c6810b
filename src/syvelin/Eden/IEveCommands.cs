/*
 * Command sender for the Eve protocol. The Query methods are mostly named after CmdQuery entries
 * of EEveCommand and take only the ids, paths or names they need. The Send methods push broadcast
 * data, raw bus settings and typed parameter values. AddFrameToQueue accepts a prebuilt IFrame.
 */
using System.Net.Sockets;

namespace syvelin.Eden
{
    public interface IEveCommands
    {
        void    AddFrameToQueue                 ( IFrame iFrame );

        void    QueryParametersUID              ();
        void    QueryParameterValue             ( uint uid );
        void    QueryParameterConfiguration     ( uint uid );
        void    QueryParameterSettings          ( uint uid );
        void    QueryParameterUIConfiguration   ( uint uid );

        /// <summary>
        /// strUserName defaults to an empty string, so callers may omit it.
        /// </summary>
        void    QueryUserUI                     ( string strUserName = "" );
        void    QuerySendUserUI                 ( string strUserName, string strXMLUI );

        void    QueryDbMd5                      ();
        void    QueryDbMaxSize                  ();
        void    QueryClientLevel                ();

        void    QueryFolderCreate               ( string strFolder );
        void    QueryFolderDelete               ( string strFolder );

        void    QueryFileCreate                 ( string strFile );
        void    QueryFileDelete                 ( string strFile );
        void    QueryFileMd5                    ( string strFile );

        /// <summary>
        /// Takes an MD5 string together with a server file path.
        /// </summary>
        void    QueryDbChange                   ( string strMd5ServerFile, string strServerFile );

        void    QueryServerSerial               ();
        void    QueryServerLicenseID            ();
        void    QueryServerVersion              ();

        void    QueryParameterReady             ( uint uid );
        void    QueryClientsCount               ();
        void    QueryServerTimeStamp            ();

        void    QueryExecuteCommandLine         ( string strCommand );

        /// <summary>
        /// Takes a destination file, a source file, and an int offset and blockSize, matching
        /// CmdQueryFileAppendData at 1010014.
        /// </summary>
        void    QueryFileAppendData             ( string strDestinationFile, string strSourceFile, int offset, int blockSize );

        void    QueryDownloadConfiguration      ( string strFileDestination, string strMd5Configuration = "00000000000000000000000000000000" );
        /// <summary>
        /// The default blockSize of 512*1024 is evaluated at compile time to 524288.
        /// </summary>
        void    QueryUploadConfiguration        ( string strFileSource, int blockSize = 512*1024 );

        void    QueryEnableRawBusMessage        ();

        void    QueryUserProjectJson            ( string strUserName );

        void    QueryServerName                 ();

        /// <summary>
        /// Only this send method takes an EPriorityLevel; SendBroadcastData takes just a string and
        /// lines up with CmdBroadcastData at 1010025.
        /// </summary>
        void    SendBroadcastMessage            ( string strMessage, EPriorityLevel eLevel );
        void    SendBroadcastData               ( string strData );
        void    SendEnableRawBusMessage         ( bool bEnable );

        /// <summary>
        /// Sends a whole prebuilt IFrame, while the typed overloads below take a uid and a value.
        /// </summary>
        void    SendParameterValueAsFrame       ( IFrame iFrame );
        /// <summary>
        /// Each typed overload takes a uid, a value and a bPhysical flag that defaults to false.
        /// </summary>
        void    SendParameterValueAsByte        ( uint uid, byte val, bool bPhysical = false );
        void    SendParameterValueAsFloat       ( uint uid, float val, bool bPhysical = false );
        void    SendParameterValueAsUint        ( uint uid, uint val, bool bPhysical = false );
        void    SendParameterValueAsString      ( uint uid, string val, bool bPhysical = false );
        void    SendParameterValueAsArray       ( uint uid, byte[] val, bool bPhysical = false );
        /// <summary>
        /// Takes no uid; CmdQuantumFrame and the Quantum parameter both use 1010033.
        /// </summary>
        void    SendQuantumFrame                ( byte[] data, bool bPhysical = false );
    }   
}
