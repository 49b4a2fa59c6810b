/*
 * Wraps the Eve protocol client in a driver that runs connection control, event dispatch and
 * keeping a local copy of the server database in sync. Start, Stop, Pause and Resume forward to
 * the TcpClientEve and then raise the matching callback. UpdateQueueEvents drains a bounded number
 * of queued events and routes each to a process_ method. When a connection opens, the driver sends
 * a batch of queries. The replies come back as frames that set serial, version and the database
 * MD5, which decides between downloading the database file and reporting it ready or refreshed.
 * Every frame is then passed to the user's frame callback and to the logic controller.
 */
using System;
using System.Net.Sockets;
using static syvelin.Storage.Data;
using System.Collections.Generic;
using fastJSON;

namespace syvelin.Eden
{
    public class DriverEve
    {
        // Delegate Functions.
        public delegate void PrtOnStartCallback         (DriverEve sender);
        public delegate void PrtOnPauseCallback         (DriverEve sender);
        public delegate void PrtOnResumeCallback        (DriverEve sender);
        public delegate void PtrOnReconnectCallback     (DriverEve sender);
        public delegate void PrtOnStopCallback          (DriverEve sender);
        public delegate void PrtOnConnectedCallback     (DriverEve sender, TcpClient.EState eState, object info);
        public delegate void PrtOnErrorCallback         (DriverEve sender, TcpClient.EType eType, TcpClient.EState eState, object info);
        public delegate void PrtOnDonwloadingDbCallback (DriverEve sender, TcpClientEve.IDownloadConfiguration iDonwload);
        public delegate void PrtOnDbReadyCallback       (DriverEve sender, string strDbFile, string strUser);
        public delegate void PrtOnRefreshCallback       (DriverEve sender);
        public delegate void PrtOnFrameCallback         (DriverEve sender, IFrame iFrame);


        // Callback properties.
        public PrtOnStartCallback onStartCallback
        {
            get
            {
                return m_onStartCallback;
            }
            set
            {
                m_onStartCallback = value;
            }
        }
        public PrtOnPauseCallback onPauseCallback
        {
            get
            {
                return m_onPauseCallback;
            }
            set
            {
                m_onPauseCallback = value;
            }
        }
        public PrtOnResumeCallback onResumeCallback
        {
            get
            {
                return m_onResumeCallback;
            }
            set
            {
                m_onResumeCallback = value;
            }
        }

        public PtrOnReconnectCallback onReconnectCallback
        {
            get
            {
                return m_onReconnectCallback;
            }
            set
            {
                m_onReconnectCallback = value;
            }
        }
        public PrtOnStopCallback onStopCallback
        {
            get
            {
                return m_onStopCallback;
            }
            set
            {
                m_onStopCallback = value;
            }
        }
        public PrtOnConnectedCallback onConnectedCallback
        {
            get
            {
                return m_onConnectedCallback;
            }
            set
            {
                m_onConnectedCallback = value;
            }
        }
        public PrtOnErrorCallback onErrorCallback
        {
            get
            {
                return m_onErrorCallback;
            }
            set
            {
                m_onErrorCallback = value;
            }
        }
        public PrtOnDonwloadingDbCallback onDonwloadingDbCallback
        {
            get
            {
                return m_onDonwloadingDbCallback;
            }
            set
            {
                m_onDonwloadingDbCallback = value;
            }
        }
        public PrtOnDbReadyCallback onDbReadyCallback
        {
            get
            {
                return m_onDbReadyCallback;
            }
            set
            {
                m_onDbReadyCallback = value;
            }
        }
        public PrtOnRefreshCallback onRefreshCallback
        {
            get
            {
                return m_onRefreshCallback;
            }
            set
            {
                m_onRefreshCallback = value;
            }
        }
        public PrtOnFrameCallback onFrameCallback
        {
            get
            {
                return m_onFrameCallback;
            }
            set
            {
                m_onFrameCallback = value;
            }
        }

