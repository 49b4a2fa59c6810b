/*
 * Eve protocol command numbers that run without gaps from 1010001 to 1010036. Where
 * EEdenSystemParameters has an entry with the same number, both enums hold that value.
 */
namespace syvelin
{
    public enum EEveCommand
    {
		CmdQueryParametersUID      = 1010001,
		CmdQueryParameterConfiguration  = 1010002,
		CmdSystemReload   = 1010003,
		CmdQueryParameterUIConfiguration = 1010004,
		CmdQueryUserUI = 1010005,
		CmdQueryDownloadConfiguration = 1010006,
		CmdQueryDbMd5 = 1010007,
		CmdQueryDbMaxSize = 1010008,
		CmdQueryClientLevel = 1010009,
		CmdQueryFolderDelete = 1010010,
		CmdQueryFolderCreate = 1010011,
		CmdQueryFileDelete = 1010012,
		CmdQueryFileCreate = 1010013,
		CmdQueryFileAppendData = 1010014,// añoadimos bytes al final de un fichero
		CmdQueryFileMd5            = 1010015,
		CmdQueryDbChange = 1010016,
		CmdQueryServerSerial      = 1010017,// se solicita el serie del equipo
		CmdQueryParameterReady   = 1010018,
		CmdQueryClientsCount    = 1010019,
		/// <summary>
		/// EEdenSystemParameters has no entry at 1010020, so this command has no parameter
		/// counterpart; the same holds for CmdSystemReload at 1010003.
		/// </summary>
		CmdNewClientConnected    = 1010020,
		CmdQueryServerTimeStamp    = 1010021,
		CmdEdenMessage          = 1010022,
		CmdQueryParameterSettings = 1010023,
		CmdQueryExecuteCommandLine = 1010024,
		CmdBroadcastData = 1010025,
        /// <summary>
        /// CmdQueryFileSize (1010026) and CmdRuntimeChange (1010031) also have no entry of that
        /// number in EEdenSystemParameters.
        /// </summary>
        CmdQueryFileSize = 1010026,
        CmdQueryFileData = 1010027,
        CmdQueryServerVersion = 1010028,
        CmdQueryParameterCustomData = 1010029,
        CmdEdenRawBusMessage = 1010030,
        CmdRuntimeChange = 1010031,
        CmdQueryServerLicenseID = 1010032,
        CmdQuantumFrame = 1010033,
        CmdQueryUserProjectJson = 1010034,
        CmdEdenLogClients = 1010035,
        CmdQueryServerName = 1010036,

    };
}
