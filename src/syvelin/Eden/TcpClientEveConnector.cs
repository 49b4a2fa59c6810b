using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;

namespace syvelin.Eden
{
    public class TcpClientEveConnector : ITcpClientEveConnector
    {
        /// <summary>
        /// Read-only view of a cloud lookup result. The error is non-null when the web request
        /// failed.
        /// </summary>
        public interface ICloudEveInfo
        {
            string licenseID { get; }
            string localIP { get; }
            string remoteIP { get; }
            Exception error { get; }

        }

        /// <summary>
        /// Mutable result object. The connector keeps one instance and updates it through the Set
        /// methods, while callers see it only through ICloudEveInfo.
        /// </summary>
        public class CloudEveInfo : ICloudEveInfo
        {
            public CloudEveInfo()
            {
                _licenseID = "";
                _localIP = "";
                _remoteIP = "";
                _error = null;
            }

            /// <summary>
            /// The copy constructors give a snapshot that later Set calls on the shared response
            /// object do not change, which the queueing handler relies on.
            /// </summary>
            public CloudEveInfo(CloudEveInfo source)
            {
                _licenseID = source._licenseID;
                _localIP = source._localIP;
                _remoteIP = source._remoteIP;
                _error = source._error;
            }

            public CloudEveInfo(ICloudEveInfo source)
            {
                _licenseID = source.licenseID;
                _localIP = source.localIP;
                _remoteIP = source.remoteIP;
                _error = source.error;
            }

            public void SetLicenseID(string val)
            {
                _licenseID = val;
            }

            public void SetLocalIP(string val)
            {
                _localIP = val;
            }

            public void SetRemoteIP(string val)
            {
                _remoteIP = val;
            }

            public void SetError(Exception val)
            {
                _error = val;
            }

            public string licenseID
            {
                get
                {
                    return _licenseID;
                }
            }
            public string localIP
            {
                get
                {
                    return _localIP;
                }
            }
            public string remoteIP
            {
                get
                {
                    return _remoteIP;
                }
            }
            public Exception error
            {
                get
                {
                    return _error;
                }
            }

            /// <summary>
            /// Formats all four fields on one line, mainly for logging. A null error shows as an
            /// empty value.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[ResponseData: licenseID={0}, localIP={1}, remoteIP={2}, error={3}]", licenseID, localIP, remoteIP, error);
            }

            private string _licenseID;
            private string _localIP;
            private string _remoteIP;
            private Exception _error;
        }

        // Delegate Functions.
        public delegate void PtrOnCloudEveInfoCallback(ITcpClientEveConnector sender, ICloudEveInfo data);
        public delegate void PtrOnEveConnectionCallback(ITcpClientEveConnector sender, string data);


        /// <summary>
        /// With queueing on, handlers are attached to the connector's own callbacks that enqueue
        /// each result under the mutex. Callers who also want callbacks must add theirs with += on
        /// the properties, because assigning with = replaces the queueing handlers.
        /// </summary>
        public TcpClientEveConnector(bool useQueueEvents = false)
        {
            m_webClient = null;
            m_cloudEveInfoResponse = new CloudEveInfo();
            m_eventWebClient = new ManualResetEvent(false);
            m_eventEveConnection = new ManualResetEvent(false);
            m_eveMapClients = new Dictionary<TcpClient, TcpClient>();
            m_eveConnectionResponse = "";

            if (useQueueEvents == true)
            {
                m_queueCloudEvents = new Queue<ICloudEveInfo>();
                onCloudEveInfoCallback += delegate (ITcpClientEveConnector sender, ICloudEveInfo data)
                {
                    // Mutex.WaitOne with no timeout blocks until it gets the lock. The returned
                    // flag gates ReleaseMutex so that only an acquired lock is released.
                    bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                    // A copy is queued because the connector keeps changing the same response
                    // object on later queries.
                    m_queueCloudEvents.Enqueue(new CloudEveInfo(data));
                    if (bHasToReleaseMutexlocally)
                    {
                        m_safeAccess.ReleaseMutex();
                    }
                };

                m_queueEveConnectionEvents = new Queue<string>();
                onEveConnectionCallback += delegate (ITcpClientEveConnector sender, string data)
                {
                    bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                    m_queueEveConnectionEvents.Enqueue(data);
                    if (bHasToReleaseMutexlocally)
                    {
                        m_safeAccess.ReleaseMutex();
                    }
                };
            }
        }

        public ICloudEveInfo cloudEveInfoResponse
        {
            get
            {
                return m_cloudEveInfoResponse;
            }
        }
        /// <summary>
        /// One delegate is invoked on the web client's completion path. Several handlers combine
        /// through += on this property.
        /// </summary>
        public PtrOnCloudEveInfoCallback onCloudEveInfoCallback
        {
            get
            {
                return m_onCloudEveInfoCallback;
            }
            set
            {
                m_onCloudEveInfoCallback = value;
            }
        }