        /// <summary>
        /// Caps how many events one UpdateQueueEvents call handles (default 5). A value of 0 still
        /// lets one event through, because the count is tested only after the first event is
        /// handled.
        /// </summary>
        public ushort maxMessagePerFrame
        {
            get
            {
                return m_usMaxMessagePerFrame;
            }
            set
            {
                m_usMaxMessagePerFrame = value;
            }
        }
        public IEveCommands eve
        {
            get
            {
                return m_eve;
            }
        }
        public IEdenLogicController logic
        {
            get
            {
                return m_logic;
            }
        }

        public bool isReady
        {
            get
            {
                return m_eve.isReady;
            }
        }
        /// <summary>
        /// EState is tested as a flag set, so the driver counts as connected while either the
        /// command or the monitor client has the Opened bit set, whatever other bits are also set.
        /// </summary>
        public bool isConnected
        {
            get
            {
                return (m_eve.commandClient.state & TcpClient.EState.Opened) == TcpClient.EState.Opened || (m_eve.monitorClient.state & TcpClient.EState.Opened) == TcpClient.EState.Opened;
            }
        }
        public string urlResolveIP
        {
            get
            {
                return m_urlResolveIP;
            }
        }
        public string serial
        {
            get
            {
                return m_strServerSerial;
            }
        }
        public string version
        {
            get
            {
                return m_strServerVersion;
            }
        }
        public string address
        {
            get
            {
                return m_eve.commandClient.remoteAddress;
            }
        }
        public ushort port
        {
            get
            {
                return m_eve.commandClient.remotePort;
            }
        }
        public string user
        {
            get
            {
                return m_eve.commandClient.user;
            }
        }
        public string password
        {
            get
            {
                return m_eve.commandClient.password;
            }
        }
        public string connectionAddress
        {
            get
            {
                return m_eve.commandClient.host;
            }
        }
        public ushort connectionPort
        {
            get
            {
                return m_eve.commandClient.port;
            }
        }
        public string connectionName
        {
            get
            {
                return m_strConnectionName;
            }
            set
            {
                // A new connection name clears m_bNextIsARefresh, so the next matching database
                // MD5 reply raises onDbReadyCallback again instead of onRefreshCallback.
                if (m_strConnectionName != value)
                {
                    m_strConnectionName = value;
                    m_bNextIsARefresh   = false;
                }
            }
        }

