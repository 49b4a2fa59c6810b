/*
 * Runs one client session against a server inside Unity: it works out which address to use, opens
 * the TCP client, keeps a local configuration database in step with the server, and routes
 * incoming frames and logic commands to the components of the scene built from that database. Init
 * must run first because it creates the logic layer that frame processing uses; Start then begins
 * a session, and Update must be called every frame. Update drains the TCP client's event queue,
 * the connector's cloud-info and best-address results, and a retry timer. Server replies land in
 * process_frame, which drives the serial, database checksum, download and scene-ready chain. The
 * public methods catch their own exceptions and report them through the error callback instead of
 * throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using TcpClient = syvelin.Eden.TcpClient;

using UnityEngine;

using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClientEve;
using static syvelin.Eden.TcpClientEveConnector;

using static syvelin.Storage.Data;

namespace syvelin.Unity
{
    public class EveClientController : IEveClientController
    {
        /// <summary>
        /// Holds a result callback together with a URL and a server serial.
        /// </summary>
        public class JalrovexServerData
        {
            public PrtOnJalrovexServerData onJalrovexServerDataCallback = null;
            public string url = "";
            public string serverSerial = "";
        }
        /// <summary>
        /// Has the same parameter shape as onJalrovexServerData: license ID, local address, remote
        /// address.
        /// </summary>
        public delegate void PrtOnJalrovexServerData(string strLicenseId, string strLocalAddress, string strRemoteAddress);

        /// <summary>
        /// Called by Stop, so every new session starts from these values. m_serverName,
        /// m_autoResolveIp, m_syncDb and m_addressFamily are not touched here and keep their values
        /// across Stop.
        /// </summary>
        void init_members()
        {
            m_maxFramesPerUpdate = 5;
            m_connectionName = "Connection Name";
            m_hostAddress = "";
            m_userName = "";
            m_userPassword = "";
            m_localAddress = "";
            m_remoteAddress = "";
            m_licenseID = "";
            m_serverSerial = "";
            m_serverVersion = "";
            m_serverTimeStamp = "";
            m_serverDbMd5 = "";
            m_clientPriority = EPriorityLevel.Level_UnKnown;
            m_clientDbMd5 = "";
            m_clientWorkingDirectory = "";
        }
        /// <summary>
        /// Set by Init. Stop uses it to stop the named coroutine, and skips that step while it is
        /// null.
        /// </summary>
        MonoBehaviour m_mono = null;
        /// <summary>
        /// Chosen from jalrovex_native.IsIPv6 in Start and onTryOtherAddress. When that check
        /// throws, IPv4 is used. The same value is passed to every connection attempt and address
        /// query.
        /// </summary>
        volatile AddressFamily m_addressFamily = AddressFamily.InterNetwork;
        /// <summary>
        /// Runs the asynchronous lookups: cloud server info by serial or license, and the race over
        /// candidate addresses. Update reads their results back through the Dequeue calls.
        /// </summary>
        TcpClientEveConnector m_eveConnector = new TcpClientEveConnector(true);
        /// <summary>
        /// Candidate server addresses, without duplicates when built in Start. Start builds it from
        /// the host plus the saved local and remote IPs, and onCloudEveInfo rebuilds it from cloud
        /// data. Its count decides whether Start connects directly or resolves.
        /// </summary>
        List<string> m_addressess = new List<string>();
        TcpClientEve m_eve = new TcpClientEve(true, true);

        /// <summary>
        /// Created in Init around m_eve. process_frame hands it every frame it does not handle
        /// itself, and its ack and command events come back through onLogicAckCallback and
        /// onLogicCommandCallback.
        /// </summary>
        EdenLogic m_logic = null;

        SceneGraph m_sceneGraph = new SceneGraph();

        Timer m_timer = null;

        int m_currentIndexIP = -1;

        bool m_syncDb = true;
        /// <summary>
        /// Only a starting value. Update recomputes it from Application.targetFrameRate at the
        /// start of every call.
        /// </summary>
        ushort m_maxFramesPerUpdate = 5;

        string m_connectionName = "Connection Name";
        bool m_autoResolveIp = true;
        string m_hostAddress = "";
        string m_userName = "";
        string m_userPassword = "";
        string m_localAddress = "";
        string m_remoteAddress = "";
        string m_licenseID = "";
        string m_serverName = "";
        string m_serverSerial = "";
        string m_serverVersion = "";
        string m_serverTimeStamp = "";
        string m_serverDbMd5 = "";

        EPriorityLevel m_clientPriority = EPriorityLevel.Level_UnKnown;

        string m_clientDbMd5 = "";
        string m_clientWorkingDirectory = "";

        syvelinStateMachineEvent m_smReconnectionEvent = new syvelinStateMachineEvent();

        /// <summary>
        /// Optional host hooks. Each is invoked with this controller as its first argument, and a
        /// null hook is skipped.
        /// </summary>
        PtrEveClientInfo m_onInfoCallback = null;
        PtrEveClientInfo m_onErrorCallback = null;
        PtrEveClientReconnect m_onReconnectCallback = null;
        PtrEveClientSceneLoading m_onSceneLoadingCallback = null;
        PtrEveClientScene m_onSceneReadyCallback = null;
        PtrJalrovexCom m_onJalrovexComCallback = null;

        public IEveCommands commands { get { return m_eve; } }
        public IEdenLogic logic { get { return m_logic; } }
        public Scene scene { get { return m_sceneGraph.scene; } }

        public bool autoResolveIp { get { return m_autoResolveIp; } set { m_autoResolveIp = value; } }
        public bool syncDb { get { return m_syncDb; } set { m_syncDb = value; } }
        public ushort maxFramesPerUpdate { get { return m_maxFramesPerUpdate; } }
        public string connectionName { get { return m_connectionName; } }
        public string urlServer { get { return "http://www.eve-info.example/info/eve.php"; } }
        /// <summary>
        /// Path of the scene database for the current server serial. It calls client_serial_file,
        /// so it throws when the serial holds characters that are invalid in a file name.
        /// </summary>
        public string localDb { get { return client_serial_file("eden"); } }
        public string logicName { get { return EdenLogicProtocol.name; } }
        /// <summary>
        /// Returns 0 before Init has created the logic layer.
        /// </summary>
        public int logicFramesCount { get { if (m_logic != null) return m_logic.framesCount; return 0; } }
        public string hostAddress { get { return m_hostAddress; } }
        public string userName { get { return m_userName; } }
        public string userPassword { get { return m_userPassword; } }
        public string localAddress { get { return m_localAddress; } }
        public string remoteAddress { get { return m_remoteAddress; } }
        /// <summary>
        /// Reads the host the command client is actually using, which may be a resolved address
        /// instead of hostAddress.
        /// </summary>
        public string currentAddress { get { return m_eve.commandClient.host; } }
        public string licenseID { get { return m_licenseID; } }

        public bool isReady { get { return m_eve.isReady; } }
        /// <summary>
        /// Reports the family the TCP client is using, which can differ from m_addressFamily until
        /// the next Start.
        /// </summary>
        public bool isIpV6 { get { return m_eve.addressFamily == AddressFamily.InterNetworkV6; } }
        public string serverName { get { return m_serverName; } }
        public string serverSerial { get { return m_serverSerial; } }
        public string serverVersion { get { return m_serverVersion; } }
        public string serverTimeStamp { get { return m_serverTimeStamp; } }
        public string serverDbMd5 { get { return m_serverDbMd5; } }
        public string clientDbMd5 { get { return m_clientDbMd5; } }
        public string clientWorkingDirectory { get { return m_clientWorkingDirectory; } }

        public EPriorityLevel clientPriority { get { return m_clientPriority; } }

        public PtrEveClientInfo onInfoCallback { get { return m_onInfoCallback; } set { m_onInfoCallback = value; } }
        public PtrEveClientInfo onErrorCallback { get { return m_onErrorCallback; } set { m_onErrorCallback = value; } }
        public PtrEveClientReconnect onReconnectCallback { get { return m_onReconnectCallback; } set { m_onReconnectCallback = value; } }
        public PtrEveClientSceneLoading onSceneLoadingCallback { get { return m_onSceneLoadingCallback; } set { m_onSceneLoadingCallback = value; } }
        public PtrEveClientScene onSceneReadyCallback { get { return m_onSceneReadyCallback; } set { m_onSceneReadyCallback = value; } }
        public PtrJalrovexCom onJalrovexComCallback { get { return m_onJalrovexComCallback; } set { m_onJalrovexComCallback = value; } }


        /// <summary>
        /// Starts an asynchronous cloud lookup. Its result is not returned here; Update later picks
        /// it up with DequeueCloudEvent and hands it to onCloudEveInfo.
        /// </summary>
        public void GetJalrovexServerData(string strServerSerial)
        {
            try
            {
                // A null or empty serial or license sends no request at all.
                if (!string.IsNullOrEmpty(strServerSerial))
                {
                    Console.WriteLine("GetJalrovexServerData " + strServerSerial);
                    m_eveConnector.QueryCloudEveInfoAsync(strServerSerial);
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }


        /// <summary>
        /// Requests current values for everything in the scene. Plain numeric component IDs go
        /// straight to the TCP client, while logic components and week timers go through the logic
        /// layer.
        /// </summary>
        public void QueryAllParametersValue()
        {
            try
            {
                if (isReady)
                {
                    Scene scene = m_sceneGraph.scene;
                    foreach (KeyValuePair<string, List<Base>> kp in scene.components)
                    {
                        uint parameterID = 0;
                        // Component keys that do not parse as a uint are skipped.
                        if (uint.TryParse(kp.Key, out parameterID))
                        {
                            // The Eden message channel is excluded from the direct value queries.
                            if (parameterID != (uint)EEveCommand.CmdEdenMessage)
                                m_eve.QueryParameterValue(parameterID);
                        }
                    }
                    // Each logic-component list can hold several nodes per key, and each node is
                    // queried on its own.
                    foreach (KeyValuePair<string, List<Base>> kp in scene.logicComponents)
                    {
                        for (int i = 0; i < kp.Value.Count; i++)
                            query_logic_parameter(kp.Value[i]);
                    }
                    // Week timers hold a single node per key.
                    foreach (KeyValuePair<string, Base> kp in scene.weekTimers)
                        query_logic_parameter(kp.Value);
                }
                else throw new syvelinException(EError.Failed, "System is not ready");
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// For each UID the lookup order is logic components, then week timers, then a raw numeric
        /// parameter ID. A UID that matches none of these and is not numeric is ignored. A null
        /// list ends in the catch and is reported as an error.
        /// </summary>
        public void QueryParametesValue(List<string> aUid)
        {
            try
            {
                if (isReady)
                {
                    Scene scene = m_sceneGraph.scene;
                    for (int i = 0; i < aUid.Count; i++)
                    {
                        // Logic components win when a UID is a key in both maps.
                        if (scene.logicComponents.ContainsKey(aUid[i]))
                        {
                            List<Base> al = scene.logicComponents[aUid[i]];
                            for (int j = 0; j < al.Count; j++)
                                query_logic_parameter(al[j]);
                        }
                        else if (scene.weekTimers.ContainsKey(aUid[i]))
                        {
                            query_logic_parameter(scene.weekTimers[aUid[i]]);
                        }
                        else
                        {
                            uint parameterID = 0;
                            if (uint.TryParse(aUid[i], out parameterID))
                            {
                                m_eve.QueryParameterValue(parameterID);
                            }
                        }
                    }
                }
                else throw new syvelinException(EError.Failed, "System is not ready");
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Public wrapper around query_logic_parameter. Failures go to the error callback rather
        /// than to the caller.
        /// </summary>
        public void QueryLogicParameter(Base oNode)
        {
            try
            {
                query_logic_parameter(oNode);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Delegates to EveClient with the current logic layer. It catches its own exceptions, so
        /// the bulk query loops keep going after one node fails.
        /// </summary>
        void query_logic_parameter(Base node)
        {
            try
            {
                syvelin.Eden.EveClient.QueryLogicParameter(m_logic, node);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Sends a node's value through EveClient, using both the TCP client and the logic layer.
        /// </summary>
        public void DispatchNodeValue(Base oNode)
        {
            try
            {
                syvelin.Eden.EveClient.DispatchNodeValue(m_eve, m_logic, oNode);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Timers are dispatched through the logic layer only; the TCP client is not passed.
        /// </summary>
        public void DispatchTimer(SceneWeekTimer oTimer)
        {
            try {
                syvelin.Eden.EveClient.DispatchTimer(m_logic, oTimer);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }
        /// <summary>
        /// Starts a new session. It resets everything, builds the candidate address list, then
        /// either connects straight to strHost on usPort or hands the choice to the address
        /// resolver. With autoResolveIp on and more than one candidate, usPort is not used;
        /// resolved connections use 18000.
        /// </summary>
        public void Start(string strHost, ushort usPort, string strUserName, string strPassword, string strName = "Connection Name")
        {
            try
            {
                // Must come before the assignments below, because Stop calls init_members, which
                // would wipe the host, user and password set here.
                Stop();

                // The logic protocol name is global, so it is set per session from the user name.
                EdenLogicProtocol.name = strUserName + "@everemote";

				m_clientWorkingDirectory = Globals.DirectoryUserData;

                m_connectionName = strName;
                m_hostAddress = strHost;
                m_userName = strUserName;
                m_userPassword = strPassword;

                // A saved login resolve for this connection name supplies the license, the last
                // known local and remote IPs, and the server serial from earlier sessions.
                Setting.LoginResolve loginResolve = Setting.LoadLoginResolve(m_connectionName);

                // The host goes first, then the saved local and remote IPs, and each is added only
                // when non-empty and not already present. Example: host "a", local "b", remote "a"
                // gives ["a","b"].
                m_addressess.Clear();
                if (!string.IsNullOrEmpty(m_hostAddress))
                    m_addressess.Add(m_hostAddress);

                if (loginResolve != null)
                {
                    Console.WriteLine("Login resolve found");
                    Dictionary<string, object> data = syvelinJson.Parse(loginResolve.DATA);
                    if (data != null)
                    {
                        if (data.ContainsKey("license"))
                            m_licenseID = syvelinJson.GetValueAsString(data["license"]);
                        if (data.ContainsKey("localip"))
                        {
                            m_localAddress = syvelinJson.GetValueAsString(data["localip"]);
                            if (!string.IsNullOrEmpty(m_localAddress) && !m_addressess.Contains(m_localAddress))
                                m_addressess.Add(m_localAddress);
                        }
                        if (data.ContainsKey("remoteip"))
                        {
                            m_remoteAddress = syvelinJson.GetValueAsString(data["remoteip"]);
                            if (!string.IsNullOrEmpty(m_remoteAddress) && !m_addressess.Contains(m_remoteAddress))
                                m_addressess.Add(m_remoteAddress);
                        }
                        // The saved serial is later used for the cloud lookup when no license is
                        // known.
                        if (data.ContainsKey("serial"))
                            m_serverSerial = syvelinJson.GetValueAsString(data["serial"]);
                        data.Clear();
                        data = null;
                    }
                }

                // Picks the address family from the native IPv6 check. IPv4 is the fallback when
                // that call throws.
                try {
                    if (jalrovex_native.IsIPv6())
                        m_addressFamily = AddressFamily.InterNetworkV6;
                    else
                        m_addressFamily = AddressFamily.InterNetwork;
                }
                catch(Exception ex) {
                    m_addressFamily = AddressFamily.InterNetwork;
                }

                Console.WriteLine("\nAddresses:");
                for (int i = 0; i < m_addressess.Count; i++)
                    Console.WriteLine(m_addressess[i]);
                Console.WriteLine("\n");

                // With exactly one candidate, the code connects directly to m_hostAddress on the
                // given port and does no resolution.
                if (m_addressess.Count == 1)
                {
                    Console.WriteLine("One Address only");
                    m_eve.Start(m_hostAddress, usPort, m_userName, m_userPassword, m_addressFamily);
                }
                else if (m_autoResolveIp)
                {
                    // Without a license, only the cloud lookup by serial runs. Its result arrives
                    // through onCloudEveInfo, which calls onJalrovexServerData, which can then
                    // start the address query.
                    if (string.IsNullOrEmpty(m_licenseID))
                    {
                        Console.WriteLine("No license id");
                        GetJalrovexServerData(m_serverSerial);
                    }
                    else
                    {
                        Console.WriteLine("Start with license id " + m_licenseID);
						GetJalrovexServerData(m_licenseID);
                        // With a license, the cloud lookup and the address race start together.
                        // The race tries every candidate on port 18000, and its result comes back
                        // in Update as a best address.
                        m_eveConnector.QueryEveConnectionAddressAsync(m_userName, m_userPassword, 18000, m_addressess, m_addressFamily, m_licenseID);
                    }
                }
                else
                {
                    // Reached when there is more than one candidate but auto-resolve is off, so
                    // only the host address given to Start is used.
                    Console.WriteLine("Specified Address only");
                    m_eve.Start(m_hostAddress, usPort, m_userName, m_userPassword, m_addressFamily);
                }
 
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Tears the session down. It stops the reconnect coroutine and timer, stops the TCP
        /// client, cancels pending connector queries, destroys the scene and resets fields. The
        /// logic layer and the hooks stay, so Start can be called again.
        /// </summary>
        public void Stop()
        {
            try
            {
                // The coroutine is stopped by name, so this works only for a coroutine started
                // under the string "co_waitBeforeConnectAgain" on the same MonoBehaviour.
                if (m_mono != null)
                    m_mono.StopCoroutine("co_waitBeforeConnectAgain");
                if (m_timer != null)
                {
                    // Disarms the timer before disposing of it, and clears the reference so a
                    // second Stop skips this block.
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);
                    m_timer.Dispose();
                    m_timer = null;
                }
                m_eve.Stop();
                // Cancels the lookups, so results from the old session are not delivered after a
                // restart.
                m_eveConnector.CancelAsync();
                m_sceneGraph.Destroy();
                init_members();
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Pausing stops the TCP client. Resuming first discards queued events that
        /// DeleteUnusefulEvents removes, then resumes.
        /// </summary>
        public void Pause(bool bPause)
        {
            try {
                onPause(bPause);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Must run before Start and Update. It creates the logic layer that process_frame and the
        /// Query and Dispatch methods use, and subscribes this controller to its ack and command
        /// events.
        /// </summary>
        public void Init(MonoBehaviour oBehaviour)
        {
            try
            {
                m_mono = oBehaviour;

                // The logic layer sends its commands through m_eve, so it is bound to this
                // controller's TCP client.
                m_logic = new EdenLogic(m_eve);
                m_logic.onAckCallback += onLogicAckCallback;
                m_logic.onCommandCallback += onLogicCommandCallback;
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Final shutdown. After Stop it drops all queued events, clears the logic layer and
        /// unsubscribes from it, then releases the client, logic and scene references. Init must
        /// have run first, because m_logic is dereferenced here.
        /// </summary>
        public void Term()
        {
            try
            {
                Stop();
                // Stop does not clear the event queue, so it is emptied here before the client is
                // released.
                m_eve.DeleteAllEvents();
                m_eveConnector.CancelAsync();

                // The handlers are detached before m_logic is released.
                m_logic.ClearAllParameters();
                m_logic.ClearAllMessages();
                m_logic.onAckCallback -= onLogicAckCallback;
                m_logic.onCommandCallback -= onLogicCommandCallback;
                m_logic = null;
                m_eve = null;
                m_sceneGraph = null;
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Per-frame pump. It handles a bounded number of TCP client events, at most one cloud-info
        /// result and one best-address result from the connector, then advances the retry timer.
        /// </summary>
        public void Update()
        {
            try
            {
                // Unity reports a targetFrameRate below 1 when no target is set, so 5 is used in
                // that case.
                float tf = Application.targetFrameRate;
                if (tf < 1)
                    tf = 5;
                // Scales the per-call budget with the frame rate. Examples: 60 gives 5, 30 gives 2
                // (2.5 truncated), 120 gives 10, and the fallback 5 gives 0. With 0 the check
                // below still breaks only after the first event, so every call handles at least
                // one event.
                this.m_maxFramesPerUpdate = (ushort)((tf / 60) * 5);
                ushort framesProceeded = 0;
                // Events beyond the budget stay queued for the next Update, so long bursts are
                // spread over several frames.
                IEveEvent eveEvent = m_eve.DequeueEvent();
                while (eveEvent != null)
                {
                    switch (eveEvent.eType)
                    {
                        case EveEvent.EType.Frame: process_frame(eveEvent.eventFrame.frame); break;
                        case EveEvent.EType.Completed: process_connection_completed(eveEvent.eventCompleted.eState, eveEvent.eventCompleted.data); break;
                        case EveEvent.EType.DownloadConfiguration: process_download_db(eveEvent.eventDownloadConfiguration.downloadData); break;
                        case EveEvent.EType.Reconnect: process_reconnect(); break;
                        case EveEvent.EType.Error: process_error(eveEvent.eventError); break;
                    }
                    // Every event type counts toward the budget, not just frames.
                    framesProceeded++;
                    if (framesProceeded >= m_maxFramesPerUpdate)
                        break;
                    eveEvent = m_eve.DequeueEvent();
                }

                // The cloud lookup result, if any, rebuilds the address list and can start the
                // address race.
                ICloudEveInfo dqCloud = m_eveConnector.DequeueCloudEvent();
                if (dqCloud != null)
                    onCloudEveInfo(dqCloud);

                // A best-address result ends any pending retry and connects to that address when
                // the client is not ready.
                string dqEveAddress = m_eveConnector.DequeueEveConnectionEvent();
                if (dqEveAddress != null)
                {
                    if (dqEveAddress != "0.0.0.0")
                    {
                        onBestEveAddressInfo(dqEveAddress);
                        m_smReconnectionEvent.enable = false;
                        m_smReconnectionEvent.Reset();
                    }
                    else
                    {
                        // Arms a retry with an expiration of 2, measured in the Time.deltaTime
                        // units added below.
                        m_smReconnectionEvent.enable = true;
                        m_smReconnectionEvent.expirationTime = 2;
                        m_smReconnectionEvent.Reset();
                    }
                }

                // When the timer expires it is disarmed, and the same lookup Start uses is issued
                // again. Without a license that is the cloud lookup by serial, otherwise the
                // address race with the current candidates.
                if (m_smReconnectionEvent.enable)
                {
                    m_smReconnectionEvent.AddTime(UnityEngine.Time.deltaTime);
                    if (m_smReconnectionEvent.isExpired)
                    {
                        m_smReconnectionEvent.enable = false;
                        m_smReconnectionEvent.Reset();
                        if (string.IsNullOrEmpty(m_licenseID))
                        {
                            Console.WriteLine("No license id");
                            GetJalrovexServerData(m_serverSerial);
                        }
                        else
                        {
                            Console.WriteLine("Start with license id " + m_licenseID);
                            m_eveConnector.QueryEveConnectionAddressAsync(m_userName, m_userPassword, 18000, m_addressess, m_addressFamily, m_licenseID);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }


        /// <summary>
        /// Builds the scene from the local database for the current user and server version. It
        /// then registers with the logic layer every numeric reference found in logic components,
        /// week timers and the scene shell, and finally tells the host the scene is ready.
        /// </summary>
        void onSceneReady()
        {
            try
            {
                // Reads the file named by localDb, so the database must already be in place. The
                // callers reach here only after the file check or after a successful download.
                m_sceneGraph.ParseFromDb(localDb, userName, serverVersion);

                uint u = 0;
                Scene scene = m_sceneGraph.scene;
                foreach (KeyValuePair<string, List<Base>> kp in scene.logicComponents)
                {
                    for (int i = 0; i < kp.Value.Count; i++)
                    {
                        // References that are not valid uint values are skipped without error.
                        string strParameterId = kp.Value[i].reference;
                        u = 0;
                        if (uint.TryParse(strParameterId, out u))
                            m_logic.AddReference(u);
                    }
                }
                foreach (KeyValuePair<string, Base> kp in scene.weekTimers)
                {
                    u = 0;
                    if (uint.TryParse(kp.Value.reference, out u))
                        m_logic.AddReference(u);
                }
                // The shell contributes one reference of its own, registered after the components
                // and timers.
                if (uint.TryParse(scene.shell.reference, out u))
                    m_logic.AddReference(u);

                // The host is told only after all references are registered with the logic layer.
                if (m_onSceneReadyCallback != null)
                    m_onSceneReadyCallback.Invoke(this);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        void onDbChanged()
        {
            try
            {
                // A database change rebuilds the scene as onSceneReady does, including the
                // registration of logic references.
                onSceneReady();
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Forwards download progress that is not yet at the end, so the host can show loading
        /// state.
        /// </summary>
        void onLoadingDbCallback(IDownloadConfiguration iDonwload)
        {
            if (m_onSceneLoadingCallback != null)
                m_onSceneLoadingCallback.Invoke(this, iDonwload);
        }

        /// <summary>
        /// Every error path ends here. The error is passed on with the connection state given, and
        /// nothing happens when no hook is set.
        /// </summary>
        void onError(TcpClient.EState eState, string strInfo)
        {
            if (m_onErrorCallback != null)
                m_onErrorCallback.Invoke(this, eState, strInfo);
        }

        /// <summary>
        /// The current client state is attached to the message.
        /// </summary>
        void onInfo(string strInfo)
        {
            if (m_onInfoCallback != null)
                m_onInfoCallback.Invoke(this, m_eve.state, strInfo);
        }

        /// <summary>
        /// Pushes a frame value into every scene component keyed by the frame's parameter ID,
        /// compared as its decimal string. Example: ID 42 updates all nodes under key "42".
        /// </summary>
        void onFrameCallback(IFrame iFrame)
        {
            try
            {
                Scene scene = m_sceneGraph.scene;
                string strParameterId = iFrame.parameterID.ToString();
                if (scene.components.ContainsKey(strParameterId))
                {
                    List<Base> al = scene.components[strParameterId];
                    for (int i = 0; i < al.Count; i++)
                        al[i].SetValue(iFrame);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged with a dump of the frame; they are not sent to the
                // error callback.
                Console.WriteLine(ex + "\n" + iFrame.Dump());
            }
        }

        /// <summary>
        /// Handles acknowledgements from the logic layer. For a week timer it parses the raw
        /// command again to get its type and arguments, then passes the acknowledgement to the
        /// components named by the "pid" argument.
        /// </summary>
        void onLogicAckCallback(IEdenLogicParser sender, IEdenLogicFrame source, uint parameterID, Int32 fid)
        {
            try
            {
                Scene scene = m_sceneGraph.scene;
                string strParameterId = parameterID.ToString();
                // Logic components are matched here but nothing is applied to them in this branch.
                if (scene.logicComponents.ContainsKey(strParameterId))
                {
                    List<Base> al = scene.logicComponents[strParameterId];
                    for (int i = 0; i < al.Count; i++)
                    {
                    }
                }
                else if (scene.weekTimers.ContainsKey(strParameterId))
                {
                    // Outputs of EdenLogicParser.Parse. Only the command type and JSON arguments
                    // decide what happens next.
                    string strSource = "";
                    int iTimestamp = 0;
                    string strCommandType = "";
                    Dictionary<string, object> jsonArgs = null;
                    EdenLogicParser.Parse(source.rawCommand, out strSource, out iTimestamp, out strCommandType, out jsonArgs);
                    // A "timer_getall" acknowledgement is not forwarded to any component.
                    if (strCommandType != "timer_getall")
                    {
                        string uid = ""; // timer id
                        // The "pid" argument names the timer. Its string form is used as a key in
                        // scene.components, not in weekTimers.
                        if (jsonArgs.ContainsKey("pid"))
                            uid = jsonArgs["pid"].ToString();
                        if (!string.IsNullOrEmpty(uid) && scene.components.ContainsKey(uid))
                        {
                            List<Base> al = scene.components[uid]; // timer id contained in all deckparameters
                            for (int i = 0; i < al.Count; i++)
                                al[i].SetValue(sender, source, strSource, parameterID, iTimestamp, strCommandType, jsonArgs);
                        }
                    }
                }
            }
            catch (syvelinException syvelinEx)
            {
                // A syvelinException whose errorNumber is EError.None is dropped silently, and any
                // other exception is only logged.
                if (syvelinEx.errorNumber != EError.None)
                    Console.WriteLine(syvelinEx);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Handles commands parsed by the logic layer. The parameter ID, as a decimal string, is
        /// looked up in logic components first and then in week timers; anything else is logged as
        /// an unknown command.
        /// </summary>
        void onLogicCommandCallback(
            IEdenLogicParser sender,
            IEdenLogicFrame source,
            string senderCommand,
            uint parameterID,
            Int32 mid,
            string strCommandType,
            Dictionary<string, object> jsonArgs
            )
        {
            try
            {
                Scene scene = m_sceneGraph.scene;
                string strParameterId = parameterID.ToString();
                // Every node sharing the ID receives the full command context.
                if (scene.logicComponents.ContainsKey(strParameterId))
                {
                        List<Base> al = scene.logicComponents[strParameterId];
                        for (int i = 0; i < al.Count; i++)
                        {
                            al[i].SetValue(sender, source, senderCommand, parameterID, mid, strCommandType, jsonArgs);
                        }
                }
                else if (scene.weekTimers.ContainsKey(strParameterId))
                {
                    // For timers, as in the ack handler, "timer_getall" is skipped and the "pid"
                    // argument picks the components to update.
                    if (strCommandType != "timer_getall")
                    {
                        string uid = ""; // timer id
                        if (jsonArgs.ContainsKey("pid"))
                            uid = jsonArgs["pid"].ToString();
                        if (!string.IsNullOrEmpty(uid) && scene.components.ContainsKey(uid))
                        {
                            List<Base> al = scene.components[uid]; // timer id contained in all deckparameters
                            for (int i = 0; i < al.Count; i++)
                                al[i].SetValue(sender, source, senderCommand, parameterID, mid, strCommandType, jsonArgs);
                        }
                    }   
                }
                else
                {
                    // Unmatched commands are logged with their arguments serialised back to JSON.
                    Console.WriteLine("Unknown Command " + parameterID + " " + strCommandType + " " + fastJSON.JSON.ToJSON(jsonArgs));
                }
            }
            catch (syvelinException syvelinEx)
            {
                // The exception handling is the same as in onLogicAckCallback: EError.None is
                // dropped, other errors are logged.
                if (syvelinEx.errorNumber != EError.None)
                    Console.WriteLine(syvelinEx);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Does nothing when m_eve is null, for example after Term.
        /// </summary>
        void onPause(bool bPause)
        {
            try
            {
                if (m_eve != null)
                {
                    if (bPause)
                    {
                        m_eve.Pause();
                    }
                    else
                    {
                        // Stale events are purged before resuming, so Update does not replay what
                        // queued while paused.
                        m_eve.DeleteUnusefulEvents();
                        m_eve.Resume();
                    }
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Applies a cloud lookup result. On error it reports the error message. Otherwise it
        /// rebuilds the candidate list and records the license and addresses.
        /// </summary>
        void onCloudEveInfo(ICloudEveInfo data)
        {
            Console.WriteLine("[onCloudEveInfo]["+data+"]");
            try
            {
                if (data.error != null)
                    onError(m_eve.state, data.error.Message);
                else
                {
                    // The new order is cloud local IP, cloud remote IP, then the host. Empty
                    // values are left out and duplicates are not removed here.
                    m_addressess.Clear();
                    if(!string.IsNullOrEmpty(data.localIP))
                        m_addressess.Add(data.localIP);
                    if (!string.IsNullOrEmpty(data.remoteIP))
                        m_addressess.Add(data.remoteIP);
                    if (!string.IsNullOrEmpty(m_hostAddress))
                        m_addressess.Add(m_hostAddress);
                    // This persists the data and can start the address race when not yet
                    // connected.
                    onJalrovexServerData(data.licenseID, data.localIP, data.remoteIP);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Connects to the address the resolver picked, on the fixed port 18000, with the stored
        /// credentials. An already-ready client is left untouched.
        /// </summary>
        void onBestEveAddressInfo(string data)
        {
            Console.WriteLine("[onBestEveaddressInfo][" + data + "]");
            try
            {
                if (!m_eve.isReady)
                {
                    Console.WriteLine("Try to reach " + data);

                    m_eve.Stop();
                    // The client is stopped before restarting, so a half-open attempt is replaced.
                    m_eve.Start(data, 18000, m_userName, m_userPassword, m_addressFamily);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Stores the cloud-supplied license and addresses, saves them as the login resolve for
        /// this connection name, notifies the host, and retries the address race when not
        /// connected.
        /// </summary>
        void onJalrovexServerData(string strLicenseId, string strLocalAddress, string strRemoteAddress)
        {
            try
            {
                Console.WriteLine("[onJalrovexServerData][" + strLicenseId + "," + strLocalAddress + "," + strRemoteAddress + "]");

                // The license set here is overridden below by a previously saved one, whenever one
                // exists.
                m_licenseID = strLicenseId;
                m_localAddress = strLocalAddress;
                m_remoteAddress = strRemoteAddress;

                // When an earlier resolve for this connection name holds a license, that saved
                // license is kept over the cloud value.
                Setting.LoginResolve prevLoginResolve = Setting.LoadLoginResolve(m_connectionName);
                if (prevLoginResolve != null)
                {
                    Dictionary<string, object> data = syvelinJson.Parse(prevLoginResolve.DATA);
                    if (data != null)
                    {
                        if (data.ContainsKey("license"))
                            m_licenseID = syvelinJson.GetValueAsString(data["license"]);
                        data.Clear();
                        data = null;
                    }
                }


                // The JSON is built by plain string concatenation, with the same keys Start reads
                // back: serial, license, localip, remoteip.
                string strJson = "{\"serial\":\"" + m_serverSerial + "\",\"license\":\"" + m_licenseID + "\"," +
                    "\"localip\":\"" + m_localAddress + "\"," +
                    "\"remoteip\":\"" + m_remoteAddress + "\"" +
                    "}";

                Setting.LoginResolve loginResolve = new Setting.LoginResolve();
                loginResolve.NAME = m_connectionName;
                loginResolve.DATA = strJson;
                // Overwrites the saved resolve for this connection name, which the next Start will
                // load.
                Setting.SaveLoginResolve(loginResolve);

                if (m_onJalrovexComCallback != null)
                    m_onJalrovexComCallback.Invoke(this, loginResolve);

                // Address resolution runs again only when there is no working connection.
                if (!m_eve.isReady)
                    onTryOtherAddress();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Starts the address race again, but only when auto-resolve is on and both a local and a
        /// remote address are known. Otherwise it logs and does nothing.
        /// </summary>
        void onTryOtherAddress()
        {
            if (autoResolveIp)
            {
                try
                {
                    Console.WriteLine(m_localAddress +" "+ m_remoteAddress);
                    // Both addresses must be present. The candidate list used is m_addressess, not
                    // just these two values.
                    if (!string.IsNullOrEmpty(m_localAddress) && !string.IsNullOrEmpty(m_remoteAddress))
                    {
                        try {
                            if (jalrovex_native.IsIPv6())
                                m_addressFamily = AddressFamily.InterNetworkV6;
                            else
                                m_addressFamily = AddressFamily.InterNetwork;

                        }
                        catch (Exception ex) {
                            m_addressFamily = AddressFamily.InterNetwork;
                        }

                        // Uses the same port, 18000, and the same timeout as the other query
                        // sites, with the current license.
                        m_eveConnector.QueryEveConnectionAddressAsync(m_userName, m_userPassword, 18000, m_addressess, m_addressFamily, m_licenseID);
                    }
                    else
                    {
                        Console.WriteLine("No addresses available");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// Runs when the server reports a serial different from the stored one. It looks up cloud
        /// data for that serial and decides from the saved checksum for this serial whether a
        /// database download is needed.
        /// </summary>
        void onSerialServerChanged()
        {
            try
            {
                // An empty serial makes this call do nothing.
                GetJalrovexServerData(m_serverSerial);
                Setting.LocalDbMb5 localDbMd5 = Setting.LoadLocalDbMd5(m_serverSerial);
                // With no checksum saved for this serial, the database is downloaded if syncing is
                // on. Otherwise the saved checksum is taken as the client's checksum.
                if (null == localDbMd5)
                {
                    if (m_syncDb)
                        query_download_db();
                }
                else if (!m_clientDbMd5.Equals(localDbMd5.MD5, StringComparison.CurrentCultureIgnoreCase)) // not equal
                    m_clientDbMd5 = localDbMd5.MD5;
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Invoked when a database checksum reply matches the known server checksum, so the host
        /// can treat it as a reconnect and not as a fresh scene.
        /// </summary>
        void onReconnect()
        {
            if (m_onReconnectCallback != null)
                m_onReconnectCallback.Invoke(this);
        }

        /// <summary>
        /// Decides what to do after the server's database checksum changes. Example: saved "A",
        /// server "B" means the client becomes "A" and a download is queried. Saved "B", server "B"
        /// with the file missing means the client checksum is cleared and a download is queried.
        /// Saved "B", server "B" with the file present builds the scene.
        /// </summary>
        void onServerDbMd5Changed()
        {
            try
            {
                // The saved checksum is keyed by the current server serial, so the serial reply
                // should arrive first.
                Setting.LocalDbMb5 localDbMd5 = Setting.LoadLocalDbMd5(m_serverSerial);
                if (null == localDbMd5)
                {
                    if (m_syncDb)
                        query_download_db();
                    return;
                }
                // The saved record is adopted as the client checksum before comparing with the
                // server.
                if (!m_clientDbMd5.Equals(localDbMd5.MD5, StringComparison.CurrentCultureIgnoreCase)) // not equal
                    m_clientDbMd5 = localDbMd5.MD5;

                // The comparison ignores case, so checksums that differ only in letter case count
                // as equal.
                if (!m_serverDbMd5.Equals(localDbMd5.MD5, StringComparison.CurrentCultureIgnoreCase)) // not equal
                {
                    if (m_syncDb)
                        query_download_db();
                    return;
                }

                // A matching record does not help if the database file is gone. Clearing the
                // client checksum makes the download request send an empty checksum.
                if (!db_exists())
                {
                    m_clientDbMd5 = "";
                    if (m_syncDb)
                        query_download_db();
                    return;
                }
                
                // With syncing off, the scene is not built on this path either.
                if (m_syncDb)
                    onSceneReady();
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Parses a parameter-ready notice. Only when "ready" is 1 and "id" is above 0 is the value
        /// queried. Example: {"ready":1,"id":42} queries parameter 42. Non-numeric values throw in
        /// Parse and are reported as errors.
        /// </summary>
        void onParameterReady(string data)
        {
            try
            {
                Dictionary<string, object> jsonDic = syvelinJson.Parse(data);
                if (jsonDic != null)
                {
                    if (jsonDic.ContainsKey("ready") && jsonDic.ContainsKey("id"))
                    {
                        // A notice without both keys is ignored.
                        if (int.Parse(syvelinJson.GetValueAsString(jsonDic["ready"])) == 1)
                        {
                            uint uId = uint.Parse(syvelinJson.GetValueAsString(jsonDic["id"]));
                            if (uId > 0)
                                m_eve.QueryParameterValue(uId);
                        }
                    }
                    jsonDic.Clear();
                    jsonDic = null;
                }
              }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Sends the first queries after a connection opens. Each reply comes back as a frame
        /// handled by process_frame, and the serial and checksum replies drive database syncing and
        /// scene building.
        /// </summary>
        void query_init_data()
        {
            try
            {
                if (isReady)
                {
                    // No queries are sent if the client is not ready.
                    m_eve.QueryServerSerial();
                    m_eve.QueryServerName();
                    m_eve.QueryServerVersion();
                    m_eve.QueryServerLicenseID();
                    m_eve.QueryClientLevel();
                    m_eve.QueryServerTimeStamp();
                    m_eve.QueryDbMd5();
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

		/// <summary>
		/// Asks the server to download the configuration into a temporary file named after the
		/// serial. process_download_db later moves it into place.
		/// </summary>
		void query_download_db()
        {
            try
            {
                // Without a known server checksum, a checksum query is sent and this attempt ends
                // through the catch, which reports it as an error. The checksum reply restarts the
                // chain in process_frame.
                if (string.IsNullOrEmpty(m_serverDbMd5))
                {
                    m_eve.QueryDbMd5();
                    throw new Exception("Server DB Md5 if null");
                }

                // Any leftover temporary file is deleted, so the download starts from an empty
                // file.
                string tmpConfiguration = client_serial_file("tmp");
                if (Utility.FileExists(tmpConfiguration))
                    Utility.FileDelete(tmpConfiguration);

                // The current client checksum is passed along with the target path.
                m_eve.QueryDownloadConfiguration(tmpConfiguration, m_clientDbMd5);
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Checks whether the database file for the current serial exists. Any exception, including
        /// an invalid serial, counts as not existing.
        /// </summary>
        bool db_exists()
        {
            bool bRet = false;
            try
            {
                bRet = Utility.FileExists(client_serial_file("eden"));
            }
            catch (Exception ex)
            {
                bRet = false;
                Console.WriteLine(ex);
            }
            return bRet;
        }

        /// <summary>
        /// Builds the per-server file path in the working directory as directory, separator,
        /// serial, dot, extension. Example: "/data", '/', serial "S1", "eden" gives
        /// "/data/S1.eden".
        /// </summary>
        string client_serial_file(string strExtension)
        {
            // A serial containing characters that are invalid in a file name is rejected with
            // ArgumentException before any path is built.
            if (!string.IsNullOrEmpty(m_serverSerial) && m_serverSerial.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                throw new ArgumentException("Invalid server serial: " + m_serverSerial);
            return string.Format("{0}{1}{2}.{3}", m_clientWorkingDirectory, Globals.DirectorySeparatorChar, m_serverSerial, strExtension);
        }
        
        /// <summary>
        /// Handles the end of a connection attempt. Opened starts the first queries, Failed and
        /// Aborted are reported only, and any other state is reported and followed by another
        /// address attempt.
        /// </summary>
        void process_connection_completed(TcpClient.EState eState, object info)
        {
            try
            {
                switch (eState)
                {
                    // Reports success first, then sends the first queries (serial, name, version,
                    // license, level, timestamp, checksum).
                    case TcpClient.EState.Opened:
                        onInfo("Connection OK");
                        query_init_data();
                        break;
                    // Failed and Aborted do not retry other addresses here.
                    case TcpClient.EState.Failed:
                    case TcpClient.EState.Aborted:
                        onError(eState, info.ToString());
                        break;
                    // Every other state also triggers onTryOtherAddress, which runs only with
                    // auto-resolve on and both addresses known.
                    default:
                        onError(eState, info.ToString());
                        onTryOtherAddress();
                        break;
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Reconnect events from the client go straight to the address-resolution retry.
        /// </summary>
        void process_reconnect()
        {
            try
            {
                onTryOtherAddress();
            }
            catch (System.Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Routes one frame. Known control parameters update server info or drive the database
        /// chain, and all other parameter IDs go to the logic layer and then to scene components.
        /// Most branches accept only frames with Response scope.
        /// </summary>
        void process_frame(IFrame iFrame)
        {
            try
            {
                switch (iFrame.parameterID)
                {
                    case (uint)EEveCommand.CmdQueryClientLevel:
                        {
                            // The level is read as one unsigned byte and cast to the priority
                            // enum.
                            if (EProtocolDataFrameScope.Response == iFrame.scope)
                                m_clientPriority = (EPriorityLevel)iFrame.GetAsUChar();
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryServerVersion: // PARAM_REMOTE_VERSION
                        if (EProtocolDataFrameScope.Response == iFrame.scope)
                            m_serverVersion = iFrame.GetAsString();
                        break;
                    case (uint)EEveCommand.CmdQueryServerTimeStamp:
                        if (EProtocolDataFrameScope.Response == iFrame.scope)
                            m_serverTimeStamp = iFrame.GetAsString();
                        break;
                    case (uint)EEveCommand.CmdQueryServerSerial: // PARAM_SERIALNUMBER
                        if (EProtocolDataFrameScope.Response == iFrame.scope)
                        {
                            string newSerial = iFrame.GetAsString();
                            // The serial chain runs only when the serial actually changes. A
                            // repeated identical reply does nothing.
                            if (m_serverSerial != newSerial)
                            {
                                m_serverSerial = newSerial;
                                onSerialServerChanged();
                            }
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryServerName:
                        if (EProtocolDataFrameScope.Response == iFrame.scope)
                            m_serverName = iFrame.GetAsString();
                        break;
                    // Stores the license ID reported by the server from a response frame.
                    case 1010032: // PARAM_ARCH_LICENSE
                        if ( EProtocolDataFrameScope.Response == iFrame.scope)
                        {
                            m_licenseID = iFrame.GetAsString();
                        }
                        break;
                    case (uint)EEveCommand.CmdQueryDbMd5: // PARAM_DB_MD5
                        if (EProtocolDataFrameScope.Response == iFrame.scope)
                        {
                            string newServerMd5 = iFrame.GetAsString();
                            // A new checksum starts the sync decision. An unchanged one means the
                            // database is already current, so only the reconnect hook fires.
                            if (m_serverDbMd5 != newServerMd5)
                            {
                                m_serverDbMd5 = newServerMd5;
                                onServerDbMd5Changed();
                            }
                            else
                                onReconnect();
                        }
                        break;
                    // Any frame with this ID, whatever its scope, asks for the checksum again. If
                    // the reply differs, the database is downloaded and the scene rebuilt.
                    case (uint)EEveCommand.CmdSystemReload: //PARAM_TIME
                        m_eve.QueryDbMd5();
                        break;
                    // The frame scope is not checked here.
                    case (uint)EEveCommand.CmdQueryParameterReady: // param ready	
                        onParameterReady(iFrame.GetAsString());
                        break;
                    // The logic layer parses the frame before components receive the raw value, so
                    // logic events fire first.
                    default:
                        m_logic.Parse(iFrame);
                        onFrameCallback(iFrame);
                        break;
                }
            }
            catch (Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Handles download events. Progress goes to the loading hook. At the end, a successful
        /// download replaces the database file, records its checksum and rebuilds the scene, while
        /// a failed one is reported.
        /// </summary>
        void process_download_db(IDownloadConfiguration iDonwload)
        {
            try
            {
                // Events that are not the last one are treated as progress.
                if (iDonwload.isEnd)
                {
                    if (iDonwload.error == EError.None) // Download success
                    {
                        // When the client checksum already equals the server's, nothing is moved
                        // or rebuilt.
                        if (!m_clientDbMd5.Equals(m_serverDbMd5, StringComparison.CurrentCultureIgnoreCase))
                        {
                            string strFile = client_serial_file("eden");
                            string strTmpFile = client_serial_file("tmp");
                            // The old database is deleted first so the temporary file can be moved
                            // onto its name.
                            if (Utility.FileExists(strFile))
                                Utility.FileDelete(strFile);
                            Utility.FileMove(strTmpFile, strFile);
                            // Records the checksum the download reports for the file, keyed to
                            // this server serial, so onSerialServerChanged and
                            // onServerDbMd5Changed can find it.
                            Setting.SaveLocalDbMd5(new Setting.LocalDbMb5() { MD5 = iDonwload.clientMd5File, SERVER = m_serverSerial});
                            m_clientDbMd5 = m_serverDbMd5;
                            // Rebuilds the scene and its logic references from the new file.
                            onDbChanged();
                        }
                    }
                    else
                        onError(m_eve.state, iDonwload.errorInfo);

                }
                else
                    onLoadingDbCallback(iDonwload);
            }
            catch (System.Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }

        /// <summary>
        /// Passes a queued client error to the error hook, using the state carried by the event
        /// rather than the current state.
        /// </summary>
        void process_error(EveEventError eventError)
        {
            try
            {
                onError(eventError.eState, eventError.ToString());
            }
            catch (System.Exception ex)
            {
                onError(m_eve.state, ex.ToString());
            }
        }
    }
}
