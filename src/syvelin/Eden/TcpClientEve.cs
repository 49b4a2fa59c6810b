/*
 * Keeps a pair of connections to one server: a command TcpClient that queues outgoing frames and a
 * monitor TcpClient that delivers incoming frames. Start opens only the command link; its Opened
 * completion starts the monitor with the same endpoint and credentials, and the monitor's
 * completion sets the combined state and reports it. Callbacks from both links are forwarded to
 * the public callbacks, and can also be buffered as IEveEvent objects in a mutex-guarded queue
 * that DequeueEvent and PeekEvent drain. A background keep-alive thread reads four manual-reset
 * events (exit, connecting, reconnect, pause) and the time of the last received traffic. From
 * these it queues heartbeat queries, reports timeouts, and tears down and restarts both links.
 * While a configuration download is in process, the download handler sees each monitor frame first
 * and writes download data to a local file.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Collections.Generic;

namespace syvelin.Eden
{
	public partial class TcpClientEve : IEveCommands
	{
        /// <summary>
        /// After this many milliseconds without a sign of life, the keep-alive thread queues
        /// QueryServerTimeStamp on each pass (only while ready and not paused). In that state it is
        /// also the thread's wait between passes.
        /// </summary>
        private int m_msKeepAliveheartBeat = 3000;
        /// <summary>
        /// Once the silence measured from m_lastDateTime exceeds this, the keep-alive thread
        /// reports a StreamError "Keep Alive Timeout" on the Monitor type and sets
        /// m_eventReconnect.
        /// </summary>
        private int m_msKeepAliveTimeout = 10000;

        /// <summary>
        /// When true, each Opened completion of the monitor sends a Relation frame carrying the
        /// monitor's uid through the command link.
        /// </summary>
        private bool m_useRelations = true;

        /// <summary>
        /// Set by stop_keepalive to end the keep-alive loop, whose wait returns true as soon as it
        /// is signalled. start_keepalive resets it before creating a new thread.
        /// </summary>
        private ManualResetEvent m_eventExit = new ManualResetEvent(false);
        /// <summary>
        /// Set while a connection attempt is in flight: Start and _start set it just before
        /// starting the command link. Completion callbacks reset it. While it is set, the
        /// keep-alive thread skips heartbeats and reconnects and polls every 2000 ms.
        /// </summary>
        private ManualResetEvent m_eventConnecting = new ManualResetEvent(false);
		/// <summary>
		/// Set by both error callbacks, by non-Opened completions and by the heartbeat timeout. It
		/// is reset only when a monitor completion leaves the combined state Opened, so failed
		/// attempts keep requesting retries.
		/// </summary>
		private ManualResetEvent m_eventReconnect = new ManualResetEvent(false);
		/// <summary>
		/// Signalled while paused; heartbeats are skipped while it is set.
		/// </summary>
		private ManualResetEvent m_eventPause = new ManualResetEvent(false);

		/// <summary>
		/// Time of the last sign of life: link opened, monitor frame received, Resume, or thread
		/// start. The keep-alive watchdog measures silence from here.
		/// </summary>
		private DateTime m_lastDateTime = DateTime.Now;

		/// <summary>
		/// Guards m_queueEvents, which callback threads fill while the consumer drains it.
		/// </summary>
		private Mutex m_safeAccess = new Mutex(); 

		/// <summary>
		/// Last arguments given to Start.
		/// </summary>
		private string m_lastHost = "localhost";
        private ushort m_lastPort = 18000;
        private string m_lastUserName = "admin";
        private string m_lastPassword = "password";
        private AddressFamily m_addressFamily = AddressFamily.InterNetwork;

        /// <summary>
        /// eState is the state of the link that completed, or CanNotReachTheHost when the
        /// keep-alive thread gives up on a stalled attempt.
        /// </summary>
        public delegate void PrtOnCompletedCallback(TcpClientEve sender, TcpClient.EState eState, object oInfo);
		private PrtOnCompletedCallback m_onCompletedCallback = null;
		public PrtOnCompletedCallback onCompletedCallback
		{
			get { return m_onCompletedCallback; }
			set { m_onCompletedCallback = value; }
		}

        public delegate void PtrOnFrameCallback(TcpClientEve sender, IFrame iFrame );
		private PtrOnFrameCallback m_onFrameCallback = null;
		public PtrOnFrameCallback onFrameCallback
		{
			get { return m_onFrameCallback; }
			set { m_onFrameCallback = value; }
		}

        public delegate void PtrOnIPv6Callback(TcpClientEve sender );
		private PtrOnIPv6Callback m_onIPv6Callback = null;
		public PtrOnIPv6Callback onIPv6Callback
		{
			get { return m_onIPv6Callback; }
			set { m_onIPv6Callback = value; }
		}

        public delegate void PtrOnReconnectCallback(TcpClientEve sender );
		private PtrOnReconnectCallback m_onReconnectCallback = null;
		public PtrOnReconnectCallback onReconnectCallback
		{
			get { return m_onReconnectCallback; }
			set { m_onReconnectCallback = value; }
		}

        /// <summary>
        /// eType tells which link failed; the keep-alive timeout reports Monitor with StreamError.
        /// </summary>
        public delegate void PrtOnErrorCallback(TcpClientEve sender, TcpClient.EType eType, TcpClient.EState eState, object oInfo);
		private PrtOnErrorCallback m_onErrorCallback = null;
		public PrtOnErrorCallback onErrorCallback
		{
			get { return m_onErrorCallback; }
			set { m_onErrorCallback = value; }
		}

        public delegate void PtrOnDonwloadConfigurationCallback( TcpClientEve sender, IDownloadConfiguration iDonwload );
		private PtrOnDonwloadConfigurationCallback m_onDonwloadConfigurationCallback = null;
		public PtrOnDonwloadConfigurationCallback onDonwloadConfigurationCallback
		{
			get { return m_onDonwloadConfigurationCallback; }
			set { m_onDonwloadConfigurationCallback = value; }
		} 

		public ITcpClient commandClient { get { return m_command; } }
		public ITcpClient monitorClient { get { return m_monitor; } }
		/// <summary>
		/// Both links must be ready; one ready link alone reads as not ready.
		/// </summary>
		public bool isReady { get { return m_command.isReady && m_monitor.isReady; } }
		public string user { get { return m_command.user; } }
		public AddressFamily addressFamily { get { return m_command.addressFamily; } }
		/// <summary>
		/// WaitOne(0) tests the event without blocking.
		/// </summary>
		public bool isPause { get { return m_eventPause.WaitOne( 0 ); } }
		/// <summary>
		/// The queue exists only when the constructor was asked for it.
		/// </summary>
		public bool useQueueEvents { get { return m_queueEvents != null; } }
		public TcpClient.EState state { get { return m_state; } }
		public int msKeepAliveHeartBeat
		{
			get { return m_msKeepAliveheartBeat; }
			set { m_msKeepAliveheartBeat = value; }
		}
		public int msKeepAliveTimeout
		{
			get { return m_msKeepAliveTimeout; }
			set { m_msKeepAliveTimeout = value; }
		}
		public bool useRelations { get { return m_useRelations; } }

		/// <summary>
		/// When useQueueEvents is true, handlers that enqueue events are added to the public
		/// callbacks first, so they run before handlers the caller adds later with +=. Assigning a
		/// callback property with = replaces them, and that kind of event then stops being queued.
		/// </summary>
		public TcpClientEve( bool useQueueEvents = false, bool useRelations = true )
		{
			const string strName = "TcpClientEve";

			try
			{
                m_useRelations = useRelations;

			    // Preparar al cola de mensajes si procede

                if( useQueueEvents )
                {
                    m_queueEvents = new Queue<IEveEvent>();

                    // Eventos		        

                    onCompletedCallback +=
                    ((
		                TcpClientEve sender, TcpClient.EState eState, object oInfo ) =>
                                        {
                                            // The mutex is released only when WaitOne reported it
                                            // acquired.
                                            bool bWait = m_safeAccess.WaitOne();
                                            m_queueEvents.Enqueue( new EveEventCompleted(eState, oInfo));
                                            if( bWait )
                                                m_safeAccess.ReleaseMutex();
                                        }
	                );

                    onErrorCallback +=
                    ((
		                TcpClientEve sender, TcpClient.EType eType, TcpClient.EState eState, object oInfo ) =>
                                        {
                                            bool bWait = m_safeAccess.WaitOne();
                                            m_queueEvents.Enqueue(new EveEventError( eType, eState, oInfo));
                                            if (bWait)
                                                m_safeAccess.ReleaseMutex();
                                        }
	                );


                    onFrameCallback +=
                    ((
		                TcpClientEve sender, IFrame iFrame ) =>
                                        {
                                            bool bWait = m_safeAccess.WaitOne();
                                            m_queueEvents.Enqueue(new EveEventFrame(iFrame));
                                            if (bWait)
                                                m_safeAccess.ReleaseMutex(); 
                                        }
	                );

                    onDonwloadConfigurationCallback +=
                    ((
		                TcpClientEve sender, IDownloadConfiguration iDonwload ) =>
                                        {
                                            bool bWait = m_safeAccess.WaitOne();
                                            m_queueEvents.Enqueue(new EveEventDownloadConfiguration(iDonwload));
                                            if (bWait)
                                                m_safeAccess.ReleaseMutex();
                                        }
	                );

                    onReconnectCallback +=
                    ((
		                TcpClientEve sender  ) =>
                                        {
                                            bool bWait = m_safeAccess.WaitOne();
                                            m_queueEvents.Enqueue(new EveEventReconnect());
                                            if (bWait)
                                                m_safeAccess.ReleaseMutex();
                                        }
	                );
                }


				// Preparar comando

				m_command = new TcpClient( TcpClient.EType.Command );
				// The command link reports completion, errors and IPv6. The monitor link reports
				// completion, frames and errors.
				m_command.onCompletedCallback	+= on_command_completed_callback;	
				m_command.onErrorCallback		+= on_command_error_callback;	
				m_command.onIPv6Callbask		+= on_command_ipv6_callback;
		
                // Preparar monitor

				m_monitor = new TcpClient( TcpClient.EType.Monitor );
				m_monitor.onCompletedCallback	+= on_monitor_completed_callback;	
				m_monitor.onFrameCallback		+= on_monitor_frame_callback;	
				m_monitor.onErrorCallback		+= on_monitor_error_callback;	                                     
			}
			catch( Exception e )
			{
				// Construction failures are only logged, so the object may be left without links.
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

		/// <summary>
		/// Stop joins the keep-alive thread. An ObjectDisposedException is ignored because the wait
		/// handles may already be finalized.
		/// </summary>
		~TcpClientEve()
		{
			const string strName = "~TcpClientEve";
			try
			{
				Stop();
			}
			catch( ObjectDisposedException ) { }	// SafeWaitHandler closed...
			catch( Exception e )
			{
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

        /// <summary>
        /// Order matters here. The arguments are recorded, Stop tears down any previous session,
        /// new configuration records are created, and the keep-alive thread is started. The
        /// connecting flag is then raised and only the command link is started; the monitor follows
        /// from on_command_completed_callback.
        /// </summary>
        public void Start( string strHost = "demo.server.example", ushort usPort = 18000, string strUserName = "demo", string strPassword = "demo", AddressFamily addressFamily = AddressFamily.InterNetwork )
		{
			const string strName = "Start";

			try
			{
			    m_lastHost = strHost;
				m_lastPort = usPort;
				m_lastUserName = strUserName;
				m_lastPassword = strPassword;
				m_addressFamily = addressFamily;

				Stop();

				m_oDownloadConfiguration = new DownloadConfiguration();
				m_oUploadConfiguration = new UploadConfiguration();
				start_keepalive();

                if (m_eventConnecting.WaitOne( 0 ))
    			    m_eventConnecting.WaitOne();

				// Raised before the command link starts so that the keep-alive thread treats the
				// idle links as connecting instead of requesting a reconnect.
				m_eventConnecting.Set();
				m_command.Start( strHost, usPort, strUserName, strPassword, addressFamily );

				// The password is never printed; a fixed mask stands in its place in the log line.
				Console.WriteLine( "[" + addressFamily + "][" + strHost + "][" + usPort +"]["+ strUserName + "][****]" );
			}
			catch( Exception e )
			{
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

		/// <summary>
		/// The keep-alive thread is joined first so that it cannot restart the links in the middle
		/// of teardown. Both links are then stopped, the configuration records are dropped, the
		/// state becomes Closed and any queued events are discarded.
		/// </summary>
		public void Stop()
		{
			const string strName = "Stop";

			try
			{
				stop_keepalive();

				m_monitor.Stop();
				m_command.Stop();

				m_oDownloadConfiguration = null;
				m_oUploadConfiguration = null;

				m_state = TcpClient.EState.Closed;

                if (m_queueEvents != null)
                {
                    bool bWait = m_safeAccess.WaitOne();
                    m_queueEvents.Clear();
                    if (bWait)
                        m_safeAccess.ReleaseMutex();
                }
			}
            catch (ObjectDisposedException) { }
			catch( Exception e )
			{
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

		/// <summary>
		/// Does nothing if already paused. It stops the thread before the links, so no reconnect
		/// races the shutdown, and raises the pause event last.
		/// </summary>
		public void Pause()
		{
			const string strName = "Pause";
			try
			{
				if( !isPause )
				{
					stop_keepalive();
					_stop();
					m_eventPause.Set();
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

		/// <summary>
		/// Does nothing unless paused. The timestamp is refreshed so that the first heartbeat pass
		/// does not count the paused time as silence.
		/// </summary>
		public void	Resume()
		{
			const string strName = "Pause";
			try
			{
				if( isPause )
				{
					start_keepalive();
					_start();
					m_lastDateTime = DateTime.Now;
					m_eventPause.Reset();
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( strName );   
				Console.WriteLine( e );   
			}
		}

        // Eventos internos

        private void on_command_completed_callback( ITcpClient sender, object info)
        {
		    // The combined state mirrors the command link until the monitor completes.
		    m_state = sender.state;
            // On Opened, nothing is reported yet; the monitor is started with the command link's
            // endpoint and credentials, and success is announced from the monitor callback. Any
            // other state ends the attempt: connecting is cleared, the caller is told, and a
            // reconnect is requested.
            if (sender.state == TcpClient.EState.Opened)
            {
                m_monitor.Start(sender.host, sender.port, sender.user, sender.password, sender.addressFamily);
                m_lastDateTime = DateTime.Now;
            }
            else
            {
                m_eventConnecting.Reset();
                if (m_onCompletedCallback != null)
                    m_onCompletedCallback(this, sender.state, info );
		        m_eventReconnect.Set(); 
            }
        }

        private void on_monitor_completed_callback(ITcpClient sender, object info)
        {
		    if (sender.state == TcpClient.EState.Opened)
		    {
                try
                {
		            m_lastDateTime = DateTime.Now;
                    if( m_useRelations )
                    {
			            // Tells the server, through the command link, which monitor uid belongs
			            // with this session.
			            Frame oFrame = new Frame();
			            oFrame.SetFrameScope( EProtocolDataFrameScope.Write  );
			            oFrame.SetParameterID( EEdenSystemParameters.Relation  );
			            oFrame.SetAsULong( m_monitor.uid );
			            m_command.AddFrameToQueue( oFrame );
                    }
	            }
				catch( Exception e )
				{
					Console.WriteLine( e );   
				}
				finally
				{ 
				    // This runs even if building the relation frame failed. The combined state is
				    // Opened only when both links are Opened. For example, if the command link
				    // fell to Closed meanwhile, the state becomes StreamError and a reconnect is
				    // requested.
				    if( m_command.state == TcpClient.EState.Opened && m_monitor.state == TcpClient.EState.Opened )
					    m_state = TcpClient.EState.Opened;
				    else
					    m_state = TcpClient.EState.StreamError;

					// Connecting is cleared before the callback runs, so the keep-alive thread
					// moves from polling to heartbeat checks.
					m_eventConnecting.Reset();

				    if (m_onCompletedCallback != null)
					    m_onCompletedCallback( this, sender.state, info );

				    if( m_state == TcpClient.EState.Opened )
					    m_eventReconnect.Reset();
				    else
					    m_eventReconnect.Set();                	
				}
            }
		    else
		    {
			    m_eventConnecting.Reset();
                if (m_onCompletedCallback != null)
                    m_onCompletedCallback(this, sender.state, info );

                m_eventReconnect.Set(); 
		    }
	    }

	    // Gestión de peticiones y eventos de alto nivel

	    private void on_monitor_frame_callback( ITcpClient sender, IFrame iFrame  )
	    {
		    // Any monitor frame counts as a sign of life for the watchdog.
		    m_lastDateTime = DateTime.Now;		

		    // Descargar configuración

		    bool bTry = false;
		    // During a download, each frame goes to update_download_configuration first. Frames it
		    // recognises raise the download callback and are not passed to onFrameCallback.
		    // Unrecognised frames fall through to the normal frame callback.
		    if( m_oDownloadConfiguration.bInProcess )
		    {
			    update_download_configuration( iFrame );
                if (m_oDownloadConfiguration.bInterpretFrame)
                {
			        if( m_onDonwloadConfigurationCallback != null )
				        m_onDonwloadConfigurationCallback( this, m_oDownloadConfiguration);

			        bTry = true;
                }
		    }

		    // Resto de registros

		    if( !bTry )
		    {
			    if( m_onFrameCallback != null )
				    m_onFrameCallback( this, iFrame );
		    }
	    }

	    /// <summary>
	    /// Forwards the command link's IPv6 notice with this object as sender.
	    /// </summary>
	    private void on_command_ipv6_callback( ITcpClient sender  )
	    {
		    if( m_onIPv6Callback != null )
			    m_onIPv6Callback( this );
	    }

	    /// <summary>
	    /// Errors are only reported here; the keep-alive thread performs the reconnect that
	    /// m_eventReconnect requests.
	    /// </summary>
	    private void on_command_error_callback( ITcpClient sender, object info )
	    {
		    if( m_onErrorCallback != null )
			    m_onErrorCallback( this, sender.type, sender.state, info );

		    m_eventReconnect.Set(); 
	    }

	    private void on_monitor_error_callback( ITcpClient sender, object info )
	    {
		    if( m_onErrorCallback != null )
			    m_onErrorCallback( this, sender.type, sender.state, info );

		    m_eventReconnect.Set(); 
	    }

        /// <summary>
        /// The flags are set up front. bInterpretFrame stays true unless the parameter is unrelated
        /// to the download. bInProcess stays true unless an end frame or an exception clears it. A
        /// ULong Donwload frame carries the total size, BinaryData frames are appended chunks, and
        /// a UChar frame carries the end status. A DbMd5 Response frame carries the server hash.
        /// strError doubles as a progress label.
        /// </summary>
        private void update_download_configuration( IFrame iFrame )
        {
            m_oDownloadConfiguration.bInterpretFrame = true;
            m_oDownloadConfiguration.bInProcess = true;
            try
            {
                switch( iFrame.parameterID  )
                {
                    case (uint)EEdenSystemParameters.Donwload:
                        m_oDownloadConfiguration.strError = "Donwload Data";
                        switch( iFrame.typeValue  )
                        {
                            case EValue.ULong:
                                m_oDownloadConfiguration.strError = "Get Length of file to donwload";
                                try
                                {
                                    // Creates the file if absent and proves it can be opened for
                                    // writing. OpenWrite does not truncate;
                                    // QueryDownloadConfiguration has already deleted any old file.
                                    File.OpenWrite( m_oDownloadConfiguration.strClientDbFile ).Close();
                                    m_oDownloadConfiguration.ulServerDbBytes = iFrame.GetAsULong();
                                    m_oDownloadConfiguration.fPercentage = 0.0f;
                                }
						        catch( Exception ) {throw new syvelinException( EError.Failed, "Can not write db in " + m_oDownloadConfiguration.strClientDbFile );}
                                break;
                            case EValue.UChar:
                                m_oDownloadConfiguration.strError = "Donwload End";
                                m_oDownloadConfiguration.bInProcess = false;
                                try 
                                { 
                                    // 0 means the transfer completed and triggers the hash check.
                                    // 1 means already synced. 2 to 4 are server-side failures. Any
                                    // other value leaves eError unchanged while still ending the
                                    // download.
                                    byte uc = iFrame.GetAsUChar();
                                    switch( uc )
						            {
							            case 0:
								            m_oDownloadConfiguration.fPercentage = 1;
								            string strMd5ClientConfiguration = Utility.GetMD5File( m_oDownloadConfiguration.strClientDbFile );
								            if( strMd5ClientConfiguration != m_oDownloadConfiguration.strServerMd5 )
								            {
                                                m_oDownloadConfiguration.eError = EError.Failed;
                                                m_oDownloadConfiguration.strError = "Md5 do not match, you must download database again";
								            }
                                            else
                                                m_oDownloadConfiguration.strClientMd5 = m_oDownloadConfiguration.strServerMd5 = strMd5ClientConfiguration;
							            break;
							            case 1:
								            m_oDownloadConfiguration.eError = EError.NoError;
                                            m_oDownloadConfiguration.strError = "Database is synced, no need to update it";
							            break;
							            case 2:
								            m_oDownloadConfiguration.eError = EError.Failed;
                                            m_oDownloadConfiguration.strError = "No resources available in the server to send configuration file";
							            break;
							            case 3:
								            m_oDownloadConfiguration.eError = EError.Failed;
                                            m_oDownloadConfiguration.strError = "Error reading the server configuration file";
							            break;
							            case 4:
								            m_oDownloadConfiguration.eError = EError.Failed;
								            m_oDownloadConfiguration.strError = "Can not finish download because server is shutdown";
							            break;
						            }
                                }
                                catch ( Exception ) {throw new syvelinException( EError.Failed, "Computing Md5" );}
					            break;
                            case EValue.BinaryData:
                                // The byte count grows by dataSize before the chunk is written.
                                m_oDownloadConfiguration.ulReceivedBytes += iFrame.dataSize;
                                try 
					            { 
                                    FileStream fileStream = new FileStream( m_oDownloadConfiguration.strClientDbFile, FileMode.Append, FileAccess.Write, FileShare.None );
                                    BinaryWriter fileWriter = new BinaryWriter( fileStream );						
							        // Writes only the frame's data slice, starting at dataPtrIndex
							        // within its buffer.
							        fileWriter.Write( iFrame.bufferPtr, (int)iFrame.dataPtrIndex, (int)iFrame.dataSize );
							        // This is a ratio from 0 to 1. For example, 262144 bytes
							        // received of 1048576 gives 0.25. If no size frame has
							        // arrived, the divisor is 0 and the float division yields
							        // infinity.
							        m_oDownloadConfiguration.fPercentage = (float)m_oDownloadConfiguration.ulReceivedBytes / (float)m_oDownloadConfiguration.ulServerDbBytes;
							        fileWriter.Close();
							        fileStream.Close();      
					            }
                                catch( Exception ) {throw new syvelinException( EError.StdError, "Can not write db in " + m_oDownloadConfiguration.strClientDbFile );}

					        break;
					        default:
						        break;
                        }
                    break;

				    case (uint)EEdenSystemParameters.DbMd5:
				    // Only Response frames carry the server's hash. It is stored lowercased so
				    // that it compares against the local hash in one case.
				    if( iFrame.scope == EProtocolDataFrameScope.Response )
				    {
					    m_oDownloadConfiguration.strError = "Save Server MD5";					
					    m_oDownloadConfiguration.strServerMd5 = iFrame.GetAsString();
					    m_oDownloadConfiguration.strServerMd5 = m_oDownloadConfiguration.strServerMd5.ToLower();
				    }
				    break;
                    default:
                        // Not a download frame, so the caller forwards it to onFrameCallback.
                        m_oDownloadConfiguration.bInterpretFrame = false;
                        break;
                }
            }
            catch( syvelinException e )
			{
				// Any failure raised above ends the download and becomes the error code and text
				// shown to the download callback.
				m_oDownloadConfiguration.eError = e.errorNumber;
				m_oDownloadConfiguration.strError = e.Message;
				m_oDownloadConfiguration.bInProcess = false;
			}
			catch( Exception e )
			{
				m_oDownloadConfiguration.bInProcess = false;
				m_oDownloadConfiguration.eError = EError.Failed;
				m_oDownloadConfiguration.strError = e.ToString() ;
				Console.WriteLine( e );  
			}
        }

        // Gestión Keep Alive

        private void _stop()
        {
            const string strName = "Stop";

            try
            {
                m_monitor.Stop();
                m_command.Stop();

                m_oDownloadConfiguration = null;
                m_oUploadConfiguration = null;

                m_state = TcpClient.EState.Closed;
            }
            catch (Exception e)
            {
                Console.WriteLine(strName);
                Console.WriteLine(e);
            }


        }

        /// <summary>
        /// Reconnects with the host, port and credentials stored in the command link, with fresh
        /// configuration records and a refreshed watchdog timestamp.
        /// </summary>
        private void _start()
        {
            const string strName = "Start";

            try
            {
                m_oDownloadConfiguration = new DownloadConfiguration();
                m_oUploadConfiguration = new UploadConfiguration();

                m_lastDateTime = DateTime.Now;
                m_eventConnecting.Set();
                m_command.Start(m_command.host, m_command.port, m_command.user, m_command.password);
            }
            catch (Exception e)
            {
                Console.WriteLine(strName);
                Console.WriteLine(e);
            }

        }

        /// <summary>
        /// Starts at most one thread; a second call while the thread exists does nothing.
        /// </summary>
        private void start_keepalive()
        {
            try
            {
                if (m_threadKeepAlive == null)
                {
                    m_eventExit.Reset();
                    m_threadKeepAlive = new Thread(new ThreadStart(thread_keepalive));
                    m_lastDateTime = DateTime.Now;
                    m_threadKeepAlive.Start();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("start_keepalive");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Sets exit and then joins the thread, so it must not be called from the keep-alive thread
        /// itself.
        /// </summary>
        private void stop_keepalive()
        {
            try
            {
                m_eventExit.Set();
                if (m_threadKeepAlive != null)
                {
                    m_threadKeepAlive.Join();
                    m_threadKeepAlive = null;
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Console.WriteLine("stop_keepalive");
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Each pass runs three checks and then waits on the exit event for msWaitTime. The first
        /// check handles a stalled connection, the second a pending reconnect, and the third the
        /// heartbeat.
        /// </summary>
        private void thread_keepalive()
        {
            DateTime dt = DateTime.Now;
            int msWaitTime = 5000;

            do
            {
                try 
                { 

                    // If both links are still not ready while connecting is set, the attempt is
                    // restarted once more than 5000 ms have passed since dt. dt starts at thread
                    // start and moves only when this fires, so the restarts are at least 5 s
                    // apart.
                    if ( !m_command.isReady && !m_monitor.isReady && m_eventConnecting.WaitOne(0))
                    {
                        if ((DateTime.Now - dt).TotalMilliseconds > 5000)
                        {
                            dt = DateTime.Now;
                            m_state = TcpClient.EState.ConnectionError;
                            if (m_onCompletedCallback != null)
                                m_onCompletedCallback(this, TcpClient.EState.CanNotReachTheHost, "Keep Alive Reconnect");
                            _stop();
                            _start();
                        }
                    }

                    // A reconnect is acted on only when no attempt is in flight. The next wait is
                    // 10000 ms after an Opened or Closed state and 2500 ms otherwise, which spaces
                    // out retries after a failure.
                    if ( m_eventReconnect.WaitOne(0))
                    {
                        if ( !m_eventConnecting.WaitOne( 0 ) )
                        {
                            switch( m_state )
                            {
                                case TcpClient.EState.Opened:
                                case TcpClient.EState.Closed:
                                    msWaitTime = 10000;
                                    break;
                                default:
                                    msWaitTime = 2500;
                                    break;
                            }

                            if (m_onReconnectCallback != null)
                                m_onReconnectCallback(this);

                            _stop();
                            _start();
                        }
                    }
                    else if ( !m_eventConnecting.WaitOne(0) )
                    {
                        // Example with the defaults of 3000 ms heartbeat and 10000 ms timeout:
                        // after 4000 ms of silence a time-stamp query is queued. After 11000 ms
                        // the query is queued, a timeout is reported, a reconnect is requested,
                        // and the next pass comes after 2000 ms.
                        if ( m_eventPause.WaitOne(0) == false && isReady == true)
                        {
                            msWaitTime = m_msKeepAliveheartBeat;

                            double msWatchdog = (DateTime.Now - m_lastDateTime).TotalMilliseconds;

                            if (msWatchdog > msWaitTime)
                                QueryServerTimeStamp();

                            if (msWatchdog > m_msKeepAliveTimeout)
                            {
                                msWaitTime = 2000;

                                if (m_onErrorCallback != null)
                                    m_onErrorCallback( this, TcpClient.EType.Monitor, TcpClient.EState.StreamError, "Keep Alive Timeout");

                                m_eventReconnect.Set();
                            }
                        }
                    }
                    else
                        msWaitTime = 2000;
                }
				catch( Exception e )
				{
					Console.WriteLine( e );   
				}
            } while (m_eventExit.WaitOne(msWaitTime) == false);
        }

        /// <summary>
        /// Returns null when queueing is off or the queue is empty.
        /// </summary>
        public IEveEvent DequeueEvent()
        {
            IEveEvent oEveEvent = null;
            try
            {
                if (m_queueEvents != null)
                {
                    bool bWait = m_safeAccess.WaitOne();
                    if ( m_queueEvents.Count != 0)
                        oEveEvent = m_queueEvents.Dequeue();
                    if (bWait)
                        m_safeAccess.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return oEveEvent;
        }

        public void DeleteAllEvents()
        {
            try
            {
                if (m_queueEvents != null)
                {
                    bool bWait = m_safeAccess.WaitOne();
                    m_queueEvents.Clear();
                    if (bWait)
                        m_safeAccess.ReleaseMutex();
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }


        public void DeleteUnusefulEvents()
        {
            try
            {
                if (m_queueEvents != null)
                {
                    bool bWait = m_safeAccess.WaitOne();

                    if (bWait)
                        m_safeAccess.ReleaseMutex();
                }
            }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Returns the head event without removing it, or null when nothing is queued.
        /// </summary>
        public IEveEvent PeekEvent()
        {
            IEveEvent oEveEvent = null;
            try
            {
                if (m_queueEvents != null)
                {
                    bool bWait = m_safeAccess.WaitOne();
                    if (m_queueEvents.Count != 0)
                        oEveEvent = m_queueEvents.Peek();
                    if (bWait)
                        m_safeAccess.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return oEveEvent;
        }

		/// <summary>
		/// Combines both links' dumps, command first.
		/// </summary>
		public string Dump()
		{
			return m_command.Dump() + "\n" + m_monitor.Dump();
		}

	}
}