        public string eveConnectionResponse
        {
            get
            {
                return m_eveConnectionResponse;
            }
        }
        public PtrOnEveConnectionCallback onEveConnectionCallback
        {
            get
            {
                return m_onEveConnectionCallback;
            }
            set
            {
                m_onEveConnectionCallback = value;
            }
        }




        /// <summary>
        /// Cancels any request still running, then posts the serial asynchronously. The completion
        /// handler fills the shared response, sets the wait event and raises the callback. A
        /// cancelled request does neither, so a waiter times out. Exceptions during setup are
        /// logged and the wait event stays reset.
        /// </summary>
        public void QueryCloudEveInfoAsync(string serial)
        {
            try
            {
                CancelCloudEveInfoAsync();
                m_webClient = new WebClient();

                m_webClient.UploadValuesCompleted += delegate (Object sender, UploadValuesCompletedEventArgs e)
                {
                    try
                    {
                        // The error is stored on every completion, so a success clears an error
                        // left from an earlier failed query.
                        m_cloudEveInfoResponse.SetError(e.Error);
                        if (e.Cancelled == false)
                        {
                            if (e.Error != null)
                            {
                                // On failure, the event is set before the callback, so a thread
                                // blocked in WaitCloudEveInfoResponse wakes even if the callback
                                // throws.
                                m_eventWebClient.Set();
                                if (m_onCloudEveInfoCallback != null)
                                {
                                    m_onCloudEveInfoCallback(this, m_cloudEveInfoResponse);
                                }
                            }
                            else
                            {
                                var    objText  = Encoding.UTF8.GetString(e.Result);
                                Dictionary <string, object> data = null;

                                try
                                {
                                    // A body that is not a JSON object leaves data null, so the
                                    // response keeps its current fields and is still signalled as
                                    // complete.
                                    data = fastJSON.JSON.Parse(objText) as Dictionary<string, object>;
                                }
                                catch { }
                                                                
                                // Only the keys present are copied. Each value is turned into text
                                // with ToString.
                                if (data != null)
                                {
                                    if(data.ContainsKey("localip"))
                                    {
                                        m_cloudEveInfoResponse.SetLocalIP(data["localip"].ToString());
                                    }

                                    if (data.ContainsKey("remoteip"))
                                    {
                                        m_cloudEveInfoResponse.SetRemoteIP(data["remoteip"].ToString());
                                    }

                                    if (data.ContainsKey("license"))
                                    {
                                        m_cloudEveInfoResponse.SetLicenseID(data["license"].ToString());
                                    }
                                }


                                m_eventWebClient.Set();
                                if (m_onCloudEveInfoCallback != null)
                                {
                                    m_onCloudEveInfoCallback(this, m_cloudEveInfoResponse);
                                }
                                data = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                };

                m_webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                m_webClient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                var post = new System.Collections.Specialized.NameValueCollection();
                // Example: serial "AB12" is sent as the form field data={"serial":"AB12"}. The
                // JSON is built by joining strings, so the serial goes in unescaped.
                post.Add("data", "{\"serial\":\"" + serial + "\"}");

                m_webClient.UploadValuesAsync(new Uri("http://www.eve-cloud.example/info/eve.php"), "POST", post);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns true if the cloud lookup finished within ms milliseconds (default 5000). The
        /// event stays set until the next cancel or query resets it, so later waits return true at
        /// once.
        /// </summary>
        public bool WaitCloudEveInfoResponse(int ms = 5000)
        {
            bool bRes = false;

            try
            {
                bRes = m_eventWebClient.WaitOne(ms);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return bRes;
        }

        /// <summary>
        /// Cancels and disposes the running web client and drops queued cloud results. The wait
        /// event is reset in every case, so after this a wait blocks until a new query completes.
        /// </summary>
        public void CancelCloudEveInfoAsync()
        {
            try
            {
                if(m_webClient != null)
                {
                    m_webClient.CancelAsync();
                    m_webClient.Dispose();
                    m_webClient = null;

                    if (m_queueCloudEvents != null)
                    {
                        bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                        m_queueCloudEvents.Clear();
                        if (bHasToReleaseMutexlocally)
                        {
                            m_safeAccess.ReleaseMutex();
                        }
                    }
                }

                m_eventWebClient.Reset();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns the oldest queued cloud result, or null when queueing is off or the queue is
        /// empty.
        /// </summary>
        public ICloudEveInfo DequeueCloudEvent()
        {
            ICloudEveInfo                                    objInfo  = null;

            try
            {
                if (m_queueCloudEvents != null)
                {
                    bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                    if (m_queueCloudEvents.Count>0)
                    {
                        objInfo = m_queueCloudEvents.Dequeue();
                    }
                    if (bHasToReleaseMutexlocally)
                    {
                        m_safeAccess.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return objInfo;
        }




        public void QueryEveConnectionAddressAsync(string user, string password, ushort port, IList<string> addressess, AddressFamily addressFamily = AddressFamily.InterNetwork, string licenseID = "")
        {
            try
            {
                 // A null license is treated like an empty one, which makes the first opened
                 // command connection the winner without the monitor check.
                 if(licenseID == null)
                {
                    licenseID = "";
                }

                // Stops and forgets the clients from any earlier query and resets the event, so
                // callbacks from old connections cannot decide this result.
                CancelEveConnectionAddressAsync();
                m_eveConnectionResponse = "";
                // Counts completions still expected. Each command completion lowers it, and a
                // failure result is possible only once it reaches zero.
                m_remainingAddress      = addressess.Count;
                
                for (int i = 0; i < addressess.Count; i++)
                {
                    // The command client is the map key and its monitor the value, so the handler
                    // below can find the monitor for the client that completed.
                    TcpClient eveCommand = new TcpClient(TcpClient.EType.Command);
                    m_eveMapClients.Add(eveCommand, new TcpClient(TcpClient.EType.Monitor));

                    eveCommand.onCompletedCallback += delegate (ITcpClient senderCommand, object infoCommand)
                    {
                        m_remainingAddress--;
                        // A start error returns here. It reports failure only when it is the last
                        // expected completion, no command client is open and no result has been
                        // set.
                        if (senderCommand.state == TcpClient.EState.ConnectionStartError)
                        {
                            if (m_remainingAddress < 1 && m_eventEveConnection.WaitOne(0) == false && HasOpenedCommand() == false)
                            {
                                m_eveConnectionResponse = "0.0.0.0";
                                m_eventEveConnection.Set();
                                if (m_onEveConnectionCallback != null)
                                {
                                    m_onEveConnectionCallback(this, m_eveConnectionResponse);
                                }
                            }
                            return;
                        }

                        // The same last-completion failure check for other non-opened states.
                        if (m_remainingAddress < 1 && senderCommand.state!=TcpClient.EState.Opened && m_eventEveConnection.WaitOne(0) == false && HasOpenedCommand() == false)
                        {
                            m_eveConnectionResponse = "0.0.0.0";
                            m_eventEveConnection.Set();
                            if (m_onEveConnectionCallback != null)
                            {
                                m_onEveConnectionCallback(this, m_eveConnectionResponse);
                            }
                        }

                        // An opened connection either wins at once when no license is wanted, or
                        // starts the monitor check of the license.
                        if (senderCommand.state == TcpClient.EState.Opened)
                        {
                            TcpClient _eveCommand = senderCommand as TcpClient;
                            // eveCommand is declared inside the loop, so each handler captures its
                            // own client and finds the monitor started for that address.
                            TcpClient _eveMonitor = m_eveMapClients[eveCommand];

                            _eveMonitor.onCompletedCallback += delegate (ITcpClient senderMonitor, object infoMonitor)
                            {
                                if (senderMonitor.state == TcpClient.EState.Opened)
                                {
                                    // Once the monitor is open, a Read request for parameter
                                    // 1010032 is sent over the command connection, and the reply
                                    // is expected on the monitor connection.
                                    Frame frame = new Frame();
                                    frame.SetAsUChar(0);
                                    frame.SetFrameScope(EProtocolDataFrameScope.Read);
                                    frame.SetParameterID(1010032);
                                    _eveCommand.AddFrameToQueue(frame);
                                }
                            };

                            _eveMonitor.onFrameCallback += delegate (ITcpClient senderMonitor, IFrame frameMonitor)
                            {
                                if (frameMonitor.parameterID == 1010032)
                                {
                                    // Only a reply matching the requested license can win. Its
                                    // result uses the monitor's remote address and port. A
                                    // mismatch is only logged.
                                    if (frameMonitor.GetAsString() == licenseID)
                                    {
                                        // Checks both the event and the empty response, so the
                                        // first matching monitor wins and later matches leave the
                                        // result as it is.
                                        if (m_eventEveConnection.WaitOne(0) == false && string.IsNullOrEmpty(m_eveConnectionResponse))
                                        {
                                            m_eveConnectionResponse = _eveMonitor.remoteAddress + ":" + _eveMonitor.remotePort;
                                            m_eventEveConnection.Set();
                                            if (m_onEveConnectionCallback != null)
                                            {
                                                m_onEveConnectionCallback(this, m_eveConnectionResponse);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Console.WriteLine("Sorry mate, you requested " + licenseID + " but returned is " + frameMonitor.GetAsString());
                                    }
                                }
                            };

                            if (string.IsNullOrEmpty(licenseID))
                            {
                                if (m_eventEveConnection.WaitOne(0) == false)
                                {
                                    m_eveConnectionResponse = senderCommand.remoteAddress + ":" + senderCommand.remotePort;
                                    m_eventEveConnection.Set();
                                    if (m_onEveConnectionCallback != null)
                                    {
                                        m_onEveConnectionCallback(this, m_eveConnectionResponse);
                                    }
                                }
                            }
                            else
                            {
                                // The monitor connects with the same host, port, credentials and
                                // address family as the command client that opened.
                                _eveMonitor.Start(_eveCommand.host, _eveCommand.port, _eveCommand.user, _eveCommand.password, _eveCommand.addressFamily);
                            }
                        }
                        else
                        {
                            Console.WriteLine("Info " + infoCommand);
                        }
                    };

                    // Empty address entries get clients in the map, but those clients are never
                    // started.
                    if (string.IsNullOrEmpty(addressess[i]) == false)
                    {
                        eveCommand.Start(addressess[i], port, user, password, addressFamily);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// True if any command client from the current query is open. It keeps a failure from being
        /// reported while a connection is open but its license check has not yet answered.
        /// </summary>
        private bool HasOpenedCommand()
        {
            foreach (TcpClient command in m_eveMapClients.Keys)
            {
                if (command.state == TcpClient.EState.Opened)
                {
                    return true;
                }
            }
            return false;
        }

        public bool WaitEveConnectionAddressResponse(int ms = 5000)
        {
            bool bRes = false;

            try
            {
                bRes = m_eventEveConnection.WaitOne(ms);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return bRes;
        }

        public void CancelEveConnectionAddressAsync()
        {
            try
            {
                // Monitors are stopped before their command clients for every pair of the current
                // query.
                foreach(KeyValuePair<TcpClient, TcpClient> pair in m_eveMapClients)
                {
                    pair.Value.Stop();
                    pair.Key.Stop();
                }

                if (m_queueEveConnectionEvents != null)
                {
                    bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                    m_queueEveConnectionEvents.Clear();
                    if (bHasToReleaseMutexlocally)
                    {
                        m_safeAccess.ReleaseMutex();
                    }
                }

                // Clearing the map after stopping leaves HasOpenedCommand false until a new query
                // adds clients.
                m_eveMapClients.Clear();
                m_eventEveConnection.Reset();
                m_remainingAddress = 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Returns the oldest queued address result, or null when there is none or queueing is off.
        /// </summary>
        public string DequeueEveConnectionEvent()
        {
            string                                           objEvent  = null;

            try
            {
                if (m_queueCloudEvents != null)
                {
                    bool bHasToReleaseMutexlocally = m_safeAccess.WaitOne();
                    if (m_queueEveConnectionEvents.Count>0)
                    {
                        objEvent = m_queueEveConnectionEvents.Dequeue();
                    }
                    if (bHasToReleaseMutexlocally)
                    {
                        m_safeAccess.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return objEvent;
        }




        /// <summary>
        /// Cancels both lookups, each of which also resets its wait event and clears its queue.
        /// </summary>
        public void CancelAsync()
        {
            try
            {
                CancelCloudEveInfoAsync();
                CancelEveConnectionAddressAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        // Man data.
        private WebClient                                m_webClient;
        private CloudEveInfo                             m_cloudEveInfoResponse;
        private string                                   m_eveConnectionResponse;
        /// <summary>
        /// One mutex guards both queues. It is taken by the enqueue handlers on callback threads
        /// and by the cancel and dequeue methods on the caller's thread.
        /// </summary>
        private Mutex                                    m_safeAccess              = new Mutex();
        /// <summary>
        /// Set when a cloud lookup completes with a result or an error. It stays set until
        /// CancelCloudEveInfoAsync resets it.
        /// </summary>
        private ManualResetEvent                         m_eventWebClient;
        /// <summary>
        /// Set once per address query, by the first success or the final failure. The WaitOne(0)
        /// checks above use it as a flag for whether the result has been taken.
        /// </summary>
        private ManualResetEvent                         m_eventEveConnection;
        /// <summary>
        /// Maps each command client of the current query to its monitor client, and is cleared on
        /// cancel.
        /// </summary>
        private Dictionary<TcpClient, TcpClient>         m_eveMapClients;                 
        /// <summary>
        /// Null unless queueing was chosen in the constructor. The queue methods test it to see
        /// whether queueing is on.
        /// </summary>
        private Queue<ICloudEveInfo>                     m_queueCloudEvents;
        private Queue<string>                            m_queueEveConnectionEvents;
        private int                                      m_remainingAddress;
        private PtrOnCloudEveInfoCallback                m_onCloudEveInfoCallback;
        private PtrOnEveConnectionCallback               m_onEveConnectionCallback;
    }
}
