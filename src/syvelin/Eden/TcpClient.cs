/*
 * Manages one TCP session that authenticates itself and then either receives frames (Monitor) or
 * sends queued frames (Command). Start parses the host, opens a socket and begins an asynchronous
 * connect. A chain of static callbacks then sends the authentication frame, reads the reply and
 * starts one worker thread: thread_monitor for Monitor clients or thread_command for Command
 * clients. The workers, Stop and AddFrameToQueue share the socket, the header buffer, the command
 * queue and two exit flags, and the flags and the queue are guarded by m_safeAccess. Results reach
 * the owner through the completed, frame, error and IPv6 callbacks, which run on socket-callback
 * or worker threads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

namespace syvelin.Eden {
    /// <summary>
    /// Stop must run before a new connection is built, and the finalizer also calls Stop, so the
    /// socket and both worker threads are always torn down from the same place.
    /// </summary>
    public class TcpClient : ITcpClient {
        /// <summary>
        /// Within this class only Closed, Opened, MaxClientsReached, AuthenticationFailed,
        /// ConnectionError, StreamError and ConnectionStartError are ever assigned; the other
        /// members are never set here.
        /// </summary>
        public enum EState {
            Closed = 0,
            Opened = 1,
            CanNotReachTheHost = 2,
            MaxClientsReached = 3,
            AuthenticationFailed = 4,
            ConnectionError = 5,
            StreamError = 6,
            ConnectionStartError = 7,
            Null = 8,
            Connecting = 9,
            Failed = 10,
            Aborted = 11,
            Error1 = 12,
            Error2 = 13
        };

        /// <summary>
        /// Chooses both the parameter ID sent in the authentication frame and which worker thread
        /// starts once authentication succeeds.
        /// </summary>
        public enum EType {
            Monitor = 0,
            Command = 1,
            Null = 2
        };

        /// <summary>
        /// Raised when a connect over InterNetwork fails with AddressFamilyNotSupported, before the
        /// normal completion report.
        /// </summary>
        public delegate void PrtOnIPv6Callback(ITcpClient sender);
        /// <summary>
        /// The info argument is either the final EState after authentication or an exception object
        /// when a step fails.
        /// </summary>
        public delegate void PrtOnCompletedCallback(ITcpClient sender, object oInfo);
        public delegate void PtrOnFrameCallback(ITcpClient sender, IFrame iFrame);
        public delegate void PtrOnErrorCallback(ITcpClient sender, object oInfo);

        /// <summary>
        /// All four callbacks are invoked from thread-pool or worker threads, never from the thread
        /// that called Start.
        /// </summary>
        private PrtOnIPv6Callback m_onIPv6Callbask = null;
        private PrtOnCompletedCallback m_onCompletedCallback = null;
        private PtrOnFrameCallback m_onFrameCallback = null;
        private PtrOnErrorCallback m_onErrorCallback = null;

        private EType m_eType = EType.Monitor;
        private string m_strUser = "";
        private string m_strPassword = "";
        private string m_strHost = "";
        /// <summary>
        /// Default port, which Start overwrites with the port parsed from the host string or passed
        /// in.
        /// </summary>
        private ushort m_usPort = 18000;
        /// <summary>
        /// Start leaves this Closed while connecting, because Connecting is never assigned, so
        /// callers learn the outcome only from onCompletedCallback.
        /// </summary>
        private EState m_eState = EState.Closed;
        /// <summary>
        /// Session identifier read from the login reply; it stays 0 until login succeeds and Stop
        /// sets it back to 0.
        /// </summary>
        private uint m_uid = 0;
        private string m_strLocalAddress = "";
        private ushort m_usLocalPort = 0;
        private string m_strRemoteAddress = "";
        private ushort m_usRemotePort = 0;
        /// <summary>
        /// Stored so that Restart reconnects with the same family; onIPv6Callbask lets the owner
        /// react when InterNetwork is rejected.
        /// </summary>
        private AddressFamily m_soFamily = AddressFamily.InterNetwork;

        public PrtOnIPv6Callback onIPv6Callbask { get { return m_onIPv6Callbask; } set { m_onIPv6Callbask = value; } }
        public PrtOnCompletedCallback onCompletedCallback { get { return m_onCompletedCallback; } set { m_onCompletedCallback = value; } }
        public PtrOnFrameCallback onFrameCallback { get { return m_onFrameCallback; } set { m_onFrameCallback = value; } }
        public PtrOnErrorCallback onErrorCallback { get { return m_onErrorCallback; } set { m_onErrorCallback = value; } }
        public EType type { get { return m_eType; } }
        public string user { get { return m_strUser; } }
        public string password { get { return m_strPassword; } }
        public string host { get { return m_strHost; } }
        public ushort port { get { return m_usPort; } }
        public EState state { get { return m_eState; } }
        public uint uid { get { return m_uid; } }
        public string localAddress { get { return m_strLocalAddress; } }
        public ushort localPort { get { return m_usLocalPort; } }
        public string remoteAddress { get { return m_strRemoteAddress; } }
        public ushort remotePort { get { return m_usRemotePort; } }
        public AddressFamily addressFamily { get { return m_soFamily; } }
        /// <summary>
        /// True only after a login reply with result code 0 and before Stop or a stream error
        /// changes the state.
        /// </summary>
        public bool isReady { get { return m_eState == EState.Opened; } }

        public TcpClient(EType eType) {
            m_eType = eType;
        }

        /// <summary>
        /// The finalizer runs Stop so that sockets and threads are released even without an
        /// explicit call; any exception is only logged.
        /// </summary>
        ~TcpClient() {
            try {
                Stop();
            }
            catch (Exception e) {
                Console.WriteLine("Stop");
                Console.WriteLine(e);
            }
        }

        public string Dump() {
            return "[" + this.ToString() + "][" + m_eType + "][" + m_eState + "][" + m_uid + "][" + m_strLocalAddress + ":" + m_usLocalPort + "][" + m_strRemoteAddress + ":" + m_usRemotePort + "]";
        }

        /// <summary>
        /// Reuses the host and port already parsed by the last Start, so a "host:port" string is
        /// not parsed again.
        /// </summary>
        public void Restart() {
            try {
                Start(m_strHost, m_usPort, m_strUser, m_strPassword, m_soFamily);
            }
            catch (Exception e) {
                Console.WriteLine("Restart");
                Console.WriteLine(e);
            }
        }


        private void FlushFramesQueue() {
            try {
                if (m_eState != EState.Opened) throw new syvelinException(EError.Failed, "Client is not connected");
                if (m_eType == EType.Monitor) throw new syvelinException(EError.Failed, "Client is Monitor");
            }
            catch (Exception e) {
                Console.WriteLine("FlushFramesQueue");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Keeps only the newest pending send or receive, which Stop waits on briefly before
        /// discarding it.
        /// </summary>
        private void add_async_result(IAsyncResult ar) {
            m_streamingAsyncresult = null;
            m_streamingAsyncresult = ar;
        }

        /// <summary>
        /// Tears everything down in a fixed order: it raises the monitor exit flag, closes the
        /// socket, marks the state Closed, drops any pending async results, clears endpoints and
        /// then joins both workers.
        /// </summary>
        public void Stop() {
            try {
                try {
                    if (m_threadMonitor != null) {
                        // The exit flag is set before the socket closes, so the Receive failure
                        // this triggers in thread_monitor is treated as a requested stop and not
                        // reported as StreamError.
                        bool bMustReleaseExit = m_safeAccess.WaitOne();
                        m_threadMonitorExit = true;
                        if (bMustReleaseExit) m_safeAccess.ReleaseMutex();
                    }
                    // Shutdown may throw on a socket that never connected; that is swallowed so
                    // Close still runs.
                    if (m_so != null) {
                        try {
                            m_so.Shutdown(SocketShutdown.Both);
                        }
                        catch { }
                        m_so.Close();
                    }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
                catch (Exception e) {
                    Console.WriteLine(e);
                }
                finally {
                    // Set in finally so that even a failed shutdown leaves the client marked
                    // Closed.
                    m_eState = EState.Closed;
                }

                try {
                    // Waits at most 50 ms for an unfinished connect; if it still has not
                    // completed, EndConnect is attempted and any failure is ignored before the
                    // wait handle is closed.
                    if (m_connectAsyncResult != null) {
                        if (!m_connectAsyncResult.IsCompleted) {
                            if (!m_connectAsyncResult.AsyncWaitHandle.WaitOne(50)) {
                                try {
                                    m_so.EndConnect(m_connectAsyncResult);
                                }
                                catch { }
                                try {
                                    m_connectAsyncResult.AsyncWaitHandle.Close();
                                }
                                catch { }
                            }
                            else m_connectAsyncResult.AsyncWaitHandle.Close();
                        }
                        m_connectAsyncResult = null;
                    }
                    // The pending authentication send or receive gets the same 50 ms grace period
                    // before its wait handle is closed.
                    if (m_streamingAsyncresult != null) {
                        if (!m_streamingAsyncresult.IsCompleted) {
                            if (!m_streamingAsyncresult.AsyncWaitHandle.WaitOne(50)) {
                                try {
                                    m_streamingAsyncresult.AsyncWaitHandle.Close();
                                }
                                catch { }
                            }
                            else m_streamingAsyncresult.AsyncWaitHandle.Close();
                        }
                        m_streamingAsyncresult = null;
                    }
                }
                catch (Exception e) {
                    Console.WriteLine(e);
                }

                m_usRemotePort = 0;
                m_strRemoteAddress = "";
                m_usLocalPort = 0;
                m_strLocalAddress = "";
                m_uid = 0;

                // Joins the command thread and clears the queue; this must come after the socket
                // is closed so that a blocked Send returns.
                stop_command();

                m_sentBytes = 0;
                m_sendFrame = null;

                // Joins the monitor thread, which ends once its blocking Receive fails on the
                // closed socket or it sees the exit flag.
                stop_monitor();

                m_receivedBytes = 0;
                // A fresh frame is left behind so the next authentication starts parsing from an
                // empty frame.
                m_recvFrame = new Frame();
            }
            catch (System.Net.Sockets.SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Connects asynchronously; success or failure is reported later through
        /// onCompletedCallback, never by return value or exception.
        /// </summary>
        public void Start(
            string strHost = "demo.jalrovex.com",
            ushort usPort = 18000,
            string strUserName = "demo",
            string strPassword = "demo",
            AddressFamily addressFamily = AddressFamily.InterNetwork) {
            try {
                try {
                    // Any earlier session is stopped first, so calling Start twice replaces the
                    // connection and never runs two at once.
                    Stop();
                }
                catch (Exception e) {
                    Console.WriteLine(e);
                }


                string strUsedHost = strHost;
                ushort usUsedPort = usPort;
                
                strUsedHost = strUsedHost.Replace(" ", "");
                string[] strHostSplitted = strUsedHost.Split(':');
                // Only exactly one colon is treated as host:port; a string with several colons,
                // such as an IPv6 literal, is kept whole and uses usPort.
                if (strHostSplitted.Length == 2) {
                    strUsedHost = strHostSplitted[0];
                    // An unparsable port such as "host:abc" falls back to usPort.
                    if (!ushort.TryParse(strHostSplitted[1], out usUsedPort))
                        usUsedPort = usPort;
                }


                m_strHost = strUsedHost;
                m_usPort = usUsedPort;
                m_strUser = strUserName;
                m_strPassword = strPassword;
                m_soFamily = addressFamily;
                m_so = new Socket(m_soFamily, SocketType.Stream, ProtocolType.Tcp);
                // Lingering on with a zero timeout makes Close drop the connection at once,
                // without waiting for unsent data.
                m_so.LingerState = new LingerOption(true, 0);
                // The client passes itself as state because the callbacks are static and recover
                // the instance from AsyncState.
                m_connectAsyncResult = m_so.BeginConnect(m_strHost, m_usPort, new AsyncCallback(on_connection_callback), this);
            }
            catch (Exception e) {
                // Covers failures before any network activity, such as a null host or a socket
                // that cannot be created; the owner gets the synthesized exception.
                m_eState = EState.ConnectionStartError;
                if (m_onCompletedCallback != null)
                    m_onCompletedCallback(this, Utility.SynthesizeException(e));
            }
        }

        /// <summary>
        /// Allowed only on an Opened Command client; otherwise the frame is dropped and the reason
        /// is only written to the console.
        /// </summary>
        public void AddFrameToQueue(IFrame iFrame) {
            try {
                if (m_eState != EState.Opened) throw new syvelinException(EError.Failed, "Client is not connected\n" + iFrame.Dump(32));
                if (m_eType == EType.Monitor) throw new syvelinException(EError.Failed, "Client is Monitor");
                // The queue is shared with thread_command, so it is only touched while holding
                // m_safeAccess.
                bool bMustRelease = m_safeAccess.WaitOne();
                m_queueCmd.Enqueue(iFrame);
                if (bMustRelease)
                    m_safeAccess.ReleaseMutex();
                // Wakes thread_command right away instead of leaving it to its 2.5 s timeout.
                m_eventCmd.Set();
            }
            catch (Exception e) {
                Console.WriteLine("AddFrameToQueue");
                Console.WriteLine(iFrame.Dump(32));
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Any previous monitor thread is joined before a new one starts, so at most one thread
        /// reads the socket.
        /// </summary>
        private void start_monitor() {
            try {
                stop_monitor();
                m_threadMonitor = new Thread(new ThreadStart(thread_monitor));
                m_threadMonitor.Start();
            }
            catch (Exception e) {
                Console.WriteLine("start_monitor");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Raises the exit flag, waits for the thread to end and then resets the flag so the next
        /// start_monitor begins clean.
        /// </summary>
        private void stop_monitor() {
            try {
                if (m_threadMonitor != null) {
                    bool bMustRelease = m_safeAccess.WaitOne();
                    m_threadMonitorExit = true;
                    if (bMustRelease) m_safeAccess.ReleaseMutex();

                    m_threadMonitor.Join();
                    m_threadMonitor = null;
                    m_threadMonitorExit = false;
                }
            }
            catch (Exception e) {
                Console.WriteLine("stop_monitor");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Reads frames in a loop: first a fixed-size header into m_headerFrame, then, for
        /// non-small frames, dataSize bytes into the frame's own buffer, and hands each complete
        /// frame to onFrameCallback.
        /// </summary>
        private void thread_monitor() {
            try {
                bool bExit = false;
                int iCopiedBytes = 0;
                do {
                    // Each frame gets a new Frame instance, so a callback that keeps the reference
                    // never sees it overwritten.
                    m_receivedBytes = 0;
                    m_recvFrame = new Frame();
                    do {
                        // The exit flag is checked before each blocking Receive; a Receive already
                        // blocked is ended by Stop closing the socket.
                        bool bMustRelease = m_safeAccess.WaitOne();
                        bExit = m_threadMonitorExit;
                        if (bMustRelease) m_safeAccess.ReleaseMutex();
                        if (bExit) break;

                        // Receive may return fewer bytes than asked; the offset advances, so with
                        // an 8-byte header split as 5 and 3 the second call reads 3 bytes at
                        // offset 5.
                        iCopiedBytes = m_so.Receive(m_headerFrame, m_receivedBytes, m_headerFrame.Length - m_receivedBytes, SocketFlags.None);
                        // A zero-byte read means the peer closed the connection, which is reported
                        // as StreamError unless a stop was requested.
                        if (iCopiedBytes == 0) throw new syvelinException(EError.Failed, "Socket was closed");
                        m_receivedBytes += iCopiedBytes;

                    } while (m_receivedBytes < m_headerFrame.Length);

                    bool bMustRelease2 = m_safeAccess.WaitOne();
                    bExit = m_threadMonitorExit;
                    if (bMustRelease2) m_safeAccess.ReleaseMutex();
                    if (!bExit) {
                        // A non-zero code means the header was rejected; it ends the thread
                        // through the generic handler.
                        int iCode = m_recvFrame.SetFromHeader(m_headerFrame);
                        if (iCode != 0) throw new syvelinException(EError.Failed, "[" + iCode + "]Invalid Data");

                        // A small frame carries its value in the header, so it is delivered
                        // without reading a body.
                        if (m_recvFrame.isSmall) {
                            if (m_onFrameCallback != null)
                                m_onFrameCallback(this, m_recvFrame);
                        }
                        else {
                            int iCopiedData = 0;
                            do {
                                bool bMustRelease3 = m_safeAccess.WaitOne();
                                bExit = m_threadMonitorExit;
                                if (bMustRelease3) m_safeAccess.ReleaseMutex();
                                if (bExit) break;

                                // Body bytes go to dataPtrIndex plus what has already arrived, up
                                // to dataSize in total.
                                iCopiedBytes = m_so.Receive(m_recvFrame.bufferPtr, (int)m_recvFrame.dataPtrIndex + iCopiedData, (int)m_recvFrame.dataSize - iCopiedData, SocketFlags.None);
                                if (iCopiedBytes == 0) throw new syvelinException(EError.Failed, "Socket was closed");
                                m_receivedBytes += iCopiedBytes;
                                iCopiedData += iCopiedBytes;
                            } while (iCopiedData < m_recvFrame.dataSize);
                            // A frame cut short by a stop request is not delivered.
                            if (!bExit && m_onFrameCallback != null)
                                m_onFrameCallback(this, m_recvFrame);
                        }
                    }
                    m_receivedBytes = 0;
                    m_recvFrame = new Frame();
                } while (!bExit);
            }
            catch (SocketException e) {
                // Errors caused by Stop closing the socket are ignored because the exit flag is
                // already set.
                if (m_threadMonitorExit) return;
                m_eState = EState.StreamError;
                if (m_onErrorCallback != null)
                    m_onErrorCallback(this, Utility.SynthesizeException(e));
            }
            catch (Exception e) {
                if (m_threadMonitorExit) return;
                m_eState = EState.StreamError;
                if (m_onErrorCallback != null)
                    m_onErrorCallback(this, Utility.SynthesizeException(e));
                Console.WriteLine("thread_monitor");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// The event is reset before the thread starts, so no earlier Set wakes it before anything
        /// has been queued.
        /// </summary>
        private void start_command() {
            try {
                stop_command();
                m_eventCmd.Reset();
                m_threadCommand = new Thread(new ThreadStart(thread_command));
                m_threadCommand.Start();
            }
            catch (Exception e) {
                Console.WriteLine("start_command");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Sets the exit flag and signals the event so the thread wakes from its wait, joins it and
        /// then drops any frames still queued.
        /// </summary>
        private void stop_command() {
            try {
                if (m_threadCommand != null) {
                    bool bMustRelease = m_safeAccess.WaitOne();
                    m_threadCommandExit = true;
                    if (bMustRelease) m_safeAccess.ReleaseMutex();
                    m_eventCmd.Set();

                    m_threadCommand.Join();
                    m_threadCommand = null;
                    m_threadCommandExit = false;

                    bool bMustRelease2 = m_safeAccess.WaitOne();
                    m_queueCmd.Clear();
                    if (bMustRelease2) m_safeAccess.ReleaseMutex();
                }
            }
            catch (Exception e) {
                Console.WriteLine("stop_command");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Sends queued frames in FIFO order, each completely before the next, and checks the exit
        /// flag between partial sends.
        /// </summary>
        private void thread_command() {
            try {
                bool bExit = false;
                IFrame iFrame = null;
                do {
                    bool bMustRelease = m_safeAccess.WaitOne();
                    bExit = m_threadCommandExit;
                    if (bMustRelease) m_safeAccess.ReleaseMutex();
                    if (bExit) break;

                    // The timeout makes the loop recheck the exit flag and the queue at least
                    // every 2.5 seconds even without a Set.
                    m_eventCmd.WaitOne(2500);

                    iFrame = null;
                    bool bMustRelease2 = m_safeAccess.WaitOne();
                    if (m_queueCmd.Count > 0) iFrame = m_queueCmd.Dequeue();
                    if (bMustRelease2) m_safeAccess.ReleaseMutex();

                    // Tracks how much of the current frame has gone out; a 100-byte frame sent as
                    // 60 then 40 bytes sends the second part from offset 60.
                    int iTotalSend = 0;
                    while (iFrame != null) {
                        bool bMustRelease3 = m_safeAccess.WaitOne();
                        bExit = m_threadCommandExit;
                        if (bMustRelease3) m_safeAccess.ReleaseMutex();
                        if (bExit) break;

                        int iSend = m_so.Send(iFrame.bufferPtr, iTotalSend, (int)(iFrame.bufferSize - iTotalSend), SocketFlags.None);
                        iTotalSend += iSend;

                        bool bMustRelease4 = m_safeAccess.WaitOne();
                        bExit = m_threadCommandExit;
                        if (bMustRelease4) m_safeAccess.ReleaseMutex();
                        if (bExit) break;

                        // Only after the whole frame is written is the next one dequeued, so
                        // frames never interleave on the wire.
                        if (iTotalSend == iFrame.bufferSize) {
                            iTotalSend = 0;
                            iFrame = null;
                            bool bMustRelease5 = m_safeAccess.WaitOne();
                            bExit = m_threadCommandExit;
                            if (m_queueCmd.Count > 0) iFrame = m_queueCmd.Dequeue();
                            if (bMustRelease5) m_safeAccess.ReleaseMutex();
                        }

                    }

                    // Resetting after the queue is drained makes the next wait block until a new
                    // AddFrameToQueue or the timeout.
                    m_eventCmd.Reset();
                } while (!bExit);
            }
            catch (SocketException e) {
                // Send failures set StreamError and notify the error callback; unlike
                // thread_monitor, this handler does not check the exit flag.
                m_eState = EState.StreamError;
                if (m_onErrorCallback != null)
                    m_onErrorCallback(this, Utility.SynthesizeException(e));
            }
            catch (Exception e) {
                m_eState = EState.StreamError;
                if (m_onErrorCallback != null)
                    m_onErrorCallback(this, Utility.SynthesizeException(e));
                Console.WriteLine("thread_command");
                Console.WriteLine(e);
            }
        }

        #region Authentication
        /// <summary>
        /// First step of the authentication chain: it completes the connect and starts an
        /// asynchronous send of the login frame.
        /// </summary>
        private static void on_connection_callback(IAsyncResult ar) {
            TcpClient tcpClient = (TcpClient)ar.AsyncState;
            try {
                // EndConnect throws if the connect failed; an ObjectDisposedException from Stop
                // closing the socket is ignored without any report.
                tcpClient.m_so.EndConnect(ar);

                tcpClient.m_sentBytes = 0;
                // m_sentBytes and m_sendFrame carry progress across the repeated send callbacks.
                tcpClient.m_sendFrame = build_authentication_frame(tcpClient);
                tcpClient.add_async_result(tcpClient.m_so.BeginSend(tcpClient.m_sendFrame.bufferPtr, 0, (int)tcpClient.m_sendFrame.bufferSize, SocketFlags.None, new AsyncCallback(on_send_authentication_frame_callback), tcpClient));
            }
            catch (ObjectDisposedException) { }
            catch (Exception e) {
                // The IPv6 callback is an extra notice; the connection is still reported as
                // ConnectionError below.
                SocketException se = e as SocketException;
                if (se != null) {
                    // 10047 == WSAEAFNOSUPPORT,Address family not supported by protocol family
                    if ((int)se.SocketErrorCode == (int)SocketError.AddressFamilyNotSupported && tcpClient.m_soFamily == AddressFamily.InterNetwork) {
                        if(tcpClient.m_onIPv6Callbask != null)
                            tcpClient.m_onIPv6Callbask(tcpClient);
                    }
                }

                tcpClient.m_eState = EState.ConnectionError;
                if (tcpClient.m_onCompletedCallback != null)
                    tcpClient.m_onCompletedCallback(tcpClient, e);
            }
        }

        /// <summary>
        /// Continues the login send until every byte of the frame is written, then switches to
        /// reading the reply header.
        /// </summary>
        private static void on_send_authentication_frame_callback(IAsyncResult ar) {
            TcpClient tcpClient = (TcpClient)ar.AsyncState;
            try {
                int iCopied = tcpClient.m_so.EndSend(ar);
                // EndSend returning zero is treated as a closed connection.
                if (iCopied == 0) throw new syvelinException(EError.Failed, "Socket was closed");
                // For a 40-byte frame sent as 25 then 15, the second BeginSend starts at offset 25
                // with length 15.
                tcpClient.m_sentBytes += iCopied;
                if (tcpClient.m_sentBytes != tcpClient.m_sendFrame.bufferSize) { // Continue to send
                    tcpClient.add_async_result(
                        tcpClient.m_so.BeginSend(
                            tcpClient.m_sendFrame.bufferPtr,
                            tcpClient.m_sentBytes,
                            (int)(tcpClient.m_sendFrame.bufferSize - tcpClient.m_sentBytes),
                            SocketFlags.None,
                            new AsyncCallback(on_send_authentication_frame_callback),
                            tcpClient
                        )
                    );
                }
                else { // Send is completed, clear and prepare receiving of response
                    // Send state is cleared and receive state reset so the reply is parsed from a
                    // clean frame.
                    tcpClient.m_sentBytes = 0;
                    tcpClient.m_sendFrame = null;
                    tcpClient.m_receivedBytes = 0;
                    tcpClient.m_recvFrame = new Frame();
                    tcpClient.add_async_result(
                        tcpClient.m_so.BeginReceive(
                            tcpClient.m_headerFrame,
                            0,
                            tcpClient.m_headerFrame.Length,
                            SocketFlags.None,
                            new AsyncCallback(on_receive_authentication_frame_callback),
                            tcpClient
                        )
                    );
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception e) {
                tcpClient.m_eState = EState.ConnectionError;
                if (tcpClient.m_onCompletedCallback != null)
                    tcpClient.m_onCompletedCallback(tcpClient, Utility.SynthesizeException(e));
            }
        }

        /// <summary>
        /// Reads the login reply asynchronously: the header first, then the body, skipping any
        /// small frames that arrive before the data-carrying reply.
        /// </summary>
        private static void on_receive_authentication_frame_callback(IAsyncResult ar) {
            TcpClient tcpClient = (TcpClient)ar.AsyncState;
            try {
                int iCopied = tcpClient.m_so.EndReceive(ar);
                if (iCopied == 0) throw new syvelinException(EError.Failed, "Socket was closed");
                tcpClient.m_receivedBytes += iCopied;
                // m_receivedBytes counts header and body together, so up to the header length the
                // header is still being read and beyond it the body.
                if (tcpClient.m_receivedBytes <= tcpClient.m_headerFrame.Length) {
                    if (tcpClient.m_receivedBytes != tcpClient.m_headerFrame.Length) { // Continue to receive header
                        tcpClient.add_async_result(
                           tcpClient.m_so.BeginReceive(
                               tcpClient.m_headerFrame,
                               tcpClient.m_receivedBytes,
                               tcpClient.m_headerFrame.Length - tcpClient.m_receivedBytes,
                               SocketFlags.None,
                               new AsyncCallback(on_receive_authentication_frame_callback),
                               tcpClient
                           )
                       );
                    }
                    else { // Receive of header is completed, build frame and flag it
                        // A non-zero code means the header was rejected, which is reported as
                        // ConnectionError.
                        int iCode = tcpClient.m_recvFrame.SetFromHeader(tcpClient.m_headerFrame);
                        if (iCode != 0) throw new syvelinException(EError.Failed, "[" + iCode + "]Invalid Data");
                        // The body is read straight into the frame buffer at dataPtrIndex; the
                        // following callbacks land in the branch further down because
                        // m_receivedBytes is now past the header length.
                        if (!tcpClient.m_recvFrame.isSmall) {
                            tcpClient.add_async_result(
                                tcpClient.m_so.BeginReceive(
                                  tcpClient.m_recvFrame.bufferPtr,
                                  (int)tcpClient.m_recvFrame.dataPtrIndex,
                                  (int)tcpClient.m_recvFrame.dataSize,
                                  SocketFlags.None,
                                  new AsyncCallback(on_receive_authentication_frame_callback),
                                  tcpClient
                              )
                            );
                        }
                        else { // Received small frame, clear and wait response data
                            // Small frames carry no login result, so they are discarded and a new
                            // header is awaited.
                            tcpClient.m_receivedBytes = 0;
                            tcpClient.m_recvFrame = new Frame();
                            tcpClient.add_async_result(
                                tcpClient.m_so.BeginReceive(
                                    tcpClient.m_headerFrame,
                                    0,
                                    tcpClient.m_headerFrame.Length,
                                    SocketFlags.None,
                                    new AsyncCallback(on_receive_authentication_frame_callback),
                                    tcpClient
                                )
                            );
                        }
                    }
                }
                else {
                    // For a header of length H and a 100-byte body that first arrives as 60 bytes,
                    // m_receivedBytes is H+60, so this gives 60 and 40 more bytes are requested at
                    // offset H+60.
                    int iDataSizeReceived = tcpClient.m_receivedBytes - tcpClient.m_headerFrame.Length;
                    if (iDataSizeReceived != tcpClient.m_recvFrame.dataSize) { // Continue to receive data
                        tcpClient.add_async_result(
                            tcpClient.m_so.BeginReceive(
                                tcpClient.m_recvFrame.bufferPtr,
                                tcpClient.m_receivedBytes,
                                (int)tcpClient.m_recvFrame.dataSize - iDataSizeReceived,
                                SocketFlags.None,
                                new AsyncCallback(on_receive_authentication_frame_callback),
                                tcpClient
                            )
                        );
                    }
                    else { // Receive of Data is completed, manage it end flag callback
                        // Sets the state from the reply; a reply that is not binary data leaves it
                        // Closed, which then leads to Stop below.
                        tcpClient.fill_authentication_response_data();
                        // The server must confirm the same role that was requested; a mismatch
                        // throws and is reported as ConnectionError.
                        if (tcpClient.m_eState == EState.Opened) {
                            if (tcpClient.m_eType == EType.Monitor) {
                                if (tcpClient.m_recvFrame.parameterID == (uint)EEdenSystemParameters.Monitor)
                                    tcpClient.start_monitor();
                                else {
                                    tcpClient.m_receivedBytes = 0;
                                    tcpClient.m_recvFrame = new Frame();
                                    throw new syvelinException(EError.Failed, "Client request monitor but returned is not Monitor");
                                }
                            }
                            else if (tcpClient.m_eType == EType.Command) {
                                if (tcpClient.m_recvFrame.parameterID == (uint)EEdenSystemParameters.Command)
                                    tcpClient.start_command();
                                else {
                                    tcpClient.m_receivedBytes = 0;
                                    tcpClient.m_recvFrame = new Frame();
                                    throw new syvelinException(EError.Failed, "Client request monitor but returned is not Command");
                                }
                                // Command clients never read the socket again, so the receive
                                // state is cleared here; Monitor clients get fresh frames from
                                // thread_monitor.
                                tcpClient.m_receivedBytes = 0;
                                tcpClient.m_recvFrame = new Frame();
                            }
                        }

                        // The owner receives the final EState value, such as Opened or
                        // AuthenticationFailed, rather than an exception.
                        if (tcpClient.m_onCompletedCallback != null)
                            tcpClient.m_onCompletedCallback(tcpClient, tcpClient.m_eState);
                        // Any result other than Opened closes the socket and releases resources
                        // straight after the report.
                        if (tcpClient.m_eState != EState.Opened) {
                            tcpClient.Stop();
                        }
                    }
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception e) {
                // Any failure in the chain, including a role mismatch, is reported as
                // ConnectionError with the synthesized exception.
                tcpClient.m_eState = EState.ConnectionError;
                if (tcpClient.m_onCompletedCallback != null)
                    tcpClient.m_onCompletedCallback(tcpClient, Utility.SynthesizeException(e));
            }
        }

        /// <summary>
        /// Maps the first data byte of the reply to a state: 0 is success, 1 is MaxClientsReached
        /// and any other value is AuthenticationFailed.
        /// </summary>
        private void fill_authentication_response_data() {
            try {
                // Replies that are not binary data are ignored, so the state stays as Stop left
                // it.
                if (m_recvFrame.typeValue == EValue.BinaryData) {
                    byte error = m_recvFrame.bufferPtr[m_recvFrame.dataPtrIndex];
                    switch (error) {
                        case 0 : { // FMLoginResult::LoginSucceeded
                                m_eState = EState.Opened;
                                // The uid is the four bytes after the result byte, decoded in the
                                // machine's byte order by BitConverter.
                                m_uid = BitConverter.ToUInt32(m_recvFrame.bufferPtr, (int)(m_recvFrame.dataPtrIndex + 1));
                                // Local and remote endpoints are recorded only on success and
                                // cleared again by Stop.
                                IPEndPoint ep = m_so.LocalEndPoint as IPEndPoint;
                                m_strLocalAddress = ep.Address.ToString();
                                m_usLocalPort = (ushort)ep.Port;
                                ep = m_so.RemoteEndPoint as IPEndPoint;
                                m_strRemoteAddress = ep.Address.ToString();
                                m_usRemotePort = (ushort)ep.Port;
                                 break;
                             }
                        case 1: m_eState = EState.MaxClientsReached; break;
                        default: m_eState = EState.AuthenticationFailed; break;
                    }
                }
            }
            catch (Exception e) {
                Console.WriteLine("fill_authentication_response_data");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Builds a Write frame whose parameter ID names the requested role and whose data holds
        /// the user and password joined by "|".
        /// </summary>
        private static Frame build_authentication_frame(TcpClient oObj) {
            Frame frame = null;
            try {
                frame = new Frame();
                frame.SetFrameScope(EProtocolDataFrameScope.Write);
                if (oObj.m_eType == EType.Monitor)
                    frame.SetParameterID(EEdenSystemParameters.Monitor);
                else
                    frame.SetParameterID(EEdenSystemParameters.Command);

                // The text is encoded with Globals.encoding, so the byte count depends on that
                // encoding.
                byte[] userBytes = Globals.encoding.GetBytes(oObj.m_strUser + "|" + oObj.m_strPassword);
                // Each byte is XORed with 55 before being placed in the frame, so the peer has to
                // apply the same XOR to read it.
                for (int i = 0; i < userBytes.Length; i++) { userBytes[i] ^= 55; }
                frame.SetAsData(userBytes);
                return frame;
            }
            catch (Exception e) {
                Console.WriteLine(e);
            }
            return frame;
        }
        #endregion

        #region Command
        /// <summary>
        /// Progress of the asynchronous login send; reset by Stop.
        /// </summary>
        private int m_sentBytes = 0;
        private IFrame m_sendFrame = null;
        /// <summary>
        /// Guards the exit flags and the command queue across the caller, socket-callback and
        /// worker threads; because the mutex is reentrant, the same thread can take it again.
        /// </summary>
        private Mutex m_safeAccess = new Mutex();
        /// <summary>
        /// Manual reset: it stays signalled until thread_command resets it after draining the
        /// queue.
        /// </summary>
        private ManualResetEvent m_eventCmd = new ManualResetEvent(false);
        /// <summary>
        /// FIFO queue of frames waiting to be written by thread_command.
        /// </summary>
        private Queue<IFrame> m_queueCmd = new Queue<IFrame>();
        #endregion

        #region Monitor
        /// <summary>
        /// Bytes received for the current frame, header included; used by both the login receive
        /// chain and thread_monitor.
        /// </summary>
        private int m_receivedBytes = 0;
        private Frame m_recvFrame = new Frame();
        #endregion

        /// <summary>
        /// Recreated by each Start; Stop closes it but does not set it to null.
        /// </summary>
        private Socket m_so = null;
        /// <summary>
        /// Kept so that Stop can wait for or abandon a connect still in progress.
        /// </summary>
        private IAsyncResult m_connectAsyncResult = null;
        private IAsyncResult m_streamingAsyncresult = null;
        /// <summary>
        /// Shared header buffer of Frame.headerSize bytes, used first by the login reply reads and
        /// later by thread_monitor.
        /// </summary>
        private byte[] m_headerFrame = new byte[Frame.headerSize];
        
        private Thread m_threadMonitor = null;
        /// <summary>
        /// Read by thread_monitor under m_safeAccess, except in its catch blocks, which read it
        /// directly to tell a requested stop from a real error.
        /// </summary>
        private bool m_threadMonitorExit = false;
        private Thread m_threadCommand = null;
        private bool m_threadCommandExit = false;

    }
}