        // Man data.
        public DriverEve(bool useQueueEvents= false, bool useRelations = true)
        {
            // Create eve protocol manager.
            m_eve   = new TcpClientEve(useQueueEvents, useRelations);
            // The logic controller shares the same TcpClientEve, so commands it sends and the
            // frames the driver hands it belong to the same connection.
            m_logic = new EdenLogicController(m_eve);
        }
        /// <summary>
        /// Stops any running session first, which raises onStopCallback even when nothing was
        /// running. It then resets the working directory and the client MD5 before connecting. Any
        /// exception is written to the console and is not rethrown, so callers learn of failures
        /// only through callbacks.
        /// </summary>
        public void Start(string strHost = "demo.eve-server.example", ushort usPort = 18000, string strUserName = "demo", string strPassword = "demo")
        {
            // Sets a shared protocol name built from the user name plus a fixed suffix before the
            // connection starts.
            EdenLogicProtocol.name = strUserName + "@everemote";
            try
            {
                Stop();

                m_strClientWorkingDirectory = Globals.DirectoryUserData;
                m_strClientDbMd5            = "00000000000000000000000000000000";
                m_eve.Start(strHost, usPort, strUserName, strPassword, AddressFamily.InterNetwork);

                if (m_onStartCallback != null)
                {
                    m_onStartCallback(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Stops the protocol client and then raises onStopCallback. If m_eve.Stop throws, the
        /// callback is skipped and the exception is only logged.
        /// </summary>
        public void Stop()
        {
            try
            {
                m_eve.Stop();
                if (m_onStopCallback != null)
                {
                    m_onStopCallback(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }
        /// <summary>
        /// The pause callback fires only after m_eve.Pause returns without throwing.
        /// </summary>
        public void Pause()
        {
            try
            {
                m_eve.Pause();
                if (m_onPauseCallback != null)
                {
                    m_onPauseCallback(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        public void Resume()
        {
            try
            {
                // Events queued before or during the pause are dropped before resuming, so
                // UpdateQueueEvents never handles stale frames or state changes from the paused
                // period.
                m_eve.DeleteAllEvents();
                m_eve.Resume();
                if (m_onResumeCallback != null)
                {
                    m_onResumeCallback(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Meant to be polled, for example once per frame of a host loop. It takes events one at a
        /// time from the protocol client, dispatches each by type to the process_ handlers, and
        /// stops when the queue is empty or the per-call cap is reached. Events of other types are
        /// dequeued and dropped. One exception ends the whole call, and the remaining events wait
        /// for the next call.
        /// </summary>
        public void UpdateQueueEvents()
        {
            try
            {
                ushort    usMaxMessages = 0;
                IEveEvent iTcpEvent     = m_eve.DequeueEvent();
                while (iTcpEvent != null)
                {
                    switch (iTcpEvent.eType)
                    {
                        case EveEvent.EType.Frame:
                            {
                                process_frame(iTcpEvent.eventFrame.frame);
                            }
                            break;
                        case EveEvent.EType.Completed:
                            {
                                process_connected(iTcpEvent.eventCompleted.eState, iTcpEvent.eventCompleted.data);
                            }
                            break;
                        case EveEvent.EType.DownloadConfiguration:
                            {
                                process_download_db(iTcpEvent.eventDownloadConfiguration.downloadData);
                            }
                            break;
                        case EveEvent.EType.Reconnect:
                            {
                                process_reconnect();
                            }
                            break;
                        case EveEvent.EType.Error:
                            {
                                process_error(iTcpEvent.eventError);
                            }
                            break;
                    }
                    usMaxMessages++;
                    // With the default cap of 5, the fifth handled event breaks the loop before
                    // the sixth is dequeued, so the sixth stays queued for the next call.
                    if (usMaxMessages >= m_usMaxMessagePerFrame)
                    {
                        break;
                    }

                    iTcpEvent = m_eve.DequeueEvent();
                } // while.
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Sends the five status queries back to back. Their replies come back later as Response
        /// frames handled in process_frame. The serial query goes first because handling the MD5
        /// reply reads m_strServerSerial to find the local MD5 record and to build the database
        /// file names.
        /// </summary>
        public void QueryRefreshAll()
        {
            try
            {
                m_eve.QueryServerSerial();
                m_eve.QueryDbMd5();
                m_eve.QueryClientLevel();
                m_eve.QueryServerVersion();
                m_eve.QueryServerTimeStamp();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        // Internal functions.
        private void process_reconnect()
        {
            // Only relays the reconnect to the user callback. The driver keeps no reconnect state
            // of its own.
            try
            {
                if (m_onReconnectCallback != null)
                {
                    m_onReconnectCallback(this);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Unpacks the error event into client type, state and data so the callback does not depend
        /// on the event type.
        /// </summary>
        private void process_error(EveEventError eventError)
        {
            try
            {
                if (m_onErrorCallback != null)
                {
                    m_onErrorCallback(this, eventError.eClientType, eventError.eState, eventError.data);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        private void process_connected (TcpClient.EState eState, object info)
        {
            try
            {
                // The status queries are sent only for an exact Opened state, and the connected
                // callback fires for every completion state, failures included.
                if(eState == TcpClient.EState.Opened)
                {
                    QueryRefreshAll();
                }
                if (m_onConnectedCallback != null)
                {
                    m_onConnectedCallback(this, eState, info);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Updates driver state from known command frames, then gives every frame to the user
        /// callback and to the logic controller. Query results are taken only from frames with
        /// Response scope. Reload and parameter-ready frames act whatever their scope. If the frame
        /// callback throws, the outer catch also skips m_logic.Parse for that frame.
        /// </summary>
        private void process_frame(IFrame iFrame)
        {
            try
            {
                switch (iFrame.parameterID)
                {
                    case (uint)EEveCommand.CmdQueryClientLevel:
                        {
                            if (iFrame.scope == EProtocolDataFrameScope.Response)
                            {
                                m_eClientLevel = (EPriorityLevel)iFrame.GetAsUChar();
                            }
                        }
                        break;

                    case (uint)EEveCommand.CmdQueryServerVersion:
                        {
                            if (iFrame.scope == EProtocolDataFrameScope.Response)
                            {
                                m_strServerVersion = iFrame.GetAsString();
                            }
                        }
                        break;

                    case (uint)EEveCommand.CmdQueryServerTimeStamp:
                        {
                            if (iFrame.scope == EProtocolDataFrameScope.Response)
                            {
                                m_strServerTimeStamp = iFrame.GetAsString();
                            }
                        }
                        break;

                    case (uint)EEveCommand.CmdQueryServerSerial:
                        {
                            if (iFrame.scope == EProtocolDataFrameScope.Response)
                            {
                                m_strServerSerial = iFrame.GetAsString();
                            }
                        }
                        break;
                    // Decides whether the local database file can be used. If there is no local
                    // MD5 record for this serial, it downloads. If the stored MD5 differs from the
                    // server's (case is ignored), it downloads and sends the stored MD5. If they
                    // match and the .eden file exists, it reports ready the first time and
                    // refreshed after that. If they match but the file is gone, it resets the
                    // client MD5 and downloads.
                    case (uint)EEveCommand.CmdQueryDbMd5:
                        {
                            if (iFrame.scope == EProtocolDataFrameScope.Response)
                            {
                                m_strServerDbMd5 = iFrame.GetAsString();
                                // The local MD5 record is looked up by server serial, so each
                                // server keeps its own cached database state.
                                Setting.LocalDbMb5 LocalDbMb5 = Setting.LoadLocalDbMd5(m_strServerSerial);
                                
                                if(LocalDbMb5==null)
                                {
                                    query_download_db();
                                }
                                else
                                {
                                    m_strClientDbMd5 = LocalDbMb5.MD5;
                                    // Example: a server MD5 of "9F2A..." and a stored "9f2a..."
                                    // count as equal here, so no download is started.
                                    if (!m_strServerDbMd5.Equals(LocalDbMb5.MD5, StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        query_download_db();
                                    }
                                    else if (db_file_exists())
                                    {
                                        m_strClientDbMd5 = m_strServerDbMd5;

                                        // The first match after start, after a name change or
                                        // after a download request raises onDbReadyCallback with
                                        // the .eden path and user and sets the flag. Later
                                        // matches, such as those after a CmdSystemReload, raise
                                        // onRefreshCallback.
                                        if (m_bNextIsARefresh == false)
                                        {
                                            if (m_onDbReadyCallback!=null)
                                            {
                                                m_onDbReadyCallback(this, working_file_path(".eden"), m_eve.user);
                                            }
                                            m_bNextIsARefresh = true;
                                        }
                                        else if (m_onRefreshCallback!=null)
                                        {
                                            m_onRefreshCallback(this);
                                        }
                                    }
                                    else
                                    {
                                        // Resets the client MD5 to the value Start sets, so the
                                        // download request does not claim a file that no longer
                                        // exists.
                                        m_strClientDbMd5 = "00000000000000000000000000000000";
                                        query_download_db();
                                    }
                                }
                            }
                        }
                        break;
                    case (uint)EEveCommand.CmdSystemReload:
                        {
                            // A server reload only asks for the MD5 again, and the MD5 branch
                            // above then decides between a download and a refresh.
                            m_eve.QueryDbMd5();
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryParameterReady:
                        {
                            try
                            {
                                // The payload is JSON text. Its own try/catch keeps bad JSON or a
                                // missing key from skipping the frame callback and logic parsing
                                // below.
                                Dictionary<string, object> data = fastJSON.JSON.Parse(iFrame.GetAsString()) as Dictionary<string, object>;
 
                                if (data != null)
                                {
                                    // Example: {"ready":1,"id":42} leads to
                                    // QueryParameterValue(42). A ready value other than 1 or an id
                                    // of 0 sends nothing, and a missing "ready" or "id" key throws
                                    // and is logged by the inner catch.
                                    int ready = int.Parse(data["ready"].ToString());
                                    if (ready == 1)
                                    {
                                        uint id = uint.Parse(data["id"].ToString());
                                        if (id > 0)
                                        {
                                            m_eve.QueryParameterValue(id);
                                        }
                                    }
                                }
                                data = null;
                            }
                            catch(Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                        }
                        break;
                }

                if (m_onFrameCallback != null)
                {
                    m_onFrameCallback(this, iFrame);
                }

                // The logic controller gets every frame after the user callback, including the
                // frames the switch above has already handled.
                m_logic.Parse(iFrame);
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Handles each download progress event. The user callback sees every event, and the file
        /// work happens only on the final one. On success, the finished .tmp file replaces the
        /// .eden file, the MD5 reported by the download is saved for this serial, and
        /// onDbReadyCallback fires with the new path. On failure, only the error info is logged and
        /// the old .eden file is left as it was.
        /// </summary>
        private void process_download_db(TcpClientEve.IDownloadConfiguration iDonwload)
        {
            try
            {
                if (m_onDonwloadingDbCallback != null)
                {
                    m_onDonwloadingDbCallback(this, iDonwload);
                }

                if (iDonwload.isEnd)
                {
                    if (iDonwload.error == EError.NoError)
                    {
                        string strFilePath = working_file_path(".eden");
                        string strTmpPath  = working_file_path(".tmp");
                        // The old file is deleted first so the move does not fail when the target
                        // already exists.
                        if (Utility.FileExists(strFilePath))
                        {
                            Utility.FileDelete(strFilePath);
                        }

                        Utility.FileMove(strTmpPath, strFilePath);

                        // Saves the MD5 the download reports for the written file, keyed by server
                        // serial, so the next MD5 reply for this server can match without a
                        // download.
                        Setting.SaveLocalDbMd5
                        (
                            new Setting.LocalDbMb5() { MD5 = iDonwload.clientMd5File, SERVER = m_strServerSerial }
                        );

                        // Takes the server MD5 received earlier as the client's current MD5, so
                        // the next download request sends it.
                        m_strClientDbMd5 = m_strServerDbMd5;
                        if (m_onDbReadyCallback != null)
                        {
                            m_onDbReadyCallback(this, strFilePath, m_eve.user);
                        }
                    }
                    else
                    {
                        Console.WriteLine(iDonwload.errorInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Starts a download into the .tmp file, never straight into .eden, so a failed or partial
        /// transfer does not replace a usable database. A leftover .tmp file from an earlier
        /// attempt is deleted first. The current client MD5 is sent with the request.
        /// </summary>
        private void query_download_db()
        {
            try
            {
                // Cleared so that, once the database becomes ready again, the first match raises
                // onDbReadyCallback and not onRefreshCallback.
                m_bNextIsARefresh        = false;
                string strFilePathToSave = working_file_path(".tmp");

                if (Utility.FileExists(strFilePathToSave))
                {
                    Utility.FileDelete(strFilePathToSave);
                }
                m_eve.QueryDownloadConfiguration(strFilePathToSave, m_strClientDbMd5);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>
        /// Returns false, rather than throwing, when the path cannot be built or the check fails,
        /// so the MD5 branch then starts a download.
        /// </summary>
        private bool db_file_exists()
        {
            bool bRes = false;
            try
            {
                bRes = Utility.FileExists(working_file_path(".eden"));
            }
            catch (Exception ex)
            {
                bRes = false;
                Console.WriteLine(ex);
            }

            return (bRes);
        }
        /// <summary>
        /// Builds the working directory, a separator, the server serial and the extension into a
        /// path. Example: with directory "/data", separator '/' and serial "A1", ".eden" gives
        /// "/data/A1.eden".
        /// </summary>
        private string working_file_path(string strExtension)
        {
            string strFilePath = m_strClientWorkingDirectory + Globals.DirectorySeparatorChar + m_strServerSerial + strExtension;
            string strBase     = System.IO.Path.GetFullPath(m_strClientWorkingDirectory + Globals.DirectorySeparatorChar);
            string strFull     = System.IO.Path.GetFullPath(strFilePath);
            // Both paths are made absolute, and the result must start with the base and be longer
            // than it. A serial such as "../x" resolves outside the directory and throws, and the
            // caller's catch then logs it.
            if (strFull.Length <= strBase.Length || !strFull.StartsWith(strBase, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Server serial does not name a file in the working directory: " + m_strServerSerial);
            }
            return strFilePath;
        }

        // Callback handlers.
        private PrtOnStartCallback      m_onStartCallback;
        private PrtOnPauseCallback      m_onPauseCallback;
        private PrtOnResumeCallback     m_onResumeCallback;
        private PtrOnReconnectCallback  m_onReconnectCallback;
        private PrtOnStopCallback       m_onStopCallback;
        private PrtOnConnectedCallback  m_onConnectedCallback;
        private PrtOnErrorCallback      m_onErrorCallback;

        private PrtOnDonwloadingDbCallback m_onDonwloadingDbCallback;
        private PrtOnDbReadyCallback       m_onDbReadyCallback;
        private PrtOnRefreshCallback       m_onRefreshCallback;
        private PrtOnFrameCallback         m_onFrameCallback;

        // Master data.
        private TcpClientEve       m_eve;
        private EdenLogicController m_logic;
        private string              m_strConnectionName             = "";
        /// <summary>
        /// False until the first database-ready notice, then true, so later MD5 matches raise
        /// refresh instead of ready.
        /// </summary>
        private bool                m_bNextIsARefresh               = false;
        /// <summary>
        /// Set from CmdQueryClientLevel replies and not read elsewhere in this class.
        /// </summary>
        private EPriorityLevel      m_eClientLevel;
        /// <summary>
        /// Only exposed through urlResolveIP. The driver itself never requests this URL.
        /// </summary>
        private string              m_urlResolveIP                  = "http://www.eve-cloud.example/info/eve.php";
        /// <summary>
        /// Filled from the serial reply. It names the local MD5 record and the database files, so
        /// it must be set before the MD5 reply is handled.
        /// </summary>
        private string              m_strServerSerial               = "";
        private string              m_strServerVersion              = "";
        private string              m_strServerTimeStamp            = "";
        /// <summary>
        /// Latest database MD5 reported by the server. It becomes the client MD5 once the local
        /// file matches it or a download completes.
        /// </summary>
        private string              m_strServerDbMd5                = "";
        /// <summary>
        /// Set by Start to the user data directory, and used as the base and boundary for every
        /// working file path.
        /// </summary>
        private string              m_strClientWorkingDirectory     = "";
        /// <summary>
        /// MD5 of the database the client holds, sent with each download request. Start and a
        /// missing file reset it, and a match or a finished download sets it to the server's value.
        /// </summary>
        private string              m_strClientDbMd5                = "";
        /// <summary>
        /// Default cap for UpdateQueueEvents, so one poll handles at most five events.
        /// </summary>
        private ushort              m_usMaxMessagePerFrame          = 5;
    }
}
